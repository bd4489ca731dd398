using System.Collections;
using BrideRia;

/// <summary>
/// Engine data.
/// </summary>
public class SDEngine : CSVDataObject
{
	/// <summary>
	///
	///	Member Variables Public.
	///
	/// </summary>
	public string		name		= "NoNameSkill";	// Name of the engine.

	public double		speed		= 100;				// Speed of engine in m/s.

	public double		speedInc	= 100;				// Speed increase of each level of engine in m/s.

	public double		baseCost	= 100;				// SC value of the first level of engine.

	public double		costInc		= 1.2;				// The base cost is multiplied by this double for the next level.

	/// <summary>
	///
	///	Member Functions Public.
	///
	/// </summary>


	public string Name
	{
		get{ return L10N.T(name); }
	}

	/// <summary>
	/// Every column here is required; int.Parse and double.Parse throw on blank cells, so no
	/// defaults from the field initializers survive a load.
	/// </summary>
	override public void loadFromDictionary(IDictionary dict)
	{	
		base.loadFromDictionary(dict);
		
		id = int.Parse (dict["id"] as string);
		name = dict["name"] as string;
		speed = double.Parse (dict["speed"] as string);
		speedInc = double.Parse (dict["speed_inc"] as string);
		baseCost = double.Parse (dict["cost_base"] as string);
		costInc = double.Parse (dict["cost_inc"] as string);
	}
}
