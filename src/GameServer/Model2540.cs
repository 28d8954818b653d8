using System;
using System.Collections.Generic;
using ProtoBuf;
using CodeStage.AntiCheat.ObscuredTypes;

namespace GameServer
{
    /// <summary>
    /// Wire model for a battle log, mirrored into ChallengeBattleLog on the client.
    /// </summary>
    public class Model2540_ChallengeBattleLog
    {
        /// <summary>
        /// 战报ID
        /// </summary>
        public int CBattleID { get; set; }
        /// <summary>
        /// 挑战者ID
        /// </summary>
        public int AttackUserID { get; set; }
        /// <summary>
        /// 挑战者姓名
        /// </summary>
        public string AttackName { get; set; }
        /// <summary>
        /// 挑战者挑战前分数
        /// </summary>
        public int AttackCurrentScore { get; set; }
        /// <summary>
        /// 挑战者阵型战力
        /// </summary>
        public int AttackCurrentPower { get; set; }
        /// <summary>
        /// 挑战者等级
        /// </summary>
        public int AttackLevel { get; set; }
        /// <summary>
        /// 防守者ID
        /// </summary>
        public int GuardUserID { get; set; }
        /// <summary>
        /// 防守者姓名
        /// </summary>
        public string GuardName { get; set; }
        /// <summary>
        /// 防守者挑战时分数
        /// </summary>
        public int GuardCurrentScore { get; set; }
        /// <summary>
        /// 防守者阵型战力
        /// </summary>
        public int GuardCurrentPower { get; set; }
        /// <summary>
        /// 防守者等级
        /// </summary>
        public int GuardLevel { get; set; }
        /// <summary>
        /// 被挑战次数
        /// </summary>
        public int AchievedCountByOthers { get; set; }
        /// <summary>
        /// 每一场战斗数据
        /// </summary>
        public List<Model2540_ChallengeBattleData> Results { get; set; }
    }

    /// <summary>
    /// One fight's data; Result maps to ChallengeLogInfo.type on the client.
    /// </summary>
    public class Model2540_ChallengeBattleData
    {
        /// <summary>
        /// 战斗ID
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime FinishTime { get; set; }
        /// <summary>
        /// 挑战结果
        /// </summary>
        public ChallengeBattle.Result Result { get; set; }
        /// <summary>
        /// 是否已读
        /// </summary>
        public bool Readed { get; set; }
        /// <summary>
        /// 挑战者挑战前分数
        /// </summary>
        public int AttackScoreBefore { get; set; }
        /// <summary>
        /// 挑战者阵型战力
        /// </summary>
        public int AttackPower { get; set; }
        /// <summary>
        ///挑战者 变化分数
        /// </summary>
        public int AttackScoreAlter { get; set; }
        /// <summary>
        /// 防守者挑战前分数
        /// </summary>
        public int GuardScoreBefore { get; set; }
        /// <summary>
        /// 防守者阵型战力
        /// </summary>
        public int GuardPower { get; set; }
        /// <summary>
        /// 防守者变化分数
        /// </summary>
        public int GuardScoreAlter { get; set; }
        /// <summary>
        /// 是否被挑战
        /// </summary>
        public bool StartByOthers { get; set; }
    }

    /// <summary>
    /// Wire model for cached power and level, mirrored into ChallengePowerItem.
    /// </summary>
    public class Model2540_PowerItem
    {
        /// <summary>
        /// ID
        /// </summary>
        public int UserID { get; set; }
        /// <summary>
        /// 防守者阵型战力
        /// </summary>
        public int GuardPower { get; set; }
        /// <summary>
        /// 等级
        /// </summary>
        public int Level { get; set; }
    }
}
