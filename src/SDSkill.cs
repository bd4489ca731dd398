/*
 * Holds one skill row: its key, the name of the skill script class, a data id, a group bitmask,
 * the planet that unlocks it, display texts, and modifiers for duration and cooldown. Every column
 * except unlock_planet must parse, or loading throws.
 */
using System.Collections;
using System.Collections.Generic;
using BrideRia;

public class SDSkill : CSVDataObject
{
	public int				dataID;							// id of skill benefic represents.

	/// <summary>
	/// Used as bit flags. SDSkillManager.SkillsByGroup tests it with a bitwise AND.
	/// </summary>
	public int				skillGroup;						// 技能属性.

	public string			key 		= string.Empty;
	public string			skillClass	= string.Empty;		// Script name for inherited Skill object.
	public string			name 		= string.Empty;		// Name of the skill.
	public string			desc 		= string.Empty;		// Description of the skill.

	/// <summary>
	/// Holds -1 when the row has no numeric unlock_planet value.
	/// </summary>
	public int				unlockPlanet = -1;						// 解锁星球编号.
	public float			durationModifier = 1;					// 持续时间修饰.
	public float			cdModifier = 1;							// CD时间修饰.
	public string			image;

	public string Name
	{
		get{ return L10N.T(name); }
	}

	override public void loadFromDictionary(IDictionary dict)
	{	
		base.loadFromDictionary(dict);

		id = int.Parse (dict["id"] as string);
		key = dict["key"] as string;
		skillClass = dict["class"] as string;
		dataID = int.Parse (dict["data_id"] as string);
		name = dict["name"] as string;
		desc = dict["desc"] as string;

		// An empty or non-numeric unlock_planet cell becomes -1 instead of throwing.
		if(int.TryParse(dict["unlock_planet"] as string, out unlockPlanet) == false)
			unlockPlanet = -1;

		skillGroup = int.Parse(dict["group"] as string);

		durationModifier = float.Parse(dict["duration_modifier"] as string);
		cdModifier = float.Parse(dict["cd_modifier"] as string);
		image = dict["image"] as string;
	}
}
