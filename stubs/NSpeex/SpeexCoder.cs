// Stand-in for NSpeex's SpeexEncoder and SpeexDecoder: each 20 ms frame coded on its own into 43 bytes (its samples averaged
// down to 80 and coded as 4-bit IMA ADPCM), about Speex wideband's rate (17 kbit/s), not Speex's own bit stream.
using System;

namespace NSpeex
{
	public enum BandMode
	{
		Narrow,
		Wide,
		UltraWide,
	}

	public class SpeexEncoder
	{
		readonly BandMode mode;

		public SpeexEncoder(BandMode mode)
		{
			this.mode = mode;
		}

		/// <summary>Samples in one frame: 20 ms at 8, 16 or 32 kHz.</summary>
		public int FrameSize
		{
			get { return mode == BandMode.Narrow ? 160 : mode == BandMode.Wide ? 320 : 640; }
		}

		/// <summary>Codes a frame of inCount samples into outData; returns the bytes written.</summary>
		public int Encode(short[] inData, int inOffset, int inCount, byte[] outData, int outOffset, int outCount)
		{
			short[] points = new short[Adpcm.Points];
			int group = Math.Max(1, inCount / Adpcm.Points);
			for (int k = 0; k < Adpcm.Points; k++)
			{
				int sum = 0, n = 0;
				for (int i = k * group; i < (k + 1) * group && i < inCount; i++, n++)
					sum += inData[inOffset + i];
				points[k] = (short)(n > 0 ? sum / n : 0);
			}
			byte[] code = Adpcm.Encode(points);
			Array.Copy(code, 0, outData, outOffset, code.Length);
			return code.Length;
		}
	}

	public class SpeexDecoder
	{
		readonly BandMode mode;

		public SpeexDecoder(BandMode mode)
		{
			this.mode = mode;
		}

		/// <summary>
		/// Decodes a frame's bytes into outData; for a lost frame it writes a frame of silence.
		/// Returns the samples written.
		/// </summary>
		public int Decode(byte[] inData, int inOffset, int inCount, short[] outData, int outOffset, bool lostFrame)
		{
			int size = Math.Min(new SpeexEncoder(mode).FrameSize, outData.Length - outOffset);
			if (lostFrame)
			{
				Array.Clear(outData, outOffset, size);
				return size;
			}
			short[] points = Adpcm.Decode(inData, inOffset, inCount);
			// The points stand at the middles of their groups; the samples between are drawn on the line between them.
			float group = new SpeexEncoder(mode).FrameSize / (float)Adpcm.Points;
			for (int i = 0; i < size; i++)
			{
				float at = Math.Max(0f, Math.Min(Adpcm.Points - 1, (i + 0.5f) / group - 0.5f));
				int k = Math.Min((int)at, Adpcm.Points - 2);
				outData[outOffset + i] = (short)(points[k] + (points[k + 1] - points[k]) * (at - k));
			}
			return size;
		}
	}

	/// <summary>IMA ADPCM over a frame's points: the first point and the step's index, then a 4-bit code a point.</summary>
	static class Adpcm
	{
		public const int Points = 80;
		static readonly int[] Steps = {
			7, 8, 9, 10, 11, 12, 13, 14, 16, 17, 19, 21, 23, 25, 28, 31, 34, 37, 41, 45, 50, 55, 60, 66, 73, 80, 88, 97, 107,
			118, 130, 143, 157, 173, 190, 209, 230, 253, 279, 307, 337, 371, 408, 449, 494, 544, 598, 658, 724, 796, 876,
			963, 1060, 1166, 1282, 1411, 1552, 1707, 1878, 2066, 2272, 2499, 2749, 3024, 3327, 3660, 4026, 4428, 4871, 5358,
			5894, 6484, 7132, 7845, 8630, 9493, 10442, 11487, 12635, 13899, 15289, 16818, 18500, 20350, 22385, 24623, 27086,
			29794, 32767 };
		static readonly int[] IndexMoves = { -1, -1, -1, -1, 2, 4, 6, 8 };

		public static byte[] Encode(short[] points)
		{
			// The first step fits the first move.
			int index = 0;
			while (index < Steps.Length - 1 && Steps[index] < Math.Abs(points[1] - points[0]) / 2) index++;
			byte[] code = new byte[3 + Points / 2];
			code[0] = (byte)points[0];
			code[1] = (byte)(points[0] >> 8);
			code[2] = (byte)index;
			int value = points[0];
			for (int k = 1; k < Points; k++)
			{
				int step = Steps[index], diff = points[k] - value, nibble = 0;
				if (diff < 0) { nibble = 8; diff = -diff; }
				if (diff >= step) { nibble |= 4; diff -= step; }
				if (diff >= step / 2) { nibble |= 2; diff -= step / 2; }
				if (diff >= step / 4) nibble |= 1;
				code[3 + (k - 1) / 2] |= (byte)((k - 1) % 2 == 0 ? nibble : nibble << 4);
				Next(nibble, ref value, ref index);
			}
			return code;
		}

		public static short[] Decode(byte[] code, int offset, int count)
		{
			short[] points = new short[Points];
			if (count < 3 + Points / 2) return points;
			int value = (short)(code[offset] | code[offset + 1] << 8), index = Math.Min((int)code[offset + 2], Steps.Length - 1);
			points[0] = (short)value;
			for (int k = 1; k < Points; k++)
			{
				int b = code[offset + 3 + (k - 1) / 2];
				Next((k - 1) % 2 == 0 ? b & 15 : b >> 4, ref value, ref index);
				points[k] = (short)value;
			}
			return points;
		}

		// The decoder's step, which the encoder follows too: the value moves by the code, the step's index by its size.
		static void Next(int nibble, ref int value, ref int index)
		{
			int step = Steps[index], diff = step >> 3;
			if ((nibble & 4) != 0) diff += step;
			if ((nibble & 2) != 0) diff += step >> 1;
			if ((nibble & 1) != 0) diff += step >> 2;
			value = Math.Max(short.MinValue, Math.Min(short.MaxValue, (nibble & 8) != 0 ? value - diff : value + diff));
			index = Math.Max(0, Math.Min(Steps.Length - 1, index + IndexMoves[nibble & 7]));
		}
	}
}
