/*
 * Tracks how many copies of each alien the player owns, keyed by alien id, and turns each alien's
 * static functions into multipliers on engines, skills and the ship. FindNewAlien is the runtime
 * path: it raises the count, reapplies that alien's modifiers, posts Notify_FindNewAlien, logs the
 * new total and uploads the whole collection. loadJson rebuilds counts only, so SetupRelationship
 * must follow it to reapply every alien's modifiers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrideRia;

public class AlienSystem : IJsonPersistable
{
	/// <summary>
	/// Keyed by the static alien id; each value holds that alien's owned count, so one entry stands
	/// for all its copies.
	/// </summary>
	public Dictionary<int, MDAlien>	dictAliens;
	
	public const string Notify_FindNewAlien = "Notify_FindNewAlien";

	public AlienSystem()
	{
		dictAliens = new Dictionary<int, MDAlien>();
	}
	/// <summary>
	/// Total copies across all alien types, not the number of distinct types; two of one alien and
	/// three of another give 5.
	/// </summary>
	public int AlienCount()
	{
		int count = 0;
		foreach(MDAlien ma in dictAliens.Values)
		{
			count = count + ma.Count;
		}
		return count;
	}
	public void FindNewAlien(int id, LogSource source)
	{
		MDAlien md;
		// A first find creates the entry flagged as new; later finds reuse it and only raise the
		// count.
		if(!this.dictAliens.TryGetValue(id, out md))
		{
			md = new MDAlien(id, true);
		}
		md.AddOneNewAlien();
		this.dictAliens[id] = md;
		// Modifiers are recomputed from the updated count, so this has to come after
		// AddOneNewAlien.
		SetupModifierByAlien(md);
		NotificationCenter.PostEvent(Notify_FindNewAlien, md);
		OperateLogManager.Instance.LogGetAlien(id, AlienCount(), source);
		API.SaveAlienData(dumpJson(), (result) => 
		{
			
		});
	}
	private void SetupModifierByAlien(MDAlien alien)
	{
		foreach(SDAlienFunction mf in alien.model.functions)
		{
			int objID = mf.objID;
			// The multiplier compounds per copy: a function value of 1.1 with three copies gives
			// 1.1^3 = 1.331. It is passed whole under one key built from the alien id, not once
			// per copy.
			double mValue = UnityEngine.Mathf.Pow((float)mf.value, (float)alien.Count);
			// Classes not listed here fall out of the switch and set no modifier.
			switch(mf.objClass)
			{
				case SDAlienFunction.Class.ENGINE_SPEED:
				{
					MDEngine me = Escape.Game.ship.GetEngineByID(objID);
					me.modifyAlien.SetModifier("alien"+alien.model.id, mValue);
				}
					break;
				case SDAlienFunction.Class.ENGINE_SPEED_ALL:
				{
					foreach(MDEngine me in Escape.Game.ship.engines)
					{
						me.modifyAlien.SetModifier("alien"+alien.model.id, mValue);
					}
				}
					break;
				case SDAlienFunction.Class.ENGINE_COST:
				{
					MDEngine me = Escape.Game.ship.GetEngineByID(objID);
					me.modifyCost.SetModifier("alien"+alien.model.id, mValue);
				}
					break;
				case SDAlienFunction.Class.ENGINE_COST_ALL:
				{
					foreach(MDEngine me in Escape.Game.ship.engines)
					{
						me.modifyCost.SetModifier("alien"+alien.model.id, mValue);
					}
				}
					break;
                case SDAlienFunction.Class.SKILL_CD:
                {
                    GOSkill mi = Escape.Game.goSkillRunner.GetGoSkillByID(objID);
                    mi.modifierCD.SetModifier("alien" + alien.model.id, mValue);
                    break;
                }
                case SDAlienFunction.Class.SKILL_CD_ALL:
                {
                    // The _ALL skill cases reach only skills in the ATVIVE_GROUP group.
                    List<GOSkill> skills = Escape.Game.goSkillRunner.GetSkillsByGroup(GOSkill.GOSkillGroup.ATVIVE_GROUP);
                    foreach (GOSkill skill in skills)
                    {
                        skill.modifierCD.SetModifier("alien" + alien.model.id, mValue);
                    }
                    break;
                }
                case SDAlienFunction.Class.SKILL_VALUE:
                {
                    GOSkill mi = Escape.Game.goSkillRunner.GetGoSkillByID(objID);
                    mi.modifierValueAlien.SetModifier("alien" + alien.model.id, mValue);
                    break;
                }
                case SDAlienFunction.Class.SKILL_DURATION:
                {
                    GOSkill mi = Escape.Game.goSkillRunner.GetGoSkillByID(objID);
                    mi.modifierDuration.SetModifier("alien" + alien.model.id, mValue);
                    break;
                }
                case SDAlienFunction.Class.SKILL_DURATION_ALL:
                {
                    List<GOSkill> skills = Escape.Game.goSkillRunner.GetSkillsByGroup(GOSkill.GOSkillGroup.ATVIVE_GROUP);
                    foreach (GOSkill skill in skills)
                    {
                        skill.modifierDuration.SetModifier("alien" + alien.model.id, mValue);
                    }
                    break;
                }
				case SDAlienFunction.Class.SHIP_SC_RATE:
				{
					Escape.Game.ship.modifySCMultiplier.SetModifier("alien" + alien.model.id, mValue);
				}
					break;
				// Offline modifiers are bonuses (1 + b), so a multiplier of mValue is set as mValue - 1.
				case SDAlienFunction.Class.SHIP_SPEED_OFFLINE:
				{
					Escape.Game.ship.modifyOfflineSpeed.SetModifier("alien" + alien.model.id, mValue - 1);
				}
					break;

			}
		}
	}
	
	public void loadJson(JSONObject json)
	{
		// Clearing first means a null json leaves no aliens rather than keeping earlier ones.
		dictAliens.Clear();
		if(json != null)
		{
			JSONObject jArray = json.GetField("aliens");
			foreach(JSONObject jobj in jArray.list)
			{
				int id = (int)jobj.GetField("id").i;
				// Loaded aliens take the default isNew of false, since the flag is not saved, and
				// no modifiers are set here.
				MDAlien md = new MDAlien(id);
				md.loadJson(jobj);
				// Add throws on a duplicate id in the saved array, unlike the indexer used in
				// FindNewAlien.
				this.dictAliens.Add(id, md);
			}
		}
	}
	
	/// <summary>
	/// Writes an object whose aliens field is an array with one entry per MDAlien, the shape
	/// loadJson reads back.
	/// </summary>
	public JSONObject dumpJson()
	{
		JSONObject jArray = new JSONObject(JSONObject.Type.ARRAY);
		List<MDAlien> aliens = dictAliens.Values.ToList();
		for(int i=0; i< aliens.Count; i++)
		{
			jArray.Add(aliens[i].dumpJson());
		}
		
		JSONObject result = new JSONObject(JSONObject.Type.OBJECT);
		result.AddField("aliens", jArray);
		return result;
	}
	
	
	public void SetupRelationship()
	{
		List<MDAlien> aliens = dictAliens.Values.ToList();
		foreach(MDAlien alien in aliens)
		{
			SetupModifierByAlien(alien);
		}
	}
}
