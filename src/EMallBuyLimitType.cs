public enum EMallBuyLimitType
{
	GUILD_LEVEL
}
