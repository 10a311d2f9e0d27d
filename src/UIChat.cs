using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The chat screen: shows the messages of the chosen channel, sends what the player typed (with
/// an item attached, if one was picked), and whispers to a chosen player.
/// </summary>
public class UIChat : UIController
{
	/// <summary> Chat main kind and the sub kind of sending a message; the server answers 9-10. </summary>
	private const byte PROTOCOL_MAIN = 9;
	private const byte PROTOCOL_SEND = 10;

	public static List<WhisperData> ChatWhisperList = new List<WhisperData>();

	public UILabel m_Lab_Content;
	public UIInput m_Input;
	/// <summary> Held down to record a voice message, let go to send it. </summary>
	public GameObject m_BtnVoice;

	public bool m_IsUIOpen;

	private EChannel m_Channel = EChannel.World;
	private uint m_WhisperRoleId;
	private string m_WhisperRoleName = string.Empty;
	private ItemSaveData m_AttachedItem;

	protected override void OnLoadComplete()
	{
		UIEventListener.Get(m_BtnVoice).onPress = Voice_OnPress;
	}

	protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
	{
		base.OnOpenUI(callByPrevius, paramList);
		m_IsUIOpen = true;
		SendGetHistory();
		UpdateUI();
	}

	protected override bool OnCloseUI(params object[] paramList)
	{
		m_IsUIOpen = false;
		return base.OnCloseUI(paramList);
	}

	public void Close_OnClick()
	{
		UIs.CloseUI<UIChat>();
	}

	public void SetChannel(EChannel iChannel)
	{
		m_Channel = iChannel;
		SendGetHistory();
		UpdateUI();
	}

	public void World_OnClick()
	{
		SetChannel(EChannel.World);
	}

	public void Guild_OnClick()
	{
		SetChannel(EChannel.Guild);
	}

	/// <summary> Asks for the channel's history, which the server answers 9-12. </summary>
	private void SendGetHistory()
	{
		Packet packet = new Packet();
		packet.Add((byte)m_Channel);
		ClientSocket.Send(PROTOCOL_MAIN, 12, packet, false);
	}

	/// <summary> Opens on the world channel, as a link to chat does. </summary>
	public void UILinkOpenWord(EUILink iLink)
	{
		m_Channel = EChannel.World;
		UIs.OpenUI<UIChat>();
	}

	/// <summary> Starts whispering to the player. </summary>
	public void StartChat(PlayerDetailInfo iInfo)
	{
		if (iInfo == null)
			return;
		m_Channel = EChannel.Whisper;
		m_WhisperRoleId = iInfo.RoleId;
		m_WhisperRoleName = iInfo.Name ?? string.Empty;
		UpdateUI();
	}

	/// <summary> Opens the bag from chat, where an item's centre button attaches it here (UIBag.OnCenterBtnClicked). </summary>
	public void Item_OnClick()
	{
		UIs.OpenUI<UIBag>(true);
	}

	/// <summary> Attaches the item to the next message, and names it in the input. </summary>
	public void Chat_ItemInfo(ItemSaveData iItem)
	{
		m_AttachedItem = iItem;
		if (iItem != null && m_Input != null && Singleton<Data>.Inst.itemData.ContainsKey(iItem.itemId))
			m_Input.value = "[" + Text.Get(Singleton<Data>.Inst.itemData[iItem.itemId].name) + "]";
	}

	/// <summary>
	/// Sends the typed text on the current channel: the channel, for a whisper the receiver, the
	/// kind 1 (text), the text, and whether an item follows, then the item.
	/// </summary>
	public void SendProto()
	{
		string message = m_Input != null ? m_Input.value : string.Empty;
		if (string.IsNullOrEmpty(message) && m_AttachedItem == null)
			return;

		Packet packet = new Packet();
		packet.Add((byte)m_Channel);
		if (m_Channel == EChannel.Whisper)
			packet.Add(m_WhisperRoleId);
		packet.Add((byte)1);
		packet.Add(message);
		packet.Add(m_AttachedItem != null);
		if (m_AttachedItem != null)
			packet.Add(m_AttachedItem);
		ClientSocket.Send(PROTOCOL_MAIN, PROTOCOL_SEND, packet, false);

		m_AttachedItem = null;
		if (m_Input != null)
			m_Input.value = string.Empty;
	}

	/// <summary>
	/// Pressed, the microphone records; let go, a message of 2 to 10 seconds is sent on the current
	/// channel as kind 2 with its frames, a shorter or longer one is dropped.
	/// </summary>
	public void Voice_OnPress(GameObject iObj, bool iPressed)
	{
		if (iPressed)
		{
			// The recorder's object, which puts itself away on waking, records and plays while it is out.
			MVoiceRecordingMgr.Self.gameObject.SetActive(true);
			MVoiceRecordingMgr.Self.Speak();
			return;
		}
		MVoiceRecordingMgr.Self.Stop();
		if (!Singleton<TVoiceRecordingData>.Inst.IsHoldDataLegal())
			return;
		Packet packet = new Packet();
		packet.Add((byte)m_Channel);
		if (m_Channel == EChannel.Whisper)
			packet.Add(m_WhisperRoleId);
		packet.Add((byte)2);
		Singleton<TVoiceRecordingData>.Inst.EncodePacket(ref packet);
		ClientSocket.Send(PROTOCOL_MAIN, PROTOCOL_SEND, packet, false);
	}

	/// <summary> Asks for the frames of the channel's last voice message (9-14), which then plays. </summary>
	public void PlayVoice_OnClick()
	{
		List<ChatData> list = Singleton<Chat>.Inst.GetMessages(m_Channel);
		ChatData voice = list.FindLast(data => data.RoleMessageType == 2);
		if (voice == null)
			return;
		MVoiceRecordingMgr.Self.gameObject.SetActive(true);
		Packet packet = new Packet();
		packet.Add(voice.RoleChatId);
		ClientSocket.Send(PROTOCOL_MAIN, 14, packet, false);
	}

	/// <summary> Shows the current channel's messages, oldest first. </summary>
	public void UpdateUI()
	{
		if (m_Lab_Content == null)
			return;
		StringBuilder sb = new StringBuilder();
		List<ChatData> list = Singleton<Chat>.Inst.GetMessages(m_Channel);
		for (int i = 0; i < list.Count; i++)
		{
			ChatData data = list[i];
			if (m_Channel == EChannel.Whisper && m_WhisperRoleId != 0 && data.TalkRoleId != m_WhisperRoleId && data.RecRoleId != m_WhisperRoleId)
				continue;
			if (!string.IsNullOrEmpty(data.TalkRoleName))
				sb.Append(data.TalkRoleName).Append(": ");
			if (data.RoleMessageType == 2)
				sb.Append("(").Append(data.VoiceSec).Append("\")");
			sb.Append(data.RoleMessage).Append('\n');
		}
		m_Lab_Content.text = sb.ToString();
	}
}
