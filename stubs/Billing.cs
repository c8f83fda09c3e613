// Stand-in for the billing plug-in (StoreManager, StoreKitTransaction, StoreKitProduct); not a
// store. The store reports itself supported, the product list comes back empty and every purchase
// answers failed, unpaid. Only a test may raise a purchase success.
using System;
using System.Collections.Generic;

public class StoreKitTransaction
{
    public string productIdentifier;
}

public class StoreKitProduct
{
    public string productIdentifier, price, currencyCode;
}

public static class StoreManager
{
    public static event Action<StoreKitTransaction> PurchaseSuccess;
    public static event Action<string> PurchaseCancelled;
    public static event Action<string> PurchaseFailed;
    public static event Action<List<StoreKitProduct>> ProductListReceived;

    public static bool IsStoreSupported => true;

    /// <summary>The answers come on the next frame, as a store's do.</summary>
    public static void RequestProductList(string[] productIdentifiers) =>
        UnityEngine.Engine.Later(() => ProductListReceived?.Invoke(new List<StoreKitProduct>()));

    static string lastProduct;

    public static void PurchaseProduct(string productIdentifier, int quantity)
    {
        lastProduct = productIdentifier;
        UnityEngine.Engine.Later(() =>
        {
            Console.WriteLine("[store] purchase failed: unpaid");
            PurchaseFailed?.Invoke("unpaid");
        });
    }

    /// <summary>For tests only: the store's answer had the last requested purchase been paid.</summary>
    internal static void RaisePurchaseSuccess() =>
        PurchaseSuccess?.Invoke(new StoreKitTransaction { productIdentifier = lastProduct });
}
