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

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	// A widget is never smaller than 2 x 2.
	public int width { get { return mWidth; } set { mWidth = Mathf.Max(value, 2); } }

	public int height { get { return mHeight; } set { mHeight = Mathf.Max(value, 2); } }

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	// Where the pivot lies inside the widget: (0,0) is the bottom left, (1,1) the top right.
	protected Vector2 pivotOffset
	{
		get
		{
			float x = 0.5f;
			float y = 0.5f;
			if (mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft) x = 0f;
			else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) x = 1f;
			if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) y = 0f;
			else if (mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight) y = 1f;
			return new Vector2(x, y);
		}
	}

	// Sizes the widget and places it so that its bottom left is (x, y) in its parent's space.
	public void SetRect(float x, float y, float width, float height)
	{
		this.width = Mathf.RoundToInt(width);
		this.height = Mathf.RoundToInt(height);
		Vector2 po = pivotOffset;
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(x + po.x * this.width, y + po.y * this.height, pos.z);
	}

	// Fits the box collider on the widget's object, if any, to the widget's rectangle.
	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		Vector2 po = pivotOffset;
		box.center = new Vector3((0.5f - po.x) * mWidth, (0.5f - po.y) * mHeight, box.center.z);
		box.size = new Vector3(mWidth, mHeight, box.size.z);
	}
}
