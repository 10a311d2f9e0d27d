// cached audio clips:
//  High: 48 clips
//  Middle: 40 clips
//  Low: 32 clips

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ResourceManagement;

/// <summary>
/// Caches clips by numeric id, loads them from Resources and caps the cache by clip count.
/// </summary>
public class AudioClipManager : AssetManager<ushort, AudioClip>
{
    const int AUDIO_CLIP_CACHED_L = 48;
    const int AUDIO_CLIP_CACHED_M = 40;
    const int AUDIO_CLIP_CACHED_S = 32;

    /// <summary>
    /// Loads Audio/ plus the five-digit id asynchronously; it reports success only when an
    /// AudioClip came back, otherwise it marks the result failed.
    /// </summary>
    IEnumerator LoadAudioClip(ushort audioId, AssetLoadResult ldres)
    {
        ResourceRequest req = 
            Resources.LoadAsync<AudioClip>("Audio/" + audioId.ToString("00000"));

        yield return req;

        ldres.alloctype = ResAllocType.Resource;
        if (req.isDone)
        {
            ldres.asset = req.asset as AudioClip;
            if (ldres.asset)
            {
                ldres.isOK = true;
            }
            else
            {
                ldres.isOK = false;
            }
        }
        else
        {
            ldres.asset = null;
            ldres.isOK = false;
        }
    }

    protected override IEnumerator GetAssetLoader(ushort audioId, 
        AssetLoadResult ldres, System.Object parameter)
    {
        return LoadAudioClip(audioId, ldres);
    }

    /// <summary>
    /// Each clip costs 1, so maxAssetCost counts clips.
    /// </summary>
    protected override int EstimateAssetCost(ushort key, AudioClip asset)
    {
        return 1; // always 1.
    }

    void Awake()
    {
        maxAssetCost = GetClipCached();
    }

    /// <summary>
    /// Picks the cap from the device memory level; an unknown level gets the smallest cap.
    /// </summary>
    private int GetClipCached()
    {
        switch (Singleton<DeviceInfo>.Inst.GetSystemMemoryLv())
        {
            case DeviceInfo.Level.HIGH  : return AUDIO_CLIP_CACHED_L;
            case DeviceInfo.Level.MIDDLE: return AUDIO_CLIP_CACHED_M;
            case DeviceInfo.Level.LOW   : return AUDIO_CLIP_CACHED_S;
            default                     : return AUDIO_CLIP_CACHED_S;
        }
    }
	
	void Update () 
    {
        base.Update();
	}

    /// <summary>
    /// Returns only a clip already allocated in the cache; it never starts a load.
    /// </summary>
    public AudioClip GetClip(ushort audioId)
    {
        AssetResource res;
        if (allocAssets.TryGetValue(audioId, out res))
        {
            return res.asset;
        }
        else
        {
            return null;
        }
    }
}
