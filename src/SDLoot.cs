/*
 * Describes a loot table: a list of aliens that is always dropped, plus three pools, each with a
 * count of aliens to pick at random. loadFromDictionary turns comma-separated alien ids into
 * SDAlien objects through the game's alien data manager, so alien data must be loaded before loot
 * data. LootAliens builds a new list on each call from the fixed list and the three random picks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BrideRia;


public class SDLoot : CSVDataObject
{
	public int							lootAmountPool1;

	public int							lootAmountPool2;

	public int							lootAmountPool3;

	public List<SDAlien>				listMust			= new List<SDAlien>();

	public List<SDAlien>				listPool1			= new List<SDAlien>();

	public List<SDAlien>				listPool2			= new List<SDAlien>();

	public List<SDAlien>				listPool3			= new List<SDAlien>();

	override public void loadFromDictionary(IDictionary dict)
	{
		base.loadFromDictionary(dict);

		id = int.Parse (dict["id"] as string);
		listMust = ParseAlien(dict["must"] as string);
		listPool1 = ParseAlien(dict["pool1"] as string);
		listPool2 = ParseAlien(dict["pool2"] as string);
		listPool3 = ParseAlien(dict["pool3"] as string);

		// A missing or non-numeric count column leaves that pool's count at 0.
		if(int.TryParse(dict["count1"] as string, out lootAmountPool1) == false)
		{
			lootAmountPool1 = 0;
		}

		if(int.TryParse(dict["count2"] as string, out lootAmountPool2) == false)
		{
			lootAmountPool2 = 0;
		}

		if(int.TryParse(dict["count3"] as string, out lootAmountPool3) == false)
		{
			lootAmountPool3 = 0;
		}
	}

	/// <summary>
	/// Splits the cell on commas and skips pieces that are not integers. For example, "3,x,7"
	/// yields aliens 3 and 7, and an empty cell gives an empty list. Ids are not checked against
	/// the alien data before they are added.
	/// </summary>
	List<SDAlien> ParseAlien(string strAlien)
	{
		List<SDAlien>	list	= new List<SDAlien>();

		string[]	strIDs	= strAlien.Split(',');
		foreach(string strID in strIDs)
		{
			int	id	= -1;
			if(int.TryParse(strID, out id) == false)
			{
				continue;
			}
			SDAlien	alien	= Escape.Game.alienDataManager.GetObjectByID(id);
			list.Add(alien);
		}
		return list;
	}

	public List<SDAlien>	LootAliens()
	{
		List<SDAlien>	list	= new List<SDAlien>();

		// The result is a separate list, so callers can change it without touching listMust.
		List<SDAlien>	must	= listMust.GetRange(0, listMust.Count);
		list.AddRange(must.GetRange(0, must.Count));

		// Each pool adds the elements returned for its own count, and the three pools are taken in
		// order.
		List<SDAlien>	pool1 = BrideRia.Random.randomeElementsFrom<SDAlien>(listPool1, lootAmountPool1);
		list.AddRange(pool1.GetRange(0, pool1.Count));

		List<SDAlien>	pool2 = BrideRia.Random.randomeElementsFrom<SDAlien>(listPool2, lootAmountPool2);
		list.AddRange(pool2.GetRange(0, pool2.Count));
		
		List<SDAlien>	pool3 = BrideRia.Random.randomeElementsFrom<SDAlien>(listPool3, lootAmountPool3);
		list.AddRange(pool3.GetRange(0, pool3.Count));
		
		return list;
	}
}
