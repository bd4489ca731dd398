// Plain stand-in for Unity IAP (UnityEngine.Purchasing): products initialise, every purchase fails as unpaid, restore finds nothing; only a test setting FakeStore.ApproveNextPurchase lets one purchase through.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ProductDefinition
	{
		internal ProductDefinition(string id) { this.id = id; }

		public string id { get; private set; }
		public string storeSpecificId { get { return id; } }
	}

	public class Product
	{
		internal Product(ProductDefinition definition) { this.definition = definition; }

		public ProductDefinition definition { get; private set; }
		public bool availableToPurchase { get { return true; } }
	}

	public class ProductCollection
	{
		readonly List<Product> all;

		internal ProductCollection(List<Product> products) { all = products; }

		public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }

		public Product purchasedProduct { get; private set; }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		/// <summary>
		/// The product type is dropped here; in Unity IAP it is kept on the product definition as
		/// its ProductType.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			if (!products.Exists(p => p.id == id))
				products.Add(new ProductDefinition(id));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new FakeStore(listener, new ProductCollection(builder.products.ConvertAll(d => new Product(d))));
			// Called at once, before Initialize returns; Unity IAP reports initialisation
			// asynchronously, after the store answers.
			listener.OnInitialized(store, store);
		}
	}

	public class FakeStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		// For tests only: the next InitiatePurchase goes through (ProcessPurchase) instead of failing as unpaid.
		public static bool ApproveNextPurchase;

		readonly IStoreListener listener;

		internal FakeStore(IStoreListener listener, ProductCollection products)
		{
			this.listener = listener;
			this.products = products;
		}

		public ProductCollection products { get; private set; }

		public void InitiatePurchase(Product product)
		{
			if (!ApproveNextPurchase)
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			ApproveNextPurchase = false;
			// The returned Complete or Pending is ignored here; Unity IAP keeps a Pending purchase
			// open and delivers it again until it is confirmed.
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}

		public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }

		public void RestoreTransactions(Action<bool> callback) { callback(true); }
	}
}
