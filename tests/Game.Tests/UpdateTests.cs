using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

/// <summary>The resource update against the update server stand-in. The tests' own game runs on local tables, so the
/// update runs in a Player started with the non-local setting (GAME_LOCAL_TABLES=0), as by hand, with the game server
/// that the Player starts beside it.</summary>
public class UpdateTests
{
    const string Folder = "monkey_busy_path_mobile_android2.2.2_10000";
    const string Accept = "UIRoot/UIL_Level3/TipPanel/AN_CENTER/FR_Privacy/BT_Accept";

    [Fact]
    public void UpdateShowsTheBulletinDownloadsTheChangedFilesThenStopsAtTheEncipheredTables()
    {
        string dir;
        string output = RunPlayer("files", "wait 60\ndump UIRoot/UIL_Level0/ResourceUpdateCabinet/_bulletin_msg_2\ntap " + Accept + "\nwait 20\n", out dir);
        Assert.Contains("_bulletin_msg_2 [UILabel] \"Welcome back! Version 2.2.2 brings the festival.", output);
        // The files the index lists land where the game reads them.
        string served = Path.Combine(AppContext.BaseDirectory, "files", Folder, "resources", "AssetsBundles", "ANDROID", "atlas", "festival");
        Assert.Equal(File.ReadAllBytes(served), File.ReadAllBytes(Path.Combine(dir, "persistent", "AssetsBundles", "ANDROID", "atlas", "festival")));
        // Its tables are the enciphered ones, none here: the first table read sends the game back to the login scene.
        int tables = output.IndexOf(" tables set up");
        Assert.True(tables > 0 && output.IndexOf("UIFactory: open UIID_ResourceUpdateCabinet", tables) > tables, output);
        Assert.Empty(Directory.GetFiles(Path.Combine(dir, "persistent", "Tables")));
    }

    [Fact]
    public void NewerVersionOnTheServerShowsTheUpdatePrompt()
    {
        string dir;
        string output = RunPlayer("files-newer", "wait 60\ndump UIRoot\ntap UIRoot/UIL_Level3/TipPanel/AN_CENTER/FR_Msg/BT_Okay\n", out dir);
        Assert.Contains("LB_Content [UILabel] \"A new update is available!", output);
        // OK opens the store address of the version file's line 8.
        Assert.Contains("Application.OpenURL: https://store.example/game", output);
        Assert.DoesNotContain("UI_Register", output);
        Assert.False(File.Exists(Path.Combine(dir, "persistent", "asset.idx")));
        // A version file of 8 lines has no line 8 to read the store address from: the prompt shows all the same.
        output = RunPlayer("files-short", "wait 60\ndump UIRoot\n", out dir);
        Assert.Contains("LB_Content [UILabel] \"A new update is available!", output);
    }

    /// <summary>Serves the folder of test data and runs the Player on it with the commands; returns its output.</summary>
    static string RunPlayer(string data, string commands, out string dir)
    {
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        dir = Path.Combine(Path.GetTempPath(), "game-update-" + Environment.ProcessId + "-" + data);
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        HttpListener server = UpdateServer.Program.Start(Path.Combine(AppContext.BaseDirectory, data), port);
        try
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\"");
            start.RedirectStandardInput = start.RedirectStandardOutput = true;
            start.Environment["GAME_LOCAL_TABLES"] = "0";
            start.Environment["GAME_HOST_MAP"] = "en.updates.example=127.0.0.1:" + port;
            start.Environment["GAME_PERSISTENT_PATH"] = Path.Combine(dir, "persistent");
            start.Environment["GAME_CACHE_PATH"] = Path.Combine(dir, "cache");
            start.Environment["GAME_SERVER_DATA"] = Path.Combine(dir, "server");
            using (Process player = Process.Start(start))
            {
                player.StandardInput.Write(commands + "quit\n");
                player.StandardInput.Close();
                string output = player.StandardOutput.ReadToEnd();
                Assert.True(player.WaitForExit(60000));
                return output;
            }
        }
        finally
        {
            server.Stop();
        }
    }
}
