/*
 * Tracks how many tiers of one achievement have been claimed; collectCount is both that number and
 * the index of the next tier in the static model. CanCollect and TextProgerss read the live game
 * statistic picked by the model's type and compare or format it against the current tier's target.
 * Only collectCount is restored from JSON. The id is written so AchievementSystem can match saved
 * entries back to records.
 */
using UnityEngine;

public class MDAchievement : IJsonPersistable
{
	public SDAchievement model;

	public int collectCount;

	public MDAchievement(int id)
	{
		this.model = Escape.Game.achievementDataManager.GetObjectByID(id);
		this.collectCount = 0;
	}

	public bool HaveCollectAll
	{
		get
		{
			// The tier count is the size of model.dictTargets. With 3 targets, collectCount 3
			// means all are claimed, and the getters below return their finished values.
			return this.collectCount >= this.model.dictTargets.Count;
		}
	}

	public string Desc
	{
		get
		{
			string progress = this.TextProgerss();
			// A finished achievement has empty progress text, so only the plain description is
			// shown.
			if (string.IsNullOrEmpty(progress))
			{
				return this.model.Desc;
			}
			// Progress is appended in Unity rich text color markup, as in Desc(12/50), with the
			// part in brackets colored.
			return string.Format("{0}(<color=#C28B54FF>{1}</color>)", this.model.Desc, progress);
		}
	}

	public double CurTarget()
	{
		if (this.HaveCollectAll)
		{
			// -1 marks that no target remains. CanCollect and TextProgerss return before reaching
			// it.
			return -1.0;
		}
		return this.model.TargetByCollectIndex(this.collectCount);
	}

	public double CurAward()
	{
		if (this.HaveCollectAll)
		{
			return 0.0;
		}
		return this.model.AwardByCollectIndex(this.collectCount);
	}

	public void CollectAward()
	{
		// Increments without checking HaveCollectAll. Past the last tier, the getters keep
		// returning their finished values.
		this.collectCount++;
	}

	public bool CanCollect()
	{
		if (this.HaveCollectAll)
		{
			return false;
		}
		// Each type compares a different running statistic with the target. Because the test is
		// >=, a counter at 50 against a target of 50 already qualifies. Types without a case never
		// qualify.
		double target = this.CurTarget();
		switch (this.model.type)
		{
		case SDAchievement.Type.TapCount:
			return Escape.Game.statistic.countTapScreen >= target;
		case SDAchievement.Type.EngineUpgradeCount:
			return Escape.Game.statistic.countEnginesUpgrade >= target;
		case SDAchievement.Type.AlienCount:
			return Escape.Game.alienSys.AlienCount() >= target;
		case SDAchievement.Type.PlanetCount:
			return Escape.Game.planetSys.PlanetCount() >= target;
		case SDAchievement.Type.PersonCount:
			return Escape.Game.statistic.TotalPrestigeHuman >= target;
		case SDAchievement.Type.StoneTapCount:
			return Escape.Game.statistic.countTapFallingStone >= target;
		case SDAchievement.Type.WatchADCount:
			return Escape.Game.statistic.countTapVideoShip >= target;
		case SDAchievement.Type.UseSkillCount:
			return Escape.Game.statistic.CountSkillUsed >= target;
		case SDAchievement.Type.BlackHoleCount:
			return Escape.Game.statistic.countTapBlackHole >= target;
		case SDAchievement.Type.ReturnEarthCount:
			return Escape.Game.statistic.countReturnEarth >= target;
		case SDAchievement.Type.Speed:
			return Escape.Game.statistic.maxSpeed >= target;
		case SDAchievement.Type.ShareCount:
			return Escape.Game.statistic.countShare >= target;
		case SDAchievement.Type.ResearchCount:
			return Escape.Game.statistic.countResearchUpgrade >= target;
		case SDAchievement.Type.LoginDays:
			return Escape.Game.statistic.DaysHaveLogin >= target;
		case SDAchievement.Type.SCCount:
			return Escape.Game.statistic.maxCoin >= target;
		default:
			return false;
		}
	}

	public string TextProgerss()
	{
		if (this.HaveCollectAll)
		{
			return string.Empty;
		}
		// Each case formats the current value over the target with the same formatter on both
		// sides. Speed uses the speed formatter and SCCount the money formatter.
		string format = "{0}/{1}";
		string result = string.Empty;
		double target = this.CurTarget();
		switch (this.model.type)
		{
		case SDAchievement.Type.TapCount:
			result = string.Format(format, Util.FormatAmount(Escape.Game.statistic.countTapScreen), Util.FormatAmount(target));
			break;
		case SDAchievement.Type.EngineUpgradeCount:
			result = string.Format(format, Util.FormatAmount(Escape.Game.statistic.countEnginesUpgrade), Util.FormatAmount(target));
			break;
		case SDAchievement.Type.AlienCount:
			result = string.Format(format, Util.FormatAmount((double)Escape.Game.alienSys.AlienCount()), Util.FormatAmount(target));
			break;
		case SDAchievement.Type.PlanetCount:
			result = string.Format(format, Util.FormatAmount((double)Escape.Game.planetSys.PlanetCount()), Util.FormatAmount(target));
			break;
		case SDAchievement.Type.PersonCount:
			result = string.Format(format, Util.FormatAmount(Escape.Game.statistic.TotalPrestigeHuman), Util.FormatAmount(target));
			break;
		case SDAchievement.Type.StoneTapCount:
			result = string.Format(format, Util.FormatAmount(Escape.Game.statistic.countTapFallingStone), Util.FormatAmount(target));
			break;
		case SDAchievement.Type.WatchADCount:
			result = string.Format(format, Util.FormatAmount(Escape.Game.statistic.countTapVideoShip), Util.FormatAmount(target));
			break;
		case SDAchievement.Type.UseSkillCount:
			result = string.Format(format, Util.FormatAmount(Escape.Game.statistic.CountSkillUsed), Util.FormatAmount(target));
			break;
		case SDAchievement.Type.BlackHoleCount:
			result = string.Format(format, Util.FormatAmount(Escape.Game.statistic.countTapBlackHole), Util.FormatAmount(target));
			break;
		case SDAchievement.Type.ReturnEarthCount:
			result = string.Format(format, Util.FormatAmount(Escape.Game.statistic.countReturnEarth), Util.FormatAmount(target));
			break;
		case SDAchievement.Type.Speed:
			result = string.Format(format, Util.FormatSpeed(Escape.Game.statistic.maxSpeed), Util.FormatSpeed(target));
			break;
		case SDAchievement.Type.ShareCount:
			result = string.Format(format, Util.FormatAmount(Escape.Game.statistic.countShare), Util.FormatAmount(target));
			break;
		case SDAchievement.Type.ResearchCount:
			result = string.Format(format, Util.FormatAmount(Escape.Game.statistic.countResearchUpgrade), Util.FormatAmount(target));
			break;
		case SDAchievement.Type.LoginDays:
			result = string.Format(format, Util.FormatAmount(Escape.Game.statistic.DaysHaveLogin), Util.FormatAmount(target));
			break;
		case SDAchievement.Type.SCCount:
			result = string.Format(format, Util.FormatMoney(Escape.Game.statistic.maxCoin), Util.FormatMoney(target));
			break;
		default:
			// Types without a case show this fixed text instead of a progress pair.
			result = "Can't find suit";
			break;
		}
		return result;
	}

	public void loadJson(JSONObject json)
	{
		if (json != null)
		{
			// Only the count is restored. The model was fixed by the id given to the constructor.
			this.collectCount = (int)json.GetField("collectCount").i;
		}
	}

	public JSONObject dumpJson()
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("id", this.model.id);
		json.AddField("collectCount", this.collectCount);
		return json;
	}
}
