using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's singletons are process-wide: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game as the Player starts it, once a test process, with its files in a fresh folder and the
/// server stand-in running in this process on a free port.</summary>
public static class TestGame
{
    static Player player;

    public static GameServer.Server Server { get; private set; }

    public static Player Start()
    {
        if (player != null) return player;
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", Path.Combine(dir, "persistent"));
        Environment.SetEnvironmentVariable("GAME_CACHE_PATH", Path.Combine(dir, "cache"));
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER_PORT", port.ToString());
        Directory.CreateDirectory(dir);
        GameServer.Server.Output = TextWriter.Synchronized(new StreamWriter(Path.Combine(dir, "server.log")));
        Server = GameServer.Program.Start(port, Path.Combine(dir, "server"));
        WaitAtRegisterScreen();
        player = new Player(TextWriter.Null);
        player.Start();
        player.Frames(30);
        RegisterScreenAtStart = RunUntil(() => SystemBasis<UIFactory>.Instance.GetTopPanel() is UI_Register);
        return player;
    }

    /// <summary>Whether the start reached the register screen (later tests may have logged in since).</summary>
    public static bool RegisterScreenAtStart { get; private set; }

    /// <summary>The register screen waits for a choice instead of logging in by itself (the first start's guest login,
    /// or a later one's stored login mode): a login mode it does not know (-1) takes its default branch.</summary>
    static void WaitAtRegisterScreen()
    {
        PlayerPrefs.SetInt("login_mode", -1);
    }

    /// <summary>Back to the register screen, waiting for a choice: the game's own relogin (NetManager.RequestRelogin).</summary>
    public static void ToRegisterScreen()
    {
        Start();
        if (SystemBasis<UIFactory>.Instance.GetTopPanel() is UI_Register && !Action10002.LOGIN_OKAY) return;
        WaitAtRegisterScreen();
        NetManager.Instance.RequestRelogin();
        Assert.True(RunUntil(() => SystemBasis<UIFactory>.Instance.GetTopPanel() is UI_Register), "no register screen");
    }

    /// <summary>Runs frames until the condition holds (at most max frames); returns whether it held.</summary>
    public static bool RunUntil(Func<bool> condition, int max = 300)
    {
        for (int i = 0; i < max && !condition(); i++) Engine.Frame();
        return condition();
    }

    public static bool InMainScene
    {
        get { return SystemBasis<SceneLoadManager>.Instance.CurrentScene.SceneType == ESceneType.ST_Main && SystemBasis<UIFactory>.Instance.GetUiPanel(EUIResID.UIID_Main) != null; }
    }

    /// <summary>Logs in as the Player would (the register screen's guest button) and runs frames until the main
    /// scene shows UI_Main; does nothing when already there (logged in as the guest, PlayerData not released since).</summary>
    public static void LogIn()
    {
        Start();
        // A reward an earlier test left showing would queue the next ones behind it.
        GameObject reward = SystemBasis<UIFactory>.Instance.RewardPanel;
        while (reward != null && reward.activeSelf) UICamera.Tap(reward.GetComponent<UI_Get>().bt_Okay.gameObject);
        if (InMainScene && PlayerData.Instance.ID != 0 && PlayerPrefs.GetInt("login_mode") == (int)UI_Register.LoginMode.guest) return;
        ToRegisterScreen();
        player.Run("tap UIRoot/UIL_Level0/UI_Register/bt_Guest");
        Assert.True(Await(() => InMainScene && PlayerData.Instance.ID != 0), "no main scene after the guest login");
    }

    /// <summary>Runs frames until the condition holds, a millisecond apart so the server's replies come in (at most
    /// 10 s); returns whether it held.</summary>
    public static bool Await(Func<bool> condition)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!condition() && watch.ElapsedMilliseconds < 10000)
        {
            Engine.Frame();
            Thread.Sleep(1);
        }
        return condition();
    }
}
