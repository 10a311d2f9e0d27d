// Stand-in for BriraTro.VoIP's Speex codec, frequency provider and player: cuts microphone audio into 20 ms frames coded with NSpeex; the player only keeps time, as the engine plays no sound.
using System;
using System.Collections.Generic;
using NSpeex;
using UnityEngine;

namespace BriraTro.VoIP
{
	public class SpeexAudioCodec : IAudioCodec
	{
		readonly List<float> pending = new List<float>();
		ushort nextIndex;

		static BandMode Mode(int frequency)
		{
			return frequency <= 8000 ? BandMode.Narrow : frequency <= 16000 ? BandMode.Wide : BandMode.UltraWide;
		}

		public void OnAudioAvailable(BigArray<float> rawPCM)
		{
			for (int i = 0; i < rawPCM.Length; i++)
				pending.Add(rawPCM[i]);
		}

		/// <summary>Encodes the next whole frame of the audio held, or gives null while less than a frame is held.</summary>
		public VoicePacketWrapper? GetNextEncodedFrame(int frequency)
		{
			SpeexEncoder encoder = new SpeexEncoder(Mode(frequency));
			int size = encoder.FrameSize;
			if (pending.Count < size)
				return null;
			short[] samples = new short[size];
			for (int i = 0; i < size; i++)
				samples[i] = (short)(Mathf.Clamp(pending[i], -1f, 1f) * short.MaxValue);
			pending.RemoveRange(0, size);
			byte[] data = new byte[size];
			int n = encoder.Encode(samples, 0, size, data, 0, data.Length);
			Array.Resize(ref data, n);
			return new VoicePacketWrapper(nextIndex++, frequency, data);
		}

		public BigArray<float> DecodeFrame(VoicePacketWrapper data)
		{
			short[] samples = new short[new SpeexEncoder(Mode(data.Frequency)).FrameSize];
			int n = new SpeexDecoder(Mode(data.Frequency)).Decode(data.RawData, 0, data.RawData.Length, samples, 0, false);
			return ToFloats(samples, n);
		}

		public BigArray<float> GenerateMissingFrame(int frequency)
		{
			SpeexDecoder decoder = new SpeexDecoder(Mode(frequency));
			short[] samples = new short[new SpeexEncoder(Mode(frequency)).FrameSize];
			int n = decoder.Decode(null, 0, 0, samples, 0, true);
			return ToFloats(samples, n);
		}

		static BigArray<float> ToFloats(short[] samples, int count)
		{
			BigArray<float> result = new BigArray<float>(count);
			for (int i = 0; i < count; i++)
				result[i] = samples[i] / (float)short.MaxValue;
			return result;
		}
	}

	public class SpeexFrequencyProvider : IFrequencyProvider
	{
		public int GetFrequency(FrequencyMode mode)
		{
			switch (mode)
			{
				case FrequencyMode.Narrow:
					return 8000;
				case FrequencyMode.UltraWide:
					return 32000;
				default:
					return 16000;
			}
		}
	}

	/// <summary>Counts queued audio as playing until its length has passed.</summary>
	public class BufferedAudioPlayer : IAudioPlayer
	{
		int sampleRate = 16000;
		float playingUntil;

		public bool PlayingSound
		{
			get { return Time.time < playingUntil; }
		}

		public void SetSampleRate(int sampleRate)
		{
			this.sampleRate = sampleRate;
		}

		public void BufferAudio(BigArray<float> audioData)
		{
			playingUntil = Mathf.Max(playingUntil, Time.time) + audioData.Length / (float)sampleRate;
		}
	}
}
