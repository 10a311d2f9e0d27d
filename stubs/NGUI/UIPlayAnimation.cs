// Stand-in for NGUI's UIPlayAnimation: plays the target animation (the engine plays nothing).
using UnityEngine;

public class UIPlayAnimation : MonoBehaviour
{
	public Animation target;

	// forward or back: the engine's animation keeps no direction, so both start the clip.
	public void Play(bool forward)
	{
		if (target == null) target = GetComponentInChildren<Animation>();
		if (target == null) return;
		if (!target.gameObject.activeSelf) target.gameObject.SetActive(true);
		target.Play();
	}
}
