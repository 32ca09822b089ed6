/*
 * Checks a store purchase with a server before it is accepted. Validate turns the Unity IAP
 * receipt into a store-specific receipt and wraps it with the bundle id, store name and device
 * info. It then serializes the whole request to JSON and posts it through a ParseRequester on a
 * new GameObject, using headers built once in Awake from the loaded game data. ResponseIsValide
 * judges the server reply, the result reaches the caller's callback as a success flag and a
 * message, and then the requester is removed from the list and its GameObject destroyed. Stores
 * other than Apple App Store and Google Play skip the request and report success.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.MiniJSON;

/// <summary>
/// In App Validation Manager
/// </summary>
public class GarlevanParseInAppValidationManager : Singleton<GarlevanParseInAppValidationManager>
{
    private const string REQUEST_KEY_PARSE_APP_ID = "X-Parse-Application-Id";

    private const string REQUEST_KEY_PARSE_REST_API = "X-Parse-REST-API-Key";

    private const string REQUEST_HEADER_CONTENT_TYPE = "Content-Type";

    private const string REQUEST_HEADER_APPLICATION_JSON = "application/json";

    /// <summary>
    /// Built in Awake and sent with every request: the Parse application id and REST key headers,
    /// plus a JSON content type.
    /// </summary>
    private Dictionary<string, string> m_header;

    private GarlevanData m_data;

    /// <summary>
    /// Holds each requester while its request is in flight; the response callback removes it.
    /// </summary>
    private List<ParseRequester> m_requestList = new List<ParseRequester>();

    /// <summary>
    /// Store name sent in the request: Amazon maps to "amazon", while Google Play and every other
    /// store map to "google".
    /// </summary>
    private string StoreNameForValidation
    {
        get
        {
            switch (Singleton<DataLoader>.Instance.AppStore)
            {
                case AppStore.GooglePlay:
                    return "google";

                case AppStore.AmazonAppStore:
                    return "amazon";

                default:
                    return "google";
            }
        }
    }

    private void Awake()
    {
        m_data = Singleton<DataLoader>.Instance.GarlevanData;

        m_header = new Dictionary<string, string>
        {
            { REQUEST_KEY_PARSE_APP_ID, m_data.PARSE_IAV_APP_KEY },
            { REQUEST_KEY_PARSE_REST_API, m_data.PARSE_IAV_REST_API_KEY },
            { REQUEST_HEADER_CONTENT_TYPE, REQUEST_HEADER_APPLICATION_JSON }
        };
    }

    /// <summary>
    /// Validate purchase
    /// </summary>
    internal void Validate(Product purchase, Action<bool, string> callback)
    {
        Debug.Log(string.Format("APIParse VALIDATE: purchase={0}", purchase != null ? purchase.definition.id : "null"));

        var store = Singleton<DataLoader>.Instance.AppStore;
        if (store != AppStore.AppleAppStore && store != AppStore.GooglePlay)
        {
            Debug.Log("IAP VALIDATE MANAGER: The IAP is not need to validate. Store: " + StoreNameForValidation);
            callback?.Invoke(true, "The IAP is not need to validate. Store: " + StoreNameForValidation);
            return;
        }

        if (purchase == null)
        {
            Debug.Log("IAP VALIDATE MANAGER: Purchase is null!");
            callback?.Invoke(false, "Purchase is null!");
            return;
        }

        // ExtractReceipt runs before the try below, so an exception it throws on an unexpected
        // receipt layout reaches the caller of Validate rather than the callback.
        object receipt = ExtractReceipt(purchase);
        if (receipt == null)
        {
            Debug.LogError("IAP VALIDATE MANAGER: Receipt is null!");
            callback?.Invoke(false, "Receipt is null!");
            return;
        }

        try
        {
            var validateRequest = new IAPValidateRequest
            {
                BundleID = Application.identifier,
                Device = new DeviceInfo(),
                StoreName = StoreNameForValidation,
                Receipt = receipt
            };

            var dict = validateRequest.ToDictionary();
            // MiniJSON turns the nested dictionaries into one JSON text, which is sent as UTF-8
            // bytes in the request body.
            var data = Encoding.UTF8.GetBytes(Json.Serialize(dict).ToCharArray());

            if (m_data == null)
                m_data = Singleton<DataLoader>.Instance.GarlevanData;

            // Each validation gets its own GameObject, so its coroutine runs independently of any
            // other pending validations.
            var go = new GameObject("ParseRequest");
            var reqs = go.AddComponent<ParseRequester>();
            m_requestList.Add(reqs);

            // This callback runs later from the requester's coroutine, so an exception thrown
            // inside it is not caught by the catch below.
            reqs.ParseRequest(m_data.PARSE_IAV_URL, data, m_header, (success, result) =>
            {
                Debug.Log(string.Format("IAP VALIDATE MANAGER: Validate: success={0}, result={1}",
                    success, result));

                if (success)
                {
                    Debug.Log("IAP VALIDATE MANAGER: Success!");

                    string message = string.Empty;

                    // A transport success can still be a rejection: ResponseIsValide decides from
                    // the body, and its message is passed on.
                    if (!ResponseIsValide(result, out message))
                    {
                        callback?.Invoke(false, message);
                    }
                    else
                    {
                        callback?.Invoke(true, "IAP validate is success!");
                    }
                }
                else
                {
                    Debug.Log("IAP VALIDATE MANAGER: Error!");
                    callback?.Invoke(false, "Error of validation!");
                }

                // Cleanup runs after the callback for both outcomes, so the caller has already
                // been told before the GameObject is destroyed.
                if (m_requestList != null)
                    m_requestList.Remove(reqs);

                if (reqs.gameObject != null)
                    Destroy(reqs.gameObject);
            });
        }
        catch (Exception ex)
        {
            Debug.LogError("IAP VALIDATE MANAGER: Error: " + ex.ToString());
            callback?.Invoke(false, "Error happens: " + ex.ToString());
        }
    }

    /// <summary>
    /// Response validation
    /// </summary>
    private bool ResponseIsValide(string result, out string msg)
    {
        // Any body that parses as JSON counts as valid unless it is an object with exactly the two
        // keys "status" and "message". For example, {"status":400,"message":"bad"} returns false,
        // while the same object with a third key returns true. Text that does not parse yields
        // null and returns false.
        msg = string.Empty;

        var response = Json.Deserialize(result);
        if (response == null)
        {
            Debug.Log("IAP VALIDATE MANAGER: ResponseIsValide: response is null!");
            msg = "IAP validation is wrong!";
            return false;
        }

        var responseDict = response as Dictionary<string, object>;
        if (responseDict != null &&
            responseDict.Count == 2 &&
            responseDict.ContainsKey("status") &&
            responseDict.ContainsKey("message"))
        {
            Debug.Log("IAP VALIDATE MANAGER: ResponseIsValide: response error.");

            object val;
            long status = 0;
            if (responseDict.TryGetValue("status", out val))
            {
                // MiniJSON parses whole numbers as long, so this cast expects an integer status; a
                // fractional or string status would throw.
                status = (long)val;
            }

            object val2;
            if (responseDict.TryGetValue("message", out val2))
            {
                string message = (string)val2;
            }

            // This branch returns false with msg still empty, so the caller's callback receives an
            // empty message.
            return false;
        }

        return true;
    }

    #region Google Receipt

    /// <summary>
    /// Extract Receipt From the purchase
    /// </summary>
    private object ExtractReceipt(Product purchase)
    {
        // The Unity IAP receipt is a JSON wrapper whose "Store" and "Payload" keys are read here.
        // Every lookup and cast below assumes the expected layout and throws if a key is missing
        // or holds another type.
        var wrapper = (Dictionary<string, object>)Json.Deserialize(purchase.receipt);
        if (wrapper == null)
        {
            return null;
        }

        var store = (string)wrapper["Store"];
        var payload = (string)wrapper["Payload"]; // For Apple this will be the base64 encoded ASN.1 receipt

        // For Google Play the payload is itself JSON holding the purchase JSON and its signature.
        // The purchase fields are copied into a GoogleReceipt and returned as nested dictionaries
        // ready for serialization.
        if (AppStore.GooglePlay == Singleton<DataLoader>.Instance.AppStore)
        {
            //Extract json and signature from GooglePlay Store
            var payloadwrapper = (Dictionary<string, object>)Json.Deserialize(payload);
            string json = (string)payloadwrapper["json"];
            string signature = (string)payloadwrapper["signature"];

            var dataDict = (Dictionary<string, object>)Json.Deserialize(json);
            var orderId = (string)dataDict["orderId"];
            var packageName = (string)dataDict["packageName"];
            var productId = (string)dataDict["productId"];
            // MiniJSON yields whole numbers as long, so purchaseTime and purchaseState are read as
            // long, and purchaseState is narrowed to int below.
            var purchaseTime = (long)dataDict["purchaseTime"];
            var purchaseState = (long)dataDict["purchaseState"];
            var purchaseToken = (string)dataDict["purchaseToken"];

            var receipt = new GoogleReceipt
            {
                data = new GoogleData
                {
                    orderId = orderId,
                    packageName = packageName,
                    productId = productId,
                    purchaseState = (int)purchaseState,
                    purchaseTime = purchaseTime,
                    purchaseToken = purchaseToken
                },
                signature = signature
            };

            return receipt.ToDictionary();
        }
        else if (AppStore.AppleAppStore == Singleton<DataLoader>.Instance.AppStore)
        {
            // Apple receipt is sent as is
            return payload;
        }
        else
        {
            // Any other store returns null, which Validate would report as a missing receipt;
            // Validate only reaches this method for Apple and Google.
            return null;
        }
    }

    /// <summary>
    /// Google receipt data
    /// </summary>
    public class GoogleData
    {
        public string orderId;
        public string packageName;
        public string productId;
        public long purchaseTime;
        public int purchaseState;
        public string purchaseToken;

        public GoogleData()
        {
        }

        /// <summary>
        /// The keys are the field names sent to the server and match the names read from the Google
        /// purchase JSON.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            var dict = new Dictionary<string, object>();
            dict.Add("orderId", orderId);
            dict.Add("packageName", packageName);
            dict.Add("productId", productId);
            dict.Add("purchaseTime", purchaseTime);
            dict.Add("purchaseState", purchaseState);
            dict.Add("purchaseToken", purchaseToken);
            return dict;
        }
    }

    /// <summary>
    /// Google Receipt
    /// </summary>
    public class GoogleReceipt
    {
        public GoogleData data;
        public string signature;

        public GoogleReceipt()
        {
        }

        public Dictionary<string, object> ToDictionary()
        {
            var dict = new Dictionary<string, object>();
            dict.Add("data", data.ToDictionary());
            dict.Add("signature", signature);
            return dict;
        }
    }
    #endregion

    /// <summary>
    /// Device info
    /// </summary>
    public class DeviceInfo
    {
        public string Model;
        public string Name;
        public string OS;

        public DeviceInfo()
        {
            Model = SystemInfo.deviceModel;
            Name = SystemInfo.deviceName;
            OS = SystemInfo.operatingSystem;
        }

        public Dictionary<string, object> ToDictionary()
        {
            var dict = new Dictionary<string, object>();
            dict.Add("model", Model);
            dict.Add("name", Name);
            dict.Add("os", OS);
            return dict;
        }
    }

    /// <summary>
    /// IAP Validate Request
    /// </summary>
    public class IAPValidateRequest
    {
        public string BundleID;
        public string StoreName;
        public DeviceInfo Device;
        public object Receipt;

        public IAPValidateRequest()
        {
        }

        public Dictionary<string, object> ToDictionary()
        {
            var dict = new Dictionary<string, object>();
            dict.Add("bundleId", BundleID);
            dict.Add("storename", StoreName);
            // The device entry comes from a new DeviceInfo, which reads the same SystemInfo values
            // as Device.
            dict.Add("device", new DeviceInfo().ToDictionary());
            dict.Add("receipt", Receipt);
            return dict;
        }
    }
}
