// Stand-in for NGUI's UIPlaySound: plays its clip when the object is clicked (a call to OnClick); the engine plays nothing.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;
	public float volume = 1f;
	public float pitch = 1f;

	public void OnClick()
	{
		if (enabled) NGUITools.PlaySound(audioClip, volume, pitch);
	}
}
