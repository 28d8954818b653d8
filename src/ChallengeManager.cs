/*
 * Singleton store of client-side challenge and rank-mode state: ticket counts, the selected
 * enemy's details, the battle logs (challengeBattleLog and the unread unchallengeBattleLog), and
 * enemy power and level entries in powerItem. Its query methods scan these lists and PlayerData
 * linearly, match on user IDs, and return the first match or a fallback (false, null, 0 or -1
 * depending on the method). Remaining-challenge counts use config entry 10130 plus one as the
 * per-enemy limit. LogInfoReplay depends on cBattleID_Repley being set first.
 */
using System;
using System.Collections.Generic;
using GameServer;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Constructing the instance runs the field initialisers, and expendChallengeCount parses
/// TableClientConfig entries 10133 and 10131 there, so that table must already be loaded and both
/// values must be numeric.
/// </summary>
public class ChallengeManager
{
    //string 转 int
    public string ChallengeId;
    //是否是打仗成功回来
    public bool SuccessChallenge;
    //还有未观战数量
    public int GetNoWatchChallengeCount;
    //观战报总数量
    public int AllCount;
    //观战的场数
    public int WatchChallengeCount;
    //挑战是否结束
    public bool ChallengeOver;
    //是否购买挑战卷加不了限制
    public bool BuyChallengeRoll;
    //缓存免费挑战券的数量
    public int TicketsCount;
    public int UserID;
    //挑战券
    public int Tickets;
    //敌方阵型
    public string GuardFormation;
    //敌方战斗力
    public int Power;
    //敌方观战不观战场数
    public int WatchOverCpunt;
    //敌方观战未读战报数量
    public int UnReadLogCount;
    //敌方省份
    public string enemy_province;
    //敌方分数
    public int enemy_score;
    //敌方头像
    public string enemy_icon;
    //敌方头像框id
    public int enemy_head_frame_id;
    //敌方前置排名
    public int enemy_toprank;
    //敌方前置段位
    public int enemy_grade;
    //敌方段位排名
    public int enemy_rank;
    //观战限制
    public bool isWatch;
    //阅读战报并且胜利之后得到香蕉个数
    public int onReadGiveBanana;
    //战报列表玩家挑战信息
    public bool isShowLog;
    //挑战别人的详细信息
    public bool isShowChallengeInfo;
    //是否是段位排行
    public bool IsRankModel;
    //耐久战报
    public ChallengeBattleLog challengeLog = new ChallengeBattleLog();
    //开关战报
    public List<ChallengeBattleLog> challengeBattleLog = new List<ChallengeBattleLog>();
    //排行进入的敌方Id
    public int enemyId;
    /// <summary>
    /// Selects the log that LogInfoReplay searches. It must match a CBattleID in
    /// challengeBattleLog; otherwise ChallengeInfoReplay returns null and LogInfoReplay throws on
    /// its Results.
    /// </summary>
    public int cBattleID_Repley;
    //挑战详细战报的ID
    public string resultLogId;
    //挑战别人的详细信息
    public bool isShowReplayLogInfo;
    //未读战报的列表
    public List<ChallengeBattleLog> unchallengeBattleLog = new List<ChallengeBattleLog>();
    //充值券增加的时间
    public DateTime timeGetTickets;
    //看视频次数
    public int WatchVideoCount;
    //充值券八小时后加上的时间
    public DateTime timeAddEight;
    //领取香蕉也可能会有券没看
    public int getBanana;
    //敌人战力集合
    public List<ChallengePowerItem> powerItem = new List<ChallengePowerItem>();
    //战报里边玩家Id
    public List<int> userIdList = new List<int>();
    //是否对局劵减去1
    public bool isReduceTickets;
    //那个看过的详细战报更改为看过的字段
    public List<string> voideIdList = new List<string>();
    //挑战消耗挑战卷量
    public int expendChallengeCount = int.Parse(TableClientConfig.Instance.GetData(10133).value) + int.Parse(TableClientConfig.Instance.GetData(10131).value);
    //赛季结束
    public bool isSeasonOver;

    public static ChallengeManager Instance
    {
        get { return Singleton<ChallengeManager>.Instance; }
    }

    //玩家是否参与排行
    public bool IsJoinRank()
    {
        // True only when the player's own ID appears among the league entries.
        for (int i = 0; i < PlayerData.Instance.LeagueInfoList.Count; i++)
        {
            if (PlayerData.Instance.ID == PlayerData.Instance.LeagueInfoList[i].id)
            {
                return true;
            }
        }
        return false;
    }

    //获取玩家的排行塔基
    public UI_RankMode.TowerInfo Tower(int userId)
    {
        for (int i = 0; i < PlayerData.Instance.LeagueInfoList.Count; i++)
        {
            if (userId == PlayerData.Instance.LeagueInfoList[i].id)
            {
                return PlayerData.Instance.LeagueInfoList[i];
            }
        }

        return null;
    }

    //段位模式
    public int RankCount(int userId)
    {
        int index = 0;
        // FindIndex gives the zero-based position in LeagueInfoList, or -1 when the user is
        // absent; the initial 0 is always overwritten.
        index = PlayerData.Instance.LeagueInfoList.FindIndex(item => item.id == userId);
        return index;
    }

    /// <summary>
    /// 排行是否挑战
    /// </summary>
    /// <returns></returns>
    public bool GetIsChallenge(int enemyId)
    {
        if (challengeBattleLog != null)
        {
            for (int i = 0; i < challengeBattleLog.Count; i++)
            {
                ChallengeBattleLog cLog = challengeBattleLog[i];
                // Counts a log against this guard by any attacker, but only if it holds at least
                // one result.
                if (cLog.GuardUserID == enemyId && cLog.Results.Count > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 是否胜利挑战
    /// </summary>
    /// <returns></returns>
    public bool GetIsWinChallenge(int enemyId)
    {
        if (challengeBattleLog != null)
        {
            for (int i = 0; i < challengeBattleLog.Count; i++)
            {
                ChallengeBattleLog cLog = challengeBattleLog[i];
                if (cLog.GuardUserID == enemyId && cLog.Results.Count > 0)
                {
                    for (int j = 0; j < cLog.Results.Count; j++ )
                    {
                        if (cLog.Results[j].type == ChallengeBattle.Result.Success)
                        {
                            // Only the day of the month is compared with the current date, so a
                            // success that finished on the 5th counts whenever today is also a
                            // 5th, whatever the month.
                            if(cLog.Results[j].FinishTime.Day == Util.GetCurrentDateTime().Day)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 段位内是否被重复挑战
    /// </summary>
    /// <param name="enemyId"></param>
    /// <returns></returns>
    public int RepeatChallengePlayer(int enemyId)
    {
        for (int i = 0; i < challengeBattleLog.Count; i++)
        {
            if(challengeBattleLog[i].GuardUserID == enemyId)
            {
                // Only the first log against this guard is counted. With limit = config 10130 + 1,
                // a value of 2 gives a limit of 3: one result leaves 2, three or more leave 0, and
                // no log at all leaves the full 3.
                return challengeBattleLog[i].Results.Count > int.Parse(TableClientConfig.Instance.GetData(10130).value) + 1 ? 0 : int.Parse(TableClientConfig.Instance.GetData(10130).value) + 1 - challengeBattleLog[i].Results.Count;
            }
        }
        return int.Parse(TableClientConfig.Instance.GetData(10130).value) + 1;
    }

    /// <summary>
    /// 开关战报 所有玩家记录
    /// </summary>
    public bool GetIsOpenReport()
    {
        if (challengeBattleLog != null)
        {
            for (int i = 0; i < challengeBattleLog.Count; i++)
            {
                ChallengeBattleLog cLog = challengeBattleLog[i];
                // True once any log has a result, regardless of attacker or guard.
                if (cLog.Results.Count > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }
    //获取挑战玩家的战斗力
    public int GetEnemyPower(int enemyId)
    {
        int power = 0;
        for (int i = 0; i < powerItem.Count; i++)
        {
            if (powerItem[i].UserID == enemyId)
            {
                return power = powerItem[i].GuardPower;
            }
        }
        // A missing entry returns -1 here, whereas the level lookups return 0.
        return -1;
    }

    //重播
    public int RepleyPlay(int enemyId)
    {
        // Failures are reduced modulo expendChallengeCount, which must be nonzero, before being
        // subtracted from the limit. With a limit of 3 and expendChallengeCount 4, five failures
        // give 5 % 4 = 1, leaving 2; four failures wrap to 0, leaving 3.
        int count = 0;
        if (challengeBattleLog == null)
        {
            // With no log list, the full limit of config 10130 + 1 is returned.
            return int.Parse(TableClientConfig.Instance.GetData(10130).value) + 1;
        }
        for (int i = 0; i < challengeBattleLog.Count; i++)
        {
            // Only logs where the current player attacked this enemy count, and every matching log
            // adds its failures.
            if (challengeBattleLog[i].AttackUserID == PlayerData.Instance.ID && challengeBattleLog[i].GuardUserID == enemyId)
            {
                //所有场数
                for (int j = 0; j < challengeBattleLog[i].Results.Count; j++)
                {
                    //失败的场数(当前玩家的场数)
                    if(challengeBattleLog[i].Results[j].type == ChallengeBattle.Result.Failed)
                    {
                        count++;
                    }
                }
            }
        }
        //挑战过减去挑战次数 reurn 0不能再挑战 2表示还可以挑战2次
        return count%expendChallengeCount >= int.Parse(TableClientConfig.Instance.GetData(10130).value) + 1 ? 0 : int.Parse(TableClientConfig.Instance.GetData(10130).value) + 1 - count%expendChallengeCount;
    }

    //获取挑战玩家的等级
    public int GetEnemyLevel(int enemyId)
    {
        for (int i = 0; i < powerItem.Count; i++)
        {
            if (enemyId == powerItem[i].UserID)
            {
                return powerItem[i].Level;
            }
        }
        return 0;
    }

    //战报信息中 成功挑战的记录
    public string UnReadLog()
    {
        // Tallies only unread logs where the current player was the guard; None and Error results
        // are counted in neither total.
        int win = 0;
        int fail = 0;
        for (int i = 0; i < unchallengeBattleLog.Count; i++)
        {
            if (unchallengeBattleLog[i].Results.Count > 0)
            {
                for (int j = 0; j < unchallengeBattleLog[i].Results.Count; j++)
                {
                    if (unchallengeBattleLog[i].GuardUserID == PlayerData.Instance.ID)
                    {
                        if (unchallengeBattleLog[i].Results[j].type == ChallengeBattle.Result.Success)
                        {
                            win++;
                        }
                        else if (unchallengeBattleLog[i].Results[j].type == ChallengeBattle.Result.Failed)
                        {
                            fail++;
                        }
                    }
                }
            }
        }
        // Formatted as wins/failures, so two successes and one failure give "2/1".
        return win + "/" + fail;
    }

    //获取玩家的等级
    public int GetLevel(int userId)
    {
        for (int i = 0; i < powerItem.Count; i++)
        {
            if (powerItem[i].UserID == userId)
            {
                return powerItem[i].Level;
            }
        }
        // Same scan as GetEnemyLevel, returning 0 when the user has no powerItem entry.
        return 0;
    }

    //是否显示列表里边的胜利失败标记
    public bool IsShowLogInfo(string logId)
    {
        // Exact string match against the IDs recorded in voideIdList.
        for (int i = 0; i < voideIdList.Count; i++)
        {
            if (voideIdList[i] == logId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 根据战报Id 找相应战报信息 详细战报
    /// </summary>
    /// <param name="cBttleId"></param>
    /// <returns></returns>
    public ChallengeBattleLog ChallengeInfoReplay(int cBttleId)
    {
        for (int i = 0; i < challengeBattleLog.Count; i++)
        {
            if (challengeBattleLog[i].CBattleID == cBttleId)
            {
                return challengeBattleLog[i];
            }
        }
        // Returns null when no log has this CBattleID.
        return null;
    }


    /// <summary>
    /// 根据详细战报的挑战信息 从战报详细中找响应信息(确定Id)
    /// </summary>
    /// <param name="Id"></param>
    /// <returns></returns>
    public ChallengeLogInfo LogInfoReplay(string Id)
    {
        ChallengeLogInfo cLogInfo = new ChallengeLogInfo();
        // Each pass re-runs ChallengeInfoReplay's linear search over challengeBattleLog.
        for (int i = 0; i < ChallengeInfoReplay(cBattleID_Repley).Results.Count; i++)
        {
            if (ChallengeInfoReplay(cBattleID_Repley).Results[i].ID == Id)
            {
                return ChallengeInfoReplay(cBattleID_Repley).Results[i];
            }
        }

        // Returns null when no result in the selected log has this ID.
        return null;
    }

    //战报里边的玩家是否胜利
    public bool isSuccessPlayer(int enemyId)
    {
        for (int i = 0; i < challengeBattleLog.Count; i++)
        {
            // The guard test sits in the loop condition, so logs for other guards end the inner
            // loop at once. Unlike GetIsWinChallenge, a success on any date by any attacker
            // counts.
            for (int j = 0; challengeBattleLog[i].GuardUserID == enemyId && j < challengeBattleLog[i].Results.Count; j++)
            {
                if (challengeBattleLog[i].Results[j].type == ChallengeBattle.Result.Success)
                {
                    return true;
                }
            }

        }
        return false;
    }

    //自己挑战敌人的次数
    public int ChallengeEnemyCount(int enemyId)
    {
        int call = 0;
        for (int i = 0; i < challengeBattleLog.Count; i++)
        {
            if (challengeBattleLog[i].AttackUserID == PlayerData.Instance.ID && challengeBattleLog[i].GuardUserID == enemyId)
            {
                // Adds one per result of any type, so the total equals the summed Results.Count of
                // logs where the player attacked this enemy.
                for (int j = 0; j < challengeBattleLog[i].Results.Count; j++)
                {
                    call++;
                }
            }
        }
        return call;
    }
}
