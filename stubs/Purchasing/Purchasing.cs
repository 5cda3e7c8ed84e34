// Stand-in for Unity IAP (UnityEngine.Purchasing): a store with the products the game adds, where every purchase answers unpaid unless a test has called StandInStore.PayNextPurchase().
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled }
	public enum InitializationFailureReason { }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider { }

	public interface IPurchasingModule { }

	public interface IStoreConfiguration { }

	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		void SetPublicKey(string key);
	}

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
		public static StandardPurchasingModule Instance() { return instance; }
	}

	// Store-specific product ids: { id, store names... }.
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores) byStore[store] = id;
		}

		internal string ForStore(string store)
		{
			string id;
			return byStore.TryGetValue(store, out id) ? id : null;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }

		internal ProductDefinition(string id, string storeSpecificId)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
		}
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; private set; }
		internal ProductMetadata(string price) { localizedPriceString = price; }
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		/// <summary>
		/// Always true in this stub; in Unity IAP it is false for a product the store could not
		/// offer.
		/// </summary>
		public bool availableToPurchase { get { return true; } }

		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			// The stand-in store knows no prices.
			metadata = new ProductMetadata("$0.00");
		}
	}

	public class ProductCollection
	{
		public Product[] all { get; private set; }

		internal ProductCollection(Product[] products) { all = products; }

		public Product WithID(string id)
		{
			foreach (Product p in all) if (p.definition.id == id) return p;
			foreach (Product p in all) if (p.definition.storeSpecificId == id) return p;
			return null;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public class ConfigurationBuilder : IGooglePlayConfiguration
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public T Configure<T>() where T : IStoreConfiguration
		{
			return (T)(object)this;
		}

		/// <summary>
		/// The key is dropped in this stub, while Unity IAP uses it to check the signature of
		/// Google Play purchases.
		/// </summary>
		void IGooglePlayConfiguration.SetPublicKey(string key) { }

		// The stand-in is the Android store: the Google Play id is the store-specific one.
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// Only the Google Play id is kept, falling back to the plain id, whereas Unity IAP
			// keeps the id given for each store.
			string storeId = storeIDs != null ? storeIDs.ForStore(GooglePlay.Name) : null;
			products.Add(new ProductDefinition(id, storeId ?? id));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			List<Product> products = new List<Product>();
			foreach (ProductDefinition d in builder.products) products.Add(new Product(d));
			Debug.Log("[Store] initialized with " + products.Count + " products");
			// OnInitialized runs at once, inside Initialize, and no failure is ever reported,
			// unlike Unity IAP, which initializes asynchronously and can report a failure.
			listener.OnInitialized(new StandInStore(listener, new ProductCollection(products.ToArray())), new StandInStore.Extensions());
		}
	}

	// The store's controller. Nothing but a test's own call to PayNextPurchase makes a purchase pay.
	public class StandInStore : IStoreController
	{
		static bool payNext;

		// Test hook: the next InitiatePurchase (only that one) is paid and reaches ProcessPurchase.
		public static void PayNextPurchase() { payNext = true; }

		readonly IStoreListener listener;

		public ProductCollection products { get; private set; }

		internal StandInStore(IStoreListener listener, ProductCollection products)
		{
			this.listener = listener;
			this.products = products;
		}

		public void InitiatePurchase(Product product)
		{
			bool paid = payNext;
			payNext = false;
			if (paid)
			{
				Debug.Log("[Store] purchase of " + product.definition.id + ": paid");
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
			else
			{
				Debug.Log("[Store] purchase of " + product.definition.id + ": not paid (UserCancelled)");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
			}
		}

		internal class Extensions : IExtensionProvider { }
	}
}
