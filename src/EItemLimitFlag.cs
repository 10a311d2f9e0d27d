/// <summary>
/// Byte enum with one item limit flag, its value 0.
/// </summary>
public enum EItemLimitFlag : byte
{
	Sale
}
