/*
 * Routes App Store receipt data. VerifyProductReceiptData gives a receipt once to the callback
 * stored by PurchaseIOS, or sends it to the server through NetManager when no callback is waiting.
 */
using System;
using UnityEngine;


public class AppStore : MonoBehaviour
{
	private Action<string> _mCallBack;
	
	public void Init()
	{
	}
	
	public void StartBuyProduct(string productId)
	{
	}
	
	void PreBuyProductFailed(string productInfo)
	{
	}
	
	void BuyProductSuccess(string productInfo)
	{
	}
	
	void BuyProudctFailed(string transactionIdentifier)
	{
	}
	
	void VerifyProductReceiptData( string receiptData )
	{
		LogManager.Log("VerifyProductReceiptData: " + receiptData);
		if (_mCallBack != null)
		{
			_mCallBack( receiptData );
			_mCallBack = null;
		}
		else
		{
			NetManager.Instance.PurchaseByRMBAppStore(0, receiptData);
		}
	}
	
	/// <summary>
	/// An empty id stores the callback without starting a purchase.
	/// </summary>
	public void PurchaseIOS(string id, System.Action<string> callback)
	{
		if (id != string.Empty)
		{
			StartBuyProduct(id);
		}
		_mCallBack = callback;
	}
	
	public void CompletedSKPaymentTransaction(string identifier)
	{
	}
}
