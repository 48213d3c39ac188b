using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Connects the payment table to the store. Every payment id becomes a consumable product. A
/// purchase the store reports goes to processPurchaseCallback and stays pending until the server
/// has checked it and confirmPendingItem is called; refusals go to the two error callbacks.
/// </summary>
public class UnityIABController : MonoBehaviour, IStoreListener
{
    public static UnityIABController instance;

    public static Action<PurchaseEventArgs> processPurchaseCallback;
    public static Action<string, string> buyProductErrorCallback;
    public static Action<Product, PurchaseFailureReason> purchaseFailedCallback;

    private IStoreController m_storeController;
    private IExtensionProvider m_storeExtensionProvider;

    void Awake()
    {
        instance = this;
    }

    public void InitializePurchasing(List<PaymentExcelEntity> excels)
    {
        if (IsInitialized())
        {
            return;
        }

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (PaymentExcelEntity excel in excels)
        {
            builder.AddProduct(excel.id, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_storeController != null && m_storeExtensionProvider != null;
    }

    public void BuyProductID(string productId)
    {
        if (!IsInitialized())
        {
            if (buyProductErrorCallback != null) buyProductErrorCallback(productId, "Store not initialized");
            return;
        }

        Product product = m_storeController.products.WithID(productId);
        if (product != null && product.availableToPurchase)
        {
            m_storeController.InitiatePurchase(product);
        }
        else if (buyProductErrorCallback != null)
        {
            buyProductErrorCallback(productId, "Product not found or not available for purchase");
        }
    }

    /// <summary>
    /// Closes the store transaction of a purchase the server has answered.
    /// </summary>
    public void confirmPendingItem(string productId)
    {
        if (!IsInitialized())
        {
            return;
        }

        Product product = m_storeController.products.WithID(productId);
        if (product != null)
        {
            m_storeController.ConfirmPendingPurchase(product);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_storeController = controller;
        m_storeExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogWarning("Store initialization failed: " + error);
    }

    /// <summary>
    /// Left pending: the server's check decides, then confirmPendingItem closes it.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (processPurchaseCallback != null) processPurchaseCallback(args);
        return PurchaseProcessingResult.Pending;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (purchaseFailedCallback != null) purchaseFailedCallback(product, failureReason);
    }
}
