public enum ERewardParameter
{
	Amount
}
