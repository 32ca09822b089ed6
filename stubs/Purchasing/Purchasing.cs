// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing stand-in. Initialize succeeds on a
// later frame with the configured products, priced from the catalogue iap_prices.json (kept in
// stubs/Purchasing/, copied next to the program); a product missing from it is not available to
// purchase, and with none available initialization fails (NoProductsAvailable). Every purchase
// answers unpaid (OnPurchaseFailed, no receipt) and nothing is owned, unless a test's own call to
// UnityPurchasing.PayNextPurchase() makes the next purchase pay: then ProcessPurchase gets the
// product with a Google-style receipt, which the product keeps. Restore finds nothing.
// The flag ends with the session (Engine.Reset starts the app anew); receipts live in the store
// that Initialize made.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using StandIns;
using UnityEngine.Purchasing.MiniJSON;

namespace UnityEngine.Purchasing
{
	public enum AppStore { NotSpecified, GooglePlay, AmazonAppStore, AppleAppStore }

	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum PurchaseProcessingResult { Complete, Pending }

	public enum PurchaseFailureReason { PaymentDeclined }

	public enum InitializationFailureReason { NoProductsAvailable }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		internal readonly Dictionary<string, string> m_ids = new Dictionary<string, string>();

		// Store-specific id for each named store.
		public void Add(string id, params object[] stores)
		{
			foreach (var store in stores)
				m_ids[store.ToString()] = id;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return m_ids.GetEnumerator(); }

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> m_products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// Only the first store id added is used, whatever the store; Unity IAP picks the id
			// named for the store the app runs on and falls back to id.
			m_products.Add(new ProductDefinition(id, storeIDs == null || storeIDs.m_ids.Count == 0 ? id : storeIDs.m_ids.Values.First(), type));
			return this;
		}
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}

		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; internal set; } = "";
		public string localizedTitle { get; internal set; } = "";
		public string isoCurrencyCode { get; internal set; } = "";
		public decimal localizedPrice { get; internal set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition) { this.definition = definition; }

		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; } = new ProductMetadata();
		public bool availableToPurchase { get; internal set; }
		public string receipt { get; internal set; }
		public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
		public string transactionID { get; internal set; }
	}

	public class ProductCollection
	{
		internal readonly List<Product> m_all = new List<Product>();

		public Product WithID(string id) { return m_all.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }

		public Product purchasedProduct { get; private set; }

		public override string ToString() { return "PurchaseEventArgs: " + purchasedProduct.definition.id + ", " + purchasedProduct.transactionID; }
	}

	public static class UnityPurchasing
	{
		static bool s_payNext;
		static int s_orders;

		// Test hook (not Unity API): the next purchase is paid and gets a receipt.
		public static void PayNextPurchase()
		{
			SdkFrames.Ensure();
			s_payNext = true;
		}

		internal static void ForgetSession()
		{
			s_payNext = false;
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store(listener, builder);
			SdkFrames.Later(0f, () =>
			{
				if (!store.m_products.m_all.Exists(p => p.availableToPurchase))
				{
					listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
					return;
				}
				listener.OnInitialized(store, store);
			});
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener m_listener;
			internal readonly ProductCollection m_products = new ProductCollection();

			internal Store(IStoreListener listener, ConfigurationBuilder builder)
			{
				m_listener = listener;
				var catalogue = Json.Deserialize(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "iap_prices.json"))) as Dictionary<string, object>;
				foreach (var definition in builder.m_products)
				{
					var product = new Product(definition);
					object entry;
					if (catalogue.TryGetValue(definition.storeSpecificId, out entry))
					{
						var item = (Dictionary<string, object>)entry;
						var price = Convert.ToDecimal(item["price"], CultureInfo.InvariantCulture);
						product.metadata.localizedPrice = price;
						product.metadata.isoCurrencyCode = (string)item["currency"];
						product.metadata.localizedTitle = (string)item["title"];
						// Unity IAP takes this string from the store in the device's format; here
						// it is the price to two places, a space and the currency code, so price
						// 0.99 with currency USD gives "0.99 USD".
						product.metadata.localizedPriceString = price.ToString("0.00", CultureInfo.InvariantCulture) + " " + item["currency"];
						product.availableToPurchase = true;
					}
					m_products.m_all.Add(product);
				}
			}

			public ProductCollection products { get { return m_products; } }

			/// <summary>
			/// No check is made that the product is available or that no purchase is already under
			/// way; Unity IAP answers OnPurchaseFailed in those cases.
			/// </summary>
			public void InitiatePurchase(Product product)
			{
				bool paid = s_payNext;
				s_payNext = false;
				SdkFrames.Later(0.5f, () =>
				{
					if (!paid)
					{
						Debug.Log("BILLING STAND-IN: " + product.definition.id + " not paid");
						m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
						return;
					}
					s_orders++;
					var orderId = "GPA.0000-0000-0000-" + s_orders.ToString("00000");
					var token = "standin-token-" + s_orders;
					var data = new Dictionary<string, object>
					{
						{ "orderId", orderId },
						{ "packageName", Application.identifier },
						{ "productId", product.definition.storeSpecificId },
						{ "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
						{ "purchaseState", 0 },
						{ "purchaseToken", token }
					};
					var payload = new Dictionary<string, object>
					{
						{ "json", Json.Serialize(data) },
						{ "signature", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("stand-in signature " + orderId)) }
					};
					product.transactionID = token;
					product.receipt = Json.Serialize(new Dictionary<string, object>
					{
						{ "Store", AppStore.GooglePlay.ToString() },
						{ "TransactionID", token },
						{ "Payload", Json.Serialize(payload) }
					});
					Debug.Log("BILLING STAND-IN: " + product.definition.id + " paid, order " + orderId);
					// The returned PurchaseProcessingResult is ignored, so Pending leaves nothing
					// open; in Unity IAP a pending purchase stays open until the app confirms it.
					m_listener.ProcessPurchase(new PurchaseEventArgs(product));
				});
			}

			public T GetExtension<T>() where T : IStoreExtension
			{
				return this is T ext ? ext : default(T);
			}

			public void RestoreTransactions(Action<bool> callback)
			{
				SdkFrames.Later(0.5f, () => callback(true));
			}
		}
	}
}
