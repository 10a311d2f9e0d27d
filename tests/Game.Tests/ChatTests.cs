/*
 * Packets are built by hand in the order Protocol_009_011 reads them, fed to one
 * ProtocolController, and read back from the Chat singleton's per-channel lists; the text table
 * and Chat are reset first, so index 0 is the message just sent.
 */
using System.Collections.Generic;
using Xunit;

// Chat messages from the server (9-11): notices fill a text template with the spaced-out words
// sent; a whisper passes over the recipient and keeps the speaker, the text and an attached item.
public class ChatTests
{
	static Packet Message(EChannel channel)
	{
		Packet packet = new Packet();
		packet.Add((byte)channel);
		// Only non-public channels carry this extra uint before the shared six-byte block.
		if (channel != EChannel.Public)
			packet.Add(77u);
		packet.Add(new byte[] { 24, 3, 15, 12, 0, 0 }, 0, 6);
		return packet;
	}

	[Fact]
	public void NoticesFillTheirTemplateAndWhispersKeepTheSpeaker()
	{
		// Id 500 is the template that the notice's uint at 111 points to.
		Singleton<Data>.Inst.textDictionary = new Dictionary<uint, string> { { 500, "{0}得到{1}" } };
		Singleton<Chat>.Inst.Reset();
		ProtocolController protocol = new ProtocolController();

		Packet notice = Message(EChannel.Public);
		notice.Add((byte)1);
		notice.Add((byte)2);
		notice.Add(500u);
		// This count of 2 matches the two words added after it.
		notice.Add((byte)2);
		notice.Add("阿明");
		notice.Add("神兵");
		protocol.Protocol_009_011(notice);
		Assert.Equal(" 阿明 得到 神兵 ", Singleton<Chat>.Inst.GetMessages(EChannel.Public)[0].RoleMessage);

		Packet whisper = Message(EChannel.Whisper);
		whisper.Add(5u);
		whisper.Add(new byte[] { 9, 1, 0, 0, 3 }, 0, 5);
		whisper.Add("收件人");
		whisper.Add(6u);
		whisper.Add(new byte[] { 2, 1, 40, 0, 3 }, 0, 5);
		whisper.Add("說話者");
		whisper.Add((byte)1);
		whisper.Add("看看這把劍");
		// True announces the attached item that follows.
		whisper.Add(true);
		whisper.Add(new ItemSaveData(1200, 1));
		protocol.Protocol_009_011(whisper);
		ChatData said = Singleton<Chat>.Inst.GetMessages(EChannel.Whisper)[0];
		Assert.Equal(new object[] { 5u, 6u, (ushort)40, "說話者", "看看這把劍", (ushort)1200 },
			new object[] { said.RecRoleId, said.TalkRoleId, said.TalkRoleLv, said.TalkRoleName, said.RoleMessage, said.RoleitemSaveData.itemId });
	}
}
