public enum EMallSaleType
{
	PERMANENT,
	DAY
}
