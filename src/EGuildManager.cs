/// <summary>
/// Guild requests (main kind 21), each on its answer's number: the gathering (Protocol_021_052,
/// with its kind byte), the server's guild list (021_021), an upgrade (021_013, which reloads the
/// guild), the message board (021_034), the applicants (021_022).
/// </summary>
public enum EGuildManager : byte
{
	C2G_GET_GUILD_INFO = 0,
	C2G_APPLY_GUILD = 2,
	C2G_GET_OUT_GUILD = 8,
	C2G_LEAVE_GUILD = 9,
	C2G_SEARCH_GUILD_NAME = 10,
	C2G_SET_GUILD_CAREER = 11,
	C2G_SING_MEN_INFO = 52,
	C2G_GET_LIST = 21,
	C2G_UPGRADE_GUILD = 13,
	C2G_GET_MESSAGE_BAORD = 34,
	C2G_APPLY_LIST = 22
}
