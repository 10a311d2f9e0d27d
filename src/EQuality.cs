/// <summary>
/// Byte enum: None is 0, then Low to High as 1–3.
/// </summary>
public enum EQuality : byte
{
	None,
	Low,
	Medium,
	High
}
