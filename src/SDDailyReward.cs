/*
 * One daily reward row: the day it belongs to, whether it gives HC or an alien, an object id, a
 * count and an image path.
 */
using System.Collections.Generic;
using UnityEngine;
using BrideRia;

/// <summary>
/// 每日奖励
/// </summary>
public class SDDailyReward : CSVDataObject {
	public enum Class {
		HC,
		ALIEN
	}

	public int day;
	public Class objClass;
	public int objID;
	public int count;
	public string image;
	public string remark;
	public List<SDAlien> rewardAliens;

	public string Desc {
		get {
			if (objClass == Class.ALIEN) {
				return string.Format("{0} x{1}", L10N.T("TEXT_ALIEN"), count);
			}
			return string.Format("{0} x{1}", L10N.T("HC_NAME"), count);
		}
	}

	public Sprite ImgSprite {
		get {
			string path = image;
			Texture2D texture = Resources.Load(path) as Texture2D;
			// Builds a new Sprite spanning the whole texture with a centred pivot on each read, or
			// returns null if no texture is at that path.
			return texture == null ? null : Sprite.Create(texture, new Rect(new Vector2(0, 0), new Vector2(texture.width, texture.height)), new Vector2(0.5f, 0.5f));
		}
	}

	public override void loadFromDictionary(System.Collections.IDictionary dict) {
		base.loadFromDictionary(dict);

		int tempID;
		if (int.TryParse(dict["id"] as string, out tempID)) {
			id = tempID;
		} else {
			id = 0;
		}

		// A blank or malformed day becomes 1, while object and count fall back to 0.
		if (int.TryParse(dict["day"] as string, out tempID)) {
			day = tempID;
		} else {
			day = 1;
		}
		
		// Only the exact names HC and ALIEN parse; anything else throws.
		objClass = (Class)System.Enum.Parse(typeof(Class), dict["class"] as string);
		
		if (int.TryParse(dict["object"] as string, out tempID)) {
			objID = tempID;
		} else {
			objID = 0;
		}
		if (int.TryParse(dict["count"] as string, out tempID)) {
			count = tempID;
		} else {
			count = 0;
		}

		image = dict["image"] as string;
		remark = dict["remark"] as string;
	}
}
