/*
 * Pairs an NPC data id with a level value, both ushort.
 */
using UnityEngine;

public struct SimpleNpcAppearanceData
{
	public ushort DataID;
	public ushort Level;
}
