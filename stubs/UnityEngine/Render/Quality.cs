// Stand-in for the Unity engine: QualitySettings (kept values), Handheld (movies: none are here, so playing one
// ends at once) and UnityEngine.Profiling.Profiler (memory figures from the .NET runtime).
using System;

namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
        static int level;
    }

    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
    public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

    public static class Handheld
    {
        /// <summary>The movie files are not here: logs the call and returns, as a movie cancelled at once would.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie " + path + " (no movie here)");
            return true;
        }
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            return PlayFullScreenMovie(path, bgColor, controlMode);
        }
        public static void Vibrate() { }
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static long GetTotalAllocatedMemory() { return GC.GetTotalMemory(false); }
        public static long GetTotalReservedMemory() { return GC.GetGCMemoryInfo().HeapSizeBytes; }
        public static long GetTotalUnusedReservedMemory() { return Math.Max(0L, GetTotalReservedMemory() - GetTotalAllocatedMemory()); }
        public static long GetMonoHeapSize() { return GetTotalReservedMemory(); }
        public static long GetMonoUsedSize() { return GetTotalAllocatedMemory(); }
        public static int GetRuntimeMemorySize(Object o)
        {
            Texture t = o as Texture;
            return t != null ? t.width * t.height * 4 : 0;
        }
    }
}
