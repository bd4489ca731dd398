/*
 * Fills one leaderboard row from a JSON entry, setting each text or the flag only for fields that
 * are present. The row is highlighted with the self sprite and white text when its userId matches
 * the current user. A cell marked as the self cell also takes the local player's flag and name at
 * start.
 */
using System;

using BrideRia;

using UnityEngine;
using UnityEngine.UI;

public class LeaderboardCell : BrideRia.MonoBehaviour {

	public Text textRank;
	public Text textName;
	public Text textScore;
	public Image imgFlag;
    [Header("BG")]
    public Image imgBG;
    public Sprite sprSelf;
	public bool isSelfCell;

	public override void OnStart ()
	{
		base.OnStart ();
		if (isSelfCell) {
			imgFlag.sprite = SpriteHelper.GegNationalFlag(API.Country);
			textName.text = Escape.Game.player.Name;
            imgBG.sprite = sprSelf;
		}
	}

	public void BindData (JSONObject jo)
	{
		if (jo != null) {

			if (jo.HasField ("rank")) {
				textRank.text = jo.GetField ("rank").str;
			}
			if (jo.HasField ("country")) {
                string currentCountry = jo.GetField ("country").str.ToLower();
				// An entry with country "tw" shows the "cn" flag when the local country is "cn".
				if (currentCountry.Equals("tw") && API.Country.ToLower().Equals("cn"))
				{
                    currentCountry = "cn";
				}
				imgFlag.sprite = SpriteHelper.GegNationalFlag (currentCountry);
			}
			if (jo.HasField ("name")) {
				textName.text = jo.GetField ("name").str;
			}
			if (jo.HasField ("score")) {
				// double.Parse throws if the score string is not a number.
				textScore.text = Util.FormatAmount (double.Parse (jo.GetField ("score").str));
			}

			if (jo.HasField ("userId")) {
				if (jo.GetField ("userId").str.Equals (API.UserId)) {
                    imgBG.sprite = sprSelf;
					textName.color = Color.white;
					textScore.color = Color.white;
				}
			}
		}
	}
}
