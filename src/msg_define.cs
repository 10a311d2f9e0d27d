/// <summary>
/// Main and sub numbers of the mini-game requests; each answer comes back under the same numbers
/// (Protocol_022_042 to Protocol_022_045).
/// </summary>
public static class msg_define
{
	public enum MsgMain : byte
	{
		MINIGAME_MSG = 22,
	}

	public enum MsgSub : byte
	{
		MINIGAME_ACTIVEINST_QUERY = 42,
		MINIGAME_ACTIVEINST_PARTINSTR_QUERY = 43,
		MINIGAME_ACTIVEINST_OVER = 44,
		MINIGAME_ACTIVEINST_TAKE = 45,
	}
}
