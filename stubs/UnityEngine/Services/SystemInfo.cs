// Stand-in for the Unity engine: SystemInfo of the phone that is not there; settings may name it.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel { get { return Environment.GetEnvironmentVariable("GAME_DEVICE_MODEL") ?? "Stand-in Android device"; } }
        public static string operatingSystem { get { return "Android OS (stand-in on " + Environment.OSVersion.VersionString + ")"; } }
    }
}
