/*
 * Static front end for asset loading that drives one shared RMSData instance and starts its
 * coroutines through CoroutineMgr, either fire-and-forget or as something a caller can yield on.
 * Scene loads record the requested id first, so LoadScene can drop a request that a later one has
 * replaced. Resource loads first run StartLoad, which starts the full download once and waits for
 * it. Asynchronous loads then run up to a fixed count at a time, and the rest wait in a queue. The
 * lower half opens confirm dialogs for version, storage and network errors, whose callbacks quit,
 * restart or open the download page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RMS
{
	private const int MAX_ERROR_COUNT = 5;
	private static int errorCount=0;
	public static bool IsErrorFull()
	{
		// Returns true once errorCount reaches MAX_ERROR_COUNT and resets it to zero in the same
		// call, so with a count of 5 this call returns true and the next returns false.
		bool check = errorCount>=MAX_ERROR_COUNT;
		if (check) errorCount=0;
		return check;
	}

	/// <summary>
	/// Single shared loader state: every static member below reads or drives this one instance, so
	/// flags such as loadStarted and loadFinished are global to the program.
	/// </summary>
	private static RMSData mRMSData = new RMSData();


	/// <summary>
	/// A queued LoadAsyncResource request, held until a running load finishes and frees a slot.
	/// </summary>
	private class AsyncInfo
	{
		public string name;
		public EndAsyncEvent endAsyncEvent;
		public AsyncInfo(string asyncName,EndAsyncEvent asyncEndAsyncEvent)
		{
			name=asyncName;
			endAsyncEvent=asyncEndAsyncEvent;
		}
	}

	/// <summary>
	/// Number of LoadAsync coroutines now running, raised in LoadAsyncResource and lowered in
	/// CheckAsyncLoad. Requests beyond MaxAsyncLoadCount wait in asyncWaitingLoad in arrival order.
	/// </summary>
	private static int asyncLoadCount=0;
	private static int MaxAsyncLoadCount=10;
	private static List<AsyncInfo> asyncWaitingLoad=new List<AsyncInfo>();

	public static bool loadingScene { get; private set; }
	public static ushort loadingSceneId { get; private set; }
	public static float loadSceneProgress
	{
		get
		{
			// Reports 0 until RMSData holds a scene operation, then that operation's own progress.
			return mRMSData.loadSceneAsyncOperation!=null?mRMSData.loadSceneAsyncOperation.progress:0;
		}
	}

	public static string loadText
	{
		get
		{
			string baseText = string.Empty;
			// While files remain, the counter names the file in progress with a one-based number:
			// with downloadFile 2 and totalFile 5 the text reads 3/5. Once all files are done, the
			// count is left out.
			if(mRMSData.downloadFile <mRMSData.totalFile)
			{
				baseText = string.Format("{0} {1}/{2} ", "下載資源中…  資源檔",
				                         mRMSData.downloadFile +1, mRMSData.totalFile);
			}else
			{
				baseText = "下載資源中…  資源檔";
			}
			return baseText;
		}
	}

	public static float loadProgress
	{
		get
		{
			return mRMSData.totalProgress;
		}
	}

	public static float m_LoadingProgress 
	{
		get
		{			
			return mRMSData.downloadFile / mRMSData.totalFile;
		}
	}

	public static string m_LoadingStr 
	{
		get
		{
			return  string.Format("{0} / {1}", mRMSData.downloadFile, mRMSData.totalFile);			
		}
	}	

	public static IEnumerator StartLoad()
	{
		// The full download starts only on the first call; later callers skip it and just wait on
		// loadFinished below.
		if (!mRMSData.loadStarted)
			yield return CoroutineMgr.StartCoroutineEx(mRMSData.LoadAllAssets()).coroutine;
		
		// A version state other than Normal ends the wait early after clearing RMSData's load, so
		// callers go on without waiting for loadFinished.
		if (VersionState!=EVersionState.Normal)
		{
			mRMSData.ClearLoad ();
			yield break;
		}
		
		// Polls once per frame until RMSData reports the load done.
		while (!mRMSData.loadFinished)
			yield return null;
	}

	public static IEnumerator DownLoadBasePackage(EBundlePackage[] iPackageAy)
	{
		yield return CoroutineMgr.StartCoroutineEx(mRMSData.LoadPackageAssets(iPackageAy)).coroutine;
	}

	/// <summary>
	/// Fire-and-forget form: it makes its own holder and hands the result to endCallback when the
	/// coroutine ends.
	/// </summary>
	public static void LoadEx<T>(string name, EndEvent endCallback)
	{
		RMSUnityObject resource=new RMSUnityObject();
		CoroutineMgr.StartCoroutineEx(LoadEx<T>(name,resource,endCallback));
	}

	/// <summary>
	/// Yieldable form: the caller supplies the holder and reads resource.data after yielding on
	/// this.
	/// </summary>
	public static IEnumerator LoadEx<T>(string name, RMSUnityObject resource)
	{
		yield return CoroutineMgr.StartCoroutineEx(LoadEx<T>(name,resource,null)).coroutine;
	}

	public static string GetSceneName(ushort sceneId)
	{
		// Pads the id to five digits, so 42 becomes SCENE_00042. The same name is used for scene
		// bundles, scene objects and scene resources.
		return "SCENE_"+sceneId.ToString("00000");
	}

	public static IEnumerator LoadSceneResource(ushort sceneId,RMSUnityObject iObj,object sender)
	{
		yield return CoroutineMgr.StartCoroutineEx(mRMSData.LoadResource<Object>(GetSceneName(sceneId),iObj),null,sender).coroutine;
		yield return true;
	}

	public static IEnumerator LoadLightMapResource(string iLightMapName,RMSUnityObject iObj,object sender)
	{
		yield return CoroutineMgr.StartCoroutineEx(mRMSData.LoadResource<Object>(iLightMapName,iObj),null,sender).coroutine;
		yield return true;
	}

	public static IEnumerator LoadFilmResource(string iFilmName,RMSUnityObject iObj, object sender)
	{
		yield return CoroutineMgr.StartCoroutineEx(mRMSData.LoadResource<Object>(iFilmName,iObj),null,sender).coroutine;
		yield return true;
	}

	public static IEnumerator LoadSceneAsyncIEnu(ushort sceneId,object sender,bool iIsSceneBundle)
	{
		// Both entry points set loadingSceneId before starting LoadScene, so its first check
		// passes. A later call with another id overwrites the id, which makes this load stop early
		// or leave loadingScene alone.
		loadingSceneId=sceneId;
		loadingScene=true;
		yield return CoroutineMgr.StartCoroutineEx(LoadScene(sceneId,iIsSceneBundle),null,sender).coroutine;
		yield return true;
	}

	public static void LoadSceneAsync(ushort sceneId,object sender,bool iIsSceneBundle)
	{
		loadingSceneId=sceneId;
		loadingScene=true;
		CoroutineMgr.StartCoroutineEx(LoadScene (sceneId,iIsSceneBundle),null,sender);
	}

	public static IEnumerator LoadScene(ushort sceneId,bool iIsSceneBundle = true)
	{
		// Exits when another scene request has replaced this one before the coroutine ran.
		if (loadingSceneId!=sceneId)
			yield break;
		
		// Scene 0 skips the asset download and loads the built-in Empty level. Other ids wait for
		// StartLoad, then load either from a bundle or as a scene object, as iIsSceneBundle picks.
		if (sceneId!=0)
		{
			yield return CoroutineMgr.StartCoroutineEx(StartLoad()).coroutine;
		
			if(iIsSceneBundle)
				yield return CoroutineMgr.StartCoroutineEx(mRMSData.LoadScene(GetSceneName(sceneId))).coroutine;
			else
				yield return CoroutineMgr.StartCoroutineEx(mRMSData.LoadSceneObj(GetSceneName(sceneId))).coroutine;
	
		}
		else
		{
			yield return Application.LoadLevelAsync ("Empty");
		}
			
		// Clears the flag only if no newer request took over during this load, so a newer load
		// still shows loadingScene as true.
		if (loadingSceneId==sceneId)
			loadingScene=false;
	}


	static IEnumerator LoadEx<T>(string name, RMSUnityObject resource, EndEvent endCallback)
	{
		// Cleared first so that a failed load leaves null, which triggers the warning and is what
		// endCallback receives.
		resource.data=null;
		yield return CoroutineMgr.StartCoroutineEx(mRMSData.LoadResource<T>(name,resource)).coroutine;
		if (resource.data==null) D.LogWarning(string.Format("RMS.LoadEx({0}) Error : Resource Not Found",name));
		if (endCallback!=null) endCallback(resource.data);
	}

	public static IEnumerator LoadAsyncResource(EndAsyncEvent endAsyncEvent, params string[] name)
	{
		yield return CoroutineMgr.StartCoroutineEx(StartLoad()).coroutine;
		string loadName=string.Empty;
		for(int i=0;i<name.Length;i++)
		{
			loadName = name[i];
			// Up to MaxAsyncLoadCount loads run at once: with 12 names and none running, 10 start
			// now and 2 wait. Each running load calls CheckAsyncLoad when it is done.
			if (asyncLoadCount<MaxAsyncLoadCount)
			{
				CoroutineMgr.StartCoroutineEx(mRMSData.LoadAsync(loadName, endAsyncEvent, CheckAsyncLoad));
				asyncLoadCount++;
			}
			else
			{				
				asyncWaitingLoad.Add(new AsyncInfo(loadName,endAsyncEvent));
			}
			
		}
	}


	static void CheckAsyncLoad()
	{
		// The finished load's slot passes straight to the oldest waiting request, so
		// asyncLoadCount is not raised again. The count drops only when the queue is empty.
		asyncLoadCount--;
		if (asyncWaitingLoad.Count==0)
			return;
		CoroutineMgr.StartCoroutineEx(mRMSData.LoadAsync(asyncWaitingLoad[0].name, asyncWaitingLoad[0].endAsyncEvent, CheckAsyncLoad));
		asyncWaitingLoad.RemoveAt(0);
	}

	public static void AddRMSLock( string assetsName )
	{
		mRMSData.Lock( assetsName );
	}

	public static void DelRMSLock( string assetsName )
	{
		mRMSData.UnLock( assetsName );
	}

	/// <summary>
	/// Set from outside; StartLoad reads it after the download to decide whether to abandon the
	/// load.
	/// </summary>
	private static EVersionState versionState=EVersionState.Normal;
	public static EVersionState VersionState
	{
		get
		{
			return versionState;
		}
		set
		{
			versionState=value;
		}
	}

	private static string dataVersion=string.Empty;
	public static string DataVersion
	{
		get
		{
			return dataVersion;
		}
		set
		{
			dataVersion=value;
		}
	}

	static void DownloadGame(UICheckBox.ECheckResult result, object param, bool extraCheck)
	{
		// Ignores the dialog result and parameters: it opens the download page, then quits.
		string url="https://play.google.com/store/apps/details?id=com.example.game.android";

		if (!string.IsNullOrEmpty(url))
			Application.OpenURL( url );		
		
		Application.Quit();
	}

	static void ReLoadGame(UICheckBox.ECheckResult result, object param, bool extraCheck)
	{
		// Closes the dialog before restarting through Main.Restart.
		UIs.CloseUI<UICheckBox>();
		CoroutineMgr.StartCoroutineEx(Main.Restart());
	}

	static void CloseGame(UICheckBox.ECheckResult result, object param, bool extraCheck)
	{
		Application.Quit();
	}


	public static void GameVersionError()
	{
		// Each error method below opens a UICheckBox with a title, a message and a button label,
		// then logs a line. The callback ignores the player's answer; here it opens the download
		// page.
		UIs.OpenUI<UICheckBox>("重試", 
		                       "遊戲版本不符，請重新下載",
		                       "確定", 
		                       string.Empty,
		                       string.Empty, new UICheckBox.CheckCallback(DownloadGame));

		D.Log ("-------遊戲版本錯誤------");
	}

	public static void DataVersionError()
	{
		// A data version mismatch restarts the game through ReLoadGame instead of quitting.
		UIs.OpenUI<UICheckBox>("重試", 
		                       "遊戲資源更新，需重新下載",
		                       "確定", 
		                       string.Empty,
		                       string.Empty, new UICheckBox.CheckCallback(ReLoadGame));

		D.Log ("-------資料版本錯誤------");
	}

	public static void LoadDataError()
	{
		// The storage, load-check, FTP and network errors all end in CloseGame, which quits.
		UIs.OpenUI<UICheckBox>("重試", 
		                       "容量不足，煩請整理手持裝置的容量後，再重新下載資源，感謝",
		                       "確定", 
		                       string.Empty,
		                       string.Empty, new UICheckBox.CheckCallback(CloseGame));

		D.Log ("-------載入資料錯誤------");
	}

	public static void SaveDataError()
	{
		UIs.OpenUI<UICheckBox>("重試", 
		                       "容量不足，煩請整理手持裝置的容量後，再重新下載資源，感謝",
		                       "確定", 
		                       string.Empty,
		                       string.Empty, new UICheckBox.CheckCallback(CloseGame));

		D.Log ("-------儲存資料錯誤------");
	}

	public static void LoadCheckError()
	{
		UIs.OpenUI<UICheckBox>("重試", 
		                       "大俠~您的資源載入發生錯誤，請重新啟動遊戲！",
		                       "確定", 
		                       string.Empty,
		                       string.Empty, new UICheckBox.CheckCallback(CloseGame));

		D.Log ("-------載入檢查錯誤------");
	}

	public static void FTPCheckError()
	{
		UIs.OpenUI<UICheckBox>("重試", 
		                       "FTP連接失敗，請確認網路狀況後，重新啟動遊戲！",
		                       "確定", 
		                       string.Empty,
		                       string.Empty, new UICheckBox.CheckCallback(CloseGame));

		D.Log ("-------FTP檢查錯誤------");
	}

	public static void NetworkCheckError()
	{
		UIs.OpenUI<UICheckBox>("網路連線異常", 
		                       "網路連線不穩定，請至穩定的網路環境再重新啟動遊戲！",
		                       "確定", 
		                       string.Empty,
		                       string.Empty, new UICheckBox.CheckCallback(CloseGame));
		
		D.Log ("-------FTP檢查錯誤------");
	}

	public static void SaveDLResourcesList()
	{
		mRMSData.SaveDLResourceList();
	}
}
