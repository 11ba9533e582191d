// Stand-in for the iOS StoreKit plug-in (InAppPurchaseManager): no product is ever listed or bought; only a test's call to ReceiveProductList reports a list.
using System.Collections.Generic;

public class SKProduct
{
    public string price;
}

public class SKGetProductResult
{
    public List<SKProduct> products = new List<SKProduct>();
}

public class PurchaseResult
{
    public delegate void GetPurchaseListCallback(SKGetProductResult result);

    public GetPurchaseListCallback getPurchaseListCallback;
}

public static class InAppPurchaseManager
{
    public static readonly PurchaseResult purchaseResult = new PurchaseResult();

    /// <summary>For tests only: the store's answer to a product request, handed to getPurchaseListCallback. Nothing else calls it.</summary>
    public static void ReceiveProductList(SKGetProductResult result)
    {
        if (purchaseResult.getPurchaseListCallback != null) purchaseResult.getPurchaseListCallback(result);
    }
}
