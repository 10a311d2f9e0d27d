using System;
using Xunit;

// Packets carry the protocol fields little-endian, strings as a UTF-16 count and units, records
// field by field; handlers read them back in the same order.
public class PacketTests
{
	[Fact]
	public void FieldsAndRecordsComeBackInOrder()
	{
		MergeData merge = new MergeData { id = 7, itemId = 513, itemStrId = 70000, btnShowType = 2, compositeMoney = 900 };
		merge.materialData = new MaterialData[4];
		merge.materialData[3] = new MaterialData { materialID = 1200, num = 5 };
		DateTime when = new DateTime(2024, 3, 15, 12, 30, 0);

		Packet packet = new Packet();
		packet.Add((ushort)0x1234);
		packet.Add((short)-1);
		packet.Add("武林");
		packet.Add(-70000);
		packet.Add(when);
		packet.Add(merge);
		packet.Add((byte)EGender.Girl);

		Assert.Equal(new byte[] { 0x34, 0x12, 0xFF, 0xFF }, packet.GetBytes(4));
		Assert.Equal("武林", packet.Get<string>());
		Assert.Equal(-70000, packet.Get<int>());
		Assert.Equal(when, packet.Get<DateTime>());
		// A record's null array gets its length from the field's myatt attribute.
		MergeData back = packet.Get<MergeData>();
		Assert.Equal(4, back.materialData.Length);
		Assert.Equal(new object[] { (ushort)7, (ushort)513, 70000u, (byte)2, (ushort)1200, (byte)5, 900u },
			new object[] { back.id, back.itemId, back.itemStrId, back.btnShowType, back.materialData[3].materialID, back.materialData[3].num, back.compositeMoney });
		Assert.Equal(EGender.Girl, packet.Get<EGender>());
		Assert.Equal(0, packet.Length);
	}

	[Fact]
	public void ShortDataGivesNothingAndMovingOnlyTakesWhatIsThere()
	{
		Packet packet = new Packet();
		packet.Add((ushort)5);
		// Bytes past the unread ones are refused and the cursor stays.
		Assert.Null(packet.GetBytes(3));
		Assert.Equal(2, packet.Length);

		Packet target = new Packet();
		target.Add(packet, 3);
		Assert.Equal(0, target.Length);
		target.Add(packet, 2);
		Assert.Equal(0, packet.Length);
		Assert.Equal((ushort)5, target.Get<ushort>());
	}

	[Fact]
	public void ARecordsNullStringGoesAsAnEmptyOne()
	{
		Packet packet = new Packet();
		packet.Add(new ServerAccountData { Id = 3, Name = null, level = 9 });
		ServerAccountData back = packet.Get<ServerAccountData>(new ServerAccountData());
		Assert.Equal(new object[] { (ushort)3, "", (ushort)9 }, new object[] { back.Id, back.Name, back.level });
	}
}
