/*
 * Wraps the Android in-app billing manager for a fixed list of four products taken from DB.IAP.
 * init subscribes the handlers, registers the products and loads the store. The setup callback
 * then requests product details, and any product still owned is consumed. A successful purchase is
 * consumed at once, and a successful consume either grants the startup award or fires the success
 * event and analytics, depending on the shared GKSIAP.startup_function_still_loaded flag.
 */
using UnityEngine;

public static class GKSIAPAndroid {

	private static bool listening = false;

	public static void init()
	{
		TELROZONative.LogCatWarning ("CALLING INIT");
		// Makes init idempotent: a repeated call returns before subscribing again, so each billing
		// callback runs only once per event.
		if (listening) {return;}

		listening = true;

		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

		// Only DB.IAP entries 0 to 3 are registered, so buyItem indexes past 3 name products the
		// client was never told about.
		AndroidInAppPurchaseManager.Client.AddProduct (DB.IAP [0].googleid);
		AndroidInAppPurchaseManager.Client.AddProduct (DB.IAP [1].googleid);
		AndroidInAppPurchaseManager.Client.AddProduct (DB.IAP [2].googleid);
		AndroidInAppPurchaseManager.Client.AddProduct (DB.IAP [3].googleid);
		// While this flag is true, completed consumes go to GKSIAP.AwardCoinsOnStartup instead of
		// the success event and analytics.
		GKSIAP.startup_function_still_loaded = true;
		AndroidInAppPurchaseManager.Instance.LoadStore ("YOUR_GOOGLE_PLAY_BASE64_PUBLIC_KEY");
	}

	public static void buyItem(int index) {
		
		TELROZONative.LogCatWarning("Buy item "+ DB.IAP[index].googleid+" index "+index+" and store is ready: "+TELROZONative.IsStoreLoaded);
		// Completes asynchronously; the result arrives in OnProductPurchased.
		AndroidInAppPurchaseManager.Instance.Purchase (DB.IAP[index].googleid);		
	}

	public static void consume(string SKU) {

		AndroidInAppPurchaseManager.Instance.Consume(SKU);
	}

	private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
		TELROZONative.LogCatWarning("Now doing a consume operation <<<<<<<<<<<<<<<<<<<");
		// The purchase is consumed at once, so these products can be bought again and are granted
		// in OnProcessingConsumeProduct.
		consume(purchase.SKU);

	}

	private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) {
		if (GKSIAP.startup_function_still_loaded) {

			GKSIAP.AwardCoinsOnStartup(purchase.SKU);

		} else {			
			
			TELROZOEvents.OnItemPurchaseSuccess (purchase.SKU);			
			TELROZONative.LogCatWarning(">>>>>>>>>>>>>>>>>> Now doing the actual consumption operation <<<<<<<<<<<<<<<<<<< "+purchase.SKU);
			// Every DB.IAP entry whose googleid equals the SKU is logged; with no match, no
			// analytics are sent.
			foreach (DBTypes.IAP entitlement in DB.IAP) {

				if (entitlement.googleid == purchase.SKU) {
					TELROZOGoogleAnalithics.LogTransaction (entitlement.googleid, entitlement.copy, entitlement.price, 0, 0);
					TELROZOGoogleAnalithics.CreateIAPEvent(eGALabels.IAP_ID, entitlement.reward, "Success", entitlement.googleid);
				} 
			}
		}
				
	}


	private static void OnProductPurchased(BillingResult result) {
		
		if (result.isSuccess) {
			
			OnProcessingPurchasedProduct (result.purchase);
		} else {
			TELROZOEvents.OnItemPurchaseFailed (result.purchase.SKU, result.response);
			TELROZOGoogleAnalithics.CreateIAPEvent (eGALabels.IAP_ID, result.response, "Error", result.purchase.SKU);

		}
		TELROZONative.LogCatWarning("Purchased Response: " + result.response.ToString() + " " + result.message);
		TELROZONative.LogCatWarning (result.purchase.originalJson);
	}

	private static void OnProductConsumed(BillingResult result) {

		if (result.isSuccess) {

			OnProcessingConsumeProduct (result.purchase);
			TELROZONative.LogCatWarning ("Sucessfully consumed product: " + result.purchase.SKU);

		} else {
			TELROZOEvents.OnItemPurchaseFailed (result.purchase.SKU, result.response);
			TELROZONative.ShowMessage("Product Consume Failed", result.response.ToString() + " " + result.message, string.Empty);
		}
	}

	private static void OnBillingConnected(BillingResult result) {
		// Unsubscribes itself so a later setup result does not start another product-details
		// request.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

		TELROZONative.LogCatWarning("BILLING CONNECTED: " + result.isSuccess);

		if (result.isSuccess) {
			AndroidInAppPurchaseManager.Instance.RetrieveProducDetails();
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
		}

		TELROZONative.LogCatWarning("Connection Response: " + result.response.ToString() + " " + result.message);
	}

	private static void OnRetrieveProductsFinised(BillingResult result) {
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;

		if (result.isSuccess) {
			
			foreach (GoogleProductTemplate p in AndroidInAppPurchaseManager.Client.Inventory.Products) {

				TELROZONative.LogCatWarning(p.Title);
				TELROZONative.LogCatWarning(p.OriginalJson);

				// Any product the inventory still reports as purchased is consumed here, which
				// routes it through OnProductConsumed for granting.
				if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(p.SKU)) {
					consume (p.SKU);
				}
			}
		} else {
			TELROZONative.LogCatWarning("Connection Response: " + result.response.ToString() + " " + result.message);
		}
	}
}
