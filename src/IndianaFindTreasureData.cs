/// <summary>
/// The treasure-hunt game chosen in MSelectFriendOrFoe: the chance shown, the companion player
/// and hero, and the shard sought.
/// </summary>
public class IndianaFindTreasureData
{
	public MSelectFriendOrFoe.EChance Chance;
	public byte PlayerIndex;
	public uint PlayerID;
	public string PlayerName;
	public ushort PlayerHeroID;
	public ushort PlayerHeroLv;
	public ushort TargetShardID;
}
