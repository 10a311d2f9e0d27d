// Stand-in for the legacy particles (ParticleEmitter, ParticleAnimator, ParticleRenderer, Particle): keep their settings; no particle is made.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public bool emit = true;
		public float maxSize = 0.1f;
		public float minEnergy = 3f;
		public float maxEnergy = 3f;
		public float minEmission = 50f;
		public float maxEmission = 50f;
		public Particle[] particles = new Particle[0];

		public void Emit() { }
	}

	public sealed class ParticleAnimator : Component
	{
		public float sizeGrow;
	}

	public class ParticleRenderer : Renderer
	{
	}

	public struct Particle
	{
		public Vector3 position;
		public float energy;
		public float size;
		public float rotation;
		public Color color;
	}
}
