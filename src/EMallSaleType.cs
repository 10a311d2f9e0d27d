/// <summary>
/// Byte enum of two mall sale types, 0 and 1.
/// </summary>
public enum EMallSaleType : byte
{
	PERMANENT,
	DAY
}
