public enum eEventID : ushort
{
	GUILD_BUILD,
	GUILD_CONTINUE
}
