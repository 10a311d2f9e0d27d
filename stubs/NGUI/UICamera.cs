// Stand-in for NGUI's UICamera: the UI's event camera; with nothing drawn, a pointer ray hits only the widget under the host's finger (FrameLoop.Pointed).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
	}

	static List<UICamera> list = new List<UICamera>();

	public static Camera currentCamera;
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static GameObject hoveredObject;

	// The camera of the first enabled UICamera.
	public static Camera mainCamera
	{
		get
		{
			for (int i = 0; i < list.Count; ++i)
			{
				if (list[i] == null || !list[i].enabled) continue;
				Camera cam = list[i].GetComponent<Camera>();
				if (cam != null) return cam;
			}
			return null;
		}
	}

	// Nothing is drawn, so a screen point lies on the object the host's finger is on, if any.
	public static bool Raycast(Vector3 inPos)
	{
		currentTouch.pos = new Vector2(inPos.x, inPos.y);
		hoveredObject = FrameLoop.Pointed;
		return hoveredObject != null;
	}

	void Awake() { if (currentCamera == null) currentCamera = GetComponent<Camera>(); }

	void OnEnable() { if (!list.Contains(this)) list.Add(this); }

	void OnDisable() { list.Remove(this); }
}
