/// <summary>
/// Byte enum of five single-letter members, valued 0 to 4 in order.
/// </summary>
public enum ERareWord : byte
{
	O,
	P,
	A,
	D,
	X
}
