// Stand-in for UnityEngine.Time (the Unity engine is not available here).
// The host advances it once a frame (EngineHost.Frame).
namespace UnityEngine {
    public static class Time {
        static float s_TimeScale = 1f;

        // The frame's duration scaled by timeScale.
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        // Scaled seconds since the start.
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float dt) {
            unscaledDeltaTime = dt;
            deltaTime = dt * s_TimeScale;
            time += deltaTime;
            unscaledTime += dt;
            frameCount++;
        }

        internal static void Reset() {
            s_TimeScale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
            unscaledTime = 0f;
            frameCount = 0;
        }
    }
}
