// Stand-in for NSpeex's SpeexEncoder and SpeexDecoder: frames of 16-bit samples coded one byte a sample (G.711 mu-law), not Speex's own bit stream.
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

		/// <summary>Codes inCount samples into outData; returns the bytes written.</summary>
		public int Encode(short[] inData, int inOffset, int inCount, byte[] outData, int outOffset, int outCount)
		{
			int n = Math.Min(inCount, outCount);
			for (int i = 0; i < n; i++)
				outData[outOffset + i] = MuLaw.Encode(inData[inOffset + i]);
			return n;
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
		/// Decodes inCount bytes into outData; for a lost frame it writes a frame of silence.
		/// Returns the samples written.
		/// </summary>
		public int Decode(byte[] inData, int inOffset, int inCount, short[] outData, int outOffset, bool lostFrame)
		{
			if (lostFrame)
			{
				int size = Math.Min(new SpeexEncoder(mode).FrameSize, outData.Length - outOffset);
				Array.Clear(outData, outOffset, size);
				return size;
			}
			int n = Math.Min(inCount, outData.Length - outOffset);
			for (int i = 0; i < n; i++)
				outData[outOffset + i] = MuLaw.Decode(inData[inOffset + i]);
			return n;
		}
	}

	static class MuLaw
	{
		const int Bias = 0x84;
		const int Clip = 32635;

		public static byte Encode(short sample)
		{
			int s = sample;
			int sign = s < 0 ? 0x80 : 0;
			if (s < 0)
				s = -s;
			if (s > Clip)
				s = Clip;
			s += Bias;
			int exponent = 7;
			for (int mask = 0x4000; (s & mask) == 0 && exponent > 0; mask >>= 1)
				exponent--;
			int mantissa = (s >> (exponent + 3)) & 0x0F;
			return (byte)~(sign | (exponent << 4) | mantissa);
		}

		public static short Decode(byte code)
		{
			int u = ~code & 0xFF;
			int exponent = (u >> 4) & 0x07;
			int magnitude = ((((u & 0x0F) << 3) + Bias) << exponent) - Bias;
			return (short)((u & 0x80) != 0 ? -magnitude : magnitude);
		}
	}
}
