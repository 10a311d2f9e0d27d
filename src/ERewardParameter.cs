public enum ERewardParameter : byte
{
	Amount
}
