/*
 * Inflates a zlib stream that arrives in pieces of any size and writes the output to a target
 * stream. Write initializes the inflater on first use and feeds input in slices of at most bufsize
 * bytes; input the inflater leaves unread is kept in inBuf and placed in front of the next piece.
 * Finish drains the remaining input with Z_FINISH. Close releases the zlib state and closes the
 * output stream, so callers read DecompSize before Close.
 */
using System.IO;
using ComponentAce.Compression.Libs.zlib;

/// <summary>
/// Zlib的分段解压
/// </summary>
public class ZSectionDecomp
{
	private ZStream z = new ZStream();
	private int bufsize;
	/// <summary>
	/// Number of carried-over bytes at the start of inBuf that are fed before new input.
	/// </summary>
	private int insize;

	// 输出流
	private Stream outputStream;
	private bool dofirst;
	private byte[] outBuf;
	private byte[] inBuf;

	// 设置缓冲大小与输出流初始化
	public ZSectionDecomp(int bufsz, Stream outstm)
	{
		bufsize = bufsz;
		outputStream = outstm;
		dofirst = false;
	}

	private void DoFirst()
	{
		z.inflateInit();

		outBuf = new byte[bufsize];
		inBuf = new byte[bufsize];
		insize = 0;
	}

	private void InternalWrite(byte[] src, int off, int len)
	{
		z.next_in = src;
		z.next_in_index = off;
		z.avail_in = len;

		// Keeps looping while input remains or the output buffer came back full, since a full
		// buffer means more output may be pending.
		do
		{
			z.next_out = outBuf;
			z.next_out_index = 0;
			z.avail_out = bufsize;

			int ret = z.inflate(zlibConst.Z_NO_FLUSH);
			if (ret == zlibConst.Z_OK || ret == zlibConst.Z_STREAM_END)
			{
				outputStream.Write(outBuf, 0, bufsize - z.avail_out);
			}
			else if (ret == zlibConst.Z_BUF_ERROR)
			{
				if (bufsize > z.avail_out)
				{
					outputStream.Write(outBuf, 0, bufsize - z.avail_out);
				}
				break;
			}
			else
			{
				throw new ZStreamException("inflating: " + z.msg + "  err: " + ret);
			}
		} while (z.avail_in > 0 || z.avail_out == 0);

		// The unconsumed tail is saved to inBuf so the next Write puts it first.
		if (z.avail_in > 0)
		{
			System.Array.Copy(src, off + len - z.avail_in, inBuf, 0, z.avail_in);
			insize = z.avail_in;
		}
	}

	/// <summary>
	/// 分段写入并解压
	/// </summary>
	/// <param name="src">数据源</param>
	/// <param name="off">开始字节</param>
	/// <param name="len">字节长度</param>
	public void Write(byte[] src, int off, int len)
	{
		if (len <= 0) return;
		if (!dofirst)
		{
			dofirst = true;
			DoFirst();
		}

		int lefts = len;
		while (lefts > 0)
		{
			int curlen;
			if (insize > 0)
			{
				// Fills inBuf up to bufsize after the carried bytes; for example, bufsize 4096
				// with 100 carried takes at most 3996 new bytes.
				curlen = lefts < bufsize - insize ? lefts : bufsize - insize;
				System.Array.Copy(src, off, inBuf, insize, curlen);
				InternalWrite(inBuf, 0, insize + curlen);
			}
			else
			{
				curlen = lefts < bufsize ? lefts : bufsize;
				InternalWrite(src, off, curlen);
			}

			off += curlen;
			lefts -= curlen;
		}
	}

	/// <summary>
	/// 结束
	/// </summary>
	public void Finish()
	{
		z.next_in = inBuf;
		z.next_in_index = 0;
		z.avail_in = insize;

		do
		{
			z.next_out = outBuf;
			z.next_out_index = 0;
			z.avail_out = bufsize;

			int ret = z.inflate(zlibConst.Z_FINISH);
			if (ret != zlibConst.Z_STREAM_END && ret != zlibConst.Z_OK)
			{
				throw new ZStreamException("inflating: " + z.msg + "  err: " + ret);
			}

			if (bufsize - z.avail_out > 0)
			{
				outputStream.Write(outBuf, 0, bufsize - z.avail_out);
			}
		} while (z.avail_in > 0 || z.avail_out == 0);

		try
		{
			outputStream.Flush();
		}
		catch
		{
		}
	}

	/// <summary>
	/// 不再写了，关闭
	/// </summary>
	public void Close()
	{
		try
		{
			if (z != null)
			{
				z.deflateEnd();
				z.free();
				z = null;
			}
		}
		catch
		{
		}

		if (outputStream != null)
		{
			outputStream.Flush();
			outputStream.Close();
			outputStream = null;
		}
	}

	public int DecompSize
	{
		// The output position serves as the decompressed byte count; it is -1 once the stream is
		// closed.
		get { return outputStream!=null?((int)outputStream.Position):-1; }
	}
}
