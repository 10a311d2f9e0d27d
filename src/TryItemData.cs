/*
 * Locates a trial item by bag index and item index, with its id and count.
 */
using UnityEngine;

public struct TryItemData
{
	public ushort itemId;
	public byte bagIndex;
	public ushort itemIndex;
	public ushort itemNum;
}
