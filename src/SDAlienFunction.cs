/*
 * One alien effect from a CSV row: a class naming what it changes, a target object id and a value.
 * Desc fills the localized template with the target's name as {0} and the value as {1}.
 */
using System;
using BrideRia;

public class SDAlienFunction : CSVDataObject {
	public enum Class {
		NONE, 
		ENGINE_SPEED, ENGINE_SPEED_ALL,
		ENGINE_COST, ENGINE_COST_ALL,
		SKILL_CD, SKILL_CD_ALL,
		SKILL_VALUE,
		SKILL_DURATION, SKILL_DURATION_ALL,
		SHIP_SC_RATE,
		SHIP_SPEED_OFFLINE
	}
	
	public Class objClass;
	public double value;
	public string desc = string.Empty;
	public int objID = 1;

	public string Desc {
		get { return string.Format(BrideRia.L10N.T(desc), ObjectName(), value); }
	}

	public override void loadFromDictionary(System.Collections.IDictionary dict) {
		base.loadFromDictionary(dict);
		
		id = int.Parse(dict["id"] as string);
		objClass = (Class)Enum.Parse(typeof(Class), dict["class"] as string);
		desc = dict["description"] as string;
		objID = int.Parse(dict["obj"] as string);
		value = double.Parse(dict["value"] as string);
	}
	
	private string ObjectName() {
		string result = string.Empty;
		// Only the per-object classes look up a name, engine ones from engineDataManager and skill
		// ones from skillManager; all others, including the _ALL classes, give an empty name.
		switch (objClass) {
			case Class.ENGINE_SPEED:
			case Class.ENGINE_COST:
				result = Escape.Game.engineDataManager.GetObjectByID(objID).Name;
				break;
			case Class.SKILL_CD:
			case Class.SKILL_VALUE:
			case Class.SKILL_DURATION:
				result = Escape.Game.skillManager.GetObjectByID(objID).Name;
				break;
			default:
				result = string.Empty;
				break;
		}
		return result;
	}
}
