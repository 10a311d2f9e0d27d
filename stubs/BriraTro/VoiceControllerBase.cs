// Stand-in for BriraTro.VoIP's VoiceControllerBase and VoiceControllerCollection: joins microphone, codec and player for one speaker.
using System.Collections.Generic;
using UnityEngine;

namespace BriraTro.VoIP
{
	public abstract class VoiceControllerBase : MonoBehaviour
	{
		public FrequencyMode frequencyMode = FrequencyMode.Wide;

		protected AudioInputDeviceBase microphone;
		protected IAudioCodec codec;
		protected IAudioPlayer audioPlayer;
		readonly IFrequencyProvider frequencyProvider = new SpeexFrequencyProvider();

		public abstract bool IsLocal { get; }

		/// <summary>Called for each frame the codec has encoded from the microphone.</summary>
		protected abstract void OnAudioDataEncoded(VoicePacketWrapper encodedFrame);

		protected virtual void Awake()
		{
			microphone = GetComponent<AudioInputDeviceBase>();
			if (microphone == null)
				microphone = gameObject.AddComponent<MicrophoneInputDevice>();
			microphone.OnAudioBufferReady += OnMicrophoneBuffer;
			codec = new SpeexAudioCodec();
			ResetAudioPlayer();
		}

		protected virtual void OnDestroy()
		{
			if (microphone != null)
				microphone.OnAudioBufferReady -= OnMicrophoneBuffer;
		}

		void OnMicrophoneBuffer(BigArray<float> newData, int frequency)
		{
			codec.OnAudioAvailable(newData);
		}

		protected virtual void Update()
		{
			int frequency = frequencyProvider.GetFrequency(frequencyMode);
			VoicePacketWrapper? frame;
			while ((frame = codec.GetNextEncodedFrame(frequency)).HasValue)
				OnAudioDataEncoded(frame.Value);
		}

		/// <summary>Decodes a received frame and queues it on the player.</summary>
		protected void ReceiveAudioData(VoicePacketWrapper data)
		{
			int frequency = data.Frequency > 0 ? data.Frequency : frequencyProvider.GetFrequency(frequencyMode);
			audioPlayer.SetSampleRate(frequency);
			audioPlayer.BufferAudio(data.RawData != null && data.RawData.Length > 0 ? codec.DecodeFrame(data) : codec.GenerateMissingFrame(frequency));
		}

		/// <summary>Stops the microphone and drops what the codec held.</summary>
		public virtual void ResetMicrophone()
		{
			microphone.StopRecording();
			codec = new SpeexAudioCodec();
		}

		/// <summary>Drops the audio queued for playing.</summary>
		public virtual void ResetAudioPlayer()
		{
			audioPlayer = new BufferedAudioPlayer();
			audioPlayer.SetSampleRate(frequencyProvider.GetFrequency(frequencyMode));
		}
	}

	public static class VoiceControllerCollection<T> where T : VoiceControllerBase
	{
		static readonly List<T> controllers = new List<T>();

		public static void RegisterVoiceController(T controller)
		{
			if (!controllers.Contains(controller))
				controllers.Add(controller);
		}

		public static void UnregisterVoiceController(T controller)
		{
			controllers.Remove(controller);
		}
	}
}
