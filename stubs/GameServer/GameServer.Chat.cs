// Game server stand-in, main kind 9 (chat): a message sent (9-10) answered with its result and
// handed to the channel's members (9-11): the world to every role online, at the cost of one
// horn (item 33001) from the sender's bag; a whisper to its two roles; the guild channel to a
// role of a guild (none here, so refused). A channel's history when asked (9-12), and a voice
// message's frames when a listener asks for them (9-14).
using System;
using System.Collections.Generic;

public partial class GameServer
{
	/// <summary> The item that a message to the world uses up (Protocol_009_010's state 2). </summary>
	public const ushort WorldHorn = 33001;

	/// <summary> A message as it was sent: text (kind 1) with an item or not, or voice frames (as sent). </summary>
	public class ChatLine
	{
		public uint id;
		public EChannel channel;
		public uint from, to;
		public DateTime time;
		public byte kind;
		public string text;
		public ItemSaveData item;
		public ushort frames;
		public byte[] voice;
	}

	static readonly List<ChatLine> chatLog = new List<ChatLine>();
	static uint lastChatId;

	static readonly bool chatKinds = On(9, 10, SendChat) && On(9, 12, ChatHistory) && On(9, 14, Voice);

	/// <summary> Whether the role sees the line: the world's lines, its own whispers. </summary>
	static bool Hears(ChatLine line, uint roleId)
	{
		return line.channel != EChannel.Whisper || line.from == roleId || line.to == roleId;
	}

	/// <summary> UIChat.SendProto: channel, the receiver of a whisper, the kind, then the text and item, or the voice frames. </summary>
	static void SendChat(Client client, Packet packet)
	{
		ChatLine line = new ChatLine { channel = (EChannel)packet.Get<byte>(), from = client.account.roleId, time = DateTime.Now };
		if (line.channel == EChannel.Whisper)
			line.to = packet.Get<uint>();
		line.kind = packet.Get<byte>();
		if (line.kind == 1)
		{
			line.text = packet.Get<string>();
			if (packet.Get<bool>())
				line.item = packet.Get<ItemSaveData>();
		}
		else
		{
			line.voice = new byte[packet.Length];
			Array.Copy(packet.GetData(), packet.ReadIndex, line.voice, 0, line.voice.Length);
			line.frames = packet.Get<ushort>();
		}

		// 1 sent; 2 no horn (world) or no guild; 5 the one whispered to is not there.
		byte state = 1;
		if (line.channel == EChannel.World && CountOf(client.account.role, WorldHorn) < 1)
			state = 2;
		else if (line.channel == EChannel.Guild)
			state = 2;
		else if (line.channel == EChannel.Whisper && AccountOf(line.to) == null)
			state = 5;
		Packet reply = new Packet();
		reply.Add((byte)line.channel);
		reply.Add(state);
		client.Send(9, 10, reply);
		if (state != 1)
			return;

		if (line.channel == EChannel.World)
			TakeItem(client, WorldHorn, 1);
		line.id = ++lastChatId;
		chatLog.Add(line);
		List<Client> online;
		lock (clients)
			online = clients.FindAll(c => c.account != null && c.account.role != null && Hears(line, c.account.roleId));
		foreach (Client member in online)
		{
			Packet message = new Packet();
			message.Add((byte)line.channel);
			AddChatLine(message, line);
			member.Send(9, 11, message);
		}
	}

	/// <summary> A line as Protocol_009_011 and 009_012 read it after the channel. </summary>
	static void AddChatLine(Packet packet, ChatLine line)
	{
		packet.Add(line.id);
		packet.Add((byte)(line.time.Year % 100));
		packet.Add((byte)line.time.Month);
		packet.Add((byte)line.time.Day);
		packet.Add((byte)line.time.Hour);
		packet.Add((byte)line.time.Minute);
		packet.Add((byte)line.time.Second);
		if (line.channel == EChannel.Whisper)
		{
			RoleState to = AccountOf(line.to).role;
			packet.Add(line.to);
			packet.Add((byte)to.data.level);
			packet.Add(to.data.vip);
			packet.Add((ushort)0);
			packet.Add((byte)to.gender);
			packet.Add(to.name);
		}
		RoleState from = AccountOf(line.from).role;
		packet.Add(line.from);
		packet.Add((byte)from.gender);
		packet.Add(from.data.vip);
		packet.Add(from.data.level);
		packet.Add(from.data.vip);
		packet.Add(from.name);
		packet.Add(line.kind);
		if (line.kind == 1)
		{
			packet.Add(line.text);
			packet.Add(line.item != null);
			if (line.item != null)
				packet.Add(line.item);
		}
		else
			packet.Add(line.frames);
	}

	/// <summary> UIChat.SetChannel (a channel): 1, and its last lines that the role hears (Chat.MAX_MESSAGES at most). </summary>
	static void ChatHistory(Client client, Packet packet)
	{
		EChannel channel = (EChannel)packet.Get<byte>();
		List<ChatLine> lines = chatLog.FindAll(l => l.channel == channel && Hears(l, client.account.roleId));
		if (lines.Count > Chat.MAX_MESSAGES)
			lines.RemoveRange(0, lines.Count - Chat.MAX_MESSAGES);
		Packet reply = new Packet();
		reply.Add((byte)channel);
		reply.Add((byte)1);
		reply.Add((byte)lines.Count);
		foreach (ChatLine line in lines)
			AddChatLine(reply, line);
		client.Send(9, 12, reply);
	}

	/// <summary> A voice message's id: 1 and its frames as TVoiceRecordingData.DecodePacket reads them, 0 if there is none. </summary>
	static void Voice(Client client, Packet packet)
	{
		uint id = packet.Get<uint>();
		ChatLine line = chatLog.Find(l => l.id == id && l.voice != null && Hears(l, client.account.roleId));
		Packet reply = new Packet();
		reply.Add((byte)(line == null ? EChannel.World : line.channel));
		reply.Add((byte)(line == null ? 0 : 1));
		if (line != null)
		{
			reply.Add(line.id);
			reply.Add(line.voice, 0, line.voice.Length);
		}
		client.Send(9, 14, reply);
	}
}
