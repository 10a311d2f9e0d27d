/// <summary>
/// Byte enum with one role platform, Normal, at 0.
/// </summary>
public enum ERolePlatform : byte
{
	Normal
}
