// Stand-in for ComponentAce.Compression.Libs.zlib's zlibConst and ZStreamException (zlib.net): zlib's return codes, flush modes and levels.
using System.IO;

namespace ComponentAce.Compression.Libs.zlib
{
	/// <summary>
	/// This stub defines only some of zlib.net's zlibConst values; the ones it does define keep
	/// zlib's own numbers.
	/// </summary>
	public static class zlibConst
	{
		public const int Z_NO_COMPRESSION = 0;
		public const int Z_BEST_SPEED = 1;
		public const int Z_BEST_COMPRESSION = 9;
		public const int Z_DEFAULT_COMPRESSION = -1;

		public const int Z_NO_FLUSH = 0;
		public const int Z_FINISH = 4;

		public const int Z_OK = 0;
		public const int Z_STREAM_END = 1;
		public const int Z_STREAM_ERROR = -2;
		public const int Z_DATA_ERROR = -3;
		public const int Z_BUF_ERROR = -5;
	}

	public class ZStreamException : IOException
	{
		public ZStreamException(string message) : base(message)
		{
		}
	}
}
