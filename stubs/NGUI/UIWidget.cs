// Stand-in for NGUI's UIWidget: keeps a widget's colour, alpha, depth, size and pivot; draws nothing.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	protected bool mChanged = true;

	public Color color
	{
		get { return mColor; }
		set
		{
			if (mColor != value)
			{
				mColor = value;
				mChanged = true;
			}
		}
	}

	public override float alpha
	{
		get { return mColor.a; }
		set
		{
			if (mColor.a != value)
			{
				mColor.a = value;
				mChanged = true;
			}
		}
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { if (mPivot != value) { mPivot = value; mChanged = true; } }
	}

	public int depth
	{
		get { return mDepth; }
		set { if (mDepth != value) { mDepth = value; mChanged = true; } }
	}

	public int width
	{
		get { return mWidth; }
		set { int v = Mathf.Max(value, minWidth); if (mWidth != v) { mWidth = v; mChanged = true; } }
	}

	public int height
	{
		get { return mHeight; }
		set { int v = Mathf.Max(value, minHeight); if (mHeight != v) { mHeight = v; mChanged = true; } }
	}

	public virtual int minWidth { get { return 2; } }

	public virtual int minHeight { get { return 2; } }

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	// Sizes the widget and places it so that its bottom left is (x, y) in its parent's space.
	public void SetRect(float x, float y, float width, float height)
	{
		this.width = Mathf.RoundToInt(width);
		this.height = Mathf.RoundToInt(height);
		float px = 0.5f;
		float py = 0.5f;
		if (mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft) px = 0f;
		else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) px = 1f;
		if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) py = 0f;
		else if (mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight) py = 1f;
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(x + px * this.width, y + py * this.height, pos.z);
	}

	// Fits the box collider on the widget's object, if any, to the widget's rectangle.
	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		float px = 0.5f;
		float py = 0.5f;
		if (mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft) px = 0f;
		else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) px = 1f;
		if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) py = 0f;
		else if (mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight) py = 1f;
		box.center = new Vector3((0.5f - px) * mWidth, (0.5f - py) * mHeight, box.center.z);
		box.size = new Vector3(mWidth, mHeight, box.size.z);
	}

	public virtual void MarkAsChanged() { mChanged = true; }

	public virtual void MakePixelPerfect() { }
}
