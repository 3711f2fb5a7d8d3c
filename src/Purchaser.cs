/*
 * Sets up Unity IAP with every id in productIds as a non-consumable product and passes purchase
 * outcomes to one stored callback. Start begins initialization, and OnInitialized keeps the
 * controller and extension provider. Until both are set, DoIapPurchase answers 0 at once and
 * RestorePurchases does nothing. A purchase stores its callback, which ProcessPurchase answers
 * with 1 and OnPurchaseFailed with 0, clearing it first. Restores go through the Apple extension
 * and report only when the first product has a receipt.
 */
using CommonWorkFlow;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// 内购：移除广告（非消耗品）的购买与恢复
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    private IStoreController m_StoreController;
    private IExtensionProvider m_StoreExtensionProvider;

    // Products by the index DoIapPurchase takes: 0 removes the ads.
    private static string[] productIds = { "com.example.idlegame.noads" };

    private Callback<int> purchaseCallback;

    void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (int i = 0; i < productIds.Length; i++)
        {
            builder.AddProduct(productIds[i], ProductType.NonConsumable);
        }
        // Answers arrive later through OnInitialized or OnInitializeFailed, and until then
        // IsInitialized stays false.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// 购买：回调 1 成功，0 失败
    /// </summary>
    public void DoIapPurchase(int productIndex, Callback<int> callback)
    {
        // When the store is not ready, the caller hears 0 at once and no callback is stored.
        if (!IsInitialized())
        {
            Debug.LogError("内购未初始化");
            callback(0);
            return;
        }
        // Only one callback is kept, so a second purchase begun before the first is answered
        // replaces it.
        purchaseCallback = callback;
        // productIndex must be a valid index into productIds.
        m_StoreController.InitiatePurchase(m_StoreController.products.WithID(productIds[productIndex]));
    }

    /// <summary>
    /// 恢复非消耗品购买：只在找回移除广告时回调
    /// </summary>
    public void RestorePurchases(Callback callback)
    {
        // When the store is not ready, the callback is never called.
        if (!IsInitialized())
        {
            Debug.LogError("内购未初始化");
            return;
        }
        // On a failed restore, or when the product has no receipt, callback is not called.
        m_StoreExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions((result) =>
        {
            if (result && m_StoreController.products.WithID(productIds[0]).hasReceipt)
            {
                callback();
            }
        });
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("内购初始化失败:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Restored products arrive here too, with no purchase waiting for them.
        if (purchaseCallback != null)
        {
            // The field is cleared before the call, so a callback that starts another purchase
            // keeps its new callback.
            Callback<int> callback = purchaseCallback;
            purchaseCallback = null;
            callback(1);
        }
        // Complete tells the store the transaction is finished, so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.LogError("购买失败:" + product.definition.id + " " + failureReason);
        if (purchaseCallback != null)
        {
            Callback<int> callback = purchaseCallback;
            purchaseCallback = null;
            callback(0);
        }
    }
}
