// Stand-in for NGUI's UIRect: what widgets and panels share (alpha, cached transform, the parent rectangle).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	public Transform cachedTransform { get { return transform; } }

	// The nearest widget or panel above this one.
	public UIRect parent
	{
		get
		{
			Transform t = transform.parent;
			while (t != null)
			{
				UIRect rect = t.GetComponent<UIRect>();
				if (rect != null) return rect;
				t = t.parent;
			}
			return null;
		}
	}
}
