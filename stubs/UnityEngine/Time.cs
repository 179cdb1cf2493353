// Stand-in for UnityEngine (Unity engine): Time. Game time advances by EngineLoop.FixedStep per frame
// (scaled by timeScale); realtimeSinceStartup is real wall time.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public class Time
    {
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        internal static int s_FrameCount;
        static float s_Time;
        static float s_DeltaTime = 1f / 30f;
        static float s_UnscaledTime;
        static float s_UnscaledDeltaTime = 1f / 30f;
        static float s_TimeScale = 1f;
        static float s_FixedDeltaTime = 0.02f;
        static float s_FixedTime;
        static float s_LevelLoadTime;

        internal static void BeginFrame(float step)
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = step;
            s_UnscaledTime += step;
            s_DeltaTime = Math.Min(step * s_TimeScale, maximumDeltaTime * Math.Max(1f, s_TimeScale));
            s_Time += s_DeltaTime;
            s_FixedTime = s_Time;
        }

        internal static void ResetClock()
        {
            s_FrameCount = 0;
            s_Time = 0f;
            s_UnscaledTime = 0f;
            s_FixedTime = 0f;
            s_LevelLoadTime = 0f;
            s_TimeScale = 1f;
            s_DeltaTime = EngineLoop.FixedStep;
            s_UnscaledDeltaTime = EngineLoop.FixedStep;
        }

        public static float time { get { return s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        public static float unscaledTime { get { return s_UnscaledTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        /// <summary>
        /// No smoothing is done here, so this equals deltaTime, while Unity averages recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return s_DeltaTime; } }
        public static float fixedTime { get { return s_FixedTime; } }
        public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }
        public static int frameCount { get { return s_FrameCount; } }
        public static int renderedFrameCount { get { return s_FrameCount; } }
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set
            {
                if (value < 0f) { Debug.LogError("Time.timeScale can't be negative"); return; }
                s_TimeScale = value;
            }
        }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = Math.Max(value, 0.0001f); }
        }

        public static float maximumDeltaTime { get; set; } = 1f / 3f;

        /// <summary>
        /// Nothing in this stub reads this value, while Unity makes each frame advance time by
        /// 1/captureFramerate when it is set.
        /// </summary>
        public static int captureFramerate { get; set; }
    }
}
