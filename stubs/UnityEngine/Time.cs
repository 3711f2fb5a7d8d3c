// Stand-in for Unity's UnityEngine.Time: the simulated clock that Player advances by a fixed step each frame.
namespace UnityEngine
{
    /// <summary>
    /// Reports the simulated unscaled clock as realtimeSinceStartup, rather than the wall clock
    /// Unity reads.
    /// </summary>
    public static class Time
    {
        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static double s_DeltaTime;
        internal static double s_UnscaledDeltaTime;
        internal static double s_FixedTime;
        internal static bool s_InFixedStep;
        internal static int s_FrameCount;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        public static float time { get { return (float)(s_InFixedStep ? s_FixedTime : s_Time); } }
        public static float deltaTime { get { return s_InFixedStep ? fixedDeltaTime : (float)s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return (float)s_UnscaledDeltaTime; } }
        public static float realtimeSinceStartup { get { return (float)s_UnscaledTime; } }
        public static int frameCount { get { return s_FrameCount; } }
    }
}
