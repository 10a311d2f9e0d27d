/*
 * Pairs a welfare item id with the count of that item.
 */
using UnityEngine;

public struct WelfareData
{
	public ushort Item_ID;
	public ushort Item_Count;
}
