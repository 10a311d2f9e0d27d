/*
 * Per-stage settings: a stage number, a bar time, and a range for numbers.
 */
using UnityEngine;

public class PartData
{
	public byte m_PartNum;

	public float m_BarTime;

	public Vector2 m_NumRange;
}
