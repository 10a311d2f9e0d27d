// Stand-in for NGUI's UIPanel: keeps a panel's alpha, depth, sorting order and clip region; draws nothing.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] int mSortingOrder = 0;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int sortingOrder
	{
		get { return mSortingOrder; }
		set { mSortingOrder = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public float width { get { return mClipRange.z; } }

	public float height { get { return mClipRange.w; } }

	// The size of the clip region.
	public Vector2 GetViewSize() { return new Vector2(mClipRange.z, mClipRange.w); }

	// Sets the clip region to the rectangle whose bottom left is (x, y) in the panel's space.
	public void SetRect(float x, float y, float width, float height)
	{
		mClipRange = new Vector4(x + width * 0.5f, y + height * 0.5f, width, height);
	}

	// Nothing is drawn, so there is nothing to rebuild.
	public void Refresh() { }
}
