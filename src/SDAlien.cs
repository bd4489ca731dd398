/*
 * One alien record from a CSV row: localized name and description keys, a star rating, an image
 * name and a list of alien functions. The functions cell holds comma-separated function ids that
 * are resolved against Escape.Game.alienFunctionManager while loading, so that table must already
 * be loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using BrideRia;

/// <summary>
/// 增益
/// </summary>
public class SDAlien : CSVDataObject {
	const string Default_AlienImage = "Sprites/Alien/alien_default";
	
	private string _name = string.Empty;
	private string _desc = string.Empty;
	public int star = 1; //1/2/3星外星人
	public List<SDAlienFunction> functions =  new List<SDAlienFunction>();
	
	private string image = string.Empty;

	/// <summary>
	/// Raw text keys, unlike Name and Desc, which pass them through L10N.T.
	/// </summary>
	public string NameKey {
		get { return _name; }
	}

	public string DescKey {
		get { return _desc; }
	}

	public string Name { get { return L10N.T(_name); } }
	public string Desc { get { return L10N.T(_desc); } }

	public Sprite SprIcon { 
		get {
			string path = string.Format("Sprites/Alien/{0}", image);
			GameObject result = Resources.Load(path) as GameObject;
			if (result == null) {
				result = Resources.Load(Default_AlienImage) as GameObject;
			}
			return result.GetComponent<SpriteRenderer>().sprite;
		}
	}

	public Sprite SprShadow {
		get {
			// The shadow sprite comes from the "_shadow" prefab; when that is absent, the same
			// default prefab as SprIcon is used.
			string path = string.Format("Sprites/Alien/{0}_shadow", image);
			GameObject result = Resources.Load(path) as GameObject;
			if (result == null) {
				result = Resources.Load(Default_AlienImage) as GameObject;
			}
			return result.GetComponent<SpriteRenderer>().sprite;
		}
	}

	public string DescFunc {
		get {
			string retStr = string.Empty;
			// Two functions give "● A\n● B": one bullet per line, with no trailing newline.
			for (int i = 0; i < functions.Count; i++) {
				SDAlienFunction function = functions[i];
				if (i == 0) {
					retStr = retStr + "● " + function.Desc;
				} else {
					retStr = retStr + "\n● " + function.Desc;
				}
			}
			return retStr;
		}
	}

	public override void loadFromDictionary(System.Collections.IDictionary dict) {
		base.loadFromDictionary(dict);

		id = int.Parse(dict["id"] as string);
		_name = dict["name"] as string;
		_desc = dict["desc"] as string;
		star = int.Parse(dict["star"] as string);
		functions = ParseFunctions(dict["functions"] as string);
		 
		image = dict["image"] as string;
	}
	
	private List<SDAlienFunction> ParseFunctions(string strFuncs) {
		List<SDAlienFunction> funcs = new List<SDAlienFunction>();
		
		string[] items = strFuncs.Split(',');
		foreach (var item in items) {
			int functionID = -1;
			// Items that are not integers, such as the blank in "3,,5", are skipped; an id with no
			// matching function row adds null.
			if (!int.TryParse(item, out functionID)) {
				continue;
			}
			
			SDAlienFunction function = Escape.Game.alienFunctionManager.GetObjectByID(functionID);
			funcs.Add(function);
		}
		
		return funcs;
	}
}
