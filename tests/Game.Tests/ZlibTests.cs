using System;
using System.IO;
using ComponentAce.Compression.Libs.zlib;
using Xunit;

// Downloaded resources arrive zlib-compressed; zlibUtils and ZSectionDecomp unpack them.
public class ZlibTests
{
	static byte[] Sample(int size)
	{
		byte[] data = new byte[size];
		Random r = new Random(size);
		for (int i = 0; i < size; i++)
			data[i] = (byte)r.Next(12);
		return data;
	}

	static byte[] Compress(byte[] data)
	{
		MemoryStream ms = new MemoryStream();
		using (ZOutputStream z = new ZOutputStream(ms, zlibConst.Z_BEST_COMPRESSION))
			z.Write(data, 0, data.Length);
		return ms.ToArray();
	}

	[Theory]
	[InlineData(1)]
	[InlineData(300)]
	[InlineData(200000)]
	public void DeCompressGivesBackTheOriginalBytes(int size)
	{
		byte[] data = Sample(size);
		byte[] packed = Compress(data);
		Assert.True(packed.Length < size || size < 100);
		Assert.Equal(data, zlibUtils.DeCompress(packed, 0, packed.Length));
	}

	[Fact]
	public void SectionDecompressionTakesTheDataInPieces()
	{
		byte[] data = Sample(50000);
		byte[] packed = Compress(data);
		MemoryStream output = new MemoryStream();
		ZSectionDecomp section = new ZSectionDecomp(512, output);
		for (int off = 0; off < packed.Length; off += 333)
			section.Write(packed, off, Math.Min(333, packed.Length - off));
		section.Finish();
		Assert.Equal(data, output.ToArray());
	}

	[Fact]
	public void DamagedDataIsRefused()
	{
		byte[] bad = { 1, 2, 3, 4, 5, 6, 7, 8 };
		Assert.Throws<ZStreamException>(() => zlibUtils.DeCompress(bad, 0, bad.Length));
	}
}
