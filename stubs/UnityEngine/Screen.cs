// Stand-in for UnityEngine.Screen: a fixed-size window that keeps what is set on it.
namespace UnityEngine
{
	public sealed class Screen
	{
		static int s_Width = 1280;
		static int s_Height = 720;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }

		public static int sleepTimeout { get; set; }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
	}
}
