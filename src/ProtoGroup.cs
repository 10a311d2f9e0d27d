/// <summary>
/// Main kinds of protocol (ClientSocket.Send) by group; the leaderboard is 19 (Protocol_019_003).
/// </summary>
public static class ProtoGroup
{
	public const byte Leaderboard = 19;
}
