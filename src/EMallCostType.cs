/// <summary>
/// Values of MallData.costType, the currency paid; the same numbers as EMallTotalMoneyType.
/// </summary>
public static class EMallCostType
{
	public const byte DIAMOND = (byte)EMallTotalMoneyType.AUREA;
	public const byte SILVER = (byte)EMallTotalMoneyType.SILVER;
	public const byte GUILD_COIN = (byte)EMallTotalMoneyType.KOSEN;
	public const byte ARENACOIN = (byte)EMallTotalMoneyType.ARENACOIN;
}
