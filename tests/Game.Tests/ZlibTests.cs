/*
 * Compresses repeatable random bytes with .NET's ZLibStream. It then checks that Packet.GetBytes
 * with its flag set and zlibUtils.DecompressThenSave both give the original bytes back, and that
 * bytes which are not a zlib stream throw or return false.
 */
using System;
using System.IO;
using System.IO.Compression;
using Xunit;

// Downloaded resources and some packet fields arrive zlib-compressed; zlibUtils and
// ZSectionDecomp unpack them.
public class ZlibTests
{
	static byte[] Sample(int size)
	{
		byte[] data = new byte[size];
		// Seeding with the size makes each sample repeatable, and values below 12 keep it
		// compressible.
		Random r = new Random(size);
		for (int i = 0; i < size; i++)
			data[i] = (byte)r.Next(12);
		return data;
	}

	static byte[] Compress(byte[] data)
	{
		MemoryStream ms = new MemoryStream();
		// Disposing the stream flushes the last block and checksum before ms.ToArray reads the
		// buffer.
		using (ZLibStream z = new ZLibStream(ms, CompressionLevel.Optimal))
			z.Write(data, 0, data.Length);
		return ms.ToArray();
	}

	[Fact]
	public void CompressedPacketFieldsAndDownloadsUnpack()
	{
		byte[] data = Sample(200000);
		byte[] packed = Compress(data);
		Packet packet = new Packet();
		packet.Add((byte)9);
		packet.Add(packed, 0, packed.Length);
		// Reading back the leading byte first leaves the compressed bytes next for GetBytes.
		packet.Get<byte>();
		Assert.Equal(data, packet.GetBytes(packed.Length, true));

		string path = Path.Combine(Path.GetTempPath(), "zlibtest-" + Guid.NewGuid() + ".bin");
		Assert.True(zlibUtils.DecompressThenSave(path, packed, 0, packed.Length));
		Assert.Equal(data, File.ReadAllBytes(path));
		File.Delete(path);
	}

	[Fact]
	public void DamagedDataIsRefused()
	{
		byte[] bad = { 1, 2, 3, 4, 5, 6, 7, 8 };
		Assert.ThrowsAny<Exception>(() => zlibUtils.DeCompress(bad, 0, bad.Length));
		string path = Path.Combine(Path.GetTempPath(), "zlibtest-" + Guid.NewGuid() + ".bin");
		Assert.False(zlibUtils.DecompressThenSave(path, bad, 0, bad.Length));
		File.Delete(path);
	}
}
