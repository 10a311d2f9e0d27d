/*
 * Caches textures through AssetManager and exposes static Load and ResourcesLoad calls. Each call
 * starts a coroutine that asks the lazily created manager for an on-demand asset, passing kind 1
 * or 2. The base class comes back through GetAssetLoader into LoadPic, where kind 1 loads through
 * RMS and kind 2 through Resources. Successful loads are added to textureAy. When the base class
 * resigns an asset, OnTextureResign points matching entries at baseTexture. Cost is pixel count,
 * and Start sets maxAssetCost by the device's graphics memory level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ResourceManagement;

public class TextureManager : AssetManager<string,UnityEngine.Texture>
{
	public static List< UnityEngine.Texture > textureAy;
	public delegate void LoadEndCallback(UnityEngine.Texture texture, object parameter);
	private static TextureManager _textureManager;

	/// <summary>
	/// With cost counted in pixels, the budgets come to 5,243,000 for L, 4,194,404 for M and
	/// 3,145,828 for S. A 2048 by 2048 texture (4,194,304 pixels) fits within M with 100 to spare.
	/// </summary>
	private static int maxAssetSize_L = 40 * 1024 * 1024 / 8 + 100;
	private static int maxAssetSize_M = 32 * 1024 * 1024 / 8 + 100;
	private static int maxAssetSize_S = 24 * 1024 * 1024 / 8 + 100;
	
    int GetAssetSize()
    {
        switch (Singleton<DeviceInfo>.Inst.GetGraphicsMemoryLv())
        {
            case DeviceInfo.Level.HIGH:
                return maxAssetSize_L;
            case DeviceInfo.Level.MIDDLE:
                return maxAssetSize_M;
            case DeviceInfo.Level.LOW:
                return maxAssetSize_S;
            // Any level other than HIGH or MIDDLE falls back to the smallest budget.
            default:
                return maxAssetSize_S;
        }          
    }

	private static TextureManager Singleton
	{
		get 
		{
			if(_textureManager == null)
			{
				// The first access creates the manager and loads baseTexture from Resources. A
				// SetBaseTexture call made before any load is therefore overwritten at that point.
				_textureManager = ManagerObject.AddManager< TextureManager >();

				baseTexture = Resources.Load("Texture/BaseTexture") as UnityEngine.Texture;
			}
			return _textureManager;
		}
	}

	private static UnityEngine.Texture baseTexture;
	public static UnityEngine.Texture BaseTexture
	{
		set
		{
			baseTexture = value;
		}
		get
		{
			return baseTexture;
		}
	}

	IEnumerator LoadPic(string textureName , AssetLoadResult ldres , object parameter)
	{
		ldres.isOK = false;
		ldres.alloctype = ResAllocType.Resource;

        RMSUnityObject rmsUnityObject = new RMSUnityObject();

        // The parameter must be a boxed int or null. Null or values of 0 or less give a failed
        // result, 1 waits on the RMS coroutine, and 2 loads synchronously from Resources.
        int kind = 0;
        if (parameter != null)
            kind = (int)parameter;

		if (kind > 0)
		{
			if (1 == kind)
			{				
                yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<Texture>(textureName, rmsUnityObject)).coroutine;
				 ldres.asset = rmsUnityObject.data as Texture;
			}
			else if (2 == kind)
			{
                ldres.asset = Resources.Load(textureName) as UnityEngine.Texture;
			}
			
			// isOK is set only when an asset object actually came back.
			if (ldres.asset)
			{
				ldres.isOK = true;
			}
		}
		else
		{
			ldres.asset = null;
			ldres.isOK = false;
		}
	}

    protected override IEnumerator GetAssetLoader(string textureName, AssetLoadResult ldres, object parameter)
    {
        return LoadPic(textureName, ldres, parameter);
    }

    /// <summary>
    /// size = width * height 
    /// </summary>
    /// <param name="key"></param>
    /// <param name="asset"></param>
    /// <returns>cost</returns>
    protected override int EstimateAssetCost(string key ,UnityEngine.Texture asset)
    {
        // A 512 by 256 texture costs 131,072.
        return asset.width * asset.height;
    }

	void Start()
	{
		textureAy = new List<UnityEngine.Texture>();

        maxAssetCost = GetAssetSize();
	}

    void Update()
    {
        base.Update();
	
    }

	/// <summary>
	/// Entries are swapped for baseTexture in place rather than removed, so indexes in textureAy
	/// stay stable.
	/// </summary>
	static void OnTextureResign(AssetResource res)
	{
		for(int i = 0; i < textureAy.Count; i++)
		{
			if(textureAy[i] == res.asset)
			{
				textureAy[i] = baseTexture;
			}
		}
	}

	public static void Load(string textureName , UITexture uiTexture)
	{
		Load(textureName, LoadCallback, uiTexture);
	}

	/// <summary>
	/// Does nothing unless the parameter is a UITexture. A failed load still reaches this point and
	/// assigns a null texture.
	/// </summary>
	static void LoadCallback(UnityEngine.Texture texture, object parameter)
	{
		if (null == parameter) 
			return;

		if (false == (parameter is UITexture)) 
			return;

		((UITexture)parameter).mainTexture = texture;
	}

	public static void Load(string textureName , LoadEndCallback callback = null , object parameter = null)
	{
		CoroutineMgr.StartCoroutineEx(LoadTexture(textureName,callback,parameter));
	}

	static IEnumerator LoadTexture(string textureName , LoadEndCallback callback, object parameter)
	{
        AllocAssetResult res = new AllocAssetResult();
        
        RMSUnityObject rmsObject = new RMSUnityObject();

        // The trailing 1 reaches LoadPic as its kind and selects the RMS path.
        yield return Singleton.AllocAsset(textureName, ResAllocKind.OnDemand, res, new OnAssetResign(OnTextureResign), 1);

        if (res.result.isValid)
        {
            textureAy.Add(res.result.asset);
            rmsObject.data = res.result.asset;
        }

		if(callback != null)
		{
			// The callback runs whether or not the load worked; on failure the texture argument is
			// null.
			callback((UnityEngine.Texture)rmsObject.data,parameter);
		}
	}

    public static void ResourcesLoad(string textureName, UITexture uiTexture)
    {
        ResourcesLoad(textureName, LoadCallback, uiTexture);
    }

	public static void ResourcesLoad(string textureName, LoadEndCallback callback = null, object parameter = null)
    {
        CoroutineMgr.StartCoroutineEx(LoadResourcesTexture(textureName, callback, parameter));
    }

    static IEnumerator LoadResourcesTexture(string textureName, LoadEndCallback callback, object parameter)
    {
        AllocAssetResult res = new AllocAssetResult();

        RMSUnityObject rmsObject = new RMSUnityObject();

        // Kind 2 makes LoadPic use Resources.Load.
        yield return Singleton.AllocAsset(textureName, ResAllocKind.OnDemand, res, new OnAssetResign(OnTextureResign), 2);

        if (res.result.isValid)
        {
            textureAy.Add(res.result.asset);
            rmsObject.data = res.result.asset;
        }

        if (callback != null)
        {
            callback((UnityEngine.Texture)rmsObject.data, parameter);
        }
    }

	public static void SetBaseTexture(UnityEngine.Texture texture)
	{
		baseTexture = texture;
	}
}
