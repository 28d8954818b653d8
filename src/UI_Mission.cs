/*
 * Drives the mission panel, which shows a row of mission slots and three progress gift boxes.
 * EventRreshUI does all redrawing: it reads MissionManager.missionDic and fills up to
 * maxMissionCount slots, which is 3 plus the VIP value10. It reuses existing children under
 * _tMissionsParent and instantiates the prefab for any that are missing. Filled slots show
 * progress, award, stars and claim or cancel buttons. Empty slots show a refresh countdown that
 * UpdateRefreshLabel rewrites every frame. OnPanelOpen registers the refresh event and redraws,
 * and OnPanelClose unregisters it. Click handlers send claims and refreshes through MissionManager
 * and NetManager, reading the mission id back from slot object names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class UI_Mission : UIBasicPanel
{
    public Transform _tMissionPrefab;
    public Transform _tMissionsParent;
    public Transform _tAddMission;
    public Transform _t_newbee10;
    public Transform _tGiftParent;
    public Transform _tRestLabel;
    int addMissionCost;
    int maxMissionCount = 3;
    /// <summary>
    /// Gift-box thresholds 2, 4 and 6 for indexes 0 to 2; box i can be claimed when its
    /// MissionAwardStr entry is "0" and MissionAwardCount has reached AwardArr[i].
    /// </summary>
    int[] AwardArr = { new int[] { 2, 4, 6 } [0], new int[] { 2, 4, 6 } [1], new int[] { 2, 4, 6 } [2] };
    public UI_Mission()
    {
        _resID = EUIResID.UIID_Mission;
    }
    public override void Awake()
    {
        base.Awake();
        UIEventListener.Get(_tAddMission.gameObject).onClick = ClickedAddMission;
      
        for (var i = 0; i < 3; i++)
        {
            // Boxes are found by the child names "0", "1" and "2", and the handler parses the
            // clicked object's name back into the index, so those names must stay numeric.
            UIEventListener.Get(_tGiftParent.Find(i.ToString()).gameObject).onClick = go =>
            {
                var j = int.Parse(go.name);
                string[] awardStrArr = PlayerData.Instance.MissionAwardStr.Split(',');
                // Example: MissionAwardCount 4 with flags "1,0,0" lets box 1 be claimed (4 >= 4)
                // but not box 2 (4 < 6); MissionAwardStr needs at least three comma-separated
                // entries.
                if (awardStrArr[j] == "0" && PlayerData.Instance.MissionAwardCount >= AwardArr[j])
                {
                    NetManager.Instance.GetMissionCountAward(j);
                }
            };
        }
        UIEventListener.Get(_tRestLabel.gameObject).onClick = go =>
        {
            SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().ShowIntroPanel(EIntroDes.mission_des);
        };
    }

    public override void Update()
    {
        base.Update();
        // Runs every frame so the countdown on the first empty slot keeps ticking.
        UpdateRefreshLabel();
    }

    public override void OnPanelOpen(UIPanelOpenParamter param)
    {
        base.OnPanelOpen(param);

        SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.UI_Renwu_Open.ToString());
        if (!PlayerPrefs.HasKey("clickedMission"))
        {
            PlayerPrefs.SetInt("clickedMission", 1);
        }
        // The check request is sent only while the stored refresh time is 0, then stamped with
        // the server-synced time that MissionManager counts from, so later opens skip it.
        if (PlayerData.Instance.LastRefreshMissionTimeData == 0)
        {
            NetManager.Instance.RequestCheckAddMission();
            PlayerData.Instance.LastRefreshMissionTimeData = Util.GetCurrentDateTime().Ticks;
        }
        // Recomputed on each open; a VIP value10 of 2 gives five slots.
        maxMissionCount = 3 + PlayerData.Instance.VipData.value10;
        // The same event is unregistered in OnPanelClose; calling EventRreshUI directly draws the
        // panel at once without waiting for the event.
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_RefreshMissionUI, new EventCallBack(EventRreshUI));

        EventRreshUI(null);


        // The newbie hand hint is only checked for players who are not chest VIP and are below
        // level 5.
        if (!PlayerData.Instance.IsChestVip() && PlayerData.Instance.Level < 5)
        {
            SystemBasis<NewBeeManager>.Instance.ServerCheckNewBeePrefabActive(_t_newbee10, SystemBasis<NewBeeManager>.Instance.MISSION_NEWBEE);
        }

    }

    public override void OnPanelClose()
    {
        base.OnPanelClose();
        PlayerData.Instance.NeedOpenMissionUI = false;
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_RefreshMissionUI, new EventCallBack(EventRreshUI));
    }

    void UpdateRefreshLabel()
    {
        // The first empty slot's index equals the mission count: with 2 missions and a maximum of
        // 3, child 2 gets the countdown, but only if that child already exists.
        if (SystemBasis<MissionManager>.Instance.missionDic.Count < maxMissionCount
            && _tMissionsParent.childCount > SystemBasis<MissionManager>.Instance.missionDic.Count)
        {
            var refreshLab = _tMissionsParent.GetChild(SystemBasis<MissionManager>.Instance.missionDic.Count).Find("Label_refresh");
            refreshLab.gameObject.SetActive(true);
            refreshLab.GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(20074).ToString(), Util.GetTime05(SystemBasis<MissionManager>.Instance.RefreshMissionCd));
        }
    }

    void ClickedAddMission(GameObject go)
    {
        // The add request goes out only when Util.MoneyEnough accepts the cost that the last
        // redraw computed.
        if (Util.MoneyEnough(addMissionCost))
        {
            SystemBasis<MissionManager>.Instance.CheckSendMassage(0, 0);
        }
    }

    void EventRreshUI(EventParam param)
    {
        // The rest label shows only when VIP value8 is at most 1; at level 8 with 3 refreshes used
        // today it reads 5 of 8.
        _tRestLabel.gameObject.SetActive(PlayerData.Instance.VipData.value8 <= 1);
        _tRestLabel.GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(20394), (PlayerData.Instance.Level - PlayerData.Instance.TodayRefreshMissionTimes), PlayerData.Instance.Level);
        // The add button is always hidden here, though its cost (row TodayAddMissionTimes + 1 of
        // TableRefreshMission) and label are still set.
        _tAddMission.gameObject.SetActive(false);
        addMissionCost = TableRefreshMission.Instance.GetData(PlayerData.Instance.TodayAddMissionTimes + 1).cost;
        _tAddMission.Find("Label").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(20074), addMissionCost);
        int missionCount = maxMissionCount;
        // Slots are laid out left to right 220 apart: x = -232, -12, 208 for three slots.
        int xIndex = -232;
        List<MissionData> lstMission = new List<MissionData>(SystemBasis<MissionManager>.Instance.missionDic.Values);
        for (var j = 0; j < missionCount; ++j)
        {
            // Every existing slot is hidden first and shown again at the end of its pass.
            if (_tMissionsParent.childCount > j)
                _tMissionsParent.GetChild(j).gameObject.SetActive(false);

            if (lstMission.Count < j)
                continue;
            GameObject missionGo = null;
            if (_tMissionsParent.childCount > j)
            {
                missionGo = _tMissionsParent.GetChild(j).gameObject;
            }
            else
            {
                missionGo = UnityEngine.Object.Instantiate(_tMissionPrefab.gameObject);
            }
            missionGo.transform.parent = _tMissionsParent;
            missionGo.transform.localScale = Vector3.one;
            missionGo.transform.localPosition = new Vector3(xIndex, -40, 0);

            // Slots beyond the mission list fall through to the else branch and become empty
            // countdown slots.
            if (lstMission.Count > j)
            {
                missionGo.transform.Find("progress").gameObject.SetActive(true);
                missionGo.transform.Find("pic").gameObject.SetActive(true);
                missionGo.transform.Find("BT_Cancel").gameObject.SetActive(true);
                missionGo.transform.Find("Label").gameObject.SetActive(true);
                missionGo.transform.Find("Label_refresh").gameObject.SetActive(false);

                MissionData mData = lstMission[j];
                DataMission dMission = TableMission.Instance.GetData(mData.id);
                string missionDes = Util.GetLanguageStr(dMission.des_id);
                int curNum = mData.progress;
                // The target count is the second ';' field of analysis_str.
                int targetNum = int.Parse(dMission.analysis_str.Split(';')[1]);
                var per_value = (float)curNum / (float)targetNum;

                // The bar width runs from 40 at no progress through 200 at half to 360 when done.
                missionGo.transform.Find("progress/Sprite").GetComponent<UISprite>().width = (int)(-320f * (1 - per_value)) + 360;
                missionGo.transform.Find("progress/Label").GetComponent<UILabel>().text = curNum + "/" + targetNum;

                missionGo.transform.Find("pic/Label_name").GetComponent<UILabel>().text = "X" + GetMissionTypeAwardCount(dMission, mData.awardType);
                missionGo.transform.Find("pic/SP_icon").GetComponent<UISprite>().spriteName = GetMissionTypeIcon(mData.awardType);

                //星星
                var starsObj = missionGo.transform.Find("parent");
                for (var p = 0; p < 5; p++)
                {
                    starsObj.GetChild(p).gameObject.SetActive(dMission.stars > p);
                }
                // The coroutine yields twice, so the star grid repositions two frames later, after
                // this pass's SetActive calls.
                StartCoroutine(DelayReposition(starsObj.gameObject));

                missionGo.transform.Find("Label (1)").gameObject.SetActive(true);
                missionGo.transform.Find("Label (1)").GetComponent<UILabel>().text =
                    Util.GetLanguageStr(dMission.name_id);
                missionGo.transform.Find("pic/SP_icon/SP_Frame").GetComponent<UISprite>().color =
                    GameDefines.QualityDefColor[mData.awardType == 0 || mData.awardType == 2 ? 0 : 1];

                missionGo.transform.Find("Label").GetComponent<UILabel>().text = missionDes;

                // State 0 shows the disabled button and any positive state shows the claim button;
                // the slot is then renamed to the mission id.
                missionGo.transform.Find("bt_unable").gameObject.SetActive((mData.state == 0));
                missionGo.transform.Find("bt_able").gameObject.SetActive((mData.state > 0));
                missionGo.transform.Find("bt_finish").gameObject.SetActive(false);

                //任务id
                missionGo.name = mData.id.ToString();

                //领取任务和删除任务按钮回调
                UIEventListener.Get(missionGo.transform.Find("bt_able").gameObject).onClick = OnClickGetRewards;

                // The cancel handler sits on BT_Cancel/bg, two levels under the slot, so it reads
                // parent.parent.name; bt_able is one level down and reads parent.name.
                UIEventListener.Get(missionGo.transform.Find("BT_Cancel/bg").gameObject).onClick = OnClickDelateMission;
            }
            else
            {
                missionGo.transform.Find("progress").gameObject.SetActive(false);
                missionGo.transform.Find("pic").gameObject.SetActive(false);
                missionGo.transform.Find("BT_Cancel").gameObject.SetActive(false);
                missionGo.transform.Find("Label").gameObject.SetActive(false);
                missionGo.transform.Find("bt_unable").gameObject.SetActive(false);
                missionGo.transform.Find("bt_able").gameObject.SetActive(false);
                missionGo.transform.Find("bt_finish").gameObject.SetActive(false);
                // An empty slot shows only the refresh label, whose text UpdateRefreshLabel fills
                // in.
                missionGo.transform.Find("Label_refresh").gameObject.SetActive(true);
                missionGo.transform.Find("Label (1)").gameObject.SetActive(false);
                var starsObj = missionGo.transform.Find("parent");
                for (var p = 0; p < 5; p++)
                {
                    starsObj.GetChild(p).gameObject.SetActive(false);
                }
            }
            missionGo.SetActive(true);
            xIndex += 220;
        }

        var awardStrArr = PlayerData.Instance.MissionAwardStr.Split(',');
        for (var i = 0; i < 3; i++)
        {
            // A box pulses via TweenScale exactly when it can be claimed, and its icon switches to
            // the open sprite once its flag is no longer "0".
            _tGiftParent.Find(i.ToString()).GetComponent<TweenScale>().enabled = awardStrArr[i] == "0" && !(AwardArr[i] > PlayerData.Instance.MissionAwardCount);
            _tGiftParent.Find(i.ToString()).Find("SP_GiftIcon").GetComponent<UISprite>().spriteName = awardStrArr[i] == "0" ? "gift_video" : "gift_video_open";
        }
        // The width is 60 + 720 × count / 6: a count of 3 gives 420 and 6 gives 780.
        _tGiftParent.Find("FR_Progress/SP_Value").GetComponent<UISprite>().width = (int)(60f + (720f * (PlayerData.Instance.MissionAwardCount / 6f)));
        _tGiftParent.Find("FR_Progress/SP_LabelBg/LB_Title").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(20479), PlayerData.Instance.MissionAwardCount, 6);

        _tMissionsParent.gameObject.SetActive(false);
        _tMissionsParent.gameObject.SetActive(true);
    }
    IEnumerator DelayReposition(GameObject go)
    {
        yield return 0;
        yield return 0;
        go.GetComponent<UIGrid>().Reposition();
    }
    /// <summary>
    /// Award types 0 to 3 map to diamond, seed, r and sr counts; any other type gives 0.
    /// </summary>
    int GetMissionTypeAwardCount(DataMission data, int type)
    {
        switch (type)
        {
            case 0:
                return data.award_diamond_count;
            case 1:
                return data.award_seed_count;
            case 2:
                return data.award_r_count;
            case 3:
                return data.award_sr_count;
            default:
                return 0;
        }
    }
    /// <summary>
    /// Uses the same type mapping for icons, with an empty sprite name for unknown types.
    /// </summary>
    string GetMissionTypeIcon(int type)
    {
        switch (type)
        {
            case 0:
                return "banana00";
            case 1:
                return "seed00";
            case 2:
                return "animal_icon_r";
            case 3:
                return "animal_icon_sr";
            default:
                return String.Empty;
        }
    }
    void OnClickGetRewards(GameObject go)
    {
        // The slot's name holds the mission id; claiming also cancels the mission newbie hint.
        SystemBasis<MissionManager>.Instance.CheckSendMassage(int.Parse(go.transform.parent.gameObject.name), 0);
        SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.UI_Renwu_Success.ToString());

        // 收到奖励取消小手标记
        SystemBasis<NewBeeManager>.Instance.ServerCancelNewBee(SystemBasis<NewBeeManager>.Instance.MISSION_NEWBEE);
    }

    void OnClickDelateMission(GameObject go)
    {
        // VIP value8 picks the path: above 1 refreshes at once with no confirmation or daily
        // limit, while 1 or less asks for confirmation while today's refreshes are below Level and
        // otherwise shows a float message; a value of exactly 1 appends text 20389.
        var sign = PlayerData.Instance.VipData.value8;

        SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.UI_Renwu_Fresh.ToString());
        if (sign <= 1 && PlayerData.Instance.TodayRefreshMissionTimes < PlayerData.Instance.Level)
        {
            var tips = Util.GetLanguageStr(20392);
            if (sign == 1)
            {
                tips = Util.GetLanguageStr(20392) + Util.GetLanguageStr(20389);
            }

            // The id is read before the dialog opens, so the confirm callback captures a fixed
            // value.
            var id = int.Parse(go.transform.parent.parent.name);

            Util.ShowMessageYesNo(TipType.OkayAndCancel, tips, null, () =>
            {
                NetManager.Instance.RequestRefreshMission(id);
            }, () =>
            {
            }, () =>
            {
            }, null);

        }
        else if (sign <= 1 && PlayerData.Instance.TodayRefreshMissionTimes >= PlayerData.Instance.Level)
        {
            if (sign == 1)
            {
                FloatWord.text = Util.GetLanguageStr(20388) + Util.GetLanguageStr(20389);
            }
            else
            {
                FloatWord.text = Util.GetLanguageStr(20388);
            }
        }
        else if (sign > 1)
        {
            int id = int.Parse(go.transform.parent.parent.name);
            NetManager.Instance.RequestRefreshMission(id);
        }
    }
}
