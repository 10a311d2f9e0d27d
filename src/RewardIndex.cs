public enum RewardIndex : byte
{
	R3
}
