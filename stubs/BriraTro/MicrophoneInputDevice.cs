// Stand-in for BriraTro.VoIP's MicrophoneInputDevice: this machine has no microphone, so recording hands on no audio.
namespace BriraTro.VoIP
{
	public class MicrophoneInputDevice : AudioInputDeviceBase
	{
		public override void StartRecording()
		{
		}

		public override void StopRecording()
		{
		}
	}
}
