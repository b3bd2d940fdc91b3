// Stand-in for the Prime31 Google Play billing plugin's GoogleIAB (an unpaid store kept in memory).
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public static class GoogleIAB
{
    // What the store was asked to sell, in order (product ids), for tests.
    public static List<string> PurchaseRequests = new List<string>();

    // Purchases the store holds (bought and not yet consumed).
    public static List<GooglePurchase> OwnedPurchases = new List<GooglePurchase>();

    static bool nextPurchaseSucceeds;

    public static void init(string publicKey)
    {
        Debug.Log("GoogleIAB.init");
        GoogleIABManager.raiseBillingSupported();
    }

    public static void queryInventory(string[] skus)
    {
        Debug.Log("GoogleIAB.queryInventory " + string.Join(",", skus));
        List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
        foreach (string sku in skus)
        {
            GoogleSkuInfo info = new GoogleSkuInfo();
            info.productId = sku;
            skuInfos.Add(info);
        }
        GoogleIABManager.raiseQueryInventorySucceeded(new List<GooglePurchase>(OwnedPurchases), skuInfos);
    }

    public static void purchaseProduct(string sku, string developerPayload)
    {
        Debug.Log("GoogleIAB.purchaseProduct " + sku);
        PurchaseRequests.Add(sku);
        if (!nextPurchaseSucceeds)
        {
            // 1: the user did not pay.
            GoogleIABManager.raisePurchaseFailed("purchase failed: not paid (store stand-in)", 1);
            return;
        }
        nextPurchaseSucceeds = false;

        GooglePurchase purchase = new GooglePurchase();
        purchase.productId = sku;
        purchase.developerPayload = developerPayload;
        purchase.originalJson = JsonSerializer.Serialize(new Dictionary<string, string> { { "productId", sku }, { "developerPayload", developerPayload } });
        purchase.signature = "stand-in-signature";
        OwnedPurchases.Add(purchase);
        GoogleIABManager.raisePurchaseSucceeded(purchase);
    }

    public static void consumeProduct(string sku)
    {
        Debug.Log("GoogleIAB.consumeProduct " + sku);
        GooglePurchase purchase = OwnedPurchases.Find(p => p.productId == sku);
        if (purchase == null)
        {
            GoogleIABManager.raiseConsumePurchaseFailed("consume failed: " + sku + " is not owned (store stand-in)");
            return;
        }
        OwnedPurchases.Remove(purchase);
        GoogleIABManager.raiseConsumePurchaseSucceeded(purchase);
    }

    // Test hook: the next purchaseProduct call is paid and succeeds.
    public static void TestMakeNextPurchaseSucceed()
    {
        nextPurchaseSucceeds = true;
    }

    // Test hook: the store holds this purchase (as if bought earlier).
    public static void TestAddOwnedPurchase(string productId, string developerPayload)
    {
        GooglePurchase purchase = new GooglePurchase();
        purchase.productId = productId;
        purchase.developerPayload = developerPayload;
        purchase.originalJson = JsonSerializer.Serialize(new Dictionary<string, string> { { "productId", productId }, { "developerPayload", developerPayload } });
        purchase.signature = "stand-in-signature";
        OwnedPurchases.Add(purchase);
    }

    // Test hook: forget everything recorded.
    public static void TestReset()
    {
        nextPurchaseSucceeds = false;
        PurchaseRequests.Clear();
        OwnedPurchases.Clear();
    }
}
