/*
 * Holds one planet row: the distance target it belongs to, localized name and description keys, a
 * loot table id, an exploration limit, a live flag and a prefab suffix. Prefab and Loot resolve
 * these values on every access, from Resources and from the game's loot manager.
 */
using UnityEngine;
using System.Collections;
using BrideRia;

/// <summary>
/// 星球资料结构.
/// 包括：序号，距离，名称，产出.
/// </summary>
public class SDPlanet	: CSVDataObject
{
	/// <summary>
	/// Prefab loaded when no prefab matches the row's suffix.
	/// </summary>
	public const string Default_FilePath	= "Prefabs/Planet/GOPlanet";
	/// <summary>
	///
	///	Member Variables Public.
	///
	/// </summary>
	public int	distanceID;

	private string prefabName;

	private string name;

	private string desc;

	public int	lootID;
	
	public int	maxExplore;

	public int live;

	/// <summary>
	///
	///	Member Functions Public.
	///
	/// </summary>

	public string Name
	{
		get{ return L10N.T(name); }
	}

	public string Desc
	{
		get{ return L10N.T(desc); }
	}

	public string PrefabName
	{
		get {return prefabName;}
	}

	public GameObject	Prefab
	{
		get {
			// For example, a prefab cell of "Ice" loads "Prefabs/Planet/GOPlanet_Ice". If that
			// load fails, Default_FilePath is loaded instead.
			string str = string.Format("Prefabs/Planet/GOPlanet_{0}",prefabName);
			GameObject go = Resources.Load(str) as GameObject;
			if(go == null)
			{
				go = Resources.Load(Default_FilePath) as GameObject;
			}
			return go;
		}
	}

	public SDLoot	Loot
	{
		get	{
			SDLoot	loot	= Escape.Game.lootDataManager.GetObjectByID(lootID);
			return loot;
		}
	}
	
	override public void loadFromDictionary(IDictionary dict)
	{	
		base.loadFromDictionary(dict);
		
		id = int.Parse (dict["id"] as string);
		// The distance column holds the id of the SDTarget this planet belongs to.
		// SDPlanetDataManager compares it with target.id.
		distanceID = int.Parse (dict["distance"] as string);
		name = dict["name"] as string;
		desc = dict["desc"] as string;
		lootID = int.Parse(dict["loot"] as string);
		maxExplore = int.Parse(dict["max_explore"] as string);
		prefabName = dict["prefab"] as string;
		live = int.Parse(dict["live"] as string);
	}
}
