// Stand-in for ComponentAce.Compression.Libs.zlib's ZOutputStream (zlib.net): with a level it compresses what is written through System.IO.Compression.ZLibStream, without one it inflates it.
using System;
using System.IO;
using System.IO.Compression;

namespace ComponentAce.Compression.Libs.zlib
{
	public class ZOutputStream : Stream
	{
		Stream output;
		ZLibStream deflater;
		ZStream z;
		byte[] buf;
		bool finished;

		/// <summary>Inflates what is written and writes the plain bytes to output.</summary>
		public ZOutputStream(Stream output)
		{
			this.output = output;
			z = new ZStream();
			z.inflateInit();
			buf = new byte[4096];
		}

		/// <summary>Compresses what is written at the zlib level given (-1 default, 0 none to 9 best).</summary>
		public ZOutputStream(Stream output, int level)
		{
			this.output = output;
			CompressionLevel l;
			// Only levels 0, 1 and 9 keep their zlib meaning in this stub; any other level, 2 to 8
			// included, compresses as CompressionLevel.Optimal, whereas zlib.net deflates at
			// exactly the level given.
			if (level == zlibConst.Z_NO_COMPRESSION)
				l = CompressionLevel.NoCompression;
			else if (level == zlibConst.Z_BEST_SPEED)
				l = CompressionLevel.Fastest;
			else if (level == zlibConst.Z_BEST_COMPRESSION)
				l = CompressionLevel.SmallestSize;
			else
				l = CompressionLevel.Optimal;
			deflater = new ZLibStream(output, l, true);
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			if (deflater != null)
			{
				deflater.Write(buffer, offset, count);
				return;
			}
			z.next_in = buffer;
			z.next_in_index = offset;
			z.avail_in = count;
			Drain(zlibConst.Z_NO_FLUSH);
		}

		void Drain(int flush)
		{
			while (true)
			{
				z.next_out = buf;
				z.next_out_index = 0;
				z.avail_out = buf.Length;
				int ret = z.inflate(flush);
				if (ret != zlibConst.Z_OK && ret != zlibConst.Z_STREAM_END && ret != zlibConst.Z_BUF_ERROR)
					throw new ZStreamException("inflating: " + z.msg);
				int n = buf.Length - z.avail_out;
				if (n > 0)
					output.Write(buf, 0, n);
				if (ret != zlibConst.Z_OK || z.avail_out > 0)
					return;
			}
		}

		/// <summary>Ends the data: the compressed stream gets its trailer; the output stays open.</summary>
		public void finish()
		{
			if (finished)
				return;
			finished = true;
			if (deflater != null)
				deflater.Dispose();
			else
			{
				Drain(zlibConst.Z_FINISH);
				z.free();
			}
		}

		public override void Flush()
		{
			if (deflater != null && !finished)
				deflater.Flush();
			output.Flush();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && output != null)
			{
				finish();
				output.Flush();
				output.Close();
				output = null;
			}
			base.Dispose(disposing);
		}

		public override bool CanRead { get { return false; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return true; } }
		public override long Length { get { throw new NotSupportedException(); } }
		public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
		public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
		public override void SetLength(long value) { throw new NotSupportedException(); }
	}
}
