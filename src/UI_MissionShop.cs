/*
 * Drives a weekly silver-spending shop panel with four parts: a progress bar with two gifts at 500
 * and 1000 silver spent this week, five item slots taken from the current week's table row, a
 * countdown to the end of the week, and a buy dialog. Awake wires the fixed buttons once. OnShow
 * and the award-state event both call RefreshUI, which rebuilds the labels and the slot click
 * handlers. A slot click either opens the dialog through OpenBuy or starts a purchase. OpenBuy,
 * the dialog's close handler and Update share lastUse and animationTimer, so the bar animates from
 * the pre-purchase spend once the dialog closes.
 */
using System;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class UI_MissionShop : UIBasicPanel
{
	public Transform tBtIntor;

	public Transform tIntor;

	public Transform tShop;

	public Transform tLeft;

	public Transform tGrid;

	public Transform tBuy;

	/// <summary>
	/// Seconds into the bar animation, clamped to 1. A negative value means no animation is
	/// running, and Update sets it back to -1 when the animation ends.
	/// </summary>
	private float animationTimer;

	/// <summary>
	/// Weekly spend that the bar animates from. It is captured in Awake and again each time the buy
	/// dialog opens.
	/// </summary>
	private int lastUse;

	/// <summary>
	/// Table row last shown in the buy dialog, set by OpenBuy.
	/// </summary>
	private DataMissionShop curData;

	public UI_MissionShop()
	{
		animationTimer = -1f;
		_resID = EUIResID.UIID_MissionShop;
	}

	public override void Awake()
	{
		base.Awake();
		UIEventListener.Get(tShop.Find("SPS_Bg/SP_BlackMask").gameObject).onClick = delegate
		{
			SystemBasis<UIFactory>.Instance.PopGamePanel(_resID);
		};
		UIEventListener.Get(tBtIntor.gameObject).onClick = delegate
		{
			tIntor.gameObject.SetActive(value: true);
		};
		UIEventListener.Get(tIntor.Find("SP_BlackMask").gameObject).onClick = delegate
		{
			tIntor.gameObject.SetActive(value: false);
		};
		// Below 500 spent, shows how much more is needed (320 spent shows 180). At or above 500
		// with the first award unclaimed, it requests the award and returns. Otherwise, including
		// after the float text, it replays the info popup's scale tween.
		UIEventListener.Get(tShop.Find("FR_Bar/BT_Gift_1").gameObject).onClick = delegate
		{
			if ((int)PlayerData.Instance.ThisWeakUseSilver < 500)
			{
				FloatWord.text = string.Format(Util.GetLanguageStr(440265), 500 - (int)PlayerData.Instance.ThisWeakUseSilver);
			}
			else if (PlayerData.Instance.SilverMissionGetAwardState[0] == 0)
			{
				NetManager.Instance.RequestGetSilverAward(1);
				return;
			}
			tShop.Find("FR_Bar/FR_Info_1").GetComponent<TweenScale>().ResetToBeginning();
			tShop.Find("FR_Bar/FR_Info_1").GetComponent<TweenScale>().PlayForward();
		};
		UIEventListener.Get(tIntor.Find("BT_Buy").gameObject).onClick = delegate
		{
			SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_ChooseMode, null);
		};
		// Same flow as the first gift, with a 1000 threshold, award state slot 1 and request 2.
		UIEventListener.Get(tShop.Find("FR_Bar/BT_Gift_2").gameObject).onClick = delegate
		{
			if ((int)PlayerData.Instance.ThisWeakUseSilver < 1000)
			{
				FloatWord.text = string.Format(Util.GetLanguageStr(440266), 1000 - (int)PlayerData.Instance.ThisWeakUseSilver);
			}
			else if (PlayerData.Instance.SilverMissionGetAwardState[1] == 0)
			{
				NetManager.Instance.RequestGetSilverAward(2);
				return;
			}
			tShop.Find("FR_Bar/FR_Info_2").GetComponent<TweenScale>().ResetToBeginning();
			tShop.Find("FR_Bar/FR_Info_2").GetComponent<TweenScale>().PlayForward();
		};
		// Seeds the animation start, so closing the buy dialog animates from the spend seen at
		// load if OpenBuy has not updated it.
		lastUse = (int)PlayerData.Instance.ThisWeakUseSilver;
	}

	public override void OnPanelOpen(UIPanelOpenParamter param)
	{
		base.OnPanelOpen(param);
		PlayerData.Instance.HasShowFestivalShop = true;
		// Paired with the unregister in OnPanelClose, so award-state changes refresh this panel
		// only while it is open.
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_MissionShopAwardStateChanged, RefreshUI, false);
	}

	public override void OnPanelClose()
	{
		base.OnPanelClose();
		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_MissionShopAwardStateChanged, RefreshUI, false);
	}

	public override void OnShow()
	{
		base.OnShow();
		RefreshUI(null);
	}

	private void RefreshUI(EventParam param)
	{
		// While the buy dialog is open, the bar is left alone. Its close handler animates the bar
		// from lastUse instead of jumping to the new total.
		if (!tBuy.gameObject.activeInHierarchy)
		{
			RefreshLabel((int)PlayerData.Instance.ThisWeakUseSilver);
		}
		string timeLeftText = string.Empty;
		// Days left until Sunday, using DayOfWeek where Sunday is 0. Saturday gives 1 and Monday
		// gives 6. Sunday gives 0 and falls through to the hour count.
		int daysLeft = (7 - (int)Util.GetCurrentDateTime().DayOfWeek) % 7;
		if (daysLeft > 0)
		{
			timeLeftText = string.Format(Util.GetLanguageStr(440267), daysLeft);
		}
		else
		{
			// Whole hours left in the day: 14:xx gives 9. Only at 23:xx does it reach 0 and switch
			// to minutes; 23:40 gives 19, formatted with the same language string.
			int hoursLeft = 24 - Util.GetCurrentDateTime().Hour - 1;
			if (hoursLeft > 0)
			{
				timeLeftText = string.Format(Util.GetLanguageStr(440268), hoursLeft);
			}
			else
			{
				string languageStr = Util.GetLanguageStr(440268);
				int minute = 60;
				DateTime currentDateTime = Util.GetCurrentDateTime();
				timeLeftText = string.Format(languageStr, minute - currentDateTime.Minute - 1);
			}
		}
		tShop.Find("LB_TimeLeft").GetComponent<UILabel>().text = timeLeftText;
		tShop.Find("FR_MoneyNum/LB_Money").GetComponent<UILabel>().text = PlayerData.Instance.SilverOutSea.ToString();
		DataMissionShopExtra curWeakData = TableMissionShopExtra.Instance.GetCurWeakData();
		// The animal row is looked up with the week's animal id offset by 10000. Its item supplies
		// the description, and its quality picks the frame sprite.
		DataAnimals animalData = TableAnimals.Instance.GetData(curWeakData.event_animal_id + 10000);
		tLeft.Find("LB_Name").GetComponent<UILabel>().text = Util.GetLanguageStr(animalData.name_id);
		tLeft.Find("LB_Des").GetComponent<UILabel>().text = Util.GetLanguageStr(TableItem.Instance.GetData(animalData.item_id).des_id);
		tLeft.Find("SP_SR").GetComponent<UISprite>().spriteName = GameDefines.QualitySpriteNameArr[animalData.quality - 1];
		transform.Find("FR_Left/SP_Animal").GetComponent<UISprite>().spriteName = curWeakData.icon;
		tShop.Find("SPS_Bg/LB_Title").GetComponent<UILabel>().text = Util.GetLanguageStr(curWeakData.event_name_id);
		// Fills the five grid children in order from item1 to item5 of the week row. The item1
		// lookup is the default and is replaced for slots 2 to 5.
		for (int i = 0; i < 5; i++)
		{
			DataMissionShop slotItemData = TableMissionShop.Instance.GetData(curWeakData.item1);
			if (i == 1)
			{
				slotItemData = TableMissionShop.Instance.GetData(curWeakData.item2);
			}
			else if (i == 2)
			{
				slotItemData = TableMissionShop.Instance.GetData(curWeakData.item3);
			}
			else if (i == 3)
			{
				slotItemData = TableMissionShop.Instance.GetData(curWeakData.item4);
			}
			else if (i == 4)
			{
				slotItemData = TableMissionShop.Instance.GetData(curWeakData.item5);
			}
			Transform child = tGrid.GetChild(i);
			child.Find("LB_Name").GetComponent<UILabel>().text = Util.GetLanguageStr(slotItemData.item_name_id);
			// Quality arrays are indexed by rarity - 1, so rarity must be at least 1.
			child.Find("FR_Item/SP_Frame").GetComponent<UISprite>().color = GameDefines.QualityDefColor[slotItemData.rarity - 1];
			child.Find("FR_Item/SP_Icon").GetComponent<UISprite>().spriteName = slotItemData.item_icon;
			child.Find("FR_Item/LB_Num").GetComponent<UILabel>().text = slotItemData.item_number;
			// The fifth slot shows a price from PurchaseManager for product 800001 instead of the
			// table fee.
			child.Find("LB_Price").GetComponent<UILabel>().text = ((i == 4) ? SystemBasis<PurchaseManager>.Instance.getItemPrice(800001) : slotItemData.fee.ToString());
			// Naming the children 1 to 5 lets the shared click handler recover the slot index from
			// the parent's name.
			child.name = (i + 1).ToString();
			if (i == 4)
			{
				// The fifth slot is hidden once award state 2 is nonzero.
				child.gameObject.SetActive(PlayerData.Instance.SilverMissionGetAwardState[2] == 0);
			}
			// This handler is reassigned on every refresh. At click time it re-reads the current
			// week row and maps the slot to that row's item id. buy_type 1 opens the buy dialog;
			// any other type starts the 800001 purchase.
			UIEventListener.Get(child.Find("SPS_ItemBg").gameObject).onClick = delegate(GameObject go)
			{
				int index = int.Parse(go.transform.parent.name);
				int shopItemId = 1;
				DataMissionShopExtra curWeakData2 = TableMissionShopExtra.Instance.GetCurWeakData();
				switch (index)
				{
				case 1:
					shopItemId = curWeakData2.item1;
					break;
				case 2:
					shopItemId = curWeakData2.item2;
					break;
				case 3:
					shopItemId = curWeakData2.item3;
					break;
				case 4:
					shopItemId = curWeakData2.item4;
					break;
				case 5:
					shopItemId = curWeakData2.item5;
					break;
				}
				DataMissionShop data3 = TableMissionShop.Instance.GetData(shopItemId);
				if (data3.buy_type == 1)
				{
					OpenBuy(shopItemId, index);
				}
				else
				{
					SystemBasis<PurchaseManager>.Instance.Purchase(800001);
				}
			};
		}
	}

	/// <summary>
	/// Fills the buy dialog from table row id and wires its buttons. index is the 1-based slot
	/// number sent with the purchase request.
	/// </summary>
	private void OpenBuy(int id, int index)
	{
		DataMissionShop data = TableMissionShop.Instance.GetData(id);
		curData = data;
		tBuy.Find("FR_Item/SP_Icon").GetComponent<UISprite>().spriteName = data.item_icon;
		tBuy.Find("FR_Item/SP_Frame").GetComponent<UISprite>().color = GameDefines.QualityDefColor[data.rarity - 1];
		tBuy.Find("FR_Item/LB_Num").GetComponent<UILabel>().text = data.item_number;
		tBuy.Find("FR_Bg/LB_Des").GetComponent<UILabel>().text = Util.GetLanguageStr(data.item_des_id);
		tBuy.Find("FR_Bg/LB_Name").GetComponent<UILabel>().text = Util.GetLanguageStr(data.item_name_id);
		tBuy.Find("BT_Buy/LB_Price").GetComponent<UILabel>().text = data.fee.ToString();
		UIEventListener.Get(tBuy.Find("BT_Buy").gameObject).onClick = delegate
		{
			// Requests the purchase only when SilverOutSea covers the fee. Otherwise it shows a
			// float message without contacting the server.
			if ((int)PlayerData.Instance.SilverOutSea >= data.fee)
			{
				NetManager.Instance.RequestBuyMissionShopItem(index);
			}
			else
			{
				FloatWord.text = Util.GetLanguageStr(440270);
			}
		};
		// Records the spend before buying, so the bar can later animate up to the spend after the
		// purchase.
		lastUse = (int)PlayerData.Instance.ThisWeakUseSilver;
		tBuy.gameObject.SetActive(value: true);
		// Closing the dialog sets the timer to 0, which starts Update's animation from lastUse.
		UIEventListener.Get(tBuy.Find("FR_Bg").gameObject).onClick = delegate
		{
			tBuy.gameObject.SetActive(value: false);
			animationTimer = 0f;
			RefreshLabel(lastUse);
		};
	}

	public override void Update()
	{
		base.Update();
		if (animationTimer >= 0f)
		{
			animationTimer += Time.deltaTime;
			if (animationTimer > 1f)
			{
				animationTimer = 1f;
			}
			// Linear interpolation: lastUse 200, current spend 600 and timer 0.5 give 400. The
			// cast to int truncates after scaling.
			int curUse = (int)((float)lastUse + (float)((int)PlayerData.Instance.ThisWeakUseSilver - lastUse) * animationTimer);
			RefreshLabel(curUse);
			if (animationTimer >= 1f)
			{
				animationTimer = -1f;
			}
		}
	}

	private void RefreshLabel(int curUse)
	{
		// Bar width is 60 plus 750 per 1000 spent, capped at 810: 500 gives 435, and 1000 or more
		// gives 810. 750 * curUse is integer math before the float divide.
		tShop.Find("FR_Bar/SP_Value").GetComponent<UISprite>().width = Mathf.Min(810, (int)(60f + 750 * curUse / 1000f));
		// A gift button pulses only when its threshold is reached and its award is still
		// unclaimed.
		tShop.Find("FR_Bar/BT_Gift_1").GetComponent<TweenScale>().enabled = (curUse >= 500 && PlayerData.Instance.SilverMissionGetAwardState[0] == 0);
		tShop.Find("FR_Bar/BT_Gift_2").GetComponent<TweenScale>().enabled = (curUse >= 1000 && PlayerData.Instance.SilverMissionGetAwardState[1] == 0);
		// Shows progress against the next target: below 500 the target is 500, and from 500 on it
		// is 1000. The count shown is capped at 1000.
		tShop.Find("FR_Bar/LB_Count").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440313), Mathf.Min(1000, curUse), (curUse >= 500) ? 1000 : 500);
	}
}
