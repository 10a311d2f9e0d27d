// Stand-in for UnityEngine.ParticleSystem: keeps its settings and whether it was told to play; emits nothing.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public float emissionRate = 10f;
		public Color startColor = Color.white;
		public float startSize = 1f;
		public float startLifetime = 5f;
		public float startDelay;
		public float playbackSpeed = 1f;
		public bool loop = true;
		public bool playOnAwake = true;
		public float duration = 5f;
		public float time;
		bool m_Playing;
		bool m_Paused;

		public bool isPlaying { get { return m_Playing; } }
		public bool isStopped { get { return !m_Playing && !m_Paused; } }

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			m_Playing = true;
			m_Paused = false;
			if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(false);
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			m_Playing = false;
			m_Paused = false;
			time = 0f;
			if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Stop(false);
		}
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren)
		{
			if (m_Playing) { m_Playing = false; m_Paused = true; }
			if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Pause(false);
		}
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Simulate(float t, bool withChildren, bool restart)
		{
			time = restart ? t : time + t;
			m_Playing = false;
			m_Paused = true;
			if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Simulate(t, false, restart);
		}
	}
}
