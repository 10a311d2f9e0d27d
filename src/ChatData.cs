/// <summary>
/// ChatData carries one chat line: its channel, the sender's profile, message text or a voice clip,
/// the send time split into byte fields and an optional item. WhisperData carries one whisper
/// contact's profile, an online byte and a message count.
/// </summary>
public class ChatData
{
	public EChannel channel;
	//角色訊息
	public uint RoleChatId;
	/// <summary>
	/// Strings start empty rather than null.
	/// </summary>
	public string TalkRoleName = string.Empty;
	public uint TalkRoleId;
	public ushort TalkRoleLv;
	public byte TalkRoleIcon;
	public byte TalkRoleVIP;
	public byte TalkRoleVIPFrame;
	//發送訊息
	public byte RoleMessageType;
	public string RoleMessage = string.Empty;
	public ushort RoleChat_VoiceId;
	public string VoiceSec = string.Empty;
	public byte RoleChat_Year;
	public byte RoleChat_mon;
	public byte RoleChat_Day;
	public byte RoleChat_Hour;
	public byte RoleChat_Min;
	public byte RoleChat_Sec;
	//道具
	public bool RoleIsItem;
	public ItemSaveData RoleitemSaveData;

	public uint RecRoleId;
	public byte RecRoleVIPFrame;

	public uint StringID;
}

public class WhisperData
{
	public uint RoleId;
	public string RoleName = string.Empty;
	public byte RoleIcon;
	public byte RoleVIPFrame;
	public ushort RoleLv;
	public byte RoleVIP;
	public byte RoleOnline;

	public byte RoleMsgCount { get; set; }
}
