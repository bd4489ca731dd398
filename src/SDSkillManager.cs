/*
 * Loads skill rows and selects them by a group bitmask.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 技能抽象类.
///
/// 技能的标记；
/// 状态的转换；.
/// </summary>
public class SDSkillManager : CSVDataManager<SDSkill> {
	/// <summary>
	/// Matches skills that share any bit with Group. For example, Group 6 matches skillGroup 2, 4
	/// or 7, but not 1.
	/// </summary>
	public List<SDSkill> SkillsByGroup(int Group)
	{
		return objects.FindAll(delegate(SDSkill obj) {return (obj.skillGroup & Group) != 0;});
	} 
}
