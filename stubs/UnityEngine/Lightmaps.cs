// Stand-in for UnityEngine.LightmapSettings, LightmapData, LightmapsMode and LightProbes: keep the baked lighting handed to them.
namespace UnityEngine
{
	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
		public static LightmapsMode lightmapsMode;
		public static ColorSpace bakedColorSpace;
		public static LightProbes lightProbes;
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapFar;
		public Texture2D lightmapNear;
	}

	public enum LightmapsMode
	{
		Single = 0,
		Dual = 1,
		Directional = 2
	}

	public sealed class LightProbes : Object
	{
	}
}
