/*
 * Pairs a stage treasure identifier with a count, both 32-bit unsigned.
 */
using UnityEngine;

public struct StageTresure
{
	public uint m_ID;
	public uint m_Count;
}
