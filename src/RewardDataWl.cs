/*
 * Pairs a reward kind with one ushort parameter for that reward.
 */
using UnityEngine;

public struct RewardDataWl
{
	public EReward kind;
	public ushort parameters;
}
