/*
 * Declares enums and delegates used across the game: UI event IDs, battle game and camera states,
 * game and scene types, network action codes, unit, item, currency, rank and quality codes, and
 * error codes. Nothing here runs, so what a maintainer must keep intact is the numbering. Members
 * with no explicit value take the previous value plus one, so inserting or reordering one
 * renumbers every later member. C# also accepts two members with the same value without any
 * warning, so a clash goes unnoticed until two names compare equal at run time.
 */
using UnityEngine;

/// <summary>
/// The parameter defaults to null, so a handler can be invoked with no argument and must cope with
/// a missing EventParam.
/// </summary>
public delegate void EventCallBack(EventParam param = null);

/// <summary>
/// Members up to EID_ResourceFindBackUpdate are numbered implicitly from 0 and end at 154, so
/// EID_End's explicit 155 follows on exactly. Adding one member anywhere in that block pushes
/// EID_ResourceFindBackUpdate to 155 as well, leaving two names with the same value and no compiler
/// error.
/// </summary>
public enum EventID
{
    EID_GuestRegist = 0,
    EID_LoadScene,
    EID_LoadScene_Complete,
    EID_LoadingProgress,
    EID_SecondTicking,
    EID_PlayerBaseDataChanged,
    EID_PlayerActorsOrBoardsUpdate,
    EID_UILoaded_Complete,
    EID_CheckPrivateChatPanelActive,
    EID_UpdateServerList,
    EID_ResourceUpdate_ProgressMSG,
    EID_ResourceUpdate_ShowBulletin,
    EID_ResourceUpdate_UpdateInfo,
    EID_ResourceUpdate_Finish,
    EID_ResourceUpdate_Apply,
    EID_ResourceUpdate_ApplyForceDownloadApk,
    EID_BulletinDisplayEnd,
    EID_SplashDisplayEnd,
    EID_ResourceUpdate_AndroidForceUpdateFailed,

    // BattleMain
    EID_PlayYourTurn,
    EID_ShowPushBack,
    EID_ShowBattleEnemyTalk,
    EID_UpdateBattleEnemyInfo,

    // Register
    EID_Account,
    EID_StageAccount,
    
    EID_UpdateServerRanks,
    EID_UpdateServerRanks_Week,
    EID_UpdateServerRanks_Kinggroup,
    EID_UpdateRankIcon,
    EID_UpdateRankShop,
    EID_Rename,
    EID_ChangeIcon,
    EID_UpdateFriends,
    EID_UpdateMails,
    EID_UpdateAchievements,
    EID_InputTimerChanged,
    EID_TalkAWord,
    EID_ComboChanged,
    EID_SockedDisconnect,
    EID_BattleSocketDisconnect,
    EID_RefreshEvent,
    EID_UpdateReplays,
    EID_RefreshAllData,
    EID_PlayerGetHurt,
    EID_AITalk,
    EID_Stages_Update,
    EID_BalloonIconClosed,
    EID_BalloonTweenAniChanged,
    EID_TeachUIOpened,
    EID_EveryDayCrazyRewardChanged,
    EID_GetAWorldTalk,
    EID_AnimalFaceCreate,
    EID_RefreshMissionUI,
    EID_GetUIOkButtonBeClicked,
    EID_WaitEnemyInLableChanged,
    EID_AudioTalkingChanged,
    EID_OpenTalk,
    EID_BattleShopRestChanged,
    EID_CloseBattleShop,
    EID_ReachAchieve,
    EID_RefreshPlayerDataUI,
    EID_CoinFirstBuyNumberChanged,

    EID_RefreshCardUI,
    EID_FreeBattleKeyRecieved,
    EID_UpdateRedPacket,
    EID_RefreshTimeLimitShopUI,
    EID_GetMachineAward,
    EID_ExpChanged,
    EID_PopularityChanged,
    EID_OtherRankUpdate,
    EID_UpdateHeroPieces,
    EID_UpdateHeroEggsResult,
    EID_InvitePlayerCountsChanged,
    EID_LevelUp,
    EID_ShopLevelUp,
    EID_GetAddFriendRequest,
    EID_PlayBattleEvent,
    EID_UpdateStageScore,
    EID_UpdateSex,
    EID_ThirdPlatformLogin,
    EID_GetRecommendFriend,
    EID_RequestAddFriendListChanged,

    EID_OpenWaitOthersInvitePanel,
    EID_OpenWaitInvitePanel,
    EID_CloseWaitInvitePanel,
    EID_CloseWaitOthersInvitePanel,
    EID_GetFriendInvite,
    EID_GetFreeBattleInvite,
    
    EID_RefreshGiftUI,

    EID_PvPInfoChanged,
    EID_ShowStageTips,
    EID_BattleFinished,
    EID_ShowSyncLabel,
    EID_TodayGiveFreeMoneyCountsChanged,
    EID_VideoGiftReady,
    EID_AddTutotialTalk,
    EID_CheckTutotialTalk,
    EID_CheckTutotialViode,
    EID_GetNewPrivateTalk,
    EID_SetModeTipsActive,
    EID_SpiritBreakCallBack,
    EID_SpiritDeleted,
    EID_StoneChanged,
    EID_ElfLevelUpSucceed,
    EID_ElfUpdated,
    EID_UnitChestTimeDataListChanged,
    EID_ObjLevelUpFinished,
    EID_InitHpBar,
    EID_ShopBuySucc,
    EID_PieceCombineSucceed,
    EID_GetFirstPurchaseAwardStateChanged,

    EID_GetDargArmInfo,

    EID_OpenModeIcon,
    EID_ShowTips_PVP,
    EID_ShowTips_Stage,
    EID_ShowOffTips_Stage,
    EID_CancelNewbeeLockOnlight,
    EID_CheckCloseNewbeeCangshu,
    EID_CheckOpenNewbeeCangshu,

    EID_PurchaseVIPInfoChanged,
    EID_GetLuckChestRes,
    EID_ThreeCardRefresh,
    EID_FestivalInfoChanged,
    EID_SkipTutorialActive,
    EID_RefreshGroupGift,
    EID_GetCardAwardStateChanged,
    EID_PurchaseSucceed,
    EID_LevelPackageInfoChanged,
    EID_ShowAnimalDeathMoneyAward,
    EID_MissionShopAwardStateChanged,
    EID_BattleMissionGetAwardStateChanged,

    EID_NewbeeGuidance_Start,
    EID_NewbeeGuidance_OpenUI,
    EID_NewbeeGuidance_CloseUI,
    EID_NewbeeGuidance_PlayerLevelUp,
    EID_NewbeeGuidance_SliderOver,
    EID_NewbeeGuidance_Trigger,
    EID_NewbeeGuidance_TriggerOnDrag,

    EID_NewbeeGuidance_TargetMainLeft,
    EID_NewbeeGuidance_TargetMainCenter,
    EID_NewbeeGuidance_TargetMainRight,
    EID_NewbeeGuidance_ActorAnimationPlayEnd,
    EID_NewbeeGuidance_ChestReady,
    EID_NewbeeGuidance_Show4Titile,
    EID_NewbeeGuidance_RenameOver,
    EID_NewbeeGuidance_GuideOver,
    EID_NewbeeGuidance_MainCenteredLeft,
	EID_NewbeeGuidance_MainCenteredRight,
	EID_NewbeeGuidance_MainCenteredCenter,

    EID_LoadTableComplete,
    EID_MoveTableComplete,
    EID_RechargeSwitchToDiamond,
    EID_RechargeSwitchToMoney,
    EID_ArcadeMatched,
    EID_ResourceFindBackUpdate,
    
	/// <summary>
	/// From here on each member has an explicit value, so these keep their numbers whatever happens
	/// to the implicit block above; a member appended after EID_SpringEventDataChanged would get
	/// 166 implicitly.
	/// </summary>
	EID_End = 155,
    EID_ChallengeAchievedCount = 156,
    EID_ChallengeReport = 157,
    EID_ChallengeWatchStartChallenge = 158,
    EID_ChallengeWatchTvCount = 159,
    EID_ChestGetClosed = 160,
    EID_FeedbackPopText = 161,
    EID_FloorInfoChanged = 162,
    EID_GetSearchFriendList = 163,
    EID_RefreshChallengeBtn = 164,
    EID_SpringEventDataChanged = 165,
};

/// <summary>
/// Numbered implicitly from 0, so Victory is 15 and WaitForNet 16; every value depends on position
/// and moves if a member is inserted above it.
/// </summary>
public enum GameState
{
    Null = 0,               // 初始化
    PlayingStartAnimation,  // 开场动画
    WaitingForEmReady,      // 等待底在依旧
    WaitingForLeftInput,    // 等待左边玩家输入
    WaitingForRightInput,   // 等待右边玩家输入
    LeftPullingStone,       // 左边扯石头
    RightPullingStone,      // 右边扯石头
    StoneFlying,            // 飞石头
    AnimalsLaugh,           // 动物笑
    DamageAccount,          // 伤害结算
    InvisiableTransition,   // 转场 -- 隐形
    FireRainTransition,     // 转场 -- 火雨
    CheckGotoNextTurn,      // 开始检查是否转下一个玩家
    Pause,                  // 暂停
    GameOver,               // 游戏结束
    Victory,                // 胜利

    WaitForNet, //等待网络返回包
    FormationDestory, //动物阵亡反馈
    PlayingPvPBattleInfo, // 播放战斗开始信息

    WaitForAIAttackAllowed,//等待AI许可攻击动作
};

/// <summary>
/// Values are explicit and not in declaration order: the Stage_ members take 4, 5, 6 and 9, and no
/// member uses 8. Casting an int such as 8 still yields a GameType, but one that matches no name.
/// </summary>
public enum GameType
{
    Rank = 1,
    FriendBattle = 2,
    Arcade = 3,
    Duel = 7,//竞技
    Relex = 10,
    FairBattle = 11,
    Stage_tree = 4,
    Stage_balloon = 5,
    Stage_stone = 6,
    Stage_New_Balloon = 9,
    Type2P = 12,
    Type4PA = 13,
};

public enum ESceneType
{
    ST_Test = 0,
    ST_Login,
    ST_Main,
    ST_Battle,
    ST_MovieScene,
    ST_End,
};

/// <summary>
/// Several names repeat GameState's, but the numbers differ: LeftPullingStone is 2 here and 5 in
/// GameState. An integer cast between the two enums would therefore pick a different state.
/// </summary>
public enum CameraState
{
    NULL = 0,
    PlayStartAnimation,         // 进场动画
    LeftPullingStone,           // 拉石头 -- 左
    RightPullingStone,          // 拉石头 -- 右
    StoneMoving,                // 石头飞行
    AnimalsLaugh,               // 动物笑
    WaitForLeftInput,           // 等待操作 -- 左
    WaitForRightInput,          // 等待操作 -- 右
    InvisiableTransition,       // 转场 -- 隐形术
    FireRainTransition,         // 转场 -- 火雨
    LookAtMons,//作死备用
    FormationDestory,//动物阵亡反馈
    PlayingPvPBattleInfo,
}

/// <summary>
/// Each value here equals an ActionType value: ses_refresh matches refreshses at 1000, robot_lose
/// matches battle_with_AI_defeat at 1016, and robot_start_game matches battle_with_AI_refreshses at
/// 1017.
/// </summary>
public enum BattleActions
{
    ses_refresh = 1000,
    attack = 1002,
    battle_sync = 1006,
    battle_win = 1012,
    robot_lose = 1016,
    robot_start_game = 1017,
}

/// <summary>
/// Codes are grouped by range: 9999 and 10000 to 10017 for server list and login, the 1000s for
/// battle, the 2000s for general requests, the 3000s for robot requests and the 4000s for payment.
/// </summary>
public enum ActionType
{
    RequestServerList = 9999,
    AliceBobKeyTransfer = 10000,
    GuestLogin = 10001,
    EnterGame = 10002,
    RegistNew = 10011,
    Login_In = 10012,
    ThirdPlatform_Login = 10013,
    AskEnterGame = 10014,
    AskOldPlayer = 10015,
    UpdateClientInfo = 10016,
    RentabexLoginCheck = 10017,

    /// <summary>
    /// This battle block is declared after the login codes but is lower in value, and its numbers
    /// are shared with BattleActions.
    /// </summary>
    refreshses = 1000,
    battle_start_sync = 1001,
    attack = 1002,
    battle_talk = 1004,
    battle_result = 1005,
    battle_sync = 1006,
    battle_ready = 1008,
    battle_win = 1012,
    player_run_away = 1013,
    battle_start_accept = 1014,
    battle_with_AI_defeat = 1016,
    battle_with_AI_refreshses = 1017,

    /// <summary>
    /// In the 2000 range declaration order isn't numeric order: request_ranks_week (2008) and
    /// request_cdkey (2059) sit out of place, and numbers such as 2004 to 2006 are unused. Because
    /// a repeated value compiles, a new code has to be checked against the whole enum.
    /// </summary>
    gm = 2000,
    wait_for_matchs = 2001,
    cancel_match = 2002,
    change_formation = 2003,
    buy_shopitems = 2007,
    request_ranks = 2036,
    request_rename = 2009,
    request_friends = 2010,
    add_friend = 2011,
    request_delete_friend = 2012,
    request_invate_battle = 2013,
    request_accept_battle = 2014,
    request_online_count = 2015,
    request_game_exception = 2016,
    request_change_province = 2017,
    request_mail_list = 2018,
    request_delete_mail = 2019,
    request_get_mail_reward = 2020,
    request_mail_readed = 2021,
    sign_in = 2022,
    request_sign_in_info = 2023,
    request_change_icon = 2025,
    request_push_record = 2026,
    request_records = 2027,
    request_watch_record = 2028,
    request_buy_formation_map = 2029,
    send_battle_statistics = 2030,
    request_stage_infos = 2034,
    request_stage_passed = 2035,
    request_ranks_week = 2008,
    request_everyday_crazy_reward = 2037,
    request_send_world_talk = 2038,
    request_free_animals = 2039,
    request_upload_record = 2040,
    request_get_misssion_data = 2041,
    request_update_mission = 2042,
    request_update_achievement = 2043,
    request_is_same_wifi = 2044,
    request_add_exp = 2045,
    request_update_rank_shop_id = 2046,
    request_buy_chest = 2047,
    request_combine_hero = 2048,
    buy_coin = 2049,
    buy_vip = 2050,
    request_private_talk = 2051,
    request_create_redpacket = 2052,
    request_get_redpacket = 2053,
    buy_time_limit_goods = 2054,
    request_get_machine_award = 2056,
    request_add_popularity = 2058,
    request_add_zan = 2060,
    request_other_ranks = 2061,
    send_feed_back = 2062,
    use_money_run_away = 2063,
    request_get_first_recharge_award = 2064,
    request_buy_today_money_board = 2065,
    request_get_diamond_spend_award = 2067,
    request_use_extra_energy = 2068,
    send_use_animal_str = 2070,
    get_invate_reward = 2071,
    request_cdkey = 2059,
    request_show_new_bee = 2073,
    request_add_friend = 2075,
    request_friend_detail = 2076,
    request_locate = 2077,
    buy_ticket = 2079,
    request_check_add_mission = 2080,
    request_change_sex = 2081,
    request_watch_other_player_id = 2082,
    request_king_group_ranks = 2083,
    request_recommend_friend_list = 2084,
    request_delate_mission = 2086,
    request_update_add_friend_list = 2087,
    request_decrease_money = 2089,
    request_cancel_new_bee = 2094,
    request_cancel_invite_fight = 2097,
    send_formation_str = 2098,
    choose_gift = 2099,
    get_gift_award = 2100,
    request_give_free_money = 2104,
    request_get_video_award = 2106,
    request_refresh_gift_by_video = 2107,
    request_change_stage_IQ = 2108,
    request_buy_formation = 2109,
    send_private_chat = 2114,
    request_private_chat = 2115,
    change_allowed_stranger_chat = 2116,
    request_delete_all_outline_chat = 2118,
    request_server_time = 2119,
    change_elp_formation = 2120,
    request_get_elf = 2122,
    request_up_level_elf = 2124,
    request_change_elf = 2125,
    request_reback_elf = 2126,
    send_battle_ani_arm_angel = 2128,
    request_unit_chest = 2129,
    request_levelup_obj = 2131,
    change_random_formation = 2132,
    request_super_unit_chest = 2133,
    new_buy_shop_item = 2134,
    request_get_total_chest_award = 2135,
    request_get_total_purchase_award = 2136,
    request_get_grow_fund_award = 2137,
    request_active_month_card = 2138,
    request_get_mission_count_award = 2139,
    request_get_purchase_vip_award = 2140,
    request_devide_obj = 2141,
    request_quick_game = 2142,
    request_refresh_mission = 2143,
    request_more_world_talk = 2144,
    request_change_black_list = 2145,
    request_luck_chest = 2146,
    request_get_three_card_award = 2147,
    request_festival_buy = 2148,
    request_festival_online_award = 2149,
    request_get_group_gift_award = 2150,
    requset_refresh_luck_chest_hero_index = 2151,
    buy_medal = 2152,
    request_video_award = 2153,
    request_win_video_award = 2154,
    send_notice_ab_str = 2156,
    send_add_buy_bella_times = 2158,
    requset_sync_everyday_battle_mission = 2159,
    request_get_silver_award = 2160,
    request_get_grade_award = 2200,
    request_get_level_award = 2201,
    request_language_cache = 2203,
    request_resource_return = 2204,
    request_centificate = 2205,
    request_changeChatChannel = 2206,

    request_robot_action_allowed = 3001,
    request_robot = 3002,
    request_index_test = 3003,

    /// <summary>
    /// Payment request codes run without gaps from 4001 to 4007.
    /// </summary>
    request_appstore_pay = 4001,
    request_wechat_pay = 4002,
    request_alipay = 4003,
    request_googleplay = 4004,
    request_googleplay_payload = 4005,
    request_unityiap_payload = 4006,
    request_unityiap_pay = 4007,
}

/// <summary>
/// Values are explicit and unsorted: 10001 to 10030 are each used exactly once, plus 10099, so
/// sorting by value gives a different order from the declaration.
/// </summary>
public enum AnimalType
{
    猴子 = 10001,
    猫咪 = 10002,
    仓鼠 = 10003,
    松鼠 = 10009,
    树懒 = 10004,
    狐狸 = 10006,
    小象 = 10005,
    企鹅 = 10007,
    乌龟 = 10011,
    耗子 = 10008,
    水牛 = 10010,
    白狼 = 10012,
    龙猫 = 10013,
    河马 = 10014,
    长颈鹿 = 10015,
    山羊 = 10016,
    兔子 = 10017,
    猩猩 = 10018,
    狮子 = 10019,
    考拉 = 10020,
    毒蛇 = 10021,
    野猪 = 10022,
    熊猫 = 10023,
    棕熊 = 10024,
    小猪 = 10025,
    龙宝宝 = 10026,
    老虎 = 10027,
    柴犬 = 10028,
    奶牛 = 10029,
    绵羊 = 10030,
    火烈鸟 = 10099,
}

/// <summary>
/// Explicit, unsorted values with gaps: 10000 to 10009, 10011, 10012, 10022 to 10025 and 10032 to
/// 10035. The lowest value, 10000, belongs to the last member.
/// </summary>
public enum BoardType
{
    小木棍 = 10001,
    泥石棍 = 10034,
    粗绳棍 = 10032,
    木锁棍 = 10033,
    金属棍 = 10035,
    武士棍 = 10011,
    香蕉棍 = 10008,
    黄金棍 = 10007,
    岩石棍 = 10024,
    麻绳棍 = 10022,
    铁锁棍 = 10023,
    合金棍 = 10025,
    肉骨棍 = 10006,
    黑绳棍 = 10002,
    黑石棍 = 10004,
    黑金棍 = 10005,
    黑锁棍 = 10003,
    海洋棍 = 10009,
    火焰棍 = 10012,
    钢甲棍 = 10000,
}

/// <summary>
/// Values skip 13, 22 to 25 and 33 to 35, and 39 is declared after 40, so neither a value range nor
/// declaration order lists every member.
/// </summary>
public enum DamageType
{
    Null = 0,
    石头 = 1,
    飞镖 = 2,
    香蕉 = 3,
    大嘴花 = 4,
    回力镖 = 5,
    火弹 = 6,
    雪球 = 7,
    老鼠武器 = 8,
    松果 = 9,
    牦牛武器 = 10,
    乌龟武器 = 11,
    白狼武器 = 12,
    河马武器 = 14,
    长颈鹿武器 = 15,
    火球 = 16,
    流星火雨 = 17,
    冰块 = 18,
    山羊武器 = 19,
    兔子武器 = 20,
    猩猩武器 = 21,
    狮子武器 = 26,
    毒蛇武器 = 27,
    考拉武器 = 28,
    野猪武器 = 29,
    熊猫武器 = 30,
    棕熊武器 = 31,
    小猪武器 = 32,
    龙宝宝武器 = 36,
    老虎武器 = 37,
    柴犬武器 = 38,
    绵羊武器 = 40,
    奶牛武器 = 39,
    雷电 = 41,
    暴雪 = 42,
    爆破 = 43,
    火烈鸟武器 = 99,
}

/// <summary>
/// Explicit values run without gaps from 0 to 17, with Null as 0.
/// </summary>
public enum MissionType
{
    Null = 0,
    使用动物获得胜利 = 1,
    获得胜利 = 2,
    完成绳子破坏 = 3,
    完成棍子破坏 = 4,
    完成绳结破坏 = 5,
    完成战斗 = 6,
    拾取道具 = 7,
    在一局中拾取N个道具 = 8,
    打掉动物 = 9,
    打掉棍子 = 10,
    多杀 = 11,
    N回合内获得一次胜利 = 12,
    一局使用N种动物攻击 = 13,
    一局完成N次棍子破坏 = 14,
    一局完成N次绳子破坏 = 15,
    一局完成N次绳结破坏 = 16,
    用动物完成最后一击 = 17,
}

/// <summary>
/// Currency members step by 10000 from Money. The last three restart at 1001 and count up
/// implicitly, so authHelper is 1002 and groupPackage 1003, all below Money.
/// </summary>
public enum EMoneyType
{
	start = 0,
    Money = 10000,
    Diamond = 20000,
    RMBDiamond = 30000,
    RankScore = 40000,
    Lollipop = 50000,
    Medal = 60000,
    Seed = 70000,
    FestivalMoney = 80000,
    SilverOutSea = 90000,

    oneYuanPayState = 1001,
    authHelper,
    groupPackage,
};

/// <summary>
/// Apart from start, values run from 10000 to 10010 with 10004 unused.
/// </summary>
public enum EIntroDes
{
    start = 0,

    rank_panel = 10000,
    room_panel = 10001,
    egg_panel = 10002,
    stage_mode_des = 10003,
    shop_des = 10005,
    recruit_des = 10006,
    luck_chest_des = 10007,
    mission_des = 10008,
    other_rank = 10009,
    shop_desB = 10010,
}
/// <summary>
/// Only start is explicit, so practice is 1, duel_world_talk 2 and duel_friend 3.
/// </summary>
public enum EInvateBattleType
{
    start = 0,
    //发起的邀请
    practice,
    duel_world_talk,
    duel_friend,
}

/// <summary>
/// Values skip 2 and 20, so a cast from either gives a BuffType that matches no name.
/// </summary>
public enum BuffType
{
    Null = 0,
    //状态(Buff)
    缩小 = 1,
    大嘴花 = 3,
    香蕉 = 4,
    冰块 = 5,
    反弹 = 6,
    乌龟反弹 = 7,
    山羊之力 = 8,
    猩猩之力 = 9,
    毒蛇武器 = 10,//中毒
    睡眠 = 11,
    狂怒 = 12,
    不死 = 13,
    修理 = 14,
    龙宝宝武器 = 15,//灼烧
    蓄力 = 16,
    恐惧 = 17,
    绵羊给武器Buff = 18,
    绵羊之力 = 19,
    滚动中 = 21,
};

/// <summary>
/// start takes 1, the item kinds run from 2 to 16, 17 is unused, and 18 to 22 follow.
/// </summary>
public enum EShopItemType
{
    start = 1,

    actor = 2,
    board = 3,
    money = 4,
    diamond = 5,
    pack = 6,
    battle_talks = 7,
    others = 8,
    rankScore = 9,
    exp = 10,
    headframe = 11,

    //优惠券通过库存传递
    lollipop = 12,
    rmbdiamond = 13,
    redpacket = 14,
    medal = 15,
    seed = 16,

    pieces = 18,
    SIT_FORMATION = 19,
    SIT_BOARD = 20,
    SIT_SKIN = 21,
    SIT_SKIN_PIECE = 22,
};

/// <summary>
/// Apart from start, values run without gaps from 1 to 14.
/// </summary>
public enum EOtherRankType
{
    start = 0,

    level = 1,
    popularity = 2, //人气
    achivement = 3,
    prop_mode = 4,
    sniper_mode = 5,
    crazy_mode = 6,
    stage_S = 7,
    money = 8,
    stage_Score = 9,
    formation_Power = 10,
    item_Types = 11,
    Month_Win_Counts = 12,
    Month_Popularity = 13,
    Best_Score = 14,
};


public enum ERankType
{
    start = 0,
    championShip = 1,
    topPlayers = 2,
    otherRanks = 3,
}

/// <summary>
/// eQuality_Invalid (0) and eQuality_End (7) bracket the real grades, so a valid quality lies
/// strictly between them, 1 to 6.
/// </summary>
public enum EQuality
{
    eQuality_Invalid = 0,
    eQuality_White = 1,
    eQuality_Green = 2,
    eQuality_Blue = 3,
    eQuality_Purple = 4,
    eQuality_Orange = 5,
    eQuality_Red = 6,
    eQuality_End = 7,
}

public enum BeReplacedType
{
    Null = 0,
    Board,
    Animal,
    AnimalPieces,
    BoardPieces,
}

/// <summary>
/// start (0) and end (8) bracket grade_1 to grade_7, so a valid grade is any value from 1 to 7.
/// </summary>
public enum EChampionGrade
{
    start = 0,
    grade_1 = 1,
    grade_2 = 2,
    grade_3 = 3,
    grade_4 = 4,
    grade_5 = 5,
    grade_6 = 6,
    grade_7 = 7,
    end = 8,
}

public enum EPurchaseProductType
{
    start = 0,
    goldByRMB = 1,
    monthCardByRMB = 2,
    dailyRechargeByRMB = 3
};

/// <summary>
/// Apart from start, values run without gaps from 1 to 7.
/// </summary>
public enum EFloatDamageType
{
    start = 0,
    normal = 1,
    back_crit = 2,
    x2 = 3,
    limitAttack = 4,        //限制攻击的提示
    limitTrundle = 5,        //限制滚动的提示
    recover = 6,            //恢复HP
    money_add = 7,
}
//网络端口类型
public enum NetworkType
{
    /// <summary>
    /// Http is 0 and Socket 1; the string overload of IHeadFormater.TryParse takes one of these
    /// alongside its text.
    /// </summary>
    Http,
    Socket
}

/// <summary>
/// Only Null is explicit, so 中文简体 is 1, ENGLISH 2 and 中文正體 3.
/// </summary>
public enum LanguageType
{
    Null = 0,
    中文简体 = 1,
    ENGLISH ,
    中文正體 ,
}

/// <summary>
/// A handler receives a single SocketPackage and returns nothing.
/// </summary>
public delegate void NetPushCallback(SocketPackage package);


//ErrorCode不要随便修改，否则version checker会匹配不上
//如果随便修改导致version checker工具失效，需要按照模板手动重新导出
internal enum ErrorCode
{
    /// <summary>
    /// Success is the only zero value and both failures are negative, so the sign alone tells
    /// success from these failures.
    /// </summary>
    Success = 0, //请求成功
    ConnectError = -1,
    TimeOutError = -2,
}
