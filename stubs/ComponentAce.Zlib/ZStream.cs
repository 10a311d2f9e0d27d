// Stand-in for ComponentAce.Compression.Libs.zlib's ZStream (zlib.net): the inflate calls hand the data on to System.IO.Compression.ZLibStream.
using System;
using System.IO;
using System.IO.Compression;

namespace ComponentAce.Compression.Libs.zlib
{
	public sealed class ZStream
	{
		public byte[] next_in;
		public int next_in_index;
		public int avail_in;
		public byte[] next_out;
		public int next_out_index;
		public int avail_out;
		public long total_in;
		public long total_out;
		public string msg;

		InputFeed feed;
		ZLibStream inflater;
		bool finished;

		public int inflateInit()
		{
			feed = new InputFeed();
			inflater = new ZLibStream(feed, CompressionMode.Decompress);
			finished = false;
			total_in = 0;
			total_out = 0;
			msg = null;
			return zlibConst.Z_OK;
		}

		/// <summary>
		/// Takes all of next_in, then fills next_out as far as the data allows.
		/// Returns Z_STREAM_END once the whole stream has been given out, Z_OK after progress,
		/// Z_BUF_ERROR when no progress was possible.
		/// </summary>
		public int inflate(int flush)
		{
			if (inflater == null)
			{
				msg = "inflate not initialised";
				return zlibConst.Z_STREAM_ERROR;
			}
			if (finished)
				return zlibConst.Z_STREAM_END;
			bool progress = false;
			if (avail_in > 0)
			{
				feed.Add(next_in, next_in_index, avail_in);
				next_in_index += avail_in;
				total_in += avail_in;
				avail_in = 0;
				progress = true;
			}
			try
			{
				while (avail_out > 0)
				{
					feed.starved = false;
					int n = inflater.Read(next_out, next_out_index, avail_out);
					if (n > 0)
					{
						next_out_index += n;
						avail_out -= n;
						total_out += n;
						progress = true;
						continue;
					}
					if (!feed.starved)
					{
						finished = true;
						return zlibConst.Z_STREAM_END;
					}
					break;
				}
			}
			catch (InvalidDataException e)
			{
				msg = e.Message;
				return zlibConst.Z_DATA_ERROR;
			}
			if (flush == zlibConst.Z_FINISH && avail_out > 0)
				return zlibConst.Z_BUF_ERROR;
			return progress ? zlibConst.Z_OK : zlibConst.Z_BUF_ERROR;
		}

		public int inflateEnd()
		{
			if (inflater != null)
				inflater.Dispose();
			inflater = null;
			feed = null;
			return zlibConst.Z_OK;
		}

		public int deflateEnd()
		{
			return zlibConst.Z_OK;
		}

		public void free()
		{
			inflateEnd();
			next_in = null;
			next_out = null;
			msg = null;
		}

		/// <summary>
		/// The compressed bytes handed in so far, read by the inflater; it notes when it had none
		/// to give, which tells "needs more input" apart from "stream ended".
		/// </summary>
		sealed class InputFeed : Stream
		{
			byte[] data = new byte[0];
			int start;
			int end;
			public bool starved;

			public void Add(byte[] src, int off, int len)
			{
				if (end + len > data.Length)
				{
					int live = end - start;
					byte[] grown = live + len > data.Length ? new byte[Math.Max(data.Length * 2, live + len)] : data;
					Buffer.BlockCopy(data, start, grown, 0, live);
					data = grown;
					start = 0;
					end = live;
				}
				Buffer.BlockCopy(src, off, data, end, len);
				end += len;
			}

			public override int Read(byte[] buffer, int offset, int count)
			{
				int n = Math.Min(count, end - start);
				if (n <= 0)
				{
					starved = true;
					return 0;
				}
				Buffer.BlockCopy(data, start, buffer, offset, n);
				start += n;
				return n;
			}

			public override bool CanRead { get { return true; } }
			public override bool CanSeek { get { return false; } }
			public override bool CanWrite { get { return false; } }
			public override long Length { get { throw new NotSupportedException(); } }
			public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
			public override void Flush() { }
			public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
			public override void SetLength(long value) { throw new NotSupportedException(); }
			public override void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
		}
	}
}
