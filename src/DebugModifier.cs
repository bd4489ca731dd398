/*
 * Debug dialog that prints the modifier values of the ship, its engines, buildings and researches
 * as text, one group per button. Each button rebuilds the text, and a coroutine then resizes the
 * scroll content to the text's height once layout has run. Opening the dialog shows the ship and
 * engine group first.
 */
using System.Collections;
using Escape;
using UnityEngine;
using UnityEngine.UI;

public class DebugModifier : BrideRia.Dialog
{
	public Text 			text;
	public RectTransform 	transContent;

	// Use this for initialization
	public override void OnStart()
	{
		base.OnStart();
		OnBtnShipAndEngine();
	}

	string ShipModifier()
	{
		string str = ">>>>> ShipModifier: \n";
		str += ">Human:\n " + Game.ship.modifyHumanMultiplier + "\n";
		str += ">SC:\n " + Game.ship.modifySCMultiplier + "\n";
		str += ">Skill:\n " + Game.ship.modifySkillMultiplier + "\n";
		str += ">OfflineSpeed:\n " + Game.ship.modifyOfflineSpeed + "\n";
		str += ">OfflineSC:\n " + Game.ship.modifyOfflineSCRate;
		return str;
	}

	string EngineModifier()
	{
		string str = ">>>>> EnginesModifier:\n";
		// Each engine gets one block; with no engines, only the header line is returned.
		foreach(var eng in Game.ship.engines)
		{
			str += ">>>Engine" + eng.id + "\n";
			str += ">Alien:\n" + eng.modifyAlien + "\n";
			str += ">Boost:\n" + eng.modifyBoost + "\n";
			str += ">Research:\n" + eng.modifyResearch + "\n";
			str += ">Skill:\n" + eng.modifySkillBoost + "\n";
			str += ">Cost:\n" + eng.modifyCost + "\n";
		}

		return str;
	}


	string BuildingModifier()
	{
		string str = ">>>>> BuildingModifier:\n";
		foreach(var building in Game.buildingSys.buildings)
		{
			str += ">>>Building" + building.id + "\n";
			str += ">Alien:\n" + building.modifyAlien + "\n";
			str += ">Research:\n" + building.modifyResearch + "\n";
			str += ">Skill:\n" + building.modifySkillBoost + "\n";
			str += ">Cost:\n" + building.modifyCost + "\n";
		}

		return str;
	}

	string ResearchModifier()
	{
		string str = ">>>>>ResearchModifier:\n";
		foreach(var research in Game.researchSys.researches)
		{
			str += ">>>Research" + research.id + "\n";
			str += ">Cost:\n" + research.modifyCost + "\n";
		}

		return str;
	}

	#region Button Handlers

	public void OnBtnShipAndEngine()
	{
		// The ship block and the engine block are separated by two blank lines.
		text.text = string.Format("{0}\n\n\n{1}", ShipModifier(), EngineModifier());

		StartCoroutine(AdjustContentSize());
	}

	public void OnBtnBuilding()
	{
		text.text = BuildingModifier();
		StartCoroutine(AdjustContentSize());
	}

	public void OnBtnResearch()
	{
		text.text = ResearchModifier();
		StartCoroutine(AdjustContentSize());
	}

	IEnumerator AdjustContentSize()
	{
		// Waiting until the end of the frame lets layout update the Text's rect for the new string
		// before its height is read.
		yield return new WaitForEndOfFrame();
		// Only the height is taken from the text; the width delta stays 0.
		transContent.sizeDelta = new Vector2(0, text.rectTransform.rect.height); 
	}

	#endregion
}
