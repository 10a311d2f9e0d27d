/// <summary>
/// A member's card in the guild challenge: who it is, the combat power it started with and has
/// left, the attack buffs bought and the revivals left and counting down.
/// </summary>
public struct GuildChallengePlayerData
{
	public uint PlayerID;
	public string PlayerName;
	public byte PlayerVIP;
	public ushort LeaderID;
	public uint OriginCombat;
	public uint CurrentCombat;
	public byte AttackBuff;
	public byte ResurrectionChance;
	public byte ResurrectionCounting;
}
