using System.Collections.Generic;
using BriraTro.VoIP;
using UnityEngine;
using Xunit;

// Voice chat: recorded frames travel to the server in TVoiceRecordingData's layout and come back
// as the same frames; the microphone stand-in records nothing.
public class VoiceTests
{
	[Fact]
	public void VoiceFramesSurviveThePacketLayout()
	{
		List<VoicePacketWrapper> frames = new List<VoicePacketWrapper>();
		for (ushort i = 0; i < 3; i++)
			frames.Add(new VoicePacketWrapper(i, 16000, new byte[] { (byte)i, 0x7F, 0xFF }));
		TVoiceRecordingData data = new TVoiceRecordingData();
		data.Hold(frames);
		Packet packet = new Packet();
		packet.Add((uint)42);
		data.EncodePacket(ref packet);

		Assert.Equal(42u, data.DecodePacket(default(EChannel), ref packet));
		List<VoicePacketWrapper> back = data.GetVoiceData(42);
		Assert.Equal(3, back.Count);
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(frames[i].ObtainHeaders(), back[i].ObtainHeaders());
			Assert.Equal(frames[i].RawData, back[i].RawData);
			Assert.Equal((ushort)16000, back[i].Frequency);
		}
	}

	[Fact]
	public void RecordingWithoutAMicrophoneGivesNoFrames()
	{
		GameObject go = new GameObject("voice");
		VoiceRecording recording = go.AddComponent<VoiceRecording>();
		recording.Speak();
		Assert.True(recording.Speaking);
		for (int i = 0; i < 5; i++)
			FrameLoop.RunFrame(0.02f);
		Assert.Empty(recording.Stop());
		Assert.False(recording.Speaking);
		Object.DestroyImmediate(go);
	}
}
