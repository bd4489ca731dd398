/*
 * One building record from a CSV row: localized name and description keys, an image name, an
 * unlock price, and production and cost figures with their increments. Each number is read with
 * TryParse, so a blank or malformed cell leaves the field at 0.0 instead of throwing.
 */
using System.Collections.Generic;
using UnityEngine;
using BrideRia;

/// <summary>
/// 建筑
/// </summary>
public class SDBuilding : CSVDataObject {
	/// <summary>
	/// Used as the fallback prefab when the named image is not found under Sprites/Building.
	/// </summary>
	const string Default_BuildingImage = "Sprites/Building/building_dance_hall";
	
	private string _name = string.Empty;
	private string _desc = string.Empty;
	public double unlockPrice;
	public double produce;
	public double produceInc;
	public double costBase;
	public double costInc;
	
	private string image = string.Empty;

	public string Name { get { return L10N.T(_name); } }
	public string Desc { get { return L10N.T(_desc); } }

	public Sprite SprIcon { 
		get {
			string path = string.Format("Sprites/Building/{0}", image);
			// Loaded anew from Resources on every read of SprIcon.
			GameObject result = Resources.Load(path) as GameObject;
			if (result == null) {
				result = Resources.Load(Default_BuildingImage) as GameObject;
			}
			return result.GetComponent<SpriteRenderer>().sprite;
		}
	}

	public override void loadFromDictionary(System.Collections.IDictionary dict) {
		base.loadFromDictionary(dict);
		
		//id
		int tempID;
		if (int.TryParse(dict["id"] as string, out tempID)) {
			id = tempID;
		} else {
			id = 0;
		}
		_name = dict["name"] as string;
		_desc = dict["desc"] as string;
		
		// One scratch variable is reused for all five numeric columns; each branch assigns the
		// field either way.
		double tempValue;
		if (double.TryParse(dict["unlock_price"] as string, out tempValue)) {
			unlockPrice = tempValue;
		} else {
			unlockPrice = 0.0;
		}
		
		if (double.TryParse(dict["produce"] as string, out tempValue)) {
			produce = tempValue;
		} else {
			produce = 0.0;
		}
		
		if (double.TryParse(dict["produce_inc"] as string, out tempValue)) {
			produceInc = tempValue;
		} else {
			produceInc = 0.0;
		}
		
		if (double.TryParse(dict["cost_base"] as string, out tempValue)) {
			costBase = tempValue;
		} else {
			costBase = 0.0;
		}
		
		if (double.TryParse(dict["cost_inc"] as string, out tempValue)) {
			costInc = tempValue;
		} else {
			costInc = 0.0;
		}
		
		image = dict["image"] as string;
	}
}
