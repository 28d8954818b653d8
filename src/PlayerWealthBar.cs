/*
 * Shows the player's currency amounts in NGUI labels and wires each currency's add button and info
 * area to UI actions. The labels are filled once in Awake and again on every
 * EID_PlayerBaseDataChanged event until the object is destroyed. Clicking a currency's blank
 * background plays the scale tween on that group's FR_Info popup, and disabling the bar collapses
 * those popups again. SetShowState chooses which currency groups are visible, and add buttons push
 * shop or event panels through UIFactory.
 */
using UnityEngine;

public class PlayerWealthBar : MonoBehaviour 
{
    public UILabel		Label_Money;
    public UILabel		Label_Medal;
    public UILabel 		Label_Seed;
    public UILabel 		Label_RMBDiamond;
    public UILabel      Label_Candy;
    public UILabel      Label_Silver;
    public Transform	bt_AddRMBDiamond;
    public Transform	bt_AddBanana;
    public Transform	bt_AddSeed;
    public Transform	bt_AddMedal;
    public Transform	bt_AddCandy;
    public Transform    bt_AddSilver;
    /// <summary>
    /// This resource path is used by PlayerWealthBarWidget to load the bar.
    /// </summary>
    public const string PrefabeName = "Prefabs/UITools/PlayerWealthBar";

	/// <summary>
	/// SetShowState handles only Show_default, Shop_candy_banana_diamond, banana_diamond and
	/// Show_shop. Show_all and End leave the current visibility unchanged.
	/// </summary>
	public enum ShowTheway
	{
		Show_default = 0,
		Shop_candy_banana_diamond,
		banana_diamond,
		Show_all,
        Show_shop,
    
		End
	}
    void Awake()
    {
        // Must stay paired with the UnregisterEvent call in OnDestroy so that no handler is left
        // pointing at a destroyed bar.
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_PlayerBaseDataChanged,this.DealHeroWealthRes);
		// Each add button, the silver label and the SP_blank background must sit in the prefab
		// hierarchy assumed here. A missing object makes Find or gameObject throw while Awake
		// runs.
		UIEventListener.Get(bt_AddRMBDiamond.gameObject).onClick 	= ClickAddRMBDiamond;
		UIEventListener.Get(bt_AddBanana.gameObject).onClick 		= ClickAddBanana;
		UIEventListener.Get(bt_AddSeed.gameObject).onClick 			= ClickAddSeed;
		UIEventListener.Get(bt_AddMedal.gameObject).onClick 		= ClickAddMedal;
		UIEventListener.Get(bt_AddCandy.gameObject).onClick 		= ClickAddCandy;
        UIEventListener.Get (bt_AddSilver.gameObject).onClick		= ClickAddSilver;
        UIEventListener.Get(bt_AddRMBDiamond.parent.Find("bg/SP_blank").gameObject).onClick 	= CheckInfo;
        UIEventListener.Get(bt_AddBanana.parent.Find("bg/SP_blank").gameObject).onClick 		= CheckInfo;
        UIEventListener.Get(bt_AddSeed.parent.Find("bg/SP_blank").gameObject).onClick 			= CheckInfo;
        UIEventListener.Get(bt_AddMedal.parent.Find("bg/SP_blank").gameObject).onClick 			= CheckInfo;
        UIEventListener.Get(bt_AddCandy.parent.Find("bg/SP_blank").gameObject).onClick 			= CheckInfo;
        // The silver group is reached through its label's parent rather than through bt_AddSilver.
        UIEventListener.Get (Label_Silver.transform.parent.Find ("bg/SP_blank").gameObject).onClick		= CheckInfo;
        // Fills the labels right away, because the event fires only when the data next changes.
        // The handler ignores its parameter, so null is accepted.
        DealHeroWealthRes(null);
    }
    void OnDestroy() 
    {
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_PlayerBaseDataChanged, this.DealHeroWealthRes);
    }
    void OnDisable()
    {
        // Only the diamond, seed, medal and banana groups are reset here. For each, the popup's
        // scale goes to zero and its tween is rewound and stopped, so it starts collapsed when the
        // bar is shown again.
        Transform trans = bt_AddRMBDiamond.parent.Find("FR_Info");
        trans.localScale = Vector3.zero;
        trans.GetComponent<TweenScale>().ResetToBeginning();
        trans.GetComponent<TweenScale>().enabled = false;
        trans = bt_AddSeed.parent.Find("FR_Info");
        trans.localScale = Vector3.zero;
        trans.GetComponent<TweenScale>().ResetToBeginning();
        trans.GetComponent<TweenScale>().enabled = false;
        trans = bt_AddMedal.parent.Find("FR_Info");
        trans.localScale = Vector3.zero;
        trans.GetComponent<TweenScale>().ResetToBeginning();
        trans.GetComponent<TweenScale>().enabled = false;
        trans = bt_AddBanana.parent.Find("FR_Info");
        trans.localScale = Vector3.zero;
        trans.GetComponent<TweenScale>().ResetToBeginning();
        trans.GetComponent<TweenScale>().enabled = false;
    }
    void CheckInfo(GameObject go)
    {
        // The popup is shown only when the main UI is the top panel.
        if (SystemBasis<UIFactory>.Instance.GetTopPanel().ResID == EUIResID.UIID_Main)
        {
            // The click target is bg/SP_blank, so its parent's parent is the currency group that
            // holds FR_Info.
            Transform trans = go.transform.parent.parent.Find("FR_Info");
            trans.GetComponent<TweenScale>().ResetToBeginning();
            trans.GetComponent<TweenScale>().PlayForward();
        }
    }
	/// <summary>
	/// 设置显示形式，没做封装，仅根据美术需求临时添加！
	/// </summary> 
	public void SetShowState(ShowTheway _show)
	{
		// The diamond and banana groups are never toggled here, so they keep whatever active state
		// they already have. Show_default and Show_shop produce the same layout.
		if (_show == ShowTheway.Show_default)
		{
			bt_AddSeed.parent.gameObject.SetActive(true);
			bt_AddMedal.parent.gameObject.SetActive(false);
			bt_AddCandy.parent.gameObject.SetActive(false);
			Label_Silver.transform.parent.gameObject.SetActive(false);
		}
		else if (_show == ShowTheway.Shop_candy_banana_diamond)
		{
			bt_AddSeed.parent.gameObject.SetActive(false);
			bt_AddMedal.parent.gameObject.SetActive(false);
			bt_AddCandy.parent.gameObject.SetActive(true);
			Label_Silver.transform.parent.gameObject.SetActive(false);
		}
		else if (_show == ShowTheway.banana_diamond)
		{
			bt_AddSeed.parent.gameObject.SetActive(false);
			bt_AddMedal.parent.gameObject.SetActive(false);
			bt_AddCandy.parent.gameObject.SetActive(false);
            Label_Silver.transform.parent.gameObject.SetActive(false);
        }
        else if (_show == ShowTheway.Show_shop)
        {
            bt_AddSeed.parent.gameObject.SetActive(true);
            bt_AddMedal.parent.gameObject.SetActive(false);
            bt_AddCandy.parent.gameObject.SetActive(false);
            Label_Silver.transform.parent.gameObject.SetActive(false);
        }
        // Repositioning the grid after the toggles closes the gaps left by hidden groups. It
        // assumes the first child carries a UIGrid.
        transform.GetChild(0).GetComponent<UIGrid>().Reposition();
    }

    void DealHeroWealthRes(EventParam _msg)
    {
        Label_Money.text		= PlayerData.Instance.Money.ToString();
        Label_Medal.text		= PlayerData.Instance.Medal.ToString();
        Label_Seed.text			= PlayerData.Instance.Seed.ToString();
        Label_RMBDiamond.text	= PlayerData.Instance.RmbDiamond.ToString();
		Label_Candy.text		= PlayerData.Instance.Lolipop.ToString();
        Label_Silver.text       = PlayerData.Instance.SilverOutSea.ToString();
	}

	void ClickAddRMBDiamond(GameObject go)
	{
        SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_ShopNew, new OpenUIShopNewParam{tag = 3});
    }
    void ClickAddSeed(GameObject go)
    {
    }

	void ClickAddBanana(GameObject go)
	{
        SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_ShopNew, new OpenUIShopNewParam{tag = 4});
	}
	void ClickAddMedal(GameObject go)
	{
	}
    void ClickAddSilver(GameObject go)
    {
        // This avoids pushing a second copy of the mission shop on top of itself.
        if (SystemBasis<UIFactory>.Instance.GetTopPanel().ResID == EUIResID.UIID_MissionShop)
        {
            return;
        }
        SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_MissionShop, null);
    }
    void ClickAddCandy(GameObject go)
    {
        SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_EventCandy, new OpenParamEventCandy { openShare = true });
    }
}
