// Stand-in for BriraTro.VoIP's VoicePacketWrapper: one encoded voice frame, with a header of its index and sample rate.
namespace BriraTro.VoIP
{
	public struct VoicePacketWrapper
	{
		public ushort Index;
		public ushort Frequency;
		public byte[] RawData;

		public VoicePacketWrapper(ushort index, int frequency, byte[] rawData)
		{
			Index = index;
			Frequency = (ushort)frequency;
			RawData = rawData;
		}

		/// <summary>Builds a packet from the header bytes of ObtainHeaders and its data.</summary>
		public VoicePacketWrapper(byte[] headers, byte[] rawData)
		{
			Index = headers.Length >= 2 ? (ushort)(headers[0] | headers[1] << 8) : (ushort)0;
			Frequency = headers.Length >= 4 ? (ushort)(headers[2] | headers[3] << 8) : (ushort)0;
			RawData = rawData;
		}

		/// <summary>The header as bytes: index and frequency, each a little-endian ushort.</summary>
		public byte[] ObtainHeaders()
		{
			return new byte[] { (byte)Index, (byte)(Index >> 8), (byte)Frequency, (byte)(Frequency >> 8) };
		}
	}
}
