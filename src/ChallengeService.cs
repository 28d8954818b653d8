/*
 * Sends challenge-mode commands to the server. Each instance method builds a
 * Monkey.FunctionalSetter, writes a command name string followed by that command's arguments in a
 * fixed order, and passes it to the inherited Request with true and a null third argument. None of
 * these methods keeps state or reads a reply here, so callers can issue them in any order.
 * SetSettings is the one static path: it sends a keyed ActionSetter through Net.Instance with a
 * callback supplied by the caller.
 */
using Monkey;
using Monkey.Services;
using System;
using System.Collections.Generic;
using System.Linq;

public class ChallengeService : Monkey.Services.BaseService
{
    public ChallengeService() { }
    /// <summary>
    /// Fixed for the class: unlike the command strings, this value does not vary between the
    /// methods below.
    /// </summary>
    public override int ActionID
    {
        get { return 2540; }
    }

    public void GetPowerList(List<int> userIDs)
    {
        var setter = new Monkey.FunctionalSetter();
        // The command name goes first and the arguments follow in write order, so reordering the
        // writes changes the payload layout.
        setter.WriteString("GetPowerList");
        // A count prefix lets the list length be read before the IDs; an empty list sends only a
        // zero count.
        setter.WriteInt32(userIDs.Count);
        foreach (var id in userIDs)
        {
            setter.WriteInt32(id);
        }
        this.Request(setter, true, null);
    }

    public void SetChallengeUserInfo(int userID)
    {
        var setter = new Monkey.FunctionalSetter();
        // The command string written is GetChallengeUserInfo, and the payload is only that name
        // and the user ID.
        setter.WriteString("GetChallengeUserInfo");
        setter.WriteInt32(userID);
        this.Request(setter, true, null);
    }

    public void RefreshVouchers()
    {
        var setter = new Monkey.FunctionalSetter();
        setter.WriteString("GetTickets");
        this.Request(setter, true, null);
    }

    public void CreateBattleResult(int guardUserID, int byVideo)
    {
        var setter = new Monkey.FunctionalSetter();
        setter.WriteString("CreateBattle");
        setter.WriteInt32(guardUserID);
        // byVideo is reduced to a flag: 1 or any positive value writes true, while 0 or a negative
        // value writes false.
        setter.WriteBool(byVideo > 0);
        this.Request(setter, true, null);
    }

    public void AddAchievedCount(int cBattleID)
    {
        var setter = new Monkey.FunctionalSetter();
        setter.WriteString("AddAchievedCount");
        setter.WriteInt32(cBattleID);
        this.Request(setter, true, null);
    }

    public void GetAchievedCount(int cBattleID)
    {
        var setter = new Monkey.FunctionalSetter();
        setter.WriteString("GetAchievedCount");
        setter.WriteInt32(cBattleID);
        this.Request(setter, true, null);
    }

    public void OnBattleFinished(string resultID, ChallengeBattle.Result result)
    {
        var setter = new Monkey.FunctionalSetter();
        setter.WriteString("FinishBattle");
        setter.WriteString(resultID);
        // The enum is narrowed to 16 bits, so its numeric value is sent rather than its name.
        setter.WriteInt16((short)result);
        this.Request(setter, true, null);
    }

    public void BuyVouchorsResult(int count, int cost)
    {
        var setter = new Monkey.FunctionalSetter();
        setter.WriteString("BuyTickets");
        setter.WriteInt32(count);
        setter.WriteInt32(cost);
        this.Request(setter, true, null);
    }

    public void GetUnReadResultCount()
    {
        var setter = new Monkey.FunctionalSetter();
        setter.WriteString("GetUnReadLogCount");
        this.Request(setter, true, null);
    }

    public void GetUnReadLogResult()
    {
        var setter = new Monkey.FunctionalSetter();
        setter.WriteString("GetUnReadLog");
        this.Request(setter, true, null);
    }

    public void GetLogList()
    {
        var setter = new Monkey.FunctionalSetter();
        setter.WriteString("GetAllLogs");
        this.Request(setter, true, null);
    }

    public void BattleLogResult(int cBattleId)
    {
        var setter = new Monkey.FunctionalSetter();
        setter.WriteString("GetBattleLog");
        setter.WriteInt32(cBattleId);
        this.Request(setter, true, null);
    }

    public void SetGuardFormation(int power, string guardFormation)
    {
        var setter = new Monkey.FunctionalSetter();
        setter.WriteString("SetGuardFormation");
        setter.WriteInt32(power);
        setter.WriteString(guardFormation);
        this.Request(setter, true, null);
    }

    public void UseTicket(int enemyId)
    {
        var setter = new Monkey.FunctionalSetter();
        setter.WriteString("UseTicket");
        setter.WriteInt32(enemyId);
        this.Request(setter, true, null);
    }

    public void ReadOverLog()
    {
        var setter = new Monkey.FunctionalSetter();
        setter.WriteString("MsgReaded");
        this.Request(setter, true, null);
    }

    public void GetReplays()
    {
        var setter = new Monkey.FunctionalSetter();
        setter.WriteString("GetReplays");
        this.Request(setter, true, null);
    }

    public void GetLastUseTicketTime()
    {
        var setter = new Monkey.FunctionalSetter();
        setter.WriteString("GetLastUseTicketTime");
        this.Request(setter, true, null);
    }

    public void SubstractTicketTime(float hour)
    {
        var setter = new Monkey.FunctionalSetter();
        setter.WriteString("SubstractTicketTime");
        // The hour amount goes out as a float, so fractions such as 0.5 are kept.
        setter.WriteFloat(hour);
        this.Request(setter, true, null);
    }
    #region Action 000003620
    /// <summary>
    /// Unlike the instance methods, this builds a named-field ActionSetter under the key "val" and
    /// hands the caller's callback to Net.Instance.Send along with 5001.
    /// </summary>
    public static void SetSettings(short i, System.Action<ActionResult> callback)
    {
        ActionSetter ___setter = new ActionSetter();
        ___setter.SetInt16("val", i);
        Net.Instance.Send(5001, callback, ___setter, true);

    }

    #endregion
}
