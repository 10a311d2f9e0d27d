/// <summary>
/// Index into RewardData.parameters; the amount is parameters[1].
/// </summary>
public enum ERewardParameter : byte
{
	Amount = 1
}
