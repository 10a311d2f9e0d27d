/*
 * Holds what a warrior icon shows: icon id, level, rank and death state.
 */
using UnityEngine;

public struct WarriorIconData
{
	public ushort Icon;
	public ushort Level;
	public byte Rank;
	public bool Death;
}
