/*
 * Starts Unity IAP from the standard module and keeps the store controller once initialization
 * succeeds. Buy needs that controller, so it only works after OnInitialized has run. Completed
 * purchases are logged by product id and reported as Complete, so the store treats them as
 * finished.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class TestIAPInit_dratara : MonoBehaviour, IStoreListener
{
	private IStoreController controller; 
	
	private const string product_coins = "100.gold.coins";
	private const string product_hat = "top_hat";
	private const string product_elite = "elite_status";
	private const string product_bundle = "gem_super_box";
	
	
	
	public int	coin_count	= 0;
	public int 	gems_count 	= 0;
	public bool	hat_owned	= false;
	public bool elite_member = false;
	
	
	void Start()
	{
		// Init IAP
		Debug.Log("UnityIAP.Init()"); 
		
		StandardPurchasingModule module = StandardPurchasingModule.Instance();
		
		ProductCatalog catalog = ProductCatalog.LoadDefaultCatalog();

		ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);
		
		// Initialization is asynchronous, and the result arrives through OnInitialized or
		// OnInitializeFailed on this listener.
		UnityPurchasing.Initialize(this, builder);
	}
	
	
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("UnityIAP.OnInitialized(...)"); 
		this.controller = controller; 
	}
	
	
	
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("UnityIAP.OnInitializeFailed(" + error + ")"); 
	}
	
	
	public void Buy(string productId)
	{
		Debug.Log("UnityIAP.BuyClicked(" + productId + ")"); 
		// The result comes back later through ProcessPurchase on success or OnPurchaseFailed on
		// failure.
		controller.InitiatePurchase(productId); 
	}
	
	
	public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
	{
		Debug.Log("UnityIAP.OnPurchaseFailed(" + item + ", " + r + ")"); 
	}
	
	
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		string productId = e.purchasedProduct.definition.id;
		Debug.Log(e.purchasedProduct.definition.id);
		// Returning Complete tells Unity IAP the purchase is fully handled, so it is not delivered
		// again.
		return PurchaseProcessingResult.Complete; 
	}
}
