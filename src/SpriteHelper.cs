/*
 * Loads a prefab from Resources by name and returns the sprite of its SpriteRenderer. When the
 * named prefab is missing, a fixed default prefab in the same folder is used instead.
 */
using UnityEngine;

public class SpriteHelper : MonoBehaviour
{

	public static Sprite GegNationalFlag (string name) {
		string defaultPath = "Sprites/NationalFlags/un";
		string path = string.Format ("Sprites/NationalFlags/{0}", name);

		// The as cast yields null both when no asset is found and when the asset is not a
		// GameObject; either case falls back to the default path.
		GameObject obj = Resources.Load (path) as GameObject;
		if (obj == null) {
			obj = Resources.Load (defaultPath) as GameObject;
		}

		return obj.GetComponent<SpriteRenderer> ().sprite;
	}

	public static Sprite SpriteForShopSkill(string name)
	{
		string defaultPath = "Sprites/Skill/skill_icon_default";
		string path = string.Format("Sprites/Skill/skill_icon_{0}", name);

		GameObject obj = Resources.Load(path) as GameObject;
		if (obj == null)
		{
			obj = Resources.Load(defaultPath) as GameObject;
		}

		return obj.GetComponent<SpriteRenderer>().sprite;
	}

}
