// Stand-in for Unity's UnityEngine.Time. The engine advances it by each Step's length: game time scaled by timeScale,
// fixed time in fixedDeltaTime steps (inside FixedUpdate, time and deltaTime are the fixed ones, as in Unity),
// unscaled and "real" time by the unscaled length.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledD, fixedTimeD, levelLoadD;
        internal static bool inFixed;
        static float delta, unscaledDelta, scale = 1f;

        public static float deltaTime => inFixed ? fixedDeltaTime : delta;
        public static float unscaledDeltaTime => unscaledDelta;
        public static float time => (float)(inFixed ? fixedTimeD : timeD);
        public static float fixedTime => (float)fixedTimeD;
        public static float unscaledTime => (float)unscaledD;
        public static float realtimeSinceStartup => (float)unscaledD;
        public static float timeSinceLevelLoad => (float)((inFixed ? fixedTimeD : timeD) - levelLoadD);
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get => scale;
            set => scale = value < 0f ? 0f : value;
        }

        internal static void BeginFrame(float seconds)
        {
            frameCount++;
            unscaledDelta = seconds;
            delta = seconds * scale;
            timeD += delta;
            unscaledD += seconds;
        }

        internal static void Reset()
        {
            timeD = unscaledD = fixedTimeD = levelLoadD = 0;
            inFixed = false;
            delta = unscaledDelta = 0f;
            scale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
