// Stand-in for Unity's Time (UnityEngine): clocks advanced by EngineHost.Step with a fixed frame time.
namespace UnityEngine
{
    public static class Time
    {
        internal static double scaled, unscaled, fixedClock;
        internal static float delta, unscaledDelta;
        internal static int frames;
        internal static bool inFixedStep;
        static float scale = 1f;

        public static float time => (float)(inFixedStep ? fixedClock : scaled);
        public static float deltaTime => inFixedStep ? fixedDeltaTime : delta;
        /// <summary>
        /// This returns the raw frame delta, while Unity's smoothDeltaTime is smoothed over recent
        /// frames.
        /// </summary>
        public static float smoothDeltaTime => delta;
        public static float unscaledTime => (float)unscaled;
        public static float fixedTime => (float)fixedClock;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount => frames;
        public static float timeScale { get => scale; set => scale = value < 0f ? 0f : value; }
    }
}
