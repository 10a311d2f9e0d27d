// Stand-in for UnityEngine.Time: follows the frames that FrameLoop runs.
using System.Diagnostics;

namespace UnityEngine
{
	public class Time
	{
		static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		internal static bool s_FirstFrame = true;
		internal static float s_LastFrameRealtime;
		internal static float s_LevelLoadTime;
		static float s_TimeScale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		internal const float maximumDeltaTime = 0.333333343f;
		public static int frameCount { get; private set; }


		public static float realtimeSinceStartup { get { return NowRealtime(); } }
		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static float NowRealtime() { return (float)s_Clock.Elapsed.TotalSeconds; }

		internal static void Advance(float unscaled)
		{
			s_FirstFrame = false;
			s_LastFrameRealtime = NowRealtime();
			frameCount++;
			unscaledDeltaTime = unscaled;
			unscaledTime += unscaled;
			deltaTime = unscaled * s_TimeScale;
			time += deltaTime;
		}
	}
}
