// Stand-in for UnityEngine.RenderSettings and FogMode: keep the scene's fog and ambient settings.
namespace UnityEngine
{
	public static class RenderSettings
	{
		public static bool fog;
		public static FogMode fogMode = FogMode.ExponentialSquared;
		public static Color fogColor = Color.gray;
		public static float fogDensity = 0.01f;
		public static float fogStartDistance;
		public static float fogEndDistance = 300f;
		public static Color ambientLight = Color.gray;
		public static float haloStrength = 0.5f;
		public static float flareStrength = 1f;
		public static float flareFadeSpeed = 3f;
	}

	public enum FogMode
	{
		Linear = 1,
		Exponential = 2,
		ExponentialSquared = 3
	}
}
