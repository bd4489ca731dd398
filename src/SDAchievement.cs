/*
 * One achievement record built from a CSV row: a type, localized name and description keys, an
 * icon name, and five tiers each with a target and an award. Targets and awards are stored under
 * keys value_1 to value_5 and award_1 to award_5, and TargetByCollectIndex and AwardByCollectIndex
 * map a zero-based index onto them.
 */
using System.Collections.Generic;
using UnityEngine;
using BrideRia;

/// <summary>
// 成就
/// </summary>
public class SDAchievement : CSVDataObject {
	public enum Type {
		TapCount,
		EngineUpgradeCount,
		AlienCount,
		PlanetCount,
		PersonCount,
		StoneTapCount,
		WatchADCount,
		UseSkillCount,
		BlackHoleCount,
		ReturnEarthCount,
		Speed,
		ShareCount,
		ResearchCount,
		LoginDays,
		SCCount
	}
	
	//const定义
	const string Default_AchievementImage = "Sprites/Achievement/achi_default";
	
	//可修改的常量值类型
	const string Format_TargetKey = "value_{0}";
	const string Format_AwardKey = "award_{0}";
	
	//成就类型
	public Type type;
	public string remark;

    private string _name;
    private string _desc;
    private string _image;
		
	//可修改值
	public Dictionary<string, double> dictTargets = new Dictionary<string, double>();
	public Dictionary<string, double> dictAwards = new Dictionary<string, double>();

	public string Name { get { return L10N.T(_name); } }
	public string Desc { get { return L10N.T(_desc); } }

	public Sprite SprIcon { 
		get {
			string path = string.Format("Sprites/Achievement/{0}", _image);
			// The icon is a prefab under Sprites/Achievement whose SpriteRenderer supplies the
			// sprite; a missing one falls back to the default prefab.
			GameObject result = Resources.Load(path) as GameObject;
			if (result == null) {
				result = Resources.Load(Default_AchievementImage) as GameObject;
			}
			return result.GetComponent<SpriteRenderer>().sprite;
		}
	}

	public override void loadFromDictionary(System.Collections.IDictionary dict) {
		base.loadFromDictionary(dict);
		
		//id
		int tempID;
		if (int.TryParse(dict["id"] as string, out tempID)) {
			id = tempID;
		} else {
			id = 0;
		}
		
		// The type cell must match an enum name exactly, case included; any other text makes
		// Enum.Parse throw.
		type = (Type)System.Enum.Parse(typeof(Type), dict["type"] as string);
		remark = dict["remark"] as string;

		_name = dict["name"] as string;
		_desc = dict["desc"] as string;

		//可修改值
		for (int i = 1; i <= 5; i ++) {
			// A blank or non-numeric cell becomes 0, so every tier from 1 to 5 always has an
			// entry.
			string targetKey = string.Format(Format_TargetKey, i);
			double target;
			if (!double.TryParse(dict[targetKey] as string, out target)) {
				target = 0;
			}
			dictTargets.Add(targetKey, target);
			
			string awardKey = string.Format(Format_AwardKey, i);
			double award;
			if (!double.TryParse(dict[awardKey] as string, out award)) {
				award = 0;
			}
			dictAwards.Add(awardKey, award);
		}
		
		_image = dict["image"] as string;
	}
	
	//gets
	public double TargetByCollectIndex(int index) {
		// Index 0 reads value_1; an index outside 0 to 4 finds no key and returns 0.
		string key = string.Format(Format_TargetKey, index + 1);
		double value;
		bool result = dictTargets.TryGetValue(key, out value);
		return value;
	}
	
	public double AwardByCollectIndex(int index) {
		string key = string.Format(Format_AwardKey, index + 1);
		double value;
		bool result = dictAwards.TryGetValue(key, out value);
		return value;
	}
}
