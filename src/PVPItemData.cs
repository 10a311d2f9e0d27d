/*
 * Pairs a PVP shop item id with the number bought, stored in a byte.
 */
using UnityEngine;

public struct PVPItemData
{
	public ushort id;
	public byte buyNum;
}
