/// <summary>
/// Rank requests: the list is 3, as the leaderboard's Protocol_019_003, which also fills the guild ranking.
/// </summary>
public enum ERankManager : byte
{
	C2G_GET_RANK_LIST = 3
}
