/*
 * Pairs an NPC id with its level, the level stored as a byte.
 */
using UnityEngine;

public struct TansportNpcData
{
	public ushort NpcId;
	public byte NpcLv;
}
