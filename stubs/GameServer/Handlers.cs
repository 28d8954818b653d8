// Stand-in for the game's server: one handler per action id. Each reply holds the fields that the action's decoder
// in src (src/ActionNNNN.cs, DecodePackage) reads, in its order, taken from the request and the account's state.
// Simple handlers are a spec "STORE | REPLY": STORE tokens are key=SRC (set), key+=SRC (add), key,=SRC (append to a
// comma list) or * (keep every parameter as "ID.key"); REPLY tokens are TYPE:SRC with TYPE one of i l h b f d s (the
// decoder's getInt, getLong, getShort, getByte, getFloat, getDouble, readString); SRC is $param (the request's),
// @key (the account's), now (DateTime.Now ticks, the clock the client's time fields use) or a literal.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer
{
    public partial class Server
    {
        readonly Dictionary<int, Func<Req, Body>> handlers = new Dictionary<int, Func<Req, Body>>();
        /// <summary>Ids answered without a login.</summary>
        readonly HashSet<int> open = new HashSet<int> { 9999, 10001, 10011, 10012, 10013, 10015, 10016, 10017, 2119, 4000, 1000, 1014 };
        readonly List<Dictionary<string, string>> records = new List<Dictionary<string, string>>();
        readonly Dictionary<string, string> languageCache = new Dictionary<string, string>();
        readonly List<Action<Body>> worldTalks = new List<Action<Body>>();
        int mailCount;
        /// <summary>The spring event as the client's GameDefines holds it.</summary>
        const int SpringOpenCost = 10;
        static readonly int[] SpringAwardRequest = { 4, 8, 16 };
        static readonly string[] SpringOpenTimesAward = { "10000,500;20000,10", "10000,1000;20000,20", "10000,2000;20000,50" };
        static readonly string[] SpringAwardPool = { "10000,100", "10000,200", "10000,300", "10000,500", "20000,5", "20000,10", "20000,20", "20000,30",
            "10000,100", "10000,200", "10000,300", "10000,500", "20000,5", "20000,10", "20000,20", "20000,30" };
        /// <summary>The CD keys the stand-in honours (key: coins), read from cdkeys.txt beside the seed accounts.</summary>
        public readonly Dictionary<string, int> CdKeys = new Dictionary<string, int>();
        readonly List<SharedPacket> sharedPackets = new List<SharedPacket>();
        int packetCount;
        /// <summary>The client's friend limit (GameDefines.MAX_FRIEND_COUNTS).</summary>
        const int MaxFriends = 50;

        public Server()
        {
            // ---- login ----
            H(9999, r => new Body().I(1).I(1).S("local").S("127.0.0.1:" + Port));
            H(10001, r =>
            {
                Account a = ByField("device_id", r.S("device_id")) ?? Create("device_id", r.S("device_id"), "lan_type", r.S("lan_type"));
                Bind(r.C, a);
                return new Body().I(a.Id);
            });
            H(10011, r =>
            {
                if (ByField("passport_id", r.S("passport_id")) != null) return new Body().I(-1).S(r.S("passport_id")).S(string.Empty);
                Account a = ById(r.I("user_id"));
                if (a == null || a.S("passport_id") != string.Empty) a = Create();
                a.Set("passport_id", r.S("passport_id"));
                a.Set("password", r.S("password"));
                return new Body().I(a.Id).S(r.S("passport_id")).S(r.S("password"));
            });
            H(10012, r =>
            {
                Account a = ByField("passport_id", r.S("passport_id"));
                if (a == null || a.S("password") != r.S("password")) return new Body().I(0).I(0);
                Bind(r.C, a);
                return new Body().I(1).I(a.Id);
            });
            H(10013, r =>
            {
                Account a = ByField("platform_userid_str", r.S("platform_userid_str"))
                    ?? Create("platform_userid_str", r.S("platform_userid_str"), "platform_id", r.S("platform_id"), "name", r.S("name"));
                Bind(r.C, a);
                return new Body().I(a.Id);
            });
            H(10014, r =>
            {
                Account a = r.A;
                r.After.Add(() => r.C.Send(0, null, 10002, 0, new Body()));
                r.After.Add(() => ShopState(a));
                r.After.Add(() => Push(a, 2041, Missions(a, new Body().I(1))));
                r.After.Add(() => Push(a, 2168, League(a, new Body().I(1))));
                r.After.Add(() => Push(a, 2043, Achievements(a, new Body().I(1))));
                foreach (Account f in Friends(a)) r.After.Add(() => Push(f, 2113, new Body().I(1).S(a.S("name"))));
                if (Ids(a, "friend_requests").Count > 0) r.After.Add(() => Push(a, 2087, RoleList(Ids(a, "friend_requests").Select(ById))));
                // The chameleon the account claimed, as its claim's reply told it.
                if (a.S("chameleon") != string.Empty) r.After.Add(() => Push(a, 2165, new Body().I(1).I(a.I("chameleon"))));
                // The stages won (LoginScene cleared them), as their request's reply tells them.
                r.After.Add(() => Push(a, 2034, Stages(a)));
                // The red packets bought, as a purchase's reply lists them.
                r.After.Add(() => Push(a, 2117, Packets(new Body().I(0), a.List("redpackets"))));
                // The lines kept while the account was offline, as a live line comes (2051); then dropped.
                foreach (Dictionary<string, string> t in a.List("talks")) r.After.Add(() => Push(a, 2051, new Body().I(ToInt(t["from_id"])).S(t["from"]).S(t["msg"])));
                a.List("talks").Clear();
                // The hidden switch of the GM box (Action2024): for accounts marked gm=1, or all with env GAME_SERVER_GM=1.
                if (a.I("gm") > 0 || Environment.GetEnvironmentVariable("GAME_SERVER_GM") == "1")
                    r.After.Add(() => Push(a, 2024, new Body().S("crazymonkey_opengm").I(0)));
                return new Body().I(a.Id).S(a.S("name")).S(a.S("icon")).I(a.I("money")).I(a.I("diamond")).I(a.I("exp")).I(a.I("score"))
                    .S(a.S("province")).I(a.I("win_times")).I(a.I("lose_times")).S(a.S("formation_str1")).S(a.S("formation_str2"))
                    .S(a.S("formation_str3")).I(a.I("formation_id"))
                    .I(a.I("sprint_money")).I(a.I("sprint_count")).S(a.S("sprint_open")).S(a.S("sprint_award"))
                    .S("chameleon_live_test=" + (1 + a.Id % 2)).S(a.S("newbee").Replace(',', ';'))
                    .S(string.Join(";", a.V.Where(kv => kv.Key.StartsWith("animal_") || kv.Key.StartsWith("board_")).Select(kv => kv.Key + "=" + kv.Value)));
            });
            H(10015, r =>
            {
                Account a = ByField("passport_id", r.S("passport_id"));
                return new Body().I(a == null ? 0 : 1).I(a == null ? 0 : a.Id);
            });
            Spec(10016, "| i:1");
            H(10017, r => new Body().I(r.S("tokenData") != string.Empty ? 100 : 0));

            // ---- matching and battle ----
            H(2001, r =>
            {
                int type = r.I("battle_type");
                if (waiting.RemoveAll(w => w.Key == r.A) > 0)
                {
                    // A second round of matching with no one to pair: the AI opponent.
                    r.After.Add(() => RobotMatch(r.A, type));
                    return new Body().S("OK");
                }
                KeyValuePair<Account, int> other = waiting.FirstOrDefault(w => w.Value == type && w.Key.Game != null);
                if (other.Key == null)
                {
                    waiting.Add(new KeyValuePair<Account, int>(r.A, type));
                    return new Body().S("WAIT");
                }
                waiting.Remove(other);
                r.After.Add(() => Pair(other.Key, r.A, type));
                return new Body().S("OK");
            });
            H(2002, r =>
            {
                waiting.RemoveAll(w => w.Key == r.A);
                return new Body().I(1);
            });
            H(2013, r =>
            {
                Account t = ById(r.I("id"));
                string key = "I" + (++battleCount).ToString(CultureInfo.InvariantCulture) + "_" + r.A.Id;
                r.A.Set("invite_key", key);
                r.A.Set("invite_type", r.I("battle_type"));
                // No one named: a world invitation, which the inviter posts to the world talk (its key there is accepted with 2014).
                if (r.I("id") <= 0) return new Body().I(r.A.Id).S(r.A.S("name")).S(key).I(r.I("battle_type")).L(Now).I(0).I(1);
                if (t != null) r.After.Add(() => Push(t, 2013, new Body().I(r.A.Id).S(r.A.S("name")).S(key).I(r.I("battle_type")).L(Now).I(0).I(0)));
                return new Body().I(t == null ? 0 : t.Id).S(t == null ? string.Empty : t.S("name")).S(key).I(r.I("battle_type")).L(Now).I(1).I(0);
            });
            H(2014, r =>
            {
                Account from = ByField("invite_key", r.S("battle_key"));
                if (from != null && r.I("b_accept") > 0)
                {
                    from.Set("invite_key", string.Empty);
                    r.After.Add(() => Pair(from, r.A, r.I("battle_type")));
                }
                return new Body();
            });
            H(2097, r =>
            {
                Account from = ByField("invite_key", r.S("battle_key"));
                if (from != null) from.Set("invite_key", string.Empty);
                // The invited player's invitation closes too.
                Account other = ById(r.I("other_id"));
                if (other != null && other != r.A) r.After.Add(() => Push(other, 2097, new Body().I(1)));
                return new Body().I(1);
            });
            H(1000, r =>
            {
                Account a = ById(r.I("user_id"));
                if (a == null) throw new Refused("no user " + r.S("user_id"));
                r.C.Account = a;
                a.Battle = r.C;
                return new Body().I(1);
            });
            H(1014, r =>
            {
                Account a = r.A ?? ById(r.I("user_id"));
                Battle bt = BattleOf(a);
                if (bt == null) throw new Refused("no battle " + r.S("battle_key"));
                bt.Accepting[a] = r.MsgId;
                Account e = bt.Enemy(a);
                if (!bt.Accepting.ContainsKey(e)) return null;
                int msg = bt.Accepting[e];
                bt.Accepting.Clear();
                r.After.Add(() => e.PushConn(true).Send(0, null, 1014, msg, new Body().S(bt.Key)));
                return new Body().S(bt.Key);
            });
            H(1002, r => Relay(r, new Body().I(r.A.Id).S(r.S("attack_str")).S(r.S("attack_str2"))));
            H(1004, r => Relay(r, new Body().I(r.A.Id).I(r.I("send_msg_type"))));
            H(1006, r =>
            {
                // The side on turn sent its turn's result: both go on to the next turn (1003).
                Body b = Relay(r, new Body().I(r.A.Id).S(r.S("send_sync_infos")).S(r.S("send_sync_infos2")));
                Battle bt = BattleOf(r.A);
                Body turn = new Body().I(r.I("battle_turn") + 1).I(0);
                if (bt != null) r.After.Add(() => { Push(bt.First, 1003, turn, true); Push(bt.Second, 1003, turn, true); });
                return b;
            });
            H(1008, r => Relay(r, new Body().I(r.A.Id).I(r.I("can_fight"))));
            H(1012, r => Relay(r, new Body().I(r.A.Id).S(r.A.S("battle_key"))));
            H(1013, r => Relay(r, new Body().I(r.A.Id).S(r.A.S("battle_key"))));
            H(2128, r =>
            {
                Battle bt = BattleOf(r.A);
                if (bt != null) r.After.Add(() => Push(bt.Enemy(r.A), 2128, new Body().I(r.I("ani_pos_id")).I(r.I("is_cancel"))));
                return new Body().I(0).I(0);
            });
            H(1005, r =>
            {
                Account a = r.A;
                Add(a, "money", r.I("money_get"));
                Add(a, "diamond", r.I("diamond_get"));
                Add(a, "exp", r.I("exp_changed"));
                Add(a, r.I("battle_result") > 0 ? "win_times" : "lose_times", 1);
                r.After.Add(() => Push(a, 2032, new Body().I(a.I("win_times")).I(a.I("lose_times"))));
                // A battle between players: each is asked for its replay (2092, answered with 2026); one is kept a battle. A
                // ladder challenge's is kept under its result's id (the battle's key).
                Battle bt = BattleOf(a);
                string replay = bt != null ? bt.Key : IsChallengeResult(r.S("battle_key")) ? r.S("battle_key") : null;
                if (replay != null) r.After.Add(() => Push(a, 2092, new Body().S(replay)));
                return new Body().I(1).I(a.I("money")).I(a.I("diamond")).I(a.I("exp"));
            });
            H(1015, r =>
            {
                battles.Remove(r.A.S("battle_key"));
                return new Body().I(1);
            });
            Spec(1016, "lose_times+=1 | i:1");
            Spec(1017, "| i:1");
            Spec(2098, "battle_formation=$FormationStr |");
            Spec(2044, "| i:0");

            // ---- the player ----
            Spec(2003, "formation_str1=$formation_info_str1 formation_str2=$formation_info_str2 formation_str3=$formation_info_str3 formation_id=$formation_id power=$power | i:1");
            Spec(2009, "name=$role_name | i:1 s:@name");
            Spec(2017, "province=$str_province |");
            Spec(2025, "icon=$str_icon head_frame=$head_frame | s:@icon i:@head_frame");
            Spec(2045, "exp+=$add_exp | i:@exp");
            Spec(2058, "popularity+=$add_popularity | i:@popularity");
            Spec(2077, "province=$str_locate | s:@province");
            Spec(2081, "sex=$_sex | i:1");
            Spec(2103, "lan_type=$lanType | i:1");
            Spec(2120, "elp_str=$elp_str | i:1");
            Spec(2132, "random_formation=$formation_str | i:$type s:$formation_str");
            Spec(2091, "is_show_province=$is_show_province is_show_addfriend_msg=$is_show_addfriend_msg | b:@is_show_province b:@is_show_addfriend_msg");
            Spec(2090, "platform_id=$platform_id platform_uid=$user_id phone_number=$phone_number | i:@platform_id s:@phone_number b:0 s:@passport_id s:@password i:0 i:0");
            Spec(2167, "platform_uid=$platform_uid | i:1");
            Spec(2101, "device_token=$device_token |");
            Spec(2156, "ab_str=$ab_str |");
            Spec(2030, "statistics=$statisticsStr |");
            H(2109, r => new Body().S(r.A.S("formation_str" + r.I("formation_index"))));
            H(2093, r =>
            {
                Account u = ById(r.I("user_id"));
                return new Body().S(u == null ? string.Empty : u.S("icon"));
            });
            Spec(2119, "| l:now");

            // ---- friends and chat ----
            H(2010, r =>
            {
                Body b = new Body();
                List<Account> fs = Friends(r.A);
                b.I(fs.Count);
                foreach (Account f in fs) b.I(f.Id).S(f.S("name")).B(f.Game != null).I(f.I("win_times")).I(f.I("lose_times")).I(Math.Max(1, f.I("grade"))).I(f.I("score"));
                return b;
            });
            H(2011, r =>
            {
                Account t = ById(r.I("role_id"));
                if (t == null || t == r.A || Ids(r.A, "friends").Count >= MaxFriends || Ids(t, "friends").Count >= MaxFriends)
                    return new Body().I(0).S(string.Empty).B(false).I(0).I(0).I(0).I(0).I(0);
                MakeFriends(r.A, t);
                r.After.Add(() => Push(t, 2011, FriendBody(r.A)));
                return FriendBody(t);
            });
            H(2012, r =>
            {
                Account t = ById(r.I("role_id"));
                if (t != null)
                {
                    SetList(r.A, "friends", Ids(r.A, "friends").Where(i => i != t.Id));
                    SetList(t, "friends", Ids(t, "friends").Where(i => i != r.A.Id));
                }
                return new Body().I(r.I("role_id"));
            });
            H(2075, r =>
            {
                int id;
                Account t = int.TryParse(r.S("target_role_id"), out id) ? ById(id) : ByField("name", r.S("target_role_id"));
                if (t == null) t = ByField("name", r.S("target_role_id"));
                if (t != null && t != r.A && !Ids(t, "friend_requests").Contains(r.A.Id))
                {
                    SetList(t, "friend_requests", Ids(t, "friend_requests").Concat(new int[] { r.A.Id }));
                    r.After.Add(() => Push(t, 2087, RoleList(Ids(t, "friend_requests").Select(ById))));
                }
                return new Body().I(t == null ? 0 : 1);
            });
            H(2087, r =>
            {
                // The request goes, whichever the answer (the client always sends isAgree 1): BT_Yes befriends through 2011,
                // which keeps the limit.
                int id = r.I("id");
                SetList(r.A, "friend_requests", Ids(r.A, "friend_requests").Where(i => i != id));
                return RoleList(Ids(r.A, "friend_requests").Select(ById));
            });
            H(2084, r => RoleList(Accounts.Where(a => a != r.A && !Ids(r.A, "friends").Contains(a.Id)).Take(5)));
            H(2166, r =>
            {
                string s = r.S("search_str");
                return RoleList(Accounts.Where(a => a != r.A && s != string.Empty && (a.S("name").Contains(s) || a.S("user_id") == s)).Take(7));
            });
            Spec(2076, "| i:1 i:$friend_id");
            H(2082, r =>
            {
                Account t = ById(r.I("role_id")) ?? ByField("name", r.S("role_name"));
                return new Body().I(t == null ? 0 : t.Id).S(t == null ? string.Empty : t.S("name"));
            });
            H(2015, r => new Body().I(Online.Count()));
            H(2051, r =>
            {
                Account t = ByField("name", r.S("str_rolename"));
                if (t != null && t.Game == null)
                    t.List("talks").Add(new Dictionary<string, string> { { "from_id", r.A.S("user_id") }, { "from", r.A.S("name") }, { "msg", r.S("str_msg") } });
                if (t != null) r.After.Add(() => Push(t, 2051, new Body().I(r.A.Id).S(r.A.S("name")).S(r.S("str_msg"))));
                return new Body().I(r.A.Id).S(r.S("str_rolename")).S(r.S("str_msg"));
            });
            H(2114, r =>
            {
                Account t = ById(r.I("recipient_role_id"));
                Body b = new Body().S(r.S("content")).I(r.A.Id).L(Now).S(r.A.S("name"));
                if (t != null) r.After.Add(() => Push(t, 2114, b));
                return b;
            });
            H(2115, r =>
            {
                // The other player's word: the asker is not on its blacklist, and is its friend or it lets strangers talk (2116
                // type 1, allowed until it says no).
                Account t = ById(r.I("requested_role_id"));
                bool ok = t != null && !t.List("black").Any(x => x["user_id"] == r.A.Id.ToString(CultureInfo.InvariantCulture))
                    && (Ids(t, "friends").Contains(r.A.Id) || t.S("is_allowed_1") != "0");
                return new Body().I(ok ? 1 : 0);
            });
            H(2116, r =>
            {
                r.A.Set("is_allowed_" + r.I("type"), r.I("is_allowed"));
                return new Body().I(0);
            });
            H(2145, r =>
            {
                List<Dictionary<string, string>> l = r.A.List("black");
                l.RemoveAll(x => x["user_id"] == r.S("target_role_id"));
                if (r.I("is_delete") == 0)
                    l.Add(new Dictionary<string, string> { { "user_id", r.S("target_role_id") }, { "user_name", r.S("target_role_name") } });
                Body b = new Body().L(0).I(l.Count);
                foreach (Dictionary<string, string> x in l) b.S(x["user_id"]).S(x["user_name"]);
                return b;
            });
            H(2038, r =>
            {
                // The line goes to everyone online as 2144 (the world talks after their count).
                Account a = r.A;
                long now = Now;
                Action<Body> t = b => b.I(a.Id).S(a.S("name")).S(r.S("content")).S(r.S("replayKey")).I(r.I("type")).S(a.S("icon")).S(r.S("talkBgIcon")).L(now);
                worldTalks.Add(t);
                foreach (Account o in Online.ToList())
                {
                    Body b = new Body().I(1);
                    t(b);
                    r.After.Add(() => Push(o, 2144, b));
                }
                return new Body().I(1);
            });
            Spec(2060, "* | i:1");
            Spec(2118, "| i:1");
            Spec(2206, "chat_section=$change_to_section chat_channel=$change_to_channel | i:1 i:$change_to_section i:$change_to_channel");
            H(2104, r =>
            {
                // A friend's gift, once a friend: the friend gets the gift table's coins, told when online.
                Account t = ById(r.I("target_role_id"));
                if (t != null && !Ids(r.A, "give_money").Contains(t.Id))
                {
                    SetList(r.A, "give_money", Ids(r.A, "give_money").Concat(new int[] { t.Id }));
                    Grant(r, 10000, ToInt(Table("gift").First(x => x["item_id"] == "10000")["counts"]), t);
                }
                return new Body().S(r.A.S("give_money"));
            });

            // ---- red packets: bought for 60 RMB diamonds (pushed back as 5000), used when shared to world chat ----
            H(2117, r =>
            {
                List<Dictionary<string, string>> l = r.A.List("redpackets");
                if (r.A.I("rmb_diamond") < 60) return Packets(new Body().I(0), l);
                Add(r.A, "rmb_diamond", -60);
                l.Add(new Dictionary<string, string> { { "id", (++packetCount).ToString(CultureInfo.InvariantCulture) }, { "logic_id", "1" } });
                r.After.Add(() => Push(r.A, 5000, new Body().S("SyncRMBDiamond").I(r.A.I("rmb_diamond")).I(-60).S("redpacket")));
                return Packets(new Body().I(1), l);
            });
            H(2052, r =>
            {
                List<Dictionary<string, string>> l = r.A.List("redpackets");
                Dictionary<string, string> used = l.FirstOrDefault(x => x["id"] == r.S("use_packet_id"));
                if (used != null)
                {
                    l.Remove(used);
                    sharedPackets.Add(new SharedPacket { Id = ToInt(used["id"]), LogicId = ToInt(used["logic_id"]), From = r.A.S("name") });
                }
                return Packets(new Body().I(used == null ? 0 : 1), l);
            });
            // A shared packet: the first grabs of it share its diamonds evenly, the first grabber also the rest.
            H(2053, r =>
            {
                SharedPacket p = sharedPackets.FirstOrDefault(x => x.Id == r.I("packet_id"));
                if (p == null) return new Body().I(0).I(0).I(0).S(string.Empty).I(0);
                // Its kind's row of the redpacket table: how many grab it (num) and the diamonds shared (total_price).
                Dictionary<string, string> kind = Row("redpacket", p.LogicId.ToString(CultureInfo.InvariantCulture));
                int num = ToInt(kind["num"]), total = ToInt(kind["total_price"]);
                bool got = p.Users.Any(u => u.Key == r.A);
                if (!got && p.Users.Count < num)
                {
                    int money = total / num + (p.Users.Count == 0 ? total % num : 0);
                    p.Users.Add(new KeyValuePair<Account, int>(r.A, money));
                    Add(r.A, "diamond", money);
                }
                Body b = new Body().I(got || p.Users.Last().Key == r.A ? 1 : 0).I(p.Id).I(p.LogicId).S(p.From).I(p.Users.Count);
                foreach (KeyValuePair<Account, int> u in p.Users) b.I(u.Key.Id).S(u.Key.S("name")).I(u.Value);
                return b;
            });

            // ---- daily missions: parallel comma lists (ids, progress, states, award types, targets); state 1 ready, 99 claimed ----
            H(2041, r => Missions(r.A, new Body().I(1)));
            H(2080, r => Missions(r.A, new Body().I(1)));
            H(2042, r =>
            {
                Account a = r.A;
                List<string>[] m = MissionLists(a);
                int i = m[0].IndexOf(r.I("mission_id").ToString(CultureInfo.InvariantCulture));
                if (i >= 0 && r.I("counts") > 0 && m[2][i] == "0")
                {
                    m[1][i] = (ToInt(m[1][i]) + r.I("counts")).ToString(CultureInfo.InvariantCulture);
                    if (ToInt(m[1][i]) >= ToInt(m[4][i])) m[2][i] = "1";
                }
                else if (i >= 0 && r.I("counts") == 0 && m[2][i] == "1")
                {
                    m[2][i] = "99";
                    Add(a, "mission_award_count", 1);
                    // The award of the mission's row by its award type: diamonds, bananas, an R or an SR unit.
                    int type = ToInt(m[3][i]);
                    string[] counts = { "award_diamond_count", "award_seed_count", "award_r_count", "award_sr_count" };
                    int item = type == 0 ? 30000 : type == 1 ? 70000 : ToInt(Table("item").First(x => x["itemtype"] == "2" && ToInt(x["itemColor"]) == type - 1)["id"]);
                    Grant(r, item, ToInt(Row("mission", m[0][i])[counts[type]]));
                }
                for (int k = 0; k < m.Length; k++) a.Set(MissionKeys[k], string.Join(",", m[k]));
                return Missions(a, new Body().I(i >= 0 ? 1 : 0));
            });
            // ---- the ladder's league (2168, also pushed at login): unlocked from floor 1; the floor's standings by league score ----
            H(2168, r => League(r.A, new Body().I(1)));
            // ---- achievements: "id:progress:rewarded" a ';' item; a request adds the counts sent ----
            H(2043, r =>
            {
                string[] ids = r.S("idStr").Split(',', StringSplitOptions.RemoveEmptyEntries);
                string[] counts = r.S("countStr").Split(',', StringSplitOptions.RemoveEmptyEntries);
                List<string> l = r.A.S("achievements").Split(';', StringSplitOptions.RemoveEmptyEntries).ToList();
                for (int i = 0; i < ids.Length && i < counts.Length; i++)
                {
                    int k = l.FindIndex(x => x.Split(':')[0] == ids[i]);
                    string[] f = k >= 0 ? l[k].Split(':') : new string[] { ids[i], "0", "0" };
                    f[1] = (ToInt(f[1]) + ToInt(counts[i])).ToString(CultureInfo.InvariantCulture);
                    if (k >= 0) l[k] = string.Join(":", f); else l.Add(string.Join(":", f));
                }
                r.A.Set("achievements", string.Join(";", l));
                return Achievements(r.A, new Body().I(1));
            });
            H(2139, r =>
            {
                List<string> flags = r.A.S("mission_award").Split(',').ToList();
                int j = r.I("_id");
                if (j >= 0 && j < flags.Count && flags[j] == "0" && r.A.I("mission_award_count") >= 2 * (j + 1)) flags[j] = "1";
                r.A.Set("mission_award", string.Join(",", flags));
                return new Body().I(r.A.I("mission_award_count")).S(r.A.S("mission_award"));
            });

            // ---- mail ----
            H(2018, r =>
            {
                List<Dictionary<string, string>> l = r.A.List("mail");
                Body b = new Body().I(l.Count);
                foreach (Dictionary<string, string> m in l)
                    b.I(int.Parse(m["mail_id"])).S(m["title"]).S(m["msg"]).L(long.Parse(m["time"])).I(int.Parse(m["saw"])).S(m["rewards"]).S(m["from"]);
                return b;
            });
            H(2019, r =>
            {
                r.A.List("mail").RemoveAll(m => m["mail_id"] == r.S("mail_id"));
                return new Body().I(r.I("mail_id"));
            });
            H(2020, r => MailSet(r, "rewards", string.Empty));
            H(2021, r => MailSet(r, "saw", "1"));

            // ---- sign-in, records, stages ----
            H(2022, r =>
            {
                if (r.A.S("signed_on") == DateTime.Now.ToString("yyyyMMdd")) return new Body().I(0).I(r.A.I("signin_days"));
                r.A.Set("signed_on", DateTime.Now.ToString("yyyyMMdd"));
                Add(r.A, "signin_days", 1);
                Add(r.A, "signin_total", 1);
                return new Body().I(1).I(r.A.I("signin_days"));
            });
            H(2023, r => new Body().I(1).I(r.A.I("signin_days")).I(r.A.I("signin_days")).I(r.A.I("signin_total"))
                .I(r.A.S("signed_on") == DateTime.Now.ToString("yyyyMMdd") ? 1 : 0).S(r.A.S("supper_signin")));
            H(2026, r =>
            {
                Dictionary<string, string> rec = new Dictionary<string, string>(r.P);
                rec["battle_key"] = r.S("battle_key");
                rec["battle_time"] = Now.ToString(CultureInfo.InvariantCulture);
                records.RemoveAll(x => x["battle_key"] == rec["battle_key"]);
                records.Add(rec);
                return new Body().I(1);
            });
            H(2027, r =>
            {
                Body b = new Body().I(r.I("record_type")).I(records.Count);
                foreach (Dictionary<string, string> x in records)
                {
                    Func<string, string> s = k => x.ContainsKey(k) ? x[k] : string.Empty;
                    Func<string, int> n = k => { int v; return int.TryParse(s(k), out v) ? v : 0; };
                    b.I(n("battle_type")).S(s("battle_name")).S(s("battle_key")).S(s("left_name")).S(s("right_name")).I(n("left_score")).I(n("right_score"))
                        .S(s("left_icon")).S(s("right_icon")).I(n("left_win")).S(s("left_animals")).S(s("right_animals")).L(long.Parse(s("battle_time")))
                        .I(0).I(n("left_head_id")).I(n("right_head_id")).I(n("left_total_rank")).I(n("right_total_rank")).I(n("left_formation_power"))
                        .I(n("right_formation_power")).I(n("left_userid")).I(n("right_userid"));
                }
                return b;
            });
            H(2028, r =>
            {
                Dictionary<string, string> x = records.FirstOrDefault(y => y["battle_key"] == r.S("battle_key"));
                if (x == null || !x.ContainsKey("str_replay")) throw new Refused("no replay " + r.S("battle_key"));
                return new Body().S(x["str_replay"]);
            });
            Spec(2040, "record_url=$URLPath | i:1");
            H(2034, r => Stages(r.A));
            H(2035, r =>
            {
                List<Dictionary<string, string>> l = r.A.List("stages");
                Dictionary<string, string> x = l.FirstOrDefault(y => y["stage_id"] == r.S("stage_id"));
                if (x == null) l.Add(x = new Dictionary<string, string> { { "stage_id", r.I("stage_id").ToString(CultureInfo.InvariantCulture) }, { "score", "0" } });
                if (r.I("score") > int.Parse(x["score"])) x["score"] = r.I("score").ToString(CultureInfo.InvariantCulture);
                Add(r.A, "exp", r.I("exp"));
                Add(r.A, "money", r.I("money"));
                return new Body().I(r.A.I("exp")).I(r.A.I("money"));
            });
            Spec(2108, "stage_iq+=$isWin | i:@stage_iq");

            // ---- ranks ----
            H(2036, r => Ranks(new Body()));
            H(2008, r => Ranks(new Body()));
            H(2061, r => Ranks(new Body().I(r.I("rank_type"))));
            H(2083, r =>
            {
                List<Account> l = Accounts.OrderByDescending(a => a.I("score")).Take(50).ToList();
                Body b = new Body().I(l.Count);
                foreach (Account a in l) b.I(a.Id).S(a.S("name")).I(a.I("score")).I(a.I("win_times")).S(a.S("icon")).S(a.S("province")).I(a.I("sex"));
                return b;
            });

            H(2540, Challenge);

            // ---- GM commands and pushes ----
            H(2000, Gm);

            // ---- shop, awards, events and the rest: stored, then answered from the account ----
            Spec(2029, "unlock_maps,=$id unlock_map_count+=1 | s:@unlock_map_count");
            Spec(2085, "invite_from=$str_id | i:@invate_count");
            Spec(2086, "deleted_missions,=$id | i:$id");
            Spec(2089, "* |");
            H(2094, r =>
            {
                // id 0 only asks for the finished steps; the client splits them on ';'.
                if (r.I("id") > 0) r.A.Set("newbee", r.A.S("newbee") == string.Empty ? r.S("id") : r.A.S("newbee") + "," + r.S("id"));
                return new Body().S(r.A.S("newbee").Replace(',', ';'));
            });
            Spec(2073, "newbee,=$id | i:1");
            Spec(2099, "gift_id=$id gift_time=now | i:@gift_id l:@gift_time");
            Spec(2107, "| i:@gift_id s:@gift_ids");
            Spec(2102, "shared+=1 | i:@shared");
            Spec(2105, "other_mode_rest+=$add_count other_mode_time=now | i:@other_mode_rest l:@other_mode_time");
            Spec(2122, "elf_next+=1 | i:@elf_next");
            Spec(2124, "* | i:1");
            Spec(2125, "* |");
            Spec(2126, "* |");
            Spec(2129, "unit_chest_id_str,=$index | s:@unit_chest_timedata_str s:@unit_chest_id_str s:@unit_chest_watch_video_str");
            Spec(2131, "* | i:$is_actor s:$key_id i:$type_id");
            Spec(2135, "* | i:@sum_chest_r i:@sum_chest_sr i:@sum_chest_ssr s:@sum_chest_str s:@sum_chest_times_str");
            Spec(2136, "total_purchase_str,=$id | i:@today_purchase_RMB i:0 i:@total_month_purchase_RMB i:@total_purchase_RMB s:@total_purchase_str l:0");
            Spec(2137, "grow_fund,=$id | s:@grow_fund");
            Spec(2140, "vip_award,=$index | s:@vip_award i:$index");
            Spec(2141, "* |");
            Spec(2142, "|");
            H(2143, r =>
            {
                // The mission gives way to the first of the table's that the account does not hold, new (its award type stays);
                // the missions follow as 2041, with today's refreshes counted.
                List<string>[] m = MissionLists(r.A);
                int i = m[0].IndexOf(r.S("id"));
                Dictionary<string, string> row = Table("mission").FirstOrDefault(x => !m[0].Contains(x["id"]));
                if (i < 0 || row == null) throw new Refused("no mission to refresh " + r.S("id"));
                m[0][i] = row["id"];
                m[1][i] = m[2][i] = "0";
                m[4][i] = row["analysis_str"].Split(';')[1];
                for (int k = 0; k < m.Length; k++) r.A.Set(MissionKeys[k], string.Join(",", m[k]));
                Add(r.A, TodaysRefreshes(), 1);
                r.After.Add(() => Push(r.A, 2041, Missions(r.A, new Body().I(1))));
                return new Body();
            });
            H(2144, r =>
            {
                List<Action<Body>> l = worldTalks.Skip(Math.Max(0, r.I("current_talk_counts"))).ToList();
                Body b = new Body().I(l.Count);
                foreach (Action<Body> t in l) t(b);
                return b;
            });
            Spec(2146, "* | i:0 i:@luck s:");
            Spec(2147, "| i:1");
            Spec(2148, "festival_buy,=$id | s:@festival_buy i:$counts");
            Spec(2149, "| i:0 i:0 s:@festival_buy l:now");
            Spec(2151, "| i:@luck_refresh i:0");
            Spec(2152, "medal_times+=$times |");
            Spec(2153, "video_times,=now | s:@video_times");
            Spec(2154, "* |");
            Spec(2158, "bella_times+=1 | i:@bella_times");
            Spec(5001, "| b:0 b:0");
            H(2203, r =>
            {
                if (r.S("value") != string.Empty) languageCache[r.S("key")] = r.S("value");
                string v;
                return new Body().S(r.S("key")).S(languageCache.TryGetValue(r.S("key"), out v) ? v : string.Empty);
            });
            // ---- the spring event: eggs bought with spring coins, coins from CD keys ----
            H(2161, r =>
            {
                // An egg opens once, for SpringEventOpenCost coins; it holds an award pool entry drawn from the
                // account and the egg, and its award goes to the account.
                int index = r.I("index");
                List<string> open = r.A.S("sprint_open").Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
                bool ok = index >= 0 && index < 16 && !open.Any(o => o.StartsWith(index + ":")) && r.A.I("sprint_money") >= SpringOpenCost;
                int pool = (index * 7 + r.A.Id) % 16;
                if (ok)
                {
                    open.Add(index + ":" + pool);
                    r.A.Set("sprint_open", string.Join(",", open));
                    Add(r.A, "sprint_money", -SpringOpenCost);
                    Add(r.A, "sprint_count", 1);
                    string[] award = SpringAwardPool[pool].Split(',');
                    Add(r.A, award[0] == "10000" ? "money" : "diamond", ToInt(award[1]));
                    r.After.Add(() => Push(r.A, 2035, new Body().I(r.A.I("exp")).I(r.A.I("money"))));
                }
                return new Body().I(ok ? 1 : 0).I(index).I(pool).I(r.A.I("sprint_money")).I(r.A.I("sprint_count"));
            });
            H(2162, r =>
            {
                int index = r.I("index");
                bool ok = index >= 0 && index < 3 && r.A.I("sprint_count") >= SpringAwardRequest[index]
                    && !r.A.S("sprint_award").Split(',').Contains(index.ToString(CultureInfo.InvariantCulture));
                if (!ok) return new Body().I(0).I(index);
                r.A.Set("sprint_award", r.A.S("sprint_award") == string.Empty ? index.ToString(CultureInfo.InvariantCulture) : r.A.S("sprint_award") + "," + index);
                // The chest's award goes to the account; the client hears of each item and of its coins.
                foreach (string[] award in SpringOpenTimesAward[index].Split(';').Select(x => x.Split(',')))
                {
                    Add(r.A, award[0] == "10000" ? "money" : "diamond", ToInt(award[1]));
                    r.After.Add(() => Push(r.A, 2031, new Body().I(ToInt(award[0])).I(ToInt(award[1]))));
                }
                r.After.Add(() => Push(r.A, 2035, new Body().I(r.A.I("exp")).I(r.A.I("money"))));
                return new Body().I(1).I(index);
            });
            H(2165, r =>
            {
                // One chameleon an account, of the two the event offers.
                bool ok = (r.I("id") == 10097 || r.I("id") == 10098) && r.A.S("chameleon") == string.Empty;
                if (ok) r.A.Set("chameleon", r.S("id"));
                return new Body().I(ok ? 1 : 0).I(r.I("id"));
            });
            H(2059, r =>
            {
                // A known key gives its coins once an account: 1 given, 0 unknown, -1 used already.
                string key = r.S("key").Trim().ToUpperInvariant();
                int result = !CdKeys.ContainsKey(key) ? 0 : r.A.S("cdkeys_used").Split(',').Contains(key) ? -1 : 1;
                if (result == 1)
                {
                    r.A.Set("cdkeys_used", r.A.S("cdkeys_used") + "," + key);
                    Add(r.A, "sprint_money", CdKeys[key]);
                    // A good key also starts (or lengthens) the account's half-hour double bonus.
                    r.A.Set("double_bonus_end", Math.Max(Now, ToLong(r.A.S("double_bonus_end"))) + TimeSpan.FromMinutes(30).Ticks);
                }
                return new Body().I(result).I(result == 1 ? CdKeys[key] : 0).I(r.A.I("sprint_money")).L(ToLong(r.A.S("double_bonus_end")));
            });
            H(2164, r =>
            {
                // A rewarded video gives an egg's worth of spring coins, twice a day.
                string today = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                if (r.A.S("sprint_video_day") != today)
                {
                    r.A.Set("sprint_video_day", today);
                    r.A.Set("sprint_video_times", 0);
                }
                bool ok = r.A.I("sprint_video_times") < 2;
                if (ok)
                {
                    Add(r.A, "sprint_money", SpringOpenCost);
                    Add(r.A, "sprint_video_times", 1);
                }
                return new Body().I(ok ? 1 : 0).I(r.A.I("sprint_money")).I(r.A.I("sprint_video_times"));
            });
            H(3002, r =>
            {
                r.After.Add(() => RobotMatch(r.A, r.I("battle_type")));
                return new Body().I(1);
            });
            Spec(3003, "| i:$pak_index");
            Spec(3005, "| i:1");
            Spec(3001, "| i:1");
            Spec(4000, "| s:local");
            Spec(4005, "* | s:$request_buy_key");
            Spec(4006, "* | s:$request_buy_key");
            H(4007, r =>
            {
                // A store receipt ends the purchase once: a SyncRMBDiamond push with no change is the client's "charge done".
                if (r.S("purchaseData") == string.Empty || r.A.S("receipts").Split('\n').Contains(r.S("purchaseData"))) return new Body().I(0);
                r.A.Set("receipts", r.A.S("receipts") + "\n" + r.S("purchaseData"));
                r.After.Add(() => Push(r.A, 5000, new Body().S("SyncRMBDiamond").I(r.A.I("rmb_diamond")).I(0).S(r.A.S("4006.request_buy_key"))));
                return new Body().I(1);
            });
            ShopHandlers();
            H(2048, r =>
            {
                // Combining an animal's pieces: as many as a unit of its quality costs at level 1 (unitlevel's unit_costN: level,count).
                Dictionary<string, string> animal = Row("animals", r.S("item_id"));
                if (animal == null) throw new Refused("no animal " + r.S("item_id"));
                Pay(r, "piece_" + r.S("item_id"), ToInt(Row("unitlevel", "1")["unit_cost" + animal["quality"]].Split(',')[1]), "combine");
                Add(r.A, "animal_" + r.S("item_id"), 1);
                return new Body().I(1);
            });
            foreach (int id in new int[] { 2037, 2039, 2046, 2047, 2054, 2056, 2063, 2064, 2067, 2068,
                2070, 2071, 2079, 2096, 2106, 2112, 2159, 2163, 2200, 2201, 2202, 2204, 2205,
                4001, 4002, 4003, 4004 })
                Spec(id, "* | i:1");
        }

        void H(int id, Func<Req, Body> h)
        {
            handlers[id] = h;
        }

        /// <summary>A handler from a "STORE | REPLY" spec (see the header).</summary>
        void Spec(int id, string spec)
        {
            string[] halves = spec.Split('|');
            string[] store = halves[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string[] reply = halves.Length > 1 ? halves[1].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
            H(id, r =>
            {
                foreach (string t in store)
                {
                    if (t == "*")
                    {
                        foreach (KeyValuePair<string, string> kv in r.P) r.A.Set(r.Id + "." + kv.Key, kv.Value);
                        continue;
                    }
                    int eq = t.IndexOf('=');
                    char op = t[eq - 1];
                    string key = op == '+' || op == ',' ? t.Substring(0, eq - 1) : t.Substring(0, eq);
                    string v = Value(r, t.Substring(eq + 1));
                    if (op == '+') Add(r.A, key, ToInt(v));
                    else if (op == ',') r.A.Set(key, r.A.S(key) == string.Empty ? v : r.A.S(key) + "," + v);
                    else r.A.Set(key, v);
                }
                Body b = new Body();
                foreach (string t in reply)
                {
                    string v = Value(r, t.Substring(2));
                    switch (t[0])
                    {
                        case 'i': b.I(ToInt(v)); break;
                        case 'l': b.L(ToLong(v)); break;
                        case 'h': b.H((short)ToInt(v)); break;
                        case 'b': b.B(ToInt(v) != 0); break;
                        case 'f': b.F((float)ToDouble(v)); break;
                        case 'd': b.D(ToDouble(v)); break;
                        default: b.S(v); break;
                    }
                }
                return b;
            });
        }

        static string Value(Req r, string src)
        {
            if (src.StartsWith("$")) return r.S(src.Substring(1));
            if (src.StartsWith("@")) return r.A.S(src.Substring(1));
            if (src == "now") return Now.ToString(CultureInfo.InvariantCulture);
            return src;
        }

        static int ToInt(string v)
        {
            int n;
            return int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : 0;
        }

        static long ToLong(string v)
        {
            long n;
            return long.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : 0;
        }

        static double ToDouble(string v)
        {
            double n;
            return double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out n) ? n : 0;
        }

        static void Add(Account a, string key, int n)
        {
            a.Set(key, a.I(key) + n);
        }

        static List<int> Ids(Account a, string key)
        {
            return a.S(key).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(ToInt).ToList();
        }

        static void SetList(Account a, string key, IEnumerable<int> ids)
        {
            a.Set(key, string.Join(",", ids.Distinct()));
        }

        List<Account> Friends(Account a)
        {
            return Ids(a, "friends").Select(ById).Where(x => x != null).ToList();
        }

        static void MakeFriends(Account a, Account b)
        {
            SetList(a, "friends", Ids(a, "friends").Concat(new int[] { b.Id }));
            SetList(b, "friends", Ids(b, "friends").Concat(new int[] { a.Id }));
        }

        /// <summary>One role as Action2011 reads it.</summary>
        static Body FriendBody(Account f)
        {
            return new Body().I(f.Id).S(f.S("name")).B(f.Game != null).I(f.I("win_times")).I(f.I("lose_times")).I(0).I(Math.Max(1, f.I("grade"))).I(f.I("score"));
        }

        /// <summary>A count and id, sex, icon, name records (Action2084, 2087, 2166).</summary>
        static Body RoleList(IEnumerable<Account> roles)
        {
            List<Account> l = roles.Where(x => x != null).ToList();
            Body b = new Body().I(l.Count);
            foreach (Account a in l) b.I(a.Id).I(a.I("sex")).S(a.S("icon")).S(a.S("name"));
            return b;
        }

        static readonly string[] MissionKeys = { "mission_ids", "mission_progress", "mission_states", "mission_types", "mission_targets" };

        static List<string>[] MissionLists(Account a)
        {
            return MissionKeys.Select(k => a.S(k).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList()).ToArray();
        }

        static Body Missions(Account a, Body b)
        {
            for (int k = 0; k < 4; k++) b.S(a.S(MissionKeys[k]));
            return b.I(a.I("mission_award_count")).S(a.S("mission_award") == string.Empty ? "0,0,0" : a.S("mission_award"))
                .I(a.I(TodaysRefreshes()));
        }

        /// <summary>The account's field counting today's mission refreshes.</summary>
        static string TodaysRefreshes()
        {
            return "mission_refreshes_" + DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>The stages held (each open) as Action2034 reads them.</summary>
        static Body Stages(Account a)
        {
            List<Dictionary<string, string>> l = a.List("stages");
            Body b = new Body().I(l.Count);
            foreach (Dictionary<string, string> x in l) b.I(int.Parse(x["stage_id"])).I(int.Parse(x["score"])).I(1);
            return b;
        }

        static Body Achievements(Account a, Body b)
        {
            string[] l = a.S("achievements").Split(';', StringSplitOptions.RemoveEmptyEntries);
            b.I(l.Length);
            foreach (string x in l) b.I(ToInt(x.Split(':')[0])).I(ToInt(x.Split(':')[1])).I(ToInt(x.Split(':')[2]));
            return b;
        }

        Body League(Account a, Body b)
        {
            int floor = a.I("league_floor");
            List<Account> l = floor > 0 ? Accounts.Where(x => x.I("league_floor") == floor).OrderByDescending(x => x.I("league_score")).ToList() : new List<Account>();
            b.I(floor > 0 ? 1 : 0).I(floor).I(a.I("league_score")).I(a.I("league_season")).I(a.I("league_state")).I(a.I("league_last_floor"))
                .I(a.I("league_last_pos")).I(a.I("league_best_floor")).I(a.I("league_best_pos")).S(a.S("league_award"))
                .L(a.S("league_refresh") == string.Empty ? Now : ToLong(a.S("league_refresh"))).I(l.Count);
            foreach (Account x in l) b.I(x.Id).S(x.S("name")).I(x.I("league_score")).L(x.Game != null ? 0 : Now).L(0);
            return b;
        }

        class SharedPacket
        {
            public int Id;
            public int LogicId;
            public string From;
            public readonly List<KeyValuePair<Account, int>> Users = new List<KeyValuePair<Account, int>>();
        }

        static Body Packets(Body b, List<Dictionary<string, string>> l)
        {
            b.I(l.Count);
            foreach (Dictionary<string, string> x in l) b.I(ToInt(x["id"])).I(ToInt(x["logic_id"]));
            return b;
        }

        Body Ranks(Body b)
        {
            List<Account> l = Accounts.OrderByDescending(a => a.I("score")).Take(50).ToList();
            b.I(l.Count);
            foreach (Account a in l) b.I(a.Id).S(a.S("name")).I(a.I("score"));
            return b;
        }

        static Body MailSet(Req r, string field, string value)
        {
            Dictionary<string, string> m = r.A.List("mail").FirstOrDefault(x => x["mail_id"] == r.S("mail_id"));
            if (m != null) m[field] = value;
            return new Body().I(r.I("mail_id"));
        }

        /// <summary>GM commands (action 2000): "kick", "notice TEXT", "reward ITEM NUM", "money N", "mail TITLE",
        /// "winlose", "talks IDS", "robot [TYPE]" (a match against the AI), "all CMD" (every online player);
        /// the pushes they trigger follow the reply.</summary>
        Body Gm(Req r)
        {
            string cmd = r.S("str_gm_command").Trim();
            string[] f = cmd.Split(';');
            if (f.Length == 3) return GmOf(r, ById(ToInt(f[0])) ?? r.A, f[1].Trim(), ToInt(f[2]));
            List<Account> to = new List<Account> { r.A };
            if (cmd.StartsWith("all "))
            {
                to = Online.ToList();
                cmd = cmd.Substring(4).Trim();
            }
            int sp = cmd.IndexOf(' ');
            string verb = sp < 0 ? cmd : cmd.Substring(0, sp);
            string arg = sp < 0 ? string.Empty : cmd.Substring(sp + 1).Trim();
            string[] args = arg.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (Account a in to)
            {
                Account t = a;
                switch (verb)
                {
                    case "kick":
                        r.After.Add(() => Push(t, 2016, new Body()));
                        break;
                    case "notice":
                        r.After.Add(() => Push(t, 2024, new Body().S(arg).I(1)));
                        break;
                    case "reward":
                        // An item of the item table, credited as the shop's grants are; premium diamonds are bought, never granted.
                        string item = args.Length > 0 ? args[0] : string.Empty;
                        if (Row("item", item) == null || item == "30000") throw new Refused("no item " + item + " to give");
                        Grant(r, ToInt(item), args.Length > 1 ? ToInt(args[1]) : 1, t);
                        break;
                    case "money":
                        t.Set("money", ToInt(arg));
                        r.After.Add(() => Push(t, 2035, new Body().I(t.I("exp")).I(t.I("money"))));
                        break;
                    case "mail":
                        t.List("mail").Add(new Dictionary<string, string> { { "mail_id", (++mailCount).ToString(CultureInfo.InvariantCulture) }, { "title", arg },
                            { "msg", arg }, { "time", Now.ToString(CultureInfo.InvariantCulture) }, { "saw", "0" }, { "rewards", string.Empty }, { "from", "GM" } });
                        break;
                    case "winlose":
                        r.After.Add(() => Push(t, 2032, new Body().I(t.I("win_times")).I(t.I("lose_times"))));
                        break;
                    case "robot":
                        r.After.Add(() => RobotMatch(t, args.Length > 0 ? ToInt(args[0]) : 1));
                        break;
                    case "talks":
                        r.After.Add(() => Push(t, 2033, new Body().S(arg)));
                        break;
                    default:
                        r.After.Add(() => Push(t, 2024, new Body().S(cmd).I(0)));
                        break;
                }
            }
            return new Body().S("gm: " + cmd);
        }

        /// <summary>The GM box's commands "PLAYER_ID;VERB;N" (none grants what is bought with money: candyadd, diamondadd and
        /// purchase are refused as unknown): addallequip (every unit of the animals and boards tables given), scoreadd_normal N (score); the reply
        /// tells the new value.</summary>
        Body GmOf(Req r, Account t, string verb, int n)
        {
            string done;
            switch (verb)
            {
                case "addallequip":
                    // Every unit of the animals and boards tables, told as a chest's units are (Action2130: animals, boards, pieces, money).
                    Body units = new Body();
                    foreach (string table in new string[] { "animals", "boards" })
                    {
                        units.I(Table(table).Count);
                        foreach (Dictionary<string, string> unit in Table(table))
                        {
                            Add(t, table.TrimEnd('s') + "_" + unit["id"], 1);
                            units.I(ToInt(unit["id"])).I(1);
                        }
                    }
                    units.I(0).I(0);
                    r.After.Add(() => Push(t, 2130, units));
                    done = "all units given";
                    break;
                case "scoreadd_normal":
                    Add(t, "score", n);
                    done = "score " + t.I("score");
                    break;
                default:
                    throw new Refused("unknown GM command " + verb);
            }
            return new Body().S(string.Format("gm {0}: {1} {2}: {3}", t.Id, verb, n, done));
        }
    }
}
