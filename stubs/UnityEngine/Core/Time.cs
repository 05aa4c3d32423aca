// Stand-in for Unity's Time: fixed 1/60 s frames, scaled by timeScale, advanced by the engine loop;
// inside the fixed step, deltaTime is fixedDeltaTime, as in Unity.
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameLength = 1f / 60f;

        public static float timeScale { get; set; } = 1f;

        public static float deltaTime => InFixedStep ? fixedDeltaTime : FrameLength * timeScale;

        internal static bool InFixedStep;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float time { get; internal set; }

        public static float unscaledTime { get; internal set; }

        public static float realtimeSinceStartup => unscaledTime;

        public static int frameCount { get; internal set; }

        internal static void ResetStandIn()
        {
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            time = unscaledTime = 0f;
            frameCount = 0;
            InFixedStep = false;
        }
    }
}
