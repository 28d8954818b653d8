// Stand-in for the game's server: a console program on 127.0.0.1 (port: env GAME_SERVER_PORT, default 9001) that
// speaks stubs/Net's frames (layout in stubs/Net/Net.cs), keeps each account's state in memory (seeded from
// accounts.txt beside the program, or the file named by env GAME_SERVER_ACCOUNTS; kept across restarts in the data
// folder, env GAME_SERVER_DATA, default "data" beside the program; the CD keys in cdkeys.txt beside the seed file), answers each action with the
// fields its decoder in src reads (Handlers.cs), sends the pushes, pairs players for battle and relays their
// battle messages. Each request and reply is logged to standard output.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (!int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port)) port = 9001;
            Start(port, Environment.GetEnvironmentVariable("GAME_SERVER_DATA"));
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>Loads the accounts (the data file in dataDir, else the seed file) and serves port on a background thread.</summary>
        public static Server Start(int port, string dataDir)
        {
            if (string.IsNullOrEmpty(dataDir)) dataDir = Path.Combine(AppContext.BaseDirectory, "data");
            string file = Environment.GetEnvironmentVariable("GAME_SERVER_ACCOUNTS");
            if (string.IsNullOrEmpty(file)) file = Path.Combine(AppContext.BaseDirectory, "accounts.txt");
            Server.Port = port;
            Server server = new Server();
            server.DataFile = Path.Combine(dataDir, "accounts.txt");
            string keys = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(file)), "cdkeys.txt");
            foreach (string l in File.Exists(keys) ? File.ReadAllLines(keys) : new string[0])
                if (l.Length > 0 && l[0] != '#') server.CdKeys[l.Split('\t')[0]] = int.Parse(l.Split('\t')[1]);
            if (File.Exists(server.DataFile)) file = server.DataFile;
            server.Load(file);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Server.Log("listening on 127.0.0.1:" + port + ", " + server.Accounts.Count + " accounts from " + file);
            Thread accept = new Thread(() =>
            {
                int n = 0;
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    client.NoDelay = true;
                    Conn c = new Conn(server, client, ++n);
                    Thread t = new Thread(c.ReadLoop);
                    t.IsBackground = true;
                    t.Start();
                }
            });
            accept.IsBackground = true;
            accept.Start();
            return server;
        }
    }

    /// <summary>One account: its fields as text (as stored from requests and accounts.txt), its lists, its connections.</summary>
    public class Account
    {
        public readonly Dictionary<string, string> V = new Dictionary<string, string>();
        public readonly Dictionary<string, List<Dictionary<string, string>>> Lists = new Dictionary<string, List<Dictionary<string, string>>>();
        public Conn Game;
        public Conn Battle;

        public int Id { get { return I("user_id"); } }

        public string S(string key)
        {
            string v;
            return V.TryGetValue(key, out v) ? v : string.Empty;
        }

        public int I(string key)
        {
            int v;
            return int.TryParse(S(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
        }

        public void Set(string key, object value)
        {
            V[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public List<Dictionary<string, string>> List(string name)
        {
            List<Dictionary<string, string>> l;
            if (!Lists.TryGetValue(name, out l)) Lists[name] = l = new List<Dictionary<string, string>>();
            return l;
        }

        /// <summary>The connection pushes go over: the battle one for battle messages when open, else the game one.</summary>
        public Conn PushConn(bool battle)
        {
            return battle && Battle != null ? Battle : Game;
        }
    }

    /// <summary>A reply or push body: the fields in order, with a readable copy for the log.</summary>
    public class Body
    {
        readonly MemoryStream ms = new MemoryStream();
        readonly StringBuilder log = new StringBuilder();
        readonly byte[] b8 = new byte[8];

        public Body I(int v) { BinaryPrimitives.WriteInt32LittleEndian(b8, v); put(4, "i", v); return this; }
        public Body L(long v) { BinaryPrimitives.WriteInt64LittleEndian(b8, v); put(8, "l", v); return this; }
        public Body H(short v) { BinaryPrimitives.WriteInt16LittleEndian(b8, v); put(2, "h", v); return this; }
        public Body B(bool v) { b8[0] = (byte)(v ? 1 : 0); put(1, "b", v ? 1 : 0); return this; }
        public Body F(float v) { BinaryPrimitives.WriteSingleLittleEndian(b8, v); put(4, "f", v); return this; }
        public Body D(double v) { BinaryPrimitives.WriteDoubleLittleEndian(b8, v); put(8, "d", v); return this; }

        public Body S(string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s ?? string.Empty);
            BinaryPrimitives.WriteInt32LittleEndian(b8, b.Length);
            ms.Write(b8, 0, 4);
            ms.Write(b, 0, b.Length);
            note("s", "\"" + s + "\"");
            return this;
        }

        public byte[] Bytes { get { return ms.ToArray(); } }

        public override string ToString() { return log.ToString(); }

        void put(int n, string type, object v)
        {
            ms.Write(b8, 0, n);
            note(type, Convert.ToString(v, CultureInfo.InvariantCulture));
        }

        void note(string type, string v)
        {
            if (log.Length > 0) log.Append(' ');
            if (log.Length > 400) { if (!log.ToString().EndsWith("...")) log.Append("..."); return; }
            log.Append(type).Append(':').Append(v);
        }
    }

    /// <summary>One client connection (the game's or the battle's): reads requests, writes replies and pushes.</summary>
    public class Conn
    {
        readonly Server server;
        readonly TcpClient client;
        readonly NetworkStream stream;
        public readonly int N;
        public Account Account;

        public Conn(Server server, TcpClient client, int n)
        {
            this.server = server;
            this.client = client;
            stream = client.GetStream();
            N = n;
        }

        public void ReadLoop()
        {
            Server.Log("conn " + N + " open");
            try
            {
                byte[] len = new byte[4];
                while (true)
                {
                    stream.ReadExactly(len, 0, 4);
                    int n = BinaryPrimitives.ReadInt32LittleEndian(len);
                    if (n < 12 || n > (16 << 20)) throw new InvalidDataException("frame length " + n);
                    byte[] body = new byte[n];
                    stream.ReadExactly(body, 0, n);
                    Req r = Req.Parse(this, body);
                    lock (server) server.Handle(r);
                }
            }
            catch (Exception e)
            {
                Server.Log("conn " + N + " closed" + (e is EndOfStreamException || e is IOException ? string.Empty : ": " + e.Message));
            }
            lock (server) server.Closed(this);
            client.Dispose();
        }

        /// <summary>Writes one reply (msgId of the request) or push (msgId 0).</summary>
        public void Send(int status, string message, int actionId, int msgId, Body body)
        {
            byte[] m = Encoding.UTF8.GetBytes(message ?? string.Empty);
            byte[] b = status == 0 && body != null ? body.Bytes : new byte[0];
            byte[] f = new byte[4 + 4 + 4 + m.Length + 4 + 4 + b.Length];
            BinaryPrimitives.WriteInt32LittleEndian(f.AsSpan(0), f.Length - 4);
            BinaryPrimitives.WriteInt32LittleEndian(f.AsSpan(4), status);
            BinaryPrimitives.WriteInt32LittleEndian(f.AsSpan(8), m.Length);
            m.CopyTo(f, 12);
            BinaryPrimitives.WriteInt32LittleEndian(f.AsSpan(12 + m.Length), actionId);
            BinaryPrimitives.WriteInt32LittleEndian(f.AsSpan(16 + m.Length), msgId);
            b.CopyTo(f, 20 + m.Length);
            Server.Log(string.Format("-> {0} #{1} conn {2}{3} status {4}{5} {6}", actionId, msgId, N, Account == null ? string.Empty : " (" + Account.Id + ")",
                status, string.IsNullOrEmpty(message) ? string.Empty : " \"" + message + "\"", status == 0 && body != null ? body.ToString() : string.Empty));
            try
            {
                stream.Write(f, 0, f.Length);
            }
            catch (Exception e)
            {
                Server.Log("conn " + N + " write failed: " + e.Message);
            }
        }
    }

    /// <summary>A request: its action id, msg id and key/value pairs.</summary>
    public class Req
    {
        public Conn C;
        public int Id;
        public int MsgId;
        public readonly Dictionary<string, string> P = new Dictionary<string, string>();
        /// <summary>Run after the reply is sent (pushes that follow it).</summary>
        public readonly List<Action> After = new List<Action>();

        public Account A { get { return C.Account; } }

        public string S(string key)
        {
            string v;
            return P.TryGetValue(key, out v) ? v : string.Empty;
        }

        public int I(string key)
        {
            int v;
            return int.TryParse(S(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
        }

        public static Req Parse(Conn c, byte[] b)
        {
            Req r = new Req();
            r.C = c;
            int pos = 0;
            r.Id = int32(b, ref pos);
            r.MsgId = int32(b, ref pos);
            int n = int32(b, ref pos);
            for (int i = 0; i < n; i++)
            {
                string k = str(b, ref pos);
                r.P[k] = str(b, ref pos);
            }
            return r;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in P)
            {
                if (sb.Length > 0) sb.Append(", ");
                sb.Append(kv.Key).Append('=').Append(kv.Value.Length > 80 ? kv.Value.Substring(0, 80) + "..." : kv.Value);
            }
            return sb.ToString();
        }

        static int int32(byte[] b, ref int pos)
        {
            if (pos + 4 > b.Length) throw new InvalidDataException("request ends early");
            int v = BinaryPrimitives.ReadInt32LittleEndian(b.AsSpan(pos));
            pos += 4;
            return v;
        }

        static string str(byte[] b, ref int pos)
        {
            int n = int32(b, ref pos);
            if (n < 0 || pos + n > b.Length) throw new InvalidDataException("bad string length " + n);
            string s = Encoding.UTF8.GetString(b, pos, n);
            pos += n;
            return s;
        }
    }
}
