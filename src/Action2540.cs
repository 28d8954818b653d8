using System.Collections.Generic;
using GameServer;
using Newtonsoft.Json;

/// <summary>
/// Replies of the ladder's challenge service (ChallengeService, action 2540): the server method the
/// request named, then that method's fields. Tickets, powers, battle logs and the opponent's guard
/// go to ChallengeManager, and the ladder screen, when open, is told.
/// </summary>
public class Action2540 : DefaultAction
{
    public Action2540() : base(2540) { }
    private string method;
    private List<object> data;

    protected override void DecodePackage(NetReader reader)
    {
        // A new list on each reply, so a method neither switch knows leaves data empty and
        // Response changes nothing for it.
        data = new List<object>();
        method = reader.ReadString();
        // The reads fix the indexes Response casts: an int read at [0] must stay an int there, or
        // the unboxing cast throws.
        switch (method)
        {
            case "GetTickets":
            case "BuyTickets":
            case "UseTicket":
            case "SubstractTicketTime":
                data.Add(reader.ReadInt32());//[0] tickets
                data.Add(reader.ReadDateTime());//[1] last ticket gained
                data.Add(reader.ReadDateTime());//[2] next ticket
                data.Add(reader.ReadInt32());//[3] videos watched today
                break;
            case "GetLastUseTicketTime":
                data.Add(reader.ReadDateTime());//[0] next ticket
                break;
            case "GetUnReadLogCount":
            case "GetAchievedCount":
            case "AddAchievedCount":
                // One count serves all three methods; Response stores it as the unread log count
                // or as the achieved count.
                data.Add(reader.ReadInt32());
                break;
            case "GetPowerList":
            case "GetUnReadLog":
            case "GetAllLogs":
            case "GetReplays":
                data.Add(reader.ReadString());//[0] json of the Model2540 list (GetReplays: of the result ids with a replay)
                break;
            case "GetChallengeUserInfo":
                data.Add(reader.ReadInt32());//[0] user id
                data.Add(reader.ReadString());//[1] guard formation
                data.Add(reader.ReadInt32());//[2] guard power
                data.Add(reader.ReadString());//[3] province
                data.Add(reader.ReadInt32());//[4] score
                data.Add(reader.ReadString());//[5] icon
                data.Add(reader.ReadInt32());//[6] head frame
                data.Add(reader.ReadInt32());//[7] grade
                break;
            case "CreateBattle":
                data.Add(reader.ReadString());//[0] challenge id
                break;
        }
    }

    /// <summary>
    /// Applies the decoded fields to ChallengeManager and the ladder screen; always returns null.
    /// </summary>
    protected override ActionResult Response()
    {
        ChallengeManager cm = ChallengeManager.Instance;
        // The cast yields null unless the panel is a UI_RankMode, so each use below checks for
        // null first.
        UI_RankMode panel = SystemBasis<UIFactory>.Instance.GetUiPanel(EUIResID.UIID_RankMode) as UI_RankMode;
        switch (method)
        {
            case "GetTickets":
            case "BuyTickets":
            case "UseTicket":
            case "SubstractTicketTime":
                // All four ticket methods reply with the same state, so one branch stores it and
                // refreshes the ticket display.
                cm.TicketsCount = (int)data[0];
                cm.timeGetTickets = (System.DateTime)data[1];
                cm.timeAddEight = (System.DateTime)data[2];
                cm.WatchVideoCount = (int)data[3];
                if (panel != null)
                {
                    panel.RefreshTickets(true);
                }
                break;
            case "GetLastUseTicketTime":
                // Only the next-ticket time changes; the count, the video count and the screen are
                // left as they were.
                cm.timeAddEight = (System.DateTime)data[0];
                break;
            case "GetUnReadLogCount":
                cm.UnReadLogCount = (int)data[0];
                break;
            case "GetAchievedCount":
            case "AddAchievedCount":
                cm.WatchChallengeCount = (int)data[0];
                break;
            case "GetPowerList":
                // Cleared first, so the list holds only this reply's entries; an empty JSON list
                // leaves it empty.
                cm.powerItem.Clear();
                foreach (Model2540_PowerItem item in JsonConvert.DeserializeObject<List<Model2540_PowerItem>>((string)data[0]))
                {
                    cm.powerItem.Add(new ChallengePowerItem { UserID = item.UserID, GuardPower = item.GuardPower, Level = item.Level });
                }
                if (panel != null)
                {
                    panel.RefreshLevel();
                    // The challenge info is shown only when the manager asks for it, and only
                    // after the levels are refreshed.
                    if (cm.isShowChallengeInfo)
                    {
                        panel.ShowChallengeInfo();
                    }
                }
                break;
            case "GetUnReadLog":
                cm.unchallengeBattleLog = Logs((string)data[0]);
                // The unread count is set to the fetched list's length, replacing what
                // GetUnReadLogCount stored.
                cm.UnReadLogCount = cm.unchallengeBattleLog.Count;
                // The report event goes out only when at least one unread log came back.
                if (cm.unchallengeBattleLog.Count > 0)
                {
                    SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ChallengeReport, null, false);
                }
                break;
            case "GetAllLogs":
                cm.challengeBattleLog = Logs((string)data[0]);
                SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_RefreshChallengeBtn, null, false);
                // Fetching all logs always chains a GetReplays request, after the refresh event
                // has been sent.
                new ChallengeService().GetReplays();
                break;
            case "GetReplays":
                // The log list shows the results whose replay the server keeps (ChallengeManager.IsShowLogInfo).
                cm.voideIdList = JsonConvert.DeserializeObject<List<string>>((string)data[0]);
                if (panel != null && cm.isShowLog)
                {
                    panel.ShowLogInfo();
                }
                break;
            case "GetChallengeUserInfo":
                // These overwrite the previous opponent's values even when the id is the player's
                // own.
                cm.UserID = (int)data[0];
                cm.GuardFormation = (string)data[1];
                cm.Power = (int)data[2];
                cm.enemy_province = (string)data[3];
                cm.enemy_score = (int)data[4];
                cm.enemy_icon = (string)data[5];
                cm.enemy_head_frame_id = (int)data[6];
                cm.enemy_grade = (int)data[7];
                // The player's own guard is only read; another player's starts the challenge.
                if (cm.UserID != PlayerData.Instance.ID)
                {
                    SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ChallengeWatchStartChallenge, null, false);
                }
                break;
            case "CreateBattle":
                cm.ChallengeId = (string)data[0];
                // The challenge id is also kept as the game-wide battle key.
                GameConfige.BattleKey = cm.ChallengeId;
                // The battle's record, kept with its replay at the battle's end (the server asks for it, 2092). The guard is played
                // by the AI: its id is 0, as a matched AI's (NetManager), so the replay weighs the levels as the battle did.
                PlayerData.Instance.CurRecordData = new PlayerData.RecordData { battle_type = (int)GameConfige._gameType, battle_key = cm.ChallengeId,
                    left_role_name = PlayerData.Instance.Name, right_role_name = PlayerData.Instance.enemyName, left_userid = PlayerData.Instance.ID };
                break;
        }
        return null;
    }

    /// <summary>
    /// The battle logs of the reply, as ChallengeManager keeps them.
    /// </summary>
    static List<ChallengeBattleLog> Logs(string json)
    {
        // An empty JSON list gives an empty list; logs keep the reply's order.
        List<ChallengeBattleLog> logs = new List<ChallengeBattleLog>();
        foreach (Model2540_ChallengeBattleLog m in JsonConvert.DeserializeObject<List<Model2540_ChallengeBattleLog>>(json))
        {
            ChallengeBattleLog log = new ChallengeBattleLog
            {
                CBattleID = m.CBattleID, AttackUserID = m.AttackUserID, AttackName = m.AttackName, AttackCurrentScore = m.AttackCurrentScore,
                AttackCurrentPower = m.AttackCurrentPower, AttackLevel = m.AttackLevel, GuardUserID = m.GuardUserID, GuardName = m.GuardName,
                GuardCurrentScore = m.GuardCurrentScore, GuardCurrentPower = m.GuardCurrentPower, GuardLevel = m.GuardLevel,
                AchievedCountByOthers = m.AchievedCountByOthers, Results = new List<ChallengeLogInfo>()
            };
            // A log without results keeps an empty list, never null, so callers can iterate it
            // directly.
            if (m.Results != null)
            {
                foreach (Model2540_ChallengeBattleData r in m.Results)
                {
                    // Each result points back to its log through Log, so the two refer to each
                    // other.
                    log.Results.Add(new ChallengeLogInfo
                    {
                        ID = r.ID, FinishTime = r.FinishTime, type = r.Result, Readed = r.Readed, AttackScoreBefore = r.AttackScoreBefore,
                        AttackPower = r.AttackPower, AttackScoreAlter = r.AttackScoreAlter, GuardScoreBefore = r.GuardScoreBefore,
                        GuardPower = r.GuardPower, GuardScoreAlter = r.GuardScoreAlter, StartByOthers = r.StartByOthers, Log = log
                    });
                }
            }
            logs.Add(log);
        }
        return logs;
    }
}
