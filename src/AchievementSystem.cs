using UnityEngine;
using System.Collections.Generic;
using AVOSCloud;

public class AchievementSystem : IJsonPersistable
{
	public const string Notify_CollectAward = "Notify_CollectAward";

	public List<MDAchievement> achievements = new List<MDAchievement>();

	/// <summary>
	/// Grants the award for the current step before moving the count on, so the amount matches the
	/// step just finished.
	/// </summary>
	public double CollectAward(MDAchievement achievement)
	{
		double num = achievement.CurAward();
		Escape.Game.player.AddCurrency(Player.Currency.HC, num, LogSource.ACH, achievement.model.id);
		achievement.CollectAward();
		NotificationCenter.PostEvent("Notify_CollectAward", achievement);
		OperateLogManager.Instance.LogCompleteAchievement(achievement.model.id, achievement.collectCount);
		// The whole achievement list is saved after each collection; the result of the save is not
		// used.
		API.SaveAchievementData(this.dumpJson(), delegate (bool result) { });
		return num;
	}

	public bool HaveNewAward()
	{
		for (int i = 0; i < this.achievements.Count; i++)
		{
			if (this.achievements[i].CanCollect())
			{
				return true;
			}
		}
		return false;
	}

	public void OnStaticDataLoaded()
	{
		// Rebuilds the list from static data with a count of zero, so saved counts must be loaded
		// after this.
		this.achievements.Clear();
		for (int i = 0; i < Escape.Game.achievementDataManager.objects.Count; i++)
		{
			MDAchievement model = new MDAchievement(Escape.Game.achievementDataManager.objects[i].id);
			this.achievements.Add(model);
		}
	}

	public void loadJson(JSONObject json)
	{
		if (json != null)
		{
			JSONObject field = json.GetField("achievements");
			foreach (JSONObject current in field.list)
			{
				int achievementID = (int)current.GetField("id").i;
				MDAchievement mDAchievement = this.achievements.Find((MDAchievement mdObj) => {
				    return mdObj.model.id == achievementID;
				    });
				// Saved entries for achievements that are no longer in static data are skipped.
				if (mDAchievement == null)
				{
					continue;
				}
				mDAchievement.loadJson(current);
			}
		}
	}

	public JSONObject dumpJson()
	{
		JSONObject jSONObject = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject jSONObject2 = new JSONObject(JSONObject.Type.ARRAY);
		foreach (MDAchievement current in this.achievements)
		{
			jSONObject2.Add(current.dumpJson());
		}
		jSONObject.AddField("achievements", jSONObject2);
		return jSONObject;
	}

	/// <summary>
	/// Counts collected steps, not achievements: two achievements at steps 3 and 1 give 4.
	/// </summary>
	public int CountHaveComplete()
	{
		int num = 0;
		foreach (MDAchievement mDAchievement in this.achievements)
		{
			num += mDAchievement.collectCount;
		}
		return num;
	}
}
