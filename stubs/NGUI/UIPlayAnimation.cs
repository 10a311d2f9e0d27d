// Stand-in for NGUI's UIPlayAnimation: plays a clip of the target animation forwards or backwards.
using System.Collections.Generic;
using UnityEngine;

public class UIPlayAnimation : MonoBehaviour
{
	public Animation target;
	public string clipName;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	public void Play(bool forward)
	{
		if (target == null) target = GetComponentInChildren<Animation>();
		if (target == null) return;
		if (!target.gameObject.activeSelf) target.gameObject.SetActive(true);
		if (string.IsNullOrEmpty(clipName)) target.Play();
		else target.Play(clipName);
		if (!target.isPlaying) EventDelegate.Execute(onFinished);
	}
}
