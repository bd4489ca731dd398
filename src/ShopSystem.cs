using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The in-app store (on the Game object): sells the shop.csv items of the running store through
/// Unity Purchasing. A purchase answers its callback with null when bought, or the reason it
/// failed; every item bought, or restored, is recorded in the prefs.
/// </summary>
public class ShopSystem : MonoBehaviour, IStoreListener
{
	private const string KeyBoughtItem = "Key_IAPBought_";

	private IStoreController _controller;
	private IExtensionProvider _extensions;

	private SDShopItem _buyingItem;
	private Action<SDShopItem, string> _buyDone;

	/// <summary>
	/// The HC items the shop list offers.
	/// </summary>
	public List<SDShopItem> shopListItems = new List<SDShopItem>();

	public void OnStaticDataLoaded()
	{
		shopListItems = Escape.Game.shopDataManager.GetShopListItems();
		if (IsInitialized())
		{
			return;
		}
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (SDShopItem item in Escape.Game.shopDataManager.CurPlatformItems())
		{
			builder.AddProduct(item.iapID, item.productType);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	private bool IsInitialized()
	{
		return _controller != null && _extensions != null;
	}

	public bool HaveBoughtItem(SDShopItem item)
	{
		return item != null && ObscuredPrefs.GetBool(KeyBoughtItem + item.iapID, false);
	}

	public void BuyProduct(SDShopItem item, Action<SDShopItem, string> done)
	{
		string error = null;
		if (!IsInitialized())
		{
			error = "Store not initialized";
		}
		else
		{
			Product product = _controller.products.WithID(item.iapID);
			if (product == null || !product.availableToPurchase)
			{
				error = "Product not available: " + item.iapID;
			}
			else
			{
				_buyingItem = item;
				_buyDone = done;
				_controller.InitiatePurchase(product);
				return;
			}
		}
		Debug.Log("BuyProduct FAIL. " + error);
		if (done != null)
		{
			done(item, error);
		}
	}

	/// <summary>
	/// Restored purchases come back through ProcessPurchase before done is called. Google Play
	/// restores them by itself when the store initialises.
	/// </summary>
	public void RestoreTransactions(Action<bool> done)
	{
		if (!IsInitialized())
		{
			done(false);
			return;
		}
#if UNITY_ANDROID
		done(true);
#else
		_extensions.GetExtension<IAppleExtensions>().RestoreTransactions(done);
#endif
	}

	#region IStoreListener

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("OnInitialized: PASS");
		_controller = controller;
		_extensions = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		string id = args.purchasedProduct.definition.id;
		Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", id));
		ObscuredPrefs.SetBool(KeyBoughtItem + id, true);
		OperateLogManager.Instance.LogIAP(id, "bought");
		FinishBuying(id, null);
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.id, failureReason));
		FinishBuying(product.definition.id, failureReason.ToString());
	}

	#endregion

	/// <summary>
	/// Answers the pending BuyProduct of this product; a restored product has none.
	/// </summary>
	private void FinishBuying(string productId, string error)
	{
		if (_buyingItem == null || _buyingItem.iapID != productId)
		{
			return;
		}
		var item = _buyingItem;
		var done = _buyDone;
		_buyingItem = null;
		_buyDone = null;
		if (done != null)
		{
			done(item, error);
		}
	}
}
