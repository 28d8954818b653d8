/*
 * A purchase pop-up panel with three sections: a low pack group, a high pack group and a passes
 * group. The open parameter chooses which one section is visible. Every buy button sends a numeric
 * item ID to NetManager, and every close button closes the panel. While the panel is open it
 * listens for the purchase-succeeded event and unsubscribes when it closes.
 */
using UnityEngine;


public class OpenIAPPopUpsParater:UIPanelOpenParamter
{
	 public int type;//1 Low 2 high 3 Passes
}

/// <summary>
/// Each of the three transforms is the root of one section, and each has its own "FR_Bg/SP_Close"
/// close button.
/// </summary>
public class UI_IAPPopUps : UIBasicPanel
{

	public Transform _tLow;
	public Transform _tHigh;
	public Transform _tPasses;



	
	public UI_IAPPopUps()
	{
		_resID = EUIResID.UIID_IAPPopUps;
	}
	public override void Awake ()
	{
		base.Awake ();
		// Wires three pack buttons in each pack section, found as FR_Pack_1 to FR_Pack_3.
		for (int i=0;i<3;i++) {

			UIEventListener.Get (_tLow.Find (string.Format ("FR_Pack_{0}/BT_Buy",i+1)).gameObject).onClick = (GameObject go) => {

				// The item number comes from the button's parent name, not from i, so each handler
				// keeps its own pack number. For example, "FR_Pack_2" splits into "FR", "Pack" and
				// "2", which gives 2.
				int itemID = int.Parse(go.transform.parent.name.Split('_')[2]);

				// Low packs send 90001 to 90003.
				NetManager.Instance.BuyRMBItem (90000+itemID);
			};

			UIEventListener.Get (_tHigh.Find (string.Format ("FR_Pack_{0}/BT_Buy",i+1)).gameObject).onClick = (GameObject go) => {

				int itemID = int.Parse(go.transform.parent.name.Split('_')[2]);

				// High packs are offset by 3, so "FR_Pack_2" sends 90005.
				NetManager.Instance.BuyRMBItem (90000+3+itemID);
			};

		}

		UIEventListener.Get (_tPasses.Find ("BT_CardDailyReward_30").gameObject).onClick = (GameObject go) => {
			NetManager.Instance.BuyRMBItem (200025);
		};

		UIEventListener.Get (_tPasses.Find ("BT_CardDailyReward_68").gameObject).onClick = (GameObject go) => {
			NetManager.Instance.BuyRMBItem (200098);
		};

		UIEventListener.Get (_tLow.Find ("FR_Bg/SP_Close").gameObject).onClick = (GameObject go) => {
			
			Close ();
		};

		UIEventListener.Get (_tHigh.Find ("FR_Bg/SP_Close").gameObject).onClick = (GameObject go) => {
			
			Close ();
		};

		UIEventListener.Get (_tPasses.Find ("FR_Bg/SP_Close").gameObject).onClick = (GameObject go) => {
			
			Close ();
		};


	}

	public override void OnPanelOpen (UIPanelOpenParamter param)
	{
		base.OnPanelOpen (param);
		// This registration is paired with the unregister in OnPanelClose, so the handler only
		// runs while the panel is open.
		SystemBasis<EventManager>.Instance.RegisterEvent (EventID.EID_PurchaseSucceed, EvnetPurchaseSucceed, false);

		if (param != null) {
			
			OpenIAPPopUpsParater value = param as OpenIAPPopUpsParater;
			// All sections are hidden first, so only the requested one is shown. A type outside 1
			// to 3 leaves every section hidden.
			_tLow.gameObject.SetActive(false);
			_tHigh.gameObject.SetActive(false);
			_tPasses.gameObject.SetActive(false);
			if (value.type == 1) {
			
				_tLow.gameObject.SetActive(true);
				
			
			} else if (value.type == 2) {

				_tHigh.gameObject.SetActive(true);
			
			
			} else if (value.type == 3) {
			
				_tPasses.gameObject.SetActive(true);
			
			
			}
		}

	}
	public override void OnPanelClose ()
	{
		base.OnPanelClose ();
		SystemBasis<EventManager>.Instance.UnregisterEvent (EventID.EID_PurchaseSucceed, EvnetPurchaseSucceed, false);
	}

	/// <summary>
	/// Pushes this panel's own resource ID again with a null parameter. OnPanelOpen skips its
	/// section switch when the parameter is null.
	/// </summary>
	void EvnetPurchaseSucceed (EventParam p)
	{
	
		SystemBasis<UIFactory>.Instance.PushGamePanel (_resID, null);
	}

}
