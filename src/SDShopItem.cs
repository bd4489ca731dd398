/*
 * Describes one in-app purchase offer: its kind, the store it is sold in, the amount granted, the
 * store product id and product type, and localized name, price, description and icon keys. Name
 * inserts the formatted count into the localized name template. loadFromDictionary requires every
 * column except product_type.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;
using BrideRia;

public class SDShopItem : CSVDataObject
{
	/// <summary>
	/// Full Resources path of the fallback icon prefab.
	/// </summary>
	private const string Default_ShopIcon	= "Sprites/Shop/hc_afew";

	public enum ItemType
	{
		HC		    = 0,		// High Coins.
		BeginnerPack,			// Beginner Pack.
		PowerupPack,			// Powerup Pack.
	};

	/// <summary>
	/// SDShopDataManager compares this field with the platform chosen at compile time to filter
	/// items.
	/// </summary>
	public enum Store
	{
		AppStore	,
		GooglePlay	,
	};

	/// <summary>
	///
	///	Member Variables Public.
	///
	/// </summary>
	public ItemType	type;

	public Store	store;

	public double	count;

	public string	iapID;

	/// <summary>
	/// Stays Consumable unless the row has a product_type column.
	/// </summary>
	public ProductType productType = ProductType.Consumable;

	private string _name;
	
	private string _displayPrice;

	private string _desc;

	private string _icon;

	/// <summary>
	///
	///	Member Functions Public.
	///
	/// </summary>
	

	public string Name
	{
		// The localized name is a format string whose {0} receives Util.FormatAmount(count).
		get {return string.Format(L10N.T(_name), Util.FormatAmount(count));}
	}

	public string DisplayPrice
	{
		get {return L10N.T(_displayPrice);}
	}

	public string Desc
	{
		get {return L10N.T(_desc);}
	}

	public Sprite 	SprIcon
	{
		get{
			// The icon cell holds the full Resources path, with no folder prefix added.
			string str = _icon;
			GameObject go = Resources.Load(str) as GameObject;
			if(go == null)
			{
				go = Resources.Load(Default_ShopIcon) as GameObject;
			}
			return go.GetComponent<SpriteRenderer>().sprite;
		}
	}

	override public void loadFromDictionary(IDictionary dict)
	{	
		base.loadFromDictionary(dict);

		id 			= int.Parse (dict["id"] as string);
		type		= (ItemType)System.Enum.Parse(typeof(ItemType), dict["type"] as string);
		store		= (Store)System.Enum.Parse(typeof(Store), dict["store"] as string);
		count 		= double.Parse (dict["count"] as string);
		iapID		= dict["iap_id"] as string;
		// Checks for the column first, so sheets without product_type still load.
		if(dict.Contains("product_type"))
			productType	= (ProductType)System.Enum.Parse(typeof(ProductType), dict["product_type"] as string);
		_name		= dict["name"] as string;
		_displayPrice	= dict["display_price"] as string;
		_desc		= dict["desc"] as string;
		_icon		= dict["icon"] as string;
	}
}
