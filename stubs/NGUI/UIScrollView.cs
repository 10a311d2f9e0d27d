// Stand-in for NGUI's UIScrollView: moves its panel's content against the panel's clip region; no pointer drags it.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public OnDragNotification onDragFinished;
	public OnDragNotification onMomentumMove;

	protected UIPanel mPanel;
	protected bool mDragging = false;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public bool isDragging { get { return mDragging; } }

	bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || movement == Movement.Custom; } }

	bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted || movement == Movement.Custom; } }

	// The corners of every widget under the scroll view, in the scroll view's own space.
	bool GetContentBounds(out Vector3 min, out Vector3 max)
	{
		min = Vector3.zero;
		max = Vector3.zero;
		bool found = false;
		Transform myTrans = transform;
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		for (int i = 0; i < widgets.Length; ++i)
		{
			UIWidget w = widgets[i];
			if (w == null || !w.gameObject.activeInHierarchy) continue;
			Vector2 po = PivotOffset(w.pivot);
			float x0 = -po.x * w.width;
			float y0 = -po.y * w.height;
			Transform wt = w.transform;
			for (int c = 0; c < 4; ++c)
			{
				Vector3 corner = new Vector3(x0 + ((c & 1) != 0 ? w.width : 0f), y0 + ((c & 2) != 0 ? w.height : 0f), 0f);
				Vector3 p = myTrans.InverseTransformPoint(wt.TransformPoint(corner));
				if (!found)
				{
					min = p;
					max = p;
					found = true;
				}
				else
				{
					min = Vector3.Min(min, p);
					max = Vector3.Max(max, p);
				}
			}
		}
		return found;
	}

	// Where the pivot lies inside the widget: (0,0) is the bottom left, (1,1) the top right.
	static Vector2 PivotOffset(UIWidget.Pivot pv)
	{
		float x = 0.5f;
		float y = 0.5f;
		if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.BottomLeft) x = 0f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) x = 1f;
		if (pv == UIWidget.Pivot.BottomLeft || pv == UIWidget.Pivot.Bottom || pv == UIWidget.Pivot.BottomRight) y = 0f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) y = 1f;
		return new Vector2(x, y);
	}

	// Moves the content by `relative`, keeping the clip region where it was on screen.
	void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null)
		{
			Vector2 co = p.clipOffset;
			co.x -= relative.x;
			co.y -= relative.y;
			p.clipOffset = co;
		}
	}

	// 0 shows the start (left, top) of the content, 1 its end (right, bottom).
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		if (p == null) return;
		Vector3 min, max;
		if (!GetContentBounds(out min, out max)) return;

		Vector4 clip = p.baseClipRegion;
		Vector2 co = p.clipOffset;
		float hw = clip.z * 0.5f;
		float hh = clip.w * 0.5f;
		float cx = co.x + clip.x;
		float cy = co.y + clip.y;

		float toX = cx;
		float toY = cy;
		if (canMoveHorizontally) toX = (max.x - min.x > clip.z) ? Mathf.Lerp(min.x + hw, max.x - hw, x) : min.x + hw;
		if (canMoveVertically) toY = (max.y - min.y > clip.w) ? Mathf.Lerp(max.y - hh, min.y + hh, y) : max.y - hh;

		MoveRelative(new Vector3(cx - toX, cy - toY, 0f));
	}

	public void ResetPosition()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
		SetDragAmount(0f, 0f, false);
	}
}
