/*
 * Keeps one progress record per achievement in static data, pays HC when a tier is claimed, and
 * saves or restores claim counts as JSON. OnStaticDataLoaded must build the list before loadJson
 * runs, because loading only updates records it finds by id.
 */
using UnityEngine;
using System.Collections.Generic;
using AVOSCloud;

public class AchievementSystem : IJsonPersistable
{
	public const string Notify_CollectAward = "Notify_CollectAward";

	public List<MDAchievement> achievements = new List<MDAchievement>();

	/// <summary>
	/// The award is read before achievement.CollectAward increments collectCount, because CurAward
	/// is indexed by that count. With collectCount 0 the first tier's award is paid, the count
	/// becomes 1, and the log receives 1. The whole list is then uploaded, and the upload result is
	/// ignored.
	/// </summary>
	public double CollectAward(MDAchievement achievement)
	{
		double award = achievement.CurAward();
		Escape.Game.player.AddCurrency(Player.Currency.HC, award, LogSource.ACH, achievement.model.id);
		achievement.CollectAward();
		NotificationCenter.PostEvent(Notify_CollectAward, achievement);
		OperateLogManager.Instance.LogCompleteAchievement(achievement.model.id, achievement.collectCount);
		API.SaveAchievementData(this.dumpJson(), delegate (bool result) { });
		return award;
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
			// Saved ids that match no record are skipped, and records missing from the save keep
			// their count.
			foreach (JSONObject entry in field.list)
			{
				int achievementID = (int)entry.GetField("id").i;
				MDAchievement achievement = this.achievements.Find((MDAchievement mdObj) => {
				    return mdObj.model.id == achievementID;
				    });
				if (achievement == null)
				{
					continue;
				}
				achievement.loadJson(entry);
			}
		}
	}

	public JSONObject dumpJson()
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject list = new JSONObject(JSONObject.Type.ARRAY);
		foreach (MDAchievement achievement in this.achievements)
		{
			list.Add(achievement.dumpJson());
		}
		json.AddField("achievements", list);
		return json;
	}

	public int CountHaveComplete()
	{
		int count = 0;
		foreach (MDAchievement achievement in this.achievements)
		{
			// This sums claimed tiers, not finished achievements: counts of 3 and 1 give 4.
			count += achievement.collectCount;
		}
		return count;
	}
}
