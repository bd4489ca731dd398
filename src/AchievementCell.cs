/*
 * Displays one achievement as a list row. The icon and name are set once when the row is bound.
 * The progress text, up to five stars, the award amount and the collect button are redrawn
 * whenever a collect-award notification names this row's achievement. Collecting goes through the
 * achievement system and plays a flying hard-currency effect starting at the button.
 */
using BrideRia;
using Escape;
using Game = Escape.Game;
using UnityEngine;
using UnityEngine.UI;

public class AchievementCell : BrideRia.MonoBehaviour
{
    MDAchievement achievement;

    public Image imgIcon;
    public Text textName;
    public Text textProgress;
    public Image imgStar1, imgStar2, imgStar3, imgStar4, imgStar5;
    public Button btnCollect;
    public Text textAward;
    public Image imgComplete;

    public override void OnAwake()
    {
        base.OnAwake();
        // Registered in OnAwake and removed in OnDestroy, so the listener lives as long as the
        // cell object.
        NotificationCenter.AddEventListener(Global.Notify_CollectAward, this,  OnNotifyAchievementCollectAward);
    }

    private void OnDestroy()
    {
        NotificationCenter.RemoveEventListener(Global.Notify_CollectAward, this);
    }

    public override void OnStart()
    {
        base.OnStart();
    }

    public void BindData(MDAchievement achievement)
    {
		this.achievement = achievement;
        imgIcon.sprite = achievement.model.SprIcon;
        textName.text = achievement.model.Name;
        OnAchievementChanged();
	}

    void OnAchievementChanged()
    {
        textProgress.text = achievement.Desc;
        // Star n lights when collectCount exceeds n-1: with collectCount 3, stars one to three
        // show and four and five stay hidden.
        imgStar1.enabled = achievement.collectCount > 0;
        imgStar2.enabled = achievement.collectCount > 1;
        imgStar3.enabled = achievement.collectCount > 2;
        imgStar4.enabled = achievement.collectCount > 3;
        imgStar5.enabled = achievement.collectCount > 4;

        // Once every award is collected, the award text is blanked, the complete mark is shown and
        // the collect button is hidden.
        if (achievement.HaveCollectAll)
        {
            textAward.text = string.Empty;
        }
        else
        {
            textAward.text = Util.FormatMoney(achievement.CurAward());
        }

        imgComplete.enabled = achievement.HaveCollectAll;
        btnCollect.gameObject.SetActive(!achievement.HaveCollectAll);
        btnCollect.interactable = achievement.CanCollect();
    }

    public void OnNotifyAchievementCollectAward(object obj)
    {
        MDAchievement mdAch = (MDAchievement)obj;
        // Every cell receives every collect notification, so only the cell whose model id matches
        // refreshes.
        if (mdAch.model.id != achievement.model.id)
            return;
        OnAchievementChanged();
    }

    public void OnBtnCollect()
    {
        if (!achievement.CanCollect())
            return;
        // CollectAward returns the amount granted, which sizes the flying currency effect.
        double curAward = Game.achievementSys.CollectAward(achievement);
        CurrencyDisplay.ShowFlyingCurrency(Player.Currency.HC, curAward, btnCollect.transform.position);
    }
}
