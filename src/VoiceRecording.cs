/*
 * Local voice controller that collects encoded microphone frames between Speak and Stop and plays
 * single frames through the base class's receive path. It registers itself in the shared
 * VoiceRecording collection on Awake and removes itself on OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using BriraTro.VoIP;

public class VoiceRecording : VoiceControllerBase
{
	public override bool IsLocal
	{
		get
		{
			return true;
		}
	}

	public bool Speaking
	{
		get
		{
			return _Speaking;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		VoiceControllerCollection<VoiceRecording>.RegisterVoiceController( this );
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		VoiceControllerCollection<VoiceRecording>.UnregisterVoiceController( this );
	}

	protected override void OnAudioDataEncoded( VoicePacketWrapper encodedFrame )
	{
		// Frames that arrive while not speaking are dropped.
		if( IsLocal && Speaking )
		{
			m_Data.Add( encodedFrame );
		}
	}

	private bool _Speaking;

	public List<VoicePacketWrapper> m_Data = new List<VoicePacketWrapper>();

	/// <summary>
	/// 开始
	/// </summary>
	public void Speak()
	{
		m_Data.Clear();
		microphone.StartRecording();
		_Speaking = true;
	}
	/// <summary>
	/// 结束
	/// </summary>
	public List<VoicePacketWrapper> Stop()
	{
		microphone.StopRecording();
		_Speaking = false;
		// Returns the live list, not a copy, so the next Speak clears whatever the caller kept.
		return m_Data;
	}

	public void Play( VoicePacketWrapper iData )
	{
		ReceiveAudioData( iData );
	}

	public override void ResetMicrophone()
	{
		base.ResetMicrophone();
	}

	public override void ResetAudioPlayer()
	{
		base.ResetAudioPlayer();
	}
}
