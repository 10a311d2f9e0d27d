/// <summary>
/// Main kinds of protocol (ClientSocket.Send) named by group.
/// </summary>
public static class ProtoGroup
{
	public const byte Leaderboard = 1;
}
