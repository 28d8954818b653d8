// Stand-in for the Unity engine: Time, a fixed 1/30 s a frame (PLAN.md).
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameSeconds = 1f / 30f;
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = FrameSeconds;
        public static float fixedUnscaledDeltaTime { get { return FrameSeconds; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedTime { get { return time; } }
        public static float timeSinceLevelLoad { get { return time; } }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get { return Engine.FrameCount; } }
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static int captureFramerate { get; set; }

        internal static void advance()
        {
            unscaledDeltaTime = FrameSeconds;
            deltaTime = FrameSeconds * timeScale;
            unscaledTime += FrameSeconds;
            time += deltaTime;
        }
    }
}
