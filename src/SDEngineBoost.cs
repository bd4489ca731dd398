/*
 * Holds one engine boost row: the level at which it applies, an overall boost, and a per-engine
 * multiplier for engine ids 1 to 12, read from the columns e1 to e12.
 */
using System.Collections;
using System.Collections.Generic;

public class SDEngineBoost : CSVDataObject
{
	public int				level;

	public double 			allBoost;

	public Dictionary<int, double>	dictBoost		= new Dictionary<int, double>();

	override public void loadFromDictionary(IDictionary dict)
	{
		base.loadFromDictionary(dict);

		id = int.Parse (dict["id"] as string);
		level = int.Parse (dict["level"] as string);
		allBoost = double.Parse (dict["all_boost"] as string);

		for(int i = 1; i <= 12; i++)
		{
			dictBoost[i] = double.Parse (dict["e"+i] as string);
		}
	}

	/// <summary>
	/// Returns the multiplier stored for this engine id. Any id outside 1 to 12 gets 1, which
	/// leaves the value unchanged.
	/// </summary>
	public double BoostByID(int id)
	{
		double	boost;
		if(dictBoost.TryGetValue(id, out boost) == false)
		{
			boost = 1;
		}

		return boost;
	}
}
