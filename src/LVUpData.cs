/*
 * Holds level-up data for one level, with three uint arrays marked by myatt attributes.
 */
using UnityEngine;

public struct LVUpData
{
	public ushort level;
	public uint levelStarStr;
	[myatt(6)]
	public uint[] countUp;
	[myatt(4)]
	public uint[] nextLvOpen;
	[myatt(4)]
	public uint[] curLvOpen;
}
