/*
 * Requests a weekly or all-time leaderboard once at start and shows a loading object until the
 * reply arrives. It then adds a cell for each returned entry and binds the player's own entry to
 * the self cell. The own score is stored in the game statistics, with weekly and total kept apart,
 * and the own rank and score are kept in public fields. A failed request shows a localized alert.
 */
using BrideRia;

using UnityEngine;

public class LeaderboardList : BrideRia.MonoBehaviour {
	public Leaderboard leaderboardType;
	public GameObject prefabCell;
	public Transform transContent;
	public LeaderboardCell selfRankCell;
	public GameObject goLoading;

	public double selfRank;
	public double selfScore;

	public override void OnStart ()
	{
		base.OnStart ();
		InitList ();
	}

	private void InitList ()
	{
		goLoading.SetActive (true);
		// The number of entries requested depends on the leaderboard type, using Global constants.
		int count = leaderboardType == Leaderboard.TOTAL ? Global.RANK_ALLTIME_TOP_COUNT : Global.RANK_WEEKLY_TOP_COUNT;
		API.GetLeaderboard (leaderboardType, count, (result, datas, selfRank) => {
			// Unity's == null is true for a destroyed object, so the callback skips all UI work
			// after destruction.
			if (this == null) {
				// 處理ldbWatcher的裝載中，breakOpenRank已經把List刪掉的bug。
				return;
			}
			goLoading.SetActive (false);
			if (result) {
				foreach (var item in datas) {
					AddCellByJSON (item);
				}
				selfRankCell.BindData (selfRank);
                // 存储
                if (leaderboardType == Leaderboard.WEEKLY && selfRank != null)
                {
                    if (selfRank.HasField("score"))
                    {
                        // A weekly score that fails to parse is stored as 0, because TryParse
                        // writes 0 on failure. The total score is stored only when parsing
                        // succeeds.
                        double sc = 0;
						double.TryParse(selfRank.GetField("score").str, out sc);
                        Escape.Game.statistic.PrestigeHuman = sc;
                    }
                }
                else if (leaderboardType == Leaderboard.TOTAL && selfRank != null && selfRank.HasField("score"))
                {
                    double tsc = 0;
					if(double.TryParse(selfRank.GetField("score").str, out tsc) == true) {
						Escape.Game.statistic.TotalPrestigeHuman = tsc;
					}
                }
                // A rank or score that is present but fails to parse resets its field to 0.
                if (selfRank != null) {
                    // A missing rank or score field leaves the stored value unchanged.
                    if (selfRank.HasField("rank")) { double.TryParse(selfRank.GetField("rank").str, out this.selfRank); }
                    if (selfRank.HasField("score")) { double.TryParse(selfRank.GetField("score").str, out this.selfScore); }
                }
			} else {
				UI.ShowAlert (L10N.T ("TEXT_GET_LEADERBOARD_FAILED"));
			}
		});
	}

	void AddCellByJSON (JSONObject json)
	{
		var go = Instantiate (prefabCell);
		var cell = go.GetComponent<LeaderboardCell> ();
		cell.BindData (json);
		// SetParent keeps the world transform by default, which can change the local scale, so the
		// scale is reset to one.
		go.transform.SetParent (transContent);
		var trans = go.GetComponent<RectTransform> ();
		trans.localScale = Vector3.one;
	}


}
