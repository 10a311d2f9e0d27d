/// <summary>
/// Main kinds of protocol; the guild is 21 (the Protocol_021_* replies), the ranking 19
/// (Protocol_019_003, as ProtoGroup.Leaderboard).
/// </summary>
public enum EMessage : byte
{
	C2G_GUILD = 21,
	C2G_RANK = 19
}
