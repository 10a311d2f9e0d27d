// Stand-in for NGUI's UICenterOnChild: springs the scroll view so that a chosen child sits in the middle of the panel.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	/// <summary>
	/// Private here, while NGUI makes it public.
	/// </summary>
	[SerializeField] float springStrength = 8f;
	public SpringPanel.OnFinished onFinished;
	public OnCenterCallback onCenter;

	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	/// <summary>
	/// Centres only when enabled; NGUI's UICenterOnChild also recentres after each drag through the
	/// scroll view's onDragFinished.
	/// </summary>
	void OnEnable() { Recenter(); }

	// Centres on the active child nearest the middle of the panel.
	void Recenter()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv == null || sv.panel == null) return;
		Vector3 center = PanelCenter(sv.panel);
		Transform panelTrans = sv.panel.transform;
		Transform trans = transform;
		Transform closest = null;
		float min = float.MaxValue;
		for (int i = 0; i < trans.childCount; ++i)
		{
			Transform t = trans.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			float sqr = (panelTrans.InverseTransformPoint(t.position) - center).sqrMagnitude;
			if (sqr < min)
			{
				min = sqr;
				closest = t;
			}
		}
		CenterOn(closest);
	}

	static Vector3 PanelCenter(UIPanel panel)
	{
		Vector4 clip = panel.baseClipRegion;
		Vector2 co = panel.clipOffset;
		return new Vector3(clip.x + co.x, clip.y + co.y, 0f);
	}

	public void CenterOn(Transform target)
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv == null || sv.panel == null || target == null) return;
		Transform panelTrans = sv.panel.transform;
		Vector3 offset = panelTrans.InverseTransformPoint(target.position) - PanelCenter(sv.panel);
		if (sv.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
		else if (sv.movement == UIScrollView.Movement.Vertical) offset.x = 0f;
		offset.z = 0f;

		mCenteredObject = target.gameObject;
		SpringPanel.Begin(sv.panel.gameObject, panelTrans.localPosition - offset, springStrength).onFinished = onFinished;
		if (onCenter != null) onCenter(mCenteredObject);
	}
}
