// Stand-in for UnityEngine.AudioClip, AudioSource and AudioListener: keep what is set on them; no sound is played.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float time;

		public bool isPlaying { get { return false; } }
		public void Play() { }
		public void Stop() { time = 0f; }
	}

	public sealed class AudioListener : Behaviour
	{
	}
}
