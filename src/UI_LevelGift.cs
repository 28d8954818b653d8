/*
 * Shows one level gift package from PlayerData.LevelEventList: its three or four awards, a rule
 * text, a price, and a countdown to the end of the sale. A buy button sends the sale ID to the
 * server. The entry is picked by the index in OpenUILevelGiftParamter or, when none was given, by
 * GetNearestLevelGiftIndex. RefreshUI runs before UpdateTime because it resolves that index. The
 * panel closes on its close controls, when the sale time runs out, or when the level package info
 * changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class OpenUILevelGiftParamter : UIPanelOpenParamter
{
	public int index;
}

public class UI_LevelGift : UIBasicPanel
{
	public Transform _tFr3;

	public Transform _tFr4;

	public Transform _tGroupGift;

	public UILabel _lTimeLable;

	/// <summary>
	/// A value of -1 means no entry has been chosen yet, and RefreshUI then fills it in. It is only
	/// overwritten when a parameter is passed, so a null parameter keeps the previous opening's
	/// index.
	/// </summary>
	private int index = -1;

	public UI_LevelGift()
	{
		this._resID = EUIResID.UIID_LevelGift;
	}

	public override void Awake()
	{
		base.Awake();
		UIEventListener.Get(this._tGroupGift.Find("FR_Bg/SP_BlackMask").gameObject).onClick = delegate(GameObject g)
		{
			SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_LevelGift);
		};
		UIEventListener.Get(this._tGroupGift.Find("FR_Bg/SP_Close").gameObject).onClick = delegate(GameObject g)
		{
			SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_LevelGift);
		};
	}

	public override void OnPanelOpen(UIPanelOpenParamter param)
	{
		base.OnPanelOpen(param);
		SystemBasis<NoticeManager>.Instance.Clicked萌新 = true;
		if (param != null)
		{
			OpenUILevelGiftParamter openUILevelGiftParamter = param as OpenUILevelGiftParamter;
			this.index = openUILevelGiftParamter.index;
		}
		this.RefreshUI();
		this.UpdateTime();
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_SecondTicking, new EventCallBack(this.SecondTicking), false);
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_LevelPackageInfoChanged, new EventCallBack(this.EventLevelPackageInfoChanged), false);
	}

	public override void OnPanelClose()
	{
		base.OnPanelClose();
		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_SecondTicking, new EventCallBack(this.SecondTicking), false);
		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_LevelPackageInfoChanged, new EventCallBack(this.EventLevelPackageInfoChanged), false);
	}

	private void EventLevelPackageInfoChanged(EventParam pa)
	{
		// Any change to the level package info closes the panel instead of redrawing it.
		SystemBasis<UIFactory>.Instance.PopGamePanel(this._resID);
	}

	private void SecondTicking(EventParam param)
	{
		this.UpdateTime();
	}

	public void UpdateTime()
	{
		// The negated delta is the time left; once it reaches 0 or below, the panel closes.
		long deltaTime = -Util.GetDeltaTime(PlayerData.Instance.LevelEventList[this.index].onsale_end_time);
		if (deltaTime > 0L)
		{
			this._lTimeLable.text = Util.GetTime08((int)deltaTime);
		}
		else
		{
			SystemBasis<UIFactory>.Instance.PopGamePanel(this._resID);
		}
	}

	public void RefreshUI()
	{
		if (this.index == -1)
		{
			this.index = this.GetNearestLevelGiftIndex();
		}
		List<PlayerData.LevelEvent> levelEventList = PlayerData.Instance.LevelEventList;
		DataLevelEvent data = TableLevelEvent.Instance.GetData(levelEventList[this.index].id);
		// The discounted recharge ID applies while onsale_end_time is still ahead of the current
		// ticks, otherwise the regular one; the buy handler captures this value.
		int saleid = (levelEventList[this.index].onsale_end_time > Util.GetCurrentDateTime().Ticks) ? data.rmb_recharge_onsale_id : data.rmb_recharge_id;
		this._tFr3.gameObject.SetActive(data.awardList.Count == 3);
		this._tFr4.gameObject.SetActive(data.awardList.Count == 4);
		// Three awards use _tFr3; any other count fills _tFr4, which must have a child for every
		// award.
		Transform awardFrame = (data.awardList.Count != 3) ? this._tFr4 : this._tFr3;
		for (int i = 0; i < data.awardList.Count; i++)
		{
			Transform child = awardFrame.GetChild(i);
			DataItem itemData = TableItem.Instance.GetData(data.awardList[i][0]);
			child.transform.Find("FR_Item_Prefab").GetComponent<FloatGoodsItem>().InitGoods(data.awardList[i][0]);
			Util.SetItemIcon(child.transform.Find("FR_Item_Prefab/SP_Icon").GetComponent<UISprite>(), itemData.icon_little);
			child.transform.Find("FR_Item_Prefab/SP_Frame").GetComponent<UISprite>().color = GameDefines.QualityDefColor[itemData.itemColor - 1];
			child.transform.Find("FR_Item_Prefab/LB_Num").GetComponent<UILabel>().text = data.awardList[i][1].ToString();
			child.transform.Find("LB_Name").GetComponent<UILabel>().text = Util.GetLanguageStr(itemData.itemName_id);
			child.transform.Find("LB_Name").GetComponent<UILabel>().color = GameDefines.QualityDefColor[itemData.itemColor - 1];
			// The rarity badge only shows for item type 18.
			child.transform.Find("FR_Item_Prefab/SP_Rare").gameObject.SetActive(itemData.itemtype == 18);
			child.transform.Find("FR_Item_Prefab/SP_Rare").GetComponent<UISprite>().spriteName = GameDefines.QualitySpriteNameArr[itemData.itemColor - 1];
		}
		this._tGroupGift.Find("LB_Choose").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440086), data.level_request);
		// The rule text depends on the third award's item ID: 50003 and 50005 each have their own
		// string, and any other ID falls back to a third one, so the package needs at least three
		// awards.
		this._tGroupGift.Find("LB_Rule").GetComponent<UILabel>().text = ((data.awardList[2][0] != 50003) ? ((data.awardList[2][0] != 50005) ? Util.GetLanguageStr(440089) : Util.GetLanguageStr(440088)) : Util.GetLanguageStr(440087));
		this._tGroupGift.Find("BT_Buy/LB_Price").GetComponent<UILabel>().text = SystemBasis<PurchaseManager>.Instance.getItemPrice(saleid);
		this._tGroupGift.Find("BT_Buy/LB_Cut").GetComponent<UILabel>().text = Util.GetLanguageStr(data.rmb_cut_id);
		// The sprite name is built from the same third award ID, so 50003 gives Special_50003.
		this._tGroupGift.Find("SP_Animal").GetComponent<UISprite>().spriteName = string.Format("Special_{0}", data.awardList[2][0]);
		UIEventListener.Get(this._tGroupGift.Find("BT_Buy/SP_Button").gameObject).onClick = delegate(GameObject go)
		{
			NetManager.Instance.BuyLevelPackage(saleid);
		};
	}

	/// <summary>
	/// Among entries with state 1 whose sale has not ended, picks the one ending latest, and
	/// because the test is &gt;=, a later entry wins a tie. It returns id - 1 as the index, so id 3
	/// maps to index 2, or -1 when no entry qualifies.
	/// </summary>
	private int GetNearestLevelGiftIndex()
	{
		int result = -1;
		foreach (PlayerData.LevelEvent current in PlayerData.Instance.LevelEventList)
		{
			if (current.state == 1)
			{
				if (current.onsale_end_time > Util.GetCurrentDateTime().Ticks)
				{
					if (result == -1 || current.onsale_end_time >= PlayerData.Instance.LevelEventList[result].onsale_end_time)
					{
						result = current.id - 1;
					}
				}
			}
		}
		return result;
	}
}
