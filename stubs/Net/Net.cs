// Stand-in for the client network library: Net (requests, replies, pushes over TCP), its connections and the frame format.
//
// Wire format (this project's own; all integers little-endian; a string is an int32 byte count and that many UTF-8 bytes):
//   frame   = int32 body length, body
//   request = int32 action id, int32 msg id (1, 2, 3... per client), int32 pair count,
//             then per pair: string key, string value (every value as text, numbers in invariant culture)
//   reply   = int32 status (0 = ok), string message, int32 action id, int32 msg id it answers (0 for a push),
//             then, only when status is 0, the fields in the order the action's DecodePackage reads them:
//             getInt int32, getLong int64, getShort int16, getByte/ReadBool byte (bool: 1 or 0), getFloat float32,
//             getDouble float64, readString string. A list is its count (a plain int32 the decoder reads with getInt)
//             followed by its items; recordBegin/recordEnd around an item read nothing.
// Connections: actions 1000-1999 (the battle's) go over a second "battle" connection, all others over the game
// connection; both go to the same address and are opened on the first request that needs them. The address is
// 127.0.0.1 (env GAME_SERVER_HOST overrides; no host the game names is called), the port is env GAME_SERVER_PORT,
// else the port of the url the game set (NetWriter.SetUrl), else 9001. A reply or push is decoded on the frame loop
// by the action of its id (ActionFactory), whichever connection it comes over.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>The client's network: sends an action's request and hands its decoded reply to the callback on the frame loop.</summary>
public class Net
{
    public const int BattleFirstId = 1000;
    public const int BattleLastId = 1999;
    public const int DefaultPort = 9001;

    static Net instance;
    readonly Dictionary<int, SocketPackage> pending = new Dictionary<int, SocketPackage>();
    NetConnection game;
    NetConnection battle;
    int lastMsgId;
    bool lossReported;

    public static Net Instance
    {
        get
        {
            if (instance == null) instance = new Net();
            return instance;
        }
    }

    /// <summary>Sends action actionId with param; on the frame loop after the reply, the action decodes it and callback gets GetResponseData's result.</summary>
    public void Send(int actionId, Action<ActionResult> callback, ActionParam param, bool showLoading)
    {
        GameAction action = ActionFactory.Create(actionId);
        if (action == null)
        {
            Debug.LogError("[Net] no class Action" + actionId);
            return;
        }
        NetWriter writer = new NetWriter();
        action.WriteRequest(writer, param ?? new ActionParam());
        bool toBattle = actionId >= BattleFirstId && actionId <= BattleLastId;
        NetConnection c = toBattle ? battle : game;
        if (c == null)
        {
            string host;
            int port;
            Endpoint(NetWriter.Url, out host, out port);
            c = new NetConnection(toBattle ? "battle" : "game", host, port);
            if (!c.Open())
            {
                Engine.Post(reportLoss);
                return;
            }
            lossReported = false;
            if (toBattle) battle = c; else game = c;
        }
        SocketPackage p = new SocketPackage();
        p.MsgId = ++lastMsgId;
        p.ActionId = actionId;
        p.Action = action;
        p.Callback = callback;
        p.ShowLoading = showLoading;
        p.SentAt = Time.realtimeSinceStartup;
        p.Connection = c;
        pending[p.MsgId] = p;
        Debug.Log(string.Format("[Net] -> {0} #{1} ({2}) {3}", actionId, p.MsgId, c.Name, describe(writer.Pairs)));
        if (!c.Write(writer.ToFrame(actionId, p.MsgId))) lost(c);
    }

    /// <summary>Closes both connections; requests still waiting get no reply.</summary>
    public void CloseSocket()
    {
        close(game);
        close(battle);
    }

    public void CloseBattleSocket()
    {
        close(battle);
    }

    /// <summary>The address a url maps to: host 127.0.0.1 or GAME_SERVER_HOST; port GAME_SERVER_PORT, the url's, or DefaultPort.</summary>
    public static void Endpoint(string url, out string host, out int port)
    {
        host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
        if (string.IsNullOrEmpty(host)) host = "127.0.0.1";
        if (int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port)) return;
        port = DefaultPort;
        if (string.IsNullOrEmpty(url)) return;
        string s = url;
        int i = s.IndexOf("://", StringComparison.Ordinal);
        if (i >= 0) s = s.Substring(i + 3);
        i = s.IndexOfAny(new char[] { '/', '?' });
        if (i >= 0) s = s.Substring(0, i);
        i = s.LastIndexOf(':');
        int p;
        if (i >= 0 && int.TryParse(s.Substring(i + 1), out p) && p > 0 && p < 65536) port = p;
    }

    internal void AddressChanged()
    {
        string host;
        int port;
        Endpoint(NetWriter.Url, out host, out port);
        if (game != null && (game.Host != host || game.Port != port)) CloseSocket();
    }

    /// <summary>On the frame loop: one reply or push from connection c.</summary>
    internal void Receive(NetConnection c, byte[] body)
    {
        if (c != game && c != battle) return;
        NetReader reader;
        try
        {
            reader = new NetReader(body);
        }
        catch (Exception e)
        {
            Debug.LogError("[Net] bad reply head: " + e.Message);
            return;
        }
        PackageHead head = reader.Head;
        SocketPackage p = null;
        if (head.MsgId != 0 && pending.TryGetValue(head.MsgId, out p))
        {
            pending.Remove(head.MsgId);
            SocketConnect.Record(Time.realtimeSinceStartup - p.SentAt);
            p.Head = head;
        }
        Debug.Log(string.Format("[Net] <- {0} #{1} ({2}) status {3}{4}, {5} bytes", head.ActionId, head.MsgId, c.Name, head.StatusCode,
            string.IsNullOrEmpty(head.Description) ? string.Empty : " \"" + head.Description + "\"", reader.Remaining));
        if (head.StatusCode != 0) return;
        GameAction action = p != null && p.ActionId == head.ActionId ? p.Action : ActionFactory.Create(head.ActionId);
        if (action == null)
        {
            Debug.LogError("[Net] no class Action" + head.ActionId);
            return;
        }
        try
        {
            action.Receive(reader, p != null ? p.Callback : null);
        }
        catch (Exception e)
        {
            Debug.LogError("[Net] action " + head.ActionId + ": " + e);
        }
    }

    /// <summary>On the frame loop: connection c broke (not closed by the client).</summary>
    internal void Lost(NetConnection c)
    {
        if (c == game || c == battle) lost(c);
    }

    void lost(NetConnection c)
    {
        close(c);
        Debug.LogWarning("[Net] " + c.Name + " connection lost");
        reportLoss();
    }

    void close(NetConnection c)
    {
        if (c == null) return;
        c.Close();
        if (c == game) game = null;
        if (c == battle) battle = null;
        List<int> gone = new List<int>();
        foreach (KeyValuePair<int, SocketPackage> kv in pending)
            if (kv.Value.Connection == c) gone.Add(kv.Key);
        foreach (int id in gone) pending.Remove(id);
    }

    /// <summary>Tells the game once per loss: its NetManager.Instance.ReceiveSocketClose (found by name, as the library cannot reference the game).</summary>
    void reportLoss()
    {
        if (lossReported) return;
        lossReported = true;
        foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type t = asm.GetType("NetManager", false);
            if (t == null) continue;
            PropertyInfo inst = t.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static);
            MethodInfo m = t.GetMethod("ReceiveSocketClose", Type.EmptyTypes);
            if (inst == null || m == null) break;
            try
            {
                m.Invoke(inst.GetValue(null), null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError("[Net] NetManager.ReceiveSocketClose: " + e.InnerException);
            }
            return;
        }
        Debug.LogError("[Net] cannot reach the server");
    }

    static string describe(IList<KeyValuePair<string, string>> pairs)
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, string> kv in pairs)
        {
            if (sb.Length > 0) sb.Append(", ");
            sb.Append(kv.Key).Append('=').Append(kv.Value);
        }
        return sb.ToString();
    }
}

/// <summary>Reply times of the requests so far.</summary>
public static class SocketConnect
{
    static int count;

    /// <summary>Mean seconds from a request to its reply.</summary>
    public static float AverageTimeOut { get; private set; }

    /// <summary>One reply time (also the load test's own connections, role_entity).</summary>
    public static void Record(float seconds)
    {
        count++;
        AverageTimeOut += (seconds - AverageTimeOut) / count;
    }
}

/// <summary>One TCP connection: frames are written on the frame loop; a background thread reads frames and posts them to the frame loop.</summary>
internal sealed class NetConnection
{
    public const int MaxFrame = 16 << 20;
    public readonly string Name;
    public readonly string Host;
    public readonly int Port;
    TcpClient client;
    NetworkStream stream;
    volatile bool closing;

    public NetConnection(string name, string host, int port)
    {
        Name = name;
        Host = host;
        Port = port;
    }

    public bool Open()
    {
        try
        {
            client = new TcpClient();
            client.NoDelay = true;
            if (!client.ConnectAsync(Host, Port).Wait(5000)) throw new TimeoutException("connect timed out");
            stream = client.GetStream();
        }
        catch (Exception e)
        {
            Debug.LogWarning(string.Format("[Net] cannot connect {0} to {1}:{2}: {3}", Name, Host, Port, e.GetBaseException().Message));
            client.Dispose();
            return false;
        }
        Thread t = new Thread(readLoop);
        t.IsBackground = true;
        t.Name = "Net " + Name;
        t.Start();
        return true;
    }

    public bool Write(byte[] frame)
    {
        try
        {
            stream.Write(frame, 0, frame.Length);
            return true;
        }
        catch (Exception e)
        {
            Debug.LogWarning("[Net] " + Name + " write failed: " + e.Message);
            return false;
        }
    }

    public void Close()
    {
        closing = true;
        client.Dispose();
    }

    void readLoop()
    {
        try
        {
            byte[] len = new byte[4];
            while (true)
            {
                stream.ReadExactly(len, 0, 4);
                int n = BinaryPrimitives.ReadInt32LittleEndian(len);
                if (n < 0 || n > MaxFrame) throw new InvalidDataException("frame length " + n);
                byte[] body = new byte[n];
                stream.ReadExactly(body, 0, n);
                Engine.Post(() => Net.Instance.Receive(this, body));
            }
        }
        catch (Exception)
        {
            if (!closing) Engine.Post(() => Net.Instance.Lost(this));
        }
    }
}

/// <summary>Builds a frame in the format above.</summary>
internal sealed class FrameBuilder
{
    readonly MemoryStream ms = new MemoryStream();
    readonly byte[] b4 = new byte[4];

    public FrameBuilder()
    {
        ms.Write(b4, 0, 4);
    }

    public void Int(int v)
    {
        BinaryPrimitives.WriteInt32LittleEndian(b4, v);
        ms.Write(b4, 0, 4);
    }

    public void Str(string s)
    {
        byte[] b = Encoding.UTF8.GetBytes(s ?? string.Empty);
        Int(b.Length);
        ms.Write(b, 0, b.Length);
    }

    /// <summary>The bytes with the body length filled in at the front.</summary>
    public byte[] ToFrame()
    {
        byte[] f = ms.ToArray();
        BinaryPrimitives.WriteInt32LittleEndian(f, f.Length - 4);
        return f;
    }
}
