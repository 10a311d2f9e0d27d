// Stand-in for UnityEngine.Light and Projector: keep their settings; nothing is lit or projected.
namespace UnityEngine
{
	public sealed class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
		public float shadowStrength = 1f;
	}

	public sealed class Projector : Behaviour
	{
		public float fieldOfView = 60f;
	}
}
