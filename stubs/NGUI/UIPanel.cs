// Stand-in for NGUI's UIPanel: keeps a panel's alpha, depth, sorting order and clip region; draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public static List<UIPanel> list = new List<UIPanel>();

	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] int mSortingOrder = 0;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);

	public float alpha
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

	public void Refresh() { }

	protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); }

	protected virtual void OnDisable() { list.Remove(this); }
}
