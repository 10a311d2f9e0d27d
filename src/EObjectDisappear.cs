/// <summary>
/// Byte enum with two distinct values; Dead aliases ShowEnd at 1.
/// </summary>
public enum EObjectDisappear : byte
{
	Immediate = 0,
	ShowEnd = 1,
	Dead = ShowEnd
}
