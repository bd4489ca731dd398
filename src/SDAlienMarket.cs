/*
 * One alien market offer from a CSV row: a count, a cost and a loot id. Loot looks the id up in
 * lootDataManager on each read, giving null if no row matches.
 */
using System.Collections.Generic;
using UnityEngine;
using BrideRia;

/// <summary>
/// 外星人市场
/// </summary>
public class SDAlienMarket : CSVDataObject {
	public int count;
	int _lootID;
	
	public double cost;
	
	public SDLoot Loot { 
		get { 
			SDLoot loot = Escape.Game.lootDataManager.GetObjectByID(_lootID);
			return loot;
		}
	}

	public override void loadFromDictionary(System.Collections.IDictionary dict) {
		base.loadFromDictionary(dict);
	
		count = int.Parse(dict["count"] as string);
		_lootID = int.Parse(dict["loot"] as string);

		cost = double.Parse(dict["cost"] as string);
	}
}
