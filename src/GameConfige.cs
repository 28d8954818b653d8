/*
 * Holds process-wide static settings and session state shared across the game. This covers match
 * mode flags, the selected stage, AI difficulty coefficients, audio and notification toggles,
 * replay keys and the UI to reopen after a battle. Two computed properties derive values from this
 * state: whether level values apply in battle, and the AI IQ for the current turn.
 */
using UnityEngine;
using System.Collections.Generic;

public enum StageType
{
    Tradition = 1,
    Hard = 2,
    Hell = 3,
    DemonRoad = 4,
    MainThreeBranches = 5,
    MainThreeBranches_Hard = 6,
    MainRoadFifthBranches = 7,
    MainRoadFifthBranches_Hard = 8,
    Tutorial = 9,
}

public static class GameConfige
{
    public static string BattleKey
    {
        get { return battleKey; }
        set { battleKey = value; }
    }

    private static string battleKey = string.Empty;

    public static bool _isClient = true;
    public static bool _isPVP = false;
    public static bool _isPlayWithAI = false;
    public static bool _isPlayWithAIAtLeft = true;
    public static bool _isNewbeeRobot = false;
    public static bool bFirstEnter { get; set; }
    public static bool _isRevenge = false;
    public static bool _practiceCanEnemyAttack = true;
    public static bool _practicInfinite = false;
    public static bool _practiceDisplayHPNumber = false;
    /// <summary>
    /// False for Arcade, FairBattle and FriendBattle, and true for any other _gameType.
    /// </summary>
    public static bool AddLevelValueInBattle
    {
        get { return _gameType != GameType.Arcade && _gameType != GameType.FairBattle && _gameType != GameType.FriendBattle; }
    }

    public static GameType _gameType = GameType.Rank;
    public static LanguageType languageType = LanguageType.ENGLISH;
    public static StageType _stageType = StageType.Tradition;

    public static List<SpecialGameType> _specialTypeList = new List<SpecialGameType>();

    public static bool _playerClickedAutoMatch = false;

    public static bool CheckSignin = true;
    //The Stage the player selected
    public static int stageID = 0;
    //The Stage That needed to show
    public static int analysisStageID = 0;

    public static int toOpenStageID = 0;

    public static int iPVPTimesFromAppLoad = 1;
    public static float _muti_rewards_times = 0.5f;
    public static int _battle_pvp_win_time = 0;

    public static bool TIME_SCALE_ALWAYS_1 = false;
    /// <summary>
    /// Scales time in battle; TIME_SCALE_ALWAYS_1 sits beside it as a separate switch.
    /// </summary>
    public static float TIME_SCALE_COE = 1.0f;
    //战斗IQ
    public static float AI_IQ_COE = 50.0f;
    /// <summary>
    /// IQ rises with the turn count from GameManager. Example with AI_IQ_COE at 50: turns up to 15
    /// give 50, turn 20 gives 100 − 50 × 0.9^5 ≈ 70.5, and from turn 26 on it stays at 100 − 50 ×
    /// 0.9^10 ≈ 82.6.
    /// </summary>
    public static float AI_IQ_Finial
    {
        get
        {
            float temp =0;

            if (GameManager.Instance.Turns <= 15)
            {
                temp = AI_IQ_COE;
            }else if (GameManager.Instance.Turns <= 25)
            {
                temp = 100f-(100f - AI_IQ_COE) * Mathf.Pow(0.9f, GameManager.Instance.Turns-15);
            }
            else
            {
                temp = 100f - (100f - AI_IQ_COE) * Mathf.Pow(0.9f, 10);
            }

            // In a PVP match with the 黑夜 special type, a roll in the 0–100 range that lands below
            // 125 − temp lowers IQ by 30. This makes a low IQ more likely to drop further: at 50
            // the threshold is 75, at 82.6 it is about 42.
            if (_specialTypeList.Contains(SpecialGameType.黑夜) && _isPVP)
            {
                float antemp = 125 - temp;
                int ic = Util.RandomRange(0, 100);
                if (ic < antemp)
                {
                    temp -= 30;
                }
            }

            return temp;
        }
    }
    //战斗伤害系数
    public static float AI_ATTACK_COE = 1.0f;
    //战斗血量系数
    public static float AI_HP_COE = 1.0f;
    public static bool MUSIC_ENABLE = true;
    public static bool SOUND_ENABLE = true;
    public static bool PROVINCE_ENABLE = true;
    public static bool STRANGER_AT_ENABLE = true;
    public static bool ADD_FRIEND_MESSAGE_ENABLE = true;

    public static bool Notice_Shop = false;
    public static bool Notice_Chest = true;
    public static bool Notice_Mission = false;
    public static bool Notice_OtherModeBattleCounts = false;

    public static bool UI_Main_Options_Open = false;

    public static bool isReplay = false;
    //从战斗返回时要打开的界面
    public static EUIResID BackUI = EUIResID.UIID_None;
    public static bool _ShowMissionShopNote = false;
    //天梯挑战：再次挑战与从战报再次挑战的对手
    public static bool chanlengeIsAgin = false;
    public static int chanlengeEnemyId = 0;
    public static bool challengeLogAgain = false;
    public static int chanlengeLogEnemyId = 0;
    //购买界面的A/B测试分组：为真时用B组（不显示战斗VIP入口）
    public static bool bPurchaseAbB = false;
    public static string myReplayBattleKey = string.Empty;
    public static string worldReplayBattleKey = string.Empty;
    public static int worldReplayType = 0;

    /// <summary>
    /// Starts at int.MinValue rather than 0, so it holds no ordinary id until a revenge target is
    /// stored.
    /// </summary>
    public static int _last_revenge_enemy_id = int.MinValue;

    public static List<string> NoticeAbList = new List<string>();

    public static int _dayOfWeek;

    public static bool _ask_allowed_notifacation;

    public static bool _show_tv_notification;

    public static bool _editMode = false;

    public static bool _temp_test_direct_lose = false;
    public static bool _temp_test_direct_win = false;
}
