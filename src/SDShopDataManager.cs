using System.Collections.Generic;
using UnityEngine;
using BrideRia;

public class SDShopDataManager : CSVDataManager<SDShopItem>
{
	public List<SDShopItem> CurPlatformItems()
	{
		SDShopItem.Store store = SDShopItem.Store.AppStore;
		#if UNITY_ANDROID
		store = SDShopItem.Store.GooglePlay;
		#endif
		return objects.FindAll(delegate(SDShopItem obj) {return obj.store == store;});
	}

	public List<SDShopItem> GetShopListItems()
	{
		SDShopItem.Store store = SDShopItem.Store.AppStore;
		#if UNITY_ANDROID
		store = SDShopItem.Store.GooglePlay;
		#endif
		return objects.FindAll(delegate(SDShopItem obj) {return obj.store == store && obj.type == SDShopItem.ItemType.HC;});
	}

	public SDShopItem GetShopNearlyItemByHC(double amount)
	{
		List<SDShopItem> listShop = GetShopListItems();
		SDShopItem item = listShop.Find(delegate(SDShopItem obj){return obj.count >= amount;});
		if(item == null && listShop != null && listShop.Count > 0)
			item = listShop[listShop.Count - 1];
		return item;
	}

	public SDShopItem BeginenrPack()
	{
		return CurPlatformItems().Find(delegate(SDShopItem obj) {return obj.type == SDShopItem.ItemType.BeginnerPack;});
	}

	public SDShopItem PowerupPack()
	{
		return CurPlatformItems().Find(delegate(SDShopItem obj) {return obj.type == SDShopItem.ItemType.PowerupPack;});
	}
}
