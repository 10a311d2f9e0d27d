/*
 * Plays a sound chosen by numeric id on the affected object's AudioSource as a sequencer event.
 * Update, in play mode only, resolves the id to a clip, loading it asynchronously when it is not
 * available, and sets Duration to the clip length, or to time when looping. FireEvent and
 * ProcessEvent add an AudioSource if needed, assign the clip only when its name matches the id,
 * and play only while the sequence is playing; EndEvent and UndoEvent stop it.
 */
using UnityEngine;
using System;

namespace WellFired
{
	[USequencerFriendlyName("Event_PlayAudio")]
	[USequencerEventHideDuration]
	[USequencerEvent("Custom/Audio/Event_PlayAudio")]
	public class Event_PlayAudio : USEventBase
	{
		public int id;
		public bool loop;
		public float time = 1;

		AudioClip audioClip;

		bool LoadLock;

		public void Update()
		{
			if (!UnityEngine.Application.isPlaying)
				return;
			if (id > 0 && (!audioClip || !audioClip.name.Equals(Function.GetAudioAssetName((ushort)id))))
			{
				// Because id itself changes, the shift happens once: 8200 becomes 8600, which
				// later passes leave alone.
				if (UnityEngine.Application.isPlaying && id > 8100 && id < 8501 && Singleton<Role>.Inst.appearanceData.gender == 0)
					id += 400;
				audioClip = Audio.GetClip((ushort)id);
				if (!audioClip && !LoadLock) {
					// LoadLock keeps one async load in flight; LoadAudioCallback clears it and
					// stores the result.
					LoadLock = true;
					CoroutineMgr.StartCoroutineEx(Audio.GetClip((ushort)id, new Audio.LoadAudioClipCallback(LoadAudioCallback)));
				}
			}
			if (!loop && audioClip)
			{
				Duration = audioClip.length;
			}
			else if (loop && audioClip)
			{
				Duration = time;
			}
		}

		void LoadAudioCallback(AudioClip iAudioClip)
		{
			LoadLock = false;
			audioClip = iAudioClip;
		}

		public override void FireEvent()
		{
			// Try and get an audio source
			var audioSource = AffectedObject.GetComponent<AudioSource>();
			if (!audioSource)
			{
				audioSource = AffectedObject.AddComponent<AudioSource>();
				audioSource.playOnAwake = false;
			}

			if (audioClip && !ReferenceEquals(audioSource.clip, audioClip) && audioClip.name.Equals(Function.GetAudioAssetName((ushort)id)))
			{
				audioSource.clip = audioClip;
			}

			audioSource.time	= 0;
			audioSource.loop	= loop;
			audioSource.volume = 1.0f;
			audioSource.mute = !Singleton<Setting>.Inst.soundEnable;
			if (!Sequence.IsPlaying)
				return;
			audioSource.Play();
		}

		public override void ProcessEvent(float deltaTime)
		{
			var audioSource = AffectedObject.GetComponent<AudioSource>();
			if (!audioSource)
			{
				audioSource = AffectedObject.AddComponent<AudioSource>();
				audioSource.playOnAwake = false;
			}

			if (audioClip && !ReferenceEquals(audioSource.clip, audioClip) && audioClip.name.Equals(Function.GetAudioAssetName((ushort)id)))
			{
				audioSource.clip = audioClip;
			}

			// A source already playing is left as is, so time is only set before a start.
			if (audioSource.isPlaying)
				return;
			audioSource.time	= deltaTime;
			if (Sequence.IsPlaying && !audioSource.isPlaying)
				audioSource.Play();
		}

		public override void EndEvent()
		{
			UndoEvent();
		}

		public override void UndoEvent()
		{
			if(!AffectedObject)
				return;

			var audioSource = AffectedObject.GetComponent<AudioSource>();
			if (audioSource)
			{
				audioSource.Stop();
			}
		}
	}
}
