/// <summary>
/// Byte enum of two receive types, 0 and 1.
/// </summary>
public enum EReceiveType : byte
{
	Once,
	All
}
