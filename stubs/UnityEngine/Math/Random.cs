// Stand-in for the Unity engine: Random, deterministic (a System.Random with a fixed seed, re-seedable).
using System;

namespace UnityEngine
{
    public static class Random
    {
        public const int DefaultSeed = 12345;
        static int currentSeed = DefaultSeed;
        static System.Random rng = new System.Random(DefaultSeed);

        public static int seed
        {
            get { return currentSeed; }
            set { InitState(value); }
        }

        public static void InitState(int seed)
        {
            currentSeed = seed;
            rng = new System.Random(seed);
        }

        // A float in [0, 1], both ends included.
        public static float value { get { return rng.Next(0, 16777217) / 16777216f; } }

        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (maxInclusive - minInclusive) * value; }

        // An int in [min, max); when max < min, in (max, min]; min when equal.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive) return (int)(minInclusive + (long)(rng.NextDouble() * ((long)maxExclusive - minInclusive)));
            return (int)(minInclusive - (long)(rng.NextDouble() * ((long)minInclusive - maxExclusive)));
        }

    }
}
