/*
 * Holds a puzzle reward id with an array of nested condition-and-reward pairs.
 */
using UnityEngine;

public struct TownPuzzleRewardData
{
	public byte Id;
	[myatt(3)]
	public TownPuzzleRewardData.AchieveRewardData[] reward;

	public struct AchieveRewardData
	{
		public ushort condition;
		public ushort reward;
	}
}
