/*
 * Defines one research row: the effect Class it changes, the building it belongs to, base and
 * per-level figures for value and cost, and localized name, description and icon keys. IsDecrease
 * marks the classes that lower a cost or cooldown. loadFromDictionary turns unparsable numeric
 * cells into 0, but the class cell must name an enum member.
 */
using UnityEngine;
using System.Collections;
using BrideRia;

public class SDResearch : CSVDataObject
{
	/// <summary>
	/// Effects described as coefficients are fractions, and the rest are absolute additions.
	/// Enum.Parse is case-sensitive here, so names must match the CSV class column exactly.
	/// </summary>
	public enum Class
	{
		NONE = 0,			// None.
		REngineSpeed,		//引擎基础速度增幅，增加的绝对值.
		REngineCost,		//引擎的升级cost下降,以小数计算的系数.
		RTapValue,			//点击SC收益增幅，增加的绝对值.
		RTapCost,			//点击的升级cost下降，以小数计算的系数.
		RBuildingMana,		//建筑manager自动化时间下降，以小数计算的系数.
		RBuildingCost,		//建筑的cost下降,以小数计算的系数.
		RResearchCost,		//星球科技的cost下降,以小数计算的系数.
		RStoneSC,			//星球-陨石与road的sc收益增幅，增加的绝对值.
		RBlcakHoleValue,	//星球-黑洞效果增幅.
		RBlackHoleDuration,	//星球-黑洞duration增幅，增加的绝对值.
		RSkillDuration,		//技能-持续时间增幅.
		RSkillCD,			//技能-cd时间增幅.暴击cd蓝图独特达到的变化.
		ROfflineSpeed,		//离线暴击-speed增幅.
		ROfflineSC,			//离线暴击-sc增幅.
		ROfflineMana,		//离线暴击-离线暴击的操作减少，以小数计算的系数.
	};

	/// <summary>
	/// Resources path of the fallback icon prefab.
	/// </summary>
	private const string Default_ResearchImage	= "Sprites/Research/research_default";
	/// <summary>
	///
	///	Member Variables Public.
	///
	/// </summary>
	public Class	objClass;

	public int		buildingID;

	public double	valueBase;

	public double	valueInc;

	public double	costBase;

	public double	costInc;

	private string _name			= string.Empty;
	
	private string _desc			= string.Empty;

	private string	_image;

	/// <summary>
	///
	///	Member Functions Public.
	///
	/// </summary>

	public string	Name { get { return L10N.T(_name); } }
	public string	Desc { get { return L10N.T(_desc); } }

	/// <summary>
	/// Loads the prefab Sprites/Research/&lt;image&gt; on every access, falls back to the default
	/// prefab, and takes the sprite from its SpriteRenderer.
	/// </summary>
	public Sprite 	SprIcon
	{
		get{
			string str = string.Format("Sprites/Research/{0}",_image);
			GameObject go = Resources.Load(str) as GameObject;
			if(go == null)
			{
				go = Resources.Load(Default_ResearchImage) as GameObject;
			}
			return go.GetComponent<SpriteRenderer>().sprite;
		}
	}

	/// <summary>
	/// True only for REngineCost, RTapCost, RBuildingCost, RResearchCost and RSkillCD. Every other
	/// class, NONE included, gives false.
	/// </summary>
	public bool IsDecrease
	{
		get{
			switch(objClass)
			{
				case Class.REngineCost :
				case Class.RTapCost :
				case Class.RBuildingCost :
				case Class.RResearchCost:
				case Class.RSkillCD :
					return true;
				default :
					return false;
			}
		}
	}

	override public void loadFromDictionary(IDictionary dict)
	{	
		base.loadFromDictionary(dict);
		// An unparsable id becomes 0 here instead of throwing.
		if(int.TryParse(dict["id"] as string, out id) == false)
		{
			id = 0;
		}

		// Throws if the class cell is missing or does not name a Class member.
		objClass = (Class) System.Enum.Parse(typeof(Class), dict["class"] as string);
		_name = dict["name"]  as string;
		_desc = dict["desc"]  as string;

		if(int.TryParse(dict["building"] as string, out buildingID) == false)
		{
			buildingID = 0;
		}

		if(double.TryParse(dict["value_base"] as string, out valueBase) == false)
		{
			valueBase = 0;
		}

		if(double.TryParse(dict["value_inc"] as string, out valueInc) == false)
		{
			valueInc = 0;
		}

		if(double.TryParse(dict["cost_base"] as string, out costBase) == false)
		{
			costBase = 0;
		}

		if(double.TryParse(dict["cost_inc"] as string, out costInc) == false)
		{
			costInc = 0;
		}

		_image = dict["image"] as string;
	}
}
