/*
 * Connects the game to Unity IAP. Init registers every TableUnityIAP product as consumable and
 * ignores repeat calls while starting or once ready. Buy passes a purchase to the store's
 * controller. Store answers, success or failure, go on to PurchaseManager.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The game's side of Unity IAP: Init registers TableUnityIAP's products with the store, Buy starts
/// a purchase, and the store's answers go to PurchaseManager.
/// </summary>
public class UnityIAPHelper : SystemBasis<UnityIAPHelper>, IStoreListener
{
    private IStoreController controller;
    private bool initializing = false;

    public override void Init()
    {
        // Guards against a second initialization, so Buy may call Init freely.
        if (controller != null || initializing)
        {
            return;
        }
        initializing = true;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (DataUnityIAP data in TableUnityIAP.Instance.GetMap().Values)
        {
            builder.AddProduct(data.product_id, ProductType.Consumable);
        }
        Debug.Log("UnityIAP.Init()");
        UnityPurchasing.Initialize(this, builder);
    }

    public void Buy(string productId)
    {
        if (controller == null)
        {
            // Starts initialization but fails this purchase right away, so the player must buy
            // again once the store is ready.
            Init();
            SystemBasis<PurchaseManager>.Instance.PurchaseFailed(productId, PurchaseFailureReason.PurchasingUnavailable.ToString());
            return;
        }
        controller.InitiatePurchase(productId);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("UnityIAP.OnInitialized");
        initializing = false;
        this.controller = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("UnityIAP.OnInitializeFailed(" + error + ")");
        // Clears the flag, so a later Init or Buy tries again.
        initializing = false;
    }

    public void OnPurchaseFailed(Product item, PurchaseFailureReason reason)
    {
        SystemBasis<PurchaseManager>.Instance.PurchaseFailed(item.definition.id, reason.ToString());
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Product product = e.purchasedProduct;
        SystemBasis<PurchaseManager>.Instance.PurchasePaid(product.definition.id, product.transactionID, product.receipt);
        // Reports the purchase as finished as soon as PurchaseManager has it, so the store does
        // not send it again.
        return PurchaseProcessingResult.Complete;
    }
}
