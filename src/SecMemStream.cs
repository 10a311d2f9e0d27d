/*
 * Implements a seekable in-memory Stream whose contents live in a list of equal-sized blocks
 * rather than one growing array, so growing the stream adds blocks and never copies existing data.
 * The byte at position p is in block p / _allocadd at index p % _allocadd. EnsureCapacity appends
 * blocks, and the Internal helpers walk a byte range one block at a time. _length is the logical
 * size and can be smaller than the allocated capacity; moving the position past the end zero-fills
 * the gap. Disposing marks the stream closed and keeps the blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 为需要高性能处理大内存流传输而生
/// Read系列与Write系列通常不会分配新的内存空间
/// 内存分段存储，不存在读写时对内存的大块搬移
/// </summary>
public class SecMemStream : Stream
{
	/// <summary>
	/// 每次分配的内存字节数，32KB
	/// </summary>
	private const int DEFAULT_ALLOC_ADD = 32768;

	/// <summary>
	/// 流的最大值（2GB）
	/// </summary>
	private const int MemStreamMaxLength = Int32.MaxValue;

	/// <summary>
	/// 流的内容
	/// </summary>
	private List<byte[]> _data = new List<byte[]>();
	/// <summary>
	/// Current read/write offset; Position and Seek extend _length when they move past it, so it
	/// stays within 0.._length.
	/// </summary>
	private int _position;
	/// <summary>
	/// Logical size; bytes between _length and _capacity are allocated but not part of the stream.
	/// </summary>
	private int _length;

	/// <summary>
	/// 已经分配的空间
	/// </summary>
	private int _capacity;

	/// <summary>
	/// 每次自动分配的字节数
	/// </summary>
	private int _allocadd;

	// Is this stream open?
	private bool _isOpen;

	/// <summary>
	/// 使用默认参数初始化MemoryStream类
	/// </summary>
	public SecMemStream()
	{
		_position = 0;
		_length = 0;
		_capacity = 0;
		_allocadd = DEFAULT_ALLOC_ADD;
		_isOpen = true;
	}

	/// <summary>
	/// 使用指定的分配参数初始化MemoryStream类
	/// </summary>
	/// <param name="allocsz">
	/// 每次自动分配的空间大小，以字节为单位
	/// </param>
	public SecMemStream(Int32 allocsz)
	{
		_position = 0;
		_length = 0;
		_capacity = 0;
		// Must be positive, because every offset is divided by it.
		_allocadd = allocsz;
		_isOpen = true;
	}

	private void EnsureCapacity(int num)
	{
		if (num > _capacity)
		{
			// Rounds num up to whole blocks and adds only the missing ones. With 32768-byte
			// blocks, 2 blocks present and num 70000, ceil(70000/32768) is 3, so one block is
			// added and _capacity becomes 98304.
			int ns = (num + _allocadd - 1) / _allocadd - _data.Count;
			for (int i = 0; i < ns; i++)
			{
				byte[] tb = new byte[_allocadd];
				_data.Add(tb);
			}
			_capacity = _data.Count * _allocadd;
		}
	}

	private void InternalClear(int offset, int len)
	{
		// Zeroes the range [offset, offset+len) so that extending the stream into reused blocks
		// does not expose old bytes.
		int off = offset + len;
		int tp = offset;

		while (tp < off)
		{
			int hd = tp / _allocadd;
			int rest = tp % _allocadd;

			int curlen = off - tp;
			// Each step stops at the end of the current block; for example, tp 32760 with
			// 32768-byte blocks clears 8 bytes, then moves to the next block.
			if (curlen > _allocadd - rest)
				curlen = _allocadd - rest;

			byte[] cur = _data[hd];
			Array.Clear(cur, rest, curlen);

			tp += curlen;
		}
	}

	/// <summary>
	/// Copies from _position onward without moving it; the caller checks the range and advances
	/// _position.
	/// </summary>
	private void InternalRead(byte[] dest, int offset, int len)
	{
		int end = _position + len;
		int tp = _position;

		while (tp < end)
		{
			int hd = tp / _allocadd;
			int rest = tp % _allocadd;

			int curlen = end - tp;
			if (curlen > _allocadd - rest)
				curlen = _allocadd - rest;

			byte[] cur = _data[hd];
			Array.Copy(cur, rest, dest, offset, curlen);

			offset += curlen;
			tp += curlen;
		}
	}

	/// <summary>
	/// The caller must already have ensured capacity up to _position + len, since blocks are
	/// indexed without checks.
	/// </summary>
	private void InternalWrite(byte[] src, int offset, int len)
	{
		int end = _position + len;
		int tp = _position;

		while (tp < end)
		{
			int hd = tp / _allocadd;
			int rest = tp % _allocadd;

			int curlen = end - tp;
			if (curlen > _allocadd - rest)
				curlen = _allocadd - rest;

			byte[] cur = _data[hd];
			Array.Copy(src, offset, cur, rest, curlen);

			offset += curlen;
			tp += curlen;
		}
	}

	public override bool CanRead { get { return _isOpen; } }
	public override bool CanSeek { get { return _isOpen; } }
	public override bool CanWrite { get { return _isOpen; } }

	protected override void Dispose(bool disposing)
	{
		try
		{
			if (disposing)
			{
				_isOpen = false;
			}
		}
		finally
		{
			base.Dispose(disposing);
		}
	}

	public override void Flush()
	{
	}

	public override long Length
	{
		get
		{
			// __Error.StreamIsClosed always throws, so this check and the others like it end the
			// call on a closed stream.
			if (!_isOpen) __Error.StreamIsClosed();
			return _length;
		}
	}

	public override long Position
	{
		get
		{
			if (!_isOpen) __Error.StreamIsClosed();
			return _position;
		}
		set
		{
			if (value < 0)
				throw new ArgumentOutOfRangeException("value", "ArgumentOutOfRange_NeedNonNegNum");

			if (!_isOpen) __Error.StreamIsClosed();
			if (value > MemStreamMaxLength)
				throw new ArgumentOutOfRangeException("value", "ArgumentOutOfRange_StreamLength");

			// Setting Position past the end grows the stream: blocks are allocated, the gap is
			// zeroed and _length moves up.
			EnsureCapacity((int)value);
			if (_length < value)
			{
				InternalClear(_length, (int)value - _length);
				_length = (int)value;
			}
			_position = (int)value;
		}
	}

	/// <summary>
	/// 从当前流读取字节块并将该数据写入缓冲区,将数据写入buffer所指定的字节数组中
	/// </summary>
	/// <param name="buffer">存储数据的缓冲区</param>
	/// <param name="offset">buffer中的从零开始的字节偏移量</param>
	/// <param name="count">从流中读取的最大字节数</param>
	/// <returns></returns>
	public override int Read(byte[] buffer, int offset, int count)
	{
		if (buffer == null) throw new ArgumentNullException("buffer", "ArgumentNull_Buffer");
		if (offset < 0) throw new ArgumentOutOfRangeException("offset", "ArgumentOutOfRange_NeedNonNegNum");
		if (count < 0) throw new ArgumentOutOfRangeException("count", "ArgumentOutOfRange_NeedNonNegNum");
		if (buffer.Length - offset < count) throw new ArgumentException("Argument_InvalidOffLen");

		if (!_isOpen) __Error.StreamIsClosed();

		// Clamps to the bytes left; for example, _length 100, _position 90 and count 50 return 10.
		int avaleng = _length - _position;
		if (avaleng > count)
			avaleng = count;
		if (avaleng <= 0)
			return 0;

		InternalRead(buffer, offset, avaleng);
		_position += avaleng;

		return avaleng;
	}

	/// <summary>
	/// 从流中读取一个字节，并将该流的位置向前移动一个字节。
	/// </summary>
	/// <returns></returns>
	public override int ReadByte()
	{
		if (!_isOpen) __Error.StreamIsClosed();
		if (_position >= _length)
			return -1;

		int hd = _position / _allocadd;
		int rest = _position % _allocadd;
		_position++;
		return _data[hd][rest];
	}

	public override long Seek(long offset, SeekOrigin loc)
	{
		if (!_isOpen) __Error.StreamIsClosed();
		// Only the upper bound of offset is checked here; the Position setter validates the
		// resulting position.
		if (offset > MemStreamMaxLength)
			throw new ArgumentOutOfRangeException("offset", "ArgumentOutOfRange_StreamLength");

		switch (loc)
		{
			case SeekOrigin.Begin:
				int tempPosition1 = (int)offset;
				Position = tempPosition1;
				break;
			case SeekOrigin.Current:
				int tempPosition2 = _position + (int)offset;
				Position = tempPosition2;
				break;
			case SeekOrigin.End:
				int tempPosition3 = _length + (int)offset;
				Position = tempPosition3;
				break;
			default:
				throw new ArgumentException("Argument_InvalidSeekOrigin");
		}

		return _position;
	}

	public override void SetLength(long value)
	{
		if (value < 0 || value > MemStreamMaxLength)
			throw new ArgumentOutOfRangeException("value", "ArgumentOutOfRange_StreamLength");

		int num = (int)value;
		// Shrinking keeps the blocks and only moves _length, pulling _position back if it lies
		// past the new end.
		if (_length >= num)
		{
			_length = num;
			if (_position > _length)
				_position = _length;
		}
		else
		{
			EnsureCapacity(num);
			// Growing zero-fills the newly added range.
			InternalClear(_length, num - _length);
			_length = num;
		}
	}

	/// <summary>
	/// 将字节从缓冲区写入当前流,从buffer所指定的字节数组中复制count个字节到对象Stream
	/// </summary>
	/// <param name="buffer"></param>
	/// <param name="offset"></param>
	/// <param name="count"></param>
	public override void Write(byte[] buffer, int offset, int count)
	{
		if (buffer == null) throw new ArgumentNullException("buffer", "ArgumentNull_Buffer");
		if (offset < 0) throw new ArgumentOutOfRangeException("offset", "ArgumentOutOfRange_NeedNonNegNum");
		if (count < 0) throw new ArgumentOutOfRangeException("count", "ArgumentOutOfRange_NeedNonNegNum");
		if (buffer.Length - offset < count) throw new ArgumentException("Argument_InvalidOffLen");

		if (!_isOpen) __Error.StreamIsClosed();

		int newoff = _position + count;
		// newoff wraps negative when _position + count exceeds Int32.MaxValue, and that case is
		// reported as too long.
		if (newoff < 0)
		{
			throw new IOException("IO.IO_StreamTooLong");
		}

		// Capacity is ensured before InternalWrite, which indexes blocks without checks.
		EnsureCapacity(newoff);
		if (newoff > _length)
		{
			_length = newoff;
		}

		InternalWrite(buffer, offset, count);

		_position = newoff;
	}

	/// <summary>
	/// 将一个字节写入当前流
	/// </summary>
	/// <param name="value"></param>
	public override void WriteByte(byte value)
	{
		if (!_isOpen) __Error.StreamIsClosed();
		// Writing one byte past the last block needs a new block.
		EnsureCapacity(_position + 1);

		int hd = _position / _allocadd;
		int rest = _position % _allocadd;
		_data[hd][rest] = value;

		_position++;
		if (_length < _position)
			_length = _position;
	}

	internal class __Error
	{
		internal static void StreamIsClosed()
		{
			throw new Exception("Stream is closed");
		}
	}
}
