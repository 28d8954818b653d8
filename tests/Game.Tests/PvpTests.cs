using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Battles between two players through the server stand-in. The game is one process-wide client (PlayerData,
/// Net), so the test's game plays one side and the other player is a plain client speaking the wire format
/// (stubs/Net/Net.cs): it logs in, asks for the match or invites, accepts the battle, and passes its turns.</summary>
public class PvpTests
{
    [Fact]
    public void MatchedBattleRunsToTheWinAndItsReplayIsListedAndPlaysBack()
    {
        TestGame.LogIn();
        Player player = TestGame.Start();
        // An account past its first battles: the fifth one's newbie damage help (Weapon.GetNewbeeDamageCOE) is in the
        // live battle, not in its replay.
        GameServer.Account me = TestGame.Server.ById(PlayerData.Instance.ID);
        me.Set("win_times", 10);
        TestGame.Server.Push(me, 2032, new GameServer.Body().I(10).I(me.I("lose_times")));
        Assert.True(TestGame.Await(() => PlayerData.Instance.SumWin == 10));
        using (Wire b = new Wire("pvp-b"))
        {
            // The other player, with the game's formation, asks first: it plays the left side and begins.
            b.Game.Send(2003, "formation_info_str1", TestGame.Server.ById(PlayerData.Instance.ID).S("formation_str1"), "formation_id", "1");
            b.Game.Send(2001, "battle_type", "1");
            b.Wait(2001);
            player.Run("open UIID_RankMode");
            player.Run("tap UIRoot/UIL_Level0/UI_RankMode/tRight/BT_Play");
            string key = b.BattleStart(TestGame.Server);
            Assert.True(TestGame.Await(() => InBattle && GameManager.Instance.GameState == GameState.WaitingForLeftInput));
            Assert.False(GameConfige._isClient);
            GameManager battle = GameManager.Instance;
            battle.isTuoGuan = true;
            b.Battle.Send(1004, "send_msg_type", "7");
            // The other player passes each of its turns as the game shows it (its sync, 1006); the server then turns to the next (1003).
            Assert.True(Until(() =>
            {
                if (battle.GameState == GameState.WaitingForLeftInput) b.PassTurn(battle.Turns);
                return battle.GameState == GameState.Victory;
            }), "no win after " + battle.Turns + " turns, alive " + battle.LeftAliveAnimalCount + ":" + battle.RightAliveAnimalCount);
            Assert.Contains(7, PlayerData.Instance.talkList);
            b.Wait(1002);
            b.Wait(1003);
            Assert.True(TestGame.Await(() => TestGame.InMainScene));
            // The server asked each side for the replay (2092); the game uploaded it (2026), and it is listed (2027) as the right side's win.
            NetManager.Instance.RequestReplays(1);
            Assert.True(TestGame.Await(() => PlayerData.Instance.worldRecords.Any(r => r.battle_key == key && r.bLeftWin == 0)));
            NetManager.Instance.RequestWatchReplay(1, key);
            Assert.True(TestGame.Await(() => InBattle && GameConfige.isReplay));
            GameManager replay = GameManager.Instance;
            Assert.True(Until(() => replay.GameState == GameState.Victory), "no win in the replay after " + replay.Turns + " turns");
            Assert.Equal(0, replay.LeftAliveAnimalCount);
            Assert.True(TestGame.Await(() => TestGame.InMainScene));
        }
    }

    [Fact]
    public void FriendAndWorldInvitesAcceptedStartTheBattleThatTheRunawayEnds()
    {
        TestGame.LogIn();
        using (Wire b = new Wire("pvp-c"))
        {
            b.Game.Send(2003, "formation_info_str1", TestGame.Server.ById(PlayerData.Instance.ID).S("formation_str1"), "formation_id", "1");
            b.Game.Send(2013, "id", PlayerData.Instance.ID.ToString(), "battle_type", ((int)GameType.FriendBattle).ToString(), "isFriendInvate", "1");
            Assert.True(TestGame.Await(() => PlayerData.Instance.LastInviteBattleKey.EndsWith("_" + b.Id)));
            NetManager.Instance.RequestAcceptIntoFight(true, PlayerData.Instance.LastInviteBattleKey, PlayerData.Instance.LastInviteBattleType);
            b.BattleStart(TestGame.Server);
            // The inviter plays the left side and begins.
            Assert.True(TestGame.Await(() => InBattle && GameManager.Instance.GameState == GameState.WaitingForLeftInput));
            Assert.False(GameConfige._isClient);
            b.Battle.Send(1013, "is_pay", "0");
            Assert.True(TestGame.Await(() => TestGame.InMainScene));
            // A world invitation (no one named): the game posts it to the world talk (2038), which reaches the other player
            // (2144: count, id, name, content, then the key "id;battle key;type;0"); it accepts and the battle starts, the game at the left.
            NetManager.Instance.RequestInvateIntoFight(0, GameType.FriendBattle, false);
            NetReader talk = b.Wait(2144);
            talk.getInt();
            talk.getInt();
            talk.readString();
            talk.readString();
            string world = talk.readString().Split(';')[1];
            b.Game.Send(2014, "b_accept", "1", "battle_key", world, "battle_type", ((int)GameType.FriendBattle).ToString());
            b.BattleStart(TestGame.Server);
            Assert.True(TestGame.Await(() => InBattle && GameManager.Instance.GameState == GameState.WaitingForLeftInput));
            Assert.True(GameConfige._isClient);
            b.Battle.Send(1013, "is_pay", "0");
            Assert.True(TestGame.Await(() => TestGame.InMainScene));
        }
    }

    /// <summary>Runs frames until the condition holds, at most a minute (a battle's turns).</summary>
    static bool Until(Func<bool> condition)
    {
        System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
        while (!condition() && watch.Elapsed.TotalSeconds < 60) Engine.Frame();
        return condition();
    }

    static bool InBattle
    {
        get { return SystemBasis<SceneLoadManager>.Instance.CurrentScene.SceneType == ESceneType.ST_Battle && GameManager.Instance != null && GameManager.Instance.GameState != GameState.Null; }
    }

    /// <summary>One TCP connection speaking the wire format; frames read on a thread.</summary>
    public class Conn : IDisposable
    {
        readonly TcpClient client = new TcpClient();
        readonly ConcurrentQueue<NetReader> frames;
        int msg;

        public Conn(ConcurrentQueue<NetReader> frames)
        {
            this.frames = frames;
            client.Connect("127.0.0.1", int.Parse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT")));
            Thread t = new Thread(Read);
            t.IsBackground = true;
            t.Start();
        }

        public void Send(int id, params string[] pairs)
        {
            NetWriter w = new NetWriter();
            for (int i = 0; i < pairs.Length; i += 2) w.writeString(pairs[i], pairs[i + 1]);
            byte[] f = w.ToFrame(id, Interlocked.Increment(ref msg));
            client.GetStream().Write(f, 0, f.Length);
        }

        void Read()
        {
            try
            {
                BinaryReader r = new BinaryReader(client.GetStream());
                while (true)
                {
                    NetReader f = new NetReader(r.ReadBytes(r.ReadInt32()));
                    if (f.Head.StatusCode == 0) frames.Enqueue(f);
                }
            }
            catch (Exception)
            {
            }
        }

        public void Dispose() { client.Dispose(); }
    }

    /// <summary>The other player: a guest account on its own game connection, and its battle connection.</summary>
    public class Wire : IDisposable
    {
        readonly ConcurrentQueue<NetReader> frames = new ConcurrentQueue<NetReader>();
        public readonly List<NetReader> Received = new List<NetReader>();
        public readonly Conn Game;
        public Conn Battle;
        public int Id;
        int passed = -1;

        public Wire(string device)
        {
            Game = new Conn(frames);
            Game.Send(10001, "device_id", device);
            Id = Wait(10001).getInt();
        }

        public NetReader Wait(int id)
        {
            NetReader f = null;
            Assert.True(TestGame.Await(() => { Take(); return (f = Received.LastOrDefault(x => x.Head.ActionId == id)) != null; }), "no " + id);
            Received.Remove(f);
            return f;
        }

        void Take()
        {
            NetReader f;
            while (frames.TryDequeue(out f)) Received.Add(f);
        }

        /// <summary>Waits for the match (1001), opens the battle connection (1000) and accepts the battle (1014).</summary>
        public string BattleStart(GameServer.Server server)
        {
            Wait(1001);
            string key = server.ById(Id).S("battle_key");
            Battle = new Conn(frames);
            Battle.Send(1000, "battle_key", key, "user_id", Id.ToString());
            Battle.Send(1014, "battle_key", key, "user_id", Id.ToString());
            return key;
        }

        /// <summary>Passes its turn once (an empty sync): the server turns to the next.</summary>
        public void PassTurn(int turn)
        {
            if (turn <= passed) return;
            passed = turn;
            Battle.Send(1006, "send_sync_infos", string.Empty, "send_sync_infos2", string.Empty, "battle_turn", turn.ToString());
        }

        public void Dispose()
        {
            if (Battle != null) Battle.Dispose();
            Game.Dispose();
        }
    }
}
