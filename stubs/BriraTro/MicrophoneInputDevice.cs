// Stand-in for BriraTro.VoIP's MicrophoneInputDevice: this machine has no microphone, so a recording hears silence: each frame while it records hands on that frame's time of silent samples.
using UnityEngine;

namespace BriraTro.VoIP
{
	public class MicrophoneInputDevice : AudioInputDeviceBase
	{
		const int Frequency = 16000;
		bool recording;

		public override void StartRecording()
		{
			recording = true;
		}

		public override void StopRecording()
		{
			recording = false;
		}

		void Update()
		{
			if (recording)
				bufferReady(new BigArray<float>((int)(Frequency * Time.deltaTime)), Frequency);
		}
	}
}
