/// <summary>
/// Guild requests (main kind 21), numbered as their Protocol_021_* replies (a board post is 33).
/// </summary>
public enum PACKET_GUILD_TYPE : byte
{
	CREAT_GUILD_REQUEST = 1,
	AGREE_GUILD_REQUEST = 3,
	REFUSE_GUILD_REQUEST = 4,
	EDIT_ANNOUNCEMENT_REQUEST = 5,
	EDIT_ANNOUNCEMENT_TYPE_REQUEST = 6,
	GET_GUILD_MESSAGE_BOARD_FAIL = 33,
	REQUEST_ONE_KEY_APPLY_GUILD = 100
}
