// Stand-in for the Unity engine: Screen, a landscape phone screen, its size from settings (default 1280x720).
using System;

namespace UnityEngine
{
    public static class Screen
    {
        static int setting(string name, int fallback)
        {
            return int.TryParse(Environment.GetEnvironmentVariable(name), out int v) && v > 0 ? v : fallback;
        }
        public static int width { get { return setting("GAME_SCREEN_WIDTH", 1280); } }
        public static int height { get { return setting("GAME_SCREEN_HEIGHT", 720); } }
    }
}
