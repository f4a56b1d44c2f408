// Stand-in for Unity IAP (UnityEngine.Purchasing, .Extension) and the Unity Channel login types (UnityEngine.Store).
// The store initialises at once with the products the game configures and answers every purchase unpaid
// (OnPurchaseFailed). It never answers paid on its own: only a test may, by calling
// StoreController.current.DeliverPaidPurchase(storeProductId, receipt), which hands the listener a
// ProcessPurchase for that product carrying the receipt (the game's own receipt check then decides).
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, UserCancelled }
	public enum InitializationFailureReason { PurchasingUnavailable }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider { }
	public interface IUnityChannelExtensions { }

	public sealed class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
		public static StandardPurchasingModule Instance() { return instance; }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			definitions.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
		public string id { get; private set; }
		public ProductType type { get; private set; }
	}

	// The stand-in store knows no prices: an empty price string leaves the game's own default prices shown.
	public class ProductMetadata
	{
		public string localizedPriceString { get { return string.Empty; } }
		public decimal localizedPrice { get { return 0m; } }
		public string isoCurrencyCode { get { return string.Empty; } }
	}

	public class Product
	{
		internal Product(ProductDefinition definition) { this.definition = definition; metadata = new ProductMetadata(); }
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get { return true; } }
		public string receipt { get; internal set; }
		public string transactionID { get; internal set; }
	}

	public class ProductCollection
	{
		readonly Product[] products;
		internal ProductCollection(Product[] products) { this.products = products; }
		public Product[] all { get { return products; } }

		public Product WithID(string id)
		{
			foreach (Product p in products) if (p.definition.id == id) return p;
			return null;
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
		public Product purchasedProduct { get; private set; }
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			List<Product> products = new List<Product>();
			foreach (ProductDefinition d in builder.definitions) products.Add(new Product(d));
			StoreController.current = new StoreController(listener, new ProductCollection(products.ToArray()));
			Console.WriteLine("[UnityIAP] initialised with " + products.Count + " products");
			listener.OnInitialized(StoreController.current, StoreController.current);
		}
	}

	/// <summary>The stand-in store that Initialize hands to the game (controller and extension provider).</summary>
	public class StoreController : IStoreController, IExtensionProvider
	{
		/// <summary>The store made by the last UnityPurchasing.Initialize (null before it).</summary>
		public static StoreController current;

		readonly IStoreListener listener;
		int transactions;

		internal StoreController(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

		public ProductCollection products { get; private set; }

		/// <summary>Every purchase is answered unpaid.</summary>
		public void InitiatePurchase(Product product)
		{
			Console.WriteLine("[UnityIAP] purchase " + product.definition.id + ": not paid");
			listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
		}

		/// <summary>Test hook only (the program never calls it): the store reports a paid purchase of the product
		/// with this store id, carrying the given receipt, through the listener's ProcessPurchase.</summary>
		public PurchaseProcessingResult DeliverPaidPurchase(string storeProductId, string receipt)
		{
			Product product = products.WithID(storeProductId);
			if (product == null) throw new ArgumentException("No product " + storeProductId);
			product.receipt = receipt;
			product.transactionID = "test." + (++transactions);
			Console.WriteLine("[UnityIAP] purchase " + storeProductId + ": paid (test)");
			return listener.ProcessPurchase(new PurchaseEventArgs(product));
		}
	}
}

namespace UnityEngine.Store
{
	public class UserInfo { }

	public interface ILoginListener
	{
		void OnInitialized();
		void OnInitializeFailed(string message);
		void OnLogin(UserInfo userInfo);
		void OnLoginFailed(string message);
	}
}
