/*
 * Plays audio through Unity AudioSources: one looping music player (currentMusic), one dialog
 * player (m_DialogSound) and a pool of up to 20 one-shot players in playingAudios. Public static
 * calls start coroutines that ask the shared AudioClipManager for a clip by id. Otherwise they
 * load it by asset name through RMS and cache it by name. Players sit under a persistent
 * AudioCache object unless a pooled sound is attached to its caller's transform. Pooled players
 * are reserved with isTaken while loading, recycled when idle or by oldest lastUsedTime, and
 * swap-removed from the pool when destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Audio : MonoBehaviourEx
{
    /// <summary>
    /// Id of the clip this player holds; 0 means none, and a nonzero id is handed back to the clip
    /// manager when the clip is replaced or the player is destroyed.
    /// </summary>
    public ushort							audioId;
    public AudioSource						audioSource;
    /// <summary>
    /// Time.time of the last play or steal; when no pooled player is free, GetAudio takes the one
    /// with the smallest value.
    /// </summary>
    private float							lastUsedTime;
    /// <summary>
    /// Reserves a pooled player while its clip loads so GetAudio does not hand it out twice;
    /// PlayAudio clears it before playback, and Update clears it once the source is playing.
    /// </summary>
    private bool							isTaken;

    /// <summary>
    /// Set on application quit so OnDestroy skips releasing clips and editing the pool during
    /// shutdown.
    /// </summary>
    private bool							quitting = false;
	const int								MAX_AUDIO_PLAY = 20;
	/// <summary>
	/// Only the first m_AudioCount slots are filled; OnDestroy keeps them contiguous by moving the
	/// last entry into the freed slot.
	/// </summary>
	static private Audio []					playingAudios = new Audio[ MAX_AUDIO_PLAY ];
	static private int						m_AudioCount = 0;
    /// <summary>
    /// Created once in Awake so AllocAsset and ReleaseAsset receive the same delegate instance for
    /// this player.
    /// </summary>
    private ResourceManagement.AssetManager<ushort, AudioClip>.OnAssetResign
        _onClipResign;
    static Audio currentMusic = null;
	static Audio m_DialogSound = null;
    /// <summary>
    /// Clips loaded through RMS, keyed by asset name and reused by later loads of the same name.
    /// </summary>
    static Dictionary<string, Object> AudioResources = new Dictionary<string, Object>();
	/// <summary>
	/// Single shared result holder, used only by the callback overload of GetClip.
	/// </summary>
	static RMSUnityObject	 m_Object = new RMSUnityObject();
    static GameObject instance;

    /// <summary>
    /// Lazily created root kept across scene loads with DontDestroyOnLoad; Unity's null check also
    /// recreates it if it was destroyed. It parents the music and dialog players, idle pooled
    /// players and the clip manager.
    /// </summary>
    static GameObject m_AudioCache
    {
        get
        {
            if (!instance)
            {
                instance = new GameObject("AudioCache");
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }

    static AudioClipManager clipMgr = null;
    /// <summary>
    /// Created on first use as a component on the AudioCache object, so it lives as long as that
    /// object does.
    /// </summary>
    public static AudioClipManager clipManager
    {
        get
        {
            if (clipMgr == null)
            {
                clipMgr = m_AudioCache.AddComponent<AudioClipManager>();
            }
            return clipMgr;
        }
    }

    /// <summary>
    /// Called by the clip manager when a cached clip is given up; if it is this player's clip,
    /// playback stops and the clip and id are cleared so nothing keeps using it.
    /// </summary>
    void OnClipResign(AudioClipManager.AssetResource asset)
    {
        if (asset.key == audioId) {
            audioId = 0;
            audioSource.Stop();
            audioSource.clip = null;
        }
    }
    void Awake()
    {
        _onClipResign = OnClipResign;
    }
    /// <summary>
    /// A source that has started playing no longer needs the load-time reservation.
    /// </summary>
    void Update()
    {
        if (audioSource.isPlaying)
        {
            isTaken = false;
        }
    }

    void OnApplicationQuit()
    {
        quitting = true;
    }

    /// <summary>
    /// Returns this player's clip to the manager, except for the music player, whose clip PlayBGM
    /// releases when the track changes. It then swap-removes the player from the pool. Example:
    /// with 5 entries, destroying slot 1 moves slot 4 into slot 1, clears slot 4 and leaves 4
    /// entries. The music and dialog players are not in the array, so the search ends without a
    /// match for them.
    /// </summary>
    void OnDestroy()
    {
        if (quitting)
        {
            return;
        }
        if (audioId > 0 && this != currentMusic)
        {
            clipManager.ReleaseAsset(audioId, _onClipResign);
        }
        if (m_AudioCount <= 0)
        {
            return;
        }
        int indexOfThis = -1;
        for (int i = 0; i < m_AudioCount; i++)
        {
            if (this.Equals(playingAudios[i]))
            {
                indexOfThis = i;
                break;
            }
        }
        if (indexOfThis == -1)
        {
            return;
        }
        Audio swap = playingAudios[m_AudioCount - 1];
        playingAudios[m_AudioCount - 1] = null;
        playingAudios[indexOfThis] = swap;
        m_AudioCount--;
    }

	/// <summary>
	/// Walks every slot, not just the first m_AudioCount, so an idle player anywhere is destroyed;
	/// OnDestroy then decrements the count when it finds the player.
	/// </summary>
	static public void		DestroySound()
	{
		for (int i = 0; i < playingAudios.Length; i++)
		{
			if (playingAudios[i] != null && !playingAudios[i].audioSource.isPlaying)
			{
				Destroy(playingAudios[i].gameObject);
			}
		}
	}

    /// <summary>
    /// An id of 0 fades out and stops the current dialog line instead of playing one.
    /// </summary>
    static public void PlayDialogSound(ushort iSoundID)
    {
        CoroutineMgr.StartCoroutineEx(DialogSound(iSoundID));
    }

    /// <summary>
    /// Stops at once; DialogSound with id 0 fades out instead.
    /// </summary>
    static public void StopDialogSound()
    {
        if (m_DialogSound != null && m_DialogSound.audioSource.isPlaying)
            m_DialogSound.audioSource.Stop();
    }

    static public void StopDialogSound(ushort iSoundID)
    {
        if (m_DialogSound != null)
        {
            if ((m_DialogSound.audioId == iSoundID) && m_DialogSound.audioSource.isPlaying)
                m_DialogSound.audioSource.Stop();
        }
    }

    static public bool PlayingDialogSound()
    {
        if (m_DialogSound != null && m_DialogSound.audioSource.isPlaying)
            return m_DialogSound.audioSource.isPlaying;

        return false;
    }

    static public bool PlayingDialogSound(ushort iSoundID)
    {
        if (m_DialogSound != null)
        {
            if ((m_DialogSound.audioId == iSoundID) && m_DialogSound.audioSource.isPlaying)
                return m_DialogSound.audioSource.isPlaying;
        }

        return false;
    }

    /// <summary>
    /// With id 0, iStartTime acts as a command: 0 does nothing and -1 fades out and stops the
    /// current music.
    /// </summary>
    static public void PlayMusic(ushort iMusicID, float iStartTime = 0)
    {
        CoroutineMgr.StartCoroutineEx(PlayBGM(iMusicID, iStartTime));
    }

	static public void StopMusic(ushort iMusicID)
	{
		if(currentMusic != null)
		{
			if(currentMusic.audioId == iMusicID)
			{
				currentMusic.audioSource.Stop();
			}
		}
	}

    /// <summary>
    /// Plays once, without looping, from the start; the sound follows iBeloneTransform if that
    /// object is active.
    /// </summary>
    static public void PlaySound(ushort iSoundID, Transform iBeloneTransform = null, float iStartDelay = 0)
    {
        CoroutineMgr.StartCoroutineEx(PlayAudio(iSoundID, 0, iStartDelay, false, iBeloneTransform));
    }

	/// <summary>
	/// Scans every slot and stops each pooled player holding this id; the music and dialog players
	/// are not searched.
	/// </summary>
	static public void StopSound(ushort iSoundID)
	{
		for(int i = 0; i < playingAudios.Length; i++)
		{
			if(playingAudios[i] != null)
			{
				if(playingAudios[i].audioId == iSoundID)
				{
					if(playingAudios[i].audioSource.isPlaying)
					{
						playingAudios[i].audioSource.Stop();
					}	
				}
			}
		}
	}

	static public bool PlayingNormalSound(ushort iSoundID)
	{
		for(int i = 0; i < playingAudios.Length; i++)
		{
			if(playingAudios[i] != null)
			{
				if(playingAudios[i].audioId == iSoundID)
				{
					if(playingAudios[i].audioSource.isPlaying)
					{
						return playingAudios[i].audioSource.isPlaying;
					}	
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Fills iTempObject.data from the name cache or by loading through RMS; after a failed load
	/// nothing is cached. The second ContainsKey check matters because another load of the same
	/// name may finish during the yield, and Dictionary.Add throws on a duplicate key.
	/// </summary>
	static IEnumerator GetAudioAsset(RMSUnityObject iTempObject, string iAssetName)
	{
		if (AudioResources.ContainsKey(iAssetName))
		{
			iTempObject.data = AudioResources[iAssetName];
		}
		else
		{
			yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<AudioClip>(iAssetName, iTempObject)).coroutine;

			if (iTempObject.data == null)
			{
				yield break;
			}

			if (!AudioResources.ContainsKey(iAssetName))
			{
				AudioResources.Add(iAssetName, iTempObject.data);
			}
		}
	}

    /// <summary>
    /// Synchronous lookup: returns the clip if the clip manager already holds it, otherwise loads
    /// it directly from Resources under a five-digit name, so id 42 becomes Audio/00042. A clip
    /// found this way is not registered with the manager.
    /// </summary>
    static public AudioClip GetClip(ushort iAudioID)
    {
        AudioClip audio = clipManager.GetClip(iAudioID);
        if (audio == null)
        {
            audio = Resources.Load<AudioClip>("Audio/" + iAudioID.ToString("00000"));
        }

        return audio;
    }

    public delegate void LoadAudioClipCallback(AudioClip iAudioClip);
    /// <summary>
    /// Loads by asset name, then passes the callback the shared m_Object holder's data cast to
    /// AudioClip, so a value that is not a clip arrives as null.
    /// </summary>
    static public IEnumerator GetClip(ushort audioId, LoadAudioClipCallback iCallback)
    {
        string audioName = Function.GetAudioAssetName(audioId);
        yield return CoroutineMgr.StartCoroutineEx(GetAudioAsset(m_Object, audioName)).coroutine;
        if (iCallback != null)
        {
            iCallback(m_Object.data as AudioClip);
        }
    }

    /// <summary>
    /// Hands out a pooled player in three steps. While fewer than 20 exist, it creates a new one.
    /// Otherwise it reuses the first player that is neither reserved nor playing. Failing that, it
    /// steals the one with the oldest lastUsedTime even if it is still playing. The returned player
    /// is always marked taken.
    /// </summary>
    static Audio GetAudio()
    {
        if (m_AudioCount < playingAudios.Length)
		{
            GameObject game_obj = new GameObject();
			AudioSource audioSource = game_obj.AddComponent<AudioSource>();
			// Starts muted and idle; PlayAudio sets the real mute, volume and loop before playing.
			audioSource.mute = true;
			audioSource.loop = false;
			audioSource.time = 0;
			audioSource.playOnAwake = false;
			Audio audio = game_obj.AddComponent<Audio>();
			audio.audioSource = audioSource;
			audio.isTaken = true;
			playingAudios[m_AudioCount++] = audio;
			return audio;
		}

		for (int i = 0; i < m_AudioCount; i++)
		{
			Audio audio = playingAudios[i];
			if(!audio.isTaken)
			{
				if(!audio.audioSource.isPlaying)
				{
					audio.isTaken = true;
					return audio;
				}
			}
		}

		Audio playedLongestAudio = playingAudios[0];
		float longestTime = playedLongestAudio.lastUsedTime;
		for (int i = 1; i < m_AudioCount; i++)
		{
			Audio audio = playingAudios[i];
			if (audio.lastUsedTime < longestTime)
			{
				longestTime = audio.lastUsedTime;
				playedLongestAudio = audio;
			}
		}
		playedLongestAudio.isTaken = true;
		// Refreshing the time puts this player last in line for the next steal.
		playedLongestAudio.lastUsedTime = Time.time;
		return playedLongestAudio;
	}

    static Transform GetBGMParent()
    {
		return m_AudioCache.transform;
    }

	/// <summary>
	/// Switches the single looping music player to a new track. It loads the clip, fades out and
	/// stops the old track, releases the old id, then plays the new clip from startTime.
	/// </summary>
	static IEnumerator PlayBGM(ushort iAudio_Id, float startTime)
	{
		if((iAudio_Id == 0) && (startTime == 0))
			yield break;
		if((iAudio_Id == 0) && (startTime == -1))
        {
            if (currentMusic != null && currentMusic.audioSource.isPlaying)
            {
                yield return CoroutineMgr.StartCoroutineEx(FadeOut(currentMusic.audioSource)).coroutine;
                currentMusic.audioSource.Stop();
            }
            yield break;
        }

		// Asking for the track already playing does nothing, so it is not restarted.
		if (currentMusic && currentMusic.audioId == iAudio_Id && currentMusic.audioSource.isPlaying)
		{
			yield break;
		}

        var res = new AudioClipManager.AllocAssetResult();
        // OnDemand allocation with no resign callback; if the manager returns no clip, the asset
        // is looked up by name through RMS instead.
        yield return clipManager.AllocAsset(iAudio_Id, ResourceManagement.ResAllocKind.OnDemand, res, null);

        AudioClip _AudioClip = null;
        if (res.result.asset == null)
        {
            RMSUnityObject _Object = new RMSUnityObject();
            yield return CoroutineMgr.StartCoroutineEx(GetAudioAsset(_Object, Function.GetAudioAssetName(iAudio_Id))).coroutine;

            _AudioClip = _Object.data as AudioClip;
            if (_AudioClip == null)
            {
                D.LogWarning(" *** Can't Find AudioID: " + iAudio_Id);
                yield break;
            }
        }
        else
        {
            _AudioClip = res.result.asset;
        }

        AudioSource _AudioSource;

        // Reuses the existing music object: the old track is faded out and stopped before its id
        // is released.
        if (currentMusic != null)
        {
            _AudioSource = currentMusic.audioSource;

            if (_AudioSource.isPlaying)
            {
                yield return CoroutineMgr.StartCoroutineEx(FadeOut(_AudioSource)).coroutine;
                _AudioSource.Stop();
            }

            if (currentMusic.audioId > 0)
            {
                clipManager.ReleaseAsset(currentMusic.audioId, null);
            }
        }
        else
        {
            // First track: creates the player with looping on; it is never added to the pool, so
            // GetAudio cannot steal it.
            GameObject _BGMusic = new GameObject("BGMusic_" + iAudio_Id.ToString("00000"));
            _AudioSource = _BGMusic.AddComponent<AudioSource>();
            _AudioSource.loop = true;
            _AudioSource.playOnAwake = false;
            _AudioSource.volume = Singleton<Setting>.Inst.musicVolume;

            currentMusic = _BGMusic.AddComponent<Audio>();
            currentMusic.audioSource = _AudioSource;
        }

        currentMusic.audioId = iAudio_Id;
		Transform _AudioTransform = currentMusic.transform;
		// Parenting under AudioCache keeps the music alive across scene loads.
		_AudioTransform.parent = GetBGMParent();
		_AudioTransform.name = "BGMusic_" + currentMusic.audioId.ToString("00000");
		_AudioTransform.localPosition = Vector3.zero;
		_AudioTransform.localScale = Vector3.one;
		_AudioTransform.localRotation = Quaternion.identity;

        _AudioSource.mute = !Singleton<Setting>.Inst.musicEnable;
        _AudioSource.time = startTime;
        // Starts at volume 0; FadeIn loops only while the volume is above 0, so here it returns at
        // once and the step after it sets the level.
        _AudioSource.volume = 0;
        _AudioSource.clip = _AudioClip;
        _AudioSource.Play();

        yield return CoroutineMgr.StartCoroutineEx(FadeIn(_AudioSource)).coroutine;

        // Another PlayBGM call may have switched tracks while this one waited; only the call that
        // still owns the player sets the final volume.
        if (currentMusic.audioId == iAudio_Id)
        {
            _AudioSource.volume = Singleton<Setting>.Inst.musicVolume;
        }
	}

	/// <summary>
	/// Plays a clip on a pooled player, which stays reserved while the clip loads and the start
	/// delay runs.
	/// </summary>
	static IEnumerator PlayAudio(ushort iAudioID, float startTime, float iStartDelay, bool iLoop, Transform beloneTransform)
	{
		if(iAudioID == 0)
		{
			yield break;
		}
		Audio audio = GetAudio();
		if (audio == null)
		{
			D.LogWarning(" Can't Get Audio. ");
			yield break;
		}
		AudioSource audioSource = audio.audioSource;
		// A recycled player still holds an old clip: stop it and give that clip back before
		// loading the new one.
		if (audio.audioId > 0)
		{
            audio.isTaken = true;
			audioSource.Stop();
			clipManager.ReleaseAsset(audio.audioId, audio._onClipResign);
			audio.audioId = 0;
		}

        var res = new AudioClipManager.AllocAssetResult();
        // Disposable allocation with this player's resign callback, so if the manager later gives
        // the clip up, OnClipResign stops the player.
        yield return clipManager.AllocAsset(iAudioID, 
            ResourceManagement.ResAllocKind.Disposable, res, audio._onClipResign);

        AudioClip _AudioClip = null;
        if (res.result.asset == null)
        {
            RMSUnityObject _Object = new RMSUnityObject();
            yield return CoroutineMgr.StartCoroutineEx(GetAudioAsset(_Object, Function.GetAudioAssetName(iAudioID))).coroutine;

            _AudioClip = _Object.data as AudioClip;
            if (_AudioClip == null)
            {
                // Clears the reservation so GetAudio can reuse the player.
                audio.isTaken = false;
                D.LogWarning(" *** Can't Find AudioID: " + iAudioID);
                yield break;
            }
        }
        else
        {
            _AudioClip = res.result.asset;
        }

		// Unity's null check catches a player destroyed during the load.
		if (!audio)
		{
			D.LogError("audio destroy");
			yield break;
		}

		if(iStartDelay > 0)
			yield return new WaitForSeconds(iStartDelay);

		audio.isTaken = false;
		audio.gameObject.name = "Audio_" + iAudioID.ToString("00000");
		audio.audioId = iAudioID;
		audio.lastUsedTime = Time.time;
		Transform _AudioTransform = audio.transform;

		// Attaches to the requested transform only if it is active in the hierarchy; otherwise the
		// player stays under AudioCache.
		if (beloneTransform && beloneTransform.gameObject.activeInHierarchy)
			_AudioTransform.parent = beloneTransform;
		else
            _AudioTransform.parent = m_AudioCache.transform;

		_AudioTransform.localPosition = Vector3.zero;
		_AudioTransform.localRotation = Quaternion.identity;
		_AudioTransform.localScale = Vector3.one;

		audioSource.mute = !Singleton<Setting>.Inst.soundEnable;
		audioSource.time = startTime;
		audioSource.volume = Singleton<Setting>.Inst.soundVolume;
		audioSource.clip = _AudioClip;
		audioSource.loop = iLoop;
		audioSource.Play();

		// After one clip length, moves the player back under AudioCache so it no longer depends on
		// the owner object's lifetime. This is skipped if the player was reused for another id in
		// the meantime.
		if (!iLoop)
		{
			yield return new WaitForSeconds(_AudioClip.length);
			if (_AudioTransform != null && audio.audioId == iAudioID)
			{
				_AudioTransform.parent = m_AudioCache.transform;
			}
		}
	}

    /// <summary>
    /// Dialog counterpart of PlayBGM, using one non-looping player kept under AudioCache; a new
    /// line fades out the old one first.
    /// </summary>
    static IEnumerator DialogSound(ushort iSoundID)
    {
        if (iSoundID == 0)
        {
            if (m_DialogSound && m_DialogSound.audioSource.isPlaying)
            {
                yield return CoroutineMgr.StartCoroutineEx(FadeOut(m_DialogSound.audioSource)).coroutine;
                m_DialogSound.audioSource.Stop();
            }
            yield break;
        }

        var res = new AudioClipManager.AllocAssetResult();
        yield return clipManager.AllocAsset(iSoundID, ResourceManagement.ResAllocKind.OnDemand, res, null);

        AudioClip _AudioClip = null;
        if (res.result.asset == null)
        {
            RMSUnityObject _Object = new RMSUnityObject();
            yield return CoroutineMgr.StartCoroutineEx(GetAudioAsset(_Object, Function.GetAudioAssetName(iSoundID))).coroutine;

            _AudioClip = _Object.data as AudioClip;
            if (_AudioClip == null)
            {
                D.LogError(" *** Can't Find Sound, ID: " + iSoundID);
                yield break;
            }
        }
        else
        {
            _AudioClip = res.result.asset;
        }

        AudioSource _AudioSource;
        if (m_DialogSound != null)
        {
            _AudioSource = m_DialogSound.audioSource;

            if (_AudioSource.isPlaying)
            {
                yield return CoroutineMgr.StartCoroutineEx(FadeOut(_AudioSource)).coroutine;
                _AudioSource.Stop();
            }

            // The previous dialog id is released only when the new clip came from the clip
            // manager.
            if (m_DialogSound.audioId > 0 && res.result.asset != null)
            {
                clipManager.ReleaseAsset(m_DialogSound.audioId, null);
            }
        }
        else
        {
            // Created once; like the music player, it is kept out of the pool.
            GameObject _DialogSound = new GameObject("DialogSound_" + iSoundID.ToString("00000"));
            _AudioSource = _DialogSound.AddComponent<AudioSource>();
            _AudioSource.loop = false;
            _AudioSource.playOnAwake = false;
            _AudioSource.volume = 1.0f;

            m_DialogSound = _DialogSound.AddComponent<Audio>();
            m_DialogSound.audioSource = _AudioSource;
        }

        m_DialogSound.audioId = iSoundID;
        Transform _AudioTransform = m_DialogSound.transform;
        _AudioTransform.parent = GetBGMParent();
        _AudioTransform.name = "DialogSound_" + m_DialogSound.audioId.ToString("00000");
        _AudioTransform.localPosition = Vector3.zero;
        _AudioTransform.localRotation = Quaternion.identity;
        _AudioTransform.localScale = Vector3.one;

        _AudioSource.mute = !Singleton<Setting>.Inst.soundEnable; ;
        _AudioSource.time = 0;
        _AudioSource.volume = 0;
        _AudioSource.clip = _AudioClip;
        _AudioSource.Play();

        yield return CoroutineMgr.StartCoroutineEx(FadeIn(_AudioSource)).coroutine;

        if (m_DialogSound.audioId == iSoundID)
        {
            _AudioSource.volume = Singleton<Setting>.Inst.soundVolume;
        }
    }

    /// <summary>
    /// Raises volume by Time.deltaTime each frame while it is strictly between 0 and 0.5; from 0.1
    /// at 0.02 s per frame, it takes 20 frames. A volume of exactly 0 ends it at once.
    /// </summary>
    static IEnumerator FadeIn(AudioSource iAudio)
    {
        while (iAudio != null && iAudio.volume > 0.0f && iAudio.volume < 0.5f)
        {
            iAudio.volume += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Lowers volume by Time.deltaTime each frame until it reaches 0, so from 1 it takes about one
    /// second; it also ends if the source is destroyed.
    /// </summary>
    static public IEnumerator FadeOut(AudioSource iAudio)
    {
        while (iAudio != null && iAudio.volume > 0.0f)
        {
            iAudio.volume -= Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Applies only to the current music player.
    /// </summary>
    static public void SetMusic(float iVolume, bool iMusicEnable = true)
    {
        if (currentMusic != null)
        {
            currentMusic.audioSource.mute = !iMusicEnable;
            currentMusic.audioSource.volume = iVolume;
        }
    }

	/// <summary>
	/// Applies to the pooled players and to NGUI's sound volume, which becomes 0 when sound is
	/// disabled; the dialog player is not changed.
	/// </summary>
	static public void SetSound(float iVolume, bool iSoundEnable = true)
	{
        for (int i = 0; i < m_AudioCount; i++)
        {
            Audio audio = playingAudios[i];
            audio.audioSource.mute = !iSoundEnable;
            audio.audioSource.volume = iVolume;
        }

        NGUITools.soundVolume = iSoundEnable ? iVolume : 0;
	}
}
