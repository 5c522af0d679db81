// Stands in for the Android Native plug-in's Google Play billing (AndroidInAppPurchaseManager and its client,
// inventory, results and templates). The store connects and lists the products added; every purchase comes back
// unpaid (cancelled) and nothing is owned, unless a test sets TestApprovesPurchases. Answers arrive on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidInAppPurchaseManager : MonoBehaviour
{
    public const int BILLING_RESPONSE_RESULT_OK = 0, BILLING_RESPONSE_RESULT_USER_CANCELED = 1,
        BILLING_RESPONSE_RESULT_ERROR = 6, BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED = 8;

    // Test-only switch: when true, a purchase is paid and the product is owned until consumed.
    public static bool TestApprovesPurchases = false;

    public static event Action<BillingResult> ActionBillingSetupFinished, ActionRetrieveProducsFinished,
        ActionProductPurchased, ActionProductConsumed;

    public static readonly AndroidBillingClient Client = new AndroidBillingClient();
    internal static bool IsConnected;

    private static AndroidInAppPurchaseManager _instance;
    private readonly List<Action> pending = new List<Action>();

    public static AndroidInAppPurchaseManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("AndroidInAppPurchaseManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<AndroidInAppPurchaseManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The key is ignored here; the plug-in uses it to verify purchase signatures.
    /// </summary>
    public void LoadStore(string base64PublicKey)
    {
        Later(() =>
        {
            IsConnected = true;
            ActionBillingSetupFinished?.Invoke(new BillingResult(BILLING_RESPONSE_RESULT_OK, "Billing set up"));
        });
    }

    public void RetrieveProducDetails()
    {
        Later(() =>
        {
            if (IsConnected)
            {
                Client.Inventory.Products.Clear();
                foreach (string sku in Client.SKUs)
                {
                    Client.Inventory.Products.Add(new GoogleProductTemplate { SKU = sku, Title = sku, OriginalJson = "{\"productId\":\"" + sku + "\",\"type\":\"inapp\"}" });
                }
            }
            ActionRetrieveProducsFinished?.Invoke(IsConnected ? new BillingResult(BILLING_RESPONSE_RESULT_OK, "Products retrieved")
                : new BillingResult(BILLING_RESPONSE_RESULT_ERROR, "Billing not set up"));
        });
    }

    /// <summary>
    /// An SKU never added still goes through here; Google Play would refuse an unknown product.
    /// </summary>
    public void Purchase(string sku)
    {
        Later(() =>
        {
            GooglePurchaseTemplate p = new GooglePurchaseTemplate(sku);
            bool paid = IsConnected && TestApprovesPurchases;
            if (paid) Client.Inventory.owned.Add(sku);
            ActionProductPurchased?.Invoke(paid ? new BillingResult(BILLING_RESPONSE_RESULT_OK, "Purchase completed", p)
                : new BillingResult(BILLING_RESPONSE_RESULT_USER_CANCELED, "Purchase not paid", p));
        });
    }

    public void Consume(string sku)
    {
        Later(() =>
        {
            bool owned = Client.Inventory.owned.Remove(sku);
            ActionProductConsumed?.Invoke(owned ? new BillingResult(BILLING_RESPONSE_RESULT_OK, "Consumed", new GooglePurchaseTemplate(sku))
                : new BillingResult(BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED, "Item not owned", new GooglePurchaseTemplate(sku)));
        });
    }

    private void Later(Action a) { pending.Add(a); }

    private void Update()
    {
        Action[] now = pending.ToArray();
        pending.Clear();
        foreach (Action a in now) a();
    }
}

public class AndroidBillingClient
{
    internal readonly List<string> SKUs = new List<string>();
    public AndroidInventory Inventory { get; } = new AndroidInventory();

    public void AddProduct(string sku) { if (!SKUs.Contains(sku)) SKUs.Add(sku); }
}

public class AndroidInventory
{
    internal readonly HashSet<string> owned = new HashSet<string>();
    public List<GoogleProductTemplate> Products { get; } = new List<GoogleProductTemplate>();

    public bool IsProductPurchased(string sku) { return owned.Contains(sku); }
}

public class BillingResult
{
    public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
    {
        this.response = response;
        this.message = message;
        this.purchase = purchase;
    }

    public int response { get; }
    public string message { get; }
    public GooglePurchaseTemplate purchase { get; }
    public bool isSuccess { get { return response == AndroidInAppPurchaseManager.BILLING_RESPONSE_RESULT_OK; } }
}

public class GooglePurchaseTemplate
{
    public GooglePurchaseTemplate(string sku) { SKU = sku; }
    public string SKU { get; }
    public string originalJson { get { return "{\"productId\":\"" + SKU + "\"}"; } }
}

public class GoogleProductTemplate
{
    public string SKU, Title, OriginalJson;
}
