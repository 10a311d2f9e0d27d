// Stand-in for NGUI's UIEventListener: keeps per-object event delegates and calls them when the events (method calls) come.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public object parameter;

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	public void OnClick() { if (onClick != null) onClick(gameObject); }

	public void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
