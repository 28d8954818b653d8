// Stand-in for the Unity engine: Time, a fixed 1/30 s a frame; timeScale scales it, fixed steps
// of fixedDeltaTime follow the scaled time, and inside them deltaTime reads fixedDeltaTime, as in Unity.
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameSeconds = 1f / 30f;
        static float dt, fixedAt;
        static bool inFixed;
        static int steps;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : dt; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = FrameSeconds;
        public static float time { get { return inFixed ? fixedAt : scaledTime; } }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        static float scaledTime;

        internal static void advance()
        {
            unscaledDeltaTime = FrameSeconds;
            dt = System.Math.Min(FrameSeconds, maximumDeltaTime) * timeScale;
            unscaledTime += FrameSeconds;
            scaledTime += dt;
        }

        // The next fixed step, if the scaled time has reached it; the loop is bounded by maximumDeltaTime.
        internal static bool fixedStep()
        {
            float step = fixedDeltaTime > 1e-4f ? fixedDeltaTime : 1e-4f;
            if (fixedAt + step > scaledTime + 1e-5f) { inFixed = false; steps = 0; return false; }
            if (++steps > 100) { fixedAt = scaledTime; inFixed = false; steps = 0; return false; }
            fixedAt += step;
            inFixed = true;
            return true;
        }
        internal static void fixedDone() { inFixed = false; }
    }
}
