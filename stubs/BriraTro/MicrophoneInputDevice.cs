// Stand-in for BriraTro.VoIP's MicrophoneInputDevice: this machine has no microphone, so recording hands on no audio.
namespace BriraTro.VoIP
{
	public class MicrophoneInputDevice : AudioInputDeviceBase
	{
		public bool IsRecording { get; private set; }

		public override void StartRecording()
		{
			IsRecording = true;
		}

		public override void StopRecording()
		{
			IsRecording = false;
		}
	}
}
