// Stand-in for the game's server: the ladder's challenge service (action 2540, src/ChallengeService.cs). The request's
// v_1 names the method and v_2... are its arguments; the reply is the method name, then the fields Action2540 reads
// for it. Tickets refill one every 8 hours of the stored time; battle logs are JSON lists of the Model2540 shapes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    public partial class Server
    {
        static readonly long TicketSpan = TimeSpan.FromHours(8).Ticks;
        readonly List<Dictionary<string, object>> challengeLogs = new List<Dictionary<string, object>>();

        Body Challenge(Req r)
        {
            Account a = r.A;
            string m = r.S("v_1");
            Body b = new Body().S(m);
            if (a.S("ticket_time") == string.Empty)
            {
                a.Set("tickets", 5);
                a.Set("ticket_time", Now);
            }
            switch (m)
            {
                case "GetTickets":
                    return Tickets(a, b);
                case "BuyTickets":
                    Pay(r, "rmb_diamond", r.I("v_3"), "tickets");
                    Add(a, "tickets", Math.Max(1, r.I("v_2")));
                    return Tickets(a, b);
                case "UseTicket":
                    if (a.I("tickets") > 0) Add(a, "tickets", -1);
                    return Tickets(a, b);
                case "SubstractTicketTime":
                    double hours = double.Parse(r.S("v_2"), CultureInfo.InvariantCulture);
                    a.Set("ticket_time", ToLong(a.S("ticket_time")) - (long)(hours * TimeSpan.TicksPerHour));
                    return Tickets(a, b);
                case "GetLastUseTicketTime":
                    return b.L(ToLong(a.S("ticket_time")) + TicketSpan);
                case "GetUnReadLogCount":
                    return b.I(LogsOf(a, true).Count);
                case "GetUnReadLog":
                    return b.S(JsonSerializer.Serialize(LogsOf(a, true)));
                case "GetAllLogs":
                    return b.S(JsonSerializer.Serialize(LogsOf(a, false)));
                case "GetReplays":
                    return b.S(JsonSerializer.Serialize(LogsOf(a, false).SelectMany(Results).Select(x => (string)x["ID"])
                        .Where(id => records.Any(y => y["battle_key"] == id && y.ContainsKey("str_replay")))));
                case "MsgReaded":
                    foreach (Dictionary<string, object> log in LogsOf(a, true)) foreach (Dictionary<string, object> x in Results(log)) x["Readed"] = true;
                    return b;
                case "GetPowerList":
                    List<Dictionary<string, object>> powers = new List<Dictionary<string, object>>();
                    for (int i = 0; i < r.I("v_2"); i++)
                    {
                        Account u = ById(r.I("v_" + (i + 3)));
                        if (u != null) powers.Add(new Dictionary<string, object> { { "UserID", u.Id }, { "GuardPower", GuardPower(u) }, { "Level", Math.Max(1, u.I("level")) } });
                    }
                    return b.S(JsonSerializer.Serialize(powers));
                case "GetChallengeUserInfo":
                    Account g = ById(r.I("v_2")) ?? a;
                    return b.I(g.Id).S(g.S("guard_formation") != string.Empty ? g.S("guard_formation") : g.S("formation_str1")).I(GuardPower(g))
                        .S(g.S("province")).I(g.I("score")).S(g.S("icon")).I(g.I("head_frame")).I(Math.Max(1, g.I("grade")));
                case "SetGuardFormation":
                    a.Set("guard_power", r.I("v_2"));
                    a.Set("guard_formation", r.S("v_3"));
                    return b;
                case "CreateBattle":
                    Account guard = ById(r.I("v_2"));
                    if (guard == null) throw new Refused("no user " + r.S("v_2"));
                    Dictionary<string, object> battle = challengeLogs.FirstOrDefault(x => (int)x["AttackUserID"] == a.Id && (int)x["GuardUserID"] == guard.Id);
                    if (battle == null)
                    {
                        battle = new Dictionary<string, object> { { "CBattleID", challengeLogs.Count + 1 }, { "AttackUserID", a.Id }, { "AttackName", a.S("name") },
                            { "AttackCurrentScore", a.I("score") }, { "AttackCurrentPower", GuardPower(a) }, { "AttackLevel", Math.Max(1, a.I("level")) },
                            { "GuardUserID", guard.Id }, { "GuardName", guard.S("name") }, { "GuardCurrentScore", guard.I("score") },
                            { "GuardCurrentPower", GuardPower(guard) }, { "GuardLevel", Math.Max(1, guard.I("level")) }, { "AchievedCountByOthers", 0 },
                            { "Results", new List<Dictionary<string, object>>() } };
                        challengeLogs.Add(battle);
                    }
                    string id = battle["CBattleID"] + "_" + (Results(battle).Count + 1).ToString(CultureInfo.InvariantCulture);
                    a.Set("battle_key", id);
                    Results(battle).Add(new Dictionary<string, object> { { "ID", id }, { "FinishTime", DateTime.Now }, { "Result", 0 }, { "Readed", false },
                        { "AttackScoreBefore", a.I("score") }, { "AttackPower", GuardPower(a) }, { "AttackScoreAlter", 0 }, { "GuardScoreBefore", guard.I("score") },
                        { "GuardPower", GuardPower(guard) }, { "GuardScoreAlter", 0 }, { "StartByOthers", false } });
                    return b.S(id);
                case "FinishBattle":
                    foreach (Dictionary<string, object> log in challengeLogs)
                        foreach (Dictionary<string, object> x in Results(log))
                            if ((string)x["ID"] == r.S("v_2"))
                            {
                                x["Result"] = r.I("v_3");
                                x["FinishTime"] = DateTime.Now;
                                if (r.I("v_3") == 2) ScoreAlter(r, x, ById((int)log["GuardUserID"]));
                            }
                    return b;
                case "GetAchievedCount":
                case "AddAchievedCount":
                    Dictionary<string, object> achieved = challengeLogs.FirstOrDefault(x => (int)x["CBattleID"] == r.I("v_2"));
                    if (achieved != null && m == "AddAchievedCount") achieved["AchievedCountByOthers"] = (int)achieved["AchievedCountByOthers"] + 1;
                    return b.I(achieved == null ? 0 : (int)achieved["AchievedCountByOthers"]);
                default:
                    return b;
            }
        }

        bool IsChallengeResult(string id)
        {
            return challengeLogs.Any(log => Results(log).Any(x => (string)x["ID"] == id));
        }

        /// <summary>A win's league score, as UI_RankMode's pop-up promises it (clientconfig 10138 and 10139, in floats): the attacker
        /// gains it, the guard loses as much, the result's log carries both changes and both are told the standings (2168).</summary>
        void ScoreAlter(Req r, Dictionary<string, object> x, Account guard)
        {
            Account attacker = r.A;
            int score1 = attacker.I("league_score"), score2 = guard.I("league_score");
            float rate = float.Parse(Row("clientconfig", "10138")["value"].Split(',')[0], CultureInfo.InvariantCulture);
            float k = float.Parse(Row("clientconfig", "10139")["value"], CultureInfo.InvariantCulture);
            float arctan = (float)Math.Atan((score2 - score1) / (float)score1 * k);
            int reward = (int)(score2 * (rate * (arctan * 2 / MathF.PI + 1)));
            Add(attacker, "league_score", reward);
            Add(guard, "league_score", -reward);
            x["AttackScoreAlter"] = reward;
            x["GuardScoreAlter"] = -reward;
            r.After.Add(() => Push(attacker, 2168, League(attacker, new Body().I(1))));
            r.After.Add(() => Push(guard, 2168, League(guard, new Body().I(1))));
        }

        static Body Tickets(Account a, Body b)
        {
            long time = ToLong(a.S("ticket_time"));
            return b.I(a.I("tickets")).L(time).L(time + TicketSpan).I(a.I("ticket_videos"));
        }

        static int GuardPower(Account a)
        {
            return a.I("guard_power") > 0 ? a.I("guard_power") : Math.Max(110, a.I("power"));
        }

        static List<Dictionary<string, object>> Results(Dictionary<string, object> log)
        {
            return (List<Dictionary<string, object>>)log["Results"];
        }

        /// <summary>The logs of battles the account fought or was attacked in; unread: those with a result not read yet.</summary>
        List<Dictionary<string, object>> LogsOf(Account a, bool unread)
        {
            return challengeLogs.Where(x => ((int)x["AttackUserID"] == a.Id || (int)x["GuardUserID"] == a.Id)
                && (!unread || Results(x).Any(y => !(bool)y["Readed"] && (int)y["Result"] != 0))).ToList();
        }
    }
}
