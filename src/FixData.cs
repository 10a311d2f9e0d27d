/*
 * Plain record of a position in world space plus its row and column indices.
 */
using UnityEngine;

public class FixData
{
	public Vector3 m_FixPos;

	public int m_IndexH;

	public int m_IndexW;
}
