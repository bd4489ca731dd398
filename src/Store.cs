using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class StoreItem {
	public int ID;
	public string key;
	public string iapIdentifier;
	public string visibility;
	public int group;
	public string valueType;
	public int value;
	public string priceType;
	public float price;
	public string displayPrice;

	/// <summary>
	/// Every column is read as a string; a missing or non-numeric ID, group, value or price makes
	/// Parse throw, so one bad row aborts loading.
	/// </summary>
	public StoreItem(Hashtable dict){
		this.ID = int.Parse(dict ["ID"]  as string);
		this.key = dict ["key"] as string;
		this.iapIdentifier = dict ["iapIdentifier"] as string;
		this.visibility = dict ["visibility"] as string;
		this.group = int.Parse(dict ["group"] as string);
		this.valueType = dict ["valueType"] as string;
		this.value = int.Parse(dict ["value"] as string);
		this.priceType = dict ["priceType"] as string;
		this.price = float.Parse(dict ["price"] as string);
		this.displayPrice = dict ["displayPrice"] as string;
    }
}

public class StoreManager : MonoBehaviour, IStoreListener {
	private static IStoreController m_StoreController;          // The Unity Purchasing system.
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

	public Action<StoreItem, string> actionBuyDone;

	public TextAsset CSVFile,CSVFileAndroid;
	public GameObject storeDlgPrefab;

	protected Hashtable storeItems;
	private List<StoreItem> _storeItems;

	void Start () {
		ArrayList arrayData;
		// Each row must be a Hashtable; the foreach cast throws otherwise.
		arrayData = BrideRia.CSVParser.parseAsset (CSVFileAndroid);
		_storeItems = new List<StoreItem> ();
		storeItems = new Hashtable ();
		foreach (Hashtable row in arrayData) {
			StoreItem item = new StoreItem (row);
			// A repeated key overwrites the earlier item in storeItems, while _storeItems keeps
			// both.
			storeItems [item.key] = item;
			_storeItems.Add (item);
		}
		Debug.LogFormat ("UnitManager {0} records loaded.", arrayData.Count);

        // The controller is static, so later StoreManager instances reuse an existing Purchasing
        // setup instead of initializing again.
        if (m_StoreController == null)  InitializePurchasing();
    }
	// Update is called once per frame
	void Update () {
		
	}

	public List<StoreItem> GetItemsByGroup(int group){
		// Chinese system languages see items marked CH, all others those marked EN; items marked
		// ALL show everywhere. CSV order is kept.
		string region = "EN";
		if (Application.systemLanguage == SystemLanguage.ChineseTraditional ||
		   Application.systemLanguage == SystemLanguage.Chinese ||
		   Application.systemLanguage == SystemLanguage.ChineseSimplified) {
			region = "CH";
		}

		List<StoreItem> items = new List<StoreItem> ();
		for (int i = 0; i < _storeItems.Count; i++) {
			StoreItem item = _storeItems [i];
			if (item.group == group) {
				if (item.visibility.Equals (region) || item.visibility.Equals("ALL")) {
					items.Add (item);	
				}
			}
		}
		return items;
	}

	public void ShowStoreDlg(){
		BrideRia.UI.ShowDialog (storeDlgPrefab, null);
	}

    /// <summary>
    /// Returns the first item with this identifier, or null when none matches.
    /// </summary>
    public StoreItem GetItemByProductID(string id){
		foreach(StoreItem si in _storeItems){
			if(si.iapIdentifier.Equals(id)){
				return si;
			}
		}
		return null;
    }

	//Store


	public void InitializePurchasing()
	{
		// If we have already connected to Purchasing ...
		if (IsInitialized())
		{
			// ... we are done here.
			return;
		}

		// Create a builder, first passing in a suite of Unity provided stores.
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		// Add a product to sell / restore by way of its identifier, associating the general identifier
		// with its store-specific identifiers.
		foreach (StoreItem si in _storeItems) {
			// Every item is registered as consumable, keyed by its iapIdentifier.
			builder.AddProduct (si.iapIdentifier, ProductType.Consumable);
		}

		// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
		// and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize (this, builder);
	}


	private bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}


	public void BuyProduct(StoreItem item, Action<StoreItem, string> done)
	{
		// Stored before any check, so ProcessPurchase and OnPurchaseFailed report to the callback
		// of the latest BuyProduct call.
		actionBuyDone = done;
		// If Purchasing has been initialized ...
		if (IsInitialized())
		{
			// ... look up the Product reference with the general product identifier and the Purchasing 
			// system's products collection.
			Product product = m_StoreController.products.WithID(item.iapIdentifier);

			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase)
			{
				Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
				m_StoreController.InitiatePurchase(product);
			}
			// Otherwise ...
			else
			{
				// ... report the product look-up failure situation  
				Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		// Otherwise ...
		else
		{
			// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
			// retrying initiailization.
			Debug.Log("BuyProductID FAIL. Not initialized.");
			// A non-null message tells the caller the purchase failed; success is signalled with
			// null.
			if (actionBuyDone != null) {
				actionBuyDone (item, "BuyProductID FAIL. Not initialized.");
			}
		}
	}



	//  
	// --- IStoreListener
	//

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		Debug.Log("OnInitialized: PASS");

		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;
	}


	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}


	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		// A consumable product has been purchased by this user.
		Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
		// saving purchased products to the cloud, and when that save is delayed. 
		if (actionBuyDone != null) {
			// Null message means success; the item is null if no loaded row has this identifier.
			actionBuyDone (GetItemByProductID (args.purchasedProduct.definition.id), null);
		}

		return PurchaseProcessingResult.Complete;
	}


	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		if (actionBuyDone != null) {
			// Logged only when a callback is set.
			string msg = string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason);
			Debug.Log (msg);
			actionBuyDone (GetItemByProductID(product.definition.storeSpecificId), msg);
		}
	}
}
