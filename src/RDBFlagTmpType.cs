/*
 * Pairs an event identifier with a 32-bit status value for that event.
 */
using UnityEngine;

public struct RDBFlagTmpType
{
	public ushort m_EventID;
	public uint m_EventStatus;
}
