/*
 * Defines the small data types the loader passes around. RMSUnityObject, RMSSystemObject and
 * RMSBytes let a coroutine hand a result back through a reference, as RMS.LoadEx does by reading
 * data after the load. AssetsInfo describes one asset entry, and AssetInfoList maps names to
 * entries under a version string. LoadInfo owns the WWW request in progress and reports its
 * progress.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public class RMSUnityObject
{
	public UnityEngine.Object data { get; set; }
}

public class RMSSystemObject
{
	public object data { get; set; }
}

public class RMSBytes
{
	public byte[] data{ get; set; }
}

[System.Serializable]
public class AssetsInfo
{
	public string Name { get; set; }
	public string Path { get; set; }
	public string AssetName { get; set; }

	public string MD5 { get; set; }
	public uint CRC{ get; set; }
	public long Size{ get; set; }
	public EBundlePackage Package { get; set; }
	public string Unity3DPath { get; set; }

	public AssetsInfo(string name, string respath, string assetName, string md5, uint crc, long size, EBundlePackage iPackage, string iUnity3DPath)
	{
		Name = name;
		Path = respath;
		AssetName = assetName;
		MD5 = md5;
		CRC = crc;
		Size = size;
		Package = iPackage;
		Unity3DPath = iUnity3DPath;
	}
}

[System.Serializable]
public class AssetInfoList
{
	public string Version;
	/// <summary>
	/// Starts empty, with an empty Version, until it is filled.
	/// </summary>
	public Dictionary<string, AssetsInfo> Infos;

	public AssetInfoList()
	{
		Version = string.Empty;
		Infos = new Dictionary<string, AssetsInfo >();
	}
}

[System.Serializable]
public class UsingAssetsInfo
{
	public ELoadState State;
	public AssetBundle Asset;
}

[System.Serializable]
public class UsingWWWInfo
{
	public ELoadState State;
	public WWW www;
}

[System.Serializable]
public class GetData
{
	public int UseCount { get; set; }
	public string AssetName { get; set; }
	
	public GetData ( int num , string name )
	{
		UseCount = num;
		AssetName = name;
	}
}

public class TempData
{
	public string MainName;
	public string AstName;
	public EndEvent TempEvent;

	public TempData( string mName , string aName , EndEvent eEvent)
	{
		MainName = mName;
		AstName = aName;
		TempEvent = eEvent;
	}
}

public class LoadInfo
{
	WWW mWWW;
	string mName = string.Empty;

	public void Clear()
	{
		mName = string.Empty;
		if( mWWW != null)
		{
			mWWW.Dispose();
		}
		mWWW = null;
	}

	/// <summary>
	/// LoadInfo owns its WWW: a request it replaces or clears is disposed, so callers must not keep
	/// using one after handing it over.
	/// </summary>
	public void SetInfo( string name, WWW www)
	{
		mName = name;
		if( mWWW != null)
		{
			mWWW.Dispose();
		}
		mWWW = www;
	}

	public string Name
	{
		get
		{
			return mName;
		}
	}

	public float Progress
	{
		get
		{
			try{
				// Reads as 0 when no request is set, when the request reports an error, or when
				// reading it throws.
				if( mWWW != null && string.IsNullOrEmpty(mWWW.error))
				{
					return mWWW.progress ;
				}
				return 0.0f;
			}catch
			{
				return 0.0f;
			}
		}
	}
}
