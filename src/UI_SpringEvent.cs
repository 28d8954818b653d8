/*
 * Drives the spring event panel: a start page, and a main page with 16 eggs that cost sprint money
 * to open, a three-chest progress bar keyed to the number of eggs opened, a code-entry dialog and
 * a video-ad reward button. Clicks send requests through NetManager. Server callbacks and Update
 * then run the egg-uncover animation, hand the reward to the shared RewardPanel and queue any
 * chest newly reached. The fields bCheckOpenChest, _curIndex, lockOpenCount, Anitimer and
 * bCheckCloseChest form a small state machine that Update polls each frame, mostly waiting for
 * RewardPanel to close before moving on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UI_SpringEvent : UIBasicPanel
{
	public Transform _tStart;
	public Transform _tMain;
	public Transform _tCodeInput;
	public Transform _tOpenChest;
	public Transform _tVideo;

	/// <summary>
	/// Sprint money seen before a code is redeemed; EventCheckOpenBuff compares against it to
	/// detect a gain.
	/// </summary>
	private int lastSprintMoney;

	public UI_SpringEvent()
	{
		_resID = EUIResID.UIID_SpringEvent;
	}

	public override void Awake()
	{
		base.Awake();

		// Wires the three progress chests. Clicks are ignored unless bCheckOpenChest is -2, the
		// idle value set in OnPanelOpen. Below the chest's required open count the chest's rewards
		// are displayed; at or above it the chest is claimed.
		for (int i = 0; i < 3; i++)
		{
			UIEventListener.Get(_tMain.Find(string.Format("FR_EggList/FR_Progress/BT_Chest_{0}", i + 1)).gameObject).onClick = delegate (GameObject go)
			{
				if (bCheckOpenChest != -2)
				{
					return;
				}
				// The index comes from the button name; e.g. BT_Chest_2 splits into BT, Chest and
				// 2, giving index 1.
				int index = int.Parse(go.name.Split('_')[2]) - 1;
				if (!PlayerData.Instance.EventSpring_AwardList.Contains(i))
				{
					if (PlayerData.Instance.EventSprint_OpenCount < GameDefines.SpringEventGetAwardRequestArr[index])
					{
						OpenDisplay(index);
					}
					else
					{
						if (!PlayerData.Instance.EventSpring_AwardList.Contains(index))
						{
							StartCoroutine(PlayGetSumAward(index));
						}
					}
				}
			};
		}
		UIEventListener.Get(_tMain.Find("FR_GiftDisplay/BT_OK").gameObject).onClick = delegate (GameObject go)
		{
			_tMain.Find("FR_GiftDisplay").gameObject.SetActive(false);
		};

		UIEventListener.Get(_tStart.Find("BT_Continue").gameObject).onClick = delegate (GameObject go)
		{
			_tStart.gameObject.SetActive(false);
			OpenMain();
		};
		UIEventListener.Get(_tMain.Find("FR_Bg/SP_Close").gameObject).onClick = delegate (GameObject g) {
			Close();
		};

		UIEventListener.Get(_tMain.Find("FR_Resource/BT_Code").gameObject).onClick = delegate (GameObject go) {
			_tCodeInput.gameObject.SetActive(true);
			// The day number counts from SpringEventActiveTime (year, month, day); e.g. a start on
			// the 1st and a current date of the 3rd gives 2 whole days plus 1, so day 3.
			DateTime date = new DateTime(GameDefines.SpringEventActiveTime[0], GameDefines.SpringEventActiveTime[1], GameDefines.SpringEventActiveTime[2]);
			_tCodeInput.Find("LB_Day").GetComponent<UILabel>().text = string.Format("{0} {1}", Util.GetLanguageStr(10112), (int)(Util.GetCurrentDateTime() - date).TotalDays + 1);

			// Tomorrow's midnight minus now gives the seconds left in today; Ticking keeps
			// refreshing this value afterwards.
			DateTime date2 = new DateTime(Util.GetCurrentDateTime().Year, Util.GetCurrentDateTime().Month, Util.GetCurrentDateTime().Day);
			date2 = date2.AddDays(1.0);
			_tCodeInput.Find("LB_Day/LB_Time").GetComponent<UILabel>().text = Util.GetTime10((int)(date2 - Util.GetCurrentDateTime()).TotalSeconds);
		};

		UIEventListener.Get(_tCodeInput.Find("BT_OK").gameObject).onClick = delegate (GameObject go) {
			string szCode = _tCodeInput.Find("LB_Input").GetComponent<UILabel>().text;
			lastSprintMoney = (int)PlayerData.Instance.SprintMoney;
			// Marks that the next OK-button event should look for a sprint-money gain caused by
			// this code.
			checkBuff = true;
			NetManager.Instance.RequestCDkey(szCode);
			_tCodeInput.gameObject.SetActive(false);
		};

		UIEventListener.Get(_tCodeInput.Find("BT_Cancel").gameObject).onClick = delegate (GameObject go) {
			_tCodeInput.gameObject.SetActive(false);
		};

		UIEventListener.Get(_tMain.Find("FR_EggList/FR_Finished/BT_Collect").gameObject).onClick = delegate (GameObject go)
		{
			NetManager.Instance.RequestSprintEvent_GetExtraAward(null);
		};

		UIEventListener.Get(_tVideo.gameObject).onClick = delegate (GameObject go)
		{
			// After the ad, the video award is requested, and the button stays visible only while
			// fewer than 2 ad rewards have been taken today.
			SystemBasis<AdManager>.Instance.ShowAd(6, () =>
			{
				NetManager.Instance.RequestSprintEvent_VideoAward(delegate (ActionResult c)
				{
					_tVideo.gameObject.SetActive(PlayerData.Instance.TodayAdsGetSprintMoneyCounts < 2);
				});
			});
		};
	}

	/// <summary>
	/// Lists a chest's rewards from SpringEventOpenTimesAwardArr[index], a ';'-separated list of
	/// 'itemId,count' entries. Grid children are reused by position and missing ones are cloned
	/// from the first child. Empty entries and any surplus children are hidden.
	/// </summary>
	private void OpenDisplay(int index)
	{
		_tOpenChest.gameObject.SetActive(false);
		_tMain.Find("FR_GiftDisplay").gameObject.SetActive(true);
		// The title shows the current open count against this chest's requirement.
		_tMain.Find("FR_GiftDisplay/LB_Title").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440700), PlayerData.Instance.EventSprint_OpenCount, GameDefines.SpringEventGetAwardRequestArr[index]);
		var grid = _tMain.Find("FR_GiftDisplay/offset");
		var temp = grid.GetChild(0);
		var itemArr = GameDefines.SpringEventOpenTimesAwardArr[index].Split(';');
		for (int i = 0; i < itemArr.Length; i++)
		{
			var szinfo = itemArr[i];
			if (string.IsNullOrEmpty(szinfo))
			{
				if (grid.childCount > i)
				{
					grid.GetChild(i).gameObject.SetActive(false);
				}
				continue;
			}
			Transform t = null;
			if (grid.childCount > i)
			{
				t = grid.GetChild(i);
			}
			else
			{
				t = UnityEngine.Object.Instantiate(temp.gameObject, grid).transform;
				t.localScale = Vector3.one;
			}
			t.gameObject.SetActive(true);
			int id = int.Parse(szinfo.Split(',')[0]);
			var dbItem = TableItem.Instance.GetData(id);
			Util.SetItemIcon(t.Find("SP_Icon").GetComponent<UISprite>(), dbItem.icon_little);
			t.Find("LB_Num").GetComponent<UILabel>().text = "x" + szinfo.Split(',')[1];
			// itemColor is 1-based, so quality 1 maps to QualityDefColor[0].
			t.Find("SP_Frame").GetComponent<UISprite>().color = GameDefines.QualityDefColor[dbItem.itemColor - 1];
			t.GetComponent<FloatGoodsItem>().InitGoods(id);
		}
		for (int i = itemArr.Length; i < grid.childCount; i++)
		{
			grid.GetChild(i).gameObject.SetActive(false);
		}
		// Lays the visible children out again after some were hidden or added.
		grid.GetComponent<UIGrid>().Reposition();
	}

	/// <summary>
	/// Resets the state before showing a page; -2 makes the chest and egg clicks active. A null
	/// param goes straight to the main page, and any other value shows the start page first.
	/// </summary>
	public override void OnPanelOpen(UIPanelOpenParamter param)
	{
		base.OnPanelOpen(param);
		lastSprintMoney = (int)PlayerData.Instance.SprintMoney;
		_tVideo.gameObject.SetActive(PlayerData.Instance.TodayAdsGetSprintMoneyCounts < 2);

		bCheckOpenChest = -2;
		_tStart.gameObject.SetActive(false);
		_tMain.gameObject.SetActive(false);
		if (param == null)
		{
			OpenMain();
		}
		else
		{
			OpenStart();
		}
		UpdateRestTime();
		// Added on every open and removed in OnPanelClose, so these registrations and the
		// unregistrations must stay paired.
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_SecondTicking, Ticking);
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_SpringEventDataChanged, RefreshMian);
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_GetUIOkButtonBeClicked, EventCheckOpenBuff);
	}

	public override void OnPanelClose()
	{
		base.OnPanelClose();
		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_SecondTicking, Ticking);
		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_SpringEventDataChanged, RefreshMian);
		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_GetUIOkButtonBeClicked, EventCheckOpenBuff);
	}

	bool checkBuff;

	/// <summary>
	/// Runs on each UI OK-button event. It opens the buff panel at most once per redeemed code,
	/// only when checkBuff is set and sprint money rose above lastSprintMoney, and then re-bases
	/// the comparison. The main page is refreshed either way while it is visible.
	/// </summary>
	private void EventCheckOpenBuff(EventParam p)
	{
		if (lastSprintMoney < (int)PlayerData.Instance.SprintMoney && checkBuff)
		{
			checkBuff = false;
			SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_Buff);
			lastSprintMoney = (int)PlayerData.Instance.SprintMoney;
		}
		if (_tMain.gameObject.activeInHierarchy)
		{
			RefreshMian(null);
		}
	}

	/// <summary>
	/// Runs every second and refreshes the rest time, the money count and the seconds-to-midnight
	/// countdown on the code dialog.
	/// </summary>
	private void Ticking(EventParam p)
	{
		UpdateRestTime();
		_tMain.Find("FR_Resource/LB_Num").GetComponent<UILabel>().text = PlayerData.Instance.SprintMoney.ToString();

		DateTime date = new DateTime(Util.GetCurrentDateTime().Year, Util.GetCurrentDateTime().Month, Util.GetCurrentDateTime().Day);
		date = date.AddDays(1.0);
		_tCodeInput.Find("LB_Day/LB_Time").GetComponent<UILabel>().text = Util.GetTime10((int)(date - Util.GetCurrentDateTime()).TotalSeconds);
	}

	private void RefreshMian(EventParam p)
	{
		OpenMain();
	}

	/// <summary>
	/// Rebuilds the whole main page from PlayerData; it is called on open, on data change and after
	/// each reveal. Once all 16 eggs are in EventSpring_OpenDic, the finished frame replaces the
	/// egg grid, but not while a reveal (_curIndex &gt;= 0) is still running.
	/// </summary>
	private void OpenMain()
	{
		_tMain.Find("FR_EggList/FR_Normal/LB_Des").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440701), GameDefines.SpringEventOpenCost);
		_tMain.Find("FR_EggList/FR_Normal").gameObject.SetActive(PlayerData.Instance.EventSpring_OpenDic.Count < 16 || _curIndex >= 0);
		_tMain.Find("FR_EggList/FR_Finished").gameObject.SetActive(PlayerData.Instance.EventSpring_OpenDic.Count >= 16 && _curIndex < 0);

		var gGrid = _tMain.Find("FR_EggList/FR_Normal/FR_Eggs");
		for (int i = 0; i < 16; i++)
		{
			var t = gGrid.GetChild(i);
			// Renames each egg to its index so the click handler can parse the index back.
			t.gameObject.name = i.ToString();
			// The cover stays on the egg being revealed even though the server has already marked
			// it open, so the animation in Update can wipe it away.
			t.Find("FR_Cover").gameObject.SetActive(!PlayerData.Instance.EventSpring_OpenDic.ContainsKey(i) || _curIndex == i);
			t.Find("FR_ShineAnimationEggs").gameObject.SetActive(!PlayerData.Instance.EventSpring_OpenDic.ContainsKey(i) && (int)PlayerData.Instance.SprintMoney >= GameDefines.SpringEventOpenCost);
			t.Find("FR_Cover/SP_Cover_All").gameObject.SetActive(!PlayerData.Instance.EventSpring_OpenDic.ContainsKey(i));
			// Covers turn black while money is below the open cost.
			t.Find("FR_Cover/SP_Cover_All").GetComponent<UISprite>().color = (int)PlayerData.Instance.SprintMoney >= GameDefines.SpringEventOpenCost ? new Color32(255, 255, 255, 255) : new Color32(0, 0, 0, 255);
			if (PlayerData.Instance.EventSpring_OpenDic.ContainsKey(i))
			{
				// OpenDic maps an egg slot to an index into SpringEventAwardPool, whose entries
				// are 'itemId,count'.
				var sz = GameDefines.SpringEventAwardPool[PlayerData.Instance.EventSpring_OpenDic[i]];
				Util.SetItemIcon(t.Find("SP_Icon").GetComponent<UISprite>(), TableItem.Instance.GetData(int.Parse(sz.Split(',')[0])).icon_little);
				t.Find("LB_Num").GetComponent<UILabel>().text = "x" + sz.Split(',')[1];
			}
			// Reassigned on every refresh, replacing the earlier handler. An unopened egg starts
			// the open flow when affordable; otherwise a floating message is shown.
			UIEventListener.Get(t.gameObject).onClick = delegate (GameObject go)
			{
				if (bCheckOpenChest != -2)
				{
					return;
				}
				int num = int.Parse(go.name);
				if (!PlayerData.Instance.EventSpring_OpenDic.ContainsKey(num))
				{
					int sprintEventOpenCost = GameDefines.SpringEventOpenCost;
					if ((int)PlayerData.Instance.SprintMoney >= sprintEventOpenCost)
					{
						PlayOpenAnimation(go, num);
					}
					else
					{
						FloatWord.text = Util.GetLanguageStr(440702);
					}
				}
			};
		}

		// While lockOpenCount is set, the newest open is not counted, so the bar does not advance
		// until the reveal finishes and Update calls OpenMain again.
		var distance = lockOpenCount ? PlayerData.Instance.EventSprint_OpenCount - 1 : PlayerData.Instance.EventSprint_OpenCount;
		var progressTransform = _tMain.Find("FR_EggList/FR_Progress");
		for (int i = 0; i < 3; i++)
		{
			var t = progressTransform.Find(string.Format("BT_Chest_{0}", i + 1));
			t.Find("SP_Chest").GetComponent<UISprite>().spriteName =
				PlayerData.Instance.EventSpring_AwardList.Contains(i) ? "Chest10_open" : "Chest10";
			// Counts are clamped at each requirement, and only the label of the segment being
			// filled is shown; e.g. with requirements 3, 8, 15 and 5 opens, only the second chest
			// shows 5/8.
			t.Find("LB_Count").GetComponent<UILabel>().text =
				string.Format("{0}/{1}", Mathf.Min(GameDefines.SpringEventGetAwardRequestArr[i], distance),
				GameDefines.SpringEventGetAwardRequestArr[i]);
			t.Find("LB_Count").gameObject.SetActive(
				distance < GameDefines.SpringEventGetAwardRequestArr[i] &&
					(i == 0 || distance >= GameDefines.SpringEventGetAwardRequestArr[i - 1]));
		}

		// Each segment is 60 pixels plus its share of the span between consecutive requirements;
		// with the same numbers and 5 opens, segment two is 60 + 140 * 2/5 = 116 wide.
		progressTransform.Find("SP_Value").GetComponent<UISprite>().width =
			(int)(60 + 130 * (Mathf.Min(GameDefines.SpringEventGetAwardRequestArr[0], distance)
				/ (float)GameDefines.SpringEventGetAwardRequestArr[0]));
		progressTransform.Find("SP_Value2").GetComponent<UISprite>().width =
			(int)(60 + 140 * (Mathf.Min(GameDefines.SpringEventGetAwardRequestArr[1] - GameDefines.SpringEventGetAwardRequestArr[0], distance - GameDefines.SpringEventGetAwardRequestArr[0])
				/ (float)(GameDefines.SpringEventGetAwardRequestArr[1] - GameDefines.SpringEventGetAwardRequestArr[0])));
		progressTransform.Find("SP_Value3").GetComponent<UISprite>().width =
			(int)(60 + 290 * Mathf.Min(GameDefines.SpringEventGetAwardRequestArr[2] - GameDefines.SpringEventGetAwardRequestArr[1], distance - GameDefines.SpringEventGetAwardRequestArr[1])
				/ ((float)GameDefines.SpringEventGetAwardRequestArr[2] - GameDefines.SpringEventGetAwardRequestArr[1]));
		progressTransform.Find("SP_Value").GetComponent<UISprite>().spriteName = distance < GameDefines.SpringEventGetAwardRequestArr[0] ? "value_3" : "value_2";
		progressTransform.Find("SP_Value2").GetComponent<UISprite>().spriteName = distance < GameDefines.SpringEventGetAwardRequestArr[1] ? "value_3" : "value_2";
		progressTransform.Find("SP_Value3").GetComponent<UISprite>().spriteName = distance < GameDefines.SpringEventGetAwardRequestArr[2] ? "value_3" : "value_2";
		progressTransform.Find("SP_Value/SP_ValueCover").GetComponent<UISprite>().spriteName = distance < GameDefines.SpringEventGetAwardRequestArr[0] ? "value_3+" : "value_2+";
		progressTransform.Find("SP_Value2/SP_ValueCover").GetComponent<UISprite>().spriteName = distance < GameDefines.SpringEventGetAwardRequestArr[1] ? "value_3+" : "value_2+";
		progressTransform.Find("SP_Value3/SP_ValueCover").GetComponent<UISprite>().spriteName = distance < GameDefines.SpringEventGetAwardRequestArr[2] ? "value_3+" : "value_2+";
		// Segments two and three appear only once distance passes the previous requirement.
		progressTransform.Find("SP_Value").gameObject.SetActive(distance > 0);
		progressTransform.Find("SP_Value2").gameObject.SetActive(GameDefines.SpringEventGetAwardRequestArr[0] < distance);
		progressTransform.Find("SP_Value3").gameObject.SetActive(GameDefines.SpringEventGetAwardRequestArr[1] < distance);
		progressTransform.Find("BT_Chest_3/FR_Info/SP_Finished").gameObject.SetActive(PlayerData.Instance.EventSpring_AwardList.Contains(2));
		_tMain.gameObject.SetActive(true);
		_tMain.Find("FR_Resource/LB_Num").GetComponent<UILabel>().text = PlayerData.Instance.SprintMoney.ToString();
	}

	/// <summary>
	/// -2 means idle and accepting clicks, -1 means busy, and 0 to 2 marks a pending chest that
	/// Update hands to PlayGetSumAward once RewardPanel is closed.
	/// </summary>
	private int bCheckOpenChest = -1;
	private IEnumerator PlayGetSumAward(int index)
	{
		// Tweens the chest at index, whether started from Update or from a click.
		var tween = _tMain.Find(string.Format("FR_EggList/FR_Progress/BT_Chest_{0}/SP_Chest", index + 1)).GetComponent<TweenScale>();
		tween.ResetToBeginning();
		tween.PlayForward();
		// Waits for the chest's scale tween, then lets the open animation run for two seconds
		// before requesting the award.
		yield return new WaitForSeconds(tween.duration);
		_tOpenChest.gameObject.SetActive(true);
		_tOpenChest.localScale = Vector3.one;
		_tOpenChest.Find("FR_All").GetComponent<Animator>().SetTrigger("play");
		yield return new WaitForSeconds(2);
		NetManager.Instance.RequestSprintEvent_OpenTimesAward(index, (ActionResult c) =>
		{
			// The callback only sets a flag; Update closes the overlay once RewardPanel is hidden.
			bCheckCloseChest = true;
		});
		// Clicks are re-enabled as soon as the request is sent, without waiting for the reply.
		bCheckOpenChest = -2;
	}

	/// <summary>
	/// -1 means no reveal is running; the open callback sets it to 0 and Update advances it.
	/// </summary>
	private float Anitimer = -1f;
	private int _curIndex = -1;
	private Transform curAniTarget;
	/// <summary>
	/// Holds back the progress bar from PlayOpenAnimation until Update sees the reveal done and
	/// RewardPanel closed.
	/// </summary>
	private bool lockOpenCount;
	private void PlayOpenAnimation(GameObject go, int index)
	{
		// The boxcollider object stays enabled for the whole reveal, and Update disables it when
		// the reveal ends.
		_tMain.Find("FR_EggList/FR_Normal/FR_Eggs/boxcollider").gameObject.SetActive(true);

		curAniTarget = go.transform;
		_curIndex = index;
		lockOpenCount = true;

		// The cover sprite is hidden and the timer started only after the server replies.
		NetManager.Instance.RequestSprintEvent_Open(index, (ActionResult c) =>
		{
			go.transform.Find("FR_Cover/SP_Cover_All").gameObject.SetActive(false);
			Anitimer = 0f;
		});
	}

	public override void Update()
	{
		base.Update();
		// Polls, in order, a queued chest, the deferred refresh after a reveal, the reveal
		// animation and the closing of the chest overlay. All but the animation wait while
		// RewardPanel is showing.
		if (bCheckOpenChest >= 0 && !SystemBasis<UIFactory>.Instance.RewardPanel.activeInHierarchy)
		{
			StartCoroutine(PlayGetSumAward(bCheckOpenChest));
			bCheckOpenChest = -1;
		}
		if (lockOpenCount && _curIndex == -1 && !SystemBasis<UIFactory>.Instance.RewardPanel.activeInHierarchy)
		{
			lockOpenCount = false;
			OpenMain();
		}
		if (Anitimer >= 0f)
		{
			// Four cover quarters wipe in turn, each over 0.125 s, after a 0.1 s lead-in; e.g. at
			// Anitimer 0.35 the fill amounts are -1, 0, 1 and 2, so only quarters three and four
			// still cover.
			float min = -0.1f;
			Anitimer += Time.deltaTime;
			curAniTarget.Find("FR_Cover/SP_Cover_1").GetComponent<UISprite>().fillAmount = 1f - (min + Anitimer) / 0.125f;
			curAniTarget.Find("FR_Cover/SP_Cover_2").GetComponent<UISprite>().fillAmount = 1f - (min + Anitimer - 0.125f) / 0.125f;
			curAniTarget.Find("FR_Cover/SP_Cover_3").GetComponent<UISprite>().fillAmount = 1f - (min + Anitimer - 0.25f) / 0.125f;
			curAniTarget.Find("FR_Cover/SP_Cover_4").GetComponent<UISprite>().fillAmount = 1f - (min + Anitimer - 0.375f) / 0.125f;
			// 1 - min is 1.1 seconds, well after the last quarter finishes at 0.6.
			if (Anitimer >= 1 - min)
			{
				_tMain.Find("FR_EggList/FR_Normal/FR_Eggs/boxcollider").gameObject.SetActive(false);

				string szInfo = GameDefines.SpringEventAwardPool[PlayerData.Instance.EventSpring_OpenDic[_curIndex]];
				int itemId = int.Parse(szInfo.Split(',')[0]);
				int itemCount = int.Parse(szInfo.Split(',')[1]);
				// If RewardPanel is already showing, the reward is queued through PlayerData
				// instead.
				if (!SystemBasis<UIFactory>.Instance.RewardPanel.activeInHierarchy)
				{
					SystemBasis<UIFactory>.Instance.RewardPanel.SetActive(true);
					SystemBasis<UIFactory>.Instance.RewardPanel.GetComponent<UI_Get>().ShowReward(itemId, itemCount);
				}
				else
				{
					PlayerData.Instance.EnqueneRewards(itemId, itemCount);
				}
				Anitimer = -1f;
				_curIndex = -1;

				// Queues a chest that was reached but not yet claimed; if several qualify, the
				// highest index wins because the loop keeps overwriting.
				for (int i = 0; i < 3; i++)
				{
					if (PlayerData.Instance.EventSprint_OpenCount >= GameDefines.SpringEventGetAwardRequestArr[i] && !PlayerData.Instance.EventSpring_AwardList.Contains(i))
					{
						bCheckOpenChest = i;
					}
				}
			}
		}
		if (bCheckCloseChest && !SystemBasis<UIFactory>.Instance.RewardPanel.activeInHierarchy)
		{
			bCheckCloseChest = false;
			_tOpenChest.GetComponent<TweenColor>().ResetToBeginning();
			_tOpenChest.GetComponent<TweenColor>().PlayForward();
			_tOpenChest.GetComponent<TweenScale>().ResetToBeginning();
			_tOpenChest.GetComponent<TweenScale>().PlayForward();
			// Gives the overlay's color and scale tweens 0.25 s before DelayCloseChest hides it.
			Invoke("DelayCloseChest", 0.25f);
		}
	}

	private bool bCheckCloseChest = false;
	private void DelayCloseChest()
	{
		_tOpenChest.gameObject.SetActive(false);
	}

	private void OpenStart()
	{
		_tStart.gameObject.SetActive(true);
	}

	/// <summary>
	/// Writes the remaining time to whichever page is showing: the start page's label when that
	/// page is active, otherwise the main page's.
	/// </summary>
	private void UpdateRestTime()
	{
		int seconds = Util.GetSpringEventRestTime();
		string szTime = Util.GetTime10(seconds);
		if (_tStart.gameObject.activeInHierarchy)
		{
			_tStart.Find("LB_TimeLeft").GetComponent<UILabel>().text = szTime;
		}
		else
		{
			_tMain.Find("LB_TimeLeft").GetComponent<UILabel>().text = szTime;
		}
	}
}
