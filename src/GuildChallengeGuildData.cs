/// <summary>
/// One side of a guild challenge: the guild, its result, its hundred member slots and the
/// 1-based slot numbers of the members fighting, waiting and dead (0 is an empty place).
/// </summary>
public struct GuildChallengeGuildData
{
	public uint GuildID;
	public string GuildName;
	public ushort GuildLevel;
	public ushort GS_ID;
	public byte BattleResult;
	[myatt(100)]
	public GuildChallengePlayerData[] PlayerData;
	public byte[] EngageGroup;
	public byte[] ReadyGroup;
	public byte[] DeadGroup;
}
