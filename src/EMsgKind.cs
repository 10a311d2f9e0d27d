/// <summary>
/// Result byte of the minigame replies: 0 failed, 1 succeeded, then the reasons.
/// </summary>
public enum EMsgKind : byte
{
	FAIL,
	SUCCESS,
	GET_REWARD_LIMIT,
	HAVE_NOT_ACTIVITY,
	ENOUGH_GOLD_LEAF,
	SUBTRACTION_ENERGY
}
