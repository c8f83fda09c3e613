// Stand-in for the billing plug-in (StoreManager, StoreKitTransaction, StoreKitProduct); not a
// store. The store reports itself supported, the product list comes back empty and every purchase
// answers failed, unpaid. Only a test may raise a purchase success.
using System;
using System.Collections.Generic;

public class StoreKitTransaction
{
    public string productIdentifier;
    public int quantity;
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

    public static void RequestProductList(string[] productIdentifiers) => ProductListReceived?.Invoke(new List<StoreKitProduct>());

    public static void PurchaseProduct(string productIdentifier, int quantity)
    {
        Console.WriteLine("[store] purchase of " + productIdentifier + " failed: unpaid");
        PurchaseFailed?.Invoke("unpaid");
    }

    /// <summary>For tests only: the store's answer to a paid purchase.</summary>
    internal static void RaisePurchaseSuccess(StoreKitTransaction transaction) => PurchaseSuccess?.Invoke(transaction);
}
