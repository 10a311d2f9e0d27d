// Stand-in for NGUI's UIWidget: keeps a widget's colour, alpha, depth, size and pivot; draws nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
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

	public float alpha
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

	public virtual void MarkAsChanged() { mChanged = true; }

	public virtual void MakePixelPerfect() { }
}
