/*
 * Shows one of two month cards, chosen by the MonthCardID passed on open (30 or 68), in one of
 * three states: claimable, active with a countdown to the next day, or for sale. OnPanelOpen
 * stores the id, subscribes to the award-state event and calls RefreshUI, which sets every frame's
 * visibility from PlayerData. The event handler reruns RefreshUI after a claim or purchase.
 * Ticking counts the per-card counters down and rewrites their countdown labels.
 */
using UnityEngine;

public class UI_MonthCard : UIBasicPanel
{
	public Transform _tFrcard;

	/// <summary>
	/// Only 30 or 68 show a card. Any other value leaves both card frames and both sale frames
	/// hidden.
	/// </summary>
	private int OpenMonthCardID;

	/// <summary>
	/// Countdown values set by RefreshUI from Util.GetTimeBeforeNestDay and decremented by Ticking.
	/// </summary>
	private int restcount_30;

	private int restcount_68;

	public UI_MonthCard()
	{
		_resID = EUIResID.UIID_MonthCard;
	}

	public override void Awake()
	{
		base.Awake();
		// Card 30 maps to award type 1 and product 20025. Card 68 maps to award type 2 and product
		// 20098.
		UIEventListener.Get(_tFrcard.Find("FR_CardPerfab_30/BT_Receive").gameObject).onClick = delegate
		{
			NetManager.Instance.RequestGetEveryDayMonthCardAward(1);
		};
		UIEventListener.Get(_tFrcard.Find("FR_CardPerfab_30tobuy/FR_Able/BT_Buy").gameObject).onClick = delegate
		{
			NetManager.Instance.BuyRMBItem(20025);
		};
		UIEventListener.Get(_tFrcard.Find("FR_CardPerfab_68/BT_Receive").gameObject).onClick = delegate
		{
			NetManager.Instance.RequestGetEveryDayMonthCardAward(2);
		};
		UIEventListener.Get(_tFrcard.Find("FR_CardPerfab_68tobuy/FR_Able/BT_Buy").gameObject).onClick = delegate
		{
			NetManager.Instance.BuyRMBItem(20098);
		};
		// Hides the card container, then pops this panel.
		UIEventListener.Get(_tFrcard.Find("SP_BgMask").gameObject).onClick = delegate
		{
			CloseAll();
			SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_MonthCard);
		};
	}

	public override void OnPanelOpen(UIPanelOpenParamter param)
	{
		base.OnPanelOpen(param);
		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_SecondTicking, Ticking, false);
		// param must be an OpenUIMonthCardParam, because OpenMonthCardID is read from it before
		// the first refresh.
		OpenUIMonthCardParam openUIMonthCardParam = param as OpenUIMonthCardParam;
		OpenMonthCardID = openUIMonthCardParam.MonthCardID;
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_GetCardAwardStateChanged, EventBuyMonthCardAfterBuy, false);
		RefreshUI();
	}

	public override void OnPanelClose()
	{
		base.OnPanelClose();
		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_GetCardAwardStateChanged, EventBuyMonthCardAfterBuy, false);
	}

	public void RefreshUI()
	{
		transform.gameObject.SetActive(value: true);
		// The owned-card frame shows if days remain or awards are still claimable. Inside it, the
		// receive button takes priority: the timer shows only while days remain and nothing is
		// claimable.
		_tFrcard.Find("FR_CardPerfab_30").gameObject.SetActive(OpenMonthCardID == 30 && (PlayerData.Instance.BaoxiangVIPRestDay() > 0 || PlayerData.Instance.RestCanGetMonthCardAwardCounts_30 > 0));
		// VipBuyTimes[0] picks the first-purchase item set when it is zero and the repeat set
		// otherwise.
		_tFrcard.Find("FR_CardPerfab_30tobuy/FR_Able/FR_Items").gameObject.SetActive(PlayerData.Instance.VipBuyTimes[0] == 0);
		_tFrcard.Find("FR_CardPerfab_30tobuy/FR_Able/FR_Items_Second").gameObject.SetActive(PlayerData.Instance.VipBuyTimes[0] > 0);
		_tFrcard.Find("FR_CardPerfab_30/BT_Receive").gameObject.SetActive(OpenMonthCardID == 30 && PlayerData.Instance.RestCanGetMonthCardAwardCounts_30 > 0);
		_tFrcard.Find("FR_CardPerfab_30/BT_Time").gameObject.SetActive(OpenMonthCardID == 30 && PlayerData.Instance.BaoxiangVIPRestDay() > 0 && !(PlayerData.Instance.RestCanGetMonthCardAwardCounts_30 > 0));
		// The assignment inside the call stores the fresh countdown for Ticking while also
		// formatting it.
		_tFrcard.Find("FR_CardPerfab_30/BT_Time/LB_Time").GetComponent<UILabel>().text = Util.GetTime09(restcount_30 = (int)Util.GetTimeBeforeNestDay());
		_tFrcard.Find("FR_CardPerfab_30/LB_TimeLeft").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440113), PlayerData.Instance.BaoxiangVIPRestDay());
		// The sale frame shows only when no days remain and nothing is claimable, so the three
		// states never overlap.
		_tFrcard.Find("FR_CardPerfab_30tobuy").gameObject.SetActive(OpenMonthCardID == 30 && PlayerData.Instance.BaoxiangVIPRestDay() <= 0 && !(PlayerData.Instance.RestCanGetMonthCardAwardCounts_30 > 0));
		_tFrcard.gameObject.SetActive(value: true);
		// Card 68 follows the same rules, using MaoxianVIPRestDay, the _68 claim count and
		// VipBuyTimes[1].
		_tFrcard.Find("FR_CardPerfab_68").gameObject.SetActive(OpenMonthCardID == 68 && (PlayerData.Instance.MaoxianVIPRestDay() > 0 || PlayerData.Instance.RestCanGetMonthCardAwardCounts_68 > 0));
		_tFrcard.Find("FR_CardPerfab_68tobuy/FR_Able/FR_Items").gameObject.SetActive(PlayerData.Instance.VipBuyTimes[1] == 0);
		_tFrcard.Find("FR_CardPerfab_68tobuy/FR_Able/FR_Items_Second").gameObject.SetActive(PlayerData.Instance.VipBuyTimes[1] > 0);
		_tFrcard.Find("FR_CardPerfab_68/BT_Receive").gameObject.SetActive(OpenMonthCardID == 68 && PlayerData.Instance.RestCanGetMonthCardAwardCounts_68 > 0);
		_tFrcard.Find("FR_CardPerfab_68/BT_Time").gameObject.SetActive(OpenMonthCardID == 68 && PlayerData.Instance.MaoxianVIPRestDay() > 0 && !(PlayerData.Instance.RestCanGetMonthCardAwardCounts_68 > 0));
		_tFrcard.Find("FR_CardPerfab_68/BT_Time/LB_Time").GetComponent<UILabel>().text = Util.GetTime09(restcount_68 = (int)Util.GetTimeBeforeNestDay());
		_tFrcard.Find("FR_CardPerfab_68/LB_TimeLeft").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440113), PlayerData.Instance.MaoxianVIPRestDay());
		_tFrcard.Find("FR_CardPerfab_68tobuy").gameObject.SetActive(OpenMonthCardID == 68 && PlayerData.Instance.MaoxianVIPRestDay() <= 0 && !(PlayerData.Instance.RestCanGetMonthCardAwardCounts_68 > 0));
	}

	private void Ticking(EventParam param)
	{
		// Each counter stops at 0. Its label is rewritten only while the count stays positive and
		// is left unchanged once the count reaches 0.
		if (restcount_30 > 0)
		{
			restcount_30--;
		}
		if (restcount_68 > 0)
		{
			restcount_68--;
		}
		if (restcount_30 > 0)
		{
			_tFrcard.Find("FR_CardPerfab_30/BT_Time/LB_Time").GetComponent<UILabel>().text = Util.GetTime09(restcount_30);
		}
		if (restcount_68 > 0)
		{
			_tFrcard.Find("FR_CardPerfab_68/BT_Time/LB_Time").GetComponent<UILabel>().text = Util.GetTime09(restcount_68);
		}
	}

	public void EventBuyMonthCardAfterBuy(EventParam param)
	{
		RefreshUI();
	}

	/// <summary>
	/// Hides only the card container. The panel stays until it is popped.
	/// </summary>
	public void CloseAll()
	{
		_tFrcard.gameObject.SetActive(value: false);
	}
}
