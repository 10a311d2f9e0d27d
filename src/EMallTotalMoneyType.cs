/// <summary>
/// Values of MallData.costType: 1 silver, 2 gold (cash), 3 arena coin, 4 guild money.
/// </summary>
public enum EMallTotalMoneyType : byte
{
	SILVER = 1,
	AUREA,
	ARENACOIN,
	KOSEN
}
