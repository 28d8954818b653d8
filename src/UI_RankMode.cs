/*
 * Drives the ranked ladder screen. It reads floor, season and challenge state from PlayerData and
 * ChallengeManager and lays out the ranked player list with promotion and demotion markers and
 * per-rank rewards. It also runs the matchmaking, challenge, battle-log, ticket, intro and
 * season-settlement overlays. Server calls go through ChallengeService and NetManager, and their
 * results come back through the events registered in OnPanelOpen and removed in OnPanelClose.
 * Settlement is a chain: a floor up, keep or down panel, then the chest, then the extra-reward
 * panel, linked by showAutoDown and bOpenOthers. Closing an overlay calls ReportPanel, which shows
 * pending defence reports once no other overlay is open.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using Spine.Unity;
using System.Collections;
using Spine;

public class UI_RankMode : UIBasicPanel
{
    /// <summary>
    /// Row transforms built by RefreshUI(EventParam), filled in the same loop and order as
    /// _infoList; ChallengeBtn relies on entry i of both lists describing the same player.
    /// </summary>
    List<Transform> objList = new List<Transform>();

    /// <summary>
    /// Ladder entries for the current floor in rank order: entry i is shown as rank i + 1, and its
    /// chest and banana rewards are computed from that position.
    /// </summary>
    List<UI_RankMode.TowerInfo> _infoList { get { return PlayerData.Instance.LeagueInfoList; } }
    //当前天梯层数
    int _floor { get { return PlayerData.Instance.LeagueFloor; } }
    //当前赛季
    int _season { get { return PlayerData.Instance.LeagueSeason; } }

    /// <summary>
    /// Best floor reached; shown with _bestRank in the floor list and also used there to unlock
    /// every floor up to it.
    /// </summary>
    int _bestFloor { get { return PlayerData.Instance.BestLeagueFloor; } }
    //最高记录排名 0表示没有
    int _bestRank { get { return PlayerData.Instance.BestLeaguePos; } }

    /// <summary>
    /// Last season's result, shown in the floor list only when _lastRank is above zero.
    /// </summary>
    int _lastFloor { get { return PlayerData.Instance.LastLeagueFloor; } }
    int _lastRank { get { return PlayerData.Instance.LastLeaguePos; } }

    /// <summary>
    /// Shown while the ladder list is empty; its parent also holds the FR_Locked and FR_Title
    /// frames that RefreshUI toggles by unlock state.
    /// </summary>
    public UnityEngine.Transform tWait;
    /// <summary>
    /// Player rows start at child index 4 (txtCount); FR_Ticket, FR_Promote and FR_Demote are also
    /// children of this grid and are found by name.
    /// </summary>
    public UnityEngine.Transform tGrid;
    /// <summary>
    /// Template cloned when tGrid has no spare row; each clone gets a uniform scale taken from the
    /// template's x scale.
    /// </summary>
    public UnityEngine.Transform tPerfab;
    public UnityEngine.Transform tTitle;
    public UnityEngine.Transform tMoreFloor;
    public UnityEngine.Transform tRight;
    public UnityEngine.Transform tLeft;
    public UnityEngine.Transform tShowFloors;
    /// <summary>
    /// While this panel is active, Update advances matchTime and rewrites its elapsed-time label
    /// every frame.
    /// </summary>
    public UnityEngine.Transform _tMatchingPanel;
    public UnityEngine.Transform _tCancelMatching;
    public UnityEngine.Transform _tIntro;
    public UnityEngine.Transform _tFloorUpPanel;       //升层
    public UnityEngine.Transform _tFloorKeepPanel;     //保级
    public UnityEngine.Transform _tFloorDownPanel;     //降层
    public UnityEngine.Transform _tChestShowPanel;     //打开宝箱
    public UnityEngine.Transform tBack;
    public UnityEngine.Transform tButtons;
    /// <summary>
    /// The parent of this transform is the challenge popup, drawn at depth 31; the enemy panel is
    /// filled beside it by ShowChallengeEnemy.
    /// </summary>
    public UnityEngine.Transform _tFrChallengeMePanel;
    public UnityEngine.Transform _tFrChallengeEnemyPanel;
    public UnityEngine.Transform _tFRDefenceReportPanel;
    public UnityEngine.Transform _tFRLogsPanel;
    /// <summary>
    /// Raised to depth 32 when Fight is pressed with no tickets, so it draws above the challenge
    /// popup.
    /// </summary>
    public UnityEngine.Transform tFRBuyPanel;
    /// <summary>
    /// One service instance is shared by every power-list, log, ticket and challenge request made
    /// from this panel.
    /// </summary>
    ChallengeService service = new ChallengeService();
    /// <summary>
    /// Opponent of the current challenge popup. The popup's button lambdas read this field when
    /// clicked, not when built, so a later change of this field redirects them.
    /// </summary>
    int _clickPlayerId;
    string timerResest;
    int addTickets;
    string timeCountDowm;
    int enemySuccessId;
    /// <summary>
    /// Ticket popup; Ticking rewrites its price and tip labels every second, and RefreshTickets
    /// switches its buttons.
    /// </summary>
    public UnityEngine.Transform _tFRChallengeTicket;
    /// <summary>
    /// Ticket price set in Ticking only while tickets are below the cap; once at the cap it keeps
    /// its last value, which BT_Buy still sends.
    /// </summary>
    int expendDiamond;
    /// <summary>
    /// Seconds elapsed since ChallengeManager.timeGetTickets, refreshed in Ticking; it feeds both
    /// the ticket price and the ad time reduction.
    /// </summary>
    int residueTime;
    /// <summary>
    /// Seconds spent matching, reset in OnClickPlay and advanced in Update.
    /// </summary>
    float matchTime;

    /// <summary>
    /// Overlays that block the defence report, filled once by isShowReport in Awake.
    /// </summary>
    List<UnityEngine.Transform> showReportList = new List<Transform>();
    /// <summary>
    /// Maps chest ids to a quality tier from 1 to 4. Dictionary.Add throws on a duplicate key, so
    /// it must be filled only once.
    /// </summary>
    Dictionary<int, int> cheestQulityDic = new Dictionary<int, int>();

    public UI_RankMode()
    {
        _resID = EUIResID.UIID_RankMode;
    }

    public override void Awake()
    {
        base.Awake();
        // Must run before any overlay can close, because ReportPanel and ShowReoprt read the list
        // it builds.
        isShowReport();
        UIEventListener.Get(tMoreFloor.gameObject).onClick = OnClickMoreFloor;
        UIEventListener.Get(tLeft.Find("LB_Title/BT_Info").gameObject).onClick = (go) =>
        {
            OnpenIntro();
        };
        // Tapping the highlighted title opens the intro and jumps to page 2; OnpenIntro first
        // shows page 0, and ShowIntro hides that page again.
        UIEventListener.Get(tLeft.Find("FR_Title/FR_Title/FR_HighLight").gameObject).onClick = (go) =>
        {
            OnpenIntro();
            ShowIntro(2);
        };
        // The arrows step one page at a time; ShowIntro hides the left arrow on page 0 and the
        // right arrow on page 5, which keeps the index within 0..5.
        UIEventListener.Get(_tIntro.Find("BT_ArrowLeft").gameObject).onClick = (go) =>
        {
            ShowIntro(curIntroIndex - 1);
        };
        UIEventListener.Get(_tIntro.Find("BT_ArrowRight").gameObject).onClick = (go) =>
        {
            ShowIntro(curIntroIndex + 1);
        };
        UIEventListener.Get(tButtons.Find("BT_Room").gameObject).onClick = (go) =>
        {
            SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_MyRoomNew, null);
        };
        UIEventListener.Get(tButtons.Find("BT_Arcade").gameObject).onClick = (go) =>
        {
            SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_ChooseMode, null);
        };
        // The locked variants only show a message; RefreshUI() chooses between them and the real
        // Team and Log buttons by IsJoinRank.
        UIEventListener.Get(tButtons.Find("BT_Team_Locked").gameObject).onClick = go =>
         {
             FloatWord.text = Util.GetLanguageStr(440839);
         };

        UIEventListener.Get(tButtons.Find("BT_Log_Locked").gameObject).onClick = go =>
        {
            FloatWord.text = Util.GetLanguageStr(440839);
        };
        UIEventListener.Get(tRight.Find("BT_Play").gameObject).onClick = OnClickPlay;
        UIEventListener.Get(_tCancelMatching.gameObject).onClick = OnClickCancelMatch;
        UIEventListener.Get(_tMatchingPanel.gameObject).onClick = ClickedMatching;

        // Back closes the intro first, then the floor list, and only then the panel; the escape
        // handler checks a longer list of overlays in a different order.
        UIEventListener.Get(tBack.gameObject).onClick = (go) =>
        {
            if (_tIntro.gameObject.activeInHierarchy)
            {
                CloseIntro();
            }
            else if (tShowFloors.gameObject.activeInHierarchy)
            {
                CloseShowFloor();
            }
            else
            {
                Close();
            }
        };
        UIEventListener.Get(tRight.Find("BT_Detail").gameObject).onClick = (go) =>
        {
            SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_UIGroupDetail, null);
        };

        // Shares a screenshot and plays a sound on success; the failure callback does nothing.
        UIEventListener.Get(tLeft.Find("LB_Title/BT_Share").gameObject).onClick = (go) =>
        {
            GameRoot.Root.GetComponent<ThirdPlatformSDKManager>().
                ShardScreenPng("shared_pic", 9, () =>
                {
                    SystemBasis<AudioManager>.Instance.play(78, Vector3.zero, 1, false);
                }, () =>
                {
                });
        };
        UIEventListener.Get(tGrid.Find("FR_Ticket/FR_Tickets/BT_Get").gameObject).onClick = OnClickBuy;

        cheestQulityDic.Add(1001, 1);//木箱
        cheestQulityDic.Add(1002, 1);//笨重的木箱
        cheestQulityDic.Add(1007, 1);//大木箱
        cheestQulityDic.Add(1003, 2);//银色箱子
        cheestQulityDic.Add(1004, 3);//黄金箱子
        cheestQulityDic.Add(1008, 4);//钻石箱子
        // The selected dot of the last page point also closes the intro.
        UIEventListener.Get(_tIntro.Find("FR_Points/FR_Point_6/SP_Selected").gameObject).onClick = (go) =>
        {
            CloseIntro();
        };
    }

    public override void OnPanelOpen(UIPanelOpenParamter param)
    {
        base.OnPanelOpen(param);
        // The parameterless overload hides the challenge overlays and refreshes tickets and
        // buttons; the ladder list itself is built by the EventParam overload further down.
        RefreshUI();
        // Any non-null open parameter opens the intro on page 1.
        if (param != null)
        {
            OnpenIntro();
            ShowIntro(1);
        }
        // Auto-match starts only when no settlement award is pending, so matching never starts
        // under the settlement panels; the flag is cleared either way.
        if (GameConfige._playerClickedAutoMatch)
        {
            if (PlayerData.Instance.LastLeagueAward == string.Empty)
            {
                OnClickPlay(null);
            }
            GameConfige._playerClickedAutoMatch = false;
        }
        // Passing a non-null EventParam makes the list scroll toward the player's own row after it
        // is built.
        RefreshUI(new EventParam());
        // These flags are left by an earlier challenge or log screen; OnClickChallenge(null) reads
        // and clears them.
        if (GameConfige.chanlengeIsAgin && GameConfige.chanlengeEnemyId > 0)
        {
            OnClickChallenge(null);
        }
        // ShowLogs only requests the log list; ShowLogInfo later sees the same flags and opens the
        // challenge from there.
        if (GameConfige.challengeLogAgain && GameConfige.chanlengeLogEnemyId > 0)
        {
            ShowLogs(null);
        }
        // Each registration here has a matching UnregisterEvent in OnPanelClose with the same
        // handler. Keep them in pairs, or a closed panel goes on receiving events. Because the
        // handlers take an EventParam, RefreshUI here binds to the EventParam overload.
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_FloorInfoChanged, RefreshUI, false);
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_ChestGetClosed, CheckOpenOthers, false);
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_SecondTicking, Ticking, false);
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_ChallengeReport, ShowReoprt, false);
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_ChallengeWatchTvCount, WatchTvCount, false);
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_ChallengeAchievedCount, WatchAchievedCount, false);
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_ChallengeWatchStartChallenge, StartWatch, false);
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_RefreshChallengeBtn, RefreshChallengeBtn, false);
    }

    public override void OnPanelClose()
    {
        base.OnPanelClose();
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_FloorInfoChanged, RefreshUI, false);
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_ChestGetClosed, CheckOpenOthers, false);
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_SecondTicking, Ticking, false);
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_ChallengeReport, ShowReoprt, false);
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_ChallengeWatchTvCount, WatchTvCount, false);
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_ChallengeAchievedCount, WatchAchievedCount, false);
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_ChallengeWatchStartChallenge, StartWatch, false);
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_RefreshChallengeBtn, RefreshChallengeBtn, false);
    }

    public override void Update()
    {
        base.Update();
        // Pressing 3 opens the floor-down panel for floor 3.
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            ShowFloorDownPanel(3);
        }
        if (_tMatchingPanel.gameObject.activeInHierarchy)
        {
            matchTime += Time.deltaTime;
            // The elapsed time is truncated to whole seconds, so 75.8 s of matching shows as 75.
            string present = string.Format(Util.GetLanguageStr(20064), Util.GetTime02((int)matchTime));
            _tMatchingPanel.Find("Label_present").GetComponent<UILabel>().text = present;
        }
    }

    /// <summary>
    /// Shows the matching panel, resets the timer and joins queue 1. The join callback starts
    /// matching_time_out, which waits about ten seconds and then rejoins, for as long as
    /// NetManager.current_matching stays true.
    /// </summary>
    void OnClickPlay(GameObject go)
    {
        _tMatchingPanel.gameObject.SetActive(true);
        matchTime = 0;
        NetManager.Instance.JoinMatching(1, callback =>
        {
        StartCoroutine(matching_time_out(GameType.Rank, false, callback));
        }, false);
    }

    void OnClickCancelMatch(GameObject go)
    {
        // Coroutines are stopped first so a waiting matching_time_out cannot rejoin after the
        // cancel. This also stops any other coroutine on this panel, such as a pending scroll
        // refresh.
        this.StopAllCoroutines();
        _tMatchingPanel.gameObject.SetActive(false);
        ReportPanel();
        NetManager.Instance.current_matching = false;
        NetManager.Instance.CancelMaching(
            result =>
            {});
    }

    /// <summary>
    /// Set when LeagueAccountState arrives at 10 or above; it survives the modulo below and is
    /// cleared only once a floor-down panel has been scheduled.
    /// </summary>
    bool showAutoDown;
    /// <summary>
    /// Rebuilds the ladder view in this order: pending settlement panels, own info, season
    /// countdown, grade stars, then two early returns (feature locked, list empty). After those
    /// come the rows with promotion and demotion markers, the title and bonus animals, the optional
    /// scroll, and the power and log requests.
    /// </summary>
    public void RefreshUI(EventParam p)
    {
        if (PlayerData.Instance.LeagueAccountState >= 10)
        {
            showAutoDown = true;
        }

        // The tens digit is a flag and the ones digit is the result. For example, 12 sets
        // showAutoDown and leaves state 2, which opens the keep panel. The value is written back,
        // so a second call no longer sees 12.
        PlayerData.Instance.LeagueAccountState = PlayerData.Instance.LeagueAccountState % 10;

        // A non-empty LastLeagueAward means a settlement is pending. Any state other than 1 or 2,
        // including 0 after the modulo, falls through to the up panel.
        if (PlayerData.Instance.LastLeagueAward != string.Empty)
        {
            // With showAutoDown set, the panel is shown for LeagueFloor + 1, so floor 4 shows
            // floor 5.
            int _idx = PlayerData.Instance.LeagueFloor;
            if (showAutoDown)
            {
                _idx = _idx + 1;
            }
            if (PlayerData.Instance.LeagueAccountState == 1)  //降层
            {
                ShowFloorDownPanel(_idx);
            }
            else if (PlayerData.Instance.LeagueAccountState == 2) // 保级
            {
                ShowFloorKeepPanel(_idx);
            }
            else  //升级
            {
                ShowFloorUpPanel(_idx);
            }
        }
        else
        {
            if (showAutoDown)
            {
                // With no award pending but the flag set, the award is requested and the down
                // panel opens directly for the current floor.
                NetManager.Instance.GetLeagueAward();
                showAutoDown = false;
                ShowFloorDownPanel(PlayerData.Instance.LeagueFloor);
            }
        }
        //底板
        Util.SetPlayerIcon(tRight.Find("FR_Info/FR_Head"), PlayerData.Instance.Icon,PlayerData.Instance.Headframe_ID,PlayerData.Instance.TopPlayerRank);
        tRight.Find("FR_Info/FR_Head/LB_Level").GetComponent<UILabel>().text = PlayerData.Instance.Level.ToString();
        tRight.Find("FR_Info/FR_Power/LB_Power").GetComponent<UILabel>().text = PlayerData.Instance.GetPlayerPower().ToString();
        tRight.Find("FR_Info/FR_Score/LB_Score").GetComponent<UILabel>().text = PlayerData.Instance.LeagueScore.ToString();
        // The daily win count is capped at 10 for display, so 13 wins shows as 10.
        tRight.Find("LB_TreasureHunts").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440843), Mathf.Min(PlayerData.Instance.EverydayBattleMissionWinTimes, 10));

        // The countdown runs to midnight three days after the last refresh date. For example, a
        // refresh at 15:30 on day D targets 00:00 on day D+3. The seconds go negative once that
        // moment has passed.
        System.DateTime tarResetTime = new System.DateTime(PlayerData.Instance.LastRefreshLeagueTime);
        System.DateTime tarResetTime2 = new System.DateTime(tarResetTime.Year, tarResetTime.Month, tarResetTime.Day);
        tarResetTime2 = tarResetTime2.AddDays(3);
        int sec = (int)(tarResetTime2 - Util.GetCurrentDateTime()).TotalSeconds;
        tLeft.Find("LB_Title/LB_TimeLeft").GetComponent<UILabel>().text = Util.GetTime10(sec);

        // If the grade has no config, the cup, name and stars keep their previous contents.
        DataChampionConfig config = TableChampionConfig.Instance.GetData(PlayerData.Instance.my_areaData.grade_id);
        if (config != null)
        {
            tRight.Find("SP_Group").GetComponent<UISprite>().spriteName = config.grade_cup_icon;
            tRight.Find("SP_Group/LB_GroupName").GetComponent<UILabel>().text = Util.GetLanguageStr(config.grade_name_id);
            tRight.Find("SP_Group/LB_GroupName/LB_GroupName_Shadow").GetComponent<UILabel>().text = Util.GetLanguageStr(config.grade_name_id);
            var num = TableChampionConfig.Instance.GetStarCountByScore(PlayerData.Instance.Score_normal, PlayerData.Instance.my_areaData.grade_id);
            // Grade 31 shows a single star counter with a multiplier ("x5") instead of individual
            // star sprites.
            if (PlayerData.Instance.my_areaData.grade_id == 31)
            {
                Transform tINfo = tRight.Find("SP_Group/parent");
                tINfo.gameObject.SetActive(false);
                tINfo = tRight.Find("SP_Group/FR_KingStar");
                tINfo.gameObject.SetActive(true);
                tINfo.Find("LB_StarCount").GetComponent<UILabel>().text = "x" + num;
            }
            else
            {
                Transform tINfo = tRight.Find("SP_Group/FR_KingStar");
                tINfo.gameObject.SetActive(false);
                tINfo = tRight.Find("SP_Group/parent");
                tINfo.gameObject.SetActive(true);
                // All slots and stars are hidden first. Then group_star_count slots are shown, and
                // those with index below num get their star: with 3 slots and num 2, three slots
                // show and two are lit.
                for (int i = 0; i < tINfo.childCount; i++)
                {
                    tINfo.GetChild(i).gameObject.SetActive(false);
                    tINfo.GetChild(i).Find("SP_Star").GetComponent<UISprite>().enabled = false;
                }
                for (int i = 0; i < config.group_star_count; i++)
                {
                    tINfo.GetChild(i).gameObject.SetActive(true);
                    if (i < num)
                    {
                        tINfo.GetChild(i).Find("SP_Star").GetComponent<UISprite>().enabled = true;
                    }
                }
                tINfo.GetComponent<UIGrid>().Reposition();
            }
        }
        bool bEnable = PlayerData.Instance.bRankLeagueUnlock;//功能是否可用
        // When locked, only FR_Locked shows; tWait and tGrid are hidden too.
        tWait.parent.Find("FR_Locked").gameObject.SetActive(!bEnable);
        tWait.parent.Find("FR_Title").gameObject.SetActive(bEnable);

        tWait.gameObject.SetActive(bEnable);
        tGrid.gameObject.SetActive(bEnable);

        if (!bEnable)
        {
            // The unlock grade must have a config row, since its name and icon are read without a
            // null check.
            DataChampionConfig gradeConfig = TableChampionConfig.Instance.GetData(GameDefines.RankLeagueUnlockGrade);
            tWait.parent.Find("FR_Locked/FR_Top/LB_Request").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440781), Util.GetLanguageStr(gradeConfig.grade_name_id));
            tWait.parent.Find("FR_Locked/FR_Top/SP_GroupIcon").GetComponent<UISprite>().spriteName = gradeConfig.grade_cup_icon;
            // Returning here skips the rows, the title and the power and log requests, so they
            // keep whatever state they had.
            return;
        }

        // An empty list shows the waiting frame and skips everything below, including the power
        // and log requests.
        if (_infoList.Count == 0)
        {
            tWait.gameObject.SetActive(true);
            tGrid.gameObject.SetActive(false);
            return;
        }

        DataRankSeasonAccount floor = TableRankSeasonAccount.Instance.GetData(_floor);

        // Season headframes cycle through the award array: with 4 entries, season 6 uses index 2.
        DataItem headframeConfig = TableItem.Instance.GetData(GameDefines.RankLeagueHeadframeAwardArr[PlayerData.Instance.LeagueSeason % GameDefines.RankLeagueHeadframeAwardArr.Length]);

        int allcount = floor.maxPlayer;
        int cur = _infoList.Count;
        //升级
        int promote = 0;
        // Promotion places exist only when the floor is at least half full, and they scale up to
        // floor.promote when it is full. With maxPlayer 30, promote 5 and 20 players, promote =
        // ceil((0.667 - 0.5) × 2 × 5) = 2, and demote = ceil(20/30 × 5) = 4. With 14 players
        // (below 30/2 = 15), promote stays 0.
        if (cur >= allcount / 2)
        {
            promote = Mathf.CeilToInt(((float)cur / allcount - 0.5f) * 2 * floor.promote);
        }
        //降级
        int demote = Mathf.CeilToInt((float)cur / allcount * floor.demote);


        Transform up = tGrid.Find("FR_Promote");
        up.gameObject.SetActive(false);
        // The demote marker is not hidden here; only the marker slot reached in the loop below
        // sets its visibility.
        Transform down = tGrid.Find("FR_Demote");

        // Every row and every placed marker moves 90 units further down from this start.
        float _pos = 150f;
        int ad = 0;
        // Bananas run between the previous floor's maximum and this floor's maximum; floor 1 uses
        // 0 as the lower end.
        if (_floor > 1)
        {
            DataRankSeasonAccount floor1 = TableRankSeasonAccount.Instance.GetData(_floor - 1);
            ad = floor1.maxBananaAward;
        }
        // Number of grid children before the first player row; Ticking also starts at child 4.
        int txtCount = 4;
        // Stays 1 if the player is not in the list, which gives the small default scroll amount.
        int curCount = 1;
        // Rebuilt in rank order on every refresh and sent with GetPowerList at the end of this
        // method.
        ChallengeManager.Instance.userIdList.Clear();
        objList.Clear();
        for (int i = 0; i < _infoList.Count; i++)
        {
            // With no promotion places, the promote marker takes the slot above the first row and
            // shows only its locked label.
            if (i == 0 && promote == 0)
            {
                _pos -= 90;
                up.localPosition = new Vector3(0, _pos, 0);
                up.Find("LB_Promote").gameObject.SetActive(promote > 0);
                up.Find("LB_Promote").GetComponent<UILabel>().text = String.Format(Util.GetLanguageStr(440779), promote);
                up.Find("LB_PromoteLocked").gameObject.SetActive(promote == 0);

                up.gameObject.SetActive(true);
            }

            Transform tra = null;
            // Existing rows are reused by index; a new row is cloned only when the grid runs out.
            if (tGrid.childCount > i + txtCount)
            {
                tra = tGrid.GetChild(i + txtCount);
            }
            else
            {
                tra = Instantiate(tPerfab.gameObject, tGrid).transform;
                tra.localScale = Vector3.one * tPerfab.transform.localScale.x;
            }
            tra.gameObject.SetActive(true);
            // The row name is the user id; OnClickChallenge parses it from a button's parent and
            // RefreshLevel matches on it.
            tra.name = _infoList[i].id.ToString();

            _pos -= 90;
            tra.transform.localPosition = new Vector3(0, _pos, 0);
            tra.Find("LB_Name").GetComponent<UILabel>().text = _infoList[i].name;
            tra.Find("FR_Score/LB_Score").GetComponent<UILabel>().text = _infoList[i].score.ToString();

            tra.Find("FR_Me").gameObject.SetActive(_infoList[i].id == PlayerData.Instance.ID);

            if (_infoList[i].id == PlayerData.Instance.ID)
            {
                curCount = i;
            }

            // A lastOnlineTime of 0 means online; otherwise the offline label shows the time since
            // those ticks.
            tra.Find("FR_State/LB_Online").gameObject.SetActive(_infoList[i].lastOnlineTime == 0);
            tra.Find("FR_State/LB_OffLine").gameObject.SetActive(_infoList[i].lastOnlineTime > 0);

            tra.Find("FR_State/LB_OffLine").GetComponent<UILabel>().text = Util.GetTime04((int)(Util.GetCurrentDateTime() - new DateTime(_infoList[i].lastOnlineTime)).TotalSeconds);

            // Returns the chest id at index 0 and the count at index 1 for this 1-based rank.
            int[] idAndCounts = TableRankSeasonAccount.Instance.GetChestIDAndCounts(_floor, (i + 1), promote, demote, _infoList.Count);

            tra.Find("FR_Award/SP_Chest").GetComponent<UISprite>().spriteName = TableUnitChest.Instance.GetData(idAndCounts[0]).icon;
            tra.Find("FR_Award/SP_Chest/LB_Num").GetComponent<UILabel>().text = string.Format("x{0}", idAndCounts[1]);

            // Bananas fall linearly with rank. With ad 100, a floor maximum of 200 and 20 players,
            // rank 1 gets (2000 + 20×100)/20 = 200 and rank 20 gets (2000 + 1×100)/20 = 105.
            int count = (int)(((float)(ad * _infoList.Count + (_infoList.Count - (i)) * (floor.maxBananaAward - ad)) / _infoList.Count));
            tra.Find("FR_Award/SP_Banana/LB_Num").GetComponent<UILabel>().text = count.ToString();


            tra.Find("FR_Award/SP_Frame").GetComponent<UISprite>().spriteName = headframeConfig.icon;
            // The headframe sprite is assigned but kept hidden on every row.
            tra.Find("FR_Award/SP_Frame").gameObject.SetActive(false);

            // All three badge variants carry the rank number; only one is shown: the first for
            // rank 1, the second for ranks 2–3, the third from rank 4 on.
            for (int k = 0; k < 3; k++)
            {
                tra.Find("FR_Rank").GetChild(k).Find("LB_Rank").GetComponent<UILabel>().text = (i + 1).ToString();
            }
            tra.Find("FR_Rank").GetChild(0).gameObject.SetActive(i == 0);
            tra.Find("FR_Rank").GetChild(1).gameObject.SetActive(i == 1 || i == 2);
            tra.Find("FR_Rank").GetChild(2).gameObject.SetActive(i >= 3);

            ChallengeManager.Instance.userIdList.Add(_infoList[i].id);
            objList.Add(tra);

            // With promote 2, the promote marker goes right after the row at index 1, and every
            // later row shifts down one slot.
            if (i == promote - 1)
            {
                _pos -= 90;
                up.localPosition = new Vector3(0, _pos, 0);
                up.Find("LB_Promote").gameObject.SetActive(promote > 0);
                up.Find("LB_Promote").GetComponent<UILabel>().text = String.Format(Util.GetLanguageStr(440779), promote);
                up.Find("LB_PromoteLocked").gameObject.SetActive(promote == 0);
                up.gameObject.SetActive(true);
            }

            // The demote marker goes after row Count − demote − 1. With 20 players and demote 4,
            // that is after index 15, so the last four rows sit below it. With demote 0 it lands
            // after the last row but stays hidden.
            if (i == _infoList.Count - demote - 1)
            {
                _pos -= 90;
                down.localPosition = new Vector3(0, _pos, 0);
                down.Find("LB_Promote").GetComponent<UILabel>().text = String.Format(Util.GetLanguageStr(440780), demote);
                down.gameObject.SetActive(demote > 0);
            }
        }

        // Rows left over from a longer previous list are hidden, not destroyed.
        int iRemain = _infoList.Count + txtCount;

        for (int i = iRemain; i < tGrid.childCount; i++)
        {
            tGrid.GetChild(i).gameObject.SetActive(false);
        }

        tTitle.Find("FR_Picture/SP_FloorBg").GetComponent<UISprite>().spriteName = floor.icon_s;
        tTitle.Find("FR_Title/LB_FloorTitle").GetComponent<UILabel>().text = Util.GetLanguageStr(floor.floorNameID);

        // The season bonus row must exist and name at least three animals; they are shown in
        // frames FR_Animal_1..3.
        DataRankExtraScoreAdd extraAdd = TableRankExtraScoreAdd.Instance.GetCurSeasonData(_floor,_season);
        tTitle.Find("FR_Title/FR_HighLight/LB_ScoreBonus").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440776), extraAdd.addScoreEach);

        for (int i = 0; i < 3; i++)
        {
            DataAnimals animals = TableAnimals.Instance.GetData(extraAdd.animalIDs[i]);
            Util.SetItemIcon(tTitle.Find(string.Format("FR_Title/FR_HighLight/FR_Animal_{0}/SP_Icon", i + 1)).GetComponent<UISprite>(), animals.goodsIcon);
            // Animal quality is 1-based, so quality 1 uses QualityDefColor[0].
            tTitle.Find(string.Format("FR_Title/FR_HighLight/FR_Animal_{0}/SP_Frame", i + 1)).GetComponent<UISprite>().color = GameDefines.QualityDefColor[animals.quality - 1];
        }

        tWait.gameObject.SetActive(false);
        tGrid.gameObject.SetActive(true);

        if (p != null)
        {
            // The scroll target is the player's share of the list. Index 15 of 30 gives 0.5. Any
            // index of 8 or less scrolls to 0.01, near the top.
            float dt = curCount > 8 ? (float)curCount / _infoList.Count : 0.01f;
            StartCoroutine(DelayRefreshScrollView(dt));
        }
        if (PlayerData.Instance.bRankLeagueUnlock)
        {
            // The info and log flags are cleared before these requests. OnClickChallenge(null) and
            // ShowLogs set the same flags to true before making the same requests.
            ChallengeManager.Instance.isShowChallengeInfo = false;
            service.GetPowerList(ChallengeManager.Instance.userIdList);
            ChallengeManager.Instance.isShowLog = false;
            ChallengeManager.Instance.IsRankModel = false;
            service.GetLogList();
        }
    }
    IEnumerator DelayRefreshScrollView(float amount)
    {
        // Waits one frame before applying the vertical drag amount, so it acts after the rows
        // placed this frame.
        yield return 0;
        tGrid.parent.GetComponent<UIScrollView>().SetDragAmount(0, amount, false);
        tGrid.parent.GetComponent<UIScrollView>().UpdatePosition();
    }
    /// <summary>
    /// Also called with null by the settlement panels, so the floor list sits behind them and the
    /// up panel can find its target row by name.
    /// </summary>
    void OnClickMoreFloor(GameObject go)
    {
        tLeft.gameObject.SetActive(false);
        tRight.gameObject.SetActive(false);
        tButtons.gameObject.SetActive(false);
        tShowFloors.Find("FR_Information/FR_HighestRecord/LB_Value").gameObject.SetActive(_bestRank > 0);
        tShowFloors.Find("FR_Information/FR_HighestRecord/LB_None").gameObject.SetActive(_bestRank == 0);
        tShowFloors.Find("FR_Information/FR_HighestRecord/LB_Value").GetComponent<UILabel>().text =
            string.Format(Util.GetLanguageStr(440777), _bestFloor, _bestRank);

        tShowFloors.Find("FR_Information/FR_LastSeason/LB_Value").gameObject.SetActive(_lastRank > 0);
        tShowFloors.Find("FR_Information/FR_LastSeason/LB_None").gameObject.SetActive(_lastRank == 0);
        tShowFloors.Find("FR_Information/FR_LastSeason/LB_Value").GetComponent<UILabel>().text =
            string.Format(Util.GetLanguageStr(440777), _lastFloor, _lastRank);


        Transform _grid = tShowFloors.Find("ScrollView/grid");

        int idx = 0;
        // One entry per floor in the table's map order; each entry sits 200 units above the
        // previous one.
        foreach (var item in TableRankSeasonAccount.Instance.GetMap())
        {
            Transform tra = null;
            if (_grid.childCount > idx)
            {
                tra = _grid.GetChild(idx);
            }
            else
            {
                // New entries are cloned from the grid's first child, so at least one template
                // child must exist.
                tra = Instantiate(_grid.GetChild(0).gameObject, _grid).transform;

                tra.localScale = Vector3.one;
            }

            tra.name = item.Value.id.ToString();

            // Collects the distinct award types of the floor (the first field of each award
            // entry).
            List<int> list = new List<int>();
            foreach (var keyVal in item.Value.award)
            {
                if (!list.Contains(keyVal[0]))
                {
                    list.Add(keyVal[0]);
                }
            }
            // Only the item nodes 1001..1008 that exist in the prefab are toggled. For example, a
            // floor with award types 1001 and 1004 shows just those two nodes.
            for (int i = 1001; i < 1009; i++)
            {
                Transform tOrg = tra.Find(string.Format("FR_Title/FR_Award/FR_AwardList/FR_Item_{0}", i));
                if (tOrg != null)
                {
                    tOrg.gameObject.SetActive(list.Contains(i));
                }
            }
            tra.Find("FR_Title/FR_Award/FR_AwardList/FR_Item_Banana/LB_Num").GetComponent<UILabel>().text = item.Value.maxBananaAward.ToString();
            tra.Find("FR_Picture/SP_FloorBg").GetComponent<UISprite>().spriteName = item.Value.icon_m;
            tra.Find("FR_Title/LB_FloorTitle").GetComponent<UILabel>().text = Util.GetLanguageStr(item.Value.floorNameID);

            tra.localPosition = new Vector3(0, idx * 200, 0);

            idx++;

            tra.gameObject.SetActive(true);

            if (_floor == item.Value.id)
            {
                tra.Find("FR_Title/FR_Head").gameObject.SetActive(true);
                Util.SetPlayerIcon(tra.Find("FR_Title/FR_Head"), PlayerData.Instance.Icon,PlayerData.Instance.Headframe_ID,PlayerData.Instance.TopPlayerRank);
            }
            else
            {
                tra.Find("FR_Title/FR_Head").gameObject.SetActive(false);
            }
            //保底
            if (_bestFloor >= item.Value.id || _floor >= item.Value.id)
            {
                tra.Find("FR_Locked").gameObject.SetActive(false);
            }
            else
            {
                tra.Find("FR_Locked/LB_FloorName").GetComponent<UILabel>().text = Util.GetLanguageStr(item.Value.floorNameID);
                tra.Find("FR_Locked/SP_FloorBg").GetComponent<UISprite>().spriteName = item.Value.icon_m;
                tra.Find("FR_Locked/LB_FirstReach").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440778), item.Value.firstAchieveAward);
                tra.Find("FR_Locked").gameObject.SetActive(true);
            }

        }

        tShowFloors.gameObject.SetActive(true);
    }

    /// <summary>
    /// A row or log button passes its GameObject; a null argument means a repeat challenge driven
    /// by the GameConfige flags.
    /// </summary>
    void OnClickChallenge(GameObject go)
    {
        if (go != null)
        {
            // The button's parent is named after the opponent's user id, so the parse expects that
            // naming.
            _clickPlayerId = int.Parse(go.transform.parent.name);
            ChallengeManager.Instance.enemyId = _clickPlayerId;
            // An opponent already beaten only gets a message; no popup opens.
            if (ChallengeManager.Instance.isSuccessPlayer(_clickPlayerId))
            {
                FloatWord.text = Util.GetLanguageStr(440916);
                return;
            }
            ShowChallengeInfo();
        }
        else
        {
            // The repeat flags are read and cleared here so the challenge is not repeated on the
            // next open.
            if (GameConfige.chanlengeIsAgin)
            {
                _clickPlayerId = GameConfige.chanlengeEnemyId;
                GameConfige.chanlengeIsAgin = false;
                GameConfige.chanlengeEnemyId = 0;
            }
            else if (GameConfige.challengeLogAgain)
            {
                _clickPlayerId = GameConfige.chanlengeLogEnemyId;
                GameConfige.challengeLogAgain = false;
                GameConfige.chanlengeLogEnemyId = 0;
            }
            // This path does not open the popup itself; it sets the info flag and requests the
            // power list.
            ChallengeManager.Instance.isShowChallengeInfo = true;
            service.GetPowerList(ChallengeManager.Instance.userIdList);
        }
    }
    /// <summary>
    /// Fills both sides of the challenge popup, picks which of Fight, Retry and Video Retry to
    /// show, computes the score reward, and rebinds the button handlers.
    /// </summary>
    public void ShowChallengeInfo()
    {
        ChallengeManager.Instance.GetEnemyLevel(_clickPlayerId);
        // Depth 31 puts the popup above the ladder; the ticket and buy panels use 32 to draw above
        // it.
        _tFrChallengeMePanel.parent.GetComponent<UIPanel>().depth = 31;
        _tFrChallengeMePanel.parent.gameObject.SetActive(true);
        ShowChallengeMe(_tFrChallengeMePanel);
        ShowChallengeEnemy(_tFrChallengeEnemyPanel);
        // Chooses between two descriptions by whether the challenge count is a multiple of
        // expendChallengeCount. With expend 3, counts 0, 3 and 6 use the first text. Both texts
        // show the value of client config 10130 plus one.
        _tFrChallengeMePanel.parent.Find("LB_Des").GetComponent<UILabel>().text = ChallengeManager.Instance.ChallengeEnemyCount(_clickPlayerId) % ChallengeManager.Instance.expendChallengeCount == 0 ? string.Format(Util.GetLanguageStr(440862), int.Parse(TableClientConfig.Instance.GetData(10130).value) + 1) : string.Format(Util.GetLanguageStr(440922), int.Parse(TableClientConfig.Instance.GetData(10130).value) + 1);
        // With expend 3: an opponent not yet fought shows Fight. Count 1 with two replays left
        // shows Retry. No replays left shows Video Retry. A count that is a multiple of 3 shows
        // Fight again.
        _tFrChallengeMePanel.parent.Find("FR_Buttons/BT_Fight").gameObject.SetActive(!ChallengeManager.Instance.GetIsChallenge(_clickPlayerId) || ChallengeManager.Instance.ChallengeEnemyCount(_clickPlayerId) % ChallengeManager.Instance.expendChallengeCount == 0);
        _tFrChallengeMePanel.parent.Find("FR_Buttons/BT_Retry").gameObject.SetActive(ChallengeManager.Instance.GetIsChallenge(_clickPlayerId) && ChallengeManager.Instance.RepleyPlay(_clickPlayerId) > 0 && ChallengeManager.Instance.ChallengeEnemyCount(_clickPlayerId) % ChallengeManager.Instance.expendChallengeCount != 0);
        _tFrChallengeMePanel.parent.Find("FR_Buttons/BT_VideoRetry").gameObject.SetActive(ChallengeManager.Instance.GetIsChallenge(_clickPlayerId) && (ChallengeManager.Instance.RepleyPlay(_clickPlayerId) <= 0));
        _tFrChallengeMePanel.parent.Find("FR_Buttons/BT_Retry/LB_Num").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440861), ChallengeManager.Instance.RepleyPlay(_clickPlayerId));
        int score1 = ChallengeManager.Instance.Tower(PlayerData.Instance.ID).score;
        int score2 = ChallengeManager.Instance.Tower(_clickPlayerId).score;
        // The reward factor follows an arctangent of the relative score gap, so it lies between 0
        // and 2×_x, and equal scores give exactly _x. With scores 1000 and 1500, k 1 and _x 0.1:
        // atan(0.5) = 0.464, giving f = 0.1 × 1.295 = 0.1295 and a reward of (int)(1500 × 0.1295)
        // = 194.
        float _x = Util.ParseFloat(TableClientConfig.Instance.GetData(10138).value.Split(',')[0]);
        float k = Util.ParseFloat(TableClientConfig.Instance.GetData(10139).value);
        float arctan = (float)Math.Atan((score2 - score1) / (float)score1 * k);
        float f = _x * (arctan * 2 / Mathf.PI + 1);
        _tFrChallengeMePanel.parent.Find("LB_Reward").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440883), (int)(score2 *f));
        // After the ad finishes, the challenge is sent as a watched retry that does not consume a
        // ticket.
        UIEventListener.Get(_tFrChallengeMePanel.parent.Find("FR_Buttons/BT_VideoRetry").gameObject).onClick = go1 =>
         {
             SystemBasis<AdManager>.Instance.ShowAd((int)Define.AdFunc.LeagueAgain, () =>
            {
                ChallengeManager.Instance.isReduceTickets = false;
                ChallengeManager.Instance.isWatch = true;
                service.SetChallengeUserInfo(_clickPlayerId);
            });
         };
        UIEventListener.Get(_tFrChallengeMePanel.parent.Find("FR_Buttons/BT_Retry").gameObject).onClick = go1 =>
        {
            ChallengeManager.Instance.isWatch = false;
            ChallengeManager.Instance.isReduceTickets = false;
            service.SetChallengeUserInfo(_clickPlayerId);
        };
        // Fight consumes a ticket: the request is sent, and the watch and ticket flags are set
        // right after it.
        UIEventListener.Get(_tFrChallengeMePanel.parent.Find("FR_Buttons/BT_Fight").gameObject).onClick = go1 =>
        {
            if (ChallengeManager.Instance.TicketsCount > 0)
            {
                service.SetChallengeUserInfo(_clickPlayerId);
                ChallengeManager.Instance.isWatch = false;
                ChallengeManager.Instance.isReduceTickets = true;
            }
            else
            {
                // With no tickets, Fight opens the ticket popup above the challenge popup instead
                // of starting a fight.
                tFRBuyPanel.GetComponent<UIPanel>().depth = 32;
                OnClickBuy(null);
            }
        };
        // Closing the popup lets pending defence reports show.
        UIEventListener.Get(_tFrChallengeMePanel.parent.Find("BT_Close").gameObject).onClick = go1 =>
        {
            _tFrChallengeMePanel.parent.gameObject.SetActive(false);
            ReportPanel();
        };
        UIEventListener.Get(_tFrChallengeMePanel.parent.Find("FR_Bg/SP_BgMask").gameObject).onClick = go1 =>
         {
             _tFrChallengeMePanel.parent.gameObject.SetActive(false);
             ReportPanel();
         };
    }

    /// <summary>
    /// Fills the player's side of the popup. RankCount is a 0-based rank: 0 shows FR_1, 1 or 2 show
    /// FR_23, and higher values show FR_More, each labelled with the rank plus one.
    /// </summary>
    void ShowChallengeMe(Transform tra)
    {
        tra.Find("LB_Name").GetComponent<UILabel>().text = ChallengeManager.Instance.Tower(PlayerData.Instance.ID).name;
        tra.GetComponent<SyncIconItem>().InitIconItem(ChallengeManager.Instance.Tower(PlayerData.Instance.ID).id, tra.Find("FR_Head"));
        tra.Find("FR_Head/LB_Level").GetComponent<UILabel>().text =ChallengeManager.Instance.GetEnemyLevel(PlayerData.Instance.ID).ToString();
        tra.Find("FR_Power/LB_Power").GetComponent<UILabel>().text = PlayerData.Instance.GetPlayerPower().ToString();
        tra.Find("FR_Score/LB_Score").GetComponent<UILabel>().text = ChallengeManager.Instance.Tower(PlayerData.Instance.ID).score.ToString();
        tra.Find("FR_Rank/FR_1").gameObject.SetActive(ChallengeManager.Instance.RankCount(PlayerData.Instance.ID) == 0);
        tra.Find("FR_Rank/FR_23").gameObject.SetActive(ChallengeManager.Instance.RankCount(PlayerData.Instance.ID) == 1 || ChallengeManager.Instance.RankCount(PlayerData.Instance.ID) == 2);
        tra.Find("FR_Rank/FR_More").gameObject.SetActive(ChallengeManager.Instance.RankCount(PlayerData.Instance.ID) > 2);
        for (int i = 0; i < tra.Find("FR_Rank").childCount; i++)
        {
            tra.Find("FR_Rank").GetChild(i).Find("LB_Rank").GetComponent<UILabel>().text = (ChallengeManager.Instance.RankCount(PlayerData.Instance.ID) + 1).ToString();
        }
    }

    /// <summary>
    /// Same layout as ShowChallengeMe for _clickPlayerId, except that power comes from
    /// GetEnemyPower.
    /// </summary>
    void ShowChallengeEnemy(Transform tra)
    {
        tra.Find("LB_Name").GetComponent<UILabel>().text = ChallengeManager.Instance.Tower(_clickPlayerId).name;
        tra.GetComponent<SyncIconItem>().InitIconItem(ChallengeManager.Instance.Tower(_clickPlayerId).id, tra.Find("FR_Head"));
        tra.Find("FR_Head/LB_Level").GetComponent<UILabel>().text = ChallengeManager.Instance.GetEnemyLevel(_clickPlayerId).ToString();
        tra.Find("FR_Power/LB_Power").GetComponent<UILabel>().text = ChallengeManager.Instance.GetEnemyPower(_clickPlayerId).ToString();
        tra.Find("FR_Score/LB_Score").GetComponent<UILabel>().text = ChallengeManager.Instance.Tower(_clickPlayerId).score.ToString();
        tra.Find("FR_Rank/FR_1").gameObject.SetActive(ChallengeManager.Instance.RankCount(_clickPlayerId) == 0);
        tra.Find("FR_Rank/FR_23").gameObject.SetActive(ChallengeManager.Instance.RankCount(_clickPlayerId) == 1 || ChallengeManager.Instance.RankCount(_clickPlayerId) == 2);
        tra.Find("FR_Rank/FR_More").gameObject.SetActive(ChallengeManager.Instance.RankCount(_clickPlayerId) > 2);
        for (int i = 0; i < tra.Find("FR_Rank").childCount; i++)
        {
            tra.Find("FR_Rank").GetChild(i).Find("LB_Rank").GetComponent<UILabel>().text = (ChallengeManager.Instance.RankCount(_clickPlayerId) + 1).ToString();
        }
    }

    /// <summary>
    /// Shows unread defence results, the banana payout and the player's defensive formation. Every
    /// close path except escape marks the logs read.
    /// </summary>
    public void ShowDefenceReport()
    {
        _tFRDefenceReportPanel.gameObject.SetActive(true);
        SystemBasis<NoticeManager>.Instance.SetChallengeNotice();
        UIEventListener.Get(_tFRDefenceReportPanel.Find("BT_Close").gameObject).onClick = go =>
        {
            service.ReadOverLog();
            ChallengeManager.Instance.unchallengeBattleLog.Clear();
            ChallengeManager.Instance.UnReadLogCount = 0;
            _tFRDefenceReportPanel.gameObject.SetActive(false);
        };
        UIEventListener.Get(_tFRDefenceReportPanel.Find("FR_Bg/SP_BgMask").gameObject).onClick = go =>
        {
            service.ReadOverLog();
            ChallengeManager.Instance.unchallengeBattleLog.Clear();
            ChallengeManager.Instance.UnReadLogCount = 0;
            _tFRDefenceReportPanel.gameObject.SetActive(false);
        };
        // View marks the logs read and then requests the log list with isShowLog set.
        UIEventListener.Get(_tFRDefenceReportPanel.Find("BT_View").gameObject).onClick = go =>
        {
            service.ReadOverLog();
            ChallengeManager.Instance.unchallengeBattleLog.Clear();
            ChallengeManager.Instance.UnReadLogCount = 0;
            ChallengeManager.Instance.isShowLog = true;
            service.GetLogList();
        };
        // UnReadLog returns two counts separated by '/'; the second is shown as wins and the first
        // as losses, so "2/5" means 5 wins and 2 losses.
        _tFRDefenceReportPanel.Find("FR_Win/LB_Num").GetComponent<UILabel>().text = ChallengeManager.Instance.UnReadLog().Split('/')[1];
        _tFRDefenceReportPanel.Find("FR_Lose/LB_Num").GetComponent<UILabel>().text = ChallengeManager.Instance.UnReadLog().Split('/')[0]; 
        _tFRDefenceReportPanel.Find("FR_Reward/LB_Num").GetComponent<UILabel>().text = ChallengeManager.Instance.onReadGiveBanana.ToString() ;
        //宠物级阵容
        FormationData formation = PlayerData.Instance.playerFormationsList[3];
        // The formation at index 3 is shown, so at least four formations must exist. formationID 1
        // to 3 selects one of three layout children; any other value leaves formationTrm null.
        Transform referTrm = _tFRDefenceReportPanel.Find("FR_Tree/FR_Tree");
        Transform formationTrm = null;
        for (int i = 0; i < 3; i++)
        {
            Transform t = referTrm.GetChild(i);
            if (i == formation.formationID - 1)
            {
                t.gameObject.SetActive(true);
                formationTrm = t;
            }
            else
            {
                t.gameObject.SetActive(false);
            }
        }
        // Each slot is filled by posID, checking boards before actors; slots with neither keep
        // their current sprites and ids.
        foreach (CanReplacedObj obj in formationTrm.GetComponentsInChildren<CanReplacedObj>())
        {
            if (formation.boardsDic.ContainsKey(obj.info.posID))
            {
                NewBoardData b = formation.boardsDic[obj.info.posID];
                Transform t1 = obj.transform.Find("SP_Stick");
                Transform t2 = obj.transform.Find("SP_Rope");
                Transform t3 = obj.transform.Find("SP_Knot");
                DataBoards data = TableBoards.Instance.GetData(b.TypeID);
                Util.SetItemIcon(t1.GetComponent<UISprite>(), data.icon);
                Util.SetItemIcon(t2.GetComponent<UISprite>(), data.ropeIcon);
                Util.SetItemIcon(t3.GetComponent<UISprite>(), data.knotIcon);
                obj.info.typeID = b.TypeID;
                obj.info.keyID = b.KeyID;
            }
            else if (formation.actorsDic.ContainsKey(obj.info.posID))
            {
                NewActorData a = formation.actorsDic[obj.info.posID];
                Util.SetItemIcon(obj.GetComponent<UISprite>(), TableAnimals.Instance.GetData(a.TypeID).icon);
                obj.info.typeID = a.TypeID;
                obj.info.keyID = a.KeyID;
            }
        }
    }

    /// <summary>
    /// Requests the logs with isShowLog set; ShowLogInfo draws them when the list arrives.
    /// </summary>
    void ShowLogs(GameObject go)
    {
        ChallengeManager.Instance.isShowLog = true;
        service.GetLogList();
    }

    /// <summary>
    /// Resets the challenge side: it clears cached powers, hides the log, report and challenge
    /// overlays, switches the Team and Log buttons by IsJoinRank, and updates ticket labels. It
    /// then requests ticket time, vouchers, unread logs and the player's own challenge info.
    /// </summary>
    void RefreshUI()
    {
        ChallengeManager.Instance.powerItem.Clear();
        _tFRLogsPanel.gameObject.SetActive(false);
        _tFRDefenceReportPanel.gameObject.SetActive(false);
        _tFrChallengeMePanel.parent.gameObject.SetActive(false);
        // The value of client config 10131 is the ticket cap in every comparison on this panel;
        // the regen countdown shows only below it.
        tGrid.Find("FR_Ticket/FR_Tickets/LB_TimeCount").gameObject.SetActive(ChallengeManager.Instance.TicketsCount < int.Parse(TableClientConfig.Instance.GetData(10131).value));
        tButtons.Find("BT_Team").gameObject.SetActive(ChallengeManager.Instance.IsJoinRank());
        tButtons.Find("BT_Log").gameObject.SetActive(ChallengeManager.Instance.IsJoinRank());
        tButtons.Find("BT_Team_Locked").gameObject.SetActive(!ChallengeManager.Instance.IsJoinRank());
        tButtons.Find("BT_Log_Locked").gameObject.SetActive(!ChallengeManager.Instance.IsJoinRank());
        UIEventListener.Get(tButtons.Find("BT_Log").gameObject).onClick = ShowLogs;
        UIEventListener.Get(tButtons.Find("BT_Team").gameObject).onClick = (go) =>
        {
            // With at least four formations, the previous map choice is remembered and map 4 is
            // selected; otherwise the room opens with the current selection.
            if (PlayerData.Instance.playerFormationsList.Count >= 4)//进入天梯的第一天至少有四个阵容
            {
                PlayerData.Instance.playerLastSelectMapID = PlayerData.Instance.playerSelectMapID;
                PlayerData.Instance.playerSelectMapID = 4;//天梯挑战备战界面使用天梯阵容
            }
            SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_MyRoomNew, null);
        };
        tGrid.Find("FR_Ticket/FR_Tickets/LB_TicketNum").GetComponent<UILabel>().text = ChallengeManager.Instance.TicketsCount + "/" + TableClientConfig.Instance.GetData(10131).value;
        DataItem headframeConfig = TableItem.Instance.GetData(GameDefines.RankLeagueHeadframeAwardArr[PlayerData.Instance.LeagueSeason % GameDefines.RankLeagueHeadframeAwardArr.Length]);
        if (headframeConfig != null)
        {
            Util.SetItemIcon(tGrid.Find("FR_Promote/LB_Promote/SP_Frame").GetComponent<UISprite>(), headframeConfig.icon);
        }
        // The last-use time is requested only while tickets are below the cap.
        if (ChallengeManager.Instance.TicketsCount < int.Parse(TableClientConfig.Instance.GetData(10131).value))
        {
            service.GetLastUseTicketTime();
        }
        service.RefreshVouchers();
        service.GetUnReadLogResult();
        service.SetChallengeUserInfo(PlayerData.Instance.ID);
        ChallengeManager.Instance.isSeasonOver = false;
    }

    /// <summary>
    /// Runs once per second. It updates the reset countdown on rows and log entries, and, when the
    /// ladder is unlocked, the ticket regen countdown and the ticket price.
    /// </summary>
    void Ticking(EventParam param)
    {
        var time_now = Util.GetCurrentDateTime();
        // Counts down to the next local midnight: at 22:15:30 the label gets 6270 seconds.
        System.DateTime next_day = new System.DateTime(time_now.Year, time_now.Month, time_now.Day).AddDays(1);
        timeCountDowm = Util.GetTime01((int)(next_day - time_now).TotalSeconds);
        // Starts at child 4, the first player row, matching txtCount in RefreshUI.
        for (int i = 4; i < tGrid.childCount; i++)
        {
            tGrid.GetChild(i).transform.Find("BT_Finish/LB_Reset").GetComponent<UILabel>().text = timeCountDowm;
        }
        for (int i = 0; i < _tFRLogsPanel.Find("Scrollview/grid").childCount; i++)
        {
            _tFRLogsPanel.Find("Scrollview/grid").GetChild(i).Find("BT_Finish/LB_Reset").GetComponent<UILabel>().text = timeCountDowm;
        }
        if (PlayerData.Instance.bRankLeagueUnlock)
        {
            tGrid.Find("FR_Ticket/FR_Tickets/LB_TimeCount").gameObject.SetActive(ChallengeManager.Instance.TicketsCount < int.Parse(TableClientConfig.Instance.GetData(10131).value));
            if (ChallengeManager.Instance.TicketsCount < int.Parse(TableClientConfig.Instance.GetData(10131).value))
            {
                // The remaining regen time is (timeAddEight − now) in ticks, divided by
                // GameDefines._tick_to_sec.
                tGrid.Find("FR_Ticket/FR_Tickets/LB_TimeCount").GetComponent<UILabel>().text = String.Format(Util.GetLanguageStr(440932), Util.GetTimeSimple01((int)((ChallengeManager.Instance.timeAddEight.Ticks - time_now.Ticks) / GameDefines._tick_to_sec)));
                long timer = ChallengeManager.Instance.timeGetTickets.Ticks;
                residueTime = (int)(Util.GetCurrentDateTime() - new DateTime(timer)).TotalSeconds;
                // The price falls linearly across a 28800-second window: 7200 seconds in with a
                // full price of 40 gives (28800 − 7200)/28800 × 40 = 30.
                float dt = (28800 - residueTime) / 28800f;
                expendDiamond = (int)(dt * int.Parse(TableClientConfig.Instance.GetData(10132).value));
            }
            _tFRChallengeTicket.Find("FR_Buttons/BT_Buy/LB_Button").GetComponent<UILabel>().text = expendDiamond.ToString();
            _tFRChallengeTicket.Find("LB_Tips").GetComponent<UILabel>().text = ChallengeManager.Instance.TicketsCount < int.Parse(TableClientConfig.Instance.GetData(10131).value) ? string.Format(Util.GetLanguageStr(440934), Util.GetTimeSimple01((int)((ChallengeManager.Instance.timeAddEight.Ticks - time_now.Ticks) / GameDefines._tick_to_sec))) : Util.GetLanguageStr(440936);
            _tFRChallengeTicket.Find("FR_Buttons/BT_Buy/LB_Effect").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440947), Util.GetTimeSimple01((int)((ChallengeManager.Instance.timeAddEight.Ticks - time_now.Ticks) / GameDefines._tick_to_sec)));
        }
    }

    /// <summary>
    /// A server report opens only when no other overlay is open; otherwise ReportPanel shows it
    /// when that overlay closes.
    /// </summary>
    void ShowReoprt(EventParam param)
    {
        if (!GetShowReport())
        {
            ShowDefenceReport();
        }
    }

    /// <summary>
    /// Draws the battle-log popup from ChallengeManager.challengeBattleLog and handles a pending
    /// repeat challenge from a log.
    /// </summary>
    public void ShowLogInfo()
    {
        // With no logs, all old entries are hidden; with logs, only the entries rewritten below
        // change.
        if (_tFRLogsPanel.Find("Scrollview/grid").childCount > 0 && ChallengeManager.Instance.challengeBattleLog.Count == 0)
        {
            for (int j = 0; j < _tFRLogsPanel.Find("Scrollview/grid").childCount; j++)
            {
                _tFRLogsPanel.Find("Scrollview/grid").GetChild(j).gameObject.SetActive(false);
            }
        }
        // A repeat challenge started from a log screen is resumed here once the logs are loaded.
        if (GameConfige.challengeLogAgain && GameConfige.chanlengeLogEnemyId > 0)
        {
            OnClickChallenge(null);
        }
        _tFRLogsPanel.gameObject.SetActive(true);
        // FR_LogPrefab is only the clone template and stays hidden.
        _tFRLogsPanel.Find("Scrollview/FR_LogPrefab").gameObject.SetActive(false);
        UIEventListener.Get(_tFRLogsPanel.Find("BT_Close").gameObject).onClick = go1 =>
         {
             _tFRLogsPanel.gameObject.SetActive(false);
             ReportPanel();
         };
        UIEventListener.Get(_tFRLogsPanel.Find("FR_Bg/SP_BgMask").gameObject).onClick = go1 =>
        {
            _tFRLogsPanel.gameObject.SetActive(false);
            ReportPanel();
        };
        int i = 0;
        List<ChallengeLogInfo> logInfoResults = new List<ChallengeLogInfo>();
        // Error results are dropped, and each log can contribute several results.
        foreach (ChallengeBattleLog log in ChallengeManager.Instance.challengeBattleLog)
        {
            foreach (ChallengeLogInfo _logInfo in log.Results)
            {
                if (_logInfo.type != ChallengeBattle.Result.Error)
                {
                    logInfoResults.Add(_logInfo);
                }
            }
        }
        // Newest results come first.
        logInfoResults = logInfoResults.OrderByDescending(r => r.FinishTime).ToList();

        foreach (ChallengeLogInfo logInfo in logInfoResults)
        {
            ChallengeBattleLog challengeLog = logInfo.Log;
            Transform tra = null;
            // Results filtered out by IsShowLogInfo take no slot, because i advances only for
            // shown entries.
            if (ChallengeManager.Instance.IsShowLogInfo(logInfo.ID))
            {
                string des = Util.GetTime04((int)((Util.GetCurrentDateTime().Ticks - logInfo.FinishTime.Ticks) / GameDefines._tick_to_sec));
                if (i >= _tFRLogsPanel.Find("Scrollview/grid").childCount)
                {
                    // New entries are placed 145 units apart from y = 180 (i = 2 gives −110);
                    // reused entries keep their position.
                    GameObject go = ((Transform)Instantiate(_tFRLogsPanel.Find("Scrollview/FR_LogPrefab"))).gameObject;
                    go.transform.SetParent(_tFRLogsPanel.Find("Scrollview/grid"));
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = new Vector3(0, 180 - i * 145, 0);
                    tra = go.transform;
                    i++;
                }
                else
                {
                    tra = _tFRLogsPanel.Find("Scrollview/grid").GetChild(i);
                    i++;
                }
                tra.gameObject.SetActive(true);
                // The entry is named after the opponent, so OnClickChallenge can parse it from a
                // button's parent.
                tra.name = challengeLog.AttackUserID == PlayerData.Instance.ID ? challengeLog.GuardUserID.ToString() : challengeLog.AttackUserID.ToString();
                // Win or lose is judged from the player's side: an attack that succeeds or a
                // defence against a failed attack is a win.
                tra.Find("SP_WinBg").gameObject.SetActive((challengeLog.AttackUserID == PlayerData.Instance.ID && logInfo.type == ChallengeBattle.Result.Success) || (challengeLog.GuardUserID == PlayerData.Instance.ID && logInfo.type == ChallengeBattle.Result.Failed));
                tra.Find("SP_LoseBg").gameObject.SetActive((challengeLog.AttackUserID == PlayerData.Instance.ID && logInfo.type == ChallengeBattle.Result.Failed) || (challengeLog.GuardUserID == PlayerData.Instance.ID && logInfo.type == ChallengeBattle.Result.Success));
                // The player's own head is always FR_Head_1 and the opponent's is FR_Head_2,
                // whichever side attacked.
                if (challengeLog.AttackUserID == PlayerData.Instance.ID)
                {
                    tra.Find("FR_Head_2").GetComponent<SyncIconItem>().InitIconItem(challengeLog.GuardUserID, tra.Find("FR_Head_2"));
                    tra.Find("FR_Head_1").GetComponent<SyncIconItem>().InitIconItem(challengeLog.AttackUserID, tra.Find("FR_Head_1"));
                    tra.Find("FR_Head_1/SP_Icon").gameObject.SetActive(true);
                    tra.Find("FR_Head_1/LB_Win").gameObject.SetActive(logInfo.type == ChallengeBattle.Result.Success);
                    tra.Find("FR_Head_2/LB_Win").gameObject.SetActive(logInfo.type == ChallengeBattle.Result.Failed);
                    tra.Find("FR_Head_1/FR_Power/LB_Power").GetComponent<UILabel>().text = logInfo.AttackPower.ToString();
                    tra.Find("FR_Head_2/FR_Power/LB_Power").GetComponent<UILabel>().text = logInfo.GuardPower.ToString();
                    // Positive changes get a leading "+"; zero and negative values print as they
                    // are.
                    tra.Find("LB_ScoreChange").GetComponent<UILabel>().text = logInfo.AttackScoreAlter > 0 ? ("+" + logInfo.AttackScoreAlter) : logInfo.AttackScoreAlter.ToString();
                    if (logInfo.AttackScoreAlter == 0)
                    {
                       tra.Find("LB_ScoreChange").GetComponent<UILabel>().text = logInfo.AttackScoreAlter.ToString();
                    }
                    if (logInfo.type == ChallengeBattle.Result.Success)
                    {
                        tra.Find("LB_Des").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440863), challengeLog.GuardName) + "(" + des + ")";                    
                    }
                    else if (logInfo.type == ChallengeBattle.Result.Failed)
                    {
                        tra.Find("LB_Des").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440864), challengeLog.GuardName) + "(" + des + ")";
                    }

                }
                else
                {
                    tra.Find("FR_Head_2").GetComponent<SyncIconItem>().InitIconItem(challengeLog.AttackUserID, tra.Find("FR_Head_2"));
                    tra.Find("FR_Head_1").GetComponent<SyncIconItem>().InitIconItem(challengeLog.GuardUserID, tra.Find("FR_Head_1"));
                    tra.Find("FR_Head_2/LB_Win").gameObject.SetActive(logInfo.type == ChallengeBattle.Result.Success);
                    tra.Find("FR_Head_1/LB_Win").gameObject.SetActive(logInfo.type == ChallengeBattle.Result.Failed);
                    tra.Find("FR_Head_2/FR_Power/LB_Power").GetComponent<UILabel>().text = logInfo.AttackPower.ToString();
                    tra.Find("FR_Head_1/FR_Power/LB_Power").GetComponent<UILabel>().text = logInfo.GuardPower.ToString();
                    tra.Find("LB_ScoreChange").GetComponent<UILabel>().text = logInfo.GuardScoreAlter > 0 ? ("+" + logInfo.GuardScoreAlter) : logInfo.GuardScoreAlter.ToString();
                    if (logInfo.GuardScoreAlter == 0)
                    {
                        tra.Find("LB_ScoreChange").GetComponent<UILabel>().text = logInfo.GuardScoreAlter.ToString();
                    }
                    if (logInfo.type == ChallengeBattle.Result.Success)
                    {
                        tra.Find("LB_Des").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440865), challengeLog.AttackName) + "(" + des + ")";
                    }
                    else if (logInfo.type == ChallengeBattle.Result.Failed)
                    {
                        tra.Find("LB_Des").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440866), challengeLog.AttackName) + "(" + des + ")";
                    }
                }

                int id = challengeLog.AttackUserID == PlayerData.Instance.ID ? challengeLog.GuardUserID : challengeLog.AttackUserID;
                // Challenge shows for an opponent not yet fought, or one not beaten whose count is
                // a multiple of expendChallengeCount. Retry covers the other unbeaten cases.
                // Finish shows once the opponent is beaten.
                tra.transform.Find("BT_Challenge").gameObject.SetActive(!ChallengeManager.Instance.GetIsChallenge(id) || (!ChallengeManager.Instance.GetIsWinChallenge(id) && ChallengeManager.Instance.ChallengeEnemyCount(id) % ChallengeManager.Instance.expendChallengeCount == 0));
                tra.transform.Find("BT_Retry").gameObject.SetActive(ChallengeManager.Instance.GetIsChallenge(id) && !ChallengeManager.Instance.GetIsWinChallenge(id) && ChallengeManager.Instance.ChallengeEnemyCount(id) % ChallengeManager.Instance.expendChallengeCount != 0);
                tra.transform.Find("BT_Finish").gameObject.SetActive(ChallengeManager.Instance.GetIsChallenge(id) && ChallengeManager.Instance.GetIsWinChallenge(id));
                if (ChallengeManager.Instance.GetIsChallenge(id) && !ChallengeManager.Instance.GetIsWinChallenge(id))
                {
                    tra.transform.Find("BT_Retry/LB_Num").GetComponent<UILabel>().text = ChallengeManager.Instance.RepleyPlay(id).ToString();
                }
                // Replay requests record the battle key and BackUI, so leaving the replay returns
                // to this panel.
                UIEventListener.Get(tra.Find("BT_View").gameObject).onClick = go1 =>
                 {
                     NetManager.Instance.RequestWatchReplay((int)Battle.WatchReplayType.ChallengeLog, logInfo.ID);
                     GameConfige.BattleKey = logInfo.ID;
                     GameConfige.BackUI = EUIResID.UIID_RankMode;
                     ChallengeManager.Instance.cBattleID_Repley = challengeLog.CBattleID;
                     ChallengeManager.Instance.resultLogId = logInfo.ID;
                 };
                UIEventListener.Get(tra.Find("BT_Finish").gameObject).onClick = go =>
                 {
                     FloatWord.text = Util.GetLanguageStr(440916);
                 };
                UIEventListener.Get(tra.transform.Find("BT_Challenge").gameObject).onClick = OnClickChallenge;
                UIEventListener.Get(tra.transform.Find("BT_Retry").gameObject).onClick = OnClickChallenge;
            }
        }
    }
    /// <summary>
    /// Writes defence power onto ladder rows whose name equals a power item's UserID, scanning from
    /// child 3. Rows without a matching item keep their old text.
    /// </summary>
    public void RefreshLevel()
    {
        for (int i = 0; i < ChallengeManager.Instance.powerItem.Count; i++)
        {
            for (int j = 3; j < tGrid.childCount; j++)
            {
                if (tGrid.GetChild(j).name == ChallengeManager.Instance.powerItem[i].UserID.ToString())
                {
                    tGrid.GetChild(j).Find("FR_DefencePower/LB_DefencePower").GetComponent<UILabel>().text = ChallengeManager.Instance.powerItem[i].GuardPower.ToString();
                }
            }
        }
    }

    /// <summary>
    /// Labels change only after a successful refresh while the panel is active; the popup buttons
    /// are switched in every case.
    /// </summary>
    public void RefreshTickets(bool isSuccess)
    {
        if (isSuccess == true && gameObject.activeInHierarchy)//玩家刷新体力
        {
            tGrid.Find("FR_Ticket/FR_Tickets/LB_TicketNum").GetComponent<UILabel>().text = ChallengeManager.Instance.TicketsCount + "/" + TableClientConfig.Instance.GetData(10131).value;
            _tFRChallengeTicket.Find("FR_Item/LB_Num").GetComponent<UILabel>().text = ChallengeManager.Instance.TicketsCount + "/" + TableClientConfig.Instance.GetData(10131).value;
            tGrid.Find("FR_Ticket/FR_Tickets/LB_TimeCount").gameObject.SetActive(ChallengeManager.Instance.TicketsCount < int.Parse(TableClientConfig.Instance.GetData(10131).value));
        }
        // Below the cap the popup offers Video and Buy; at the cap it shows only OK.
        _tFRChallengeTicket.Find("FR_Buttons/BT_Video").gameObject.SetActive(ChallengeManager.Instance.TicketsCount < int.Parse(TableClientConfig.Instance.GetData(10131).value));
        _tFRChallengeTicket.Find("FR_Buttons/BT_Buy").gameObject.SetActive(ChallengeManager.Instance.TicketsCount < int.Parse(TableClientConfig.Instance.GetData(10131).value));
        _tFRChallengeTicket.Find("FR_Buttons/BT_OK").gameObject.SetActive(ChallengeManager.Instance.TicketsCount >= int.Parse(TableClientConfig.Instance.GetData(10131).value));
        _tFRChallengeTicket.Find("FR_Buttons").GetComponent<UIGrid>().repositionNow = true;
    }
    /// <summary>
    /// After 1.5 seconds, hides the Video button and relays out the button row.
    /// </summary>
    IEnumerator delayRefreshGrid()
    {
        yield return new WaitForSeconds(1.5f);
        _tFRChallengeTicket.Find("FR_Buttons/BT_Video").gameObject.SetActive(false);
        _tFRChallengeTicket.Find("FR_Buttons").GetComponent<UIGrid>().repositionNow = true;
    }

    void RefreshChallengeBtn(EventParam param)
    {
        ChallengeBtn();
    }
    /// <summary>
    /// Sets Challenge, Retry and Finish on each ladder row by the same rules as the log entries.
    /// The player's own row shows none of them, and a null log list shows only Challenge.
    /// </summary>
    public void ChallengeBtn()
    {
        Transform tra = null;
        for (int i = 0; i < objList.Count; i++)
        {
            tra = objList[i];
            if (_infoList[i].id == PlayerData.Instance.ID)
            {
                tra.transform.Find("BT_Challenge").gameObject.SetActive(false);
                tra.transform.Find("BT_Retry").gameObject.SetActive(false);
                tra.transform.Find("BT_Finish").gameObject.SetActive(false);
            }
            else if (ChallengeManager.Instance.challengeBattleLog != null)
            {
                tra.transform.Find("BT_Challenge").gameObject.SetActive(!ChallengeManager.Instance.GetIsChallenge(_infoList[i].id) || (!ChallengeManager.Instance.GetIsWinChallenge(_infoList[i].id) && ChallengeManager.Instance.ChallengeEnemyCount(_infoList[i].id) % ChallengeManager.Instance.expendChallengeCount == 0));
                tra.transform.Find("BT_Retry").gameObject.SetActive(ChallengeManager.Instance.GetIsChallenge(_infoList[i].id) && !ChallengeManager.Instance.GetIsWinChallenge(_infoList[i].id) && ChallengeManager.Instance.ChallengeEnemyCount(_infoList[i].id) % ChallengeManager.Instance.expendChallengeCount != 0);
                tra.transform.Find("BT_Finish").gameObject.SetActive(ChallengeManager.Instance.GetIsChallenge(_infoList[i].id) && ChallengeManager.Instance.GetIsWinChallenge(_infoList[i].id));
            }
            else
            {
                tra.transform.Find("BT_Challenge").gameObject.SetActive(true);
                tra.transform.Find("BT_Retry").gameObject.SetActive(false);
                tra.transform.Find("BT_Finish").gameObject.SetActive(false);
            }
            UIEventListener.Get(tra.transform.Find("BT_Challenge").gameObject).onClick = OnClickChallenge;
            UIEventListener.Get(tra.transform.Find("BT_Retry").gameObject).onClick = OnClickChallenge;
            UIEventListener.Get(tra.transform.Find("BT_Finish").gameObject).onClick = go =>
              {
                  FloatWord.text = Util.GetLanguageStr(440916);
              };
            if (ChallengeManager.Instance.GetIsChallenge(_infoList[i].id) && !ChallengeManager.Instance.GetIsWinChallenge(_infoList[i].id))
            {
                tra.transform.Find("BT_Retry/LB_Num").GetComponent<UILabel>().text = ChallengeManager.Instance.RepleyPlay(_infoList[i].id).ToString();
            }
        }
    }
    /// <summary>
    /// Starts the league battle against ChallengeManager.UserID with the enemy data already loaded
    /// into ChallengeManager.
    /// </summary>
    public void StartChallenge()
    {
        Util.LoadLeagueChallenge(ChallengeManager.Instance.GuardFormation, ChallengeManager.Instance.UserID, ChallengeManager.Instance.GetEnemyLevel(ChallengeManager.Instance.UserID), ChallengeManager.Instance.Tower(ChallengeManager.Instance.UserID).name, ChallengeManager.Instance.enemy_province, ChallengeManager.Instance.enemy_score, ChallengeManager.Instance.enemy_icon, ChallengeManager.Instance.enemy_head_frame_id, ChallengeManager.Instance.enemy_toprank, ChallengeManager.Instance.enemy_grade,ChallengeManager.Instance.enemy_rank);
    }

    void WatchTvCount(EventParam param)
    {
        FloatWord.text = Util.GetLanguageStr(440915);
    }

    void WatchAchievedCount(EventParam param)
    {
        // ChallengeId starts with a number before '_', so "25_3" sends 25.
        service.GetAchievedCount(int.Parse(ChallengeManager.Instance.ChallengeId.Split('_')[0]));
    }

    void StartWatch(EventParam param)
    {
        StartChallenge();
    }

    /// <summary>
    /// Each run of this coroutine is one round of matching. It ends without rejoining once
    /// NetManager.current_matching is false, and a "FAIL" match result cancels matching.
    /// </summary>
    IEnumerator matching_time_out(GameType type, bool revengeNextMatch = false, ActionResult cb = null)
    {
        if (NetManager.Instance.current_matching)
        {
            if (cb != null && cb.Get<string>("match_result") == "FAIL")
            {
                OnClickCancelMatch(null);
                yield break;
            }

            // Players with at most one finished battle, or still early in the guide, cannot
            // cancel.
            if (PlayerData.Instance.SumWin + PlayerData.Instance.SumLose <= 1)
            {
                _tCancelMatching.gameObject.SetActive(false);
            }

            if (SystemBasis<NewbeeGuide>.Instance.IsGuiding)
            {
                if (SystemBasis<NewbeeGuide>.Instance.CurIdx < 200019)
                {
                    _tCancelMatching.gameObject.SetActive(false);
                }
            }

            // The estimate grows with the square root of the score, is capped at 60, and is
            // truncated before subtracting 3. A score of 900 gives (int)(31.6/2) − 3 = 12, and a
            // score of 0 gives 2.
            int sec = Mathf.Min((int)(Mathf.Pow((PlayerData.Instance.Score_normal + 100), 0.5f) / 2) - 3, 60);
            string time_content = Util.GetTime02(sec);

            string rest_content = String.Format(Util.GetLanguageStr(664), time_content);

            if (revengeNextMatch)
            {
                // Revenge matches show no estimate.
                rest_content = string.Empty;
            }

            _tMatchingPanel.Find("Label_predict").GetComponent<UILabel>().text = rest_content;

            // 匹配界面需要有提示的横幅
            // 提示随机，每次换一个提示
            // 数据来自表：Config_MathcingTips.txt
            // 时间10s
            var tip_data = TableMatchingTip.Instance.GetRandomTip();
            _tMatchingPanel.Find("Label_Tips").GetComponent<UILabel>().text = tip_data;
            _tMatchingPanel.Find("Label_Tips").GetComponent<TweenScale>().PlayForward();

            // The tip stays for 9 seconds, shrinks back over 1 second, and then the round rejoins.
            yield return new WaitForSeconds(9);

            _tMatchingPanel.Find("Label_Tips").GetComponent<TweenScale>().PlayReverse();
            yield return new WaitForSeconds(1);

            // Any stored battle key is cleared before rejoining.
            if (GameConfige.BattleKey != string.Empty)
            {
                GameConfige.BattleKey = string.Empty;
            }
            // The callback starts a fresh coroutine for the next round, so rounds chain until
            // matching stops or OnClickCancelMatch stops all coroutines.
            NetManager.Instance.JoinMatching((int)type, callback =>
            {
                StartCoroutine(matching_time_out(type, revengeNextMatch, callback));
            }, revengeNextMatch);
        }
    }

    void ClickedMatching(GameObject go)
    {
        // Tapping the matching panel swaps in a new random tip.
        var tip_data = TableMatchingTip.Instance.GetRandomTip();
        _tMatchingPanel.Find("Label_Tips").GetComponent<UILabel>().text = tip_data;
        _tMatchingPanel.Find("Label_Tips").GetComponent<TweenScale>().PlayForward();
    }

    void OnpenIntro()
    {
        // FR_Title and FR_Points need at least as many children as FR_Tips; FR_Pictures may have
        // fewer.
        for (int i = 0; i < _tIntro.Find("FR_Tips").childCount; i++)
        {
            _tIntro.Find("FR_Tips").GetChild(i).gameObject.SetActive(false);
            _tIntro.Find("FR_Title").GetChild(i).gameObject.SetActive(false);
            if (_tIntro.Find("FR_Pictures").childCount > i)
            {
                _tIntro.Find("FR_Pictures").GetChild(i).gameObject.SetActive(false);
            }
            _tIntro.Find("FR_Points").GetChild(i).Find("SP_Selected").gameObject.SetActive(false);
        }
        _tIntro.gameObject.SetActive(true);
        ShowIntro(0);
    }

    /// <summary>
    /// Page currently shown; ShowIntro hides this page before showing the next one.
    /// </summary>
    int curIntroIndex = 0;

    /// <summary>
    /// Valid pages are 0 to 5. The arrows are hidden at the ends, so they never step outside that
    /// range.
    /// </summary>
    void ShowIntro(int index)
    {
        _tIntro.Find("FR_Tips").GetChild(curIntroIndex).gameObject.SetActive(false);
        _tIntro.Find("FR_Title").GetChild(curIntroIndex).gameObject.SetActive(false);
        if (_tIntro.Find("FR_Pictures").childCount > curIntroIndex)
        {
            _tIntro.Find("FR_Pictures").GetChild(curIntroIndex).gameObject.SetActive(false);
        }
        _tIntro.Find("FR_Points").GetChild(curIntroIndex).Find("SP_Selected").gameObject.SetActive(false);

        _tIntro.Find("BT_ArrowLeft").gameObject.SetActive(index > 0);
        _tIntro.Find("BT_ArrowRight").gameObject.SetActive(index < 5);

        _tIntro.Find("FR_Tips").GetChild(index).gameObject.SetActive(true);
        // Tweens are reset before playing, so the animation replays on every page change.
        _tIntro.Find("FR_Tips").GetChild(index).GetComponent<TweenScale>().ResetToBeginning();
        _tIntro.Find("FR_Tips").GetChild(index).GetComponent<TweenScale>().PlayForward();

        _tIntro.Find("FR_Title").GetChild(index).gameObject.SetActive(true);
        _tIntro.Find("FR_Title").GetChild(index).GetComponent<TweenScale>().ResetToBeginning();
        _tIntro.Find("FR_Title").GetChild(index).GetComponent<TweenScale>().PlayForward();

        if (_tIntro.Find("FR_Pictures").childCount > index)
        {
            _tIntro.Find("FR_Pictures").GetChild(index).gameObject.SetActive(true);
            foreach (UITweener tweener in _tIntro.Find("FR_Pictures").GetChild(index).GetComponentsInChildren<UITweener>())
            {
                tweener.ResetToBeginning();
                tweener.PlayForward();
            }
        }

        _tIntro.Find("FR_Points").GetChild(index).Find("SP_Selected").gameObject.SetActive(true);
        _tIntro.Find("FR_Points").GetChild(index).Find("SP_Selected").GetComponent<TweenScale>().ResetToBeginning();
        _tIntro.Find("FR_Points").GetChild(index).Find("SP_Selected").GetComponent<TweenScale>().PlayForward();

        curIntroIndex = index;
    }
    /// <summary>
    /// Shows the settlement chest and stores the headframe and banana amounts that CheckOpenOthers
    /// shows later.
    /// </summary>
    void ShowOpenChest()
    {
        _tChestShowPanel.gameObject.SetActive(true);
        // LastLeagueAward holds '&'-separated groups of comma-separated fields. Group 0 field 0 is
        // the chest id. Group 1 gives the frame id in field 0, or no frame when field 1 is 0.
        // Group 2 field 1 is the banana amount. For example, "1004,1&2001,1&0,500" gives chest
        // 1004, frame 2001 and 500 bananas.
        var chestId = int.Parse(PlayerData.Instance.LastLeagueAward.Split('&')[0].ToString().Split(',')[0]);
        accountHeadFreamID = int.Parse(PlayerData.Instance.LastLeagueAward.Split('&')[1].ToString().Split(',')[1]) == 0 ? 0 : int.
            Parse(PlayerData.Instance.LastLeagueAward.Split('&')[1].ToString().Split(',')[0]);
        accountMoneyAward = int.Parse(PlayerData.Instance.LastLeagueAward.Split('&')[2].ToString().Split(',')[1]);
        DataUnitChest data_chest = TableUnitChest.Instance.GetData(chestId);
        string sprite_name = data_chest.icon;
        string chest_showname = Util.GetLanguageStr(data_chest.name_id);
        _tChestShowPanel.Find("Chest/SP_Chest").GetComponent<UISprite>().spriteName = sprite_name;
        _tChestShowPanel.Find("Chest/SP_Chest/SP_Chest").GetComponent<UISprite>().spriteName = sprite_name;
        _tChestShowPanel.Find("Chest/LB_Chest").GetComponent<UILabel>().text = chest_showname;
        // The mask ignores taps until the chest's scale tween ends, so the chest cannot be
        // dismissed mid-animation.
        _tChestShowPanel.Find("bg_blackmask").GetComponent<BoxCollider>().enabled = false;
        // 缩放动画结束完再开启碰撞
        _tChestShowPanel.Find("Chest").GetComponent<TweenScale>().SetOnFinished(() =>
        {
            _tChestShowPanel.Find("Chest/PT_Chest/" + sprite_name).gameObject.SetActive(true);
            _tChestShowPanel.Find("bg_blackmask").GetComponent<BoxCollider>().enabled = true;
        });
        UIEventListener.Get(_tChestShowPanel.Find("bg_blackmask").gameObject).onClick = (g) =>
        {
            _tChestShowPanel.GetComponent<TweenAlpha>().PlayReverse();
            _tChestShowPanel.Find("Chest/PT_Chest/" + sprite_name).gameObject.SetActive(false);
            // Dismissing requests the award and arms bOpenOthers; the extra-reward panel waits for
            // the EID_ChestGetClosed event.
            NetManager.Instance.GetLeagueAward();
            bOpenOthers = true;
        };
    }
    /// <summary>
    /// Missing floor config means no panel. Confirm fades the panel out and opens the chest once
    /// the fade finishes.
    /// </summary>
    void ShowFloorKeepPanel(int idx)
    {
        DataRankSeasonAccount cur = TableRankSeasonAccount.Instance.GetData(idx);
        if (cur == null)
        {
            return;
        }
        OnClickMoreFloor(null);
        _tFloorKeepPanel.gameObject.SetActive(true);
        _tFloorKeepPanel.Find("SP_FloorBg").GetComponent<UISprite>().spriteName = cur.icon_m;
        UIEventListener.Get(_tFloorKeepPanel.Find("SP_FloorBg/BT_Confirm").gameObject).onClick = (g) =>
        {
            _tFloorKeepPanel.GetComponent<TweenAlpha>().PlayReverse();
            _tFloorKeepPanel.Find("SP_FloorBg/BT_Confirm").gameObject.SetActive(false);
            _tFloorKeepPanel.Find("SP_FloorBg/FR_Rewards").gameObject.SetActive(false);
            _tFloorKeepPanel.GetComponent<TweenAlpha>().SetOnFinished(() =>
            {
                _tFloorKeepPanel.gameObject.SetActive(false);
                ShowOpenChest();
            });
        };
    }

    void ShowFloorDownPanel(int idx)
    {

        DataRankSeasonAccount cur = TableRankSeasonAccount.Instance.GetData(idx);
        if (cur == null)
        {
            return;
        }
        // Tweens are reset and replayed so the panel animates each time it opens.
        var anims = _tFloorDownPanel.GetComponentsInChildren<UITweener>();
        for (int i = 0; i < anims.Length; i++)
        {
            anims[i].ResetToBeginning();
            anims[i].PlayForward();
        }

        OnClickMoreFloor(null);
        _tFloorDownPanel.gameObject.SetActive(true);

        _tFloorDownPanel.Find("SP_FloorBg").GetComponent<UISprite>().spriteName = cur.icon_m;
        // The season tip shows only when no award is pending, as on the auto-down paths.
        _tFloorDownPanel.Find("SP_FloorBg/LB_SeasonTip").gameObject.SetActive(string.IsNullOrEmpty(PlayerData.Instance.LastLeagueAward));
        _tFloorDownPanel.Find("SP_FloorBg/BT_Confirm").gameObject.SetActive(true);
        // Confirm stays unclickable until the panel's fade-in finishes.
        _tFloorDownPanel.Find("SP_FloorBg/BT_Confirm").gameObject.GetComponent<BoxCollider>().enabled = false;
        _tFloorDownPanel.GetComponent<TweenAlpha>().SetOnFinished(() =>
        {
            _tFloorDownPanel.Find("SP_FloorBg/BT_Confirm").gameObject.GetComponent<BoxCollider>().enabled = true;
        });
        UIEventListener.Get(_tFloorDownPanel.Find("SP_FloorBg/BT_Confirm").gameObject).onClick = (g) =>
        {
            _tFloorDownPanel.gameObject.SetActive(false);
            ReportPanel();
            // A chest follows only when an award is pending; otherwise the down panel ends the
            // chain.
            if (PlayerData.Instance.LastLeagueAward != string.Empty)
            {
                ShowOpenChest();
            }
    };
    }

    /// <summary>
    /// Shows promotion to floor idx. Confirm shrinks the panel and flies it onto that floor's row
    /// in the floor list, then opens the chest.
    /// </summary>
    void ShowFloorUpPanel(int idx)
    {
        DataRankSeasonAccount next = TableRankSeasonAccount.Instance.GetData(idx);
        if (next == null)
        {
            return;
        }
        OnClickMoreFloor(null);
        _tFloorUpPanel.gameObject.SetActive(true);
        _tFloorUpPanel.Find("SP_FloorBg/FR_Rewards/LB_FloorUpDes").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440854), Util.GetLanguageStr(TableRankSeasonAccount.Instance.GetData(idx).floorNameID));
        _tFloorUpPanel.Find("SP_FloorBg/FR_Rewards").gameObject.SetActive(true);
        _tFloorUpPanel.Find("SP_FloorBg").GetComponent<UISprite>().spriteName = next.icon_m;
        _tFloorUpPanel.Find("SP_FloorBg/SP_FloorBg").GetComponent<UISprite>().spriteName = next.icon_m;

        UIEventListener.Get(_tFloorUpPanel.Find("SP_FloorBg/BT_Confirm").gameObject).onClick = (g) =>
        {
            _tFloorUpPanel.Find("bg_blackbackground").GetComponent<TweenAlpha>().PlayForward();
            _tFloorUpPanel.Find("SP_FloorBg/BT_Confirm").gameObject.SetActive(false);
            _tFloorUpPanel.Find("SP_FloorBg/FR_Rewards").gameObject.SetActive(false);
            _tFloorUpPanel.GetComponent<TweenScale>().PlayForward();

            Transform _grid = tShowFloors.Find("ScrollView/grid");
            // The target row is found by floor id in the list OnClickMoreFloor built; with no
            // match, the tween plays with its preset target.
            Transform t = _grid.Find(next.id.ToString());
            if (t != null)
            {
                TweenPosition tw = _tFloorUpPanel.GetComponent<TweenPosition>();
                // The panel position goes to world space through the UI root and then into the
                // row's local space; the negated result, 44 units lower, becomes the tween target.
                Vector3 vv = SystemBasis<UIFactory>.Instance.root.transform.TransformPoint(_tFloorUpPanel.localPosition);
                Vector3 lv = t.transform.InverseTransformPoint(vv);
                tw.to = new Vector3(-lv.x, -lv.y - 44, 0);
                tw.PlayForward();
            }
            else
            {
                _tFloorUpPanel.GetComponent<TweenPosition>().PlayForward();
            }

            _tFloorUpPanel.parent.Find("particle_boom").gameObject.SetActive(true);
            // When the shrink ends, a particle effect plays, the panel hides and the chest opens.
            _tFloorUpPanel.GetComponent<TweenScale>().SetOnFinished(() =>
            {
                SystemBasis<ParticleManager>.Instance.CreateParticleEffect(
                    new Vector3(-1.77f, 0f, 0),
                    Vector3.zero,
                    159
                    , false, false, true);
                _tFloorUpPanel.gameObject.SetActive(false);
                ShowOpenChest();
            });
        };
    }

    /// <summary>
    /// Armed when the chest is dismissed and cleared by CheckOpenOthers, so the extra-reward panel
    /// opens once per chest.
    /// </summary>
    bool bOpenOthers;
    int accountHeadFreamID;
    int accountMoneyAward;

    /// <summary>
    /// Runs on EID_ChestGetClosed, but only after a settlement chest, and shows the headframe and
    /// banana rewards. Dismissing it opens a pending auto floor-down panel.
    /// </summary>
    void CheckOpenOthers(EventParam p)
    {
        if (bOpenOthers)
        {
            bOpenOthers = false;
            Transform tOthers = _tFloorUpPanel.parent.Find("FR_FloorUpOthers");
            // The frame is shown only for a positive id, and its icon and name come from the item
            // table.
            tOthers.Find("grid/SP_Frame").gameObject.SetActive(accountHeadFreamID > 0);
            if (accountHeadFreamID > 0)
            {
                tOthers.Find("grid/SP_Frame").GetComponent<UISprite>().spriteName = TableItem.Instance.GetData(accountHeadFreamID).icon;
                tOthers.Find("grid/SP_Frame/LB_FrameName").GetComponent<UILabel>().text = Util.GetLanguageStr(TableItem.Instance.GetData(accountHeadFreamID).itemName_id);
            }
            tOthers.Find("grid/SP_Banana/LB_Num").GetComponent<UILabel>().text = string.Format("x{0}", accountMoneyAward);
            tOthers.gameObject.SetActive(true);
            tOthers.Find("bg_blackmask").GetComponent<BoxCollider>().enabled = false;
            // 缩放动画结束完再开启碰撞
            tOthers.Find("grid").GetComponent<TweenScale>().SetOnFinished(()=>
            {
                tOthers.Find("bg_blackmask").GetComponent<BoxCollider>().enabled = true;
            });
            UIEventListener.Get(tOthers.Find("bg_blackmask").gameObject).onClick = (go) =>
            {
                tOthers.gameObject.SetActive(false);
                if (showAutoDown)
                {
                    showAutoDown = false;
                    ShowFloorDownPanel(PlayerData.Instance.LeagueFloor);
                }
            };
        }
    }

    /// <summary>
    /// Resetting the index makes the next ShowIntro hide page 0 first.
    /// </summary>
    void CloseIntro()
    {
        _tIntro.gameObject.SetActive(false);
        ReportPanel();
        curIntroIndex = 0;
    }
    /// <summary>
    /// The floor list is hidden before ReportPanel so it no longer counts as an open overlay; the
    /// promotion particles are turned off as well.
    /// </summary>
    void CloseShowFloor()
    {
        tShowFloors.gameObject.SetActive(false);
        ReportPanel();
        _tFloorUpPanel.parent.Find("particle_boom").gameObject.SetActive(false);
        tLeft.gameObject.SetActive(true);
        tRight.gameObject.SetActive(true);
        tButtons.gameObject.SetActive(true);
    }

    /// <summary>
    /// Escape closes the topmost overlay in this order and falls back to the base handler when none
    /// is open.
    /// </summary>
    public override void OnEscapeClickedTopPanelCallBack()
    {
        if (_tMatchingPanel.gameObject.activeInHierarchy)
        {
            OnClickCancelMatch(null);
        }
        else if (tShowFloors.gameObject.activeInHierarchy)
        {
            CloseShowFloor();
        }
        else if (_tIntro.gameObject.activeInHierarchy)
        {
            CloseIntro();
        }
        else if (_tFRChallengeTicket.gameObject.activeInHierarchy)
        {
            _tFRChallengeTicket.gameObject.SetActive(false);
            ReportPanel();
        }
        else if (_tFrChallengeMePanel.parent.gameObject.activeInHierarchy)
        {
            _tFrChallengeMePanel.parent.gameObject.SetActive(false);
            ReportPanel();
        }
        else if (_tFRLogsPanel.gameObject.activeInHierarchy)
        {
            _tFRLogsPanel.gameObject.SetActive(false);
            ReportPanel();
        }
        else if (_tFRDefenceReportPanel.gameObject.activeInHierarchy)
        {
            // Unlike its own close buttons, this path neither marks logs read nor calls
            // ReportPanel.
            _tFRDefenceReportPanel.gameObject.SetActive(false);
        }
        else
        {
            base.OnEscapeClickedTopPanelCallBack();
        }
    }

    /// <summary>
    /// Opens the ticket popup at depth 32 and rebinds its buttons.
    /// </summary>
    void OnClickBuy(GameObject go)
    {
        _tFRChallengeTicket.gameObject.SetActive(true);
        _tFRChallengeTicket.GetComponent<UIPanel>().depth = 32;
        _tFRChallengeTicket.Find("FR_Item/LB_Num").GetComponent<UILabel>().text = ChallengeManager.Instance.TicketsCount + "/" + TableClientConfig.Instance.GetData(10131).value;
        _tFRChallengeTicket.Find("FR_Buttons/BT_Video/LB_Effect").GetComponent<UILabel>().text = Util.GetLanguageStr(440931);
        _tFRChallengeTicket.Find("FR_Buttons/BT_Video").gameObject.SetActive(ChallengeManager.Instance.TicketsCount < int.Parse(TableClientConfig.Instance.GetData(10131).value));
        UIEventListener.Get(_tFRChallengeTicket.Find("FR_Buttons/BT_Buy").gameObject).onClick = go1 =>
          {
              service.RefreshVouchers();
              // Buying sends the price last computed by Ticking.
              service.BuyVouchorsResult((int)ActionResult.RetType.FIRST, expendDiamond);
          };
        UIEventListener.Get(_tFRChallengeTicket.Find("FR_Buttons/BT_Video").gameObject).onClick = go2 =>
         {
             // Ads are allowed only while WatchVideoCount is below the value of client config
             // 10142.
             if (ChallengeManager.Instance.WatchVideoCount < int.Parse(TableClientConfig.Instance.GetData(10142).value))
             {
                 SystemBasis<AdManager>.Instance.ShowAd((int)Define.AdFunc.LeagueBuyBg, () =>
                {
                    Util.ShowMessageYesNo(TipType.Okay, Util.GetLanguageStr(440946));
                    // The ad reduces the wait by the remaining time, up to 2 (hours, measured as
                    // seconds / 3600): with 3600 seconds left it sends 1.0, and with 7200 or more
                    // it sends 2.
                    float _time = ((28800 - residueTime) < 7200) ? (28800 - residueTime) / 3600.0f : 2;
                    service.SubstractTicketTime(_time);
                });
             }
             else
             {
                 FloatWord.text = Util.GetLanguageStr(440929);
             }
         };
        UIEventListener.Get(_tFRChallengeTicket.Find("BT_Close").gameObject).onClick = gos =>
        {
            _tFRChallengeTicket.gameObject.SetActive(false);
            ReportPanel();
        };
        UIEventListener.Get(_tFRChallengeTicket.Find("FR_Bg/SP_BgMask").gameObject).onClick = gos =>
         {
             _tFRChallengeTicket.gameObject.SetActive(false);
             ReportPanel();
         };
        UIEventListener.Get(_tFRChallengeTicket.Find("FR_Buttons/BT_OK").gameObject).onClick = gos =>
         {
             _tFRChallengeTicket.gameObject.SetActive(false);
             ReportPanel();
         };
    }

    public void BuyScuuess()
    {
        FloatWord.text = Util.GetLanguageStr(432004);
    }
    /// <summary>
    /// Collects every child of an_center except the defence report and FR_RankMode, then adds the
    /// floor list. Calling it twice duplicates the entries.
    /// </summary>
    public void isShowReport()
    {
        for (int i = 0; i < transform.Find("an_center").childCount; i++)
        {
            showReportList.Add(transform.Find("an_center").GetChild(i));
        }
        showReportList.Remove(_tFRDefenceReportPanel);
        showReportList.Remove(transform.Find("an_center/FR_RankMode"));
        showReportList.Add(transform.Find("an_center/FR_RankMode/FR_ShowFloors"));
    }

    /// <summary>
    /// Uses activeSelf, so an overlay counts as open whenever its own flag is on, even under an
    /// inactive parent.
    /// </summary>
    public bool GetShowReport()
    {
        for (int i = 0; i < showReportList.Count; i++)
        {
            if (showReportList[i].gameObject.activeSelf)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Shows the defence report only when there are unread logs and no overlay from showReportList
    /// is open; the close paths call this after hiding their own overlay.
    /// </summary>
    public void ReportPanel()
    {
        //若有新的战报并且报告面板没有显示则显示
        if (ChallengeManager.Instance.UnReadLogCount > 0)
        {
            if (GetShowReport() == true)
            {
                return;
            }
            ShowDefenceReport();
        }
    }

    /// <summary>
    /// One ladder entry. id also names the row, lastOnlineTime is 0 for an online player and
    /// DateTime ticks otherwise, and score is shown on the row and used in the challenge reward.
    /// </summary>
    public class TowerInfo
    {
        public string name;
        public int score;
        public long lastOnlineTime;
        public int id;
        public long firstBattleTime;
    }
}
