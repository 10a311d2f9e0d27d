// Stand-in for NGUI's NGUITools: helpers that act on the engine's objects.
using UnityEngine;

public static class NGUITools
{
	// The volume of the UI's sounds, 0 to 1.
	public static float soundVolume = 1f;

	internal static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		volume *= soundVolume;
		if (clip == null || volume <= 0.01f) return null;
		Camera cam = Camera.main;
		if (cam == null) return null;
		AudioSource source = cam.GetComponent<AudioSource>();
		if (source == null) source = cam.gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		// Play restarts the main camera's single source, so a new sound cuts off the one playing;
		// NGUI's PlayOneShot lets sounds overlap.
		source.Play();
		return source;
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static T AddMissingComponent<T>(this GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		return comp;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		Transform t = go.transform;
		while (t != null)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
			t = t.parent;
		}
		return null;
	}
}
