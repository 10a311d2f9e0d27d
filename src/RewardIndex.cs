/// <summary>
/// Index of a star reward; R3, the third, is 2.
/// </summary>
public enum RewardIndex : byte
{
	R3 = 2
}
