/// <summary>
/// Byte enum with a single VIP function whose value is 0.
/// </summary>
public enum EVIPFunction : byte
{
	SkipForever
}
