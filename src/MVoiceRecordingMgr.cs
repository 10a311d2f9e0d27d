/*
 * Records and plays voice chat clips through a VoiceRecording component. Speak starts capture, and
 * FixedUpdate drains the ten-second countdown and then calls Stop, which hands the captured data
 * to TVoiceRecordingData. Play fetches stored packets by id, and FixedUpdate plays them one per
 * fixed step. During either, music is muted and the fixed step is set to 0.02 s; the timed end of
 * a recording and the end of playback set the step back to 0.033 s and restore music if it is
 * enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NSpeex;

using BriraTro.VoIP;

public class MVoiceRecordingMgr : MonoBehaviour
{
	public static MVoiceRecordingMgr Self;


	const float MAX_RECORDING_TIME = 10;
    /// <summary>
    /// Seconds elapsed since Speak stamped the start time, so the value grows while recording.
    /// </summary>
    public float m_RemainTime { get { return Time.time - m_StartRecordingTime; } }

	List<VoicePacketWrapper> m_CurData;

    VoiceRecording m_VoiceRecording;

	MicrophoneInputDevice m_MID;

	float m_StartRecordingTime;
	ushort m_PlayIndex;

	public GameObject m_RecordingObj;
	public UISprite m_RecordingTimeBar;
	public UILabel m_RecordingContent;
	public AudioSource m_NewRecord;
	public AudioSource m_OldRecord;
	public uint m_OldRecordID = 0;

	void Awake()
	{
		Self = this;
		m_VoiceRecording = gameObject.AddComponent<VoiceRecording>();
		m_MID = gameObject.GetComponent<MicrophoneInputDevice>();

		// The object starts inactive, so FixedUpdate doesn't run until it is shown.
		gameObject.SetActive(false);
	}
	bool m_NewRecordPlaying = false;

    void FixedUpdate()
    {
		if (m_VoiceRecording.Speaking)
		{
			Audio.SetMusic(0f);

            Time.fixedDeltaTime = 0.02f;

			// The bar drains from full to empty: 4 s elapsed gives (10 - 4) / 10 = 0.6.
			m_RecordingTimeBar.fillAmount = (MAX_RECORDING_TIME - m_RemainTime) / MAX_RECORDING_TIME;

			if (m_RemainTime > MAX_RECORDING_TIME)
			{
				if (Singleton<Setting>.Inst.musicEnable) Audio.SetMusic(Singleton<Setting>.Inst.musicVolume);

                Time.fixedDeltaTime = 0.033f;

				Stop();
			}
		}
		else if (m_NewRecordPlaying)
		{
			Audio.SetMusic(0f);
			Singleton<Chat>.Inst.m_IsVoicePlaying = true;

			Time.fixedDeltaTime = 0.02f;

			// One stored packet goes to the player per fixed step, so a list of 50 packets takes
			// 50 steps, which is 1 s at 0.02 s.
			m_VoiceRecording.Play(m_CurData[m_PlayIndex]);
            m_PlayIndex++;//播放下一段
            
			if (m_PlayIndex >= m_CurData.Count)
			{
				if (Singleton<Setting>.Inst.musicEnable) Audio.SetMusic(Singleton<Setting>.Inst.musicVolume);
				Singleton<Chat>.Inst.m_IsVoicePlaying = false;

				Time.fixedDeltaTime = 0.033f;
				
				m_NewRecordPlaying = false;
			}
		}
		else if (m_OldRecord.isPlaying)
		{
			Audio.SetMusic(0f);
			Singleton<Chat>.Inst.m_IsVoicePlaying = true;
		}
		else // Play End 
		{
            if (Singleton<Setting>.Inst.musicEnable)
			{
				Audio.SetMusic(Singleton<Setting>.Inst.musicVolume);
			}
			Singleton<Chat>.Inst.m_IsVoicePlaying = false;
		}
    }

	public void Stop()
	{
		m_RecordingObj.SetActive(false);
        Singleton<TVoiceRecordingData>.Inst.Hold(m_VoiceRecording.Stop());
	}

	public void Speak()
	{
		if (m_RecordingContent.text == string.Empty)
        {
            m_RecordingContent.text = Text.Get(2235);
        }
            
		m_RecordingTimeBar.fillAmount = 1;
		m_RecordingObj.SetActive(true);
        m_StartRecordingTime = Time.time;

		m_VoiceRecording.ResetMicrophone();
		m_VoiceRecording.Speak();

	}

	/// <summary>
	/// Only arms playback, and FixedUpdate does the playing. Returns false and clears the playing
	/// flag when the id has no packets.
	/// </summary>
	public bool Play(uint iIndex)
	{
		m_CurData = Singleton<TVoiceRecordingData>.Inst.GetVoiceData(iIndex);

		if (m_CurData != null && m_CurData.Count > 0)
		{
			m_VoiceRecording.ResetAudioPlayer();

			m_PlayIndex = 0;
			m_NewRecordPlaying = true;
			m_OldRecordID = iIndex;

			return true;
		}

		m_NewRecordPlaying = false;
		return false;
	}
}
