// Stand-in for UnityEngine.Handheld and its movie enums: there is no device to vibrate and no screen to play a movie on.
namespace UnityEngine
{
	public static class Handheld
	{
		public static void Vibrate() { }
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { return false; }
	}

	public enum FullScreenMovieControlMode
	{
		Full = 0,
		Minimal = 1,
		CancelOnInput = 2,
		Hidden = 3
	}

	public enum FullScreenMovieScalingMode
	{
		None = 0,
		AspectFit = 1,
		AspectFill = 2,
		Fill = 3
	}
}
