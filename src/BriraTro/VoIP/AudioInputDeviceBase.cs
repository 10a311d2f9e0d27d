/*
 * Abstract MonoBehaviour audio source: subclasses start and stop capture and call bufferReady,
 * which raises OnAudioBufferReady with the samples and frequency.
 */
using UnityEngine;

namespace BriraTro.VoIP
{
	public abstract class AudioInputDeviceBase : MonoBehaviour
	{
		public event AudioBufferReadyHandler OnAudioBufferReady;
		
		public abstract void StartRecording();
		
		public abstract void StopRecording();
		
		protected void bufferReady(BigArray<float> newData, int frequency)
		{
			if (this.OnAudioBufferReady != null)
			{
				this.OnAudioBufferReady(newData, frequency);
			}
		}
	}
}
