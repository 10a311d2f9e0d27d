/*
 * Defines contracts for a voice pipeline: a codec turning raw float samples into encoded frames
 * and back, a sample-buffering player, and a mode-to-frequency provider.
 */
namespace BriraTro.VoIP
{
	public delegate void AudioBufferReadyHandler(BigArray<float> newData, int frequency);

	public enum FrequencyMode
	{
		Narrow = 0,
		Wide = 1,
		UltraWide = 2,
	}

	public interface IAudioCodec
	{
		void OnAudioAvailable(BigArray<float> rawPCM);
		/// <summary>
		/// The wrapper return type is nullable, so callers must handle a null result here.
		/// </summary>
		VoicePacketWrapper? GetNextEncodedFrame(int frequency);
		BigArray<float> DecodeFrame(VoicePacketWrapper data);
		BigArray<float> GenerateMissingFrame(int frequency);
	}

	public interface IAudioPlayer
	{
		bool PlayingSound { get; }
		void SetSampleRate(int sampleRate);
		void BufferAudio(BigArray<float> audioData);
	}

	public interface IFrequencyProvider
	{
		int GetFrequency(FrequencyMode mode);
	}
}
