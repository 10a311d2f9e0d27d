/*
 * Gives one world ranking reward band: upper and lower rank bounds with silver, gold and token
 * amounts.
 */
using UnityEngine;

public struct WorldRewardData
{
	public ushort ID;
	public byte RewardKind;
	public ushort RankingUpperBound;
	public ushort RankingLowerBound;
	public uint SilverMoneyAmount;
	public uint GoldMoneyAmount;
	public uint BattleAchievementToken;
}
