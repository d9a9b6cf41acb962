// Plain stand-in for Unity's Time: every frame is a fixed 1/30 s of real time, scaled by
// timeScale for game time, so runs are the same every time. EngineLoop advances it.
namespace UnityEngine
{
    /// <summary>Frame timing; one frame is 1/30 s (scaled by timeScale for game time).</summary>
    public static class Time
    {
        /// <summary>The unscaled length of one frame.</summary>
        internal const double Step = 1.0 / 30.0;

        internal static double timeD;
        internal static double realD;
        private static float deltaTimeValue = (float)Step;
        private static float unscaledDeltaTimeValue = (float)Step;
        private static float timeScaleValue = 1f;
        private static int frames;

        public static float deltaTime
        {
            get { return deltaTimeValue; }
        }

        public static float unscaledDeltaTime
        {
            get { return unscaledDeltaTimeValue; }
        }

        /// <summary>The physics step of this frame: the frame's scaled step.</summary>
        public static float fixedDeltaTime
        {
            get { return deltaTimeValue; }
        }

        public static float time
        {
            get { return (float)timeD; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)realD; }
        }

        public static int frameCount
        {
            get { return frames; }
        }

        public static float timeScale
        {
            get { return timeScaleValue; }
            set { timeScaleValue = value < 0f ? 0f : value; }
        }

        internal static void BeginFrame()
        {
            frames++;
            deltaTimeValue = (float)(Step * timeScaleValue);
            unscaledDeltaTimeValue = (float)Step;
            timeD += Step * timeScaleValue;
            realD += Step;
        }

        internal static void Reset()
        {
            timeD = 0;
            realD = 0;
            frames = 0;
            timeScaleValue = 1f;
            deltaTimeValue = (float)Step;
            unscaledDeltaTimeValue = (float)Step;
        }
    }
}
