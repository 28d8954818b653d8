using System.Collections.Generic;

/// <summary>
/// Challenge records between one attacker and one guard; Results holds each fight between them.
/// </summary>
public class ChallengeBattleLog
{
    /// <summary>
    /// 挑战战报ID
    /// </summary>
    public int CBattleID;
    /// <summary>
    /// 挑战者ID
    /// </summary>
    public int AttackUserID;
    /// <summary>
    /// 挑战者姓名
    /// </summary>
    public string AttackName;
    /// <summary>
    /// 挑战者挑战前分数
    /// </summary>
    public int AttackCurrentScore;
    /// <summary>
    /// 挑战者阵型战力
    /// </summary>
    public int AttackCurrentPower;
    /// <summary>
    /// 挑战者等级
    /// </summary>
    public int AttackLevel;
    /// <summary>
    /// 防守者等级
    /// </summary>
    public int GuardLevel;
    /// <summary>
    /// 防守者ID
    /// </summary>
    public int GuardUserID;
    /// <summary>
    /// 防守者姓名
    /// </summary>
    public string GuardName;
    /// <summary>
    /// 防守者挑战时分数
    /// </summary>
    public int GuardCurrentScore;
    /// <summary>
    /// 防守者阵型战力
    /// </summary>
    public int GuardCurrentPower;
    /// <summary>
    /// 被挑战次数
    /// </summary>
    public int AchievedCountByOthers;
    /// <summary>
    /// 详细挑战战报
    /// </summary>
    public List<ChallengeLogInfo> Results;
}
