// Stand-in for UnityEngine.Light, LightShadows and Projector: keep their settings; nothing is lit or projected.
namespace UnityEngine
{
	public sealed class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
		public float shadowStrength = 1f;
		public LightShadows shadows;
	}

	public enum LightShadows
	{
		None = 0,
		Hard = 1,
		Soft = 2
	}

	public sealed class Projector : Behaviour
	{
		public float fieldOfView = 60f;
	}
}
