/*
 * Describes one mission: display references, sort and reset settings, a condition with its
 * parameter array, one reward, a UI target and an icon name.
 */
using UnityEngine;

public struct MissionData
{
	public ushort Id;
	public byte Seitch;
	public byte Type;
	public uint Name;
	public uint Explanation;
	public EMissionSort Sort;
	public byte Reset;
	public ushort FlagId;
	public EMissionType Condition;
	[myatt(3)]
	public uint[] Parametric;
	public RewardData Reward;
	public byte Fraction;
	public byte GoUI;
	public string ICon;
}
