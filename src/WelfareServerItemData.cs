/*
 * Pairs an item id with an item count; NewWelfareData holds an array of these.
 */
using UnityEngine;

public struct WelfareServerItemData
{
	public ushort Item_ID;
	public ushort Item_Count;
}
