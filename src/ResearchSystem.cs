/*
 * Keeps one MDResearch per static research record and turns each unlocked research into modifier
 * entries on other game systems. OnStaticDataLoaded rebuilds the list, then loadJson copies saved
 * state onto the entries it matches by id. SetupRelationship applies every research's effect and
 * sends the dumped state through API.SaveResearchData. Effects go under the key "research" plus
 * the research id, and a research only reaches objects that already exist when it is applied.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResearchSystem : IJsonPersistable
{
	public List<MDResearch> researches = new List<MDResearch> ();

	public ResearchSystem ()
	{

	}

	public MDResearch GetResearchByID (int id)
	{
		// List.Find returns null when no research has this id.
		return researches.Find (obj => obj.id == id);
	}

	public List<MDResearch> GetResearchesByBuilding (int id)
	{
		// Matches on the static model's buildingID and returns an empty list when none match.
		return researches.FindAll (obj => obj.Model.buildingID == id);
	}

	/// <summary>
	/// Maps the research's class to the modifier it feeds, which may belong to the ship, its
	/// engines, the tap skill, buildings, all researches, runner skills or the static
	/// GOSpaceObjectFlyNumber. A class with no case here is ignored.
	/// </summary>
	private void SetupModifierByResearch (MDResearch research)
	{
		// Level 0 or below contributes nothing, so locked researches leave their targets
		// untouched.
		if (research.level < 1) {
			return;
		}
		switch (research.Model.objClass) {
		case SDResearch.Class.REngineSpeed:
			foreach (MDEngine engine in Escape.Game.ship.engines) {
				engine.modifyResearch.SetModifier ("research" + research.id, research.Value);
			}
			break;
		case SDResearch.Class.REngineCost:
			foreach (MDEngine engine in Escape.Game.ship.engines) {
				engine.modifyCost.SetModifier ("research" + research.id, research.Value);
			}
			break;
		case SDResearch.Class.RTapValue:
			{
				MDSkillTap skillTap = Escape.Game.skillSys.SkillTap ();
				skillTap.modifyResearch.SetModifier ("research" + research.id, research.Value);
			}
			break;
		case SDResearch.Class.RTapCost:
			{
				MDSkillTap skillTap = Escape.Game.skillSys.SkillTap ();
				skillTap.modifyCost.SetModifier ("research" + research.id, research.Value);
			}
			break;
		case SDResearch.Class.RBuildingMana:
			foreach (MDBuilding building in Escape.Game.buildingSys.buildings) {
				building.modifyResearch.SetModifier ("research" + research.id, research.Value);
			}
			break;
		case SDResearch.Class.RBuildingCost:
			foreach (MDBuilding building in Escape.Game.buildingSys.buildings) {
				building.modifyCost.SetModifier ("research" + research.id, research.Value);
			}
			break;
		case SDResearch.Class.RResearchCost:
			// Every research gets the cost entry, this one included.
			foreach (MDResearch mdResearch in researches) {
				mdResearch.modifyCost.SetModifier ("research" + research.id, research.Value);
			}
			break;
		case SDResearch.Class.RStoneSC:
			// This modifier is static on the class, so it is shared rather than held per object.
			GOSpaceObjectFlyNumber.ModifyResearch.SetModifier ("research" + research.id, research.Value);
			break;
		case SDResearch.Class.RBlcakHoleValue:
			{
				GOSkill skill = Escape.Game.goSkillRunner.GetSkillByKey (GOSkillBlackHole.SkillKey);
				skill.modifierValueReserch.SetModifier ("research" + research.id, research.Value);
			}
			break;
		case SDResearch.Class.RBlackHoleDuration:
			{
				GOSkill skill = Escape.Game.goSkillRunner.GetSkillByKey (GOSkillBlackHole.SkillKey);
				// Duration modifiers receive 1 + Value while the others receive Value as is, so a
				// Value of 0.2 is set as 1.2 here.
				skill.modifierDuration.SetModifier ("research" + research.id, 1 + research.Value);
			}
			break;
		case SDResearch.Class.RSkillDuration:
			{
				// Only skills the runner returns for group 1 are touched.
				List<GOSkill> skillsByGroup = Escape.Game.goSkillRunner.GetSkillsByGroup (1);
				foreach (GOSkill skill in skillsByGroup) {
					skill.modifierDuration.SetModifier ("research" + research.id, 1 + research.Value);
				}
			}
			break;
		case SDResearch.Class.RSkillCD:
			{
				List<GOSkill> skillsByGroup = Escape.Game.goSkillRunner.GetSkillsByGroup (1);
				foreach (GOSkill skill in skillsByGroup) {
					skill.modifierCD.SetModifier ("research" + research.id, research.Value);
				}	
			}
			break;
		case SDResearch.Class.ROfflineSpeed:
			Escape.Game.ship.modifyOfflineSpeed.SetModifier ("research" + research.id, research.Value);
			break;
		case SDResearch.Class.ROfflineSC:
			Escape.Game.ship.modifyOfflineSCRate.SetModifier ("research" + research.id, research.Value);
			break;
		case SDResearch.Class.ROfflineMana:
			Escape.Game.buildingSys.modifierOfflineSceneceRate.SetModifier ("research" + research.id, research.Value);
			break;
		}
	}
		
	/// <summary>
	/// Stops at the first research whose CanUnlock is true, and returns false for an empty list.
	/// </summary>
	public bool HaveCanUnlockResearch ()
	{
		foreach (MDResearch m in researches) {
			if (m.CanUnlock ()) {
				return true;
			}
		}
		return false;
	}

	public bool HaveCanUpgradeResearch ()
	{
		foreach (MDResearch m in researches) {
			if (m.CanUpgrade ()) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Does not change the level; it reapplies modifiers for whatever level the research holds now.
	/// </summary>
	public void UpgradeResearch (MDResearch research)
	{
		SetupModifierByResearch (research);
	}

	public void OnStaticDataLoaded ()
	{
		// Clearing first keeps repeated loads from adding duplicate entries, and it also discards
		// any loaded save state.
		researches.Clear ();

		for (int i = 0; i < Escape.Game.researchDataManager.objects.Count; i++) {
			MDResearch research = new MDResearch (Escape.Game.researchDataManager.objects [i]);
			researches.Add (research);
		}
	}

	public void SetupRelationship ()
	{
		foreach (MDResearch research in researches) {
			SetupModifierByResearch (research);
		}
		// The save request's result is ignored.
		API.SaveResearchData (dumpJson (), result => {
		});
	}

	#region implemented abstract members of IJsonPersistable

	public void loadJson (JSONObject json)
	{
		// With no save data, every research keeps the state it was constructed with.
		if (json == null) {
			return;
		}
		JSONObject researchs = json.GetField ("researches");
		// Each saved id is matched to a research built from static data; an id that is no longer
		// there is skipped.
		foreach (JSONObject jsonResearch in researchs.list) {
			int researchId = (int)jsonResearch.GetField ("id").i;
			MDResearch research = researches.Find (md => md.id == researchId);
			if (research != null)
				research.loadJson (jsonResearch);
		}
	}

	/// <summary>
	/// Produces {"researches": [...]}, the shape that loadJson reads back.
	/// </summary>
	public JSONObject dumpJson ()
	{
		JSONObject root = new JSONObject (JSONObject.Type.OBJECT);
		JSONObject researchs = new JSONObject (JSONObject.Type.ARRAY);
		for (int i = 0; i < researches.Count; i++) {
			researchs.Add (researches [i].dumpJson ());
		}
		root.AddField ("researches", researchs);
		return root;
	}

	#endregion

	public void ReturnEarth ()
	{
	}

	/// <summary>
	/// Only researches at level 1 or above are included; the array is empty when there are none.
	/// </summary>
	public JSONObject JSONForResearchesModifier()
	{
		JSONObject json = new JSONObject (JSONObject.Type.ARRAY);
		foreach (var rs in researches) 
		{
			if (rs.level > 0) 
			{
				json.Add (rs.JSONForModifier ());
			}
		}
		return json;
	}
}
