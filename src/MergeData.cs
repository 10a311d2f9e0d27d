/*
 * Describes one merge recipe: the resulting item, button style, material entries and money cost.
 */
using UnityEngine;

public struct MergeData
{
	public ushort id;
	public ushort itemId;
	public uint itemStrId;
	public byte btnShowType;
	[myatt(4)]
	public MaterialData[] materialData;
	public uint compositeMoney;
}
