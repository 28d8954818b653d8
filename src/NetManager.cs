/*
 * Builds client requests to the game server and applies the values that receive-side methods are
 * given to the game's shared state. Each request method fills an ActionParam, or in a few cases an
 * ActionResult, with named fields and passes it to Net.Instance.Send with a numeric action code
 * and an optional callback. Some methods first check a local limit or cooldown and show a
 * FloatWord message instead of sending. Receive methods copy values into PlayerData, GameConfige
 * or GameManager, or forward battle sync strings to NetSync and EnemyAI. A match runs through
 * JoinMatching, then matched_call_back (wired by InitCallBacks) sets up the battle config, the
 * record and the scene, while RefreshSession arms a timed fallback that ReceiveBattleStart
 * cancels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reached through the lazily created Instance. The fields hold the client state these requests
/// need between calls: per-target friend-request times, the chat cooldown, the last recruit and
/// invite choices, and the matching flag.
/// </summary>
public class NetManager
{
    /// <summary>
    /// Created by the Instance getter on first access and kept for the rest of the run.
    /// </summary>
    private static NetManager _instance;
    /// <summary>
    /// Maps a friend-request target string, name or id as typed, to the Time.realtimeSinceStartup
    /// of its last accepted request. RequestAddFriend reads it to apply a 30-second cooldown per
    /// target. Entries are never removed, so each target keeps its own timer for the session.
    /// </summary>
    private Dictionary<string, float> cd_dic = new Dictionary<string, float>();
    /// <summary>
    /// Set by RequestSuperUnitChest to whether the last request asked for exactly 6 counts. It is
    /// static, so it can be read without the instance.
    /// </summary>
    public static bool isSixTimeRecruit;
    /// <summary>
    /// Id of the last chest passed to RequestSuperUnitChest; it holds its initial value until the
    /// first such call.
    /// </summary>
    public static int lastRecruitType = 0x3eb;
    /// <summary>
    /// Battle type of the last friend invite, written by RequestInvateIntoFight.
    /// </summary>
    public GameType lastInvateType = GameType.Duel;
    /// <summary>
    /// Counts how many times ReceiveRoleFormation has put the default formations in place of an
    /// empty one. Once it passes 10, the next empty push raises a socket-disconnect event and the
    /// count starts again from 0.
    /// </summary>
    private int rechange_formation_count;
    private float cdInvateIntoFight = -5f;
    /// <summary>
    /// Time of the last accepted world-chat message. Starting at -2 lets the first SendWorldTalk
    /// pass the 2-second check even at time 0, since 0 - (-2) = 2 is not below 2.
    /// </summary>
    private float cdworldTalk = -2f;
    /// <summary>
    /// True from JoinMatching until matched_call_back receives a non-null match result.
    /// </summary>
    public bool current_matching;

    public NetManager()
    {
    }

    public static NetManager Instance
    {
        get
        {
            // The null check runs on every access: the first access builds the instance and later
            // ones return that same object.
            if (_instance == null)
            {
                _instance = new NetManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Refuses locally, with the full-list message, when server_friends already holds
    /// MAX_FRIEND_COUNTS or more entries. Otherwise it sends the role id. No local state changes
    /// here either way.
    /// </summary>
    public void AddFriend(int id)
    {
        if (PlayerData.Instance.server_friends.Count >= GameDefines.MAX_FRIEND_COUNTS)
        {
            FloatWord.text = Util.GetLanguageStr(0x4e8f);
        }
        else
        {
            ActionParam param = new ActionParam();
            param["role_id"] = id;
            Net.Instance.Send(0x7db, null, param, false);
        }
    }

    /// <summary>
    /// Sends an empty parameter set, so the action code alone identifies the request.
    /// </summary>
    public void BattleWithAIDefeat()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x3f8, null, param, false);
    }

    /// <summary>
    /// The callback is passed straight to Send, so the caller handles the answer; this method keeps
    /// no state.
    /// </summary>
    public void BuyHeadFrameByCandy(int id, Action<ActionResult> callback)
    {
        ActionParam param = new ActionParam();
        param["id"] = id;
        Net.Instance.Send(0x89a, callback, param, true);
    }

    /// <summary>
    /// Goes through PurchaseManager rather than Net, and only when TableRecharge has a row for the
    /// id. An unknown id returns silently with no message. Only the row's presence is checked; its
    /// contents are not read.
    /// </summary>
    public void BuyLevelPackage(int id)
    {
        DataRecharge data = TableRecharge.Instance.GetData(id);
        if (data != null)
        {
            SystemBasis<PurchaseManager>.Instance.Purchase(id);
        }
    }

    public void BuyMedal(int times, Action<ActionResult> callback)
    {
        ActionParam param = new ActionParam();
        param["times"] = times;
        Net.Instance.Send(0x868, callback, param, true);
    }

    /// <summary>
    /// Same recharge-table presence check and PurchaseManager path as BuyLevelPackage.
    /// </summary>
    public void BuyRMBItem(int id)
    {
        DataRecharge data = TableRecharge.Instance.GetData(id);
        if (data != null)
        {
            SystemBasis<PurchaseManager>.Instance.Purchase(id);
        }
    }

    /// <summary>
    /// choose_price_type goes out as unlockPricetype; the default 0 is sent when the caller omits
    /// it.
    /// </summary>
    public void BuyShopItem(int id, int price, int num, int choose_price_type = 0, Action<ActionResult> callback = null)
    {
        ActionParam param = new ActionParam();
        param["id"] = id;
        param["unlockPricetype"] = choose_price_type;
        Net.Instance.Send(0x7d7, callback, param, true);
    }

    /// <summary>
    /// cost is sent as the caller gives it; no local balance is checked first.
    /// </summary>
    public void BuyTicket(int cost)
    {
        ActionParam param = new ActionParam();
        param["cost"] = cost;
        Net.Instance.Send(0x81f, null, param, false);
    }

    /// <summary>
    /// A further entry into the same recharge-table check and purchase path as BuyRMBItem.
    /// </summary>
    public void BuyTimeLimitGoods(int id)
    {
        DataRecharge data = TableRecharge.Instance.GetData(id);
        if (data != null)
        {
            SystemBasis<PurchaseManager>.Instance.Purchase(id);
        }
    }

    /// <summary>
    /// Sends the cancel flag as 1. current_matching is not changed here; only matched_call_back
    /// clears it.
    /// </summary>
    public void CancelMaching(Action<ActionResult> callback)
    {
        ActionParam param = new ActionParam();
        param["cancel_match"] = 1;
        Net.Instance.Send(0x7d2, callback, param, true);
    }

    /// <summary>
    /// The formation string is sent exactly as the caller built it.
    /// </summary>
    public void ChangeElpFormation(string str)
    {
        ActionParam param = new ActionParam();
        param["elp_str"] = str;
        Net.Instance.Send(0x848, null, param, true);
    }

    /// <summary>
    /// Sends the three formation strings together with the chosen formation id and power.
    /// ReceiveRoleFormation calls it with the PlayerData defaults, id 1 and power 110, when the
    /// first formation it receives is empty.
    /// </summary>
    public void ChangeFormation(string str1, string str2, string str3, int formationID, int power)
    {
        ActionParam param = new ActionParam();
        param["formation_info_str1"] = str1;
        param["formation_info_str2"] = str2;
        param["formation_info_str3"] = str3;
        param["formation_id"] = formationID;
        param["power"] = power;
        Net.Instance.Send(0x7d3, null, param, true);
    }

    /// <summary>
    /// Uses the same code and field names as ChangeNoticeAllowed, with the type field set to 1.
    /// </summary>
    public void ChangeIsAllowedStrangerTalkState(int state, int type, Action<ActionResult> callback)
    {
        ActionParam param = new ActionParam();
        param["is_allowed"] = state;
        param["type"] = 1;
        Net.Instance.Send(0x844, callback, param, true);
    }

    /// <summary>
    /// lanType carries the caller's language value; GameConfige.languageType is not changed here.
    /// </summary>
    public void ChangeLanguage(int type)
    {
        ActionParam param = new ActionParam();
        param["lanType"] = type;
        Net.Instance.Send(0x837, null, param, true);
    }

    /// <summary>
    /// Sends both the state and the type the caller gives, under the same code as
    /// ChangeIsAllowedStrangerTalkState.
    /// </summary>
    public void ChangeNoticeAllowed(int state, int type, Action<ActionResult> callback)
    {
        ActionParam param = new ActionParam();
        param["is_allowed"] = state;
        param["type"] = type;
        Net.Instance.Send(0x844, callback, param, true);
    }

    public void ChangeRandomFormation(string str, int type)
    {
        ActionParam param = new ActionParam();
        param["formation_str"] = str;
        param["type"] = type;
        Net.Instance.Send(0x854, null, param, true);
    }

    public void ChangeSex(int sex)
    {
        ActionParam param = new ActionParam();
        param["_sex"] = sex;
        Net.Instance.Send(0x821, null, param, true);
    }

    /// <summary>
    /// cb defaults to null, so a caller that does not need the answer can omit it.
    /// </summary>
    public void ChooseGift(int id, Action<ActionResult> cb = null)
    {
        ActionParam param = new ActionParam();
        param["id"] = id;
        Net.Instance.Send(0x833, cb, param, true);
    }

    public void GetFestivalOnlineAward()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x865, null, param, true);
    }

    public void GetLeagueAward()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x878, null, param, true);
    }

    /// <summary>
    /// Switches NetWriter back to the game-server URL, the same switch InitNetSetting makes,
    /// without sending anything.
    /// </summary>
    public void FinishPingServers()
    {
        NetWriter.SetUrl(GameDefines._gameserver_url);
    }

    /// <summary>
    /// Claims the first entry of PlayerData.GiftIDList; an empty list makes the index throw before
    /// anything is sent. RefreshGiftByDiamond sends this same code with id 0.
    /// </summary>
    public void GetGiftAward()
    {
        ActionParam param = new ActionParam();
        param["id"] = PlayerData.Instance.GiftIDList[0];
        Net.Instance.Send(0x834, null, param, true);
    }

    /// <summary>
    /// The chosen id and its index are sent together.
    /// </summary>
    public void GetGroupGiftAward(int id, int index)
    {
        ActionParam param = new ActionParam();
        param["select_id"] = id;
        param["select_index"] = index;
        Net.Instance.Send(0x866, null, param, true);
    }

    /// <summary>
    /// The id and passport strings are sent unchanged.
    /// </summary>
    public void GetInvateLollipop(string id, string passport, Action<ActionResult> callback)
    {
        ActionParam param = new ActionParam();
        param["str_id"] = id;
        param["str_passport"] = passport;
        Net.Instance.Send(0x825, callback, param, true);
    }

    public void GetMissionCountAward(int id)
    {
        ActionParam param = new ActionParam();
        param["_id"] = id;
        Net.Instance.Send(0x85b, null, param, true);
    }

    public void GetTimeLimiteShopFreeGift(int id)
    {
        ActionParam param = new ActionParam();
        param["id"] = id;
        Net.Instance.Send(0x806, null, param, true);
    }

    /// <summary>
    /// battleType is the integer battle type as the caller has it.
    /// </summary>
    public void GetWinDoubleAward(int battleType)
    {
        ActionParam param = new ActionParam();
        param["battle_type"] = battleType;
        Net.Instance.Send(0x86a, null, param, false);
    }

    /// <summary>
    /// Attaches matched_call_back to the Callback of the action that ActionFactory creates for code
    /// 0x3e9, so a match result delivered through that action reaches this instance.
    /// </summary>
    public void InitCallBacks()
    {
        GameAction action = ActionFactory.Create(0x3e9);
        action.Callback += new Action<ActionResult>(this.matched_call_back);
    }

    /// <summary>
    /// Points NetWriter at the choose-server URL before sending, so this request goes there rather
    /// than to the game server. The platform field is the fixed string "android"; channel and extra
    /// come from VersionInfo.
    /// </summary>
    public void InitChooseServer()
    {
        NetWriter.SetUrl(GameDefines._chooseserver_url);
        ActionResult param = new ActionResult();
        param["platform"] = "android";
        param["channal"] = VersionInfo.GetPlatformName();
        param["extra"] = VersionInfo.GameID;
        Net.Instance.Send(0x270f, null, param, true);
    }

    /// <summary>
    /// Switches to the game-server URL first, so the Google Play pay-key request that follows is
    /// sent there.
    /// </summary>
    public void InitNetSetting()
    {
        NetWriter.SetUrl(GameDefines._gameserver_url);
        Instance.RequestGooglePlayPayKey();
    }

    /// <summary>
    /// For battle type 3, when no random formation exists yet, asks Util to generate one before the
    /// request goes out. formatoin_power carries GetPlayerPower and total_points carries
    /// GetFormationLevelPower.
    /// </summary>
    public void JoinMatching(int battle_type, Action<ActionResult> callback, bool isRevenge = false)
    {
        if ((battle_type == 3) && (PlayerData.Instance.RandomFormationStr == string.Empty))
        {
            Util.RandomPlayerFormation();
        }
        int playerPower = PlayerData.Instance.GetPlayerPower();
        int formationLevelPower = PlayerData.Instance.GetFormationLevelPower();
        ActionParam param = new ActionParam();
        param["battle_type"] = battle_type;
        param["formatoin_power"] = playerPower;
        param["total_points"] = formationLevelPower;
        // isRevenge goes out as 1 or 0. current_matching is set before Send, and matched_call_back
        // clears it.
        param["isRevenge"] = isRevenge ? 1 : 0;
        this.current_matching = true;
        Net.Instance.Send(0x7d1, callback, param, true);
    }

    public void NewBuyShopItem(int id)
    {
        ActionParam param = new ActionParam();
        param["id"] = id;
        Net.Instance.Send(0x856, null, param, true);
    }

    /// <summary>
    /// ispay goes out as 1 or 0.
    /// </summary>
    public void PlayerRunAway(bool ispay)
    {
        ActionParam param = new ActionParam();
        param["is_pay"] = ispay ? 1 : 0;
        Net.Instance.Send(0x3f5, null, param, true);
    }

    public void PlayerUseMoneyRunAway(int cost)
    {
        ActionParam param = new ActionParam();
        param["cost"] = cost;
        Net.Instance.Send(0x80f, null, param, true);
    }

    /// <summary>
    /// PurchaseByAlipay and PurchaseByRMBWeChat send the same purchase_id field under different
    /// codes.
    /// </summary>
    public void PurchaseByAlipay(int id)
    {
        ActionParam param = new ActionParam();
        param["purchase_id"] = id;
        Net.Instance.Send(0xfa3, null, param, true);
    }

    /// <summary>
    /// The App Store receipt string is sent as given, together with the product id.
    /// </summary>
    public void PurchaseByRMBAppStore(int id, string receipt)
    {
        ActionParam param = new ActionParam();
        param["id"] = id;
        param["receipt"] = receipt;
        Net.Instance.Send(0xfa1, null, param, true);
    }

    public void PurchaseByRMBWeChat(int id)
    {
        ActionParam param = new ActionParam();
        param["purchase_id"] = id;
        Net.Instance.Send(0xfa2, null, param, true);
    }

    /// <summary>
    /// The purchaseData string is forwarded unchanged; PurchaseIAPSuccess does the same under a
    /// different code.
    /// </summary>
    public void PurchaseCallBackGooglePlay(string msg)
    {
        ActionParam param = new ActionParam();
        param["purchaseData"] = msg;
        Net.Instance.Send(0xfa4, null, param, true);
    }

    public void PurchaseIAPSuccess(string msg)
    {
        ActionParam param = new ActionParam();
        param["purchaseData"] = msg;
        Net.Instance.Send(0xfa7, null, param, true);
    }

    /// <summary>
    /// Copies the IAP table's values into a list and scans for the first row whose product_id
    /// equals productkey, then takes that row's iap_id. With no match the request still goes out,
    /// with request_buy_key as an empty string. The log line shows which key was picked.
    /// </summary>
    public void PurchaseIAPUnity(string productkey)
    {
        string message = string.Empty;
        List<DataUnityIAP> list = new List<DataUnityIAP>(TableUnityIAP.Instance.GetMap().Values);
        for (int i = 0; i < list.Count; i++)
        {
            if (productkey == list[i].product_id)
            {
                message = list[i].iap_id;
                break;
            }
        }
        Debug.Log("IAP_Helper 1:" + message);
        ActionParam param = new ActionParam();
        param["request_buy_key"] = message;
        Net.Instance.Send(0xfa6, null, param, true);
    }

    /// <summary>
    /// canfight goes out as 1 or 0 with the battle key the caller gives, not GameConfige.BattleKey.
    /// </summary>
    public void ReadyToBattle(string battlekey, bool canfight)
    {
        ActionParam param = new ActionParam();
        param["can_fight"] = canfight ? 1 : 0;
        param["battle_key"] = battlekey;
        Net.Instance.Send(0x3f0, null, param, true);
    }

    public void RebackElf(int ElfSelfIncreaseId)
    {
        ActionParam param = new ActionParam();
        param["elf_selfincrease_id"] = ElfSelfIncreaseId;
        Net.Instance.Send(0x84e, null, param, true);
    }

    /// <summary>
    /// Forwards the enemy's two attack strings to NetSync; SycnOnAttack is the sending side.
    /// </summary>
    public void ReceieveEnemyAttack(string str_result, string str_result2)
    {
        NetSync.Instance.ReceiveSyncOnAttack(str_result, str_result2);
    }

    /// <summary>
    /// Forwards the arm angle for the animal at AniPosID to EnemyAI.
    /// </summary>
    public void ReceiveAniArmAngle(int AniPosID, float angel)
    {
        EnemyAI.Instance.ReceiveAniArmAngle(AniPosID, angel);
    }

    /// <summary>
    /// Lets GameManager start the game and removes every Battle_End timed event. This cancels the
    /// 10-second fallback that RefreshSession arms, so a battle that starts in time is not ended by
    /// that timer.
    /// </summary>
    public void ReceiveBattleStart()
    {
        GameManager.Instance._canStartGame = true;
        SystemBasis<TimeEventManager>.Instance.DeleteAllTimeEventByID(TimeEventType.Battle_End);
    }

    /// <summary>
    /// Counterpart of SyncOnAttackOver: the end-of-attack sync strings go to NetSync.
    /// </summary>
    public void ReceiveBattleSyncInfo(string str_sync_info, string str_sync_info2)
    {
        NetSync.Instance.ReceiveSyncOnAttackOver(str_sync_info, str_sync_info2);
    }

    /// <summary>
    /// An empty string is replaced with "1" before PlayerData.UpdateTalks sees it, so UpdateTalks
    /// never gets an empty value from here. A null str makes Equals throw.
    /// </summary>
    public void ReceiveBattleTalk(string str)
    {
        if (str.Equals(string.Empty))
        {
            str = "1";
        }
        PlayerData.Instance.UpdateTalks(str);
    }

    /// <summary>
    /// OnBattleFinish gets _isClient, or _isPlayWithAIAtLeft against the AI, on a win, and the
    /// negated value on a loss. Example: playing the AI from the left and losing passes false. Only
    /// the loss path sets GameState.GameOver first.
    /// </summary>
    public void ReceiveBattleWinOrLose(bool isWin)
    {
        if (isWin)
        {
            if (!GameConfige._isPlayWithAI)
            {
                GameManager.Instance.OnBattleFinish(GameConfige._isClient);
            }
            else
            {
                GameManager.Instance.OnBattleFinish(GameConfige._isPlayWithAIAtLeft);
            }
        }
        else
        {
            GameManager.Instance.GameState = GameState.GameOver;
            if (!GameConfige._isPlayWithAI)
            {
                GameManager.Instance.OnBattleFinish(!GameConfige._isClient);
            }
            else
            {
                GameManager.Instance.OnBattleFinish(!GameConfige._isPlayWithAIAtLeft);
            }
        }
    }

    /// <summary>
    /// Acts only in PVP against a human. It moves GameManager into CheckGotoNextTurn with the
    /// target turn and cancels any attack in progress through AttackManage. Against the AI, or
    /// outside PVP, the call does nothing.
    /// </summary>
    public void ReceiveChangeTurn(int turn_index, bool need_sync_all_info)
    {
        if (GameConfige._isPVP && !GameConfige._isPlayWithAI)
        {
            GameManager.Instance.GameState = GameState.CheckGotoNextTurn;
            GameManager.Instance._canGoToNextTurn = true;
            GameManager.Instance._nextGoToTurn = turn_index;
            AttackManage.Instance.SystemCancelAttack();
        }
    }

    /// <summary>
    /// Stores the string in PlayerData as the enemy info; matched_call_back ends with this call.
    /// </summary>
    public void ReceiveEnemyFormation(string str_formation)
    {
        PlayerData.Instance.SetEnemyInfo(str_formation);
    }

    /// <summary>
    /// Ignores a notice whose key differs from the current GameConfige.BattleKey. It acts only in a
    /// live PVP battle, not a replay, while a BattleScene is loaded, so a late notice for an older
    /// battle, or one that arrives after leaving the scene, does nothing.
    /// </summary>
    public void ReceiveEnemyRunAway(string key)
    {
        if (key == GameConfige.BattleKey)
        {
            if ((GameConfige._isPVP && !GameConfige.isReplay) && (SystemBasis<SceneLoadManager>.Instance.CurrentScene is BattleScene))
            {
                GameManager.Instance.EnemyRun();
            }
        }
    }

    /// <summary>
    /// The enemy's reconnection sync string goes to NetSync.
    /// </summary>
    public void ReceiveEnemySyncedInfo(string str_info)
    {
        NetSync.Instance.ReceiveReconnectionSyncEnemy(str_info);
    }

    /// <summary>
    /// Builds and loads a new MainScene on every call.
    /// </summary>
    public void ReceiveEnterGame()
    {
        new MainScene().Load();
    }

    public void ReceivePlayerDiamond(int diamond)
    {
        PlayerData.Instance.Diamond = diamond;
    }

    public void ReceivePlayerExp(int exp)
    {
        PlayerData.Instance.Exp = exp;
        // The level is the exp table's last row that the exp reaches (the level bars' reading of upgrade_exp).
        foreach (DataExp row in TableExp.Instance.GetMap().Values)
        {
            // Level is only ever raised here, because rows at or below the current Level are
            // skipped. Example: with rows (level 2, 100) and (level 3, 250), exp 260 and Level 1,
            // the loop ends at 3 whatever order the map yields. An exp below the current level's
            // threshold leaves Level unchanged.
            if (row.upgrade_exp <= exp && row.level > PlayerData.Instance.Level) PlayerData.Instance.Level = row.level;
        }
    }

    public void ReceivePlayerIcon(string icon)
    {
        PlayerData.Instance.Icon = icon;
    }

    public void ReceivePlayerID(int id)
    {
        // ID is stored before InitPrivateTalk runs, so that call sees the new id.
        PlayerData.Instance.ID = id;
        PlayerData.Instance.InitPrivateTalk();
    }

    public void ReceivePlayerMoney(int money)
    {
        PlayerData.Instance.Money = money;
    }

    public void ReceivePlayerName(string name)
    {
        PlayerData.Instance.Name = name;
    }

    public void ReceivePlayerScore(int score)
    {
        PlayerData.Instance.Score_normal = score;
        // Group is the id of the champion-config grade that the score falls in, and it is copied
        // into my_areaData. The score, Group and area grade are therefore updated together on
        // every call.
        PlayerData.Instance.Group = (int)TableChampionConfig.Instance.GetGradeByScore(score).id;
        PlayerData.Instance.my_areaData.grade_id = PlayerData.Instance.Group;
    }

    public void ReceivePrivateTalk(string str_name, string str_msg)
    {
        // The condition reduces to: strangers are allowed, or the sender is a friend. Messages
        // that fail it are dropped silently; the rest go to UI_Tips on the tip panel.
        if (GameConfige.STRANGER_AT_ENABLE || (!GameConfige.STRANGER_AT_ENABLE && PlayerData.Instance.IsFriend(str_name)))
        {
            SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().PushPrivateTalk(str_name, str_msg);
        }
    }

    public void ReceiveRecordUrl(string UrlPath)
    {
    }

    public void ReceiveRoleFormation(string str_formation1, string str_formation2, string str_formation3, int formationID)
    {
        // When the first formation string is empty, the defaults are sent back through
        // ChangeFormation and also used locally, and the count goes up. The check runs before the
        // increment, so counts 0 to 10 each resend, eleven resends in all. The next empty push, at
        // count 11, resets the count and raises EID_SockedDisconnect without storing anything. A
        // non-empty push leaves the count unchanged.
        if (str_formation1.Equals(string.Empty))
        {
            if (this.rechange_formation_count > 10)
            {
                this.rechange_formation_count = 0;
                SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_SockedDisconnect, null, false);
                return;
            }
            else
            {
                // GetDefualtFormationStr is called once per element, so the three strings sent and
                // the three stored locally come from separate calls.
                this.ChangeFormation(PlayerData.Instance.GetDefualtFormationStr()[0], PlayerData.Instance.GetDefualtFormationStr()[1], PlayerData.Instance.GetDefualtFormationStr()[2], 1, 110);
                str_formation1 = PlayerData.Instance.GetDefualtFormationStr()[0];
                str_formation2 = PlayerData.Instance.GetDefualtFormationStr()[1];
                str_formation3 = PlayerData.Instance.GetDefualtFormationStr()[2];
                this.rechange_formation_count++;
            }
        }
        PlayerData.Instance.SetRoleInfo(str_formation1, str_formation2, str_formation3, formationID);
        // The units the formations hold are the player's own: the collection holds at least them.
        foreach (FormationData formation in PlayerData.Instance.playerFormationsList)
        {
            foreach (NewActorData actor in formation.actorsDic.Values)
            {
                // A type id seen for the first time gets a new NewActorTypeData before the actor
                // is filed under its KeyID. An actor already held under the same KeyID is
                // replaced, not duplicated.
                if (!PlayerData.Instance._newActorDic.ContainsKey(actor.TypeID))
                    PlayerData.Instance._newActorDic[actor.TypeID] = new NewActorTypeData { typeID = actor.TypeID };
                PlayerData.Instance._newActorDic[actor.TypeID].actorDic[actor.KeyID] = actor;
            }
            foreach (NewBoardData board in formation.boardsDic.Values)
            {
                // Boards follow the same add-or-replace rule, keyed by TypeID and then KeyID.
                if (!PlayerData.Instance._newBoardDic.ContainsKey(board.TypeID))
                    PlayerData.Instance._newBoardDic[board.TypeID] = new NewBoardTypeData { typeID = board.TypeID };
                PlayerData.Instance._newBoardDic[board.TypeID].boardDic[board.KeyID] = board;
            }
        }
    }

    public void ReceiveSocketClose()
    {
        // Shows an Okay dialog whose button runs RequestRelogin, so the connection is rebuilt only
        // after the player confirms.
        Util.ShowMessageYesNo(TipType.Okay, Util.GetLanguageStr(0x4e90), null, () => this.RequestRelogin(), null, null, null);
    }

    /// <summary>
    /// Handles a match result. A null result is ignored, and current_matching stays true. Otherwise
    /// it closes any old battle socket, resets GameConfige for a new PVP battle and reads every
    /// enemy and AI field. For a robot enemy it then substitutes the AI-derived values. Next it
    /// colors the name by rank, builds the BattleScene and fills the replay record with each player
    /// on their side. Storing the enemy formation comes last.
    /// </summary>
    private void matched_call_back(ActionResult actionResult)
    {
        if (actionResult != null)
        {
            // Cleared first, so current_matching is false as soon as a non-null result arrives,
            // even if a later step throws.
            this.current_matching = false;
            Net.Instance.CloseBattleSocket();
            GameConfige._isPVP = true;
            GameConfige.isReplay = false;
            // _isPlayWithAIAtLeft and _isPlayWithAI get starting values here; both are overwritten
            // below, from b_attack_first and enemy_is_robot.
            GameConfige._isPlayWithAIAtLeft = true;
            GameConfige._isPlayWithAI = false;
            GameConfige._isNewbeeRobot = false;
            GameConfige._stageType = StageType.Tradition;
            int enemyIsRobot = actionResult.Get<int>("enemy_is_robot");
            float multiScore = actionResult.Get<float>("muti_score");
            string enemyDisplayName = actionResult.Get<string>("enemy_name");
            // enemyName keeps the plain name for PlayerData and the record, while enemyDisplayName
            // may gain rank coloring later.
            string enemyName = enemyDisplayName;
            PlayerData.Instance.enemyName = enemyName;
            int enemyRank = actionResult.Get<int>("enemy_rank");
            int enemyScore = actionResult.Get<int>("enemy_score");
            string enemyIcon = actionResult.Get<string>("enemy_icon");
            int enemyID = actionResult.Get<int>("enemy_id");
            int headframeid = actionResult.Get<int>("enemy_head_frame_id");
            int toprank = actionResult.Get<int>("enemy_top_rank");
            int pintGrade = actionResult.Get<int>("enemy_grade");
            string pstrProvince = actionResult.Get<string>("enemy_province");
            string pstrFormation = actionResult.Get<string>("enemy_formation_str");
            GameConfige._muti_rewards_times = multiScore;
            GameConfige.BattleKey = actionResult.Get<string>("battle_key");
            GameConfige._gameType = (GameType)actionResult.Get<int>("battle_type");
            // For a Rank battle while SumWin is still 0, four fixed ids are sent through
            // RequestCancelNeeBee before the battle starts.
            if ((GameConfige._gameType == GameType.Rank) && (PlayerData.Instance.SumWin == 0))
            {
                Instance.RequestCancelNeeBee(0x186a0);
                Instance.RequestCancelNeeBee(0x30d40);
                Instance.RequestCancelNeeBee(0x493e0);
                Instance.RequestCancelNeeBee(0x61a80);
            }
            // b_attack_first sets both _isClient and _isPlayWithAIAtLeft. For a robot enemy,
            // _isClient is forced to true further down, while _isPlayWithAIAtLeft keeps this value
            // and decides which side of the record the player takes.
            GameConfige._isClient = GameConfige._isPlayWithAIAtLeft = actionResult.Get<bool>("b_attack_first");
            // The battle-server URL sent with this match replaces GameDefines._battleserver_url.
            GameDefines._battleserver_url = actionResult.Get<string>("battle_server_url");
            int enemyWinStreak = actionResult.Get<int>("enemy_other_mode_win_streak");
            GameConfige._isRevenge = actionResult.Get<bool>("IsRevenge");
            int enemylevel = actionResult.Get<int>("enemy_level");
            // _specialTypeList is cleared for every match and refilled only for Arcade.
            GameConfige._specialTypeList.Clear();
            string arcadeMode = actionResult.Get<string>("arcade_mode");
            float aiIq = actionResult.Get<float>("ai_iq");
            int aiFormationPower = actionResult.Get<int>("ai_formation_power");
            int aiFormationSimilarity = actionResult.Get<int>("ai_formation_similarity");
            int aiLevel = actionResult.Get<int>("ai_level");
            int aiScore = actionResult.Get<int>("ai_score");
            float aiAttackDecreaseCoe = actionResult.Get<float>("ai_attribute_decrease_coe_attack");
            float aiHpDecreaseCoe = actionResult.Get<float>("ai_attribute_decrease_coe_hp");
            PlayerData.Instance.enemyLevel = enemylevel;
            if (GameConfige._gameType == GameType.Arcade)
            {
                // arcade_mode is a comma-separated list of mode ids. Each id is parsed, looked up
                // in TableBananaMode, and its typeid added as a SpecialGameType. A non-numeric or
                // empty entry makes int.Parse throw.
                string[] arcadeModeIds = arcadeMode.Split(new char[] { ',' });
                for (int i = 0; i < arcadeModeIds.Length; i++)
                {
                    DataBananaMode bananaMode = TableBananaMode.Instance.GetData(int.Parse(arcadeModeIds[i]));
                    GameConfige._specialTypeList.Add((SpecialGameType) bananaMode.typeid);
                }
            }
            // enemy_is_robot above 0 marks an AI opponent: _isPlayWithAI is set and _isClient is
            // forced to true.
            if (enemyIsRobot > 0)
            {
                GameConfige._isPlayWithAI = true;
            }
            else
            {
                GameConfige._isPlayWithAI = false;
            }
            if (GameConfige._isPlayWithAI)
            {
                GameConfige._isClient = true;
            }
            // Duel, FairBattle and FriendBattle close the wait-for-invite panel.
            if (((GameConfige._gameType == GameType.Duel) || (GameConfige._gameType == GameType.FairBattle)) || (GameConfige._gameType == GameType.FriendBattle))
            {
                SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_CloseWaitOthersInvitePanel, null, false);
            }
            else if (GameConfige._gameType == GameType.Duel)
            {
                FloatWord.text = string.Format(Util.GetLanguageStr(0x4e91), enemyDisplayName);
            }
            // For a robot, enemyID becomes -1, and the record stores it as 0. Score, level and
            // grade are replaced with the AI values. The attack and HP coefficients become 1 minus
            // the matching decrease coefficient, so a decrease of 0.2 gives 0.8.
            if (enemyIsRobot > 0)
            {
                enemyID = -1;
                GameConfige.AI_ATTACK_COE = 1f;
                GameConfige.AI_IQ_COE = actionResult.Get<float>("ai_iq");
                // With GM_CMD_SEND on, the AI parameters and the player's own two powers are
                // written to the error log.
                if (GameDefines.GM_CMD_SEND)
                {
                    object[] args = new object[] { aiIq, aiFormationPower, aiFormationSimilarity, aiLevel, aiScore, aiAttackDecreaseCoe, aiHpDecreaseCoe, PlayerData.Instance.GetPlayerPower(), PlayerData.Instance.GetFormationLevelPower() };
                    UnityEngine.Debug.LogError(string.Format("ai iq{0}, \x6218\x529b{1}，\x76f8\x4f3c\x5ea6{2}，\x7b49\x7ea7{3}，\x5206\x6570{4}，\x653b\x524a\x5f31{5}，\x8840\x524a\x5f31{6},\x73a9\x5bb6\x6218\x529b{7}，\x73a9\x5bb6\x52a0\x70b9\x6570{8}", args));
                }
                enemyScore = aiScore;
                enemylevel = aiLevel;
                pintGrade = (int) TableChampionConfig.Instance.GetGradeByScore(aiScore).id;
                GameConfige.AI_ATTACK_COE = 1f - aiAttackDecreaseCoe;
                GameConfige.AI_HP_COE = 1f - aiHpDecreaseCoe;
                // Arcade robots get a random formation based on aiScore. Other modes pick one from
                // the PVP AI table, which is loaded from its zip for this call and cleared right
                // after.
                if (GameConfige._gameType == GameType.Arcade)
                {
                    pstrFormation = Util.RandomAIFormation(aiScore);
                }
                else
                {
                    TablePVPAI.Instance.PreInit("PVPAITable.zip", true);
                    pstrFormation = TablePVPAI.Instance.GetFormationStr(-99999f, aiFormationPower, enemylevel, aiFormationSimilarity);
                    TablePVPAI.Instance.Clear();
                }
            }
            PlayerData.Instance.enemyGrade = pintGrade;
            // Ranks 1, 2 to 5 and 6 to 10 each get a different Util color prefix, with "[-]" after
            // the name. Rank 0, negative ranks and ranks above 10 show the name plain. Only the
            // displayed name changes.
            if (enemyRank == 1)
            {
                enemyDisplayName = Util.Color10First + enemyDisplayName + "[-]";
            }
            else if ((enemyRank > 1) && (enemyRank <= 5))
            {
                enemyDisplayName = Util.Color10Second + enemyDisplayName + "[-]";
            }
            else if ((enemyRank > 5) && (enemyRank <= 10))
            {
                enemyDisplayName = Util.Color10Third + enemyDisplayName + "[-]";
            }
            // The scene gets the colored name and the score, grade and level, which for a robot
            // are the AI values.
            BattleScene scene = new BattleScene(enemyDisplayName, pstrProvince, enemyScore, enemyIcon, enemyID, headframeid, toprank, pintGrade, enemylevel);
            // Arcade does not load the scene here; it passes the scene and the first arcade mode
            // id in the EID_ArcadeMatched event. Other modes load the scene at once.
            if (GameConfige._gameType == GameType.Arcade)
            {
                string[] modeIds = arcadeMode.Split(new char[] { ',' });
                SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ArcadeMatched, new Event_ArcadeMatched { 
                    bs = scene,
                    id = int.Parse(modeIds[0])
                }, false);
            }
            else
            {
                scene.Load();
            }
            // _isPVP was set to true above, so every handled match creates a new record and
            // replaces any earlier CurRecordData.
            if (GameConfige._isPVP)
            {
                PlayerData.Instance.CurRecordData = new PlayerData.RecordData();
                PlayerData.RecordData curRecordData = PlayerData.Instance.CurRecordData;
                // The local player takes the left side when attacking first against a human, or
                // when an AI match puts them at the left. Otherwise the player takes the right
                // side and the enemy the left.
                if ((GameConfige._isClient && !GameConfige._isPlayWithAI) || (GameConfige._isPlayWithAI && GameConfige._isPlayWithAIAtLeft))
                {
                    curRecordData.battle_type = (int) GameConfige._gameType;
                    curRecordData.battle_key = GameConfige.BattleKey;
                    // Arcade, FriendBattle and FairBattle compute both formation powers at level
                    // 1; other modes use each side's real level.
                    bool useLevelOne = ((GameConfige._gameType == GameType.Arcade) || (GameConfige._gameType == GameType.FriendBattle)) || (GameConfige._gameType == GameType.FairBattle);
                    curRecordData.left_icon = PlayerData.Instance.Icon;
                    curRecordData.left_role_name = PlayerData.Instance.Name;
                    curRecordData.left_userid = PlayerData.Instance.ID;
                    curRecordData.nleft_score = PlayerData.Instance.Score_normal;
                    curRecordData.left_total_rank = PlayerData.Instance.TopPlayerRank;
                    curRecordData.left_head_id = PlayerData.Instance.Headframe_ID;
                    curRecordData.left_formation_power = PlayerData.Instance.GetFormationPower(PlayerData.Instance.GetPlayerBattleFormation(), useLevelOne ? 1 : PlayerData.Instance.Level, false);
                    curRecordData.right_icon = enemyIcon;
                    curRecordData.right_role_name = enemyName;
                    curRecordData.nright_score = enemyScore;
                    curRecordData.right_total_rank = enemyRank;
                    curRecordData.right_head_id = headframeid;
                    // A robot's -1 enemy id is stored as 0.
                    curRecordData.right_userid = (enemyID < 0) ? 0 : enemyID;
                    curRecordData.right_formation_power = PlayerData.Instance.GetFormationPower(pstrFormation, useLevelOne ? 1 : enemylevel);
                    BattleScene.my_formation_power = curRecordData.left_formation_power;
                    BattleScene.enemy_formation_power = curRecordData.right_formation_power;
                    // Against an AI with at least the player's power, the displayed enemy power is
                    // pulled toward the player's. The gap is divided by 10, raised to 0.8 and
                    // multiplied by 10, then the player's power is added. The result is shifted by
                    // the player's id mod 40 minus 20 and floored at 110. Example: 1000 against
                    // 1500 gives 50^0.8 × 10 ≈ 228.7, so 1228; id 1234 adds 14, for 1242.
                    if (GameConfige._isPlayWithAI && (BattleScene.my_formation_power <= BattleScene.enemy_formation_power))
                    {
                        int aiPower = (int) ((Mathf.Pow((float) ((BattleScene.enemy_formation_power - BattleScene.my_formation_power) / 10), 0.8f) * 10f) + BattleScene.my_formation_power);
                        long powerOffset = (curRecordData.left_userid % 40L) - 20L;
                        aiPower += (int) powerOffset;
                        aiPower = Mathf.Max(110, aiPower);
                        BattleScene.enemy_formation_power = aiPower;
                    }
                }
                else
                {
                    bool useLevelOne = ((GameConfige._gameType == GameType.Arcade) || (GameConfige._gameType == GameType.FriendBattle)) || (GameConfige._gameType == GameType.FairBattle);
                    curRecordData.battle_type = (int) GameConfige._gameType;
                    curRecordData.battle_key = GameConfige.BattleKey;
                    curRecordData.right_icon = PlayerData.Instance.Icon;
                    curRecordData.right_role_name = PlayerData.Instance.Name;
                    curRecordData.nright_score = PlayerData.Instance.Score_normal;
                    curRecordData.right_head_id = PlayerData.Instance.Headframe_ID;
                    curRecordData.right_total_rank = PlayerData.Instance.TopPlayerRank;
                    curRecordData.right_userid = PlayerData.Instance.ID;
                    curRecordData.right_formation_power = PlayerData.Instance.GetFormationPower(PlayerData.Instance.GetPlayerBattleFormation(), useLevelOne ? 1 : PlayerData.Instance.Level, false);
                    curRecordData.left_icon = enemyIcon;
                    curRecordData.left_role_name = enemyName;
                    curRecordData.nleft_score = enemyScore;
                    curRecordData.left_head_id = headframeid;
                    curRecordData.left_total_rank = enemyRank;
                    curRecordData.left_userid = (enemyID < 0) ? 0 : enemyID;
                    curRecordData.left_formation_power = PlayerData.Instance.GetFormationPower(pstrFormation, useLevelOne ? 1 : enemylevel);
                    BattleScene.my_formation_power = curRecordData.right_formation_power;
                    BattleScene.enemy_formation_power = curRecordData.left_formation_power;
                    // Mirror of the left-side adjustment, using right_userid. Here only a strictly
                    // larger AI power triggers it, so equal powers stay as computed.
                    if (GameConfige._isPlayWithAI && (BattleScene.enemy_formation_power > BattleScene.my_formation_power))
                    {
                        int aiPower = (int) ((Mathf.Pow((float) ((BattleScene.enemy_formation_power - BattleScene.my_formation_power) / 10), 0.8f) * 10f) + BattleScene.my_formation_power);
                        long powerOffset = (curRecordData.right_userid % 40L) - 20L;
                        aiPower += (int) powerOffset;
                        aiPower = Mathf.Max(110, aiPower);
                        BattleScene.enemy_formation_power = aiPower;
                    }
                }
            }
            // Runs last, so PlayerData gets the final formation; for a robot this is the generated
            // one rather than enemy_formation_str.
            this.ReceiveEnemyFormation(pstrFormation);
        }
    }

    /// <summary>
    /// The win and loss totals are overwritten with the given values; matched_call_back reads
    /// SumWin to find a player with no wins.
    /// </summary>
    public void RecieveLoseTime(int time)
    {
        PlayerData.Instance.SumLose = time;
    }

    public void RecieveWinTimes(int time)
    {
        PlayerData.Instance.SumWin = time;
    }

    public void RecievePlayerProvince(string str)
    {
        PlayerData.Instance.Province = str;
    }

    /// <summary>
    /// Uses GetGiftAward's code with id 0 instead of a gift id.
    /// </summary>
    public void RefreshGiftByDiamond()
    {
        ActionParam param = new ActionParam();
        param["id"] = 0;
        Net.Instance.Send(0x834, null, param, true);
    }

    public void RefreshGiftByVideo()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x83b, null, param, true);
    }

    /// <summary>
    /// Sends the session request, arms a 10-second Battle_End timer, then sends a second request
    /// with the battle key. If ReceiveBattleStart does not remove the timer first, the timer fires.
    /// It ends the battle without lowering the score, shows a message and closes the battle socket.
    /// It then returns to the mode-choice main scene with auto-match flagged and the last revenge
    /// enemy reset to int.MinValue.
    /// </summary>
    public void RefreshSession()
    {
        ActionParam param = new ActionParam();
        param["battle_key"] = GameConfige.BattleKey;
        param["user_id"] = PlayerData.Instance.ID;
        Net.Instance.Send(0x3e8, null, param, true);
        SystemBasis<TimeEventManager>.Instance.InitTimeEvent(TimeEventType.Battle_End, 10f, delegate (TimedEvent pa) {
            this.RequestEndBattle(false);
            FloatWord.text = Util.GetLanguageStr(0x4e8d);
            Net.Instance.CloseBattleSocket();
            MainScene scene = null;
            GameConfige._playerClickedAutoMatch = true;
            scene = new MainScene(EUIResID.UIID_ChooseMode);
            GameConfige.TIME_SCALE_ALWAYS_1 = true;
            scene.Load();
            GameConfige._last_revenge_enemy_id = int.MinValue;
        }, null).Start();
        param = new ActionParam();
        param["battle_key"] = GameConfige.BattleKey;
        Net.Instance.Send(0x3f6, null, param, true);
    }

    /// <summary>
    /// AI-match variant: it sends the same battle key and user id under a different code, passes
    /// the answer to the caller's callback and arms no fallback timer.
    /// </summary>
    public void RefreshSessionPlayWithAI(Action<ActionResult> callback)
    {
        ActionParam param = new ActionParam();
        param["battle_key"] = GameConfige.BattleKey;
        param["user_id"] = PlayerData.Instance.ID;
        Net.Instance.Send(0x3f9, callback, param, true);
    }

    public void ReqeustThirdPlatformLoginOrRegist(string user_id_tmp, int platform_id, string name)
    {
        // Each login path sets its own _LeavePoint value before sending: 13 for guest, 14 here, 15
        // for registration and 16 for passport login.
        GameDefines._LeavePoint = 14;
        int blockId = GameDefines.BlockId;
        ActionResult param = new ActionResult();
        // The platform user id gets the block id appended as two digits, so "abc" with block 7
        // becomes "abc07"; a block id of 100 or more appends three digits. The block id is also
        // sent in its own field.
        param["platform_userid_str"] = user_id_tmp + blockId.ToString("D2");
        param["platform_id"] = platform_id;
        param["name"] = name;
        param["lan_type"] = (int) GameConfige.languageType;
        param["block_id"] = blockId;
        Net.Instance.Send(0x271d, null, param, true);
    }

    public void ReqeustUpdatePrivence(string _privence)
    {
        ActionParam param = new ActionParam();
        param["str_locate"] = _privence;
        Net.Instance.Send(0x81d, null, param, true);
    }

    /// <summary>
    /// accept goes out as 1 or 0, together with the invite's key and battle type.
    /// </summary>
    public void RequestAcceptIntoFight(bool accept, string key, int game_type, Action<ActionResult> callback = null)
    {
        ActionParam param = new ActionParam();
        param["b_accept"] = accept ? 1 : 0;
        param["battle_key"] = key;
        param["battle_type"] = game_type;
        Net.Instance.Send(0x7de, callback, param, true);
    }

    /// <summary>
    /// Uses the same code as RequestDeleteBlackList; is_delete is 0 here and 1 there.
    /// </summary>
    public void RequestAddBlackList(int id, string name)
    {
        ActionParam param = new ActionParam();
        param["target_role_id"] = id;
        param["is_delete"] = 0;
        param["target_role_name"] = name;
        Net.Instance.Send(0x861, null, param, true);
    }

    /// <summary>
    /// Does nothing when the target equals the player's own name. An empty target, or a full friend
    /// list, is refused with a message. Otherwise a 30-second cooldown applies per target. A target
    /// not yet in cd_dic counts as 30 seconds old, so its first request goes out. Example: a repeat
    /// after 12 seconds shows the wait message with 18.
    /// </summary>
    public void RequestAddFriend(string id)
    {
        if (!(id == PlayerData.Instance.Name))
        {
            if ((id == string.Empty) || (id == string.Empty))
            {
                FloatWord.text = Util.GetLanguageStr(0x4e9e);
            }
            else if (PlayerData.Instance.server_friends.Count >= GameDefines.MAX_FRIEND_COUNTS)
            {
                FloatWord.text = Util.GetLanguageStr(0x4e8f);
            }
            else
            {
                int secondsSinceLastRequest = 0;
                if (this.cd_dic.ContainsKey(id))
                {
                    secondsSinceLastRequest = (int) (Time.realtimeSinceStartup - this.cd_dic[id]);
                }
                else
                {
                    secondsSinceLastRequest = 30;
                    // The first-seen time stored here is overwritten with the same moment just
                    // before sending.
                    this.cd_dic.Add(id, Time.realtimeSinceStartup);
                }
                if (secondsSinceLastRequest < 30)
                {
                    FloatWord.text = string.Format(Util.GetLanguageStr(0x278c), 30 - secondsSinceLastRequest);
                }
                else
                {
                    FloatWord.text = Util.GetLanguageStr(0x4e33);
                    int roleId = 0;
                    // A target that parses as an integer of 0 or less stops here. The request
                    // message has already been shown at that point, and the timestamp is not
                    // refreshed. Targets that do not parse as numbers are sent.
                    if (int.TryParse(id, out roleId) && (roleId <= 0))
                    {
                        return;
                    }
                    // The timestamp is refreshed only on a real send, so refused attempts do not
                    // restart the wait.
                    this.cd_dic[id] = Time.realtimeSinceStartup;
                    ActionParam param = new ActionParam();
                    param["target_role_id"] = id;
                    Net.Instance.Send(0x81b, null, param, false);
                }
            }
        }
    }

    /// <summary>
    /// Overload with no checks and no cooldown: it sends the target and add_type directly.
    /// </summary>
    public void RequestAddFriend(string id, int type)
    {
        ActionParam param = new ActionParam();
        param["target_role_id"] = id;
        param["add_type"] = type;
        Net.Instance.Send(0x81b, null, param, false);
    }

    /// <summary>
    /// nAdd defaults to 1.
    /// </summary>
    public void RequestAddPopularity(int nAdd = 1)
    {
        ActionParam param = new ActionParam();
        param["add_popularity"] = nAdd;
        Net.Instance.Send(0x80a, null, param, true);
    }

    public void RequestAddZan(int talkID, int addUserID)
    {
        ActionParam param = new ActionParam();
        param["talk_id"] = talkID;
        param["add_zan_user_id"] = addUserID;
        Net.Instance.Send(0x80c, null, param, true);
    }

    /// <summary>
    /// The GM command text is sent unchanged.
    /// </summary>
    public void RequstGM(string str_gm)
    {
        ActionParam param = new ActionParam();
        param["str_gm_command"] = str_gm;
        Net.Instance.Send(0x7d0, null, param, true);
    }

    public void RequestBuyChest(int type, int cost, Action<ActionResult> callback = null)
    {
        ActionParam param = new ActionParam();
        param["type"] = type;
        param["cost"] = cost;
        Net.Instance.Send(0x7ff, callback, param, true);
    }

    public void RequestBindFBOrTwitter(string uid, Platform platform)
    {
        ActionParam param = new ActionParam();
        param["platform_uid"] = uid;
        param["platform"] = (int) platform;
        Net.Instance.Send(0x877, null, param, true);
    }

    public void RequestBuyFormationMap(int id, Action<ActionResult> callback)
    {
        ActionParam param = new ActionParam();
        param["id"] = id;
        Net.Instance.Send(0x7ed, callback, param, true);
    }

    /// <summary>
    /// Uses code 0x859, as RequestGetGrowFundAward does; this one sends id 0, that one a
    /// caller-given id.
    /// </summary>
    public void RequestBuyGrowFund()
    {
        ActionParam param = new ActionParam();
        param["id"] = 0;
        Net.Instance.Send(0x859, null, param, true);
    }

    /// <summary>
    /// Uses code 0x870, as RequestGetSilverAward does: type 3 with the caller's index here, the
    /// caller's type with index 0 there.
    /// </summary>
    public void RequestBuyMissionShopItem(int index)
    {
        ActionParam param = new ActionParam();
        param["type"] = 3;
        param["index"] = index;
        Net.Instance.Send(0x870, null, param, true);
    }

    public void RequestBuyRedpacket()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x845, null, param, true);
    }

    /// <summary>
    /// Buys a fixed recharge id through PurchaseManager, after the same table-presence check as
    /// BuyRMBItem.
    /// </summary>
    public void RequestBuyTodayMoneyBoard()
    {
        int id = 30001;
        DataRecharge data = TableRecharge.Instance.GetData(id);
        if (data != null)
        {
            SystemBasis<PurchaseManager>.Instance.Purchase(id);
        }
    }

    public void RequestCancelInviteFight(string battle_key, int other_id, int b_pay_back)
    {
        ActionParam param = new ActionParam();
        param["battle_key"] = battle_key;
        param["other_id"] = other_id;
        param["b_pay_back"] = b_pay_back;
        Net.Instance.Send(0x831, null, param, true);
    }

    /// <summary>
    /// Same code as RequestCancelNewBee but with no callback; matched_call_back uses this one.
    /// </summary>
    public void RequestCancelNeeBee(int id)
    {
        ActionParam param = new ActionParam();
        param["id"] = id;
        Net.Instance.Send(0x82e, null, param, false);
    }

    public void RequestCDkey(string key)
    {
        ActionParam param = new ActionParam();
        param["key"] = key;
        Net.Instance.Send(0x80b, null, param, true);
    }

    public void RequestCentificate(string name, string cid, Action<ActionResult> act)
    {
        ActionParam param = new ActionParam();
        param["name"] = name;
        param["cid"] = cid;
        Net.Instance.Send(0x89d, act, param, true);
    }

    /// <summary>
    /// type defaults to 2 when omitted.
    /// </summary>
    public void RequestChangeChatChannel(int sectionID, int channelID, Action<ActionResult> callback, int type = 2)
    {
        ActionParam param = new ActionParam();
        param["change_to_section"] = sectionID;
        param["change_to_channel"] = channelID;
        param["request_type"] = type;
        Net.Instance.Send(0x89e, callback, param, true);
    }

    public void RequestChangeElf(int id1, int id2, int changeindex, Action<ActionResult> callback)
    {
        ActionParam param = new ActionParam();
        param["spirit_id_1"] = id1;
        param["spirit_id_2"] = id2;
        param["change_index"] = changeindex;
        Net.Instance.Send(0x84d, callback, param, true);
    }

    /// <summary>
    /// frame_icon defaults to 0 and goes out as head_frame.
    /// </summary>
    public void RequestChangeIcon(string icon, int frame_icon = 0)
    {
        ActionParam param = new ActionParam();
        param["str_icon"] = icon;
        param["head_frame"] = frame_icon;
        Net.Instance.Send(0x7e9, null, param, true);
    }

    public void RequestChangeStageIQ(bool isWin)
    {
        ActionParam param = new ActionParam();
        // isWin goes out as 1 or 0.
        param["isWin"] = isWin ? 1 : 0;
        Net.Instance.Send(0x83c, null, param, true);
    }

    public void RequestCheckAddMission()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x820, null, param, false);
    }

    public void RequestCheckShowNewBee(int id)
    {
        ActionParam param2 = new ActionParam();
        param2["id"] = id;
        // The callback marks this id finished in PlayerData whenever Net invokes it, without
        // reading the result. The lambda captures id, so the requested step is the one marked.
        Net.Instance.Send(0x819, delegate (ActionResult act) {
            PlayerData.Instance.SetNewbeeFinish(id);
        }, param2, false);
    }

    public void RequestCancelNewBee(int id, Action<ActionResult> callback = null)
    {
        ActionParam param = new ActionParam();
        param["id"] = id;
        Net.Instance.Send(0x82e, callback, param, false);
    }

    public void RequestChangeProvince(string province)
    {
        ActionParam param = new ActionParam();
        param["str_province"] = province;
        Net.Instance.Send(0x7e1, null, param, true);
    }

    public void RequestCombinePieces(int id, int type, Action<ActionResult> callback)
    {
        ActionParam param = new ActionParam();
        param["item_id"] = id;
        param["item_type"] = type;
        Net.Instance.Send(0x800, callback, param, true);
    }

    public void RequestDecreaseMoney(int counts, EMoneyType type, Action<ActionResult> callback = null)
    {
        ActionParam param = new ActionParam();
        param["counts"] = counts;
        // type is sent as its enum's integer value.
        param["type"] = (int) type;
        Net.Instance.Send(0x829, callback, param, true);
    }

    public void RequestDeleteAllOutlineChat()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x846, null, param, true);
    }

    public void RequestDeleteBlackList(int id, string name, Action<ActionResult> callback)
    {
        ActionParam param = new ActionParam();
        param["target_role_id"] = id;
        // is_delete 1 distinguishes this from RequestAddBlackList under the same code; the
        // callback receives the answer.
        param["is_delete"] = 1;
        param["target_role_name"] = name;
        Net.Instance.Send(0x861, callback, param, true);
    }

    public void RequestDeleteFriend(int id)
    {
        // The NPC friend's id is refused locally with a message, so no request goes out for it.
        if (id == GameDefines.NPC_FRIEND_ID)
        {
            FloatWord.text = Util.GetLanguageStr(0x4f43);
        }
        else
        {
            ActionParam param = new ActionParam();
            param["role_id"] = id;
            Net.Instance.Send(0x7dc, null, param, true);
        }
    }

    public void RequestDeleteMail(int mail_id)
    {
        ActionParam param = new ActionParam();
        param["mail_id"] = mail_id;
        Net.Instance.Send(0x7e3, null, param, true);
    }

    public void RequestDelateMission(int id)
    {
        ActionParam param = new ActionParam();
        param["id"] = id;
        Net.Instance.Send(0x826, null, param, false);
    }

    public void RequestDevideObj(string keyID, int typeID, int isActor, int costType, Action<ActionResult> callback)
    {
        ActionParam param = new ActionParam();
        param["key_id"] = keyID;
        param["is_actor"] = isActor;
        param["type_id"] = typeID;
        param["cost_type"] = costType;
        Net.Instance.Send(0x85d, callback, param, true);
    }

    public void RequestEnableProvince(bool bEnableShowProvince, bool bAddFriendEnable, Action<ActionResult> callback = null)
    {
        ActionParam param = new ActionParam();
        // Both flags go out as 1 or 0.
        param["is_show_province"] = bEnableShowProvince ? 1 : 0;
        param["is_show_addfriend_msg"] = bAddFriendEnable ? 1 : 0;
        Net.Instance.Send(0x82b, callback, param, true);
    }

    /// <summary>
    /// Ends the battle named by GameConfige.BattleKey. decreaseScore goes out as 1 or 0, and
    /// RefreshSession's fallback timer passes false.
    /// </summary>
    public void RequestEndBattle(bool decreaseScore)
    {
        ActionParam param = new ActionParam();
        param["battle_key"] = GameConfige.BattleKey;
        param["decrease_score"] = decreaseScore ? 1 : 0;
        Net.Instance.Send(0x3f7, null, param, true);
    }

    public void RequestEnterGame()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x271e, null, param, true);
    }

    public void RequestFestiveBuy(int id, int count, Action<ActionResult> callback = null)
    {
        ActionParam param = new ActionParam();
        param["id"] = id;
        param["counts"] = count;
        Net.Instance.Send(0x864, callback, param, true);
    }

    public void RequestFreeAnis(int isOk)
    {
        ActionParam param = new ActionParam();
        param["isOk"] = isOk;
        Net.Instance.Send(0x7f7, null, param, true);
    }

    public void RequestFriendDetail(int friendID, Action<ActionResult> callback)
    {
        ActionParam param = new ActionParam();
        param["friend_id"] = friendID;
        Net.Instance.Send(0x81c, callback, param, true);
    }

    public void RequestFriendsList()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x7da, null, param, true);
    }

    public void RequestGetDimondSpendAward(int id, int board_id, int board_count, int ui_get_id)
    {
        ActionParam param = new ActionParam();
        param["id"] = id;
        param["board_id"] = board_id;
        param["board_count"] = board_count;
        param["ui_get_id"] = ui_get_id;
        Net.Instance.Send(0x813, null, param, true);
    }

    public void RequestGetEveryDayMonthCardAward(int type)
    {
        ActionParam param = new ActionParam();
        param["type"] = type;
        Net.Instance.Send(0x85a, null, param, true);
    }

    public void RequestGetEveryDayReward()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x7f5, null, param, true);
    }

    public void RequestGetFirstRechargeAward(bool is30)
    {
        ActionParam param = new ActionParam();
        // is30 goes out as 1 or 0.
        param["is30"] = is30 ? 1 : 0;
        Net.Instance.Send(0x810, null, param, true);
    }

    public void RequestGetGradeAward(int id)
    {
        ActionParam param = new ActionParam();
        param["id"] = id;
        Net.Instance.Send(0x898, null, param, true);
    }

    public void RequestGetGrowFundAward(int id)
    {
        ActionParam param = new ActionParam();
        param["id"] = id;
        Net.Instance.Send(0x859, null, param, true);
    }

    public void RequestGetInvateReward(int idx)
    {
        ActionParam param = new ActionParam();
        param["reward_idx"] = idx;
        Net.Instance.Send(0x817, null, param, true);
    }

    /// <summary>
    /// Uses the same code as RequestSetLanguageCache. This one sends an empty value and the
    /// caller's isCity; the setter sends a real value with isCity 0.
    /// </summary>
    public void RequestGetLanguageCache(string key, bool isCity)
    {
        ActionParam param = new ActionParam();
        param["key"] = key;
        param["isCity"] = isCity ? 1 : 0;
        param["value"] = string.Empty;
        Net.Instance.Send(0x89b, null, param, true);
    }

    public void RequestGetChameleon(int id)
    {
        ActionParam param = new ActionParam();
        param["id"] = id;
        Net.Instance.Send(0x875, null, param, true);
    }

    public void RequestGetElf(int type)
    {
        ActionParam param = new ActionParam();
        param["typeID"] = type;
        Net.Instance.Send(0x84a, null, param, true);
    }

    public void RequestGetLevelAward(int id)
    {
        ActionParam param = new ActionParam();
        param["id"] = id;
        Net.Instance.Send(0x899, null, param, true);
    }

    public void RequestGetMachineAward()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x808, null, param, false);
    }

    public void RequestGetMailRewards(int mail_id)
    {
        ActionParam param = new ActionParam();
        param["mail_id"] = mail_id;
        Net.Instance.Send(0x7e4, null, param, true);
    }

    public void RequestGetMissionData()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x7f9, null, param, true);
    }

    public void RequestGetPurchaseVipAward(int level)
    {
        ActionParam param = new ActionParam();
        param["index"] = level;
        Net.Instance.Send(0x85c, null, param, true);
    }

    public void RequestGetRedPacket(int packet_id, Action<ActionResult> callback)
    {
        ActionParam param = new ActionParam();
        param["packet_id"] = packet_id;
        Net.Instance.Send(0x805, callback, param, true);
    }

    public void RequestGetSilverAward(int type)
    {
        ActionParam param = new ActionParam();
        param["type"] = type;
        param["index"] = 0;
        Net.Instance.Send(0x870, null, param, true);
    }

    public void RequestGetThreeCardAward()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x863, null, param, true);
    }

    public void RequestGetTotalChestAwrad(int id)
    {
        ActionParam param = new ActionParam();
        param["index"] = id;
        Net.Instance.Send(0x857, null, param, true);
    }

    public void RequestGetTotalPurchaseAwrad(int id)
    {
        ActionParam param = new ActionParam();
        param["id"] = id;
        Net.Instance.Send(0x858, null, param, true);
    }

    public void RequestGetUIDPlayerLevel(string uid, int platformID, Action<ActionResult> callback = null)
    {
        ActionParam param = new ActionParam();
        param["platform_id"] = platformID;
        int blockId = GameDefines.BlockId;
        // uid gets the same two-digit block suffix as the login paths.
        param["platform_uid"] = uid + blockId.ToString("D2");
        Net.Instance.Send(0xbbd, callback, param, true);
    }

    public void RequestGetVideoAwrad(int id)
    {
        ActionParam param = new ActionParam();
        param["id"] = id;
        Net.Instance.Send(0x83a, null, param, true);
    }

    public void RequestGiveFreeMoney(int targetRoleID)
    {
        ActionParam param = new ActionParam();
        param["target_role_id"] = targetRoleID;
        Net.Instance.Send(0x838, null, param, true);
    }

    /// <summary>
    /// InitNetSetting calls this after switching to the game-server URL.
    /// </summary>
    public void RequestGooglePlayPayKey()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0xfa0, null, param, true);
    }

    /// <summary>
    /// Writes the same value, 100, to the login_mode pref and to PlayerData.PlatformID before
    /// sending. The device id carries the block id as a two-digit suffix, so block 3 appends "03".
    /// </summary>
    public void RequestGuestLogin(string guid, int blockid)
    {
        GameDefines._LeavePoint = 13;
        PlayerPrefs.SetInt("login_mode", 100);
        ActionParam param = new ActionParam();
        param["device_id"] = guid + blockid.ToString("D2");
        param["lan_type"] = (int) GameConfige.languageType;
        param["block_id"] = blockid;
        PlayerData.Instance.PlatformID = 100;
        Net.Instance.Send(0x2711, null, param, true);
    }

    /// <summary>
    /// Uploads a log tag built from the battle type's name, so GameType.Duel gives
    /// "Point07_Duel_toFriend". It then shows the invite message and records lastInvateType before
    /// sending.
    /// </summary>
    public void RequestInvateIntoFight(int id, GameType battle_type, bool isFriendInvate)
    {
        this.RequestUploadLog("Point07_" + battle_type.ToString() + "_toFriend");
        FloatWord.text = Util.GetLanguageStr(0x4e35);
        ActionParam param = new ActionParam();
        param["id"] = id;
        param["battle_type"] = (int) battle_type;
        param["isFriendInvate"] = isFriendInvate ? 1 : 0;
        this.lastInvateType = battle_type;
        Net.Instance.Send(0x7dd, null, param, false);
    }

    public void RequestIsSameWifi()
    {
        ActionParam param = new ActionParam();
        param["battleKey"] = GameConfige.BattleKey;
        Net.Instance.Send(0x7fc, null, param, false);
    }

    public void RequestJudge()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x830, null, param, true);
    }

    public void RequestLevelUpElf(int mainElfSelfIncreaseId, string useSpiritStr)
    {
        ActionParam param = new ActionParam();
        param["main_elf_selfincrease_id"] = mainElfSelfIncreaseId;
        param["use_spirit_str"] = useSpiritStr;
        Net.Instance.Send(0x84c, null, param, true);
    }

    public void RequestLevelUpObj(int isActor, int typeID, string keyID, string costObjIDStr)
    {
        // Writes the animal_upgrade pref before every request.
        PlayerPrefs.SetInt("animal_upgrade", 1);
        ActionParam param = new ActionParam();
        param["is_actor"] = isActor;
        param["key_id"] = keyID;
        param["type_id"] = typeID;
        param["cost_obj_id_str"] = costObjIDStr;
        Net.Instance.Send(0x853, null, param, true);
    }

    /// <summary>
    /// Sends the passport and password as given, along with the block id and language, then reports
    /// an analytics event right after Send.
    /// </summary>
    public void RequestLogin(string pid, string pwd, Action<ActionResult> callback = null)
    {
        GameDefines._LeavePoint = 16;
        ActionParam param = new ActionParam();
        int blockId = GameDefines.BlockId;
        param["passport_id"] = pid;
        param["password"] = pwd;
        param["block_id"] = blockId;
        param["lan_type"] = (int) GameConfige.languageType;
        Net.Instance.Send(0x271c, callback, param, true);
        SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.RequestUserData.ToString(), null);
    }

    public void RequestLuckChest(int count)
    {
        ActionParam param = new ActionParam();
        param["counts"] = count;
        Net.Instance.Send(0x862, null, param, true);
    }

    public void RequestMailList()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x7e2, null, param, true);
    }

    public void RequestMoreWorldTalk()
    {
        ActionParam param = new ActionParam();
        // Sends how many world-chat messages _worldTalkList already holds.
        param["current_talk_counts"] = PlayerData.Instance._worldTalkList.Count;
        Net.Instance.Send(0x860, null, param, true);
    }

    public void RequestOldPlayerInfo(string pid)
    {
        // Uses an ActionResult as the parameter container, as several login-stage requests in this
        // class do.
        ActionResult param = new ActionResult();
        param["passport_id"] = pid;
        Net.Instance.Send(0x271f, null, param, true);
    }

    public void RequestOnlineCount(Action<ActionResult> cb = null)
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x7df, cb, param, false);
    }

    public void RequestOtherRanks(EOtherRankType type)
    {
        ActionParam param = new ActionParam();
        param["rank_type"] = (int) type;
        Net.Instance.Send(0x80d, null, param, true);
    }

    public void RequestPayItemGooglePlay(int id)
    {
        ActionParam param = new ActionParam();
        // The numeric id is sent as its decimal string.
        param["request_buy_key"] = id.ToString();
        Net.Instance.Send(0xfa5, null, param, true);
    }

    public void RequestPrivateTalk(int requestedRoleID, int isFriend, Action<ActionResult> callback)
    {
        ActionResult param = new ActionResult();
        param["requested_role_id"] = requestedRoleID;
        param["is_friend"] = isFriend;
        Net.Instance.Send(0x843, callback, param, true);
    }

    public void RequestQuickGame(Action<ActionResult> callback)
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x85e, callback, param, true);
    }

    public void RequestRankingList()
    {
        // Stamps UI_Rank.last_request_topplayers with the current real time before sending.
        UI_Rank.last_request_topplayers = Time.realtimeSinceStartup;
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x7f4, null, param, true);
    }

    public void RequestRankingList_Kinggroup()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x823, null, param, true);
    }

    public void RequestRankingList_Week()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x7d8, null, param, true);
    }

    public void RequestReadedMail(int mail_id)
    {
        ActionParam param = new ActionParam();
        param["mail_id"] = mail_id;
        Net.Instance.Send(0x7e5, null, param, true);
    }

    public void RequestRecommendFriendList()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x824, null, param, false);
    }

    public void RequestRefreshMission(int id)
    {
        ActionResult param = new ActionResult();
        param["id"] = id;
        Net.Instance.Send(0x85f, null, param, true);
    }

    public void RequestRegistPlayer(string pid, string pwd, int user_id, Action<ActionResult> callback)
    {
        GameDefines._LeavePoint = 15;
        int blockId = GameDefines.BlockId;
        ActionResult param = new ActionResult();
        // The passport id gets the two-digit block suffix; the block id and language are sent in
        // their own fields too.
        param["passport_id"] = pid + blockId.ToString("D2");
        param["password"] = pwd;
        param["user_id"] = user_id;
        param["lan_type"] = (int) GameConfige.languageType;
        param["block_id"] = blockId;
        Net.Instance.Send(0x271b, callback, param, true);
    }

    /// <summary>
    /// Closes the socket before loading the login scene. The event set afterwards marks
    /// UI_MaskBackGround.relogined when the scene's loaded event fires.
    /// </summary>
    public void RequestRelogin()
    {
        Net.Instance.CloseSocket();
        LoginScene scene = new LoginScene();
        scene.Load();
        scene.SetLoadedEvent(delegate {
            UI_MaskBackGround.relogined = true;
        });
    }

    /// <summary>
    /// Returns through out_name what the caller should show: the current name when refused, or an
    /// empty string when the request went out. A name equal to the last random name skips the word
    /// filter. Any other name is filtered, and the filtered text also goes to out_name before the
    /// length check. A name longer than 20 characters after filtering is refused.
    /// </summary>
    public void RequestRename(string name, ref string out_name, Action<ActionResult> result = null)
    {
        if (name == string.Empty)
        {
            FloatWord.text = Util.GetLanguageStr(0x4e8e);
            out_name = PlayerData.Instance.Name;
        }
        else
        {
            if (!(TableRandomName.Instance._lastRandomName == name))
            {
                out_name = name = Util.WordsFilter(name);
            }
            if (name.Length > 20)
            {
                FloatWord.text = Util.GetLanguageStr(0x4eb9);
                out_name = PlayerData.Instance.Name;
            }
            else
            {
                out_name = string.Empty;
                ActionParam param = new ActionParam();
                param["role_name"] = name;
                Net.Instance.Send(0x7d9, result, param, true);
            }
        }
    }

    public void RequestReplays(int recordType)
    {
        ActionParam param = new ActionParam();
        param["record_type"] = recordType;
        Net.Instance.Send(0x7eb, null, param, true);
    }

    public void RequestRobotActionAllowed(Action<ActionResult> callback = null)
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0xbb9, callback, param, false);
    }

    public void RequestSearchForRobot(int battle_type)
    {
        ActionParam param = new ActionParam();
        param["battle_type"] = battle_type;
        Net.Instance.Send(0xbba, null, param, true);
    }

    public void RequestSearchFriendList(string name)
    {
        ActionParam param = new ActionParam();
        param["search_str"] = name;
        Net.Instance.Send(0x876, null, param, true);
    }

    public void RequestSendDeviceToken(string _token, int _type)
    {
        ActionParam param = new ActionParam();
        param["device_token"] = _token;
        param["type"] = _type;
        Net.Instance.Send(0x835, null, param, true);
    }

    public void RequestServerTime()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x847, null, param, true);
    }

    public void RequestSetLanguageCache(string key, string value)
    {
        ActionParam param = new ActionParam();
        param["key"] = key;
        param["value"] = value;
        param["isCity"] = 0;
        Net.Instance.Send(0x89b, null, param, true);
    }

    public void RequestSignInInfo()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x7e7, null, param, false);
    }

    public void RequestSprintEvent_GetExtraAward(Action<ActionResult> callback)
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x873, callback, param, true);
    }

    public void RequestSprintEvent_Open(int index, Action<ActionResult> callback)
    {
        ActionParam param = new ActionParam();
        param["index"] = index;
        Net.Instance.Send(0x871, callback, param, true);
    }

    public void RequestSprintEvent_OpenTimesAward(int index, Action<ActionResult> callback)
    {
        ActionParam param = new ActionParam();
        param["index"] = index;
        Net.Instance.Send(0x872, callback, param, true);
    }

    public void RequestSprintEvent_VideoAward(Action<ActionResult> callback)
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x874, callback, param, true);
    }

    public void RequestStageEnd(int id, int score, int exp, int money, Action<ActionResult> callback)
    {
        ActionParam param = new ActionParam();
        param["stage_id"] = id;
        param["score"] = score;
        param["exp"] = exp;
        param["money"] = money;
        Net.Instance.Send(0x7f3, callback, param, false);
    }

    public void RequestStages(Action<ActionResult> callback = null)
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x7f2, callback, param, true);
    }

    /// <summary>
    /// Records the chest id, and whether counts is 6, in the static fields before sending. count
    /// defaults to 1, so a plain call leaves isSixTimeRecruit false.
    /// </summary>
    public void RequestSuperUnitChest(int id, int count = 1)
    {
        lastRecruitType = id;
        ActionParam param = new ActionParam();
        param["id"] = id;
        param["counts"] = count;
        isSixTimeRecruit = count == 6;
        Net.Instance.Send(0x855, null, param, true);
    }

    public void RequestSyncUserIcon(int userID, Action<ActionResult> callback)
    {
        ActionParam param = new ActionParam();
        param["user_id"] = userID;
        Net.Instance.Send(0x82d, callback, param, false);
    }

    /// <summary>
    /// All five values are passed through as strings in an ActionResult.
    /// </summary>
    public void RequestRentabexLoginCheck(string gameid, string channelID, string clientID, string userID, string tokenData, Action<ActionResult> callback)
    {
        ActionResult param = new ActionResult();
        param["gameID"] = gameid;
        param["channelID"] = channelID;
        param["clientID"] = clientID;
        param["userID"] = userID;
        param["tokenData"] = tokenData;
        Net.Instance.Send(0x2721, callback, param, true);
    }

    /// <summary>
    /// Only doingType comes from the caller; the platform id, the UID with its two-digit block
    /// suffix and the phone number come from PlayerData.
    /// </summary>
    public void RequestThirdPlatformBind(int doingType, Action<ActionResult> callback = null)
    {
        ActionParam param = new ActionParam();
        param["doing_type"] = doingType;
        param["platform_id"] = PlayerData.Instance.PlatformID;
        int blockId = GameDefines.BlockId;
        param["user_id"] = PlayerData.Instance.UID + blockId.ToString("D2");
        param["phone_number"] = PlayerData.Instance.PhoneNum;
        Net.Instance.Send(0x82a, callback, param, true);
    }

    public void RequestUnitChest(int index, int type)
    {
        ActionParam param = new ActionParam();
        param["index"] = index;
        param["type"] = type;
        Net.Instance.Send(0x851, null, param, true);
    }

    /// <summary>
    /// idStr and countStr list keys and values in the same enumeration order, so the n-th id pairs
    /// with the n-th count.
    /// </summary>
    public void RequestUpdateAchievemnetProgress(Dictionary<int, int> dic)
    {
        ActionParam param = new ActionParam();
        string idStr = string.Empty;
        string countStr = string.Empty;
        foreach (KeyValuePair<int, int> pair in dic)
        {
            idStr = idStr + pair.Key + ",";
            countStr = countStr + pair.Value + ",";
        }
        idStr.Substring(0, idStr.Length - 1);
        countStr.Substring(0, countStr.Length - 1);
        param["idStr"] = idStr;
        param["countStr"] = countStr;
        // Every achievement whose progress value is nonzero goes to AchievementManager's display
        // check before sending; entries with 0 are sent but not checked.
        foreach (KeyValuePair<int, int> pair2 in dic)
        {
            if (pair2.Value != 0)
            {
                SystemBasis<AchievementManager>.Instance.UpdateToCheckDisplayFinishDic(pair2.Key);
            }
        }
        Net.Instance.Send(0x7fb, null, param, true);
    }

    public void RequestUpdateAddFriendList(int id)
    {
        ActionParam param = new ActionParam();
        param["id"] = id;
        param["isAgree"] = 1;
        Net.Instance.Send(0x827, null, param, false);
    }

    /// <summary>
    /// Reports Application.identifier, the game version and two channel names; systemType is the
    /// fixed string "Android".
    /// </summary>
    public void RequestUpdateClientInfo()
    {
        ActionResult param = new ActionResult();
        param["packageName"] = Application.identifier;
        param["versionCode"] = Util.GetGameVersion();
        param["channelName"] = VersionInfo.GetPlatformName();
        param["channelNameStr"] = VersionInfo.GetChannelName();
        param["systemType"] = "Android";
        Net.Instance.Send(0x2720, null, param, true);
    }

    public void RequestUpdateExp(int addexp)
    {
        ActionParam param = new ActionParam();
        param["add_exp"] = addexp;
        Net.Instance.Send(0x7fd, null, param, true);
    }

    public void RequestUpdateMissionProgress(int id, int counts)
    {
        ActionParam param = new ActionParam();
        param["mission_id"] = id;
        param["counts"] = counts;
        Net.Instance.Send(0x7fa, null, param, true);
    }

    public void RequestUpdateRankShopID(string idStr, bool uesMoney)
    {
        ActionParam param = new ActionParam();
        param["ids"] = idStr;
        param["useMoney"] = uesMoney ? 1 : 0;
        Net.Instance.Send(0x7fe, null, param, true);
    }

    public void RequestUpdateResourceReturn(int type)
    {
        ActionParam param = new ActionParam();
        param["act_type"] = type;
        Net.Instance.Send(0x89c, null, param, true);
    }

    public void RequestUploadLog(string log)
    {
        ActionParam param = new ActionParam();
        param["des"] = log;
        Net.Instance.Send(0x840, null, param, true);
    }

    public void RequestUploadRecord(string UrlPath)
    {
        ActionParam param = new ActionParam();
        param["URLPath"] = UrlPath;
        // Reads the enemy id from the current scene cast to BattleScene. Outside a BattleScene the
        // cast yields null and the property access throws.
        int enemyId = (SystemBasis<SceneLoadManager>.Instance.CurrentScene as BattleScene).EnemyID;
        param["battle_key"] = GameConfige.BattleKey;
        // Only a positive enemy id leads to a send; otherwise the method returns silently.
        if (enemyId > 0)
        {
            Net.Instance.Send(0x7f8, null, param, true);
        }
    }

    public void RequestUseExtarEnergy(int eggNumber)
    {
        ActionParam param = new ActionParam();
        param["eggNumber"] = eggNumber;
        Net.Instance.Send(0x814, null, param, true);
    }

    public void RequestUseRedPacket(int packet_id)
    {
        ActionParam param = new ActionParam();
        param["use_packet_id"] = packet_id;
        Net.Instance.Send(0x804, null, param, true);
    }

    public void RequestVideoAward()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x869, null, param, true);
    }

    /// <summary>
    /// name defaults to an empty string.
    /// </summary>
    public void RequestWatchOtherPlayerInfo(int id, string name = "")
    {
        ActionParam param = new ActionParam();
        param["role_id"] = id;
        param["role_name"] = name;
        Net.Instance.Send(0x822, null, param, false);
    }

    public void RequestWatchReplay(int recordType, string battlekey)
    {
        ActionParam param = new ActionParam();
        param["record_type"] = recordType;
        param["battle_key"] = battlekey;
        Net.Instance.Send(0x7ec, null, param, true);
    }

    public void RequestWinBattle()
    {
        ActionParam param = new ActionParam();
        param["battle_key"] = GameConfige.BattleKey;
        Net.Instance.Send(0x3f4, null, param, false);
    }

    public void RequsetAddOtherModeRestCount(int count)
    {
        ActionParam param = new ActionParam();
        param["add_count"] = count;
        Net.Instance.Send(0x839, null, param, true);
    }

    public void RequsetBattleMissionAward(int type)
    {
        ActionResult param = new ActionResult();
        param["type"] = type;
        Net.Instance.Send(0x86f, null, param, true);
    }

    public void RequsetRefreshLuckChestHeroIndex(Action<ActionResult> cb)
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x867, cb, param, true);
    }

    /// <summary>
    /// Uses code 0x86f, as RequsetBattleMissionAward does, with type fixed at 100.
    /// </summary>
    public void RequsetSyncEverydayBattleMission()
    {
        ActionResult param = new ActionResult();
        param["type"] = 100;
        Net.Instance.Send(0x86f, null, param, true);
    }

    public void SendAddBuyBellaTimes()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(0x86e, null, param, true);
    }

    public void SendBattleDargArmFormation(int aniPosID, int isCancel)
    {
        // Sent only during a live PVP battle; drags in replays or outside PVP stay local.
        if (!GameConfige.isReplay && GameConfige._isPVP)
        {
            ActionParam param = new ActionParam();
            param["ani_pos_id"] = aniPosID;
            param["is_cancel"] = isCancel;
            param["battle_key"] = GameConfige.BattleKey;
            Net.Instance.Send(0x850, null, param, false);
        }
    }

    /// <summary>
    /// Works in three steps. It closes the PVP replay record and rotates the Arcade random
    /// formation. Then it clamps the money and diamond rewards to daily allowances kept in
    /// PlayerPrefs and sends the clamped amounts.
    /// </summary>
    public void SendBattleResult(bool bWon, int money_get, int diamond_get, string actor_changes, string board_changes, int exp_change, Action<ActionResult> callback = null)
    {
        if (GameConfige._isPVP && (PlayerData.Instance.CurRecordData != null))
        {
            // bLeftWin treats _isClient as the left side: it is 1 when the client won or the
            // non-client lost, and 0 otherwise. The record is then saved, added to PlayerData's
            // records and cleared, so a second call for the same battle skips this block.
            if (GameConfige._isClient && bWon)
            {
                PlayerData.Instance.CurRecordData.bLeftWin = 1;
            }
            else if (!GameConfige._isClient && !bWon)
            {
                PlayerData.Instance.CurRecordData.bLeftWin = 1;
            }
            else
            {
                PlayerData.Instance.CurRecordData.bLeftWin = 0;
            }
            PlayerData.Instance.CurRecordData.battleTime = Util.GetCurrentDateTime().Ticks;
            PlayerData.Instance.CurRecordData.SaveToPlayerPrefab();
            PlayerData.Instance.UpdateOneRecord(PlayerData.Instance.CurRecordData);
            PlayerData.Instance.CurRecordData = null;
        }
        if (GameConfige._isPVP && (GameConfige._gameType == GameType.Arcade))
        {
            // The used random formation is kept as LastRandomFormation and then cleared, so the
            // next JoinMatching with battle type 3 finds it empty and generates a new one.
            PlayerData.Instance.LastRandomFormation = PlayerData.Instance.RandomFormationStr;
            PlayerData.Instance.RandomFormationStr = string.Empty;
        }
        // An absent date key starts at -1, which never equals a DayOfYear (1 to 366). The first
        // battle therefore resets the allowance, provided it is 3:00 or later.
        if (!PlayerPrefs.HasKey("money_got_today_date"))
        {
            PlayerPrefs.SetInt("money_got_today_date", -1);
        }
        if (!PlayerPrefs.HasKey("money_got_today"))
        {
            PlayerPrefs.SetInt("money_got_today", GameDefines.MAX_MONEY_FROM_FIGHT);
        }
        int moneyDayOfYear = PlayerPrefs.GetInt("money_got_today_date");
        int moneyLeftToday = PlayerPrefs.GetInt("money_got_today");
        // The allowance resets only when the stored day differs from today and the local hour is 3
        // or later. Before 3:00 on a new day, whatever was left from the last reset is still
        // spent.
        if (moneyDayOfYear != DateTime.Now.DayOfYear)
        {
            if (DateTime.Now.Hour > 2)
            {
                moneyLeftToday = GameDefines.MAX_MONEY_FROM_FIGHT;
                PlayerPrefs.SetInt("money_got_today_date", DateTime.Now.DayOfYear);
            }
        }
        // Example: with 50 left and 80 earned, 50 is sent and 0 remains, which shows the limit
        // message; with 50 left and 20 earned, 20 is sent and 30 remains. The message shows
        // whenever the allowance ends at 0, including when it was already 0.
        money_get = (moneyLeftToday > money_get) ? money_get : moneyLeftToday;
        moneyLeftToday -= money_get;
        if (moneyLeftToday <= 0)
        {
            Util.ShowMessageYesNo(TipType.Okay, Util.GetLanguageStr(0x4e31), null, delegate {
            }, null, null, null);
            moneyLeftToday = 0;
        }
        PlayerPrefs.SetInt("money_got_today", moneyLeftToday);
        if (!PlayerPrefs.HasKey("diamond_got_today_date"))
        {
            PlayerPrefs.SetInt("diamond_got_today_date", -1);
        }
        if (!PlayerPrefs.HasKey("diamond_got_today"))
        {
            PlayerPrefs.SetInt("diamond_got_today", GameDefines.MAX_DIAMOND_FROM_FIGHT);
        }
        int diamondDayOfYear = PlayerPrefs.GetInt("diamond_got_today_date");
        int diamondLeftToday = PlayerPrefs.GetInt("diamond_got_today");
        if (diamondDayOfYear != DateTime.Now.DayOfYear)
        {
            if (DateTime.Now.Hour > 2)
            {
                diamondLeftToday = GameDefines.MAX_DIAMOND_FROM_FIGHT;
                PlayerPrefs.SetInt("diamond_got_today_date", DateTime.Now.DayOfYear);
            }
        }
        // Diamonds follow the same daily clamp, with their own keys and their own maximum.
        diamond_get = (diamondLeftToday > diamond_get) ? diamond_get : diamondLeftToday;
        diamondLeftToday -= diamond_get;
        if (diamondLeftToday <= 0)
        {
            Util.ShowMessageYesNo(TipType.Okay, Util.GetLanguageStr(0x4e32), null, delegate {
            }, null, null, null);
            diamondLeftToday = 0;
        }
        PlayerPrefs.SetInt("diamond_got_today", diamondLeftToday);
        ActionParam param = new ActionParam();
        param["battle_result"] = bWon ? 1 : 0;
        param["money_get"] = money_get;
        param["diamond_get"] = diamond_get;
        param["changed_actor_infos"] = actor_changes;
        param["changed_board_infos"] = board_changes;
        param["exp_changed"] = exp_change;
        param["battle_key"] = GameConfige.BattleKey;
        Net.Instance.Send(0x3ed, callback, param, false);
    }

    public void SendBattleStatistics(string str, bool enemyIsRobot)
    {
        ActionParam param = new ActionParam();
        param["statisticsStr"] = str;
        param["enemyIsRobot"] = enemyIsRobot ? 1 : 0;
        Net.Instance.Send(0x7ee, null, param, true);
    }

    public void SendBattleTalk(int talkType, int enemyID)
    {
        // talkType 1 also opens the local talk panel as the client.
        if (talkType == 1)
        {
            SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_OpenTalk, new Event_OpenTalk { isClient = true }, false);
        }
        // A negative enemyID, such as a robot's -1, stops here before anything is sent.
        if (enemyID < 0)
        {
            return;
        }
        ActionParam param = new ActionParam();
        param["send_msg_type"] = talkType;
        param["battle_key"] = GameConfige.BattleKey;
        param["enemy_id"] = enemyID;
        Net.Instance.Send(0x3ec, null, param, false);
    }

    public void SendFeedBack(string content)
    {
        if ((content == string.Empty) || (content.Length < 3))
        {
            return;
        }
    }

    public void SendFormationStr(string battleKey, string formationStr)
    {
        ActionParam param = new ActionParam();
        // battleKey comes from the caller rather than from GameConfige.
        param["battle_key"] = battleKey;
        param["FormationStr"] = formationStr;
        Net.Instance.Send(0x832, null, param, false);
    }

    public void SendNoticeABStr(string str)
    {
        ActionParam param = new ActionParam();
        param["ab_str"] = str;
        Net.Instance.Send(0x86c, null, param, false);
    }

    public void SendPrivateChat(int id, string content)
    {
        ActionParam param = new ActionParam();
        param["recipient_role_id"] = id;
        param["content"] = content;
        Net.Instance.Send(0x842, null, param, true);
    }

    public void SendPrivateTalk(string str_rolename, string str_content)
    {
        // Only the message text is word-filtered; the role name is sent as given.
        str_content = Util.WordsFilter(str_content);
        ActionParam param = new ActionParam();
        param["str_rolename"] = str_rolename;
        param["str_msg"] = str_content;
        Net.Instance.Send(0x803, null, param, true);
    }

    public void SendUseAnimalStr(string str)
    {
        ActionParam param = new ActionParam();
        param["useAnimalStr"] = str;
        Net.Instance.Send(0x816, null, param, true);
    }

    public void SendWorldBattleReplay(string battle_name, string battlekey, bool isSelected, PlayerData.RecordData record, Action<ActionResult> callback = null)
    {
        // Copies the record's fields one by one. push_type is 0 when isSelected and 1 otherwise,
        // and battlekey goes out separately from record.battle_key.
        ActionParam param = new ActionParam();
        param["battle_name"] = battle_name;
        param["str_replay"] = record.str_replayData;
        param["battle_key"] = record.battle_key;
        param["left_name"] = record.left_role_name;
        param["left_score"] = record.nleft_score;
        param["right_name"] = record.right_role_name;
        param["right_score"] = record.nright_score;
        param["left_win"] = record.bLeftWin;
        param["left_icon"] = record.left_icon;
        param["right_icon"] = record.right_icon;
        param["left_animals"] = record.left_animals;
        param["right_animals"] = record.right_animals;
        param["left_head_id"] = record.left_head_id;
        param["right_head_id"] = record.right_head_id;
        param["left_total_rank"] = record.left_total_rank;
        param["right_total_rank"] = record.right_total_rank;
        param["left_formation_power"] = record.left_formation_power;
        param["right_formation_power"] = record.right_formation_power;
        param["battle_type"] = record.battle_type;
        param["left_userid"] = record.left_userid;
        param["right_userid"] = record.right_userid;
        param["push_type"] = isSelected ? 0 : 1;
        param["str_player_battle_key"] = battlekey;
        Net.Instance.Send(0x7ea, callback, param, true);
    }

    /// <summary>
    /// Returns false with a message when the player is outside their own server section with type
    /// 3, 5, 6 or 7, or within 2 seconds of the last accepted message. Otherwise it returns true
    /// after sending. The cooldown time is updated as soon as both checks pass.
    /// </summary>
    public bool SendWorldTalk(string content, string key, int type, string talk_bg_icon, int isSystem = 0)
    {
        if (PlayerData.Instance.cur_chat_section != PlayerData.Instance.my_server_section)
        {
            if ((type == 5) || (type == 6) || (type == 3) || (type == 7))
            {
                FloatWord.text = Util.GetLanguageStr(0x4fcf);
                return false;
            }
        }
        if ((Time.realtimeSinceStartup - this.cdworldTalk) < 2f)
        {
            FloatWord.text = Util.GetLanguageStr(0x4e36);
            return false;
        }
        this.cdworldTalk = Time.realtimeSinceStartup;
        // A leading mention is also sent as a private talk: the text between the first "@" and the
        // first space is the role name, and the rest after that space is the message. Example:
        // "@Ann hi there" sends "hi there" to Ann, but "hi @Ann x" does not, because its first
        // space comes before the @. The full content still goes to world chat.
        int atIndex = content.IndexOf("@");
        int spaceIndex = content.IndexOf(" ");
        if ((atIndex >= 0) && (spaceIndex >= 0) && (atIndex < spaceIndex))
        {
            string roleName = content.Substring(atIndex + 1, spaceIndex - atIndex - 1);
            string message = content.Substring(spaceIndex + 1);
            this.SendPrivateTalk(roleName, message);
        }
        // Only non-system messages are word-filtered.
        if (isSystem == 0)
        {
            content = Util.WordsFilter(content);
        }
        ActionParam param = new ActionParam();
        param["content"] = content;
        param["replayKey"] = key;
        param["type"] = type;
        param["isSystem"] = isSystem;
        param["talkBgIcon"] = talk_bg_icon;
        Net.Instance.Send(0x7f6, null, param, true);
        return true;
    }

    /// <summary>
    /// Shows the share message before the request; isShareSeed goes out as type.
    /// </summary>
    public void SharePicSuccess(int isShareSeed = 1, Action<ActionResult> cb = null)
    {
        FloatWord.text = Util.GetLanguageStr(0x4ee6);
        ActionParam param = new ActionParam();
        param["type"] = isShareSeed;
        Net.Instance.Send(0x836, cb, param, true);
    }

    public void Signin(int signinType)
    {
        ActionParam param = new ActionParam();
        param["signinType"] = signinType;
        Net.Instance.Send(0x7e6, null, param, true);
    }

    /// <summary>
    /// Carries the battle key and GameManager's current turn with the two attack strings;
    /// ReceieveEnemyAttack is the receiving side.
    /// </summary>
    public void SycnOnAttack(string info, string info2)
    {
        ActionParam param = new ActionParam();
        param["attack_str"] = info;
        param["attack_str2"] = info2;
        param["battle_key"] = GameConfige.BattleKey;
        param["battle_turn"] = GameManager.Instance.Turns;
        Net.Instance.Send(0x3ea, null, param, false);
    }

    /// <summary>
    /// Same shape as SycnOnAttack, for the end-of-attack sync; ReceiveBattleSyncInfo is the
    /// receiving side.
    /// </summary>
    public void SyncOnAttackOver(string info, string info2)
    {
        ActionParam param = new ActionParam();
        param["send_sync_infos"] = info;
        param["send_sync_infos2"] = info2;
        param["battle_key"] = GameConfige.BattleKey;
        param["battle_turn"] = GameManager.Instance.Turns;
        Net.Instance.Send(0x3ee, null, param, false);
    }

    public void TestPackageIndex(int idx, int userId)
    {
        ActionParam param = new ActionParam();
        param["pak_index"] = idx;
        param["user_id"] = userId;
        Net.Instance.Send(0xbbb, null, param, true);
    }
}
