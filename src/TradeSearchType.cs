/// <summary>
/// Trade search kinds as a byte; None, value 0, is the only one.
/// </summary>
public enum TradeSearchType : byte
{
	None
}
