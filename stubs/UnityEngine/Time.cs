// Part of the engine stand-in: the frame clock, advanced by EngineLoop.
namespace UnityEngine
{
    public class Time
    {
        static double timeValue, unscaledTimeValue;
        static float deltaTimeValue, unscaledDeltaTimeValue;

        public static float time { get { return (float)timeValue; } }
        public static float deltaTime { get { return deltaTimeValue; } }
        public static float unscaledTime { get { return (float)unscaledTimeValue; } }
        public static float unscaledDeltaTime { get { return unscaledDeltaTimeValue; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTimeValue = dt;
            // deltaTime is not capped here, unlike Unity, which limits it by
            // Time.maximumDeltaTime.
            deltaTimeValue = dt * timeScale;
            timeValue += deltaTimeValue;
            unscaledTimeValue += dt;
        }

        internal static void ResetState()
        {
            timeValue = unscaledTimeValue = 0;
            deltaTimeValue = unscaledDeltaTimeValue = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
