/// <summary>
/// Hero box entry (HeroBoxData_C).
/// </summary>
public struct GashaponItemDataType
{
	public byte ID;
	public byte Kind;
	public ushort ItemID;
	public byte ItemRank;
	public byte Ensure;
	public byte Reveal;
	public OnSale HeroOnSale;
}
