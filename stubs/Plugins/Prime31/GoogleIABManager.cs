// Stand-in for the Prime31 Google Play billing plugin's GoogleIABManager (the billing events).
using System;
using System.Collections.Generic;

public static class GoogleIABManager
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string, int> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    /// <summary>
    /// Nothing here talks to Google Play. Events fire only when other code calls these internal
    /// raise methods, whereas the real plugin raises them from the store's callbacks.
    /// billingNotSupportedEvent and queryInventoryFailedEvent have no raise method, so they never
    /// fire.
    /// </summary>
    internal static void raiseBillingSupported()
    {
        if (billingSupportedEvent != null)
            billingSupportedEvent();
    }

    internal static void raiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        if (queryInventorySucceededEvent != null)
            queryInventorySucceededEvent(purchases, skus);
    }

    internal static void raisePurchaseSucceeded(GooglePurchase purchase)
    {
        if (purchaseSucceededEvent != null)
            purchaseSucceededEvent(purchase);
    }

    internal static void raisePurchaseFailed(string error, int response)
    {
        if (purchaseFailedEvent != null)
            purchaseFailedEvent(error, response);
    }

    internal static void raiseConsumePurchaseSucceeded(GooglePurchase purchase)
    {
        if (consumePurchaseSucceededEvent != null)
            consumePurchaseSucceededEvent(purchase);
    }

    internal static void raiseConsumePurchaseFailed(string error)
    {
        if (consumePurchaseFailedEvent != null)
            consumePurchaseFailedEvent(error);
    }
}
