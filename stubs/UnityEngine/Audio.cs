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
		public void Pause() { }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}
}
