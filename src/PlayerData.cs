/*
 * Holds the logged-in account's state in one shared instance reached through Instance; Release
 * resets that singleton holder. Most members are plain fields written from outside. The methods
 * upsert records by id into lists and dictionaries, parse comma- or semicolon-separated strings
 * into collections, and work out battle values from formations. The formation methods share
 * playerFormationsList, indexed through the 1-based playerSelectMapID. The left and right
 * accessors pick the player's battle formation or enemyFormation from GameConfige flags, or the
 * stored replay formations when a replay runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// The client-side mirror of the player's account: the net actions fill it, the screens read it.
/// </summary>
public class PlayerData
{
    /// <summary>
    /// Both sides of one battle, mostly as left_ and right_ pairs, plus the battle key that
    /// identifies the record in myRecords, worldRecords and PlayerPrefs.
    /// </summary>
    public class RecordData
    {
        public int battle_type;
        public string battle_name = string.Empty;
        public string battle_key = string.Empty;
        public string left_role_name = string.Empty;
        public string right_role_name = string.Empty;
        public int nleft_score;
        public int nright_score;
        public string left_icon = string.Empty;
        public string right_icon = string.Empty;
        public int bLeftWin;
        public string left_animals = string.Empty;
        public string right_animals = string.Empty;
        public long battleTime;
        public int watchTimes;
        public int left_head_id;
        public int right_head_id;
        public int left_total_rank;
        public int right_total_rank;
        public int left_formation_power;
        public int right_formation_power;
        public int left_userid;
        public int right_userid;
        public string str_replayData = string.Empty;

        /// <summary>
        /// Keeps the record under its battle key in PlayerPrefs, one field a line.
        /// </summary>
        public void SaveToPlayerPrefab()
        {
            // The array order is the stored layout: the 23 values sit one per line in exactly this
            // order, so field positions depend on it.
            string[] lines = new string[]
            {
                battle_type.ToString(), battle_name, battle_key, left_role_name, right_role_name,
                nleft_score.ToString(), nright_score.ToString(), left_icon, right_icon, bLeftWin.ToString(),
                left_animals, right_animals, battleTime.ToString(), watchTimes.ToString(),
                left_head_id.ToString(), right_head_id.ToString(), left_total_rank.ToString(), right_total_rank.ToString(),
                left_formation_power.ToString(), right_formation_power.ToString(), left_userid.ToString(), right_userid.ToString(),
                str_replayData
            };
            // Null values become empty and newlines inside a value become spaces, so the joined
            // string always has 23 lines; for example a battle_name of "a\nb" is stored as "a b".
            // The key is "RecordData_" plus battle_key, so saving another record with the same key
            // overwrites this one.
            PlayerPrefs.SetString("RecordData_" + battle_key, string.Join("\n", lines.Select(s => (s ?? string.Empty).Replace("\n", " "))));
            // PlayerPrefs.Save writes the preferences to disk now instead of at application quit.
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// One mail; mailList keeps these newest first by mailSendTime, because UpdateMail re-sorts
    /// after each change.
    /// </summary>
    public class MailData
    {
        public class MailReward
        {
            public int itemID;
            public int count;
        }

        public int mailID;
        public string mailTitle = string.Empty;
        public string mailMsg = string.Empty;
        public string mailFrom = string.Empty;
        public long mailSendTime;
        public bool mailReaded;
        public List<MailReward> mailRewards = new List<MailReward>();
    }

    /// <summary>
    /// AddFriend writes only name, level, power, win, lose, online, ChampionshipGradeID and score;
    /// the other fields keep their previous values.
    /// </summary>
    public class FriendData
    {
        public int id;
        public string name = string.Empty;
        public int level;
        public int power;
        public int win;
        public int lose;
        public bool online;
        public bool fighting;
        public int ChampionshipGradeID;
        public int score;
        public string Icon = string.Empty;
        public int headframeID;
        public int top_player_rank;
        public long LastOnlineTimeData;
    }

    public class StageData
    {
        public int stage_id;
        public int stage_score;
        public bool stage_unlock;
    }

    public class AreaData
    {
        public class UserData
        {
            public int userid;
            public string username = string.Empty;
            public int score;
            public int level;
            public string province = string.Empty;
            public int sex;
        }

        public int grade_id;
        public int myrank_group;
        public List<UserData> king_group_list = new List<UserData>();
    }

    public class TopPlayerData
    {
        public int MyRank;
    }

    public class LevelEvent
    {
        public int id;
        public int state;
        public long onsale_end_time;
    }

    public class RewardData
    {
        public int item_id;
        public int num;
    }

    public class RedPacketData
    {
        public int id;
        public int logic_id;
    }

    public class OpenedPacketData
    {
        public class PacketUser
        {
            public int userid;
            public string username = string.Empty;
            public int gotmoney;
        }

        public int id;
        public int logicId;
        public string from_userName = string.Empty;
        public List<PacketUser> users = new List<PacketUser>();
    }

    /// <summary>
    /// One shop slot's goods id and today's buy count; InitDatas creates eight empty slots.
    /// </summary>
    public class ShopGoodsData
    {
        public int id;
        public int BuyTimesToday;
    }

    public static PlayerData Instance
    {
        get { return Singleton<PlayerData>.Instance; }
    }

    //基础信息
    public int ID;
    public string UID = string.Empty;
    public string Name = string.Empty;
    public string Icon = string.Empty;
    public string iconUrl = string.Empty;
    public string nameThirdPlatform = string.Empty;
    public string userEmail = string.Empty;
    public string PhoneNum = string.Empty;
    public string device_token = string.Empty;
    public string device_type = string.Empty;
    public string NewVersion = string.Empty;
    public int PlatformID;
    public int Headframe_ID;
    public int Sex;
    public string Province = string.Empty;
    public string Country = string.Empty;
    public int Level = 1;
    public int CurrentLevel = 1;
    public int Exp;
    public int CurrentExp;
    /// <summary>Coins; a change raises EID_PlayerBaseDataChanged, as no decoder of the server's money does.</summary>
    public int Money { get { return money; } set { if (money == value) return; money = value; SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_PlayerBaseDataChanged, null, false); } }
    /// <summary>
    /// Backing field of Money; assigning it directly skips the EID_PlayerBaseDataChanged event.
    /// </summary>
    private int money;
    public int Diamond;
    /// <summary>
    /// The ObscuredInt fields come from the Anti-Cheat Toolkit: they keep their value encoded in
    /// memory and convert implicitly to and from int.
    /// </summary>
    public ObscuredInt RmbDiamond;
    public ObscuredInt Lolipop;
    public ObscuredInt Medal;
    public ObscuredInt Seed;
    public ObscuredInt ShopLevel;
    public int ShopExp;
    public ObscuredString teststring;
    public int Group;
    public int Score_normal;
    public int Bestscore;
    public int RankScore;
    public int FriendRank;
    public int TopPlayerRank;
    public ObscuredInt AchieveLevel;
    public ObscuredInt AchieveRank;
    public string AchieveIconStr = string.Empty;
    public int FavoriteAnimalID;
    public int Popularity;
    public int SumOnlineMinutes;
    public int seasons;
    public int SumWin;
    public int SumLose;
    public int MaxWinStreak;
    public int CurWinStreak;
    public int OtherModeWinStreak;
    // The battles played since the account began: its wins and losses (the login, 2032).
    public int SumBattleTimesFromBeginning { get { return SumWin + SumLose; } }
    public int relaxWinCountFromBeginning;
    public int relaxLoseCountFromBeginning;
    public ObscuredInt RankAndRelaxWinTimesToday;
    public long RegisteTimeData;
    public int OnlineDays;
    public int CentificateState;
    public int Change_name_time;
    public string TalkBgIcon = string.Empty;
    public bool IsBanStrangerChat;
    public int Online_count;
    public string curSectionName = string.Empty;
    public string curServerName = string.Empty;
    public int cur_chat_section;
    public int my_server_section;
    public string ShareUrl = string.Empty;
    public string SakuraCdkeyDetails = string.Empty;
    public bool ShowUpdateClientButton;
    public bool InitedTeach;
    public int CurScreenShotIndex;
    public int ResourceReturnState;
    public bool bGainChameleon;

    //签到
    public bool IsSignInToday;
    public int SignInDays;
    public int First7DaysSigninTimes;
    public int CumulativeSigninDays;
    public bool IsCumulativeSigninToday;
    public string SupperSigninStr = string.Empty;
    public bool NeedOpenSignIn;

    //充值与VIP
    public ObscuredInt PurchaseVipLevel;
    public string PurchaseVIPAwardStr = string.Empty;
    public bool NeedShowPurchaseVip;
    // The VIP row of the player's purchase VIP level.
    public DataVIP VipData { get { return TableVIP.Instance.GetVIPData(PurchaseVipLevel) ?? new DataVIP(); } }
    public int[] VipBuyTimes = new int[2];
    /// <summary>
    /// Index 0 is read as the chest VIP's remaining days (BaoxiangVIPRestDay) and index 1 as the
    /// other VIP's (MaoxianVIPRestDay); a positive value counts as active in IsChestVip and IsVip.
    /// </summary>
    public int[] VipRest = new int[2];
    public int AskBuyVip;
    public int TotalPurchaseRMB;
    public int TotalMonthPurchaseRMB;
    public int TotalTodayPurchaseRMB;
    public string TotalPurchaseStr = string.Empty;
    public long FirstPurchaseTimeData;
    public int First7DaysUseRMBDiamondCounts;
    public int CanGetFirstRechargeAwardState;
    public int RestCanGetMonthCardAwardCounts_30;
    public int RestCanGetMonthCardAwardCounts_68;
    public string GrowFundStr = string.Empty;
    public int OpenOneYuanPay;
    public int CoinFirstBuyNumber;
    public int GetSpendDiamondAwardNumber;
    public int LastAward;
    public bool isGetThreeCardAward;
    public DateTime DoubleBonusEndTime;

    //商店与礼包
    public List<ShopGoodsData> ShopGoodsList = new List<ShopGoodsData>();
    public bool NeedOpenShop;
    public List<LevelEvent> LevelEventList = new List<LevelEvent>();
    /// <summary>
    /// UpdateGroupGifrList keeps one entry per id and sorts the list by ascending id.
    /// </summary>
    public List<GroupGiftData> groupGiftList = new List<GroupGiftData>();
    public int GroupGiftToSelectID;
    public bool HasShowGroupGift;
    public bool HasShowFestivalShop;
    public int CurrtenGiftID;
    public List<int> GiftIDList = new List<int>();
    public int PlayerGetGiftTimes;
    public long LastChooseGiftTimedate;
    public long StartLimitShopTimeData;
    public int RankShopChangeCounts;
    public int BuyBellaTimes;
    public int TodayBuyMoneyBoardTimes;
    public int TodayGoldBoardSumGet;
    public int TodayGetFreeAnimalTimes;

    //宝箱
    public string TotalChestGetStr = string.Empty;
    public int TotalChestGet_R;
    public int TotalChestGet_SR;
    public int TotalChestGet_SSR;
    public string TotalChestTimesStr = string.Empty;
    public int LuckChestCounts;
    public int CanRefreshLuckChestCounts;
    public int LuckChestHeroIndex;
    /// <summary>
    /// These three lists are replaced together by UpdateUnitChestTimeDataList, each parsed from its
    /// own string, so their lengths follow their own inputs; watchVideoTimeDateList is not touched
    /// there.
    /// </summary>
    public List<long> UnitChestTimeDataList = new List<long>();
    public List<int> UnitChestIDList = new List<int>();
    public List<int> UnitChestWatchVideoList = new List<int>();
    public List<long> watchVideoTimeDateList = new List<long>();

    //任务
    public int MissionAwardCount;
    public string MissionAwardStr = string.Empty;
    public bool NeedOpenMissionUI;
    public long LastRefreshMissionTimeData;
    public int TodayRefreshMissionTimes;
    public int TodayAddMissionTimes;
    public int EverydayBattleMissionWinTimes;
    public int[] SilverMissionGetAwardState = new int[3];
    public ObscuredInt SilverOutSea;
    public ObscuredInt ThisWeakUseSilver;
    public int TodayGainExpFromFight;
    public int TodayFreeBattleWinMoney;
    public int TodayRunAwayTimes;
    public int TodayOtherModeBattleCounts;
    public long LastOthermodeAddTime;
    public int Stage_AI_IQ;
    public int LastMachineEnergy;
    public long LastGetMachineAwardTime;
    public long LastRefreshMachineEnergyTime;
    public string ExtraEnergyStr = string.Empty;

    //邀请、糖果、分享
    public int InvateOthersCounts;
    public int InvateRewardIdxByte;
    public int Lollipop_getToday;
    public int Lollipop_getTotal;
    public int _today_share_pic_times;
    public string TodayGavePlayerMoneyIDs = string.Empty;

    //节日与活动
    public ObscuredInt festivalMoney;
    public ObscuredInt festivalMoneyTotalUse;
    /// <summary>
    /// Festival goods id mapped to the bought count, rebuilt by InitFestivalDic.
    /// </summary>
    public Dictionary<int, int> festivalShopDic = new Dictionary<int, int>();
    public int FestivalAwardIndex;
    public int FestivalOnLineSec;
    public long BeginOfFestivalAwardTimeData;
    public ObscuredInt SprintMoney;
    public int EventSprint_OpenCount;
    public Dictionary<int, int> EventSpring_OpenDic = new Dictionary<int, int>();
    public List<int> EventSpring_AwardList = new List<int>();
    public int TodayAdsGetSprintMoneyCounts;

    //天梯联赛
    public bool bRankLeagueUnlock;
    public int LeagueFloor;
    public int LeagueScore;
    public int LeagueSeason;
    public int LeagueAccountState;
    public int LastLeagueFloor;
    public int LastLeaguePos;
    public int BestLeagueFloor;
    public int BestLeaguePos;
    public string LastLeagueAward = string.Empty;
    public long LastRefreshLeagueTime;
    public List<UI_RankMode.TowerInfo> LeagueInfoList = new List<UI_RankMode.TowerInfo>();
    public int _last_season_rank;
    public int _last_season_score;
    public AreaData my_areaData = new AreaData();
    public TopPlayerData my_topPlayerData = new TopPlayerData();

    //好友、聊天
    public List<FriendData> server_friends = new List<FriendData>();
    public List<RoleInfo> _requestAddFriendList = new List<RoleInfo>();
    /// <summary>
    /// Id mapped to name; UpdataBlackDic overwrites the name when the id is already present.
    /// </summary>
    public Dictionary<string, string> blackDic = new Dictionary<string, string>();
    public List<WorldTalkInfo> _worldTalkList = new List<WorldTalkInfo>();
    /// <summary>
    /// Private chat lines per id; UpdatePrivateTalkData creates a list on an id's first message.
    /// </summary>
    public Dictionary<int, List<PrivateTalkInfo>> privateTalkDic = new Dictionary<int, List<PrivateTalkInfo>>();
    public List<int> _zanList = new List<int>();
    public List<int> talkList = new List<int>();
    public long canTalkTimeData;
    public int LastInviteBattleType;
    public string LastInviteBattleKey = string.Empty;
    public int LastInviteRoleID;

    //邮件、奖励、红包、新手
    public List<MailData> mailList = new List<MailData>();
    /// <summary>
    /// Rewards waiting to be shown, taken out in the order EnqueneRewards added them.
    /// </summary>
    public Queue<RewardData> rewardQueue = new Queue<RewardData>();
    public List<RedPacketData> redPacketList = new List<RedPacketData>();
    public OpenedPacketData currentOpenedPacket;
    /// <summary>
    /// Finished tutorial step ids; SetNewbeeFinish adds no duplicates.
    /// </summary>
    public List<int> newbeeFinishList = new List<int>();
    public List<int> headFrameList = new List<int>();

    //关卡
    public Dictionary<int, StageData> stageDic = new Dictionary<int, StageData>();

    //单位与阵容
    public Dictionary<int, NewActorTypeData> _newActorDic = new Dictionary<int, NewActorTypeData>();
    public Dictionary<int, NewBoardTypeData> _newBoardDic = new Dictionary<int, NewBoardTypeData>();
    /// <summary>
    /// The first three entries come from SetRoleInfo; a fourth is appended there as a copy of the
    /// first when missing.
    /// </summary>
    public List<FormationData> playerFormationsList = new List<FormationData>();
    /// <summary>
    /// A 1-based position in playerFormationsList: GetCurrentPlayerFormation reads index
    /// playerSelectMapID - 1, and SetRoleInfo resets it to 1 when it falls outside 1 to Count.
    /// </summary>
    public int playerSelectMapID = 1;
    public int playerLastSelectMapID = 1;
    public int unlockMapCount = 1;
    /// <summary>
    /// While this string is non-empty, GetPlayerBattleFormation parses it instead of returning the
    /// selected formation.
    /// </summary>
    public string RandomFormationStr = string.Empty;
    public string RandomFormationStrPratice = string.Empty;
    public string LastRandomFormation = string.Empty;
    public List<pratice_animal_board_entity> _actorListPriticeMode = new List<pratice_animal_board_entity>();
    public List<pratice_animal_board_entity> _boardListPriticeMode = new List<pratice_animal_board_entity>();

    //对手与录像
    public FormationData enemyFormation;
    public string enemyName = string.Empty;
    public int enemyLevel;
    public int enemyGrade;
    public RecordData CurRecordData;
    public List<RecordData> myRecords = new List<RecordData>();
    public List<RecordData> worldRecords = new List<RecordData>();
    public string _leftIcon = string.Empty;
    public string _leftName = string.Empty;
    public string _leftScore = string.Empty;
    public string _rightIcon = string.Empty;
    public string _rightName = string.Empty;
    public string _rightScore = string.Empty;
    public int _leftheadframeID;
    public int _rightheadframeID;
    public int _leftLevel;
    public int _rightLevel;
    public int _leftUserID;
    public int _rightUserID;
    /// <summary>
    /// The last values computed by GetLeftAverageLevel and GetRightAverageLevel.
    /// </summary>
    public float _leftAverageLevel;
    public float _rightAverageLevel;
    /// <summary>
    /// These two formations are returned only while GameConfige.isReplay is set.
    /// </summary>
    public FormationData _leftFormation;
    public FormationData _rightFormation;
    public string _rePlayKey = string.Empty;
    public Dictionary<int, Dictionary<int, string>> _rePlayBattleDataDic = new Dictionary<int, Dictionary<int, string>>();

    public PlayerData()
    {
        // Running InitDatas here gives a new instance its eight shop slots and empty server lists
        // from the start.
        InitDatas();
    }

    /// <summary>
    /// Drops the whole account state; the next Instance starts fresh.
    /// </summary>
    public void Release()
    {
        Singleton<PlayerData>.Reset();
    }

    /// <summary>
    /// Empties the lists that the server refills and sets the eight shop slots.
    /// </summary>
    public void InitDatas()
    {
        // Clearing before adding keeps exactly eight slots however often this runs. Only the
        // collections below are reset; money, units, formations and the newbee list keep their
        // values.
        ShopGoodsList.Clear();
        for (int i = 0; i < 8; i++)
        {
            ShopGoodsList.Add(new ShopGoodsData());
        }
        server_friends.Clear();
        mailList.Clear();
        rewardQueue.Clear();
        stageDic.Clear();
        privateTalkDic.Clear();
        myRecords.Clear();
        worldRecords.Clear();
    }

    //好友
    public void AddFriend(int id, string name, int level, int power, int win, int lose, bool online, int grade, int score)
    {
        // Upsert by id: a known friend is updated in place, so this method never adds a second
        // entry for the same id. New friends go to the end, so SortFriend has to run to get
        // display order.
        FriendData friend = server_friends.Find(f => f.id == id);
        if (friend == null)
        {
            friend = new FriendData();
            friend.id = id;
            server_friends.Add(friend);
        }
        friend.name = name;
        friend.level = level;
        friend.power = power;
        friend.win = win;
        friend.lose = lose;
        friend.online = online;
        friend.ChampionshipGradeID = grade;
        friend.score = score;
    }

    public void DeleteFriend(int id)
    {
        // Removes every entry with that id; an unknown id changes nothing.
        server_friends.RemoveAll(f => f.id == id);
    }

    public bool IsFriend(int id)
    {
        return server_friends.Exists(f => f.id == id);
    }

    public bool IsFriend(string name)
    {
        // Exact, case-sensitive name match; the first friend with that name is enough.
        return server_friends.Exists(f => f.name == name);
    }

    /// <summary>
    /// Online friends first, then by power, then by id.
    /// </summary>
    public void SortFriend()
    {
        // The id comparison makes the order total, so equal power still gives a fixed order.
        // Example: A online with power 50 and B offline with power 90 gives A then B; if both are
        // online, B comes first.
        server_friends.Sort((a, b) =>
        {
            if (a.online != b.online)
            {
                return a.online ? -1 : 1;
            }
            if (a.power != b.power)
            {
                return b.power.CompareTo(a.power);
            }
            return a.id.CompareTo(b.id);
        });
    }

    public bool CanGiveMoneyToPlayerToday(int id)
    {
        // The ids are split on ',' and ';' and compared as whole strings, so "12,7;30" blocks 7
        // but not 1 or 2. A null list counts as empty, which allows every id.
        return !(TodayGavePlayerMoneyIDs ?? string.Empty).Split(',', ';').Contains(id.ToString());
    }

    //邮件
    public void UpdateMail(int id, string title, string msg, string from, List<MailData.MailReward> rewards, long sendTime, bool readed)
    {
        // Upsert by mail id; a known mail has every field overwritten.
        MailData mail = mailList.Find(m => m.mailID == id);
        if (mail == null)
        {
            mail = new MailData();
            mail.mailID = id;
            mailList.Add(mail);
        }
        mail.mailTitle = title;
        mail.mailMsg = msg;
        mail.mailFrom = from;
        // A null reward list is stored as an empty one, so readers can iterate without a null
        // check.
        mail.mailRewards = rewards ?? new List<MailData.MailReward>();
        mail.mailSendTime = sendTime;
        mail.mailReaded = readed;
        // The whole list is re-sorted newest first on each update; mails with equal send times may
        // swap places.
        mailList.Sort((a, b) => b.mailSendTime.CompareTo(a.mailSendTime));
    }

    public void DeleteMail(int id)
    {
        mailList.RemoveAll(m => m.mailID == id);
    }

    public void ReadedMail(int id)
    {
        // An unknown id is ignored.
        MailData mail = mailList.Find(m => m.mailID == id);
        if (mail != null)
        {
            mail.mailReaded = true;
        }
    }

    public void ClearMails()
    {
        mailList.Clear();
    }

    //奖励队列
    public void EnqueneRewards(int id, int num)
    {
        rewardQueue.Enqueue(new RewardData { item_id = id, num = num });
    }

    public RewardData DequeneRewards()
    {
        // Returns null on an empty queue instead of letting Queue.Dequeue throw.
        return rewardQueue.Count > 0 ? rewardQueue.Dequeue() : null;
    }

    //关卡
    public void UpdateStage(int id, int score, bool open)
    {
        // Upsert by stage id; a known stage keeps its object and gets a new score and unlock flag.
        StageData stage;
        if (!stageDic.TryGetValue(id, out stage))
        {
            stage = new StageData();
            stage.stage_id = id;
            stageDic.Add(id, stage);
        }
        stage.stage_score = score;
        stage.stage_unlock = open;
    }

    public StageData GetStage(int id)
    {
        StageData stage;
        // Null for a stage the server has not sent.
        return stageDic.TryGetValue(id, out stage) ? stage : null;
    }

    public void InitStages()
    {
        stageDic.Clear();
    }

    //新手
    public void SetNewbeeFinish(int id)
    {
        // Contains walks the list, so this check and isNewbeeFinished take time in proportion to
        // the number of finished steps.
        if (!newbeeFinishList.Contains(id))
        {
            newbeeFinishList.Add(id);
        }
    }

    public bool isNewbeeFinished(int id)
    {
        return newbeeFinishList.Contains(id);
    }

    //聊天
    /// <summary>
    /// The owned battle taunts as ids separated by ',' or ';'.
    /// </summary>
    public void UpdateTalks(string str)
    {
        // The list is rebuilt from scratch: parts that are not numbers are skipped and repeats are
        // kept once, so "3,5;5,x" gives [3, 5] and null gives an empty list.
        talkList.Clear();
        foreach (string s in (str ?? string.Empty).Split(',', ';'))
        {
            int id;
            if (int.TryParse(s, out id) && !talkList.Contains(id))
            {
                talkList.Add(id);
            }
        }
    }

    public bool HasTalk(int id)
    {
        return talkList.Contains(id);
    }

    public void InitPrivateTalk()
    {
        privateTalkDic.Clear();
    }

    public void UpdatePrivateTalkData(int id, PrivateTalkInfo info, bool bReplace)
    {
        List<PrivateTalkInfo> talks;
        // The first message for an id creates its list. With bReplace, the list is emptied first,
        // so it ends up holding only info.
        if (!privateTalkDic.TryGetValue(id, out talks))
        {
            talks = new List<PrivateTalkInfo>();
            privateTalkDic.Add(id, talks);
        }
        if (bReplace)
        {
            talks.Clear();
        }
        talks.Add(info);
    }

    public void UpdataBlackDic(string id, string name)
    {
        // The indexer adds a new id or replaces the name of an existing one, with no duplicate-key
        // exception.
        blackDic[id] = name;
    }

    public string GetMyCountry
    {
        // The text before the first comma of Province: "A,B" gives "A", and null or an empty
        // Province gives "".
        get { return (Province ?? string.Empty).Split(',')[0]; }
    }

    //录像
    public void UpdateServerRecord(List<RecordData> records)
    {
        // A new list is built, so later changes to the caller's list do not reach worldRecords,
        // though the record objects are shared; records must not be null.
        worldRecords = new List<RecordData>(records);
    }

    public void ReverseWorldRecords()
    {
        // Reverses worldRecords in place, so calling it twice restores the order.
        worldRecords.Reverse();
    }

    /// <summary>
    /// The player's own battles, newest first; a record with the same battle key is replaced.
    /// </summary>
    public void UpdateOneRecord(RecordData record)
    {
        if (record == null)
        {
            return;
        }
        // Any record with the same battle key is dropped before the new one goes to the front, so
        // each key appears at most once. Example: keys [b, a] and a new a give [a, b].
        myRecords.RemoveAll(r => r.battle_key == record.battle_key);
        myRecords.Insert(0, record);
    }

    public RecordData GetPlayerRecord(string key)
    {
        // The player's own records are searched first; worldRecords is searched only when none
        // matches, and null means neither has the key.
        RecordData record = myRecords.Find(r => r.battle_key == key);
        return record ?? worldRecords.Find(r => r.battle_key == key);
    }

    //VIP
    public int BaoxiangVIPRestDay()
    {
        return VipRest[0];
    }

    public int MaoxianVIPRestDay()
    {
        return VipRest[1];
    }

    public bool IsChestVip()
    {
        return BaoxiangVIPRestDay() > 0;
    }

    public bool IsVip()
    {
        return BaoxiangVIPRestDay() > 0 || MaoxianVIPRestDay() > 0;
    }

    //礼包、宝箱、节日
    public void UpdateGroupGifrList(int id, long endTime)
    {
        // Upsert by id; the end time is overwritten and the list is re-sorted by ascending id
        // after each call.
        GroupGiftData groupGift = groupGiftList.Find(g => g.id == id);
        if (groupGift == null)
        {
            groupGift = new GroupGiftData();
            groupGift.id = id;
            groupGiftList.Add(groupGift);
        }
        groupGift.timeLimitDate = endTime;
        groupGiftList.Sort((a, b) => a.id.CompareTo(b.id));
    }

    public void UpdateUnitChestTimeDataList(string timeDataStr, string idStr, string watchVideoStr)
    {
        // Each list is replaced by a newly parsed one. Blank parts are skipped, but a part that is
        // not a number makes long.Parse or int.Parse throw before the later lists are assigned.
        UnitChestTimeDataList = ParseList(timeDataStr, long.Parse);
        UnitChestIDList = ParseList(idStr, int.Parse);
        UnitChestWatchVideoList = ParseList(watchVideoStr, int.Parse);
    }

    /// <summary>
    /// The bought festival goods as "id,count;id,count".
    /// </summary>
    public void InitFestivalDic(string str)
    {
        // Pairs with fewer than two numeric fields are skipped, a repeated id keeps its last
        // count, and fields after the second are ignored; "3,2;5,1;bad;3,4" gives {3: 4, 5: 1}.
        festivalShopDic.Clear();
        foreach (string pair in (str ?? string.Empty).Split(';'))
        {
            string[] kv = pair.Split(',');
            int id, count;
            if (kv.Length >= 2 && int.TryParse(kv[0], out id) && int.TryParse(kv[1], out count))
            {
                festivalShopDic[id] = count;
            }
        }
    }

    public bool PlayerHasHeadFrame(int itemGroupID)
    {
        return headFrameList.Contains(itemGroupID);
    }

    //红包
    public List<RedPacketData> GetPackets()
    {
        // Returns the live list, so callers see later changes and their own edits change the
        // stored data.
        return redPacketList;
    }

    public RedPacketData GetRedPacket(int id)
    {
        // The first packet with that id, or null.
        return redPacketList.Find(p => p.id == id);
    }

    public OpenedPacketData GetCurrentOpenedPacket()
    {
        return currentOpenedPacket;
    }

    //单位
    public int GetAnimalCount(int typeID)
    {
        NewActorTypeData actorType;
        // Zero for a type with no entry; GetActorIsUnlock treats any count above zero as unlocked.
        return _newActorDic.TryGetValue(typeID, out actorType) && actorType.actorDic != null ? actorType.actorDic.Count : 0;
    }

    public bool GetActorIsUnlock(int typeID)
    {
        return GetAnimalCount(typeID) > 0;
    }

    public bool GetBoardIsUnlock(int typeID)
    {
        NewBoardTypeData boardType;
        // Unlocked means the type has an entry holding at least one board.
        return _newBoardDic.TryGetValue(typeID, out boardType) && boardType.boardDic != null && boardType.boardDic.Count > 0;
    }

    /// <summary>
    /// Animals (or boards) of a type the server granted join the collection, keyed by their number among the type's granted
    /// ones: the login tells the account's count before the formations, whose copy of a placed one takes its place.
    /// </summary>
    public void AddGrantedUnits(bool isActor, int typeID, int num)
    {
        // A type seen for the first time gets an empty entry, so the key count below never meets a
        // missing type.
        if (isActor && !_newActorDic.ContainsKey(typeID)) _newActorDic[typeID] = new NewActorTypeData { typeID = typeID };
        if (!isActor && !_newBoardDic.ContainsKey(typeID)) _newBoardDic[typeID] = new NewBoardTypeData { typeID = typeID };
        // The trailing dash keeps types apart: "granted-12-0" does not start with "granted-1-".
        string prefix = "granted-" + typeID + "-";
        // Counting the keys this prefix already has makes new keys continue the numbering.
        // Example: type 7 holding "granted-7-0" and "granted-7-1" with num 2 adds "granted-7-2"
        // and "granted-7-3"; a num of 0 or less adds nothing.
        int granted = (isActor ? (IEnumerable<string>)_newActorDic[typeID].actorDic.Keys : _newBoardDic[typeID].boardDic.Keys).Count(k => k.StartsWith(prefix));
        for (int i = granted; i < granted + num; i++)
        {
            // Each granted unit starts at level 1, with zero position, state and values.
            if (isActor) _newActorDic[typeID].actorDic[prefix + i] = new NewActorData { KeyID = prefix + i, TypeID = typeID, Level = 1 };
            else _newBoardDic[typeID].boardDic[prefix + i] = new NewBoardData { KeyID = prefix + i, TypeID = typeID, Level = 1 };
        }
    }

    /// <summary>
    /// How many owned units of the type are still at level 1.
    /// </summary>
    public int GetSumCountsLevel1(int typeID, bool isActor)
    {
        int count = 0;
        if (isActor)
        {
            NewActorTypeData actorType;
            if (_newActorDic.TryGetValue(typeID, out actorType) && actorType.actorDic != null)
            {
                // A missing type counts zero; levels at or below 1 count, so a level of 0 is
                // included.
                count = actorType.actorDic.Values.Count(a => (int)a.Level <= 1);
            }
        }
        else
        {
            NewBoardTypeData boardType;
            if (_newBoardDic.TryGetValue(typeID, out boardType) && boardType.boardDic != null)
            {
                count = boardType.boardDic.Values.Count(b => (int)b.Level <= 1);
            }
        }
        return count;
    }

    /// <summary>
    /// How many level-1 units of the type stand in one of the player's formations.
    /// </summary>
    public int GetObjOwnCountsInformation(int typeID, bool isActor)
    {
        // Keys are collected in a set, so a unit that stands in several formations counts once.
        // Every list entry is searched, including the fourth formation, and null formations are
        // skipped.
        HashSet<string> keys = new HashSet<string>();
        foreach (FormationData formation in playerFormationsList)
        {
            if (formation == null)
            {
                continue;
            }
            if (isActor && formation.actorsDic != null)
            {
                foreach (NewActorData a in formation.actorsDic.Values)
                {
                    if (a.TypeID == typeID && (int)a.Level <= 1)
                    {
                        keys.Add(a.KeyID);
                    }
                }
            }
            else if (!isActor && formation.boardsDic != null)
            {
                foreach (NewBoardData b in formation.boardsDic.Values)
                {
                    if (b.TypeID == typeID && (int)b.Level <= 1)
                    {
                        keys.Add(b.KeyID);
                    }
                }
            }
        }
        return keys.Count;
    }

    //阵容
    public int FormationCounts
    {
        // The fourth formation that SetRoleInfo appends is not counted, because the count is
        // capped at 3.
        get { return Math.Min(3, playerFormationsList.Count); }
    }

    /// <summary>
    /// The three formations the server keeps; a fourth (the ladder one) stays as it was, or starts
    /// as a copy of the first.
    /// </summary>
    public void SetRoleInfo(string str1, string str2, string str3, int formationID)
    {
        // Each of the three strings is parsed and stored at its index. A parsed formation without
        // a positive id gets Max(1, formationID), so 0 gives 1 and 2 gives 2.
        string[] strs = new string[] { str1, str2, str3 };
        for (int i = 0; i < strs.Length; i++)
        {
            FormationData formation = Util.GetJosnToFormationData(strs[i]);
            if (formation.formationID <= 0)
            {
                formation.formationID = Mathf.Max(1, formationID);
            }
            // An existing slot is replaced; a missing one is appended, so the list has at least
            // three entries after the loop.
            if (i < playerFormationsList.Count)
            {
                playerFormationsList[i] = formation;
            }
            else
            {
                playerFormationsList.Add(formation);
            }
        }
        // The fourth formation is added only when missing, so later calls keep it. It is built by
        // turning the first formation into JSON and back.
        if (playerFormationsList.Count < 4)
        {
            //天梯阵容：没有时以第一个阵容开始
            playerFormationsList.Add(Util.GetJosnToFormationData(Util.GetFormationToJson(playerFormationsList[0])));
        }
        // An out-of-range selection falls back to the first formation.
        if (playerSelectMapID < 1 || playerSelectMapID > playerFormationsList.Count)
        {
            playerSelectMapID = 1;
        }
    }

    public void SetEnemyInfo(string str)
    {
        enemyFormation = Util.GetJosnToFormationData(str);
    }

    public FormationData GetCurrentPlayerFormation()
    {
        // Null when the 1-based selection is outside the list.
        if (playerSelectMapID < 1 || playerSelectMapID > playerFormationsList.Count)
        {
            return null;
        }
        return playerFormationsList[playerSelectMapID - 1];
    }

    /// <summary>
    /// The random formation while one is set, else the selected one.
    /// </summary>
    public FormationData GetPlayerBattleFormation()
    {
        // The string is parsed again on each call, so changes to the returned object do not last.
        if (!string.IsNullOrEmpty(RandomFormationStr))
        {
            return Util.GetJosnToFormationData(RandomFormationStr);
        }
        return GetCurrentPlayerFormation();
    }

    public int GetPlayerTreeID()
    {
        FormationData formation = GetCurrentPlayerFormation();
        // A missing formation or one with a non-positive id counts as tree 1.
        return formation == null || formation.formationID <= 0 ? 1 : formation.formationID;
    }

    /// <summary>
    /// The starting formation on each of the three trees: the lowest animal and board ids of the
    /// tables on the animal and board slots.
    /// </summary>
    public string[] GetDefualtFormationStr()
    {
        // Animal ids below GameDefines._infiniteID and all board ids, each sorted ascending; the
        // same two lists feed all three formations, which differ only in their first argument, 1,
        // 2 or 3.
        List<uint> animals = TableAnimals.Instance.GetMap().Keys.Where(k => k < GameDefines._infiniteID).OrderBy(k => k).ToList();
        List<uint> boards = TableBoards.Instance.GetMap().Keys.OrderBy(k => k).ToList();
        string[] result = new string[3];
        for (int f = 0; f < 3; f++)
        {
            result[f] = Util.GetFormationToJson(Util.MakeFormation(f + 1, animals.Select(k => (int)k).ToList(), boards.Select(k => (int)k).ToList(), "default"));
        }
        return result;
    }

    bool IsPlayerLeft()
    {
        // Outside PVP the player is on the left. Against the AI the side follows
        // _isPlayWithAIAtLeft; otherwise the player is on the left when _isClient is set.
        if (!GameConfige._isPVP)
        {
            return true;
        }
        return GameConfige._isPlayWithAI ? GameConfige._isPlayWithAIAtLeft : GameConfige._isClient;
    }

    public FormationData GetLeftFormationData()
    {
        // A replay returns its stored formations and ignores the player's own.
        if (GameConfige.isReplay)
        {
            return _leftFormation;
        }
        return IsPlayerLeft() ? GetPlayerBattleFormation() : enemyFormation;
    }

    public FormationData GetRightFormationData()
    {
        if (GameConfige.isReplay)
        {
            return _rightFormation;
        }
        return IsPlayerLeft() ? enemyFormation : GetPlayerBattleFormation();
    }

    public int GetLeftTreeID()
    {
        FormationData formation = GetLeftFormationData();
        // Falls back to tree 1 like GetPlayerTreeID.
        return formation == null || formation.formationID <= 0 ? 1 : formation.formationID;
    }

    public int GetRightTreeID()
    {
        FormationData formation = GetRightFormationData();
        return formation == null || formation.formationID <= 0 ? 1 : formation.formationID;
    }

    static float GetAverageLevel(FormationData data)
    {
        if (data == null)
        {
            return 1f;
        }
        // The mean of every actor and board level together. Example: actors at 1 and 3 and a board
        // at 2 give 2.0; a null formation or one with no units gives 1.
        List<int> levels = new List<int>();
        if (data.actorsDic != null)
        {
            levels.AddRange(data.actorsDic.Values.Select(a => (int)a.Level));
        }
        if (data.boardsDic != null)
        {
            levels.AddRange(data.boardsDic.Values.Select(b => (int)b.Level));
        }
        return levels.Count == 0 ? 1f : (float)levels.Average();
    }

    public float GetLeftAverageLevel()
    {
        // Also stores the result in _leftAverageLevel, and the right-side method does the same in
        // _rightAverageLevel.
        _leftAverageLevel = GetAverageLevel(GetLeftFormationData());
        return _leftAverageLevel;
    }

    public float GetRightAverageLevel()
    {
        _rightAverageLevel = GetAverageLevel(GetRightFormationData());
        return _rightAverageLevel;
    }

    //战力
    /// <summary>
    /// The sum of the units' powers. A unit counts at most at the given level, so level 1 gives
    /// the fair power of the formation.
    /// </summary>
    public int GetFormationPower(FormationData data, int level, bool isAI = false)
    {
        // A null formation has power 0.
        if (data == null)
        {
            return 0;
        }
        int power = 0;
        if (data.actorsDic != null)
        {
            foreach (NewActorData a in data.actorsDic.Values)
            {
                // The level used is Min(unit level, Max(1, level)). Example: a level-5 unit with
                // level 3 counts at 3, a level-2 unit counts at 2, and a level of 0 or less caps
                // every unit at 1.
                power += Util.GetObjPower(a.TypeID, Mathf.Min((int)a.Level, Mathf.Max(1, level)), true, isAI);
            }
        }
        if (data.boardsDic != null)
        {
            foreach (NewBoardData b in data.boardsDic.Values)
            {
                power += Util.GetObjPower(b.TypeID, Mathf.Min((int)b.Level, Mathf.Max(1, level)), false, isAI);
            }
        }
        return power;
    }

    public int GetFormationPower(string formationStr, int level, bool isAI = false)
    {
        // Parses the string and sums it the same way as the FormationData overload.
        return GetFormationPower(Util.GetJosnToFormationData(formationStr), level, isAI);
    }

    public int GetPlayerPower()
    {
        // The account Level caps each unit of the battle formation.
        return GetFormationPower(GetPlayerBattleFormation(), Level, false);
    }

    /// <summary>
    /// The level points of the battle formation: each unit's level plus its quality bonus, less
    /// one. Util.GetAIFormationLevels hands out the same points to an AI formation.
    /// </summary>
    public int GetFormationLevelPower()
    {
        FormationData formation = GetPlayerBattleFormation();
        if (formation == null)
        {
            return 0;
        }
        int points = 0;
        if (formation.actorsDic != null)
        {
            foreach (NewActorData a in formation.actorsDic.Values)
            {
                // Example: a level-3 unit with a quality bonus of 1 adds 3 points, and a level-1
                // unit with no bonus adds 0.
                points += (int)a.Level + Util.GetQualityLevelAdd(a.TypeID, true) - 1;
            }
        }
        if (formation.boardsDic != null)
        {
            foreach (NewBoardData b in formation.boardsDic.Values)
            {
                points += (int)b.Level + Util.GetQualityLevelAdd(b.TypeID, false) - 1;
            }
        }
        return points;
    }

    static List<T> ParseList<T>(string str, Func<string, T> parse)
    {
        // Splits on ',' and ';', trims each part and skips blank ones, so " 4 ;;5" gives [4, 5]; a
        // part the parse function rejects throws out of this method.
        List<T> values = new List<T>();
        foreach (string s in (str ?? string.Empty).Split(',', ';'))
        {
            if (s.Trim() != string.Empty)
            {
                values.Add(parse(s.Trim()));
            }
        }
        return values;
    }
}
