using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Real-money purchases of TableRecharge items, one at a time. Purchase tells the server which
/// item is wanted (NetManager.PurchaseIAPUnity) and asks the store (UnityIAPHelper); a paid
/// purchase sends its receipt to the server, whose currency push (Action2095/Action5000) ends it
/// with PurchaseOver. A declined one ends in PurchaseFailed with a message.
/// </summary>
public class PurchaseManager : SystemBasis<PurchaseManager>
{
    // The store's price text by product id, as UpdateLocalPurchase received it.
    private Dictionary<string, string> localPrices = new Dictionary<string, string>();
    private bool purchasing = false;

    public void Purchase(int id)
    {
        if (purchasing)
        {
            Debug.Log("Purchase " + id + ": another purchase is still running");
            return;
        }
        DataRecharge data = TableRecharge.Instance.GetData(id);
        if (data == null)
        {
            Debug.LogWarning("Purchase " + id + ": no such recharge item");
            return;
        }
        string productId = GetProductId(id);
        purchasing = true;
        GameDefines.CHARGE_ITEM_ID = id;
        GameDefines.CHARGE_ORDER_ID = string.Empty;
        GameDefines.CHARGE_Info_cache_kv = new Dictionary<string, string>
        {
            { "id", id.ToString() },
            { "product_id", productId },
            { "price", getItemPrice(id) },
        };
        Debug.Log("Purchase " + id + " (" + productId + ")");
        NetManager.Instance.PurchaseIAPUnity(productId);
        SystemBasis<UnityIAPHelper>.Instance.Buy(productId);
    }

    /// <summary>The store paid: the receipt goes to the server, which credits the item.</summary>
    public void PurchasePaid(string productId, string transactionId, string receipt)
    {
        GameDefines.CHARGE_ORDER_ID = transactionId;
        Debug.Log("Purchase of " + productId + " paid, order " + transactionId);
        NetManager.Instance.PurchaseIAPSuccess(receipt);
    }

    /// <summary>The store did not take the money: the purchase ends unpaid and the player is told.</summary>
    public void PurchaseFailed(string productId, string reason)
    {
        Debug.Log("Purchase of " + productId + " failed: " + reason);
        purchasing = false;
        GameDefines.CHARGE_ORDER_ID = string.Empty;
        GameDefines.CHARGE_Info_cache_kv = null;
        Util.ShowMessageYesNo(TipType.Okay, Util.GetLanguageStr(440077));
    }

    /// <summary>The server has credited the purchase.</summary>
    public void PurchaseOver()
    {
        purchasing = false;
        GameDefines.CHARGE_ORDER_ID = string.Empty;
    }

    /// <summary>The price text of a recharge item: the store's when known, else its table cost in USD.</summary>
    public string getItemPrice(int id)
    {
        string price;
        if (localPrices.TryGetValue(GetProductId(id), out price))
        {
            return price;
        }
        DataRecharge data = TableRecharge.Instance.GetData(id);
        return data == null ? string.Empty : "$" + data.cost.ToString("0.00", CultureInfo.InvariantCulture);
    }

    public void UpdateLocalPurchase(string productId, string price, string currencyCode)
    {
        localPrices[productId] = price;
    }

    /// <summary>The store product of a recharge item: TableUnityIAP's row whose iap_id is the item id.</summary>
    private string GetProductId(int id)
    {
        string key = id.ToString();
        foreach (DataUnityIAP data in TableUnityIAP.Instance.GetMap().Values)
        {
            if (data.iap_id == key)
            {
                return data.product_id;
            }
        }
        return key;
    }
}
