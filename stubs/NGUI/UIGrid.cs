// Stand-in for NGUI's UIGrid: places its active children in rows and columns of cellWidth x cellHeight when repositioned.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	// Cells a line holds before the next line starts; 0 puts all in one line.
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	bool mReposition = false;

	void Start() { Reposition(); }

	// Turning the grid on again lays its children out anew on the next frame.
	void OnEnable() { mReposition = true; }

	void Update()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	// Horizontal fills each row left to right, then goes down a row; Vertical fills each column downwards, then goes right.
	public void Reposition()
	{
		mReposition = false;
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (t != null && t.gameObject.activeSelf) list.Add(t);
		}
		int x = 0;
		int y = 0;
		for (int i = 0; i < list.Count; ++i)
		{
			Transform t = list[i];
			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y, depth) :
				new Vector3(cellWidth * y, -cellHeight * x, depth);

			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
