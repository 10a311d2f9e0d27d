public enum TradeSearchType
{
	None
}
