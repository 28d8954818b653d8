// Stand-in for the game's server: the accounts, the dispatch of requests to Handlers.cs, logins, matches and battles.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace GameServer
{
    /// <summary>A refused request: answered with a non-zero status and this message.</summary>
    public class Refused : Exception
    {
        public Refused(string message) : base(message)
        {
        }
    }

    /// <summary>Two players in one battle, and the msg ids of their battle-start requests still unanswered.</summary>
    public class Battle
    {
        public string Key;
        public int Type;
        public Account First;
        public Account Second;
        public readonly Dictionary<Account, int> Accepting = new Dictionary<Account, int>();

        public Account Enemy(Account a)
        {
            return a == First ? Second : First;
        }
    }

    public partial class Server
    {
        public readonly List<Account> Accounts = new List<Account>();
        readonly Dictionary<string, string> defaults = new Dictionary<string, string>();
        readonly Dictionary<string, Battle> battles = new Dictionary<string, Battle>();
        readonly List<KeyValuePair<Account, int>> waiting = new List<KeyValuePair<Account, int>>();
        int battleCount;
        string saved;
        /// <summary>Where the accounts are saved on each change (the seed file's format, a "+" line a list item).</summary>
        public string DataFile;
        /// <summary>Where the log goes (standard output unless the host sets another).</summary>
        public static TextWriter Output = Console.Out;

        public static void Log(string line)
        {
            lock (Output)
            {
                Output.WriteLine("[server] " + line);
                Output.Flush();
            }
        }

        public static long Now { get { return DateTime.Now.Ticks; } }

        /// <summary>Reads the accounts file: tab-separated key=value fields a line; the "*" line is a new account's fields,
        /// a "+" line (tab, list name, fields) an item of the previous account's list.</summary>
        public void Load(string file)
        {
            if (!File.Exists(file))
            {
                Log("no accounts file " + file);
                return;
            }
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.TrimEnd('\r');
                if (line.Length == 0 || line[0] == '#') continue;
                string[] parts = line.Split('\t');
                Dictionary<string, string> target = defaults;
                if (parts[0] == "+" && Accounts.Count > 0 && parts.Length > 1)
                {
                    target = new Dictionary<string, string>();
                    Accounts[Accounts.Count - 1].List(parts[1]).Add(target);
                }
                else if (parts[0] != "*")
                {
                    Account a = new Account();
                    Accounts.Add(a);
                    target = a.V;
                }
                foreach (string p in parts)
                {
                    int eq = p.IndexOf('=');
                    if (eq > 0) target[p.Substring(0, eq)] = Unescape(p.Substring(eq + 1));
                }
                string mail;
                if (parts[0] == "+" && target.TryGetValue("mail_id", out mail)) mailCount = Math.Max(mailCount, ToInt(mail));
                // Packet ids go on from the highest an account keeps, so a restart gives none of them again.
                if (parts[0] == "+" && parts[1] == "redpackets") packetCount = Math.Max(packetCount, ToInt(target["id"]));
            }
            saved = Text();
        }

        /// <summary>Writes the accounts to DataFile when they changed since the last save.</summary>
        public void Save()
        {
            string text = Text();
            if (DataFile == null || text == saved) return;
            Directory.CreateDirectory(Path.GetDirectoryName(DataFile));
            File.WriteAllText(DataFile + ".new", text);
            File.Move(DataFile + ".new", DataFile, true);
            saved = text;
        }

        string Text()
        {
            StringWriter w = new StringWriter();
            w.WriteLine("# Accounts of the game server stand-in, saved on each change (format: see the seed file accounts.txt).");
            w.WriteLine("*" + Fields(defaults));
            foreach (Account a in Accounts)
            {
                w.WriteLine(Fields(a.V).Substring(1));
                foreach (KeyValuePair<string, List<Dictionary<string, string>>> l in a.Lists)
                    foreach (Dictionary<string, string> item in l.Value) w.WriteLine("+\t" + l.Key + Fields(item));
            }
            return w.ToString();
        }

        static string Fields(Dictionary<string, string> d)
        {
            return string.Concat(d.Select(kv => "\t" + kv.Key + "=" + kv.Value.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r")));
        }

        static string Unescape(string v)
        {
            if (v.IndexOf('\\') < 0) return v;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < v.Length; i++)
            {
                char c = v[i];
                if (c == '\\' && i + 1 < v.Length)
                {
                    c = v[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        public Account ById(int id)
        {
            return Accounts.FirstOrDefault(a => a.Id == id);
        }

        public Account ByField(string key, string value)
        {
            if (string.IsNullOrEmpty(value)) return null;
            return Accounts.FirstOrDefault(a => a.S(key) == value);
        }

        /// <summary>A new account with the default fields, the next user id, and the given fields.</summary>
        public Account Create(params string[] fields)
        {
            Account a = new Account();
            foreach (KeyValuePair<string, string> kv in defaults) a.V[kv.Key] = kv.Value;
            int id = Accounts.Count == 0 ? 10001 : Accounts.Max(x => x.Id) + 1;
            a.Set("user_id", id);
            if (a.S("name") == "Guest") a.Set("name", "Guest" + id);
            for (int i = 0; i + 1 < fields.Length; i += 2) a.Set(fields[i], fields[i + 1]);
            Accounts.Add(a);
            Log("new account " + id);
            return a;
        }

        /// <summary>Binds the game connection to an account; another connection logged in as it is kicked to login (push 2016).</summary>
        public void Bind(Conn c, Account a)
        {
            if (a.Game != null && a.Game != c)
            {
                a.Game.Send(0, null, 2016, 0, new Body());
                a.Game.Account = null;
            }
            a.Game = c;
            c.Account = a;
        }

        public IEnumerable<Account> Online { get { return Accounts.Where(a => a.Game != null); } }

        /// <summary>A push to an account's game connection, or, for a battle message, its battle connection when open.</summary>
        public void Push(Account a, int actionId, Body b, bool battle = false)
        {
            Conn c = a == null ? null : a.PushConn(battle);
            if (c != null) c.Send(0, null, actionId, 0, b);
        }

        public void Handle(Req r)
        {
            Log(string.Format("<- {0} #{1} conn {2}{3} {4}", r.Id, r.MsgId, r.C.N, r.A == null ? string.Empty : " (" + r.A.Id + ")", r));
            Func<Req, Body> h;
            if (!handlers.TryGetValue(r.Id, out h))
            {
                r.C.Send(1, "no handler for action " + r.Id, r.Id, r.MsgId, null);
                return;
            }
            Body b;
            try
            {
                if (r.A == null && r.Id >= 1000 && r.Id <= 1999) BindBattle(r);
                if (r.A == null && !open.Contains(r.Id)) throw new Refused("not logged in");
                b = h(r);
            }
            catch (Exception e)
            {
                r.C.Send(1, e is Refused ? e.Message : "server error: " + e.Message, r.Id, r.MsgId, null);
                return;
            }
            if (b != null) r.C.Send(0, null, r.Id, r.MsgId, b);
            foreach (Action after in r.After) after();
            Save();
        }

        /// <summary>A battle request on a connection of no account: its account, by the request's user_id or battle key,
        /// takes the connection as its battle connection (the client opens it on its first battle request).</summary>
        void BindBattle(Req r)
        {
            Account a = ById(r.I("user_id")) ?? ByField("battle_key", r.S("battle_key"));
            if (a == null || a.Game == null) return;
            r.C.Account = a;
            a.Battle = r.C;
        }

        public void Closed(Conn c)
        {
            Account a = c.Account;
            if (a == null) return;
            if (a.Game == c)
            {
                a.Game = null;
                waiting.RemoveAll(w => w.Key == a);
                foreach (Account f in Friends(a)) Push(f, 2113, new Body().I(0).S(a.S("name")));
            }
            if (a.Battle == c) a.Battle = null;
        }

        // ---- matches and battles ----

        /// <summary>Starts a battle between two accounts and pushes the match (1001) to each, first attacks first.</summary>
        public void Pair(Account first, Account second, int type)
        {
            Battle bt = new Battle();
            bt.Key = "B" + (++battleCount).ToString(CultureInfo.InvariantCulture) + "_" + first.Id + "_" + second.Id;
            bt.Type = type;
            bt.First = first;
            bt.Second = second;
            battles[bt.Key] = bt;
            foreach (Account a in new Account[] { first, second })
            {
                Account e = bt.Enemy(a);
                a.Set("battle_key", bt.Key);
                Push(a, 1001, new Body().I(0).F(1f).S(e.S("name")).I(0).I(e.I("score")).S(e.S("icon")).I(e.Id).I(e.I("head_frame")).I(0)
                    .I(Math.Max(1, e.I("grade"))).S(e.S("province")).S(e.S("formation_str1")).S(bt.Key).I(type).B(a == first)
                    .S("127.0.0.1:" + Port).I(0).B(false).I(Math.Max(1, e.I("level"))).S("1").F(0f).I(0).I(0).I(0).I(0).F(0f).F(0f));
            }
        }

        /// <summary>A match against the client's own AI (1001 with enemy_is_robot 1): the AI's fields follow the player's own.</summary>
        public void RobotMatch(Account a, int type)
        {
            string key = "R" + (++battleCount).ToString(CultureInfo.InvariantCulture) + "_" + a.Id;
            a.Set("battle_key", key);
            Push(a, 1001, new Body().I(1).F(1f).S("Robot").I(0).I(a.I("score")).S("1").I(0).I(1000).I(0).I(1).S(string.Empty).S(string.Empty).S(key)
                .I(type).B(true).S("127.0.0.1:" + Port).I(0).B(false).I(1).S("1").F(1f).I(Math.Max(110, a.I("power"))).I(100).I(1)
                .I(a.I("score")).F(0f).F(0f));
        }

        public Battle BattleOf(Account a)
        {
            Battle bt;
            return a != null && battles.TryGetValue(a.S("battle_key"), out bt) ? bt : null;
        }

        /// <summary>A battle message: the sender gets its own copy (from_id = its id), its enemy the same as a push.</summary>
        public Body Relay(Req r, Body b)
        {
            Battle bt = BattleOf(r.A);
            if (bt != null)
            {
                Account e = bt.Enemy(r.A);
                r.After.Add(() => Push(e, r.Id, b, true));
            }
            return b;
        }

        public static int Port = 9001;
    }
}
