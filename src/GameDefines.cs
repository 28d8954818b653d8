/*
 * Holds game-wide settings as static fields, filled in once when the type is first used. Server
 * addresses and two switches come from environment variables at that point; ServerAddress is
 * called separately for each address field. Two arm-angle maps are built by ArmAngles over every
 * AnimalType value. Most other fields are mutable statics that the running game may overwrite;
 * only the const and readonly ones stay fixed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Game-wide constants, build switches and session settings. Server addresses are never fixed:
/// they come from the environment (GAME_SERVER_HOST, GAME_SERVER_PORT) and default to this machine.
/// </summary>
public static class GameDefines
{
    /// <summary>
    /// Numbered 1 to 4; no member is 0, so a default Channels value matches none of them.
    /// </summary>
    public enum Channels
    {
        GooglePlay = 1,
        AppStore = 2,
        _sdk_rentabex = 3,
        _taldarel = 4,
    }

    //构建开关
    // Tables from Resources and no resource update; GAME_LOCAL_TABLES=0 runs the update against the update server.
    public static readonly bool USE_LOCAL_TABLE = Environment.GetEnvironmentVariable("GAME_LOCAL_TABLES") != "0";
    /// <summary>
    /// These switches are plain statics and can be changed at run time; only USE_LOCAL_TABLE above
    /// is readonly.
    /// </summary>
    public static bool IS_RELEASE_BUILD = false;
    /// <summary>
    /// GM is on only when GAME_USE_GM is exactly "1", so an unset variable leaves it off;
    /// USE_LOCAL_TABLE does the opposite and is on unless its variable is "0".
    /// </summary>
    public static bool USE_GM = Environment.GetEnvironmentVariable("GAME_USE_GM") == "1";
    public static bool GM_CMD_SEND = false;
    public static bool SHOW_LOG_ON_SCREEN = false;
    public static bool BAN_HELPSHIFT = false;
    public static bool BAN_GIF_SHARE = true;
    public static bool APPLE_AUDIT = false;
    public static bool IOS_APPSTORE_OR_GOOGLEPLAY = true;
    public static bool USING_RENTABEX_ONE_SDK = false;
    public static bool OPEN_FACEBOOK_LOGIN = true;
    public static bool WXInstalled = false;
    public static bool QQInstalled = false;
    public static bool RealRolesPVPLevelActive = false;
    public static bool _isDebugAIStrategy = false;

    //服务器
    public static string _gameserver_url = ServerAddress();
    /// <summary>
    /// Each address field makes its own ServerAddress call, so all four start with the same text,
    /// but changing one later leaves the others alone.
    /// </summary>
    public static string _chooseserver_url = ServerAddress();
    public static string _battleserver_url = ServerAddress();
    public static string ServerIP_Port = ServerAddress();
    /// <summary>
    /// Block and section ids start at 1; _LeavePoint starts at 0.
    /// </summary>
    public static int BlockId = 1;
    public static int BlockId_logic = 1;
    public static int SectionId = 1;
    public static int _LeavePoint = 0;

    //账号
    public static string Password = string.Empty;
    public static string Pid = string.Empty;
    /// <summary>
    /// A property, not a field, so every read calls NetHelper.GenerateGUID again.
    /// </summary>
    public static string GUID { get { return NetHelper.GenerateGUID(); } }
    /// <summary>
    /// Reads PlayerPrefs on every access and returns 0 when the key was never saved.
    /// </summary>
    public static int GuestUserID { get { return PlayerPrefs.GetInt("guest_user_id", 0); } }

    //充值
    public static string CHARGE_ORDER_ID = string.Empty;
    public static int CHARGE_ITEM_ID = 0;
    /// <summary>
    /// Starts as null, so readers must check it before using it.
    /// </summary>
    public static Dictionary<string, string> CHARGE_Info_cache_kv = null;

    public static Dictionary<string, string> ABTestDic = new Dictionary<string, string>();
    /// <summary>
    /// Starts with two entries; it is a mutable static array that other code can replace.
    /// </summary>
    public static int[] ads_order_arr = new int[] { 1, 2 };

    //时间
    public const long _tick_to_sec = 10000000L;
    public static DateTime silverStartTime = new DateTime(2018, 1, 1);
    /// <summary>
    /// Each of these arrays packs year, month, day triples; the six-element arrays hold a start
    /// triple followed by an end triple.
    /// </summary>
    public static int[] FestivalActiveArr = new int[] { 2019, 1, 28, 2019, 2, 20 };
    public static int[] BellaStartEndArr = new int[] { 2019, 1, 1, 2030, 12, 31 };
    public static int[] ChameleonEventEndTime = new int[] { 2030, 12, 31 };
    public static int[] SpringEventActiveTime = new int[] { 2019, 2, 4 };

    //春节活动
    public static int SpringEventOpenCost = 10;
    public static int[] SpringEventGetAwardRequestArr = new int[] { 4, 8, 16 };
    /// <summary>
    /// Each string holds two ';'-separated "a,b" pairs; for example, the first one holds 10000,500
    /// and 20000,10.
    /// </summary>
    public static string[] SpringEventOpenTimesAwardArr = new string[] { "10000,500;20000,10", "10000,1000;20000,20", "10000,2000;20000,50" };
    /// <summary>
    /// The second row repeats the first, so each of the eight distinct strings appears twice among
    /// the sixteen.
    /// </summary>
    public static string[] SpringEventAwardPool = new string[]
    {
        "10000,100", "10000,200", "10000,300", "10000,500", "20000,5", "20000,10", "20000,20", "20000,30",
        "10000,100", "10000,200", "10000,300", "10000,500", "20000,5", "20000,10", "20000,20", "20000,30",
    };

    //社交
    public const int MAX_FRIEND_COUNTS = 50;
    public const int NPC_FRIEND_ID = 1;
    public static string SystemTalkBgIcon = "0";
    public const int MAX_MONEY_FROM_FIGHT = 2000;
    public const int MAX_DIAMOND_FROM_FIGHT = 20;
    public const int MAX_SCREEN_SHOT_COUNT = 10;
    public const int SUPER_CHEST_COST = 300;
    public static string GostElfName = "elf_empty";

    //品质
    public static Color32[] QualityDefColor = new Color32[]
    {
        new Color32(255, 255, 255, 255), new Color32(92, 222, 64, 255), new Color32(64, 170, 255, 255),
        new Color32(200, 90, 255, 255), new Color32(255, 160, 30, 255), new Color32(255, 60, 60, 255),
    };
    /// <summary>
    /// Six names, matching the six QualityDefColor entries, so one quality index picks from both.
    /// </summary>
    public static string[] QualitySpriteNameArr = new string[] { "quality_1", "quality_2", "quality_3", "quality_4", "quality_5", "quality_6" };
    /// <summary>
    /// Both arrays step by 3 per index, and the hero array lags one step behind: index 3 gives 9
    /// here and 6 for heroes.
    /// </summary>
    public static int[] Quality_Level_Add_Arr = new int[] { 0, 3, 6, 9, 12, 15 };
    public static int[] Quality_Level_Add_Arr_Hero = new int[] { 0, 0, 3, 6, 9, 12 };
    public static int RankLeagueUnlockGrade = 1;
    public static int[] RankLeagueHeadframeAwardArr = new int[] { 60001, 60002, 60003 };

    //关卡
    public const int _infiniteID = 20000;       //以上为升级后的单位
    public const int _newStageStartID = 100;    //新手关卡 101..104
    public const int PracticeStageID = 1000;

    //战斗世界
    public const float WorldSizeCoe = 1f;
    public const float _centerLineX = 28f;      //原本积木区的中心X坐标为28
    /// <summary>
    /// LeftBoard and RightBoard are 116 apart and centred on _centerLineX, since (-30 + 86) / 2 =
    /// 28; DownBoard and UpBoard span 130.
    /// </summary>
    public const float LeftBoard = -30f;
    public const float RightBoard = 86f;
    public const float UpBoard = 120f;
    public const float DownBoard = -10f;
    public const float _armLongCOE = 1f;
    public const float Camera_Size_Change_Time = 0.5f;
    public const float _lookAtMonsTime = 1.5f;
    public const float animalsLaughTime = 1.5f;
    public const float HeMaWeaponFlyTime = 1.2f;
    public const float BATTLE_TARGET_ACCURACY = 0.05f;
    public const float _AI_放水力度_1 = 10f;
    public const float _AI_放水力度_2 = 2f;
    public const int AddDamageTurns = 30;
    public const float AddDamageCOE = 1.5f;

    /// <summary>
    /// The animal bar sits higher (3.5) than the board, knot and rope bars, which share 1.5.
    /// </summary>
    public const float HP_BAR_OFFSET_ANI = 3.5f;
    public const float HP_BAR_OFFSET_BOARD = 1.5f;
    public const float HP_BAR_OFFSET_KNOT = 1.5f;
    public const float HP_BAR_OFFSET_ROPE = 1.5f;

    //血量层级系数
    public const float _animalHPCOE_1 = 1f;
    /// <summary>
    /// Each piece kind has four coefficients, rising by 0.2 per step from 1 to 1.6.
    /// </summary>
    public const float _animalHPCOE_2 = 1.2f;
    public const float _animalHPCOE_3 = 1.4f;
    public const float _animalHPCOE_4 = 1.6f;
    public const float _boardHPCOE_1 = 1f;
    public const float _boardHPCOE_2 = 1.2f;
    public const float _boardHPCOE_3 = 1.4f;
    public const float _boardHPCOE_4 = 1.6f;
    public const float _knotHPCOE_1 = 1f;
    public const float _knotHPCOE_2 = 1.2f;
    public const float _knotHPCOE_3 = 1.4f;
    public const float _knotHPCOE_4 = 1.6f;
    public const float _ropeHPCOE_1 = 1f;
    public const float _ropeHPCOE_2 = 1.2f;
    /// <summary>
    /// The last two rope names are spelt _ropeHpCOE, not _ropeHPCOE like the first two, so any
    /// reference must use the exact spelling.
    /// </summary>
    public const float _ropeHpCOE_3 = 1.4f;
    public const float _ropeHpCOE_4 = 1.6f;

    //技能数值 {基础, 每级}
    public static float[] QiEArr = new float[] { 0.2f, 0.01f };
    public static float[] XiaoZhuArr = new float[] { 50f, 5f };
    public static float[] KaoLaArr = new float[] { 2f, 0.1f };
    public static float[] RouGuGunArr = new float[] { 20f, 2f };

    /// <summary>
    /// Both maps are built once when the type is first used and share the same keys; battle arms
    /// get 45 and shop arms get 0.
    /// </summary>
    public static Dictionary<int, float> AnimalArmAngleDic = ArmAngles(45f);
    public static Dictionary<int, float> AnimalArmAngleInShopDic = ArmAngles(0f);

    /// <summary>
    /// Every key gets the same angle, so the two maps differ only in their values.
    /// </summary>
    static Dictionary<int, float> ArmAngles(float angle)
    {
        Dictionary<int, float> dic = new Dictionary<int, float>();
        // For each AnimalType value, the loop fills that value and every +10000 step below 100000.
        // A value of 10001 fills 10001 through 90001, nine keys; a value at or above 100000 adds
        // none.
        foreach (AnimalType t in Enum.GetValues(typeof(AnimalType)))
        {
            // Upgraded units share the arm of their base type (id % 10000 + 10000).
            for (int id = (int)t; id < 100000; id += 10000)
                dic[id] = angle;
        }
        // Repeated values are simply written again with the same angle, so a clash is harmless.
        return dic;
    }

    /// <summary>
    /// Builds "host:port" from two environment variables read each time it is called.
    /// </summary>
    static string ServerAddress()
    {
        // Host and port fall back separately: with only the port variable set to 7000, the result
        // is the default host followed by ":7000".
        string host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
        string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        // The port is joined as text with no check that it is a number.
        return (string.IsNullOrEmpty(host) ? "127.0.0.1" : host) + ":" + (string.IsNullOrEmpty(port) ? "9001" : port);
    }
}
