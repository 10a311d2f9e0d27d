/// <summary>
/// Byte enum of three left tabs, numbered 0 to 2.
/// </summary>
public enum ETansportLeftTab : byte
{
	Transport,
	Robbery,
	NameList
}
