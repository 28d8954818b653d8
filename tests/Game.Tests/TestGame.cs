using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's singletons are process-wide: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game as the Player starts it, once a test process, with its files in a fresh folder.</summary>
public static class TestGame
{
    static Player player;

    public static Player Start()
    {
        if (player != null) return player;
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", Path.Combine(dir, "persistent"));
        Environment.SetEnvironmentVariable("GAME_CACHE_PATH", Path.Combine(dir, "cache"));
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
}
