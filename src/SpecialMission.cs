/*
 * Holds a mission id with an array of nested type-and-result byte pairs.
 */
using UnityEngine;

public struct SpecialMission
{
	public ushort Id;
	[myatt(3)]
	public SpecialMission.RSMission[] _Data;

	public struct RSMission
	{
		public byte Type;
		public byte Result;
	}
}
