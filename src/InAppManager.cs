/*
 * Drives Unity IAP for the store that DataLoader selects, and acts as the IStoreListener that
 * receives the store's callbacks. It builds the catalog from the game settings entry for that
 * store and starts purchasing initialization. On success it keeps the controller and extensions in
 * static fields and copies localized prices into the IAP entries. BuyProductID keeps one pending
 * callback, which validation in CheckPurchase or OnPurchaseFailed later completes and clears.
 * Purchase state queries read receipts from the store controller, and restoring purchases goes
 * through the Apple extension.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
 
public class InAppManager : Singleton<InAppManager>, IStoreListener
{
    //UNITY IAP
    private static IStoreController m_StoreController;
    /// <summary>
    /// Static, so an instance created after initialization sees the ready store and Start does not
    /// initialize again.
    /// </summary>
    private static IExtensionProvider m_StoreExtensionProvider;
 
    //PURCAHSE
    private Action<bool, string> m_purchaseCallback;

    //SETTINGS
    private List<IAP> m_inAppList = new List<IAP>();
    /// <summary>
    /// Set by InitializePurchasing and used both as the product's store key and in the log output.
    /// </summary>
    private AppStore m_store;

	private void Start()
	{
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Returns early once both store references are set. Each entry is registered with its sku as
    /// the product id, mapped to that same sku for m_store only; sku "a" on store S becomes IDs {
    /// "a": S }.
    /// </summary>
    public void InitializePurchasing()
	{
        if (IsInitialized())
        {
            return;
        }

        //INIT STORE IN_APPS
        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);

        //LOAD IN_APPS BY STORE
        m_store = Singleton<DataLoader>.Instance.AppStore;
        // Only the first settings entry whose Store equals m_store is used. When none matches,
        // m_inAppList stays empty and every lookup returns null.
        var inApps = Singleton<DataLoader>.Instance.GameSettings.PurchaseIds.Where(x => x.Store == m_store).FirstOrDefault();
        if (inApps != null)
		{
            m_inAppList = inApps.Iap;
		}

        foreach (var item in m_inAppList)
		{
            Debug.LogFormat("INAPP Manager: Init: sku={0}, consume={1}, store={2}", item.sku, item.Consumer, m_store);
            builder.AddProduct(item.sku, item.Consumer, new IDs
            {
                { item.sku, m_store }
            });
        }

        //INIT IN_APPS
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Is Purchasing initialized or not
    /// </summary>
    /// <returns>true if initialized, false if not</returns>
    public bool IsInitialized()
    {
        //Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Call back that is called when initialization is success
    /// </summary>
    /// <param name="controller">Store controller</param>
    /// <param name="extensions">Extension Provider</param>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        // Store Controller
        m_StoreController = controller;
        // Store Extension Providers
        m_StoreExtensionProvider = extensions;
        // Update prices
        UpdatePrices();
    }

    /// <summary>
    /// Called from OnInitialized. Skus unknown to the store are skipped. The RemoveAds entry passes
    /// its receipt state to AdsManager.InitBanner. Each known entry's Price becomes the store's
    /// localized price string.
    /// </summary>
    private void UpdatePrices()
	{
        if (m_StoreController == null)
        {
            return;
        }

        foreach (var item in m_inAppList)
        {
            var product = m_StoreController.products.WithID(item.sku);
            if (product == null)
            {
                continue;
            }

            Debug.Log("IAP UPDATE: product: " + product.definition.id + ", hasRecept: " + product.hasReceipt);

            if (item.Type == eInAppType.RemoveAds)
			{
                Singleton<AdsManager>.Instance.InitBanner(product.hasReceipt);
            }

            item.Price = product.metadata.localizedPriceString;
            Debug.Log("IAP UPDATE: product: " + product.definition.id + ", price: " + item.Price);
        }
    }

    /// <summary>
    /// Callback that is called when Purchasing failed
    /// </summary>
    /// <param name="error">Failure Reason</param>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded.  Check error for reason.
        Debug.LogError("OnInitializeFailed InitializationFailureReason:" + error);
      
        if (m_purchaseCallback != null)
        {
            m_purchaseCallback.Invoke(false, "In App manager not initialized!");
            m_purchaseCallback = null;
        }
    }

    /// <summary>
    /// Buy a Product based on inputted Product ID
    /// </summary>
    /// <param name="itemType">Item id</param>
    /// <param name="callback">Callback function</param>
    public void BuyProductID(eInAppType itemType, Action<bool, string> callback)
    {
        // Fails at once with a message instead of waiting for initialization to finish.
        if (!IsInitialized())
        {
            Debug.LogError("BuyProductID FAIL. Not initialized.");
          
            if (callback != null)
            {
                callback.Invoke(false, "Store not initialized!");
            }
            return;
        }

        try
        {
            // Looks the product up by type; when several entries share a type, the first wins.
            var item = m_inAppList.Where(x => x.Type == itemType).FirstOrDefault();
            if (item == null)
			{
                Debug.LogError("BuyProductID: FAIL. IAP not found");
                if (callback != null)
                {
                    callback.Invoke(false, "Product not found!");
                }
                return;
            }

            // Lookup the product using our ProductID in the store
            Product product = m_StoreController.products.WithID(item.sku);
            // If our lookup is successful and that the product is also available for us to purchase
            if (product != null && product.availableToPurchase)
            {
                // save purchase callback for return
                m_purchaseCallback = callback;
              
                // The callback was stored just above only because the store accepted the product.
                // The failure branches below answer the caller directly and leave any earlier
                // pending callback untouched.
                Debug.Log(string.Format("Purchasing product asychronously: {0}", product.definition.id));

                // Pass our product into the store for us to start our purchase
                // If we do not have a product, the store will not process our request
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                //Error invalid product
                Debug.LogError("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                if (callback != null)
                {
                    callback.Invoke(false, "Purchase not found or not available.");
                }
            }
        }
        catch (Exception ex)
        {
            // Something happened during purchase
            Debug.LogError("BuyProductID: FAIL. Exception during purchase. " + ex);
            if (callback != null)
            {
                callback.Invoke(false, "Something happened during purchasing.");
            }
        }
    }

    /// <summary>
    /// Callback that is called when Purchasing is processing
    /// </summary>
    /// <param name="args">Purchase Event Args</param>
    /// <returns></returns>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log("ProcessPurchase: purchase args: " + args.ToString());

        // Returns Complete straight after starting validation, so the store finalises the
        // transaction before CheckPurchase's asynchronous verdict reaches the caller.
        CheckPurchase(args.purchasedProduct);

        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Callback that is called when Purchasing failed
    /// </summary>
    /// <param name="product">Product of purchase</param>
    /// <param name="failureReason">Failure Reason</param>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // The log uses the store-specific id; clearing the callback afterwards keeps it from being
        // invoked again.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: {0}, PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        if (m_purchaseCallback != null)
        {
            m_purchaseCallback.Invoke(false, "Purchase failed!");
            m_purchaseCallback = null;
        }
    }

    /// <summary>
    /// Passes the product to the validation manager singleton and completes the pending callback
    /// with its verdict; on failure the validator's message goes to the caller. If starting
    /// validation throws, the exception is only logged and the callback stays pending.
    /// </summary>
    private void CheckPurchase(Product product)
    {
        Debug.Log("INAPP MANAGER: CheckPurchase!");
        try
        {
            Singleton<GarlevanParseInAppValidationManager>.Instance.Validate(product, (bool success, string message) => 
            {
                Debug.Log("IAP MANAGER: validate purchase: result: " + success + ", message: " + message);

                if (success)
                {
                    Debug.Log("Verification success!");
                    if (m_purchaseCallback != null)
                    {
                        m_purchaseCallback.Invoke(true, null);
                        m_purchaseCallback = null;
                    }
                }
                else
                {
                    Debug.LogError("Error verification!" + message.ToString());
                    if (m_purchaseCallback != null)
                    {
                        m_purchaseCallback.Invoke(false, message.ToString());
                        m_purchaseCallback = null;
                    }
                }
            });
        }
        catch (Exception ex)
        {
            Debug.LogError("INAPP MANAGER: Check Purchase: " + ex.ToString());
        }
    }

    /// <summary>
    /// Completes the pending callback as success. For a product with a receipt it saves the
    /// matching entry to user progress. It then sends a payment analytics event with price,
    /// currency, title, transaction id and the purchase counter.
    /// </summary>
    private void UpdateItems(Product product)
    {
        if (product == null)
        {
            return;
        }

        if (m_purchaseCallback != null)
        {
            m_purchaseCallback.Invoke(true, null);
            m_purchaseCallback = null;
        }

        if (product.hasReceipt)
        {
            // The store product id equals the sku, because InitializePurchasing registered each
            // product under its sku.
            IAP inApp = GetInApp(product.definition.id);
            if (inApp != null)
            {
                Singleton<DataLoader>.Instance.UserProgress.SaveInApp(inApp);
                Singleton<DataLoader>.Instance.SaveUserProgress();
            }
        }

        // The decimal localizedPrice is narrowed to float for the event.
        Singleton<AnalyticsManager>.Instance.EventFire(new RealPaymentEvent()
        {
            Currency = product.metadata.isoCurrencyCode,
            Price = (float)product.metadata.localizedPrice,
            ProductName = product.metadata.localizedTitle,
            TransactionID = product.transactionID,
            CoinPurchaseOrder = GetCoinPurchaseOrder(product)
        });
    }


    /// <summary>
    /// Reports false when purchasing is not initialized or no Apple extension is available.
    /// Otherwise it forwards the boolean result of the Apple restore request.
    /// </summary>
    public void RestorePurchase(UnityAction<bool> callback)
    {
        if (m_StoreExtensionProvider == null)
        {
            if (callback != null)
            {
                callback.Invoke(false);
            }
            return;
        }

        var appleExtension = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
        if (appleExtension == null)
        {
            if (callback != null)
            {
                callback.Invoke(false);
            }
            return;
        }

        appleExtension.RestoreTransactions((result) => {
            if (result)
            {
                Debug.Log("Restore Purchase Success!");
            }
            else
            {
                Debug.Log("Restore Purchase Failed!");
            }

            if (callback != null)
            {
                callback.Invoke(result);
            }
        });
    }

    /// <summary>
    /// Answers from the store's receipt, not from saved user progress, so it returns false before
    /// initialization even for an item already bought.
    /// </summary>
    public bool IsInAppPurchased(eInAppType type)
	{
        if (!IsInitialized())
        {
            return false;
        }

        var item = GetInApp(type);
        if (item == null)
        {
            return false;
        }
        var product = m_StoreController.products.WithID(item.sku);
        if (product != null)
        {
            return product.hasReceipt;
        }
        return false;
    }

	public IAP GetInApp(eInAppType type)
	{
		return m_inAppList.Where(x => x.Type == type).FirstOrDefault();
	}

	public IAP GetInApp(string sku)
	{
		// Uses an exact, case-sensitive string.Equals match against each entry's sku.
		return m_inAppList.Where(x => x.sku.Equals(sku)).FirstOrDefault();
	}

	/// <summary>
	/// Returns the saved purchase count for the product's type. Returns -1 when the sku is unknown
	/// or no counter exists yet for that type.
	/// </summary>
	private int GetCoinPurchaseOrder(Product product)
	{
		Debug.Log("INAPP MANAGER: Get Coins Order: product id =" + product.definition.id);
		var inApp = GetInApp(product.definition.id);
		if (inApp != null)
		{
			var inAppCounter = Singleton<DataLoader>.Instance.UserProgress.InAppCounters.Where(x => x.InAppType == inApp.Type).FirstOrDefault();
			if (inAppCounter != null)
			{
				return inAppCounter.Count;
			}

		}
		return -1;
	}

	/// <summary>
	/// Entries are read from GameSettings.PurchaseIds. Price is overwritten at runtime by
	/// UpdatePrices, and Consumer is the Unity IAP ProductType passed to AddProduct.
	/// </summary>
	[Serializable]
	public class IAP
	{
		public eInAppType Type;

		public string sku;
		public string Price;
		public int Quantity;
		public ProductType Consumer;
	}
}
