using System;

/// <summary>
/// One fight inside a ChallengeBattleLog; Log points back to the owning record.
/// </summary>
public class ChallengeLogInfo
{
    /// <summary>
    /// 详细挑战战报ID
    /// </summary>
    public string ID;
    /// <summary>
    /// 挑战结束时间
    /// </summary>
    public DateTime FinishTime;
    /// <summary>
    /// 挑战成功失败状态
    /// </summary>
    public ChallengeBattle.Result type;
    /// <summary>
    /// 已读未读状态
    /// </summary>
    public bool Readed;
    /// <summary>
    /// 挑战者挑战前分数
    /// </summary>
    public int AttackScoreBefore;
    /// <summary>
    /// 挑战者阵型战力
    /// </summary>
    public int AttackPower;
    /// <summary>
    /// 挑战者变化分数
    /// </summary>
    public int AttackScoreAlter;
    /// <summary>
    /// 防守者挑战前分数
    /// </summary>
    public int GuardScoreBefore;
    /// <summary>
    /// 防守者阵型战力
    /// </summary>
    public int GuardPower;
    /// <summary>
    /// 防守者变化分数
    /// </summary>
    public int GuardScoreAlter;
    /// <summary>
    /// 是否被挑战
    /// </summary>
    public bool StartByOthers;
    /// <summary>
    /// 详细挑战战报
    /// </summary>
    public ChallengeBattleLog Log;
}
