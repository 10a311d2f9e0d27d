// Stand-in for the legacy particles (ParticleEmitter, ParticleAnimator, ParticleRenderer, Particle): keep their settings; no particle is made.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public bool emit = true;
		public float minSize = 0.1f;
		public float maxSize = 0.1f;
		public float minEnergy = 3f;
		public float maxEnergy = 3f;
		public float minEmission = 50f;
		public float maxEmission = 50f;
		public Particle[] particles = new Particle[0];

		public int particleCount { get { return particles.Length; } }
		public void Emit() { }
		public void ClearParticles() { particles = new Particle[0]; }
	}

	public sealed class ParticleAnimator : Component
	{
		public float sizeGrow;
		public bool autodestruct;
	}

	public class ParticleRenderer : Renderer
	{
	}

	public struct Particle
	{
		public Vector3 position;
		public Vector3 velocity;
		public float energy;
		public float startEnergy;
		public float size;
		public float rotation;
		public float angularVelocity;
		public Color color;
	}
}
