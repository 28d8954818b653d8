using UnityEngine;

/// <summary>
/// Power and level cached per user, looked up by UserID.
/// </summary>
public class ChallengePowerItem
{
    /// <summary>
    /// 用户ID
    /// </summary>
    public int UserID;
    /// <summary>
    /// 防守者阵型战力
    /// </summary>
    public int GuardPower;
    /// <summary>
    /// 等级
    /// </summary>
    public int Level;
}
