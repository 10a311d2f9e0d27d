using System.Collections.Generic;
using BriraTro.VoIP;
using Xunit;

// Voice chat: a recorded clip travels in TVoiceRecordingData's layout, the last 50 clips are kept,
// and a clip must last 2 to 10 seconds to be sent.
public class VoiceTests
{
	static List<VoicePacketWrapper> Clip(int frames)
	{
		List<VoicePacketWrapper> clip = new List<VoicePacketWrapper>();
		for (int i = 0; i < frames; i++)
			clip.Add(new VoicePacketWrapper((ushort)i, 16000, new byte[] { (byte)i, 0x7F, 0xFF }));
		return clip;
	}

	[Fact]
	public void ClipsSurviveThePacketAndOnlyTheLastFiftyStay()
	{
		TVoiceRecordingData data = new TVoiceRecordingData();
		List<VoicePacketWrapper> clip = Clip(3);
		data.Hold(clip);
		for (uint id = 1; id <= 51; id++)
		{
			Packet packet = new Packet();
			packet.Add(id);
			data.EncodePacket(ref packet);
			Assert.Equal(id, data.DecodePacket(default(EChannel), ref packet));
		}

		Assert.Null(data.GetVoiceData(1));
		List<VoicePacketWrapper> back = data.GetVoiceData(51);
		Assert.Equal(3, back.Count);
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(clip[i].ObtainHeaders(), back[i].ObtainHeaders());
			Assert.Equal(clip[i].RawData, back[i].RawData);
		}
	}

	[Fact]
	public void HeldClipMustLastTwoToTenSeconds()
	{
		UnityEngine.Time.fixedDeltaTime = 0.02f; // as MVoiceRecordingMgr leaves it when recording ends
		TVoiceRecordingData data = new TVoiceRecordingData();
		int perSecond = (int)System.Math.Round(1f / UnityEngine.Time.fixedDeltaTime);
		data.Hold(Clip(2 * perSecond - 1));
		Assert.False(data.IsHoldDataLegal());
		data.Hold(Clip(2 * perSecond));
		Assert.True(data.IsHoldDataLegal());
		data.Hold(Clip(10 * perSecond + 1));
		Assert.False(data.IsHoldDataLegal());
	}
}
