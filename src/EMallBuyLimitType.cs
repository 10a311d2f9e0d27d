/// <summary>
/// Byte enum with a single mall buy limit type at 0.
/// </summary>
public enum EMallBuyLimitType : byte
{
	GUILD_LEVEL
}
