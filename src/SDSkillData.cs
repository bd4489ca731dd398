/*
 * Holds the tuning numbers for a skill: duration, cooldown, base value and its per-level increase,
 * the currency and cost for learning it, the cost multiplier, and the cooldown multiplier per
 * level. Every column is required, and a missing or malformed number throws in loadFromDictionary.
 * MDClassType maps the class column to a runtime type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BrideRia;

public class SDSkillData : CSVDataObject
{
	public float duration;
	public float cd;
	public string skillClass = string.Empty;
	public double baseValue = 100;				// 暴击提升的 SC 基础比率。
	public double valueInc = 100;				// 升级时 基础比率的增加量。
	public string currency = "SC";				// 学习该技能所需要的货币类型。
	public double baseCost = 100;				// 技能的初始学习费用。
	public double costInc = 1.2;				// 技能升级的费用倍率。
	public float cdInc = 1.5f;					// 技能升级时冷却时间倍率。

	public SDSkillData() : base() { }

	override public void loadFromDictionary(IDictionary dict)
	{	
		base.loadFromDictionary(dict);

		id = int.Parse (dict["id"] as string);
		skillClass = dict["class"] as string;
		baseValue = double.Parse (dict["base_value"] as string);
		valueInc = double.Parse (dict["value_inc"] as string);
		currency = dict["currency"] as string;
		baseCost = double.Parse (dict["base_cost"] as string);
		costInc = double.Parse (dict["cost_inc"] as string);
		duration = float.Parse (dict["duration"] as string);
		cd = float.Parse (dict["cd"] as string);
		cdInc = float.Parse(dict["cd_inc"] as string);
	}

	/// <summary>
	/// Type.GetType with a bare name only searches the calling assembly and mscorlib. It returns
	/// null when no type matches.
	/// </summary>
	public Type MDClassType()
	{
		Type	type	= Type.GetType(skillClass);
		return type;
	}
}
