/// <summary>
/// Arena rank reward row (PVPRewardData_C).
/// </summary>
public struct ArenaRewardData
{
	public ushort ID;
	public byte ArenaMode;
	public ushort RankOn;
	public ushort RankDown;
	public uint SilverCount;
	public uint CashCount;
	public uint ArenaCoinCount;
}
