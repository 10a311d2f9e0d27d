/// <summary>
/// Guild requests (main kind 21); the ones with a named Protocol_021_* reply share its number.
/// </summary>
public enum EGuildManager : byte
{
	C2G_GET_GUILD_INFO = 0,
	C2G_APPLY_GUILD = 2,
	C2G_GET_OUT_GUILD = 8,
	C2G_LEAVE_GUILD = 9,
	C2G_SEARCH_GUILD_NAME = 10,
	C2G_SET_GUILD_CAREER = 11,
	C2G_SING_MEN_INFO,
	C2G_GET_LIST,
	C2G_UPGRADE_GUILD,
	C2G_GET_MESSAGE_BAORD,
	C2G_APPLY_LIST
}
