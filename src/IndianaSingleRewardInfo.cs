/// <summary>
/// The outcome of one treasure hunt or find run, handed to UIIndianaSingleRunReward.
/// </summary>
public class IndianaSingleRewardInfo
{
	public EIndianaType IndianaType;
	public EFightResult FightResultType;
	public bool IsGetShard;
	public ushort TargetShardID;
}
