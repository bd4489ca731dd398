/*
 * Leaderboard dialog with current, last and total lists, each shown only while its toggle is on.
 * The rank and score properties read whichever list is active. OnAwake registers the dialog as the
 * static instance. Every frame it redraws a countdown to the weekly award.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BrideRia;

public class DlgLeaderboard : Dialog
{
    private static DlgLeaderboard _instance;

    public static DlgLeaderboard Instance { get { return _instance; } }

    public Toggle tglCurrent;
    public Toggle tglLast;
    public Toggle tglTotal;

    public LeaderboardList currentLBList;
    public LeaderboardList lastLBList;
    public LeaderboardList totalLBList;

    public Text textAwardCD;

    public GameObject prefabTips;

    /// <summary>
    /// Returns the rank of the first active list that has a positive rank; a rank of 0 or less
    /// falls through to the next list and finally to "--".
    /// </summary>
    public string CurLBRank
    {
        get
        {
            if( currentLBList.gameObject.activeSelf && currentLBList.selfRank > 0 ) { return currentLBList.selfRank.ToString(); }
            if( lastLBList.gameObject.activeSelf && lastLBList.selfRank > 0 ) { return lastLBList.selfRank.ToString(); }
            if( totalLBList.gameObject.activeSelf && totalLBList.selfRank > 0 ) { return totalLBList.selfRank.ToString(); }
            return "--";
        }
    }

    /// <summary>
    /// Unlike the rank, the score comes from the first active list whatever its value, so "--"
    /// appears only when no list is active.
    /// </summary>
    public string CurLBScore
    {
        get
        {
            if( currentLBList.gameObject.activeSelf ) { return Util.FormatAmount(currentLBList.selfScore); }
            if( lastLBList.gameObject.activeSelf ) { return Util.FormatAmount(lastLBList.selfScore); }
            if( totalLBList.gameObject.activeSelf ) { return Util.FormatAmount(totalLBList.selfScore); }
            return "--";
        }
    }

    public override void OnAwake()
    {
        base.OnAwake();
        _instance = this;
    }

    public override void OnStart()
    {
        base.OnStart();
		OnTglValueChanged();
    }

    public void Update()
    {
        var utcNow = System.DateTime.UtcNow;
        // Counts the days to the next Monday 00:00 UTC: DayOfWeek runs from Sunday 0 to Saturday
        // 6, so Wednesday gives 8-3=5 and Monday gives 7, a full week ahead.
        int dayBrk = 6 - (int)utcNow.DayOfWeek + 1 + 1;
        // Sunday would give 8, so it is forced to 1, the next day.
        if( utcNow.DayOfWeek == System.DayOfWeek.Sunday ) { dayBrk = 1; }
        var dis = utcNow.Date.AddDays( dayBrk ).Subtract( utcNow );
        textAwardCD.text = string.Format("{0}<color=#fbb747ff>{1}</color>", L10N.T("TEXT_LEADERBOARD_AWARD_CD"), Util.FormatLBAwardTime(dis.TotalSeconds));
    }

    public void OnTglValueChanged()
    {
        currentLBList.gameObject.SetActive( tglCurrent.isOn );
        lastLBList.gameObject.SetActive( tglLast.isOn );
        totalLBList.gameObject.SetActive( tglTotal.isOn );
    }

    public void OnBtnInfo()
    {
        // The prefab must carry DlgSpaceObjTips; a non-empty strTips makes that dialog show this
        // help text instead of a random tip.
        var dlg = UI.ShowDialog( prefabTips );
        (dlg as DlgSpaceObjTips).strTips = L10N.T("TEXT_LEADER_BODARD_HELP");
    }
}
