// Stand-in for the legacy particles (ParticleEmitter, ParticleAnimator, Particle): keep their settings; no particle is made.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public float maxSize = 0.1f;
		public float minEnergy = 3f;
		public float maxEnergy = 3f;
		public float minEmission = 50f;
		public float maxEmission = 50f;
		public Particle[] particles = new Particle[0];
	}

	public sealed class ParticleAnimator : Component
	{
		public float sizeGrow;
	}

	public struct Particle
	{
		public Vector3 position;
		public float size;
		public float rotation;
	}
}
