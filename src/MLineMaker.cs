/*
 * Draws up to four grid points as a path of sprite segments, where segment i joins point i to
 * point i+1, shows it for 0.2 seconds and then hides it. Init must run first, because it sets the
 * cell size and the one-unit offset that LineStart uses.
 */
using UnityEngine;
using System.Collections;

public class MLineMaker:MonoBehaviour {
	const byte m_LineWith = 2;
	[SerializeField]
	private UISprite[] m_LinePart;
	private bool Show = false;
	private byte m_Cube_Side_length;
	
	private byte m_LineShift { get { return m_LineShift_HIDE;} }
	private byte m_LineShift_HIDE;
	public struct LinePoint { //型態
		public byte m_X;
		public byte m_Y;
		public bool m_InUse;
	}
	private LinePoint[] m_Point = new LinePoint[4];
	
	public void Init (byte i_CubeSideLength){
		m_Cube_Side_length = i_CubeSideLength;
		LocationCounter ();
	}
	void LocationCounter () {
		m_LineShift_HIDE = 1;
	}
	
	public IEnumerator SETPOINT(LinePoint[] i_LP){
		if (i_LP != null) {
			m_Point = i_LP;
			DrawLine ();
			yield return new WaitForSeconds (.2f);
			HIDE ();
		}
	}
	void HIDE () {
		for (int i=0; i<m_LinePart.Length; i++)
			m_LinePart [i].gameObject.SetActive (false);
	}
	public void DrawLine () {
		Vector3[] point = new Vector3[4];
		// m_Point needs at least m_LinePart.Length + 1 entries, and point holds only four.
		for (int i = 0; i < m_Point.Length; i++)
			point [i] = LineStart (m_Point [i]);
		for (int i = 0; i < m_LinePart.Length; i++) {
			if(!m_Point[i+1].m_InUse){
				m_LinePart [i].gameObject.SetActive (false);
				continue;
			}
			m_LinePart [i].gameObject.SetActive (true);
			// Anchors the sprite at whichever endpoint has the smaller X or Y.
			if (m_Point [i].m_X < m_Point [i + 1].m_X
				|| m_Point [i].m_Y < m_Point [i + 1].m_Y)
				m_LinePart [i].transform.localPosition = point [i];
			else
				m_LinePart [i].transform.localPosition = point [i + 1];
			int side = m_Point [i + 1].m_X - m_Point [i].m_X;
			side = side < 0?-side:side;
			// Each axis gets the cell distance times the side length, or the 2-unit line width if
			// it is unchanged; for example, with side 40, (1,3) to (4,3) gives 120 by 2.
			m_LinePart[i].width = side>0?side*m_Cube_Side_length:m_LineWith;
			side = m_Point [i + 1].m_Y - m_Point [i].m_Y;
			side = side < 0?-side:side;
			m_LinePart[i].height = side>0?side*m_Cube_Side_length:m_LineWith;
		}
	}
	void SetSpriteArea (byte i_Index) { // 切線，未用到
		
	}
	/// <summary>
	/// For example, with side 40, point (2,3) gives (79, -119); y is negated, so higher row numbers
	/// go downward.
	/// </summary>
	Vector3 LineStart (LinePoint i_point) {
		Vector3 Pos = new Vector3 ((float)(i_point.m_X * m_Cube_Side_length - m_LineShift) ,
			(float)-(i_point.m_Y * m_Cube_Side_length - m_LineShift) );
		return Pos;
	}
}
