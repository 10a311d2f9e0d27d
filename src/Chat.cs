using System.Collections.Generic;

/// <summary>
/// The chat messages of each channel, as the server and the game hand them in. The chat screen
/// shows them; it is told of each change.
/// </summary>
public class Chat : Singleton<Chat>
{
	/// <summary> The most messages a channel keeps; older ones are dropped first. </summary>
	public const int MAX_MESSAGES = 50;

	public bool m_IsVoicePlaying;
	/// <summary> The history the server sent for a channel, which GetHistory takes over. </summary>
	public List<ChatData> m_HistoryMsgList = new List<ChatData>();

	private Dictionary<EChannel, List<ChatData>> messages = new Dictionary<EChannel, List<ChatData>>();

	public List<ChatData> GetMessages(EChannel iChannel)
	{
		List<ChatData> list;
		if (!messages.TryGetValue(iChannel, out list))
		{
			list = new List<ChatData>();
			messages.Add(iChannel, list);
		}
		return list;
	}

	public void AddMessage(ChatData iData)
	{
		List<ChatData> list = GetMessages(iData.channel);
		list.Add(iData);
		if (list.Count > MAX_MESSAGES)
			list.RemoveRange(0, list.Count - MAX_MESSAGES);
		UpdateUI();
	}

	public void Chat_SystemMsg(string iMessage)
	{
		ChatData data = new ChatData();
		data.channel = EChannel.System;
		data.RoleMessage = iMessage;
		AddMessage(data);
	}

	public void Chat_GuildMsg(string iMessage)
	{
		ChatData data = new ChatData();
		data.channel = EChannel.Guild;
		data.RoleMessage = iMessage;
		AddMessage(data);
	}

	/// <summary>
	/// The channel's messages become the history in m_HistoryMsgList; iData names the channel.
	/// </summary>
	public void GetHistory(ChatData iData)
	{
		List<ChatData> list = GetMessages(iData.channel);
		list.Clear();
		list.AddRange(m_HistoryMsgList);
		if (list.Count > MAX_MESSAGES)
			list.RemoveRange(0, list.Count - MAX_MESSAGES);
		UpdateUI();
	}

	public void UpdateUI()
	{
		UIChat ui = UIs.GetUI<UIChat>();
		if (ui != null && ui.isVisible)
			ui.UpdateUI();
	}

	public void Reset()
	{
		messages.Clear();
		m_HistoryMsgList.Clear();
		m_IsVoicePlaying = false;
	}
}
