using System;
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
        // The register screen waits for a choice, as when the game comes back to it (IS_RELOGIN_NOW), instead of
        // the first start's own guest login: each test picks its login (LogIn: the guest button).
        PlayerPrefs.SetInt("IS_RELOGIN_NOW", 1);
        player = new Player(TextWriter.Null);
        player.Start();
        player.Frames(30);
        return player;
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
    /// scene shows UI_Main; does nothing when already there.</summary>
    public static void LogIn()
    {
        Start();
        if (InMainScene) return;
        Assert.True(RunUntil(() => SystemBasis<UIFactory>.Instance.GetTopPanel() is UI_Register), "no register screen");
        player.Run("tap UIRoot/UIL_Level0/UI_Register/bt_Guest");
        Assert.True(Await(() => InMainScene), "no main scene after the guest login");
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
