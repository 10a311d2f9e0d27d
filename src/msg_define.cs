/// <summary>
/// Main and sub numbers of the mini-game requests; each answer comes back under the same numbers
/// (Protocol_022_041 reads the hint kind that the instructions request sends, 42, 44 and 45 the
/// others; 43 is the entry that MActivityGUI sends).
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
		MINIGAME_ACTIVEINST_PARTINSTR_QUERY = 41,
		MINIGAME_ACTIVEINST_OVER = 44,
		MINIGAME_ACTIVEINST_TAKE = 45,
	}
}
