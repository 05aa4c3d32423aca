// Stand-in for Unity IAP (UnityEngine.Purchasing): the builder's products are offered as
// available, with the price string the host sets as the store's catalogue, else empty. The store does not take
// payment: InitiatePurchase answers OnPurchaseFailed with PaymentDeclined unless a test's own call
// sets StandInStore.PaysNextPurchase, which pays for exactly one purchase and then ProcessPurchase
// is called.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum PurchaseProcessingResult { Complete, Pending }

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		DuplicateTransaction,
		Unknown
	}

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance() => instance;
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; }
		public string storeSpecificId { get; }
		public ProductType type { get; }

		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			storeSpecificId = id;
			this.type = type;
		}
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; set; } = "";
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; } = new ProductMetadata();
		public bool availableToPurchase { get; set; } = true;
		public bool hasReceipt { get; internal set; }

		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
		}
	}

	public class ProductCollection
	{
		readonly List<Product> list;

		internal ProductCollection(List<Product> list)
		{
			this.list = list;
		}

		public Product[] all => list.ToArray();

		public Product WithID(string id) => list.Find(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }

		internal PurchaseEventArgs(Product product)
		{
			purchasedProduct = product;
		}
	}

	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void InitiatePurchase(string productId);
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var products = new List<Product>();
			foreach (var definition in builder.products)
			{
				var product = new Product(definition);
				if (StandInStore.LocalizedPrices.TryGetValue(definition.id, out var price))
					product.metadata.localizedPriceString = price;
				products.Add(product);
			}
			var store = new StandInStore(listener, products);
			StandInStore.Current = store;
			listener.OnInitialized(store, store);
		}
	}

	/// <summary>The store behind IStoreController and IExtensionProvider, with its test-facing switches and records.</summary>
	public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		/// <summary>Set by a test's own call: the next purchase is paid (then it falls back to false).</summary>
		public static bool PaysNextPurchase;

		/// <summary>Price strings by product id, applied to products at UnityPurchasing.Initialize.</summary>
		public static readonly Dictionary<string, string> LocalizedPrices = new Dictionary<string, string>();

		/// <summary>The store made by the last UnityPurchasing.Initialize, or null.</summary>
		public static StandInStore Current { get; internal set; }

		/// <summary>Product ids of every InitiatePurchase, in call order.</summary>
		public static readonly List<string> PurchaseAttempts = new List<string>();

		/// <summary>Paid purchases as (product id, the listener's ProcessPurchase result).</summary>
		public static readonly List<(string id, PurchaseProcessingResult result)> PaidPurchases = new List<(string, PurchaseProcessingResult)>();

		/// <summary>Declined or failed purchases as (product id, reason).</summary>
		public static readonly List<(string id, PurchaseFailureReason reason)> FailedPurchases = new List<(string, PurchaseFailureReason)>();

		readonly IStoreListener listener;

		public ProductCollection products { get; }

		internal StandInStore(IStoreListener listener, List<Product> list)
		{
			this.listener = listener;
			products = new ProductCollection(list);
		}

		public void InitiatePurchase(string productId)
		{
			InitiatePurchase(products.WithID(productId));
		}

		public void InitiatePurchase(Product product)
		{
			string id = product?.definition.id;
			PurchaseAttempts.Add(id);
			if (product == null || !product.availableToPurchase)
			{
				Fail(product, PurchaseFailureReason.ProductUnavailable);
				return;
			}
			if (!PaysNextPurchase)
			{
				Fail(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			PaysNextPurchase = false;
			product.hasReceipt = true;
			var result = listener.ProcessPurchase(new PurchaseEventArgs(product));
			PaidPurchases.Add((id, result));
		}

		void Fail(Product product, PurchaseFailureReason reason)
		{
			FailedPurchases.Add((product?.definition.id, reason));
			listener.OnPurchaseFailed(product, reason);
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return this is T extension ? extension : default;
		}

		// Nothing was ever paid for on this store, so there is nothing to restore.
		public void RestoreTransactions(Action<bool> callback)
		{
			callback?.Invoke(true);
		}

		internal static void ResetStandIn()
		{
			PaysNextPurchase = false;
			LocalizedPrices.Clear();
			Current = null;
			PurchaseAttempts.Clear();
			PaidPurchases.Clear();
			FailedPurchases.Clear();
		}
	}
}
