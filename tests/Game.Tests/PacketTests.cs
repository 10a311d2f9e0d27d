using Xunit;

// The packet reader in the form the protocol handlers call it: Get<T>() with no default value.
public class PacketTests
{
	[Fact]
	public void GetWithoutDefaultReadsValuesStringsEnumsAndClassesInOrder()
	{
		Packet packet = new Packet();
		packet.Add((byte)2);
		packet.Add((ushort)513);
		packet.Add("abc");
		packet.Add(1);
		packet.Add(-2);
		packet.Add(3);
		packet.Add((byte)EGender.Boy);

		Assert.Equal((byte)2, packet.Get<byte>());
		Assert.Equal((ushort)513, packet.Get<ushort>());
		Assert.Equal("abc", packet.Get<string>());
		HEVector3 position = packet.Get<HEVector3>();
		Assert.Equal(new[] { 1, -2, 3 }, new[] { position.x, position.y, position.z });
		Assert.Equal(EGender.Boy, packet.Get<EGender>());
	}
}
