/// <summary>
/// Byte enum of five color codes, numbered 0 to 4 in order.
/// </summary>
public enum EColorcode : byte
{
	Beige,
	Blue_green,
	Green,
	Red,
	Red2
}
