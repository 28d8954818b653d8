using UnityEngine;

/// <summary>
/// Values are implicit after UIID_Sample, so inserting or reordering a member shifts every later
/// id; UIID_End is a count sentinel and must stay last.
/// </summary>
public enum EUIResID
{
	UIID_Begin = 0,
	UIID_Sample = 1,
	UIID_ResourceUpdateCabinet,
    UIID_SplashCabinet,
    UIID_Main,
    UIID_ChooseMode,
    UIID_Loading,
    UIID_BattleMain,
    UIID_Register,
    UIID_Login,
    UIID_PropertyOptions,
    UIID_Account,
    UIID_StageAccount,
    UIID_CapturePic,
    UIID_CapturePicsDisplay,
    UIID_Vegetables,
    UIID_Collections,
    UIID_Weapons,
    UIID_UnlockStore,
    UIID_Achievement,
    UIID_Blessing,
    UIID_Rank,
    UIID_Setting,
    UIID_Mail,
    UIID_Replays,
    UIID_Stages,
    UIID_Mission,
    UIID_Achieve,
    UIID_BattleShop,
    UIID_LevelUp,
    UIID_ReachAchieve,
    UIID_Recharge,
    UIID_Card,
    UIID_FreeBattle,
    UIID_TimeLimitShop,
    UIID_PlayerInformation,
    UIID_Event,
    UIID_PingJia,
    UIID_Evaluate,
    UIID_Certificate,
    UIID_Eggs,
    UIID_Lvintro,
    UIID_Rename,
    UIID_Gift,
    UIID_FriendBattle,
    UIID_Elf,
    UIID_ElfGet,
    UIID_Bag,
    UIID_MyRoomNew,
    UIID_UnitChest,
    UIID_ChestGet,
    UIID_ShopNew,
    UIID_EventFirstSign,
    UIID_UIGroupDetail,
    UIID_EventFirstPay,
    UIID_EventSunDay,
    UIID_Vip,
    UIID_ThreeCard,
    UIID_Picture,
    UIID_FestivalShop,
    UIID_GroupGift,
    UIID_Video,
    UIID_Bella,
    UIID_BellaUnlock,
    UIID_MonthCard,
    UIID_LevelGift,
    UIID_DailyWins,
    UIID_Piggy,
    UIID_MissionShop,
    UIID_RedpacketList,
    UIID_RedpacketGet,
    UIID_ChoosePhoto,
    UIID_EventCandy,
    UIID_ResourceReturn,
    UIID_OneYuanPay,
    UIID_Update,
    UIID_End,
    UIID_Buff,
    UIID_ChameleonEvent,
    UIID_Critterverse,
    UIID_Feedback,
    UIID_Friends,
    UIID_IAPPopUps,
    UIID_RankMode,
    UIID_Rate,
    UIID_ShopNewB,
    UIID_SpringEvent,
    UIID_None = -1,
};
/// <summary>
/// Defines the ui level, each ui level will be corresponding to a parent node in the transform tree. A ui level has lower render priority than another, if its level value is lower.
/// When we need to prevent some layers from player input, call PageController.setInvalidLayer method available.
/// </summary>
public enum EUILevel
{
	/// <summary>
	/// Members are numbered in order from 0, so a higher value means a higher render priority;
	/// UIL_End counts the levels and must stay last.
	/// </summary>
	UIL_Level0 = 0,  //For base-ui such as main ui, battle ui
    UIL_Level1,    //For popup message
    UIL_Level2,
    UIL_Level3,
    UIL_End,
};
/// <summary>
/// Defines the area that a ui will occupy. When open a new ui , the last opened one will be hidden or close. Player may return to it by activing it again.
/// </summary>
public enum EUIArea
{
	/// <summary>
	/// Values read as the percentage of the screen a ui covers, so UIA_None is -1 rather than 0,
	/// which already means a zero-area ui.
	/// </summary>
	UIA_None = -1,
	UIA_Occupy_0 = 0,//For message box, loading common ui
    UIA_Occupy_25 = 25,//For action panel, menu panel etc.
    UIA_Occupy_50 = 50,
    UIA_Occupy_75 = 75,
    UIA_Full = 100,//Such as battle ui, main ui etc.
};

public enum EUIAnimOpen
{
	UIAO_None = 0,//For battle ui, main ui etc.
    UIAO_Fadein,//For common message box, loading ui etc.
    UIAO_Punch,
    UIAO_Popup,
    UIAO_BlackMaskFading, //both black mask and current ui's animation are fading in
    UIAO_Custom //using ui unity animations to perform and play animation on OpenUI and ActiveUI
};
public enum EUIAnimClose
{
	UIAC_None = 0,//For effects that could be interrupted, such as pvp war effect ui, planet effect ui
    UIAC_Fadeout,//For common message box, loading ui etc.
    UIAC_Retract,
    /// <summary>
    /// This member carries the UIAO_ prefix of the open enum but belongs to EUIAnimClose and has
    /// the value 3.
    /// </summary>
    UIAO_BlackMaskFadeOut,
    UIAC_Custom,//using ui unity animations to perform and play animation on CloseUI, HideUI and DisableUI
};

public enum ESoundType
{
	/// <summary>
	/// EST_BGM shares value 0 with EST_Begin, so EST_SFX is 1 and EST_End is 2, the count of sound
	/// types.
	/// </summary>
	EST_Begin = 0,
	EST_BGM = 0,
	EST_SFX,
	EST_End,
};

public enum AudioFile
{
    /// <summary>
    /// Numbering starts at 1 and every later clip is implicit, so inserting a member renumbers all
    /// clips after it.
    /// </summary>
    start = 1,
    Monster_Attracted,
    Blocked_Attack,
    Miss_Attack,
    Shaking_Head,
    /// <summary>
    /// The ten death clips are consecutive, so a clip can be reached as deathClipOfMonster0 plus a
    /// monster index from 0 to 9.
    /// </summary>
    deathClipOfMonster0,
    deathClipOfMonster1,
    deathClipOfMonster2,
    deathClipOfMonster3,
    deathClipOfMonster4,
    deathClipOfMonster5,
    deathClipOfMonster6,
    deathClipOfMonster7,
    deathClipOfMonster8,
    deathClipOfMonster9,
    Carrot_Ready,
    Carrot_Shoot,
    Carrot_Miss,
    Carrot_Hit,
    Carrot_BeAttacked,
    Carrot_Cry,
    Potato_Ready,
    Potato_Hit,
    Potato_BeAttacked,
    Potato_Cry_Pi,
    Potato_Cry,
    Potato_Rotate,
    Ternip_Ready,
    Ternip_Attack,
    Ternip_Hit,
    Ternip_BeAttacked,
    Ternip_Cry,
    Chilli_Warning,
    Chilli_Run,
    Chilli_Stop,
    Chilli_Boom,
    Chilli_BeAttacked,
    Mushroom_Attack,
    Mushroom_BeAttacked,
    Mushroom_Cry,
    Peas_Attack,
    Peas_BeAttacked,
    Peas_Cry,
    Chestnut_Ready,
    Chestnut_Attack,
    Chestnut_Hit,
    Chestnut_BeAttacked,
    Chestnut_Cry,
    Cabbage_Ready,
    Cabbage_Attack,
    Cabbage_Controlling,
    Cabbage_BeBroked,
    Cabbage_Miss,
    Cabbage_BeAttacked,
    Cabbage_Cry_Pi,
    Cabbage_Cry,
    Tomato_LandingS,
    Tomato_LandingL,
    Tomato_Jump,
    Tomato_Ready,
    Tomato_BeAttacked,
    Tomato_Charge,
    Tomato_Attack,
    Tomato_Cry,
    Tomato_Hit,
    Tomato_Die,
    Tomato_Move,
    Pick_Weapon,
    Pick_Buff,
    Weapon_Destory,
    Carnival_Start,
    Carnival_Ing,
    Carnival_End,
    Item_Destpry,
    Combo_Achieve,
    Combo_Shutdown,
    Coins_drop,
    UI_Start,
    UI_Click,
    UI_BGM,
    UI_Locked,
    Titantime_Start,
    Titantime_End,
    Score_Up,
    Score_Total,
    Final_Stage,
    Item_Select,
    Veg_Cheers,
    /// <summary>
    /// Add_Score_1 to Add_Score_8 are consecutive values, so an offset from Add_Score_1 selects one
    /// of them.
    /// </summary>
    Add_Score_1,
    Add_Score_2,
    Add_Score_3,
    Add_Score_4,
    Add_Score_5,
    Add_Score_6,
    Add_Score_7,
    Add_Score_8,
    Ice_Broken,
    Target_Clear,
    Target_New,
    Take_Damage_m01,
    Take_Damage_m02,
    Take_Damage_m03,
    Take_Damage_w01,
    Take_Damage_w02,
    Take_Damage_w03,
    Take_Damage_w11,
    Take_Damage_w12,
    Take_Damage_w13,
    Salt_Move,
    Salt_Upgrade,
    Salt_Recovery,
    Charging,
    Perfect_Charge,
    PunchAttack_1,
    PunchAttack_2,
    PunchAttack_3,
    PunchAttack_4,
    Bangzi_Daji,
    leg01,
    leg02,
    leg03,
    leg04,
    leg05,
    pan01,
    pan02,
    pan03,
    pan04,
    pan05,
    pan06,
    pan07,
    pan08,
    pan09,
    pan10,
    pan11,
    sword01,
    sword02,
    sword03,
    sword04,
    sword05,
    sword06,
    sword07,
    sword08,
    MainScene_BGM,
    Area_1_BGM,
    Area_2_BGM,
    Area_3_BGM,
    Area_4_BGM,
    Area_5_BGM,
    Area_6_BGM,
    Area_7_BGM,
    Area_8_BGM,
    Veg_BGM,
    PVP_Gold,
    PVP_Boss,
    Game_Win,
    Game_Fail,
    Superman,
    CapturePic,
    Crazy,
    story_43_1,
    story_44_1,
    story_44_2,
    story_44_3,
    武器爆炸,
    武器_狮子_锁定,
};
