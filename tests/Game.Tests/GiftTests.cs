using System;
using Xunit;

// Gift pills from other players (22-24): records still running are grouped per giver and expiry,
// counted, and ordered by expiry; the latest expiry is kept for the button.
public class GiftTests
{
	static void Add(Packet packet, uint id, ushort minutes)
	{
		packet.Add(id);
		packet.Add("P" + id);
		packet.Add(minutes);
		packet.Add((ushort)30);
		packet.Add((byte)2);
	}

	[Fact]
	public void RunningGiftsAreGroupedCountedAndOrdered()
	{
		DateTime now = new DateTime(2024, 3, 15, 14, 5, 37);
		Singleton<Role>.Inst.serverDateTime = now;
		Singleton<Data>.Inst.m_RookieGuideData = new System.Collections.Generic.Dictionary<ushort, RookieGuideDataType>();
		Packet packet = new Packet();
		packet.Add((ushort)6);
		Add(packet, 3, 50);
		Add(packet, 1, 10);
		Add(packet, 1, 10);
		Add(packet, 2, 0);
		Add(packet, 1, 10);
		Add(packet, 1, 20);
		new ProtocolController().Protocol_022_024(packet);

		MTenshaDanData gifts = Singleton<MTenshaDanData>.Inst;
		// The giver whose gift ran out is dropped; times count from the minute, seconds cut.
		Assert.Equal(new[] { "1x3", "1x1", "3x1" }, gifts.m_ListReciveDanData.ConvertAll(g => g.m_Id + "x" + g.m_ItemCount));
		Assert.Equal(new DateTime(2024, 3, 15, 14, 55, 0), gifts.m_ExcessTime);
	}
}
