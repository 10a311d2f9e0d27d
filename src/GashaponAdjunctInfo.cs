/// <summary>
/// The add-on offer of a hero box: two items with their counts, the price, the discount and the
/// sale id it is bought under.
/// </summary>
public struct GashaponAdjunctInfo
{
	public ushort[] ItemID;
	public ushort[] ItemNum;
	public uint Price;
	public EGashaponAdjunctDiscount DisCount;
	public EUISell ConsumerID;
}
