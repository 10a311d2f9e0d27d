/// <summary>
/// GET_LEADERBOARD is set to 3 explicitly; 0 to 2 are unnamed.
/// </summary>
public enum LEADERBOARD : byte
{
	GET_LEADERBOARD = 3
}
