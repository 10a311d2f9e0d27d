/// <summary>
/// One side of a guild challenge: the guild, its result, its hundred member slots and the
/// 1-based slot numbers of the members fighting (six at most), waiting and dead (0 is an empty
/// place). The server sends it whole, read field by field in this order (Packet.Get).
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
	[myatt(Consts.GuildChallenge_PlayerInBattleMax)]
	public byte[] EngageGroup;
	[myatt(Consts.GuildChallenge_PlayerInGuildMax)]
	public byte[] ReadyGroup;
	[myatt(Consts.GuildChallenge_PlayerInGuildMax)]
	public byte[] DeadGroup;
}
