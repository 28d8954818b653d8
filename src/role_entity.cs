using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

/// <summary>
/// One simulated role of the load test (ServerStressTest): its own connection to the game server,
/// speaking the client library's frames (stubs/Net/Net.cs), a guest login, formation changes and
/// battles against the server's robot, each request answered before the next of its kind.
/// </summary>
public class role_entity
{
    /// <summary>Seconds the test runs before it stops by itself (env GAME_STRESS_SECONDS, default 30).</summary>
    public static int StressSeconds { get { return Setting("GAME_STRESS_SECONDS", 30); } }
    /// <summary>Battles a role plays at most (lost, then won).</summary>
    public const int MaxBattles = 2;
    /// <summary>Seconds a battle lasts before its result is sent.</summary>
    public const int BattleSeconds = 3;

    public bool LoginOkay = false;
    public bool InBattle = false;
    public int UserID = 0;

    int _idx;
    TcpClient _client;
    NetworkStream _stream;
    readonly MemoryStream _received = new MemoryStream();
    readonly Dictionary<int, float> _sent = new Dictionary<int, float>();
    int _msgId = 0;
    bool _loggingIn = false;
    bool _matchAsked = false;
    int _battles = 0;
    int _battleTime = 0;
    int _formation = 1;

    static int Setting(string name, int def)
    {
        int v;
        return int.TryParse(Environment.GetEnvironmentVariable(name), out v) && v > 0 ? v : def;
    }

    public void InitNet(int idx)
    {
        _idx = idx;
        string host;
        int port;
        Net.Endpoint(NetWriter.Url, out host, out port);
        try
        {
            _client = new TcpClient();
            _client.NoDelay = true;
            if (!_client.ConnectAsync(host, port).Wait(5000))
            {
                throw new TimeoutException("connect timed out");
            }
            _stream = _client.GetStream();
        }
        catch (Exception e)
        {
            Debug.LogWarning(string.Format("[Stress] role {0} cannot connect to {1}:{2}: {3}", idx, host, port, e.GetBaseException().Message));
            CloseSocket();
        }
    }

    public void CloseSocket()
    {
        if (_client != null)
        {
            _client.Dispose();
        }
        _client = null;
        _stream = null;
        if (LoginOkay)
        {
            ServerStressTest.curLoginCount--;
        }
        LoginOkay = false;
        InBattle = false;
    }

    /// <summary>The guest login (10001 with this role's own device id), then the role's data (10014).</summary>
    public void Login()
    {
        if (_loggingIn || LoginOkay)
        {
            return;
        }
        _loggingIn = Send(10001, "device_id", "stress_robot_" + _idx, "lan_type", "2", "block_id", GameDefines.BlockId.ToString());
    }

    public void ChangeFormation()
    {
        _formation = _formation % 3 + 1;
        Send(2003, "formation_id", _formation.ToString(), "power", "110",
            "formation_info_str1", string.Empty, "formation_info_str2", string.Empty, "formation_info_str3", string.Empty);
    }

    /// <summary>A second of the battle; after BattleSeconds the result is sent and the battle ends.</summary>
    public void ContinueBattleTime()
    {
        if (!InBattle)
        {
            return;
        }
        _battleTime++;
        if (_battleTime >= BattleSeconds)
        {
            InBattle = false;
            _matchAsked = false;
            Send(1005, "battle_result", (_battles % 2).ToString(), "money_get", "10", "diamond_get", "0",
                "changed_actor_infos", string.Empty, "changed_board_infos", string.Empty, "exp_changed", "20", "battle_key", string.Empty);
            _battles++;
        }
    }

    /// <summary>Reads what came in; a logged-in role out of battle asks for a match with the server's robot.</summary>
    public void Update()
    {
        if (_stream == null)
        {
            return;
        }
        try
        {
            byte[] buf = new byte[8192];
            while (_stream.DataAvailable)
            {
                int n = _stream.Read(buf, 0, buf.Length);
                if (n <= 0)
                {
                    break;
                }
                _received.Write(buf, 0, n);
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning(string.Format("[Stress] role {0} connection lost: {1}", _idx, e.Message));
            CloseSocket();
            return;
        }
        byte[] data = _received.ToArray();
        int pos = 0;
        while (data.Length - pos >= 4)
        {
            int len = BitConverter.ToInt32(data, pos);
            if (data.Length - pos - 4 < len)
            {
                break;
            }
            byte[] body = new byte[len];
            Array.Copy(data, pos + 4, body, 0, len);
            pos += 4 + len;
            Receive(new NetReader(body));
        }
        _received.SetLength(0);
        _received.Write(data, pos, data.Length - pos);

        if (LoginOkay && !InBattle && !_matchAsked && _battles < MaxBattles)
        {
            _matchAsked = Send(3002, "battle_type", "1");
        }
    }

    void Receive(NetReader reader)
    {
        PackageHead head = reader.Head;
        float at;
        if (head.MsgId != 0 && _sent.TryGetValue(head.MsgId, out at))
        {
            _sent.Remove(head.MsgId);
            SocketConnect.Record(Time.realtimeSinceStartup - at);
        }
        if (head.StatusCode != 0)
        {
            Debug.LogWarning(string.Format("[Stress] role {0}: {1} refused: {2}", _idx, head.ActionId, head.Description));
            if (head.ActionId == 10001 || head.ActionId == 10014)
            {
                _loggingIn = false;
            }
            return;
        }
        switch (head.ActionId)
        {
            case 10001:
                UserID = reader.getInt();
                Send(10014);
                break;
            case 10014:
                _loggingIn = false;
                LoginOkay = true;
                ServerStressTest.curLoginCount++;
                break;
            case 1001:
                InBattle = true;
                _battleTime = 0;
                break;
        }
    }

    /// <summary>A request frame: action id, msg id, the key/value pairs as text.</summary>
    bool Send(int actionId, params string[] pairs)
    {
        if (_stream == null)
        {
            return false;
        }
        NetWriter w = new NetWriter();
        for (int i = 0; i + 1 < pairs.Length; i += 2)
        {
            w.writeString(pairs[i], pairs[i + 1]);
        }
        byte[] frame = w.ToFrame(actionId, ++_msgId);
        try
        {
            _stream.Write(frame, 0, frame.Length);
        }
        catch (Exception e)
        {
            Debug.LogWarning(string.Format("[Stress] role {0} write failed: {1}", _idx, e.Message));
            CloseSocket();
            return false;
        }
        _sent[_msgId] = Time.realtimeSinceStartup;
        return true;
    }
}
