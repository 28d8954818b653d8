// Stand-in for the Unity engine: UnityEngine.Profiling.Profiler, its memory numbers taken from .NET's GC.
using System;
using System.Reflection;

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static long GetTotalAllocatedMemory() { return GC.GetTotalMemory(false); }
        public static long GetTotalReservedMemory() { return Math.Max(GC.GetGCMemoryInfo().TotalCommittedBytes, GetTotalAllocatedMemory()); }
        public static long GetTotalUnusedReservedMemory() { return GetTotalReservedMemory() - GetTotalAllocatedMemory(); }
        public static long GetMonoHeapSize() { return Math.Max(GC.GetGCMemoryInfo().HeapSizeBytes, GetMonoUsedSize()); }
        public static long GetMonoUsedSize() { return GC.GetTotalMemory(false); }

        /// <summary>An image's pixels at 4 bytes each (the stand-in's textures hold no pixel memory of their own).</summary>
        public static int GetRuntimeMemorySize(Object o)
        {
            if (o == null) return 0;
            PropertyInfo w = o.GetType().GetProperty("width"), h = o.GetType().GetProperty("height");
            if (w == null || h == null || w.PropertyType != typeof(int) || h.PropertyType != typeof(int)) return 0;
            return (int)w.GetValue(o) * (int)h.GetValue(o) * 4;
        }
    }
}
