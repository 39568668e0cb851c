// Stand-in for Unity's in-app purchasing (UnityEngine.Purchasing) and the app stores behind it:
// initializing gives the builder's products, none with a receipt; restoring calls back true with
// nothing restored; a purchase fails as declined unless a test has set StoreStandIn.AnswerPaid.
// The store answers synchronously.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	// The switch of the stand-in store.
	public static class StoreStandIn
	{
		// Only tests set this, by their own call in their own process; nothing in the player or the
		// game may. When true, a purchase is paid and ProcessPurchase runs.
		public static bool AnswerPaid;
	}

	public enum ProductType
	{
		Consumable,
		NonConsumable
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined
	}

	public enum InitializationFailureReason
	{
		NoProductsAvailable
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }

		public ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public bool hasReceipt { get; internal set; }

		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
		}
	}

	public class ProductCollection
	{
		public Product[] all { get; private set; }

		internal ProductCollection(Product[] all)
		{
			this.all = all;
		}

		/// <summary>
		/// Internal in this stub, so game code cannot call it; in Unity IAP, WithID is public.
		/// </summary>
		internal Product WithID(string id)
		{
			foreach (Product p in all)
			{
				if (p.definition.id == id)
				{
					return p;
				}
			}
			return null;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}

	// Store IDs of a product: { {"storeId", "StoreName"}, ... }.
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		private readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
			{
				byStore[store] = id;
			}
		}

		internal string ForStore(string store)
		{
			string id;
			return byStore.TryGetValue(store, out id) ? id : null;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return byStore.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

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
		void InitiatePurchase(string productId);
	}

	public interface IStoreExtension
	{
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IStoreConfiguration
	{
	}

	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		void SetPublicKey(string key);
	}

	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		private StandardPurchasingModule()
		{
		}

		public static StandardPurchasingModule Instance()
		{
			return instance;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();

		private ConfigurationBuilder()
		{
		}

		/// <summary>
		/// The modules are ignored and a fresh builder comes back; in Unity IAP, the builder takes
		/// its stores and their configuration from the modules passed.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public T Configure<T>() where T : IStoreConfiguration
		{
			return (T)(object)StandInController.Configuration;
		}

		// The build targets Android, so a product's store-specific ID is its Google Play one.
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string storeId = storeIDs == null ? null : storeIDs.ForStore("GooglePlay");
			products.Add(new Product(new ProductDefinition(id, storeId ?? id, type)));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Debug.Log("Store: initialize with " + builder.products.Count + " products");
			StandInController store = new StandInController(listener, builder.products.ToArray());
			listener.OnInitialized(store, store);
		}
	}

	// The store behind the controller and its extensions.
	internal class StandInController : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayConfiguration
	{
		internal static readonly StandInController Configuration = new StandInController(null, new Product[0]);

		private readonly IStoreListener listener;

		public ProductCollection products { get; private set; }

		internal StandInController(IStoreListener listener, Product[] all)
		{
			this.listener = listener;
			products = new ProductCollection(all);
		}

		public void SetPublicKey(string key)
		{
			Debug.Log("Store: public key set");
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return (T)(object)this;
		}

		public void RestoreTransactions(Action<bool> callback)
		{
			Debug.Log("Store: restore (nothing to restore)");
			callback(true);
		}

		public void InitiatePurchase(string productId)
		{
			Product product = products.WithID(productId);
			if (!StoreStandIn.AnswerPaid)
			{
				Debug.Log("Store: purchase " + productId + " declined");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			Debug.Log("Store: purchase " + productId + " paid");
			if (product.definition.type == ProductType.NonConsumable)
			{
				product.hasReceipt = true;
			}
			// The returned result is ignored, and only Complete exists in this stub; Unity IAP
			// also accepts Pending, which keeps the transaction open and gives it again later.
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}
	}
}
