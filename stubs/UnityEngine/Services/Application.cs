// Stand-in for the Unity engine: Application on an Android phone with no phone behind it. The
// paths come from settings (environment variables) with defaults in a folder under the output.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string dir(string setting, string fallback)
        {
            string p = Environment.GetEnvironmentVariable(setting);
            if (string.IsNullOrEmpty(p)) p = fallback;
            p = p.TrimEnd('/', '\\');
            Directory.CreateDirectory(p);
            return p;
        }
        static string output { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        /// <summary>Where the game's data lives: the output folder, holding the Resources/ copied from src.</summary>
        public static string dataPath { get { return dir("GAME_DATA_PATH", output); } }
        public static string persistentDataPath { get { return dir("GAME_PERSISTENT_PATH", output + "/userdata/persistent"); } }
        public static string temporaryCachePath { get { return dir("GAME_CACHE_PATH", output + "/userdata/cache"); } }

        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get { return Environment.GetEnvironmentVariable("GAME_VERSION") ?? "1.0.0"; } }
        public static string identifier { get { return "com.example.game"; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        public static void CaptureScreenshot(string filename) { Debug.Log("Application.CaptureScreenshot: " + filename + " (no screen to capture)"); }
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
}
