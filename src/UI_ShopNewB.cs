/*
 * Builds a horizontally scrolling shop strip with subscription cards, special offers, chests, a
 * free gift, daily goods, level packs, and diamond and banana packs, plus a details popup for the
 * selected card. Awake wires the fixed click handlers once. OnPanelOpen registers for game events,
 * jumps to a starting tab and calls RefreshUI, which lays out the whole strip from player data.
 * Update drives three things each frame: the scroll tween toward a tab, the slide-in preview
 * animation, and the goods refresh countdown. A once-per-second event drives the other countdowns.
 * Clicking a card sets _curType and selecteID, RefreshDisplay fills the popup from them, and
 * OnClickBuy and OnClickBuy2 read the same two fields to send the purchase request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Panel lifecycle comes from UIBasicPanel. Almost every child is reached through Transform.Find
/// with a fixed path, so the names in the prefab hierarchy are part of the contract. Renaming a
/// child makes Find return null, and the next .gameObject or GetComponent call then throws.
/// </summary>
public class UI_ShopNewB : UIBasicPanel
{
	/// <summary>
	/// Root of the scrolling strip. Its parent carries the UIScrollView and UIScrollBar that the
	/// tab tween drives and reads.
	/// </summary>
	public Transform _tGrid;

	/// <summary>
	/// Template for daily goods cards. It is cloned only when _tGoodsParent has fewer children than
	/// the number of cards RefreshUI needs.
	/// </summary>
	public Transform _tGoodsPrefab;

	/// <summary>
	/// Holds the goods cards, which are reused by child index. Its last child is the anchor from
	/// which the "Others" section is placed.
	/// </summary>
	public Transform _tGoodsParent;

	public Transform _tGiftPackageParent;

	/// <summary>
	/// Rotated in UpdateDisplay so that it points from _tLightRoot toward the current preview's
	/// body.
	/// </summary>
	public Transform _tLight;

	public Transform _tLightRoot;

	/// <summary>
	/// Template cloned for animal previews. Its parent also becomes the parent of every preview
	/// that SetComeIn creates.
	/// </summary>
	public Transform _tDisAnimal;

	/// <summary>
	/// Template cloned for board previews in SetComeIn.
	/// </summary>
	public Transform _tDisBoard;

	/// <summary>
	/// World position where a new preview's root starts before it slides toward _tDisPos.
	/// </summary>
	public Transform _tComPos;

	/// <summary>
	/// Resting x position for previews. Sliding previews stop here, and leaving previews are
	/// destroyed once their root reaches it.
	/// </summary>
	public Transform _tDisPos;

	public Transform _tOutPos;

	public Transform _tDetails;

	public Transform _tRightIcon_Gift;

	public Transform _tRightIcon_Chest;

	public Transform _tIntor;

	public Transform _tBuyParent;

	public Transform _tChestBuyParent;

	public Transform _tReceive;

	public Transform _tBack;

	public Transform _tDetailBottom;

	public Transform _tUnitInformation;

	public Transform _tEXP;

	public Transform _tMyVip;

	/// <summary>
	/// The section flags are read in world space. UpdateTag and OnClickTag divide each flag's x
	/// offset from PackageFlag by the PackageFlag to BananaFlag span, which gives a scroll fraction
	/// between 0 and 1.
	/// </summary>
	public Transform tMonthCardFlag;

	public Transform PackageFlag;

	public Transform SpecialFlag;

	public Transform GoodsFlag;

	public Transform DiamondFlag;

	public Transform BananaFlag;

	public Transform ChestFlag;

	public Transform LevelFlag;

	public Transform CardFlag;

	/// <summary>
	/// Tab bar. Its children are named by TagNameArr, and each child shows child 0 when selected
	/// and child 1 otherwise.
	/// </summary>
	public Transform tButtom;

	public Transform tBackToTop;

	public UIParticleDisplay[] purchaseItemEffects;

	/// <summary>
	/// Previews that have been replaced and are sliding out. UpdateDisplay moves all of them and
	/// destroys the front entry once its root reaches _tDisPos.
	/// </summary>
	private List<Transform> _goOutDisList = new List<Transform>();

	/// <summary>
	/// Tells RefreshDisplay and the buy handlers which kind of card is selected. It has to be set
	/// before RefreshDisplay is called.
	/// </summary>
	private UI_ShopNewB.curSelectType _curType;

	/// <summary>
	/// The preview currently shown in the details popup. Either it is moved into _goOutDisList when
	/// replaced, or it is destroyed when a non-goods card is opened.
	/// </summary>
	private Transform tCurrentComeinObj;

	/// <summary>
	/// Meaning depends on _curType. For chests it is the 1-based position in chestIdOrderArr. For
	/// goods it is the ShopGoodsList index taken from the card name. For bananas it is the 1-based
	/// position in the banana recharge list.
	/// </summary>
	private int selecteID;

	/// <summary>
	/// Remembered so that EventShopBuySucc can redraw the open popup for the same card after a
	/// purchase.
	/// </summary>
	private GameObject lastClicked;

	/// <summary>
	/// Position i belongs to the card FR_ChestPerfab_{i+1}. The same position indexes priceArr_ABB,
	/// with 4 added for the second buy button and 8 added for chest VIP.
	/// </summary>
	private int[] chestIdOrderArr = new int[]
	{
		1008,
		1003,
		1004,
		1002
	};

	/// <summary>
	/// These strings are both the tab child names and the text forms of the states that UpdateTag
	/// produces. ChangeTag compares them against state.ToString(), so each entry must equal the
	/// float's string form.
	/// </summary>
	private string[] TagNameArr = new string[]
	{
		"-1",
		"0",
		"1",
		"2",
		"2.5",
		"3",
		"4"
	};

	/// <summary>
	/// Seconds left until the next goods refresh time. Update counts it down and keeps rewriting
	/// the label while it is zero or more.
	/// </summary>
	private float refreshTimer;

	private float _scrollViewTimer;

	private const float ScrollViewTime = 2f;

	/// <summary>
	/// A value of -1 means no tab tween is running. Any value of zero or more is the scroll amount
	/// UpdateScrollview moves toward. UpdateTag returns early only while this is above zero.
	/// </summary>
	private float targetAmount = -1f;

	/// <summary>
	/// Current tweened scroll amount. OnClickTag seeds it from the scroll bar value.
	/// </summary>
	private float curAmount;

	/// <summary>
	/// Ends up as the x of the last banana card plus 538, and is set only when the banana cards are
	/// first built.
	/// </summary>
	private float goodsTotalOffest;

	/// <summary>
	/// Horizontal step in pixels between neighbouring cards. Every section's spacing in RefreshUI
	/// is a multiple of it.
	/// </summary>
	private int goodsOffset = 210;

	/// <summary>
	/// Seconds left on the 30 subscription card. It drops by one on each tick event while positive,
	/// and RefreshUI reloads it from the clock.
	/// </summary>
	private long restChestTime;

	/// <summary>
	/// Same as restChestTime, but for the 68 subscription card.
	/// </summary>
	private long restBattleTime;

	/// <summary>
	/// Seconds left on the soonest unexpired group gift, as set by RefreshUI.
	/// </summary>
	private long restGiftGroupTime;

	/// <summary>
	/// Seconds left on the level gift chosen by GetNearestLevelGiftIndex.
	/// </summary>
	private long restGiftLevelTime;

	/// <summary>
	/// Last highlighted tab state, kept so that ChangeTag toggles the tab sprites only when the
	/// state changes.
	/// </summary>
	private float lastState = -1f;

	/// <summary>
	/// Controls whether OnClickDisplayDetail fills in the stat bars through RefreshDetails.
	/// </summary>
	private bool _isInItemDetail = true;

	private const int detailValueMaxWidth = 300;

	private const int detailValueMinWidth = 60;

	/// <summary>
	/// Shop item last shown in the unit information panel.
	/// </summary>
	private DataShopItem curDetailData;

	/// <summary>
	/// Keyed by player level from 1 to 40. The back button compares the player's Money with each
	/// entry's Key, which starts at 2000 and rises by 500 per level to 21500. Levels outside the
	/// table never trigger the offer. The Value half is not read in this file.
	/// </summary>
	private static readonly Dictionary<int, KeyValuePair<int, int>> _banana缺香蕉表 = new Dictionary<int, KeyValuePair<int, int>>
	{
		{
			1,
			new KeyValuePair<int, int>(2000, 10000)
		},
		{
			2,
			new KeyValuePair<int, int>(2500, 10000)
		},
		{
			3,
			new KeyValuePair<int, int>(3000, 10000)
		},
		{
			4,
			new KeyValuePair<int, int>(3500, 10000)
		},
		{
			5,
			new KeyValuePair<int, int>(4000, 10000)
		},
		{
			6,
			new KeyValuePair<int, int>(4500, 10000)
		},
		{
			7,
			new KeyValuePair<int, int>(5000, 10000)
		},
		{
			8,
			new KeyValuePair<int, int>(5500, 10000)
		},
		{
			9,
			new KeyValuePair<int, int>(6000, 10000)
		},
		{
			10,
			new KeyValuePair<int, int>(6500, 10000)
		},
		{
			11,
			new KeyValuePair<int, int>(7000, 10000)
		},
		{
			12,
			new KeyValuePair<int, int>(7500, 20000)
		},
		{
			13,
			new KeyValuePair<int, int>(8000, 20000)
		},
		{
			14,
			new KeyValuePair<int, int>(8500, 20000)
		},
		{
			15,
			new KeyValuePair<int, int>(9000, 20000)
		},
		{
			16,
			new KeyValuePair<int, int>(9500, 20000)
		},
		{
			17,
			new KeyValuePair<int, int>(10000, 20000)
		},
		{
			18,
			new KeyValuePair<int, int>(10500, 20000)
		},
		{
			19,
			new KeyValuePair<int, int>(11000, 20000)
		},
		{
			20,
			new KeyValuePair<int, int>(11500, 40000)
		},
		{
			21,
			new KeyValuePair<int, int>(12000, 40000)
		},
		{
			22,
			new KeyValuePair<int, int>(12500, 40000)
		},
		{
			23,
			new KeyValuePair<int, int>(13000, 40000)
		},
		{
			24,
			new KeyValuePair<int, int>(13500, 40000)
		},
		{
			25,
			new KeyValuePair<int, int>(14000, 40000)
		},
		{
			26,
			new KeyValuePair<int, int>(14500, 40000)
		},
		{
			27,
			new KeyValuePair<int, int>(15000, 80000)
		},
		{
			28,
			new KeyValuePair<int, int>(15500, 80000)
		},
		{
			29,
			new KeyValuePair<int, int>(16000, 80000)
		},
		{
			30,
			new KeyValuePair<int, int>(16500, 80000)
		},
		{
			31,
			new KeyValuePair<int, int>(17000, 100000)
		},
		{
			32,
			new KeyValuePair<int, int>(17500, 100000)
		},
		{
			33,
			new KeyValuePair<int, int>(18000, 100000)
		},
		{
			34,
			new KeyValuePair<int, int>(18500, 100000)
		},
		{
			35,
			new KeyValuePair<int, int>(19000, 100000)
		},
		{
			36,
			new KeyValuePair<int, int>(19500, 100000)
		},
		{
			37,
			new KeyValuePair<int, int>(20000, 100000)
		},
		{
			38,
			new KeyValuePair<int, int>(20500, 100000)
		},
		{
			39,
			new KeyValuePair<int, int>(21000, 100000)
		},
		{
			40,
			new KeyValuePair<int, int>(21500, 100000)
		}
	};

	/// <summary>
	/// _resID identifies this panel to UIFactory, and the back button pops the panel by this id.
	/// </summary>
	public UI_ShopNewB()
	{
		this._resID = EUIResID.UIID_ShopNewB;
	}

	/// <summary>
	/// Wires handlers on children that RefreshUI does not replace. Cards that RefreshUI rebuilds or
	/// reconfigures get their handlers reassigned there on every refresh instead.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		UIEventListener.Get(this._tGrid.Find("FR_Unit/FR_UnitPerfab_Free").gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickGetFreeAward);
		// Binds FR_ChestPerfab_1 through _4, one for each chest id. OnClickChest recovers the
		// position from the last character of the name.
		for (int i = 0; i < this.chestIdOrderArr.Length; i++)
		{
			UIEventListener.Get(this._tGrid.Find(string.Format("FR_Chests/FR_ChestPerfab_{0}", i + 1)).gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickChest);
		}
		UIEventListener.Get(this._tDetails.Find("FR_Bg/SP_BgMaskHalf").gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickCloseDetails);
		UIEventListener.Get(this._tDetails.Find("FR_Bg/LB_Name/SP_Close").gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickCloseDetails);
		UIEventListener.Get(this._tReceive.Find("Receive/SP_Button").gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickRecieve);
		UIEventListener.Get(this._tBuyParent.Find("SP_Button").gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickBuy);
		UIEventListener.Get(this._tChestBuyParent.Find("BT_Buy_1/SP_Button").gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickBuy);
		UIEventListener.Get(this._tChestBuyParent.Find("BT_Buy_2/SP_Button").gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickBuy2);
		// On leaving the shop, a player whose Money is below the threshold for their level may be
		// shown a recharge offer before the panel closes.
		UIEventListener.Get(this._tBack.gameObject).onClick = delegate(GameObject go)
		{
			if (UI_ShopNewB._banana缺香蕉表.ContainsKey(PlayerData.Instance.Level) && PlayerData.Instance.Money < UI_ShopNewB._banana缺香蕉表[PlayerData.Instance.Level].Key)
			{
				// The saved value has the form "ticks,count": the time the offer was last shown
				// and how many times it was shown that day.
				string savedOffer = string.Empty;
				if (PlayerPrefs.HasKey("ShowShopIAPPackage"))
				{
					savedOffer = PlayerPrefs.GetString("ShowShopIAPPackage");
				}
				// With nothing saved, the last-shown time defaults to two days ago, so the
				// one-hour gap check passes on the first attempt.
				DateTime lastShownTime = Util.GetCurrentDateTime().AddDays(-2.0);
				int shownCount = 0;
				if (savedOffer != string.Empty)
				{
					lastShownTime = new DateTime(long.Parse(savedOffer.Split(new char[]
					{
						','
					})[0]));
					shownCount = int.Parse(savedOffer.Split(new char[]
					{
						','
					})[1]);
				}
				// Only DayOfYear is compared, so any change of calendar day resets the daily count
				// to zero.
				if (Util.GetCurrentDateTime().DayOfYear != lastShownTime.DayOfYear)
				{
					shownCount = 0;
				}
				// Requires more than an hour since the last offer and at most one earlier showing
				// that day, which allows up to two offers per day.
				if ((Util.GetCurrentDateTime() - lastShownTime).TotalHours > 1.0 && shownCount <= 1)
				{
					// Rounds total spend up to the next multiple of 100, with a floor of 100. For
					// example, 0 to 100 gives 100, 250 gives 250 + 100 - 50 = 300, and 300 gives
					// 400.
					int roundedSpend = (PlayerData.Instance.TotalPurchaseRMB <= 100) ? 100 : (PlayerData.Instance.TotalPurchaseRMB + 100 - PlayerData.Instance.TotalPurchaseRMB % 100);
					// The count and time are saved only when PushIAPPackage reports true. A failed
					// push leaves the next attempt free to try again.
					if (Util.PushIAPPackage(string.Format("LeaveShop_Poor_Charge{0}", roundedSpend)))
					{
						shownCount++;
						PlayerPrefs.SetString("ShowShopIAPPackage", string.Format("{0},{1}", Util.GetCurrentDateTime().Ticks, shownCount));
					}
				}
			}
			// The panel closes whether or not the offer was shown.
			SystemBasis<UIFactory>.Instance.PopGamePanel(this._resID, null);
		};
		// Sends a fixed RMB item id straight to NetManager, without any confirmation step in this
		// panel.
		UIEventListener.Get(this._tDetails.Find("BT_BattleVip").gameObject).onClick = delegate(GameObject go)
		{
			NetManager.Instance.BuyRMBItem(200025);
		};
		UIEventListener.Get(this._tUnitInformation.Find("FR_Bg/Sprite").gameObject).onClick = delegate(GameObject go)
		{
			this._tUnitInformation.gameObject.SetActive(false);
		};
		UIEventListener.Get(this._tDetailBottom.Find("SP_Detail").gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickDisplayDetail);
		UIEventListener.Get(this._tUnitInformation.Find("FR_Bg/SP_BgMask").gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickCloseGoodsDetail);
		UIEventListener.Get(base.transform.Find("an_tl/BT_Help").gameObject).onClick = delegate(GameObject g)
		{
			SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.Shop_Shuoming.ToString(), null);
			SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().ShowIntroPanel(EIntroDes.shop_desB);
		};
		UIEventListener.Get(this._tMyVip.Find("BT_ToRecharge").gameObject).onClick = delegate(GameObject g)
		{
			SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_Vip, null);
		};
		// Opens the event panel at frame 5.
		UIEventListener.Get(base.transform.Find("an_center/LB_Cut").gameObject).onClick = delegate(GameObject g)
		{
			SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_Event, new OpenParamEventPanel
			{
				target_frame = 5
			});
		};
		// Every tab uses OnClickTag, which reads the tab's name as both a float and a switch key.
		for (int j = 0; j < this.TagNameArr.Length; j++)
		{
			UIEventListener.Get(this.tButtom.Find(this.TagNameArr[j]).gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickTag);
		}
		// Diamond cards 7 to 12 carry the handler. OnClickRMBDiamond turns the name's third
		// underscore part into a list index.
		for (int k = 7; k < 13; k++)
		{
			UIEventListener.Get(this._tGrid.Find(string.Format("Others/FR_DiamondPerfab_{0}", k)).gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickRMBDiamond);
		}
		// Jumps by simulating a click on tab "0".
		UIEventListener.Get(this.tBackToTop.gameObject).onClick = delegate(GameObject go)
		{
			this.OnClickTag(this.tButtom.Find("0").gameObject);
		};
		// These two handlers have empty bodies. The card buttons themselves are wired in
		// RefreshUI.
		UIEventListener.Get(this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_30").gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickDailyReward30);
		UIEventListener.Get(this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_68").gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickDailyReward68);
	}

	/// <summary>
	/// The seven registrations here are matched one for one by the unregistrations in OnPanelClose.
	/// Both EID_CoinFirstBuyNumberChanged and EID_PurchaseSucceed lead to a full RefreshUI.
	/// </summary>
	public override void OnPanelOpen(UIPanelOpenParamter param)
	{
		base.OnPanelOpen(param);
		SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.Shop_Open.ToString(), null);
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_RechargeSwitchToDiamond, new EventCallBack(this.SwitchToDiamond), false);
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_RechargeSwitchToMoney, new EventCallBack(this.SwitchToMoney), false);
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_SecondTicking, new EventCallBack(this.Ticking), false);
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_ShopBuySucc, new EventCallBack(this.EventShopBuySucc), false);
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_CoinFirstBuyNumberChanged, new EventCallBack(this.EventRefreshShopUI), false);
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_GetCardAwardStateChanged, new EventCallBack(this.EventBuyMonthCardAfterBuy), false);
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_PurchaseSucceed, new EventCallBack(this.EventRefreshShopUI), false);
		// A non-null param is cast with "as", so it must be an OpenUIShopNewParam whose tag, as a
		// string, names an existing tab child. Otherwise a null dereference follows.
		if (param != null)
		{
			OpenUIShopNewParam openUIShopNewParam = param as OpenUIShopNewParam;
			this.OnClickTag(this.tButtom.Find(openUIShopNewParam.tag.ToString()).gameObject);
		}
		else
		{
			// With no parameter, the panel starts at the first tab, whose scroll offset is 0.
			this.OnClickTag(this.tButtom.Find("-1").gameObject);
		}
		this.RefreshUI();
		// Clears the flag on PlayerData once the shop has opened.
		PlayerData.Instance.NeedOpenShop = false;
	}

	/// <summary>
	/// Turns a normalized scroll value into a tab state by testing, in order, whether it lies
	/// before each flag's fraction of the span. The 0.01 nudge counts a value just short of a flag
	/// as having reached it. Example: MonthCard at 0.1 and Chest at 0.3, value 0.2 gives 0.21,
	/// which passes the first test and fails the second, so the state is 0.
	/// </summary>
	public void UpdateTag(float value)
	{
		if (this.targetAmount > 0f)
		{
			return;
		}
		Transform packageFlag = this.PackageFlag;
		float flagSpan = this.BananaFlag.position.x - packageFlag.position.x;
		float nudgedValue = value + 0.01f;
		float state = 0f;
		if (nudgedValue < (this.tMonthCardFlag.transform.position.x - packageFlag.position.x) / flagSpan)
		{
			state = -1f;
		}
		else if (nudgedValue < (this.ChestFlag.transform.position.x - packageFlag.position.x) / flagSpan)
		{
			state = 0f;
		}
		else if (nudgedValue < (this.GoodsFlag.transform.position.x - packageFlag.position.x) / flagSpan)
		{
			state = 1f;
		}
		else if (nudgedValue < (this.LevelFlag.transform.position.x - packageFlag.position.x) / flagSpan)
		{
			state = 2f;
		}
		else if (nudgedValue < (this.DiamondFlag.transform.position.x - packageFlag.position.x) / flagSpan)
		{
			state = 2.5f;
		}
		else if (nudgedValue < (this.BananaFlag.transform.position.x - packageFlag.position.x) / flagSpan)
		{
			state = 3f;
		}
		else
		{
			state = 4f;
		}
		this.ChangeTag(state);
	}

	/// <summary>
	/// For each tab, shows child 0 when its name equals the state's string form and child 1
	/// otherwise, so exactly one matching tab looks selected.
	/// </summary>
	private void ChangeTag(float state)
	{
		if (this.lastState != state)
		{
			this.lastState = state;
			for (int i = 0; i < this.TagNameArr.Length; i++)
			{
				this.tButtom.Find(this.TagNameArr[i]).GetChild(0).gameObject.SetActive(this.TagNameArr[i] == state.ToString());
				this.tButtom.Find(this.TagNameArr[i]).GetChild(1).gameObject.SetActive(this.TagNameArr[i] != state.ToString());
			}
		}
	}

	/// <summary>
	/// Removes the same seven callbacks that OnPanelOpen added, so that ticks and purchase events
	/// stop touching this panel while it is closed.
	/// </summary>
	public override void OnPanelClose()
	{
		base.OnPanelClose();
		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_ShopBuySucc, new EventCallBack(this.EventShopBuySucc), false);
		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_RechargeSwitchToDiamond, new EventCallBack(this.SwitchToDiamond), false);
		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_RechargeSwitchToMoney, new EventCallBack(this.SwitchToMoney), false);
		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_SecondTicking, new EventCallBack(this.Ticking), false);
		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_CoinFirstBuyNumberChanged, new EventCallBack(this.EventRefreshShopUI), false);
		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_GetCardAwardStateChanged, new EventCallBack(this.EventBuyMonthCardAfterBuy), false);
		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_PurchaseSucceed, new EventCallBack(this.EventRefreshShopUI), false);
	}

	/// <summary>
	/// The experience bar is refreshed on every show, separately from RefreshUI.
	/// </summary>
	public override void OnShow()
	{
		base.OnShow();
		this.RefreshLevel();
	}

	/// <summary>
	/// Runs the preview animation, then the tab scroll tween, then the goods refresh countdown.
	/// </summary>
	public override void Update()
	{
		base.Update();
		this.UpdateDisplay();
		this.UpdateScrollview();
		// The label shows the truncated seconds. Once the timer drops below zero it stops updating
		// until RefreshUI sets it again.
		if (this.refreshTimer >= 0f)
		{
			this.refreshTimer -= Time.deltaTime;
			this._tGrid.Find("FR_Unit/FR_Flag_Item/LB_Time").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(20538), Util.GetTime05((int)this.refreshTimer));
		}
	}

	/// <summary>
	/// Eases curAmount toward targetAmount at max(0.3, 4 × distance) per second, so it moves fast
	/// when far away and at no less than 0.3 when close. Example: from 0 to 0.5 at 60 fps, the
	/// first step is 2 × 0.0167 ≈ 0.033. Crossing the target snaps to it and resets targetAmount to
	/// -1, which ends the tween.
	/// </summary>
	private void UpdateScrollview()
	{
		if (this.targetAmount >= 0f)
		{
			float minSpeed = 0.3f;
			if (this.curAmount < this.targetAmount)
			{
				this.curAmount += Mathf.Max(minSpeed, 4f * Mathf.Abs(this.curAmount - this.targetAmount)) * Time.deltaTime;
				if (this.curAmount >= this.targetAmount)
				{
					this.curAmount = this.targetAmount;
					this.targetAmount = -1f;
				}
			}
			else
			{
				this.curAmount -= Mathf.Max(minSpeed, 4f * Mathf.Abs(this.curAmount - this.targetAmount)) * Time.deltaTime;
				if (this.curAmount <= this.targetAmount)
				{
					this.curAmount = this.targetAmount;
					this.targetAmount = -1f;
				}
			}
			// Drag amount is applied once with the third argument false and once with it true.
			this._tGrid.parent.GetComponent<UIScrollView>().SetDragAmount(this.curAmount, 0f, false);
			this._tGrid.parent.GetComponent<UIScrollView>().SetDragAmount(this.curAmount, 0f, true);
		}
	}

	/// <summary>
	/// Handler for the once-per-second event. It refreshes the level pack, subscription and gift
	/// countdowns.
	/// </summary>
	private void Ticking(EventParam param)
	{
		this.UpdateTime();
		this.UpdateCardDailyRewardTime();
		this.UpdateGiftTime();
	}

	/// <summary>
	/// Updates all seven level packs, so LevelEventList must hold at least seven entries. A pack in
	/// state 1 shows the discount frame while its onsale_end_time is still ahead of now, in ticks,
	/// and the normal frame after that.
	/// </summary>
	private void UpdateTime()
	{
		for (int i = 0; i < 7; i++)
		{
			Transform levelPack = this._tGrid.Find(string.Format("Others/FR_LevelPackPerfab_{0}", i + 1));
			levelPack.Find("FR_Discount").gameObject.SetActive(PlayerData.Instance.LevelEventList[i].state == 1 && PlayerData.Instance.LevelEventList[i].onsale_end_time > Util.GetCurrentDateTime().Ticks);
			levelPack.Find("FR_Normal").gameObject.SetActive(PlayerData.Instance.LevelEventList[i].state == 1 && PlayerData.Instance.LevelEventList[i].onsale_end_time <= Util.GetCurrentDateTime().Ticks);
			DataLevelEvent levelEvent = TableLevelEvent.Instance.GetData(PlayerData.Instance.LevelEventList[i].id);
			if (PlayerData.Instance.LevelEventList[i].state == 1)
			{
				if (PlayerData.Instance.LevelEventList[i].onsale_end_time <= Util.GetCurrentDateTime().Ticks)
				{
					levelPack.Find("FR_Normal/LB_Price").GetComponent<UILabel>().text = SystemBasis<PurchaseManager>.Instance.getItemPrice(levelEvent.rmb_recharge_id);
				}
				else
				{
					levelPack.Find("FR_Discount/LB_Price").GetComponent<UILabel>().text = SystemBasis<PurchaseManager>.Instance.getItemPrice(levelEvent.rmb_recharge_onsale_id);
					// Tick difference divided by GameDefines._tick_to_sec gives whole seconds
					// left.
					long secondsLeft = (PlayerData.Instance.LevelEventList[i].onsale_end_time - Util.GetCurrentDateTime().Ticks) / GameDefines._tick_to_sec;
					levelPack.Find("FR_Discount/LB_Rule").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440092), Util.GetTime08((int)secondsLeft));
				}
			}
		}
	}

	/// <summary>
	/// Shows the current value and then decrements it, so each tick displays one second less. The
	/// counter stops at 0, and the label keeps the last shown text.
	/// </summary>
	private void UpdateGiftTime()
	{
		if (this.restGiftGroupTime > 0L)
		{
			this._tGrid.Find("FR_Specials/FR_GiftGroup/FR_Buy/LB_Des").GetComponent<UILabel>().text = Util.GetTime((int)this.restGiftGroupTime);
			this.restGiftGroupTime -= 1L;
		}
		if (this.restGiftLevelTime > 0L)
		{
			this._tGrid.Find("FR_Specials/FR_GiftLevel/FR_Buy/LB_Des").GetComponent<UILabel>().text = Util.GetTime((int)this.restGiftLevelTime);
			this.restGiftLevelTime -= 1L;
		}
	}

	/// <summary>
	/// These counters are reloaded by RefreshUI only when a card is in its finished state.
	/// Otherwise they keep whatever value they had before.
	/// </summary>
	private void UpdateCardDailyRewardTime()
	{
		if (this.restChestTime > 0L)
		{
			this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_30/FR_Finish/BT_Buy/LB_Price").GetComponent<UILabel>().text = Util.GetTime09((int)this.restChestTime);
			this.restChestTime -= 1L;
		}
		if (this.restBattleTime > 0L)
		{
			this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_68/FR_Finish/BT_Buy/LB_Price").GetComponent<UILabel>().text = Util.GetTime09((int)this.restBattleTime);
			this.restBattleTime -= 1L;
		}
	}

	/// <summary>
	/// Collects buyable daily goods. Slots 0 to 5 are included when TableShopUnlock entry i+1 has
	/// an unlock level at or below the player's. Slot 6 is added when VipData.value13 is at least 1
	/// and slot 7 when it is at least 2. Each entry keeps its ShopGoodsList index so the card can
	/// map back to it after sorting.
	/// </summary>
	private List<UI_ShopNewB.ShopGoodsSortInfo> GetSortCanBuyShopList()
	{
		List<UI_ShopNewB.ShopGoodsSortInfo> buyableGoods = new List<UI_ShopNewB.ShopGoodsSortInfo>();
		for (int i = 0; i < 6; i++)
		{
			bool isUnlocked = TableShopUnlock.Instance.GetData(i + 1).unluck_level <= PlayerData.Instance.Level;
			if (isUnlocked)
			{
				buyableGoods.Add(new UI_ShopNewB.ShopGoodsSortInfo
				{
					BuyTimesToday = PlayerData.Instance.ShopGoodsList[i].BuyTimesToday,
					id = PlayerData.Instance.ShopGoodsList[i].id,
					index = i
				});
			}
		}
		if (PlayerData.Instance.VipData.value13 >= 1)
		{
			buyableGoods.Add(new UI_ShopNewB.ShopGoodsSortInfo
			{
				BuyTimesToday = PlayerData.Instance.ShopGoodsList[6].BuyTimesToday,
				id = PlayerData.Instance.ShopGoodsList[6].id,
				index = 6
			});
		}
		if (PlayerData.Instance.VipData.value13 >= 2)
		{
			buyableGoods.Add(new UI_ShopNewB.ShopGoodsSortInfo
			{
				BuyTimesToday = PlayerData.Instance.ShopGoodsList[7].BuyTimesToday,
				id = PlayerData.Instance.ShopGoodsList[7].id,
				index = 7
			});
		}
		buyableGoods.Sort(new Comparison<UI_ShopNewB.ShopGoodsSortInfo>(this.sortShopGoodsInfo));
		return buyableGoods;
	}

	/// <summary>
	/// Orders goods as follows: not yet bought today first (lower BuyTimesToday), then by priceType
	/// ascending, then by base price scaled by 0.8 for chest VIP. This comparison does not include
	/// the quality multiplier that GetGoodsPrice applies to the displayed price.
	/// </summary>
	private int sortShopGoodsInfo(UI_ShopNewB.ShopGoodsSortInfo a, UI_ShopNewB.ShopGoodsSortInfo b)
	{
		DataShopRandom goodsA = TableShopRandom.Instance.GetData(a.id);
		DataShopRandom goodsB = TableShopRandom.Instance.GetData(b.id);
		if (a.BuyTimesToday != b.BuyTimesToday)
		{
			return a.BuyTimesToday.CompareTo(b.BuyTimesToday);
		}
		if (goodsA.priceType != goodsB.priceType)
		{
			return goodsA.priceType.CompareTo(goodsB.priceType);
		}
		float priceFactor = 1f;
		if (PlayerData.Instance.IsChestVip())
		{
			priceFactor = 0.8f;
		}
		int priceA = (int)((float)goodsA.price * priceFactor);
		int priceB = (int)((float)goodsB.price * priceFactor);
		return priceA.CompareTo(priceB);
	}

	/// <summary>
	/// Earliest timeLimitDate first, so the gift that expires soonest comes first.
	/// </summary>
	private int sortGiftGroup(GroupGiftData a, GroupGiftData b)
	{
		long timeLimitA = a.timeLimitDate;
		long timeLimitB = b.timeLimitDate;
		return timeLimitA.CompareTo(timeLimitB);
	}

	private void EventRefreshShopUI(EventParam param)
	{
		this.RefreshUI();
	}

	public void EventBuyMonthCardAfterBuy(EventParam param)
	{
		this.RefreshUI();
	}

	private void EventPurchaseSucceed()
	{
		this.RefreshUI();
	}

	/// <summary>
	/// Rebuilds the whole strip from left to right. stripX tracks the running x position in pixels,
	/// and each section is placed at the total reached so far, so moving or hiding a section shifts
	/// everything after it.
	/// </summary>
	private void RefreshUI()
	{
		// The tutorial counts as done only when all four listed stages are finished.
		bool isNewbeeDone = PlayerData.Instance.isNewbeeFinished(100000) && PlayerData.Instance.isNewbeeFinished(200000) && PlayerData.Instance.isNewbeeFinished(300000) && PlayerData.Instance.isNewbeeFinished(400000);
		// RefreshDisplay uses the same visibility rule but without the GameConfige.bPurchaseAbB
		// check.
		this._tDetails.Find("BT_BattleVip").gameObject.SetActive(!GameConfige.bPurchaseAbB && isNewbeeDone && this._curType != UI_ShopNewB.curSelectType.Banana && !PlayerData.Instance.IsChestVip() && this._curType != UI_ShopNewB.curSelectType.Gift);
		// Resets the two end flags to fixed local x values before the tab fractions are measured.
		// BananaFlag takes PackageFlag's y and z.
		this.PackageFlag.localPosition = new Vector3(-1230f, this.PackageFlag.localPosition.y, this.PackageFlag.localPosition.z);
		this.BananaFlag.localPosition = new Vector3(-10f, this.PackageFlag.localPosition.y, this.PackageFlag.localPosition.z);
		this.RefreshMyVIP();
		DataChampionConfig groupConfig = TableChampionConfig.Instance.GetData(PlayerData.Instance.Group);
		// stripX starts at -840 for the subscriptions and then advances past each section. For
		// example, before the specials it reaches -840 + 310 + 210 + 300 = -20.
		int stripX = -840;
		int specialFlagY = 15;
		this._tGrid.Find("FR_Sunscriptions").transform.localPosition = new Vector3((float)stripX, this._tGrid.Find("FR_Sunscriptions").localPosition.y, this._tGrid.Find("FR_Sunscriptions").localPosition.z);
		// Exactly one of the Buy, Able and Finish frames is active. Buy means no days left and
		// nothing to claim. Able means at least one claimable award. Finish means days left with
		// nothing to claim today.
		bool showBuyFrame = PlayerData.Instance.BaoxiangVIPRestDay() <= 0 && PlayerData.Instance.RestCanGetMonthCardAwardCounts_30 <= 0;
		// A player with no earlier purchase of this card sees BT_BuyFirst instead of BT_Buy.
		bool isFirstBuy = PlayerData.Instance.VipBuyTimes[0] == 0;
		this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_30/FR_Buy").gameObject.SetActive(showBuyFrame);
		this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_30/FR_Buy/BT_Buy").gameObject.SetActive(!isFirstBuy);
		this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_30/FR_Buy/BT_BuyFirst").gameObject.SetActive(isFirstBuy);
		this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_30/FR_Able").gameObject.SetActive(PlayerData.Instance.RestCanGetMonthCardAwardCounts_30 > 0);
		this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_30/FR_Finish").gameObject.SetActive(PlayerData.Instance.BaoxiangVIPRestDay() > 0 && PlayerData.Instance.RestCanGetMonthCardAwardCounts_30 <= 0);
		this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_30/FR_Finish/LB_TimeLeft").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440113), PlayerData.Instance.BaoxiangVIPRestDay());
		this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_30/FR_Able/LB_TimeLeft").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440113), PlayerData.Instance.BaoxiangVIPRestDay());
		// The countdown to the next day is loaded only in the Finish state.
		if (PlayerData.Instance.BaoxiangVIPRestDay() > 0 && PlayerData.Instance.RestCanGetMonthCardAwardCounts_30 <= 0)
		{
			this.restChestTime = Util.GetTimeBeforeNextDay();
		}
		// Using "=" on onClick replaces the earlier handler, so refreshing repeatedly does not
		// stack duplicate handlers. All four buttons open the month card panel for 30.
		UIEventListener.Get(this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_30/FR_Buy/BT_Buy").gameObject).onClick = delegate(GameObject g)
		{
			SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_MonthCard, new OpenUIMonthCardParam
			{
				MonthCardID = 30
			});
		};
		UIEventListener.Get(this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_30/FR_Buy/BT_BuyFirst").gameObject).onClick = delegate(GameObject g)
		{
			SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_MonthCard, new OpenUIMonthCardParam
			{
				MonthCardID = 30
			});
		};
		UIEventListener.Get(this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_30/FR_Able/BT_Buy").gameObject).onClick = delegate(GameObject g)
		{
			SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_MonthCard, new OpenUIMonthCardParam
			{
				MonthCardID = 30
			});
		};
		UIEventListener.Get(this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_30/FR_Finish/BT_Buy").gameObject).onClick = delegate(GameObject g)
		{
			SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_MonthCard, new OpenUIMonthCardParam
			{
				MonthCardID = 30
			});
		};
		// Repeats the three-frame logic for card 68, using MaoxianVIPRestDay, the 68 award count
		// and VipBuyTimes[1].
		stripX += 310;
		showBuyFrame = (PlayerData.Instance.MaoxianVIPRestDay() <= 0 && PlayerData.Instance.RestCanGetMonthCardAwardCounts_68 <= 0);
		isFirstBuy = (PlayerData.Instance.VipBuyTimes[1] == 0);
		this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_68/FR_Buy").gameObject.SetActive(showBuyFrame);
		this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_68/FR_Buy/BT_Buy").gameObject.SetActive(!isFirstBuy);
		this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_68/FR_Buy/BT_BuyFirst").gameObject.SetActive(isFirstBuy);
		this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_68/FR_Able").gameObject.SetActive(PlayerData.Instance.RestCanGetMonthCardAwardCounts_68 > 0);
		this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_68/FR_Finish").gameObject.SetActive(PlayerData.Instance.MaoxianVIPRestDay() > 0 && PlayerData.Instance.RestCanGetMonthCardAwardCounts_68 <= 0);
		this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_68/FR_Finish/LB_TimeLeft").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440113), PlayerData.Instance.MaoxianVIPRestDay());
		this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_68/FR_Able/LB_TimeLeft").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440113), PlayerData.Instance.MaoxianVIPRestDay());
		if (PlayerData.Instance.MaoxianVIPRestDay() > 0 && PlayerData.Instance.RestCanGetMonthCardAwardCounts_68 <= 0)
		{
			this.restBattleTime = Util.GetTimeBeforeNextDay();
		}
		UIEventListener.Get(this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_68/FR_Buy/BT_Buy").gameObject).onClick = delegate(GameObject g)
		{
			SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_MonthCard, new OpenUIMonthCardParam
			{
				MonthCardID = 68
			});
		};
		UIEventListener.Get(this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_68/FR_Buy/BT_BuyFirst").gameObject).onClick = delegate(GameObject g)
		{
			SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_MonthCard, new OpenUIMonthCardParam
			{
				MonthCardID = 68
			});
		};
		UIEventListener.Get(this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_68/FR_Able/BT_Buy").gameObject).onClick = delegate(GameObject g)
		{
			SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_MonthCard, new OpenUIMonthCardParam
			{
				MonthCardID = 68
			});
		};
		UIEventListener.Get(this._tGrid.Find("FR_Sunscriptions/FR_CardDailyReward_68/FR_Finish/BT_Buy").gameObject).onClick = delegate(GameObject g)
		{
			SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_MonthCard, new OpenUIMonthCardParam
			{
				MonthCardID = 68
			});
		};
		stripX += this.goodsOffset;
		stripX += 300;
		// FR_Specials sits 200 pixels left of stripX, which is -220 when stripX is -20.
		this._tGrid.Find("FR_Specials").transform.localPosition = new Vector3((float)(stripX - 200), this._tGrid.Find("FR_Specials").transform.localPosition.y, this._tGrid.Find("FR_Specials").transform.localPosition.z);
		this.SpecialFlag.localPosition = new Vector3(59f, (float)specialFlagY, 0f);
		this._tGrid.Find("FR_Specials/FR_FirstPurchase").gameObject.SetActive(PlayerData.Instance.CanGetFirstRechargeAwardState == 0);
		// Inside the specials, the first purchase, group gift and level gift cards are placed at
		// specialX in that order. specialX starts at 150 and grows by goodsOffset only for each
		// visible card, so hidden cards take no space.
		int specialX = 150;
		this._tGrid.Find("FR_Specials/FR_FirstPurchase").transform.localPosition = new Vector3((float)specialX, 0f, 0f);
		if (PlayerData.Instance.CanGetFirstRechargeAwardState == 0)
		{
			specialX += this.goodsOffset;
		}
		UIEventListener.Get(this._tGrid.Find("FR_Specials/FR_FirstPurchase/FR_Buy/BT_Buy").gameObject).onClick = delegate(GameObject g)
		{
			SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_EventFirstPay, null);
		};
		this._tGrid.Find("FR_Specials/FR_GiftGroup").gameObject.SetActive(PlayerData.Instance.groupGiftList.Count > 0);
		this._tGrid.Find("FR_Specials/FR_GiftGroup").transform.localPosition = new Vector3((float)specialX, 0f, 0f);
		if (PlayerData.Instance.groupGiftList.Count > 0)
		{
			specialX += this.goodsOffset;
		}
		// Sorting happens in place on PlayerData's own list, so the soonest-expiring gift is
		// checked first.
		List<GroupGiftData> groupGifts = PlayerData.Instance.groupGiftList;
		groupGifts.Sort(new Comparison<GroupGiftData>(this.sortGiftGroup));
		string groupGiftPrice = string.Empty;
		// Uses the first gift that has not expired for the countdown and price. If all have
		// expired, the price label is empty and restGiftGroupTime keeps its old value.
		foreach (GroupGiftData groupGift in groupGifts)
		{
			if (groupGift.timeLimitDate > Util.GetCurrentDateTime().Ticks)
			{
				this.restGiftGroupTime = (groupGift.timeLimitDate - Util.GetCurrentDateTime().Ticks) / GameDefines._tick_to_sec;
				groupGiftPrice = SystemBasis<PurchaseManager>.Instance.getItemPrice(TableGroupGift.Instance.GetData(groupGift.id).price_iap);
				break;
			}
		}
		this._tGrid.Find("FR_Specials/FR_GiftGroup/FR_Buy/LB_Des").GetComponent<UILabel>().text = Util.GetTime((int)this.restGiftGroupTime);
		this._tGrid.Find("FR_Specials/FR_GiftGroup/FR_Buy/BT_Buy/LB_Price").GetComponent<UILabel>().text = groupGiftPrice;
		UIEventListener.Get(this._tGrid.Find("FR_Specials/FR_GiftGroup/FR_Buy/BT_Buy").gameObject).onClick = delegate(GameObject g)
		{
			SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_GroupGift, null);
		};
		this._tGrid.Find("FR_Specials/FR_GiftLevel").transform.localPosition = new Vector3((float)specialX, 0f, 0f);
		int nearestLevelGiftIndex = this.GetNearestLevelGiftIndex();
		if (nearestLevelGiftIndex >= 0)
		{
			this.restGiftLevelTime = (PlayerData.Instance.LevelEventList[nearestLevelGiftIndex].onsale_end_time - Util.GetCurrentDateTime().Ticks) / GameDefines._tick_to_sec;
			this._tGrid.Find("FR_Specials/FR_GiftLevel/FR_Buy/LB_Des").GetComponent<UILabel>().text = Util.GetTime((int)this.restGiftLevelTime);
			int pieceItemID = TableLevelEvent.Instance.GetData(PlayerData.Instance.LevelEventList[nearestLevelGiftIndex].id).awardList[2][0];
			this._tGrid.Find("FR_Specials/FR_GiftLevel/FR_Buy/BT_Buy/LB_Price").GetComponent<UILabel>().text = SystemBasis<PurchaseManager>.Instance.getItemPrice(TableLevelEvent.Instance.GetData(PlayerData.Instance.LevelEventList[nearestLevelGiftIndex].id).rmb_recharge_onsale_id);
			// The third award's item id selects one of three piece sprites. Any id other than the
			// two listed gets the last sprite.
			this._tGrid.Find("FR_Specials/FR_GiftLevel/FR_Buy/SP_Piece").GetComponent<UISprite>().spriteName = ((pieceItemID == 50003) ? "animal_piece_03" : ((pieceItemID == 50004) ? "animal_piece_04" : "animal_piece_11"));
			UIEventListener.Get(this._tGrid.Find("FR_Specials/FR_GiftLevel/FR_Buy/BT_Buy").gameObject).onClick = delegate(GameObject g)
			{
				SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_LevelGift, null);
			};
		}
		this._tGrid.Find("FR_Specials/FR_GiftLevel").gameObject.SetActive(nearestLevelGiftIndex >= 0);
		// The whole specials section and its tab "0" are hidden when none of the three offers
		// applies.
		this._tGrid.Find("FR_Specials").gameObject.SetActive(nearestLevelGiftIndex >= 0 || PlayerData.Instance.CanGetFirstRechargeAwardState == 0 || PlayerData.Instance.groupGiftList.Count > 0);
		this.tButtom.Find("0").gameObject.SetActive(nearestLevelGiftIndex >= 0 || PlayerData.Instance.CanGetFirstRechargeAwardState == 0 || PlayerData.Instance.groupGiftList.Count > 0);
		// Asks the tab grid to re-lay itself out, so a hidden tab "0" leaves no gap.
		this.tButtom.GetComponent<UIGrid>().repositionNow = true;
		// Gap after the specials: 210 × 3 = 630 when all three offers show, 210 × 1.8 = 378 when
		// one or two show, and -210 when none show, which pulls the chests back over the empty
		// section.
		int specialsGap = (nearestLevelGiftIndex >= 0 && PlayerData.Instance.CanGetFirstRechargeAwardState == 0 && PlayerData.Instance.groupGiftList.Count > 0) ? ((int)((float)this.goodsOffset * 3f)) : ((int)((float)this.goodsOffset * 1.8f));
		if (nearestLevelGiftIndex < 0 && PlayerData.Instance.CanGetFirstRechargeAwardState != 0 && PlayerData.Instance.groupGiftList.Count <= 0)
		{
			specialsGap = -this.goodsOffset;
		}
		stripX += specialsGap;
		this._tGrid.Find("FR_Chests").localPosition = new Vector3((float)stripX, this._tGrid.Find("FR_Chests").localPosition.y, this._tGrid.Find("FR_Chests").localPosition.z);
		// The fixed width of the chest section comes before the free gift and goods.
		stripX += 1585;
		this._tGrid.Find("FR_Unit").localPosition = new Vector3((float)stripX, 15f, 0f);
		stripX += 35;
		// goodsX is the local x inside _tGoodsParent, starting at 0. stripX keeps the running
		// total for the whole strip.
		int goodsX = 0;
		// GiftIDList[0] is read and its icon filled even when the free gift card is hidden, so the
		// list must not be empty.
		bool hasFreeGift = PlayerData.Instance.CurrtenGiftID > 0;
		int giftID = PlayerData.Instance.GiftIDList[0];
		this._tGrid.Find("FR_Unit/FR_UnitPerfab_Free/FR_Able").gameObject.SetActive(hasFreeGift);
		this._tGrid.Find("FR_Unit/FR_UnitPerfab_Free/FR_Finish").gameObject.SetActive(!hasFreeGift);
		DataGift freeGift = TableGift.Instance.GetData(giftID);
		this._tGrid.Find("FR_Unit/FR_UnitPerfab_Free").gameObject.SetActive(hasFreeGift);
		Util.SetItemIcon(this._tGrid.Find("FR_Unit/FR_UnitPerfab_Free/FR_Able/SP_Icon").GetComponent<UISprite>(), TableItem.Instance.GetData(freeGift.item_id).icon);
		this._tGrid.Find("FR_Unit/FR_UnitPerfab_Free/FR_Able/LB_Num").GetComponent<UILabel>().text = Util.GetLanguageStr(freeGift.Des_id);
		this._tGrid.Find("FR_Unit/FR_UnitPerfab_Free/FR_Able/LB_Name").GetComponent<UILabel>().text = Util.GetLanguageStr(freeGift.name_id);
		this._tGrid.Find("FR_Unit/FR_UnitPerfab_Free/FR_Able/LB_Name/LB_NameShadow").GetComponent<UILabel>().text = Util.GetLanguageStr(freeGift.name_id);
		this._tGrid.Find("FR_Unit/FR_UnitPerfab_Free").localPosition = new Vector3(150f, 0f, 0f);
		if (hasFreeGift)
		{
			stripX += this.goodsOffset;
			goodsX += this.goodsOffset;
		}
		// Goods cards reuse existing children in sorted order, and new ones are cloned only when
		// short. Each card's name becomes its ShopGoodsList index, which OnClickGoods parses back.
		List<UI_ShopNewB.ShopGoodsSortInfo> sortCanBuyShopList = this.GetSortCanBuyShopList();
		for (int i = 0; i < sortCanBuyShopList.Count; i++)
		{
			Transform goodsCard = null;
			if (this._tGoodsParent.childCount > i)
			{
				goodsCard = this._tGoodsParent.GetChild(i);
			}
			else
			{
				goodsCard = UnityEngine.Object.Instantiate(this._tGoodsPrefab.gameObject).transform;
				goodsCard.SetParent(this._tGoodsParent);
				goodsCard.localScale = Vector3.one;
				goodsCard.gameObject.SetActive(true);
			}
			if (this._tGoodsParent.childCount > i)
			{
				goodsCard = this._tGoodsParent.GetChild(i);
			}
			else
			{
				goodsCard = UnityEngine.Object.Instantiate(this._tGoodsPrefab.gameObject).transform;
				goodsCard.SetParent(this._tGoodsParent);
				goodsCard.localScale = Vector3.one;
				goodsCard.gameObject.SetActive(true);
			}
			// Checks unlock by the sorted slot's index; VIP slots 6 and 7 are always open. Every
			// entry in the list was added as unlocked, so this is true for each one.
			bool isUnlocked = sortCanBuyShopList[i].index >= 6 || TableShopUnlock.Instance.GetData(sortCanBuyShopList[i].index + 1).unluck_level <= PlayerData.Instance.Level;
			goodsCard.Find("FR_Locked").gameObject.SetActive(!isUnlocked);
			goodsCard.Find("FR_Open").gameObject.SetActive(isUnlocked);
			if (isUnlocked)
			{
				DataShopRandom goodsData = TableShopRandom.Instance.GetData(sortCanBuyShopList[i].id);
				Util.SetItemIcon(goodsCard.Find("FR_Open/SP_Icon").GetComponent<UISprite>(), goodsData.item_pic);
				UILabel nameLabel = goodsCard.Find("FR_Open/LB_Name").GetComponent<UILabel>();
				string goodsName = Util.GetLanguageStr(goodsData.name_id);
				goodsCard.Find("FR_Open/LB_Name/LB_NameShadow").GetComponent<UILabel>().text = goodsName;
				nameLabel.text = goodsName;
				// rarity is 1-based, so rarity 1 uses the first quality sprite.
				goodsCard.Find("FR_Open/SP_Quality").GetComponent<UISprite>().spriteName = GameDefines.QualitySpriteNameArr[goodsData.rarity - 1];
				// The buy button shows only if the item was not bought today. Otherwise the
				// finished label shows.
				goodsCard.Find("FR_Open/BT_Buy").gameObject.SetActive(sortCanBuyShopList[i].BuyTimesToday == 0);
				goodsCard.Find("FR_Open/LB_Finish").gameObject.SetActive(sortCanBuyShopList[i].BuyTimesToday > 0);
				goodsCard.Find("FR_Open/BT_Buy/SP_PriceIcon").GetComponent<UISprite>().spriteName = goodsData.priceType.ToString();
				// Every child of the price icon gets the same priceType sprite as the icon itself.
				for (int j = 0; j < goodsCard.Find("FR_Open/BT_Buy/SP_PriceIcon").childCount; j++)
				{
					goodsCard.Find("FR_Open/BT_Buy/SP_PriceIcon").GetChild(j).GetComponent<UISprite>().spriteName = goodsData.priceType.ToString();
				}
				int spareCount = 0;
				int awardMulti = 1;
				int quality = 1;
				int upgradeCost = 1;
				// Type 2 reads from the animal tables and any other type from the board tables.
				// spareCount is the level-1 total minus the owned count, and upgradeCost is the
				// second entry of the level-up cost for the owned max level, which is at least 1.
				if (goodsData.type == 2)
				{
					quality = TableAnimals.Instance.GetData(goodsData.include[0]).quality;
					spareCount = PlayerData.Instance.GetSumCountsLevel1(goodsData.include[0], true);
					spareCount -= PlayerData.Instance.GetObjOwnCountsInformation(goodsData.include[0], true);
					int reqlevel = 1;
					if (PlayerData.Instance._newActorDic.ContainsKey(goodsData.include[0]))
					{
						reqlevel = Mathf.Max(1, PlayerData.Instance._newActorDic[goodsData.include[0]].maxLevel);
					}
					int[] levelUpUnitCost = TableUnitLevel.Instance.GetLevelUpUnitCost(reqlevel, goodsData.rarity);
					upgradeCost = levelUpUnitCost[1];
				}
				else
				{
					quality = TableBoards.Instance.GetData(goodsData.include[0]).quality;
					spareCount = PlayerData.Instance.GetSumCountsLevel1(goodsData.include[0], false);
					spareCount -= PlayerData.Instance.GetObjOwnCountsInformation(goodsData.include[0], false);
					int reqlevel = 1;
					if (PlayerData.Instance._newBoardDic.ContainsKey(goodsData.include[0]))
					{
						reqlevel = Mathf.Max(1, PlayerData.Instance._newBoardDic[goodsData.include[0]].maxLevel);
					}
					int[] levelUpUnitCost = TableUnitLevel.Instance.GetLevelUpUnitCost(reqlevel, goodsData.rarity);
					upgradeCost = levelUpUnitCost[1];
				}
				// Quality 1, 2 and 3 select the R, SR and SSR multipliers from the group config.
				// Any other quality keeps the multiplier at 1.
				switch (quality)
				{
				case 1:
					awardMulti = groupConfig.R_award_multi;
					break;
				case 2:
					awardMulti = groupConfig.SR_award_multi;
					break;
				case 3:
					awardMulti = groupConfig.SSR_award_multi;
					break;
				}
				// Shown amount is include[1] × multiplier. For example, 5 with an SR multiplier of
				// 2 shows "x10".
				goodsCard.Find("FR_Open/LB_Num").GetComponent<UILabel>().text = string.Format("x{0}", goodsData.include[1] * awardMulti);
				Transform valueFrame = goodsCard.Find("FR_Open/FR_Value");
				// The Max frame shows once the spare count covers the upgrade cost. Otherwise a
				// partial fill bar shows.
				valueFrame.Find("FR_Max").gameObject.SetActive(spareCount >= upgradeCost);
				valueFrame.Find("FR_unMax").gameObject.SetActive(spareCount < upgradeCost);
				// upgradeCost comes from the level-up cost table; a zero cost would give a fill of
				// infinity or NaN.
				valueFrame.Find("FR_unMax/SP_Value").GetComponent<UISprite>().fillAmount = (float)spareCount / (float)upgradeCost;
				valueFrame.Find("FR_unMax/LB_Num").GetComponent<UILabel>().text = spareCount + "/" + upgradeCost;
				valueFrame.Find("FR_Max/LB_Num").GetComponent<UILabel>().text = spareCount + "/" + upgradeCost;
				goodsCard.Find("FR_Open/BT_Buy/LB_Price").GetComponent<UILabel>().text = this.GetGoodsPrice(goodsData, groupConfig).ToString();
				goodsCard.name = sortCanBuyShopList[i].index.ToString();
				goodsCard.transform.localPosition = new Vector3((float)goodsX, 0f, 0f);
				stripX += this.goodsOffset;
				goodsX += this.goodsOffset;
				UIEventListener.Get(goodsCard.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickGoods);
			}
		}
		// Fills the remaining level-locked slots up to 6 with locked cards, continuing the child
		// index after the sorted cards. Example: with 4 unlocked and no VIP slots, slot 5 uses
		// child 4 and slot 6 uses child 5, each labelled with its TableShopUnlock level.
		int levelUnlockGoodsCounts = this.GetLevelUnlockGoodsCounts();
		for (int k = levelUnlockGoodsCounts + 1; k <= 6; k++)
		{
			Transform lockedCard = null;
			if (this._tGoodsParent.childCount > sortCanBuyShopList.Count + (k - levelUnlockGoodsCounts) - 1)
			{
				lockedCard = this._tGoodsParent.GetChild(sortCanBuyShopList.Count + (k - levelUnlockGoodsCounts) - 1);
			}
			else
			{
				lockedCard = UnityEngine.Object.Instantiate(this._tGoodsPrefab.gameObject).transform;
				lockedCard.SetParent(this._tGoodsParent);
				lockedCard.localScale = Vector3.one;
				lockedCard.gameObject.SetActive(true);
			}
			lockedCard.Find("FR_Locked").gameObject.SetActive(true);
			lockedCard.Find("FR_Open").gameObject.SetActive(false);
			lockedCard.Find("FR_Locked/BT_Buy/LB_Price").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(20495), TableShopUnlock.Instance.GetData(k).unluck_level);
			lockedCard.transform.localPosition = new Vector3((float)goodsX, 0f, 0f);
			stripX += this.goodsOffset;
			goodsX += this.goodsOffset;
		}
		// Anchors "Others" at the last goods child's world position, then shifts it one card right
		// and 35 pixels down.
		this._tGrid.Find("Others").transform.position = this._tGoodsParent.GetChild(this._tGoodsParent.childCount - 1).transform.position;
		this._tGrid.Find("Others").transform.localPosition += new Vector3((float)this.goodsOffset, -35f, 0f);
		// The chest's position in chestIdOrderArr is its price index, with 8 added for chest VIP.
		// For example, the third chest for a VIP reads priceArr_ABB[10].
		for (int chestIndex = 0; chestIndex < this.chestIdOrderArr.Length; chestIndex++)
		{
			Transform chestCard = this._tGrid.Find(string.Format("FR_Chests/FR_ChestPerfab_{0}", chestIndex + 1));
			int chestID = this.chestIdOrderArr[chestIndex];
			int priceIndex = new List<int>(this.chestIdOrderArr).IndexOf(chestID);
			priceIndex = (PlayerData.Instance.IsChestVip() ? (priceIndex + 8) : priceIndex);
			int chestPrice = TableChampionConfig.Instance.GetData(PlayerData.Instance.Group).priceArr_ABB[priceIndex];
			chestCard.Find("BT_Buy/LB_Price").GetComponent<UILabel>().text = chestPrice.ToString();
			chestCard.Find("FR_Rank/SP_GroupIcon").GetComponent<UISprite>().spriteName = groupConfig.grade_cup_icon;
			chestCard.Find("FR_Rank/LB_GroupName").GetComponent<UILabel>().text = Util.GetLanguageStr(groupConfig.grade_name_id);
		}
		// Lays out the seven level packs. The award slots are positioned by count, and the pack's
		// frames follow its state: 0 locked, 1 purchasable (discount or normal), 2 finished.
		for (int packIndex = 0; packIndex < 7; packIndex++)
		{
			Transform levelPack = this._tGrid.Find(string.Format("Others/FR_LevelPackPerfab_{0}", packIndex + 1));
			DataLevelEvent levelEvent = TableLevelEvent.Instance.GetData(PlayerData.Instance.LevelEventList[packIndex].id);
			float[] threeSlotX = new float[]
			{
				-82f,
				0f,
				82f
			};
			float[] fourSlotX = new float[]
			{
				-126f,
				-42f,
				42f,
				126f
			};
			for (int awardIndex = 0; awardIndex < levelEvent.awardList.Count; awardIndex++)
			{
				Transform awardSlot = levelPack.Find("FR_Items").GetChild(awardIndex);
				DataItem awardItem = TableItem.Instance.GetData(levelEvent.awardList[awardIndex][0]);
				awardSlot.transform.GetComponent<FloatGoodsItem>().InitGoods(levelEvent.awardList[awardIndex][0]);
				Util.SetItemIcon(awardSlot.transform.Find("SP_Icon").GetComponent<UISprite>(), awardItem.icon_little);
				// An item colour of 1 gives a white frame. Higher values index QualityDefColor at
				// colour minus 1.
				awardSlot.transform.Find("SP_Frame").GetComponent<UISprite>().color = ((awardItem.itemColor == 1) ? new Color32(255, 255, 255, 255) : GameDefines.QualityDefColor[awardItem.itemColor - 1]);
				awardSlot.transform.Find("LB_Num").GetComponent<UILabel>().text = levelEvent.awardList[awardIndex][1].ToString();
				// Award items use the 3-slot layout when there are exactly three, otherwise the
				// 4-slot layout; a fifth award would overrun fourSlotX.
				awardSlot.localPosition = new Vector3((float)((levelEvent.awardList.Count == 3) ? threeSlotX[awardIndex] : fourSlotX[awardIndex]), 6f, 0f);
			}
			// The fourth award slot is visible only when a pack has more than three awards.
			levelPack.Find("FR_Items").GetChild(3).gameObject.SetActive(levelEvent.awardList.Count > 3);
			UILabel packNameLabel = levelPack.Find("LB_Name").GetComponent<UILabel>();
			string packName = string.Format(Util.GetLanguageStr(440090), levelEvent.level_request);
			levelPack.Find("LB_Name/LB_NameShadow").GetComponent<UILabel>().text = packName;
			packNameLabel.text = packName;
			levelPack.Find("FR_Discount").gameObject.SetActive(PlayerData.Instance.LevelEventList[packIndex].state == 1 && PlayerData.Instance.LevelEventList[packIndex].onsale_end_time > Util.GetCurrentDateTime().Ticks);
			levelPack.Find("FR_Finished").gameObject.SetActive(PlayerData.Instance.LevelEventList[packIndex].state == 2);
			levelPack.Find("FR_Locked").gameObject.SetActive(PlayerData.Instance.LevelEventList[packIndex].state == 0);
			levelPack.Find("FR_Normal").gameObject.SetActive(PlayerData.Instance.LevelEventList[packIndex].state == 1 && PlayerData.Instance.LevelEventList[packIndex].onsale_end_time <= Util.GetCurrentDateTime().Ticks);
			if (PlayerData.Instance.LevelEventList[packIndex].state == 0)
			{
				levelPack.Find("FR_Locked/LB_Rule").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440091), levelEvent.level_request);
			}
			else if (PlayerData.Instance.LevelEventList[packIndex].state == 1)
			{
				levelPack.Find("FR_Normal/LB_Price").GetComponent<UILabel>().text = SystemBasis<PurchaseManager>.Instance.getItemPrice(levelEvent.rmb_recharge_id);
				levelPack.Find("FR_Discount/LB_Price").GetComponent<UILabel>().text = SystemBasis<PurchaseManager>.Instance.getItemPrice(levelEvent.rmb_recharge_onsale_id);
				long secondsLeft = (PlayerData.Instance.LevelEventList[packIndex].onsale_end_time - Util.GetCurrentDateTime().Ticks) / GameDefines._tick_to_sec;
				levelPack.Find("FR_Discount/LB_Rule").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440092), Util.GetTime08((int)secondsLeft));
				// The handler is attached only to packs in state 1. It reads the pack position
				// from the last character of the card name and checks the state again at click
				// time. It buys the on-sale recharge id while the sale is still running and the
				// normal id after that.
				UIEventListener.Get(levelPack.gameObject).onClick = delegate(GameObject go)
				{
					int index = int.Parse(go.name[go.name.Length - 1].ToString()) - 1;
					if (PlayerData.Instance.LevelEventList[index].state == 1)
					{
						DataLevelEvent clickedEvent = TableLevelEvent.Instance.GetData(PlayerData.Instance.LevelEventList[index].id);
						int rechargeID = (PlayerData.Instance.LevelEventList[index].onsale_end_time <= Util.GetCurrentDateTime().Ticks) ? clickedEvent.rmb_recharge_id : clickedEvent.rmb_recharge_onsale_id;
						NetManager.Instance.BuyLevelPackage(rechargeID);
					}
				};
			}
		}
		// Hides the description label on diamond cards 7 to 12.
		for (int diamondIndex = 0; diamondIndex < 6; diamondIndex++)
		{
			Transform diamondCard = this._tGrid.Find(string.Format("Others/FR_DiamondPerfab_{0}", diamondIndex + 1 + 6));
			diamondCard.Find("LB_Des").gameObject.SetActive(false);
		}
		// Banana cards are built only once, on the first refresh; if FR_BananaPerfab_1 already
		// exists, this block is skipped. Each entry in the banana recharge list clones the
		// template one goodsOffset further right and gets a 1-based name suffix, which
		// OnClickBanana parses back.
		if (!this._tGrid.Find("Others/FR_BananaPerfab_1"))
		{
			List<DataRecharge> rMBToBananaList = TableRecharge.Instance.GetRMBToBananaList();
			Transform bananaTemplate = this._tGrid.Find("Others/FR_BananaPerfab");
			for (int bananaIndex = 0; bananaIndex < rMBToBananaList.Count; bananaIndex++)
			{
				Transform bananaCard = UnityEngine.Object.Instantiate(bananaTemplate.gameObject).transform;
				bananaCard.parent = bananaTemplate.parent;
				bananaCard.localScale = Vector3.one;
				bananaCard.localPosition = bananaTemplate.localPosition + new Vector3((float)(this.goodsOffset * bananaIndex), 0f, 0f);
				bananaCard.gameObject.name = string.Format("FR_BananaPerfab_{0}", bananaIndex + 1);
				bananaCard.Find("LB_Num").GetComponent<UILabel>().text = rMBToBananaList[bananaIndex].gain.ToString();
				bananaCard.Find("SP_Icon").GetComponent<UISprite>().spriteName = rMBToBananaList[bananaIndex].icon;
				bananaCard.Find("BT_Buy/LB_Price").GetComponent<UILabel>().text = rMBToBananaList[bananaIndex].cost.ToString();
				bananaCard.gameObject.SetActive(true);
				UIEventListener.Get(bananaCard.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickBanana);
				this.goodsTotalOffest = bananaCard.localPosition.x;
			}
			this.goodsTotalOffest += 538f;
		}
		Vector3 backToTopPosition = this.tBackToTop.transform.localPosition;
		// Places the back-to-top button at the banana section plus the aspect ratio × 720. For
		// example, a 16:9 screen adds 1280.
		backToTopPosition.x = this.BananaFlag.transform.parent.localPosition.x + (float)Screen.width / (float)Screen.height * 720f;
		this.tBackToTop.transform.localPosition = backToTopPosition;
		// Goods refresh at 12:00, 18:00, 21:00 and midnight. Example: at 19:30 hourOfDay is 19,
		// the next refresh is 21:00, and 5400 seconds remain.
		DateTime today = new DateTime(Util.GetCurrentDateTime().Year, Util.GetCurrentDateTime().Month, Util.GetCurrentDateTime().Day);
		DateTime nextRefresh = today.AddHours(12.0);
		int hourOfDay = (int)(Util.GetCurrentDateTime() - today).TotalHours;
		if (hourOfDay >= 0 && hourOfDay < 12)
		{
			nextRefresh = today.AddHours(12.0);
		}
		else if (hourOfDay >= 12 && hourOfDay < 18)
		{
			nextRefresh = today.AddHours(18.0);
		}
		else if (hourOfDay >= 18 && hourOfDay < 21)
		{
			nextRefresh = today.AddHours(21.0);
		}
		else
		{
			nextRefresh = today.AddHours(24.0);
		}
		long secondsToRefresh = (nextRefresh.Ticks - Util.GetCurrentDateTime().Ticks) / GameDefines._tick_to_sec;
		// The label is written with the previous timer value before the new one is stored. Update
		// writes the fresh value on the next frame.
		this._tGrid.Find("FR_Unit/FR_Flag_Item/LB_Time").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(20538), Util.GetTime05((int)this.refreshTimer));
		this.refreshTimer = (float)secondsToRefresh;
		Transform friendChest = this._tGrid.Find("FR_Chests/FR_ChestFriend");
		int inviteProgress = 0;
		int inviteThreshold = 0;
		int openChestCount = 0;
		// Fills progress, threshold and open count by reference. A negative threshold hides the
		// friend chest.
		TableFriendsInvateChest.Instance.RefCurrentValueAndThreshold(PlayerData.Instance.InvateOthersCounts, ref inviteProgress, ref inviteThreshold, ref openChestCount);
		if (inviteThreshold < 0)
		{
			friendChest.gameObject.SetActive(false);
		}
		else
		{
			friendChest.gameObject.SetActive(true);
			friendChest.Find("FR_Value/LB_Num").GetComponent<UILabel>().text = inviteProgress + "/" + inviteThreshold;
			float fillRatio = (float)inviteProgress / (float)inviteThreshold;
			// Bar width is 170 × progress / threshold. For example, 3/5 gives 102.
			friendChest.Find("FR_Value/FR_Bar/SP_Value").GetComponent<UISprite>().width = (int)(170f * fillRatio);
			Transform infoButton = friendChest.Find("BT_Info");
			UIEventListener.Get(infoButton.gameObject).onClick = delegate(GameObject g)
			{
				SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().OpenChestDetailInvateFriends(true, 2);
			};
			UIEventListener.Get(friendChest.gameObject).onClick = delegate(GameObject g)
			{
				SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().OpenChestDetailInvateFriends(true, 2);
			};
			Transform shareButton = friendChest.Find("BT_Share");
			// With BAN_GIF_SHARE set, the friend chest is hidden again after being shown, and the
			// share button gets no handler.
			if (GameDefines.BAN_GIF_SHARE)
			{
				friendChest.gameObject.SetActive(false);
			}
			else
			{
				UIEventListener.Get(shareButton.gameObject).onClick = delegate(GameObject g)
				{
					GameRoot.Root.GetComponent<ThirdPlatformSDKManager>().OpenShareByMegacool(2);
				};
			}
		}
	}

	/// <summary>
	/// Among level events in state 1 whose sale is still running, keeps the one with the latest
	/// onsale_end_time, with ties going to later entries. It returns id - 1 as the list position
	/// and compares against LevelEventList at that position. It returns -1 when no sale is running.
	/// </summary>
	private int GetNearestLevelGiftIndex()
	{
		int nearestIndex = -1;
		foreach (PlayerData.LevelEvent levelEvent in PlayerData.Instance.LevelEventList)
		{
			if (levelEvent.state == 1)
			{
				if (levelEvent.onsale_end_time > Util.GetCurrentDateTime().Ticks)
				{
					if (nearestIndex == -1 || levelEvent.onsale_end_time >= PlayerData.Instance.LevelEventList[nearestIndex].onsale_end_time)
					{
						nearestIndex = levelEvent.id - 1;
					}
				}
			}
		}
		return nearestIndex;
	}

	/// <summary>
	/// Counts how many of the six level-gated slots the player's level unlocks. The VIP slots 6 and
	/// 7 are not counted.
	/// </summary>
	private int GetLevelUnlockGoodsCounts()
	{
		int unlockedCount = 0;
		for (int i = 0; i < 6; i++)
		{
			if (TableShopUnlock.Instance.GetData(i + 1).unluck_level <= PlayerData.Instance.Level)
			{
				unlockedCount++;
			}
		}
		return unlockedCount;
	}

	/// <summary>
	/// Price = ceil(base × VIP factor × quality multiplier), where the factor is 0.8 for chest VIP
	/// and the multiplier comes from the group config. Example: base 100 for a VIP with an SR
	/// multiplier of 2 gives ceil(160) = 160. A non-VIP with an R multiplier of 1 pays 100.
	/// </summary>
	private int GetGoodsPrice(DataShopRandom data, DataChampionConfig groupData)
	{
		float priceFactor = 1f;
		if (PlayerData.Instance.IsChestVip())
		{
			priceFactor = 0.8f;
		}
		int quality = 1;
		if (data.type == 2)
		{
			quality = TableAnimals.Instance.GetData(data.include[0]).quality;
		}
		else
		{
			quality = TableBoards.Instance.GetData(data.include[0]).quality;
		}
		switch (quality)
		{
		case 1:
			priceFactor *= (float)groupData.R_award_multi;
			break;
		case 2:
			priceFactor *= (float)groupData.SR_award_multi;
			break;
		case 3:
			priceFactor *= (float)groupData.SSR_award_multi;
			break;
		}
		return (int)Mathf.Ceil((float)data.price * priceFactor);
	}

	/// <summary>
	/// Opens the details popup and fills it according to _curType. Each branch sets which icon
	/// frame, buy frame, receive frame and bottom bar are visible.
	/// </summary>
	private void RefreshDisplay(GameObject go)
	{
		this._tDetails.gameObject.SetActive(true);
		bool isNewbeeDone = PlayerData.Instance.isNewbeeFinished(100000) && PlayerData.Instance.isNewbeeFinished(200000) && PlayerData.Instance.isNewbeeFinished(300000) && PlayerData.Instance.isNewbeeFinished(400000);
		this._tDetails.Find("BT_BattleVip").gameObject.SetActive(isNewbeeDone && this._curType != UI_ShopNewB.curSelectType.Banana && !PlayerData.Instance.IsChestVip() && this._curType != UI_ShopNewB.curSelectType.Gift);
		this.lastClicked = go;
		if (this._curType == UI_ShopNewB.curSelectType.Chest)
		{
			// Chest id comes from the selected 1-based position.
			int chestID = this.chestIdOrderArr[this.selecteID - 1];
			if (this.tCurrentComeinObj != null)
			{
				UnityEngine.Object.Destroy(this.tCurrentComeinObj.gameObject);
			}
			// The popup's chest icon copies the sprite of the clicked card's SP_Icon.
			this._tRightIcon_Chest.Find("SP_IconChest").GetComponent<UISprite>().spriteName = go.transform.Find("SP_Icon").GetComponent<UISprite>().spriteName;
			this._tRightIcon_Gift.gameObject.SetActive(false);
			this._tRightIcon_Chest.gameObject.SetActive(true);
			this._tDetails.Find("SP_Icon").gameObject.SetActive(false);
			this._tRightIcon_Chest.GetComponent<Animator>().SetTrigger("play");
			DataUnitChest chestData = TableUnitChest.Instance.GetData(chestID);
			DataChampionConfig groupConfig = TableChampionConfig.Instance.GetData(PlayerData.Instance.Group);
			this._tIntor.parent.gameObject.SetActive(true);
			this._tReceive.gameObject.SetActive(false);
			this._tBuyParent.gameObject.SetActive(false);
			this._tChestBuyParent.gameObject.SetActive(true);
			// Button 1 reads price index selecteID - 1, with 8 added for VIP. Button 2 adds
			// another 4. For example, the second chest for a VIP uses indices 9 and 13.
			int priceIndex = this.selecteID - 1;
			priceIndex = (PlayerData.Instance.IsChestVip() ? (priceIndex + 8) : priceIndex);
			this._tChestBuyParent.Find("BT_Buy_1/LB_Price").GetComponent<UILabel>().text = TableChampionConfig.Instance.GetData(PlayerData.Instance.Group).priceArr_ABB[priceIndex].ToString();
			// Chest 1002 shows a different currency sprite, matching the SeedEoungh check that
			// OnClickBuy uses for it.
			this._tChestBuyParent.Find("BT_Buy_1/SP_PriceIcon").GetComponent<UISprite>().spriteName = ((chestID == 1002) ? "70000" : "30000");
			priceIndex += 4;
			this._tChestBuyParent.Find("BT_Buy_2/LB_Price").GetComponent<UILabel>().text = TableChampionConfig.Instance.GetData(PlayerData.Instance.Group).priceArr_ABB[priceIndex].ToString();
			this._tChestBuyParent.Find("BT_Buy_2/SP_PriceIcon").GetComponent<UISprite>().spriteName = ((chestID == 1002) ? "70000" : "30000");
			this._tDetailBottom.gameObject.SetActive(true);
			this._tDetails.Find("FR_NumType").gameObject.SetActive(false);
			this._tDetails.Find("FR_Bg/LB_Name").GetComponent<UILabel>().text = Util.GetLanguageStr(chestData.name_id);
			this._tDetails.Find("FR_Bg/LB_Name/LB_NameShadow").GetComponent<UILabel>().text = Util.GetLanguageStr(chestData.name_id);
			// Expected units are computed for actors and boards separately. Each is (R share × R
			// rate + SR rate × SR actor/board rate + SSR rate × SSR actor/board rate) × times ×
			// multi, and the sum is truncated. The R share is 1 - SR - SSR; for example, SR 0.2
			// and SSR 0.05 leave 0.75.
			int unitCount = (int)(((1f - chestData.SR_Rate_ABB - chestData.SSR_Rate_ABB) * groupConfig.R_rate_actor_ABB + chestData.SR_Rate_ABB * groupConfig.SR_rate_actor_ABB + chestData.SSR_Rate_ABB * groupConfig.SSR_rate_actor_ABB) * chestData.times_ABB * chestData.multi_ABB + ((1f - chestData.SR_Rate_ABB - chestData.SSR_Rate_ABB) * groupConfig.R_rate_board_ABB + chestData.SR_Rate_ABB * groupConfig.SR_rate_board_ABB + chestData.SSR_Rate_ABB * groupConfig.SSR_rate_board_ABB) * chestData.times_ABB * chestData.multi_ABB);
			// These four chest ids have their unit count divided by the group's DivideRate.
			if (chestID == 1003 || chestID == 1004 || chestID == 1005 || chestID == 1006)
			{
				unitCount = (int)((float)unitCount / groupConfig.DivideRate);
			}
			// Banana award is the ceiling of the average of the min and max multipliers times the
			// base award. For example, 1 and 2 with base 100 give 150.
			int bananaAward = (int)Mathf.Ceil((groupConfig.min_banana_award_multi + groupConfig.max_banana_award_multi) / 2f * (float)chestData.banana_base_award_ABB);
			this._tIntor.GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(chestData.des_id), Util.GetLanguageStr(groupConfig.grade_name_simple_id), unitCount) + string.Format(Util.GetLanguageStr(20513), bananaAward);
		}
		else if (this._curType == UI_ShopNewB.curSelectType.Goods)
		{
			// A locked or already bought card hides every frame and closes the popup. This also
			// closes the popup after a purchase, when EventShopBuySucc redraws the same card.
			int buyTimesToday = PlayerData.Instance.ShopGoodsList[this.selecteID].BuyTimesToday;
			if (go.transform.Find("FR_Locked").gameObject.activeInHierarchy || buyTimesToday > 0)
			{
				this._tRightIcon_Gift.gameObject.SetActive(false);
				this._tRightIcon_Chest.gameObject.SetActive(false);
				this._tReceive.gameObject.SetActive(false);
				this._tBuyParent.gameObject.SetActive(false);
				this._tIntor.parent.gameObject.SetActive(false);
				this._tDetailBottom.gameObject.SetActive(false);
				this._tChestBuyParent.gameObject.SetActive(false);
				if (this.tCurrentComeinObj != null)
				{
					this.tCurrentComeinObj.gameObject.SetActive(false);
				}
				this._tDetails.gameObject.SetActive(false);
			}
			else
			{
				DataShopRandom goodsData = TableShopRandom.Instance.GetData(PlayerData.Instance.ShopGoodsList[this.selecteID].id);
				// Slides in a preview of the item in the popup.
				this.SetComeIn(goodsData.include[0], (EShopItemType)goodsData.type);
				this._tRightIcon_Gift.gameObject.SetActive(false);
				this._tRightIcon_Chest.gameObject.SetActive(false);
				this._tDetails.Find("SP_Icon").gameObject.SetActive(false);
				this._tIntor.GetComponent<UILabel>().text = Util.GetLanguageStr(goodsData.intor);
				this._tIntor.parent.gameObject.SetActive(true);
				this._tReceive.gameObject.SetActive(false);
				this._tBuyParent.gameObject.SetActive(true);
				this._tChestBuyParent.gameObject.SetActive(false);
				DataChampionConfig groupConfig = TableChampionConfig.Instance.GetData(PlayerData.Instance.Group);
				int goodsPrice = this.GetGoodsPrice(goodsData, groupConfig);
				this._tBuyParent.Find("LB_Price").GetComponent<UILabel>().text = goodsPrice.ToString();
				this._tBuyParent.Find("SP_PriceIcon").GetComponent<UISprite>().spriteName = goodsData.priceType.ToString();
				UILabel nameLabel = this._tDetails.Find("FR_Bg/LB_Name").GetComponent<UILabel>();
				string goodsName = Util.GetLanguageStr(goodsData.name_id);
				this._tDetails.Find("FR_Bg/LB_Name/LB_NameShadow").GetComponent<UILabel>().text = goodsName;
				nameLabel.text = goodsName;
				int quality = 1;
				float awardMulti = 1f;
				if (goodsData.type == 2)
				{
					quality = TableAnimals.Instance.GetData(goodsData.include[0]).quality;
				}
				else
				{
					quality = TableBoards.Instance.GetData(goodsData.include[0]).quality;
				}
				switch (quality)
				{
				case 1:
					awardMulti = (float)groupConfig.R_award_multi;
					break;
				case 2:
					awardMulti = (float)groupConfig.SR_award_multi;
					break;
				case 3:
					awardMulti = (float)groupConfig.SSR_award_multi;
					break;
				}
				this._tDetails.Find("FR_NumType").gameObject.SetActive(true);
				// Amount is include[1] × multiplier, formatted as a float.
				this._tDetails.Find("FR_NumType/LB_ItemNum").GetComponent<UILabel>().text = string.Format("x{0}", goodsData.include[1] * awardMulti);
				this._tDetailBottom.gameObject.SetActive(true);
			}
		}
		else if (this._curType == UI_ShopNewB.curSelectType.Gift)
		{
			// The free gift path removes any preview immediately instead of sliding it out.
			if (this.tCurrentComeinObj != null)
			{
				UnityEngine.Object.Destroy(this.tCurrentComeinObj.gameObject);
			}
			DataItem giftItem = TableItem.Instance.GetData(TableGift.Instance.GetData(PlayerData.Instance.GiftIDList[0]).item_id);
			Util.SetItemIcon(this._tRightIcon_Gift.Find("SP_Icon").GetComponent<UISprite>(), giftItem.icon);
			this._tRightIcon_Gift.gameObject.SetActive(true);
			this._tRightIcon_Chest.gameObject.SetActive(false);
			Animation giftAnimation = this._tRightIcon_Gift.GetComponent<Animation>();
			giftAnimation.Play("ChestAppear");
			this._tReceive.gameObject.SetActive(true);
			this._tDetails.Find("SP_Icon").gameObject.SetActive(false);
			this._tBuyParent.gameObject.SetActive(false);
			// Receive shows when CurrtenGiftID is positive and Finished shows when it is negative.
			// At 0 neither shows.
			this._tReceive.Find("Receive").gameObject.SetActive(PlayerData.Instance.CurrtenGiftID > 0);
			this._tReceive.Find("Finished").gameObject.SetActive(PlayerData.Instance.CurrtenGiftID < 0);
			this._tDetailBottom.gameObject.SetActive(false);
			this._tChestBuyParent.gameObject.SetActive(false);
			this._tDetails.Find("FR_NumType").gameObject.SetActive(true);
			this._tDetails.Find("FR_NumType/LB_ItemNum").GetComponent<UILabel>().text = "x" + TableGift.Instance.GetData(PlayerData.Instance.GiftIDList[0]).counts;
			UILabel nameLabel = this._tDetails.Find("FR_Bg/LB_Name").GetComponent<UILabel>();
			string giftName = Util.GetLanguageStr(giftItem.itemName_id);
			this._tDetails.Find("FR_Bg/LB_Name/LB_NameShadow").GetComponent<UILabel>().text = giftName;
			nameLabel.text = giftName;
			this._tIntor.GetComponent<UILabel>().text = Util.GetLanguageStr(giftItem.des_id);
		}
		else if (this._curType == UI_ShopNewB.curSelectType.Banana)
		{
			// Banana details come from the banana recharge list at selecteID - 1 and use item
			// 80001 for the name and description.
			if (this.tCurrentComeinObj != null)
			{
				UnityEngine.Object.Destroy(this.tCurrentComeinObj.gameObject);
			}
			this._tDetails.Find("SP_Icon").gameObject.SetActive(true);
			this._tRightIcon_Gift.gameObject.SetActive(false);
			this._tRightIcon_Chest.gameObject.SetActive(false);
			this._tReceive.gameObject.SetActive(false);
			this._tBuyParent.gameObject.SetActive(true);
			this._tReceive.gameObject.SetActive(false);
			this._tDetailBottom.gameObject.SetActive(false);
			this._tChestBuyParent.gameObject.SetActive(false);
			UILabel nameLabel = this._tDetails.Find("FR_Bg/LB_Name").GetComponent<UILabel>();
			string bananaName = Util.GetLanguageStr(TableItem.Instance.GetData(80001).itemName_id);
			this._tDetails.Find("FR_Bg/LB_Name/LB_NameShadow").GetComponent<UILabel>().text = bananaName;
			nameLabel.text = bananaName;
			this._tIntor.GetComponent<UILabel>().text = Util.GetLanguageStr(TableItem.Instance.GetData(80001).des_id);
			List<DataRecharge> rMBToBananaList = TableRecharge.Instance.GetRMBToBananaList();
			DataRecharge dataRecharge = rMBToBananaList[this.selecteID - 1];
			this._tBuyParent.Find("LB_Price").GetComponent<UILabel>().text = dataRecharge.cost.ToString();
			this._tBuyParent.Find("SP_PriceIcon").GetComponent<UISprite>().spriteName = "30000";
			this._tDetails.Find("FR_NumType").gameObject.SetActive(true);
			this._tDetails.Find("FR_NumType/LB_ItemNum").GetComponent<UILabel>().text = string.Format("x{0}", dataRecharge.gain);
		}
	}

	/// <summary>
	/// Closes the popup, then scrolls to tab "3".
	/// </summary>
	private void SwitchToDiamond(EventParam param)
	{
		this.OnClickCloseDetails(null);
		this.OnClickTag(this.tButtom.Find("3").gameObject);
	}

	/// <summary>
	/// Closes the popup, then scrolls to tab "4".
	/// </summary>
	private void SwitchToMoney(EventParam param)
	{
		this.OnClickCloseDetails(null);
		this.OnClickTag(this.tButtom.Find("4").gameObject);
	}

	/// <summary>
	/// Rebuilds the strip first, then closes the popup for a claimed free gift. If the popup is
	/// still open, it is redrawn for lastClicked with fresh data.
	/// </summary>
	private void EventShopBuySucc(EventParam param)
	{
		this.RefreshUI();
		if (this._curType == UI_ShopNewB.curSelectType.Gift && PlayerData.Instance.CurrtenGiftID < 0)
		{
			this.OnClickCloseDetails(null);
		}
		if (this._tDetails.gameObject.activeInHierarchy)
		{
			this.RefreshDisplay(this.lastClicked);
		}
	}

	private void OnClickGetFreeAward(GameObject go)
	{
		this._curType = UI_ShopNewB.curSelectType.Gift;
		this.RefreshDisplay(go);
	}

	/// <summary>
	/// A failed TryParse still overwrites selecteID with 0. The popup opens only for a parsed index
	/// whose item has not been bought today.
	/// </summary>
	private void OnClickGoods(GameObject go)
	{
		if (int.TryParse(go.name, out this.selecteID) && PlayerData.Instance.ShopGoodsList[this.selecteID].BuyTimesToday == 0)
		{
			this._curType = UI_ShopNewB.curSelectType.Goods;
			this.RefreshDisplay(go);
		}
	}

	/// <summary>
	/// Once the saved tutorial flag is set, the chest opens the details popup. Before that, a
	/// single chest is bought directly without the popup.
	/// </summary>
	private void OnClickChest(GameObject go)
	{
		bool isNewbeeDone = PlayerPrefs.GetInt("NEWBEE_IS_DONE") == 1;
		if (isNewbeeDone)
		{
			this._curType = UI_ShopNewB.curSelectType.Chest;
			this.selecteID = int.Parse(go.name[go.name.Length - 1].ToString());
			SystemBasis<AudioManager>.Instance.play(AudioFile.Game_Win, Vector3.zero, 1f, false);
			this.RefreshDisplay(go);
		}
		else
		{
			this._curType = UI_ShopNewB.curSelectType.Chest;
			this.selecteID = int.Parse(go.name[go.name.Length - 1].ToString());
			this.OnClickBuy(null);
		}
	}

	/// <summary>
	/// CurrtenGiftID is set to -1 locally right after the claim request is sent.
	/// </summary>
	private void OnClickRecieve(GameObject go)
	{
		NetManager.Instance.GetGiftAward();
		PlayerData.Instance.CurrtenGiftID = -1;
	}

	/// <summary>
	/// Second chest button requests a count of 6. Its price index is selecteID - 1 + 4, with
	/// another 8 for chest VIP, matching what RefreshDisplay shows on BT_Buy_2. Chest 1002 is
	/// checked with SeedEoungh and every other chest with RMBDiamondEnough.
	/// </summary>
	private void OnClickBuy2(GameObject go)
	{
		int priceIndex = this.selecteID - 1;
		int chestID = this.chestIdOrderArr[this.selecteID - 1];
		priceIndex = this.selecteID - 1;
		SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.Shop_Chest_.ToString() + chestID + "liulian", null);
		priceIndex += 4;
		priceIndex = (PlayerData.Instance.IsChestVip() ? (priceIndex + 8) : priceIndex);
		int chestPrice = TableChampionConfig.Instance.GetData(PlayerData.Instance.Group).priceArr_ABB[priceIndex];
		if (chestID == 1002)
		{
			if (Util.SeedEoungh(chestPrice))
			{
				NetManager.Instance.RequestSuperUnitChest(chestID, 6);
				SystemBasis<AudioManager>.Instance.play(AudioFile.start, Vector3.zero, 1f, false);
			}
		}
		else if (Util.RMBDiamondEnough(chestPrice))
		{
			NetManager.Instance.RequestSuperUnitChest(chestID, 6);
			SystemBasis<AudioManager>.Instance.play(AudioFile.start, Vector3.zero, 1f, false);
		}
	}

	/// <summary>
	/// For chests, requests a count of 1 at the BT_Buy_1 price. For goods, priceType 30000 is
	/// checked with RMBDiamondEnough and 10000 with MoneyEnough, and any other priceType sends
	/// nothing. For bananas, the purchase goes through Util.BuyGO with the matching shop item.
	/// </summary>
	private void OnClickBuy(GameObject go)
	{
		if (this._curType == UI_ShopNewB.curSelectType.Chest)
		{
			int priceIndex = this.selecteID - 1;
			int chestID = this.chestIdOrderArr[this.selecteID - 1];
			priceIndex = this.selecteID - 1;
			SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.Shop_Chest_.ToString() + chestID + "danchou", null);
			priceIndex = (PlayerData.Instance.IsChestVip() ? (priceIndex + 8) : priceIndex);
			int chestPrice = TableChampionConfig.Instance.GetData(PlayerData.Instance.Group).priceArr_ABB[priceIndex];
			if (chestID == 1002)
			{
				if (Util.SeedEoungh(chestPrice))
				{
					NetManager.Instance.RequestSuperUnitChest(chestID, 1);
					SystemBasis<AudioManager>.Instance.play(AudioFile.start, Vector3.zero, 1f, false);
				}
			}
			else if (Util.RMBDiamondEnough(chestPrice))
			{
				NetManager.Instance.RequestSuperUnitChest(chestID, 1);
				SystemBasis<AudioManager>.Instance.play(AudioFile.start, Vector3.zero, 1f, false);
			}
		}
		else if (this._curType == UI_ShopNewB.curSelectType.Goods)
		{
			DataShopRandom goodsData = TableShopRandom.Instance.GetData(PlayerData.Instance.ShopGoodsList[this.selecteID].id);
			DataChampionConfig groupConfig = TableChampionConfig.Instance.GetData(PlayerData.Instance.Group);
			int goodsPrice = this.GetGoodsPrice(goodsData, groupConfig);
			if (goodsData.priceType == 30000)
			{
				if (Util.RMBDiamondEnough(goodsPrice))
				{
					SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.Shop_Buy_Wupin.ToString(), null);
					NetManager.Instance.NewBuyShopItem(this.selecteID);
					SystemBasis<AudioManager>.Instance.play(AudioFile.start, Vector3.zero, 1f, false);
				}
			}
			else if (goodsData.priceType == 10000 && Util.MoneyEnough(goodsPrice))
			{
				SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.Shop_Buy_Wupin.ToString(), null);
				NetManager.Instance.NewBuyShopItem(this.selecteID);
				SystemBasis<AudioManager>.Instance.play(AudioFile.start, Vector3.zero, 1f, false);
			}
		}
		else if (this._curType == UI_ShopNewB.curSelectType.Banana)
		{
			List<DataRecharge> rMBToBananaList = TableRecharge.Instance.GetRMBToBananaList();
			int itemID = (int)rMBToBananaList[this.selecteID - 1].id;
			DataShopItem shopItem = TableShopItems.Instance.GetData(itemID);
			Util.BuyGO(shopItem, null, 0, 0, 0);
		}
	}

	/// <summary>
	/// The tab name is parsed as a float for highlighting and also used as a switch key to pick its
	/// flag. The flag's offset divided by the span becomes targetAmount; for example, an offset of
	/// 610 over a span of 1220 gives 0.5. Starting curAmount from the scroll bar's value lets the
	/// tween begin where the view is. An unknown name gives 0.
	/// </summary>
	private void OnClickTag(GameObject go)
	{
		float state = float.Parse(go.name);
		this.ChangeTag(state);
		Transform packageFlag = this.PackageFlag;
		float flagSpan = this.BananaFlag.position.x - packageFlag.position.x;
		float flagOffset = 0f;
		string tagName = go.name;
		switch (tagName)
		{
		case "-1":
			flagOffset = 0f;
			break;
		case "0":
			flagOffset = this.SpecialFlag.transform.position.x - packageFlag.position.x;
			break;
		case "1":
			flagOffset = this.ChestFlag.transform.position.x - packageFlag.position.x;
			break;
		case "2":
			flagOffset = this.GoodsFlag.transform.position.x - packageFlag.position.x;
			break;
		case "2.5":
			flagOffset = this.LevelFlag.transform.position.x - packageFlag.position.x;
			break;
		case "3":
			flagOffset = this.DiamondFlag.transform.position.x - packageFlag.position.x;
			break;
		case "4":
			flagOffset = this.BananaFlag.transform.position.x - packageFlag.position.x;
			break;
		}
		this.targetAmount = flagOffset / flagSpan;
		this.curAmount = this._tGrid.parent.GetComponent<UIScrollBar>().value;
	}

	/// <summary>
	/// Example: FR_DiamondPerfab_7 splits to "7" and gives index 6 in the RMB-to-diamond list.
	/// </summary>
	private void OnClickRMBDiamond(GameObject go)
	{
		int diamondIndex = int.Parse(go.name.Split(new char[]
		{
			'_'
		})[2].ToString()) - 1;
		List<DataRecharge> rMBToDiamondList = TableRecharge.Instance.GetRMBToDiamondList();
		NetManager.Instance.BuyRMBItem((int)rMBToDiamondList[diamondIndex].id);
	}

	private void OnClickCloseDetails(GameObject go)
	{
		this._tDetails.gameObject.SetActive(false);
	}

	private void OnClickBanana(GameObject go)
	{
		this._curType = UI_ShopNewB.curSelectType.Banana;
		this.selecteID = int.Parse(go.name[go.name.Length - 1].ToString());
		this.RefreshDisplay(go);
	}

	private void OnClickDailyReward30(GameObject go)
	{
	}

	private void OnClickDailyReward68(GameObject go)
	{
	}

	/// <summary>
	/// Any current preview is moved to the leaving list rather than destroyed, so it slides away
	/// while the new one slides in. Only actor and board types build a preview. The new root is
	/// placed at _tComPos, and the preview becomes tCurrentComeinObj.
	/// </summary>
	private void SetComeIn(int itemID, EShopItemType type)
	{
		if (this.tCurrentComeinObj != null && !this._goOutDisList.Contains(this.tCurrentComeinObj))
		{
			this._goOutDisList.Add(this.tCurrentComeinObj);
		}
		GameObject preview = null;
		if (type == EShopItemType.actor)
		{
			preview = UnityEngine.Object.Instantiate<GameObject>(this._tDisAnimal.gameObject, this._tComPos.position, Quaternion.identity);
			DataAnimalFace faceData = TableAnimalFace.Instance.GetData(itemID);
			preview.SetActive(true);
			AnimalFaces animal = preview.GetComponentInChildren<AnimalFaces>();
			if (animal != null)
			{
				animal.InitAnimal(itemID, 10, 1f, animal.transform, faceData, GameDefines.AnimalArmAngleInShopDic[itemID]);
				// Animal 10015 gets its rope anchor lowered to -300 and its rope sprite height set
				// to 600.
				if (animal.animal_id == 10015)
				{
					(animal.transform.parent.parent.Find("SP_RopeHang").GetComponent<HingeJoint2D>() as AnchoredJoint2D).anchor = new Vector2(0f, -300f);
					animal.transform.parent.parent.Find("SP_RopeHang").GetComponent<UISprite>().height = 600;
				}
			}
			UISprite legSprite = preview.transform.Find("leg").GetComponent<UISprite>();
			// The leg sprite is set to native size first, then both dimensions are multiplied by
			// the scale stored in hang_leg_info[1,0].
			Util.SetAniamlFaceIcon(legSprite, faceData.hang_leg_info[0, 0]);
			legSprite.MakePixelPerfect();
			legSprite.width = (int)(Util.ParseFloat(faceData.hang_leg_info[1, 0]) * (float)legSprite.width);
			legSprite.height = (int)(Util.ParseFloat(faceData.hang_leg_info[1, 0]) * (float)legSprite.height);
		}
		else if (type == EShopItemType.board)
		{
			preview = UnityEngine.Object.Instantiate<GameObject>(this._tDisBoard.gameObject, this._tComPos.position, Quaternion.identity);
			DataBoards boardData = TableBoards.Instance.GetData(itemID);
			UISprite partSprite = preview.transform.Find("rope").GetComponent<UISprite>();
			Util.SetItemIcon(partSprite, boardData.ropeIcon);
			partSprite.MakePixelPerfect();
			partSprite = preview.transform.Find("body/SP_Board").GetComponent<UISprite>();
			Util.SetItemIcon(partSprite, boardData.icon);
			partSprite.MakePixelPerfect();
			partSprite.width = 180;
			partSprite = preview.transform.Find("body/SP_Knot").GetComponent<UISprite>();
			Util.SetItemIcon(partSprite, boardData.knotIcon);
			partSprite.MakePixelPerfect();
			// The rope is stretched vertically by 1.45 after the sprites are set to native size.
			preview.transform.Find("rope").localScale = new Vector3(1f, 1.45f, 1f);
		}
		preview.transform.parent = this._tDisAnimal.parent;
		float previewScale = 0.65f;
		if (type == EShopItemType.actor)
		{
			// Base scale is 1.5 × 0.65 = 0.975. Ids whose value mod 10000 is 15, such as 20015 →
			// 15 + 10000 = 10015, get a further 0.8, giving 0.78.
			preview.transform.localScale = ((itemID % 10000 + 10000 != 10015) ? (Vector3.one * 1.5f * previewScale) : (Vector3.one * 0.8f * 1.5f * previewScale));
		}
		else
		{
			preview.transform.localScale = Vector3.one * 1.5f * previewScale;
		}
		preview.transform.Find("root").position = this._tComPos.position;
		this.tCurrentComeinObj = preview.transform;
		preview.gameObject.SetActive(true);
	}

	/// <summary>
	/// slideSpeed covers the distance from _tComPos to _tDisPos in 0.2 seconds.
	/// </summary>
	private void UpdateDisplay()
	{
		float slideSpeed = (this._tDisPos.position - this._tComPos.position).x / 0.2f;
		if (this.tCurrentComeinObj != null)
		{
			if (this.tCurrentComeinObj.transform.Find("root").position.x < this._tDisPos.position.x)
			{
				this.tCurrentComeinObj.transform.Find("root").position += new Vector3(1f, 0f, 0f) * slideSpeed * Time.deltaTime;
				if (this.tCurrentComeinObj.transform.Find("root").position.x >= this._tDisPos.position.x)
				{
					// Snapping 0.001 past _tDisPos stops the arrival branch on later frames.
					this.tCurrentComeinObj.transform.Find("root").position = this._tDisPos.position + new Vector3(0.001f, 0f, 0f);
				}
			}
			// The light turns by the angle between straight down and the vector from the light
			// root to the body. The angle is negated when the body is left of the root.
			float lightAngle = Vector2.Angle(this.tCurrentComeinObj.Find("body").position - this._tLightRoot.position, Vector2.down);
			if (this.tCurrentComeinObj.Find("body").position.x < this._tLightRoot.position.x)
			{
				lightAngle = -lightAngle;
			}
			this._tLight.rotation = Quaternion.Euler(new Vector3(this._tLight.rotation.eulerAngles.x, this._tLight.rotation.eulerAngles.y, lightAngle));
		}
		else
		{
			this._tLight.rotation = Quaternion.identity;
		}
		// Only the front leaving preview is checked for removal each frame, so at most one is
		// destroyed per frame. The rest keep sliding at the same speed.
		if (this._goOutDisList.Count > 0)
		{
			Transform oldestLeaving = this._goOutDisList[0];
			if (oldestLeaving.Find("root").position.x >= this._tDisPos.position.x)
			{
				this._goOutDisList.RemoveAt(0);
				UnityEngine.Object.Destroy(oldestLeaving.gameObject);
			}
			foreach (Transform leaving in this._goOutDisList)
			{
				leaving.transform.Find("root").position += new Vector3(1f, 0f, 0f) * slideSpeed * Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Escape closes the innermost overlay first: unit information, then details, then the tips
	/// intro, then the refer-friends tip. Only when none of these is open does the panel itself
	/// handle escape.
	/// </summary>
	public override void OnEscapeClickedTopPanelCallBack()
	{
		UI_Tips tips = SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>();
		GameObject referFriendsTip = tips.transform.Find("AN_CENTER/FR_CommonReferfriends").gameObject;
		if (this._tUnitInformation.gameObject.activeInHierarchy)
		{
			this._tUnitInformation.gameObject.SetActive(false);
		}
		else if (this._tDetails.gameObject.activeInHierarchy)
		{
			this.OnClickCloseDetails(null);
		}
		else if (tips.tIntroParent.gameObject.activeInHierarchy)
		{
			tips.tIntroParent.gameObject.SetActive(false);
		}
		else if (referFriendsTip.activeInHierarchy)
		{
			referFriendsTip.SetActive(false);
		}
		else
		{
			base.OnEscapeClickedTopPanelCallBack();
		}
	}

	/// <summary>
	/// Opens the unit information panel for the selected goods item at level 1. Type 3 reads from
	/// the board tables and everything else from the animal tables. For a chest, it opens the group
	/// detail panel instead.
	/// </summary>
	private void OnClickDisplayDetail(GameObject go)
	{
		if (this._curType == UI_ShopNewB.curSelectType.Goods)
		{
			SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.Shop_Wupin_Shuoming.ToString(), null);
			DataShopRandom goodsData = TableShopRandom.Instance.GetData(PlayerData.Instance.ShopGoodsList[this.selecteID].id);
			int itemID = goodsData.include[0];
			int quality = 1;
			DataShopItem dataShopItem;
			if (goodsData.type == 3)
			{
				dataShopItem = TableShopItems.Instance.GetDataBuyTypeAndID(3, itemID);
				quality = TableBoards.Instance.GetData(itemID).quality;
			}
			else
			{
				dataShopItem = TableShopItems.Instance.GetDataBuyTypeAndID(2, itemID);
				quality = TableAnimals.Instance.GetData(itemID).quality;
			}
			this.curDetailData = dataShopItem;
			if (this._isInItemDetail)
			{
				this.RefreshDetails(dataShopItem, 1);
			}
			this._tUnitInformation.gameObject.SetActive(true);
			this._tUnitInformation.Find("LB_Name").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(20483), Util.GetLanguageStr(dataShopItem.name_id));
			// Falls back to language string 20060 when the item's description is empty.
			string description = (Util.GetLanguageStr(dataShopItem.des_id) != string.Empty) ? Util.GetLanguageStr(dataShopItem.des_id) : Util.GetLanguageStr(20060);
			this._tUnitInformation.Find("FR_Introduce/FR_Detail/LB_Des").GetComponent<UILabel>().text = description;
			this._tUnitInformation.Find("FR_Introduce/FR_Detail (1)/LB_Des").GetComponent<UILabel>().text = Util.GetObjPower(itemID, 1, goodsData.type == 2, false).ToString();
			this._tUnitInformation.Find("FR_Introduce/FR_Detail (1)/LB_Title").GetComponent<UILabel>().text = ((goodsData.type == 2) ? Util.GetLanguageStr(20486) : Util.GetLanguageStr(20487));
			Util.SetItemIcon(this._tUnitInformation.Find("SP_Item").GetComponent<UISprite>(), dataShopItem.icon[0]);
			this._tUnitInformation.Find("LB_Level").gameObject.SetActive(true);
			this._tUnitInformation.Find("LB_Level").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(20482), 1);
			this._tUnitInformation.Find("SP_UnitName_Bg").GetComponent<UISprite>().color = GameDefines.QualityDefColor[quality - 1];
			Transform bottomFrame = this._tUnitInformation.Find("FR_Bottom");
			bottomFrame.Find("FR_UpGrade_1").gameObject.SetActive(false);
			bottomFrame.Find("FR_UpGrade_0").gameObject.SetActive(false);
		}
		else if (this._curType == UI_ShopNewB.curSelectType.Chest)
		{
			SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_UIGroupDetail, null);
		}
	}

	/// <summary>
	/// Bar widths are 240 × display value × scale + 60, where scale = sqrt((level + quality bonus +
	/// 9) / 34). Example: level 1 with a bonus of 0 gives sqrt(10/34) ≈ 0.54, so a display value of
	/// 1 gives 190. Stat values are ceil(base × (1 + level value / 100)). The special section is
	/// hidden when the skill name reads "null".
	/// </summary>
	private void RefreshDetails(DataShopItem item, int level)
	{
		this.CloseItemDetails();
		if (item.type_id == 2)
		{
			Transform animalIntro = this._tUnitInformation.Find("FR_Intro_Animal");
			animalIntro.gameObject.SetActive(true);
			DataAnimals animalData = TableAnimals.Instance.GetData(item.item_id);
			DataWeapons weapon = TableWeapons.Instance.GetData(animalData.weapon_id);
			float objLevelValue = Util.GetObjLevelValue(item.item_id, level, true);
			int statValue = (int)Mathf.Ceil((float)weapon.base_atn_to_rope * (1f + objLevelValue * 0.01f));
			float barScale = Mathf.Pow(((float)level + (float)GameDefines.Quality_Level_Add_Arr[animalData.quality - 1] + 9f) / 34f, 0.5f);
			animalIntro.Find("FR_Rope_Damage/FR_Value/SP_Value").GetComponent<UISprite>().width = (int)(240f * weapon.display_atn_to_rope * barScale) + 60;
			animalIntro.Find("FR_Rope_Damage/LB_Value").GetComponent<UILabel>().text = statValue.ToString();
			animalIntro.Find("FR_Stick_Damage/FR_Value/SP_Value").GetComponent<UISprite>().width = (int)(240f * weapon.display_atn_to_board * barScale) + 60;
			statValue = (int)Mathf.Ceil((float)weapon.base_atn_to_board * (1f + objLevelValue * 0.01f));
			animalIntro.Find("FR_Stick_Damage/LB_Value").GetComponent<UILabel>().text = statValue.ToString();
			animalIntro.Find("FR_Animal_Damage/FR_Value/SP_Value").GetComponent<UISprite>().width = (int)(240f * weapon.display_atn_to_aniaml * barScale) + 60;
			statValue = (int)Mathf.Ceil((float)weapon.base_atn_to_animal * (1f + objLevelValue * 0.01f));
			animalIntro.Find("FR_Animal_Damage/LB_Value").GetComponent<UILabel>().text = statValue.ToString();
			// HP uses a base of 90. Items whose id mod 10000 is 17 always use their level-1 value.
			statValue = ((item.item_id % 10000 + 10000 == 10017) ? ((int)Mathf.Ceil(90f * (1f + Util.GetObjLevelValue(item.item_id, 1, true) * 0.01f))) : ((int)Mathf.Ceil(90f * (1f + objLevelValue * 0.01f))));
			animalIntro.Find("FR_Animal_HP/LB_Value").GetComponent<UILabel>().text = statValue.ToString();
			animalIntro.Find("FR_Animal_HP/FR_Value/SP_Value").GetComponent<UISprite>().width = (int)(120f * barScale) + 60;
			string skillName = Util.GetLanguageStr(item.details1_id);
			animalIntro.Find("FR_Special/LB_SkillName").GetComponent<UILabel>().text = skillName;
			animalIntro.Find("FR_Special/LB_SkillDes").GetComponent<UILabel>().text = TableShopItems.Instance.Getdetails2Str(item, 1);
			animalIntro.Find("FR_Special").gameObject.SetActive(skillName != "null");
			this._tUnitInformation.Find("FR_Introduce/Quliaty/Sprite").GetComponent<UISprite>().spriteName = GameDefines.QualitySpriteNameArr[animalData.quality - 1];
		}
		else if (item.type_id == 3)
		{
			Transform branchIntro = this._tUnitInformation.Find("FR_Intro_Branch");
			branchIntro.gameObject.SetActive(true);
			DataBoards boardData = TableBoards.Instance.GetData(item.item_id);
			float objLevelValue = Util.GetObjLevelValue(item.item_id, level, false);
			int hpValue = (int)Mathf.Ceil((float)boardData.rope_base_hp * (1f + objLevelValue * 0.01f));
			float barScale = Mathf.Pow(((float)level + (float)GameDefines.Quality_Level_Add_Arr[boardData.quality - 1] + 9f) / 34f, 0.5f);
			branchIntro.Find("FR_Rope_HP/FR_Value/SP_Value").GetComponent<UISprite>().width = (int)(240f * boardData.display_rope_hp * barScale) + 60;
			branchIntro.Find("FR_Rope_HP/LB_Value").GetComponent<UILabel>().text = hpValue.ToString();
			hpValue = (int)Mathf.Ceil((float)boardData.board_base_hp * (1f + objLevelValue * 0.01f));
			branchIntro.Find("FR_Stick_HP/FR_Value/SP_Value").GetComponent<UISprite>().width = (int)(240f * boardData.display_board_hp * barScale) + 60;
			branchIntro.Find("FR_Stick_HP/LB_Value").GetComponent<UILabel>().text = hpValue.ToString();
			string skillName = Util.GetLanguageStr(item.details1_id);
			branchIntro.Find("FR_Special/LB_SkillName").GetComponent<UILabel>().text = skillName;
			branchIntro.Find("FR_Special/LB_SkillDes").GetComponent<UILabel>().text = TableShopItems.Instance.Getdetails2Str(item, 1);
			branchIntro.Find("FR_Special").gameObject.SetActive(skillName != "null");
			this._tUnitInformation.Find("FR_Introduce/Quliaty/Sprite").GetComponent<UISprite>().spriteName = GameDefines.QualitySpriteNameArr[boardData.quality - 1];
		}
		this._tUnitInformation.Find("FR_Introduce").gameObject.SetActive(true);
		this._tUnitInformation.Find("FR_Bg/FR_Buttons/BT_Intro/FR_D").gameObject.SetActive(false);
		this._tUnitInformation.Find("FR_Bg/FR_Buttons/BT_Intro/FR_U").gameObject.SetActive(false);
		this._tUnitInformation.Find("FR_Bg/FR_Buttons/BT_Detail/FR_D").gameObject.SetActive(false);
		this._tUnitInformation.Find("FR_Bg/FR_Buttons/BT_Detail/FR_U").gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides both intro frames so that RefreshDetails can show exactly one.
	/// </summary>
	private void CloseItemDetails()
	{
		this._tUnitInformation.Find("FR_Introduce").gameObject.SetActive(true);
		this._tUnitInformation.Find("FR_Bg/FR_Buttons/BT_Intro/FR_D").gameObject.SetActive(false);
		this._tUnitInformation.Find("FR_Bg/FR_Buttons/BT_Intro/FR_U").gameObject.SetActive(false);
		this._tUnitInformation.Find("FR_Bg/FR_Buttons/BT_Detail/FR_D").gameObject.SetActive(false);
		this._tUnitInformation.Find("FR_Bg/FR_Buttons/BT_Detail/FR_U").gameObject.SetActive(false);
		this._tUnitInformation.Find("FR_Intro_Branch").gameObject.SetActive(false);
		this._tUnitInformation.Find("FR_Intro_Animal").gameObject.SetActive(false);
	}

	/// <summary>
	/// Progress toward the next VIP level counts TotalPurchaseRMB plus OnlineDays. Bar width is 60
	/// + 520 × progress / LevelUpRecharge; for example, 50 of 100 gives 320. With no next level,
	/// the bar is full at 580.
	/// </summary>
	private void RefreshMyVIP()
	{
		DataVIP currentVip = TableVIP.Instance.GetVIPData((int)PlayerData.Instance.PurchaseVipLevel);
		DataVIP nextVip = TableVIP.Instance.GetVIPData((int)PlayerData.Instance.PurchaseVipLevel + 1);
		if (nextVip != null)
		{
			this._tMyVip.Find("FR_Value/SP_Value").GetComponent<UISprite>().width = (int)(60f + 520f * (float)(PlayerData.Instance.TotalPurchaseRMB + PlayerData.Instance.OnlineDays) / (float)nextVip.LevelUpRecharge);
			this._tMyVip.Find("FR_Value/LB_Value").GetComponent<UILabel>().text = string.Format("{0}/{1}", PlayerData.Instance.TotalPurchaseRMB + PlayerData.Instance.OnlineDays, nextVip.LevelUpRecharge);
			this._tMyVip.Find("SP_VipIcon").GetComponent<UISprite>().spriteName = currentVip.iconLittle;
			this._tMyVip.Find("FR_Value/LB_Caculator").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(20415), nextVip.LevelUpRecharge - (PlayerData.Instance.TotalPurchaseRMB + PlayerData.Instance.OnlineDays));
		}
		else
		{
			this._tMyVip.Find("FR_Value/SP_Value").GetComponent<UISprite>().width = 580;
			this._tMyVip.Find("FR_Value/LB_Value").GetComponent<UILabel>().text = "10000/10000";
			this._tMyVip.Find("SP_VipIcon").GetComponent<UISprite>().spriteName = currentVip.iconLittle;
			this._tMyVip.Find("FR_Value/LB_Caculator").GetComponent<UILabel>().text = Util.GetLanguageStr(20540);
		}
		this._tMyVip.Find("SP_LevelBg/LB_VIPNext").GetComponent<UILabel>().text = "V" + currentVip.level;
	}

	private void OnClickCloseGoodsDetail(GameObject go)
	{
		this._tUnitInformation.gameObject.SetActive(false);
	}

	/// <summary>
	/// The bar fraction is capped at 1, giving a width of 178 × fraction + 60. For example, 30 of
	/// 100 exp into the level gives 113. The label clamps the exp shown between 0 and the level's
	/// span.
	/// </summary>
	private void RefreshLevel()
	{
		int levelExp = TableExp.Instance.GetData(PlayerData.Instance.Level).upgrade_exp;
		int nextLevelExp = TableExp.Instance.GetData(PlayerData.Instance.Level + 1).upgrade_exp;
		float progress = (float)(PlayerData.Instance.CurrentExp - levelExp) / (float)(nextLevelExp - levelExp);
		progress = Mathf.Min(1f, progress);
		float barWidth = 178f * progress + 60f;
		this._tEXP.Find("SP_EXPValue").GetComponent<UISprite>().width = (int)barWidth;
		this._tEXP.Find("LB_LV").GetComponent<UILabel>().text = PlayerData.Instance.Level.ToString();
		int shownExp = PlayerData.Instance.CurrentExp - levelExp;
		int expSpan = nextLevelExp - levelExp;
		if (shownExp > expSpan)
		{
			shownExp = expSpan;
		}
		if (shownExp < 0)
		{
			shownExp = 0;
		}
		this._tEXP.Find("LB_EXP").GetComponent<UILabel>().text = shownExp + " / " + expSpan;
	}

	/// <summary>
	/// Null is the default before any card is clicked, and none of the buy branches act on it.
	/// </summary>
	private enum curSelectType
	{
		Null,
		Gift,
		Goods,
		Chest,
		Banana
	}

	/// <summary>
	/// Snapshot of one daily goods slot used for sorting. index is the slot's position in
	/// ShopGoodsList.
	/// </summary>
	public class ShopGoodsSortInfo
	{
		public int id;

		public int BuyTimesToday;

		public int index;
	}
}
