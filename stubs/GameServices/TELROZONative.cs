// Stands in for the game's native bridge (TELROZONative): purchases go to the billing stand-in, messages are not
// shown, and logcat lines go to the engine log.
using System.Collections.Generic;
using UnityEngine;

public static class TELROZONative
{
    public static bool IsStoreLoaded { get { return AndroidInAppPurchaseManager.IsConnected; } }

    // The index is the shop's product index, in the order the products were added to the billing client.
    public static void BuyItem(int index)
    {
        List<string> skus = AndroidInAppPurchaseManager.Client.SKUs;
        AndroidInAppPurchaseManager.Instance.Purchase(index >= 0 && index < skus.Count ? skus[index] : string.Empty);
    }

    // A native message box: nothing is shown.
    public static void ShowMessage(string title, string message, string button) { }

    public static void LogCatError(string message) { Debug.LogError(message); }

    public static void LogCatWarning(string message) { Debug.LogWarning(message); }
}
