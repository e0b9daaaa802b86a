/*
 * Registers every id in NC_PRODUCTS with Unity IAP as a non-consumable when the component wakes,
 * and keeps the controller and extension provider that OnInitialized hands back in static fields.
 * Purchases are started by index into NC_PRODUCTS and go through only once both fields are set and
 * the store lists the product as available. A processed purchase goes to whoever subscribed to
 * OnPurchaseNonConsumable and is then reported as Complete, while failed initialization and failed
 * purchases are only logged.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Unity IAP listener of the SandBox scene. The non-consumables are the shop worlds sworld1 to
/// sworld12 (index 0 to 11) and the starter pack "ad" (index 12).
/// </summary>
public class PurchaseManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so the store set up by one instance is seen by every later one; InitializePurchasing
    /// returns early once both this and m_StoreExtensionProvider are set.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    public string[] NC_PRODUCTS =
    {
        "sworld1", "sworld2", "sworld3", "sworld4", "sworld5", "sworld6",
        "sworld7", "sworld8", "sworld9", "sworld10", "sworld11", "sworld12", "ad"
    };

    public delegate void OnSuccessNonConsumable(PurchaseEventArgs args);
    public static event OnSuccessNonConsumable OnPurchaseNonConsumable;

    private void Awake()
    {
        InitializePurchasing();
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string product in NC_PRODUCTS)
        {
            builder.AddProduct(product, ProductType.NonConsumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    private static bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    //Есть ли у магазина чек покупки
    public static bool CheckBuyState(string id)
    {
        // True only for an id the store knows whose product carries a receipt; an id it doesn't
        // know gives null and so false.
        Product product = m_StoreController.products.WithID(id);
        return product != null && product.hasReceipt;
    }

    public void BuyNonConsumable(int index)
    {
        // The index runs from 0 to 12 in the order of NC_PRODUCTS, so 12 buys "ad"; any other
        // index makes the array access throw IndexOutOfRangeException.
        BuyProductID(NC_PRODUCTS[index]);
    }

    private void BuyProductID(string productId)
    {
        if (!IsInitialized())
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            return;
        }
        Product product = m_StoreController.products.WithID(productId);
        if (product != null && product.availableToPurchase)
        {
            m_StoreController.InitiatePurchase(product);
        }
        else
        {
            Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // The null check skips the call when nothing has subscribed, yet the purchase is still
        // returned as Complete, so Unity IAP treats the transaction as finished either way.
        if (OnPurchaseNonConsumable != null)
        {
            OnPurchaseNonConsumable(args);
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
