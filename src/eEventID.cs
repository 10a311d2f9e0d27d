/// <summary>
/// Event ids stored as a ushort: GUILD_BUILD is 1 and GUILD_CONTINUE follows as 2.
/// </summary>
public enum eEventID : ushort
{
	GUILD_BUILD = 1,
	GUILD_CONTINUE
}
