/*
 * Shows group gift offers in one of two modes, chosen by PlayerData.GroupGiftToSelectID. When it
 * is 0, the panel shows the gift at curIndex in groupGiftList with its five items, a price and a
 * countdown. Otherwise it shows the gift with that ID as five choices, of which the player picks
 * one. OnPanelOpen and OnChange reset curIndex to the last list entry and call RefreshUI, which
 * rebuilds the view and rebinds the click handlers, while the arrows step curIndex. A per-second
 * tick keeps the countdown current and closes the panel once the gift expires, and OnPanelClose
 * unregisters both events.
 */
using System;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class UI_GroupGift : UIBasicPanel
{
	public Transform _tChooseLabel;

	public Transform _tTitle;

	public Transform _tItemParent;

	public Transform _tBuy;

	public Transform _tTime;

	public Transform _tNext;

	public Transform _tLast;

	public Transform _tSelestParent;

	public Transform _tBuyParent;

	public Transform _tOk;

	public Transform _tItemParent_Select;

	/// <summary>
	/// Index into PlayerData.groupGiftList of the gift shown in buy mode; the arrow handlers move
	/// it by one and RefreshUI and UpdateTime read it.
	/// </summary>
	private int curIndex;

	/// <summary>
	/// Zero-based index of the chosen item in select mode, shared by the item click handlers and
	/// the confirm handler; it starts at 0, matching the first slot shown as selected.
	/// </summary>
	private int lastSelectIndex;

	public UI_GroupGift()
	{
		this._resID = EUIResID.UIID_GroupGift;
	}

	public override void Awake()
	{
		base.Awake();
		// The click targets are the first children of the arrow transforms, wired once here
		// because RefreshUI only toggles the arrows' visibility.
		UIEventListener.Get(this._tNext.GetChild(0).gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickNext);
		UIEventListener.Get(this._tLast.GetChild(0).gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickLast);
	}

	public override void OnPanelOpen(UIPanelOpenParamter param)
	{
		base.OnPanelOpen(param);
		// The flag is set before the empty check, so it is set even when the panel closes straight
		// away.
		PlayerData.Instance.HasShowGroupGift = true;
		// With nothing to buy and nothing to choose, the panel closes itself without building any
		// view.
		if (PlayerData.Instance.groupGiftList.Count == 0 && PlayerData.Instance.GroupGiftToSelectID == 0)
		{
			SystemBasis<UIFactory>.Instance.PopGamePanel(this._resID);
			return;
		}
		if (PlayerData.Instance.groupGiftList.Count != 0)
		{
			// Start on the last gift in the list; if the list is empty but a gift awaits
			// selection, curIndex is left as it was, since select mode doesn't read it.
			this.curIndex = PlayerData.Instance.groupGiftList.Count - 1;
		}
		foreach (GroupGiftData current in PlayerData.Instance.groupGiftList)
		{
			RYDataAnalyticsManager instance = SystemBasis<RYDataAnalyticsManager>.Instance;
			RYDataAnalyticsManager.Point point = RYDataAnalyticsManager.Point.UI_Show_Group_Gift_;
			// One analytics event per listed gift, named by the point's enum name with the gift ID
			// appended.
			instance.OnEvent(point.ToString() + current.id, null);
		}
		this.RefreshUI();
		// Events are registered after the first RefreshUI, and OnPanelClose unregisters the same
		// two callbacks.
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_SecondTicking, new EventCallBack(this.SecondTicking), false);
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_RefreshGroupGift, new EventCallBack(this.OnChange), false);
	}

	public override void OnPanelClose()
	{
		base.OnPanelClose();
		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_SecondTicking, new EventCallBack(this.SecondTicking), false);
		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_RefreshGroupGift, new EventCallBack(this.OnChange), false);
	}

	/// <summary>
	/// Handles EID_RefreshGroupGift by repeating the open-time checks: it closes when there is
	/// nothing to show, otherwise it jumps to the last gift and redraws.
	/// </summary>
	public void OnChange(EventParam param)
	{
		if (PlayerData.Instance.groupGiftList.Count == 0 && PlayerData.Instance.GroupGiftToSelectID == 0)
		{
			SystemBasis<UIFactory>.Instance.PopGamePanel(this._resID);
			return;
		}
		if (PlayerData.Instance.groupGiftList.Count != 0)
		{
			this.curIndex = PlayerData.Instance.groupGiftList.Count - 1;
		}
		this.RefreshUI();
	}

	public void RefreshUI()
	{
		if (PlayerData.Instance.GroupGiftToSelectID == 0)
		{
			this._tSelestParent.gameObject.SetActive(false);
			this._tBuyParent.gameObject.SetActive(true);
			// Each of item1 to item5 is an int array whose element 0 is an item ID looked up in
			// TableItem and whose element 1 is the count shown as xN.
			DataGroupGift giftData = TableGroupGift.Instance.GetData(PlayerData.Instance.groupGiftList[this.curIndex].id);
			this._tChooseLabel.GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(20464), giftData.awardBanana);
			for (int i = 0; i < 5; i++)
			{
				// The gift ID divided by 100 picks which of the five title children shows: for ID
				// 305, 305 / 100 = 3, so only child index 2 is active.
				bool titleActive = i + 1 == PlayerData.Instance.groupGiftList[this.curIndex].id / 100;
				this._tTitle.GetChild(i).gameObject.SetActive(titleActive);
				string name = string.Format("FR_Item_{0}", i + 1);
				Transform itemSlot = this._tItemParent.Find(name);
				int[] itemEntry = giftData.item1;
				switch (i)
				{
				case 1:
					itemEntry = giftData.item2;
					break;
				case 2:
					itemEntry = giftData.item3;
					break;
				case 3:
					itemEntry = giftData.item4;
					break;
				case 4:
					itemEntry = giftData.item5;
					break;
				}
				DataItem itemData = TableItem.Instance.GetData(itemEntry[0]);
				itemSlot.Find("FR_Item_Prefab/SP_Icon").GetComponent<UISprite>().spriteName = itemData.icon_little;
				itemSlot.Find("FR_Item_Prefab/LB_Num").GetComponent<UILabel>().text = string.Format("x{0}", itemEntry[1]);
				// itemColor is one-based, so quality 1 reads entry 0 of both the colour and the
				// sprite arrays.
				itemSlot.Find("FR_Item_Prefab/SP_Frame").GetComponent<UISprite>().color = GameDefines.QualityDefColor[itemData.itemColor - 1];
				itemSlot.Find("FR_Item_Prefab/SP_Rare").GetComponent<UISprite>().spriteName = GameDefines.QualitySpriteNameArr[itemData.itemColor - 1];
				string itemName = string.Empty;
				// Item type 2 takes its name from TableAnimals; every other type is looked up in
				// TableBoards.
				if (itemData.itemtype == 2)
				{
					itemName = Util.GetLanguageStr(TableAnimals.Instance.GetData(itemData.itemId).name_id);
				}
				else
				{
					itemName = Util.GetLanguageStr(TableBoards.Instance.GetData(itemData.itemId).name_id);
				}
				itemSlot.Find("LB_Name").GetComponent<UILabel>().text = itemName;
			}
			// The arrows compare gift IDs, not indexes: the last arrow shows when the first
			// entry's ID is lower than the current one, and the next arrow shows when the final
			// entry's ID is higher.
			this._tLast.gameObject.SetActive(PlayerData.Instance.groupGiftList[0].id < PlayerData.Instance.groupGiftList[this.curIndex].id);
			this._tNext.gameObject.SetActive(PlayerData.Instance.groupGiftList[PlayerData.Instance.groupGiftList.Count - 1].id > PlayerData.Instance.groupGiftList[this.curIndex].id);
			// The purchase ID is 6000 plus the gift ID, so gift 305 is priced and bought as 6305.
			this._tBuy.Find("LB_Price").GetComponent<UILabel>().text = SystemBasis<PurchaseManager>.Instance.getItemPrice(6000 + (int)giftData.id);
			// Assigning onClick replaces the handler bound by an earlier RefreshUI, so the button
			// buys the gift now shown.
			UIEventListener.Get(this._tBuy.Find("SP_Button").gameObject).onClick = delegate(GameObject go)
			{
				int id = (int)giftData.id;
				int iAPPid = 6000 + id;
				SystemBasis<PurchaseManager>.Instance.Purchase(iAPPid);
			};
		}
		else
		{
			// Select mode shows the pending gift's five items as choices instead of the buy view.
			DataGroupGift giftData = TableGroupGift.Instance.GetData(PlayerData.Instance.GroupGiftToSelectID);
			this._tSelestParent.gameObject.SetActive(true);
			this._tBuyParent.gameObject.SetActive(false);
			for (int i = 0; i < 5; i++)
			{
				bool titleActive = i + 1 == PlayerData.Instance.GroupGiftToSelectID / 100;
				this._tTitle.GetChild(i).gameObject.SetActive(titleActive);
				string name = string.Format("FR_Item_{0}", i + 1);
				Transform itemSlot = this._tItemParent_Select.Find(name);
				int[] itemEntry = giftData.item1;
				switch (i)
				{
				case 1:
					itemEntry = giftData.item2;
					break;
				case 2:
					itemEntry = giftData.item3;
					break;
				case 3:
					itemEntry = giftData.item4;
					break;
				case 4:
					itemEntry = giftData.item5;
					break;
				}
				DataItem itemData = TableItem.Instance.GetData(itemEntry[0]);
				itemSlot.Find("FR_Item_Prefab/SP_Icon").GetComponent<UISprite>().spriteName = itemData.icon_little;
				itemSlot.Find("FR_Item_Prefab/LB_Num").GetComponent<UILabel>().text = string.Format("x{0}", itemEntry[1]);
				itemSlot.Find("FR_Item_Prefab/SP_Frame").GetComponent<UISprite>().color = GameDefines.QualityDefColor[itemData.itemColor - 1];
				itemSlot.Find("FR_Item_Prefab/SP_Rare").GetComponent<UISprite>().spriteName = GameDefines.QualitySpriteNameArr[itemData.itemColor - 1];
				string itemName = string.Empty;
				if (itemData.itemtype == 2)
				{
					itemName = Util.GetLanguageStr(TableAnimals.Instance.GetData(itemData.itemId).name_id);
				}
				else
				{
					itemName = Util.GetLanguageStr(TableBoards.Instance.GetData(itemData.itemId).name_id);
				}
				itemSlot.Find("FR_Selected/LB_Name").GetComponent<UILabel>().text = itemName;
				itemSlot.Find("LB_Name").GetComponent<UILabel>().text = itemName;
				// The first slot starts highlighted, and lastSelectIndex is reset to 0 on each
				// pass to match it.
				itemSlot.Find("FR_Selected").gameObject.SetActive(i == 0);
				this.lastSelectIndex = 0;
				UIEventListener.Get(itemSlot.Find("FR_Item_Prefab").gameObject).onClick = delegate(GameObject go)
				{
					// The previous highlight is cleared before moving it, so only one slot stays
					// selected.
					this._tItemParent_Select.GetChild(this.lastSelectIndex).Find("FR_Selected").gameObject.SetActive(false);
					// The slot index comes from the parent's name: FR_Item_3 splits on '_' into
					// FR, Item and 3, so element 2 parses to 3 and the index becomes 2.
					this.lastSelectIndex = int.Parse(go.transform.parent.name.Split(new char[]
					{
						'_'
					})[2]) - 1;
					this._tItemParent_Select.GetChild(this.lastSelectIndex).Find("FR_Selected").gameObject.SetActive(true);
				};
			}
			// Confirm maps lastSelectIndex back to item1 to item5 the same way as the display
			// loop, logs an animal or board choice by item type, then requests the award.
			UIEventListener.Get(this._tOk.Find("SP_Button").gameObject).onClick = delegate(GameObject go)
			{
				int selectedIndex = this.lastSelectIndex;
				int id = (int)giftData.id;
				int[] itemEntry = giftData.item1;
				switch (selectedIndex)
				{
				case 1:
					itemEntry = giftData.item2;
					break;
				case 2:
					itemEntry = giftData.item3;
					break;
				case 3:
					itemEntry = giftData.item4;
					break;
				case 4:
					itemEntry = giftData.item5;
					break;
				}
				DataItem itemData = TableItem.Instance.GetData(itemEntry[0]);
				if (itemData.itemtype == 2)
				{
					SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.UI_Choose_Group_Gift_Animal_.ToString() + itemData.itemId, null);
				}
				else
				{
					SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.UI_Choose_Group_Gift_Board_.ToString() + itemData.itemId, null);
				}
				// selectedIndex is zero-based, the same index used to pick the item above.
				NetManager.Instance.GetGroupGiftAward(id, selectedIndex);
			};
		}
		// Both modes end by filling the countdown so it is correct before the first tick arrives.
		this.UpdateTime();
	}

	private void SecondTicking(EventParam param)
	{
		this.UpdateTime();
	}

	/// <summary>
	/// Counts down only in buy mode; in select mode the time label is left unchanged.
	/// </summary>
	public void UpdateTime()
	{
		if (PlayerData.Instance.GroupGiftToSelectID == 0)
		{
			// GetDeltaTime is negated, so a time limit still ahead gives a positive remaining
			// time, which the branches below treat as seconds.
			long deltaTime = -Util.GetDeltaTime(PlayerData.Instance.groupGiftList[this.curIndex].timeLimitDate);
			if (deltaTime > 0L)
			{
				// Integer division drops the remainder: 7199 shows 1 hour, 125 shows 2 minutes,
				// and 60 or less shows the raw count.
				if (deltaTime > 3600L)
				{
					this._tTime.Find("LB_Time").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(20465), deltaTime / 3600L);
				}
				else if (deltaTime > 60L)
				{
					this._tTime.Find("LB_Time").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(20466), deltaTime / 60L);
				}
				else
				{
					this._tTime.Find("LB_Time").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(20467), deltaTime);
				}
			}
			else
			{
				// An expired gift closes the panel.
				SystemBasis<UIFactory>.Instance.PopGamePanel(this._resID);
			}
		}
	}

	/// <summary>
	/// Steps to the next list entry and redraws; it is reachable only while RefreshUI shows the
	/// next arrow.
	/// </summary>
	public void OnClickNext(GameObject go)
	{
		this.curIndex++;
		this.RefreshUI();
	}

	public void OnClickLast(GameObject go)
	{
		this.curIndex--;
		this.RefreshUI();
	}
}
