// Stand-in for Unity's UnityEngine.Time (fixed frame step from EngineLoop.DeltaTime), not the real engine.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;

        public static float deltaTime { get; private set; } = 0.02f;
        public static float time => (float)timeD;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            deltaTime = EngineLoop.DeltaTime * timeScale;
            timeD += deltaTime;
        }

        internal static void Reset()
        {
            timeD = 0;
            frameCount = 0;
            timeScale = 1f;
            deltaTime = EngineLoop.DeltaTime;
        }
    }
}
