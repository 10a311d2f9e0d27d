/*
 * Loads the game's asset lists and content, either from Unity's Resources folder or from asset
 * bundles fetched over WWW and cached in save data. LoadAllAssets and LoadPackageAssets run the
 * startup sequence: they read the server and saved JSON lists into RMSGlobal, download the base
 * package files that the saved list lacks, and then clear those global lists. LoadAsync,
 * LoadResource, LoadScene and LoadSceneObj each look up a name in AssetsInfoList to find its
 * bundle, share one cached AssetBundle per bundle name, and count their in-progress loads in
 * mWaitingAssetsList. When a bundle's count falls to zero and Lock has not pinned it, UnloadAssets
 * releases it.
 */
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// ToString formats Platform and Version with an error tag; for example, Platform "Android" and
/// Version "2" give "[VersionData Error]Android Ver:2".
/// </summary>
public struct VersionData
{
    public string Platform;
    public string Version;
    public override string ToString()
    {
        return string.Format("[VersionData Error]{0} Ver:{1}", Platform, Version);
    }
}
[Serializable]
public partial class RMSData
{
    /// <summary>
    /// LoadScene sets this to null at the start of each call and assigns it only once the bundle is
    /// ready, so code that polls it must check for null first.
    /// </summary>
    public AsyncOperation loadSceneAsyncOperation;
    bool mLoadStarted;
    /// <summary>
    /// LoadAllAssets sets mLoadFinished to true at its end, including when downloading is skipped,
    /// but not on its early error exits. ClearLoad resets it.
    /// </summary>
    bool mLoadFinished;
    public bool loadStarted { get { return mLoadStarted; } }
    public bool loadFinished { get { return mLoadFinished; } }

    /// <summary>
    /// Its Progress is added into totalProgress beside the count of finished files.
    /// </summary>
    LoadInfo loading = new LoadInfo();
    /// <summary>
    /// This starts at -1 so that totalProgress reads 0 until DownLoadBasePackage sets it to the
    /// number of selected files; it also reads 0 when that number is 0.
    /// </summary>
    public float totalFile = -1;
    public float downloadFile = 0;
    
    /// <summary>
    /// Bundle names listed here are not unloaded when their last waiting load ends. Lock adds names
    /// and UnLock removes them.
    /// </summary>
    HashSet<string> mLockAssetsList = new HashSet<string>();
    /// <summary>
    /// In this file, entries here are only disposed and removed, inside UnloadAssets.
    /// </summary>
    Dictionary<string, UsingWWWInfo> mUsingWWWList = new Dictionary<string, UsingWWWInfo>();
    /// <summary>
    /// Holds the load state and the loaded AssetBundle for each bundle name. The first request
    /// creates the entry, and UnloadAssets removes it, so the next request loads the bundle again.
    /// </summary>
    Dictionary<string, UsingAssetsInfo> mUsingAssetsList = new Dictionary<string, UsingAssetsInfo>();
    /// <summary>
    /// Counts the loads in progress per bundle name. Each load adds one before it touches the
    /// bundle and subtracts one afterwards, never going below 0. At 0, an unlocked bundle is
    /// unloaded.
    /// </summary>
    Dictionary<string, int> mWaitingAssetsList = new Dictionary<string, int>();

    /// <summary>
    /// Maps an asset name to its entry, which holds Path, AssetName (the bundle), Size and CRC.
    /// LoadAllAssets replaces this list with the server list after downloading.
    /// </summary>
    public AssetInfoList AssetsInfoList = new AssetInfoList();
    
    /// <summary>
    /// Whole finished files plus the current load's fraction, both divided by totalFile. For
    /// example, 4 files with 2 done and loading.Progress 0.5 give 0.5 + 0.125 = 0.625.
    /// </summary>
    public float totalProgress{ get{ return totalFile>0 ? downloadFile/totalFile + loading.Progress/totalFile : 0f; } }

    /// <summary>
    /// Only resets the two flags; the lists and cached bundles are kept.
    /// </summary>
    public void ClearLoad(){
        mLoadStarted=false;
        mLoadFinished=false;
    }

    /// <summary>
    /// Finds the last occurrence of chkstr and returns empty when it is absent or at index 0. A
    /// negative kind returns the part before it; any other kind returns the part from index+kind.
    /// For example, with path "a/b/c.txt" and "/", the index is 3, so kind 1 gives "c.txt" and kind
    /// -1 gives "a/b".
    /// </summary>
    public string GetSubString(string path, string chkstr,int kind)
    {
        int _Count = path.LastIndexOf(chkstr);
        if (_Count <= 0)
        {
            return string.Empty;
        }
        if (kind < 0)
            return path.Substring(0, _Count);
        return path.Substring(_Count + kind);
    }
    /// <summary>
    /// On a duplicate key the first entry is kept and a warning is logged; any exception, such as
    /// one from a null key, is caught and logged as an error.
    /// </summary>
    public void AddData(string key,AssetsInfo data)
    {
        try
        {
            if (!AssetsInfoList.Infos.ContainsKey(key))
            {
                AssetsInfoList.Infos.Add(key, data);
            }
            else
            {
                Debug.LogWarning("Repeat to add : " + data.Path);
            }
        }
        catch
        {
            Debug.LogError("Add Data Error : " + key);
        }
    }

    /// <summary>
    /// Keys not in the list are ignored silently.
    /// </summary>
    public void SetDataSize(string key, long size)
    {
        if (AssetsInfoList.Infos.ContainsKey(key))
        {
            AssetsInfoList.Infos[key].Size = size;
        }
    }

    /// <summary>
    /// Keys not in the list are ignored silently.
    /// </summary>
    public void SetDataCRC(string key, uint CRC)
    {
        if (AssetsInfoList.Infos.ContainsKey(key))
        {
            AssetsInfoList.Infos[key].CRC = CRC;
        }
    }

    /// <summary>
    /// InitPAInfoList has to run first, because DownLoadBasePackage reads both package lists it
    /// fills. The lists are nulled at the end, so each call reads them again.
    /// </summary>
    public IEnumerator LoadPackageAssets(EBundlePackage[] iPackageAy)
    {
        yield return CoroutineMgr.StartCoroutineEx(InitPAInfoList()).coroutine;

        yield return CoroutineMgr.StartCoroutineEx(DownLoadBasePackage(iPackageAy, false)).coroutine;
        // Refreshes the package course only when the server list loaded, after the download may
        // have changed the saved list.
        if (RMSGlobal.m_PAInfoList_FTP != null)
            RMSGlobal.LoadBundlePackageCourse();

        RMSGlobal.m_PAInfoList_FTP = null;
        RMSGlobal.m_PAInfoList_Local = null;
    }

    /// <summary>
    /// The steps are: read the package lists, download the selected base packages, read the
    /// resource lists, load bundles, then adopt the server resource list. After each step
    /// CheckVersionState(false) is checked, and a false result stops the sequence with
    /// mLoadFinished still false.
    /// </summary>
    public IEnumerator LoadAllAssets()
    {
        //讀取列表 == > 列表大小
        yield return CoroutineMgr.StartCoroutineEx(InitPAInfoList()).coroutine;

        if (RMSGlobal.CheckVersionState(false) == false)
        {
            D.Log("[Error]InitPAInfoList Not Finish!!");
            yield break;
        }

        bool _IsDownLoad = false;
        // In the editor, downloading happens only when IsDownLoadAssetsBundle is set; other builds
        // always download.
        if (RMSGlobal.IsEditor == true)
        {
            if (RMSGlobal.IsDownLoadAssetsBundle == true)
            {
                _IsDownLoad = true;
            }
        }
        else
        {
            _IsDownLoad = true;
        }

        if(_IsDownLoad == true)
        {
            EBundlePackage[] _DLPackage = null; 

            // When m_IsDownLoadAll is set, the base package step is skipped and the code goes
            // straight to the resource list.
            if (RMSGlobal.m_IsDownLoadAll == false)
            {
                // Maps the chosen download type to a package set; any unlisted type falls back to
                // SimplePackage.
                switch (Singleton<Setting>.Inst.SelectDLType)
                {
                    case EBundleDLType.Sample: _DLPackage = RMSGlobal.SimplePackage; break;
                    case EBundleDLType.Normal: _DLPackage = RMSGlobal.NormalPackage; break;
                    case EBundleDLType.Full: _DLPackage = RMSGlobal.FullPackage; break;
                    default: _DLPackage = RMSGlobal.SimplePackage; break;
                }

                yield return CoroutineMgr.StartCoroutineEx(DownLoadBasePackage(_DLPackage, false)).coroutine;

                if (RMSGlobal.CheckVersionState(false) == false)
                {
                    D.Log("[Error]DownLoadBasePackage Not Finish!!");
                    yield break;
                }

                RMSGlobal.LoadBundlePackageCourse();
            }

            //取得檔案列表進度顯示true
            yield return CoroutineMgr.StartCoroutineEx(InitRSInfoList()).coroutine;

            if (RMSGlobal.CheckVersionState(false) == false)
            {
                D.Log("[Error]InitRSInfoList Not Finish!!");
                yield break;
            }

            // LoadFromAssetsBundle here only waits one frame.
            yield return CoroutineMgr.StartCoroutineEx(LoadFromAssetsBundle()).coroutine;
            if (RMSGlobal.CheckVersionState(false) == false)
            {
                D.Log("[Error]LoadFromAssetsBundle Not Finish!!");
                yield break;
            }
            //資料全員使用合併資料列表
            AssetsInfoList = RMSGlobal.m_RSInfoList_FTP;
        }
        // These run whether or not downloading happened. After a download, AssetsInfoList still
        // refers to the server list, so only the global references are dropped.
        RMSGlobal.m_RSInfoList_FTP = null;
        RMSGlobal.m_RSInfoList_Local = null;

        RMSGlobal.m_PAInfoList_FTP = null;
        RMSGlobal.m_PAInfoList_Local = null;

        mLoadFinished = true;

    }



    /// <summary>
    /// First reads ResourceList.txt from the server while publishing its progress, then reads the
    /// saved copy. Only a missing server list is treated as an error, which sets LoadCheckError.
    /// </summary>
    IEnumerator InitRSInfoList()
    {
        #region 啟動讀取更新列表

        string _URL = string.Empty;
        //讀取真正的AssetList
        _URL = RMSGlobal.GetServerListUrl(string.Format("{0}{1}", "ResourceList", ".txt"));
        WWW _WWW = new WWW(_URL);
        RMSGlobal.m_IsRMSCheck = true;
        // Every 0.1 seconds the progress is shown as a percent with one decimal, for example 0.456
        // becomes "45.6". m_IsRMSCheck stays true during this polling.
        while (_WWW.progress < 1)
        {
            RMSGlobal.m_CurFilePercent = _WWW.progress;
            RMSGlobal.m_CurFileProgressStr = string.Format("[bbff00]( {0}% )[-]", (RMSGlobal.m_CurFilePercent * 100).ToString("F1"));
            yield return new WaitForSeconds(0.1f);
        }
        RMSGlobal.m_CurFilePercent = 1f;
        RMSGlobal.m_CurFileProgressStr = string.Format("[bbff00]( {0}% )[-]", (RMSGlobal.m_CurFilePercent * 100).ToString("F1"));
        RMSGlobal.m_IsRMSCheck = false;

        // The loop ends once progress reaches 1; this yield then waits for the request to finish
        // before its text or error is read.
        yield return _WWW;

        // On a request error, m_RSInfoList_FTP is left as it was.
        if (string.IsNullOrEmpty(_WWW.error))
        {
            var _Data = _WWW.text;
            RMSGlobal.m_RSInfoList_FTP = JsonConvert.DeserializeObject<AssetInfoList>(_Data);
        }
        _WWW.Dispose();
        _WWW = null;

        //讀取原始的AssetList
        _URL = RMSGlobal.GetSaveDataUrl(string.Format("{0}{1}", "ResourceList", ".txt"));
        _WWW = new WWW(_URL);
        yield return _WWW;

        // When no saved copy exists, m_RSInfoList_Local keeps its previous value.
        if (string.IsNullOrEmpty(_WWW.error))
        {
            var _Data = _WWW.text;
            RMSGlobal.m_RSInfoList_Local = JsonConvert.DeserializeObject<AssetInfoList>(_Data);
        }
        _WWW.Dispose();
        _WWW = null;

        // Only the server list is required; a missing local list is not an error.
        if (RMSGlobal.m_RSInfoList_FTP == null)
        {
            D.Log("Load ResourcesList Error");
            D.Log("----------載入伺服器資源列表(ResourcesList)錯誤---------");
            RMS.VersionState = EVersionState.LoadCheckError;
            yield break;
        }
        #endregion
    }

    /// <summary>
    /// Reads BasePackageList.txt from the server and then from save data, refreshes the package
    /// course, and sets LoadCheckError when the server list could not be read.
    /// </summary>
    IEnumerator InitPAInfoList()
    {
        string _URL = string.Empty;
        _URL = RMSGlobal.GetServerListUrl(string.Format("{0}{1}", "BasePackageList", ".txt"));
        WWW _WWW = new WWW(_URL);
        _WWW = new WWW(_URL);
        yield return _WWW;

        // On a request error, m_PAInfoList_FTP keeps its previous value.
        if (string.IsNullOrEmpty(_WWW.error))
        {
            var _Data = _WWW.text;
            RMSGlobal.m_PAInfoList_FTP = JsonConvert.DeserializeObject<AssetInfoList>(_Data);
        }
        _WWW.Dispose();
        _WWW = null;

        //讀取原始的AssetList (none saved yet: an empty list, as at the first start)
        RMSGlobal.m_PAInfoList_Local = new AssetInfoList();
        // A failed read keeps the empty list set just above, so m_PAInfoList_Local is not null for
        // DownLoadBasePackage, which calls ContainsKey on it.
        _URL = RMSGlobal.GetSaveDataUrl("BasePackageList.txt");
        _WWW = new WWW(_URL);
        yield return _WWW;

        if (string.IsNullOrEmpty(_WWW.error))
        {
            var _Data = _WWW.text;
            RMSGlobal.m_PAInfoList_Local = JsonConvert.DeserializeObject<AssetInfoList>(_Data);
        }
        _WWW.Dispose();
        _WWW = null;
        // == > 找出目前同步的進度與讀取的進度
        if (RMSGlobal.m_PAInfoList_FTP != null)
            RMSGlobal.LoadBundlePackageCourse();

        // The course refresh above is skipped in this case, and the error state is set afterwards.
        if (RMSGlobal.m_PAInfoList_FTP == null)
        {
            D.Log("Load BasePackage List Error");
            D.Log("----------載入伺服器資源列表(BasePackage)錯誤---------");
            RMS.VersionState = EVersionState.LoadCheckError;
            yield break;
        }

    }


    /// <summary>
    /// Copies the server entry for iName into the local list, adding it or replacing the old one.
    /// iName must exist in iServer, or the indexer throws KeyNotFoundException. The same AssetsInfo
    /// object then sits in both lists.
    /// </summary>
    private void ResetLoaclResourcesList(ref AssetInfoList iLocal, ref AssetInfoList iServer, string iName)
    {
        if (iLocal.Infos.ContainsKey(iName) == false)
        {
            iLocal.Infos.Add(iName, iServer.Infos[iName]);
        }
        else
        {
            iLocal.Infos[iName] = iServer.Infos[iName];
        }
    }



    /// <summary>
    /// Only waits one frame.
    /// </summary>
    public IEnumerator LoadFromAssetsBundle()
    {
        yield return null;
    }

    /// <summary>
    /// Downloads, one at a time, the files of the requested packages that the saved package list
    /// lacks. Each file is saved, then its entry is recorded and the list is saved again.
    /// </summary>
    IEnumerator DownLoadBasePackage(EBundlePackage[] iPackageAy, bool iIscompare = false)
    {
        // Once a save has failed with SaveDataError, no further downloads are attempted.
        if (RMS.VersionState == EVersionState.SaveDataError)
        {
            yield break;
        }
        // The asked packages' files that the saved list lacks, fetched from the patch server's Package folder and saved;
        // each is added to the saved list (BasePackageList.txt) once saved.
        if (RMSGlobal.m_PAInfoList_FTP == null)
        {
            yield break;
        }
        // A file is selected when its package is in iPackageAy and its name is missing from the
        // local list. CheckNeedLoad passes that missing flag back unchanged.
        List<AssetsInfo> files = new List<AssetsInfo>();
        foreach (AssetsInfo info in RMSGlobal.m_PAInfoList_FTP.Infos.Values)
        {
            if (Array.IndexOf(iPackageAy, info.Package) >= 0 && CheckNeedLoad(info.Name, RMSGlobal.PackageKind.All, !RMSGlobal.m_PAInfoList_Local.Infos.ContainsKey(info.Name)))
            {
                files.Add(info);
            }
        }
        // These feed totalProgress; downloadFile is reset so that an earlier run's count is not
        // carried over.
        totalFile = files.Count;
        downloadFile = 0;
        // m_IsDLing is cleared after the loop, also when a failure breaks out of it.
        RMSGlobal.m_IsDLing = true;
        foreach (AssetsInfo info in files)
        {
            string fileName = info.AssetName + RMSGlobal.RESOURCES_EXTENSION;
            WWW www = new WWW(RMSGlobal.GetBasePackageUrl(fileName));
            // Publishes the current file's progress every frame until it finishes.
            while (!www.isDone)
            {
                RMSGlobal.m_CurFilePercent = www.progress;
                RMSGlobal.m_CurFileProgressStr = string.Format("[bbff00]( {0}% )[-]", (www.progress * 100).ToString("F1"));
                yield return null;
            }
            // An error maps to a version state and stops the remaining files. Files already saved
            // stay recorded in the local list.
            if (!string.IsNullOrEmpty(www.error))
            {
                SelectErrorState(www.error);
                break;
            }
            // A failed save stops the loop and sets SaveDataError, so later calls return at once.
            if (!RMSGlobal.SaveFile(www.bytes, fileName, false))
            {
                RMS.VersionState = EVersionState.SaveDataError;
                break;
            }
            // The local list is rewritten after every file, so a later run compares against it and
            // selects only the files that are still missing.
            ResetLoaclResourcesList(ref RMSGlobal.m_PAInfoList_Local, ref RMSGlobal.m_PAInfoList_FTP, info.Name);
            RMSGlobal.SaveFile(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(RMSGlobal.m_PAInfoList_Local)), "BasePackageList.txt", false);
            downloadFile++;
        }
        RMSGlobal.m_IsDLing = false;
    }



    /// <summary>
    /// Returns needLoad as given; fileName and packageKind do not affect the result.
    /// </summary>
    bool CheckNeedLoad(string fileName, RMSGlobal.PackageKind packageKind, bool needLoad)
    {
        return needLoad;
    }

    /// <summary>
    /// 檔案多，或是容量超過70mb,轉換為自動模式
    /// </summary>
    /// <param name="dataCount"></param>
    /// <param name="totalsize"></param>
    /// <returns></returns>
    bool SwitchDownLoadBasePackage(int dataCount, long totalsize)
    {
        // Returns true at 60 or more files, or at 70 × 1,048,576 = 73,400,320 bytes or more. For
        // example, 10 files totalling 80 MB give true.
        return (dataCount >= 60 || totalsize >= 70*(1024*1024));
    }



    /// <summary>
    /// 資料狀態
    /// </summary>
    /// <param name="errorStr"></param>
    void SelectErrorState(string errorStr)
    {
        // Case-sensitive substring checks. "Disk full" or "Sharing violation" gives SaveDataError,
        // "ConnectFailure" gives NetworkError, and anything else gives LoadCheckError.
        if (errorStr.IndexOf("Disk full") >= 0 || errorStr.IndexOf("Sharing violation") >= 0)
        {
            RMS.VersionState = EVersionState.SaveDataError;
        }
        else if (errorStr.IndexOf("ConnectFailure") >= 0)
        {
            RMS.VersionState = EVersionState.NetworkError;
        }
        else
        {
            RMS.VersionState = EVersionState.LoadCheckError;
        }
    }

    /// <summary>
    /// 資料讀取
    /// </summary>
    /// <returns></returns>
    public IEnumerator LoadAsync(string name, EndAsyncEvent endAsyncEvent, Action endload)
    {
        // Resource mode waits a frame and loads the listed Path asynchronously, then calls
        // endAsyncEvent and then endload. The name must be in AssetsInfoList, or the indexer
        // throws. An asset that is not found is passed on as null.
        if (RMSGlobal.LoadType == ELoadType.Resource)
        {
            yield return null;
            UnityEngine.Object obj = null;
            // In Resource mode the asset is read from the resources' folder by its listed path.
            var assetBundleRequest = Resources.LoadAsync(AssetsInfoList.Infos[name].Path, typeof(UnityEngine.Object));
            yield return assetBundleRequest;
            obj = assetBundleRequest.asset;
            if (endAsyncEvent != null)
            {
                endAsyncEvent.Invoke(name, obj);
            }
            if (endload != null)
            {
                endload();
            }
        }
        else
        {
            // The count goes up before the state check, so a load of the same bundle that finishes
            // in the meantime cannot unload it while this call still needs it.
            string aAssetsName = AssetsInfoList.Infos[name].AssetName;

            if (!mWaitingAssetsList.ContainsKey(aAssetsName))
            {
                mWaitingAssetsList.Add(aAssetsName, 0);
            }
            mWaitingAssetsList[aAssetsName]++;
            if (!mUsingAssetsList.ContainsKey(aAssetsName))
            {
                mUsingAssetsList.Add(aAssetsName, new UsingAssetsInfo());
            }
            // New: this call loads the bundle and marks it Ok. Loading: it waits for another
            // call's bundle. Ok: it uses the cached bundle directly.
            switch (mUsingAssetsList[aAssetsName].State)
            {
                case ELoadState.New:
                    {
                        mUsingAssetsList[aAssetsName].State = ELoadState.Loading;
                        // Unlike LoadResource and LoadScene, this path reads from GetUrlPath and
                        // never downloads into save data first.
                        WWW www = new WWW(RMSGlobal.GetUrlPath(aAssetsName));
                        yield return www;
                        mUsingAssetsList[aAssetsName].Asset = www.assetBundle;
                        mUsingAssetsList[aAssetsName].State = ELoadState.Ok;
                        www.Dispose();
                        www = null;
                    }
                    break;
                case ELoadState.Loading:
                    {
                        // Waits frame by frame until the loading call assigns Asset. A Unity
                        // object tests false while it is null.
                        while (!mUsingAssetsList[aAssetsName].Asset)
                            yield return null;
                    }
                    break;
            }
            var assetBundleRequest = mUsingAssetsList[aAssetsName].Asset.LoadAsync(name, typeof(UnityEngine.Object));
            yield return assetBundleRequest;

            if (endAsyncEvent != null)
            {
                endAsyncEvent.Invoke(name, assetBundleRequest.asset);
            }
            if (endload != null)
            {
                endload();
            }

            // Example: two calls on one bundle raise the count to 2. The first to finish lowers it
            // to 1 and the bundle stays; the second lowers it to 0 and unloads the bundle unless
            // it is locked.
            mWaitingAssetsList[aAssetsName] = Mathf.Max(mWaitingAssetsList[aAssetsName] - 1, 0);
            if (!mLockAssetsList.Contains(aAssetsName) && mWaitingAssetsList[aAssetsName] <= 0)
            {
                UnloadAssets(aAssetsName);
            }
        }
    }

    /// <summary>
    /// 讀取檔案resourceList
    /// </summary>
    /// <returns></returns>
    public IEnumerator LoadResource<T>(string name, RMSUnityObject resource)
    {
        // Cleared first, so resource.data stays null when the name is unknown.
        resource.data = null;
        if (RMSGlobal.LoadType == ELoadType.Resource)
        {
            if (!AssetsInfoList.Infos.ContainsKey(name))
            {
                yield break;
            }
            yield return null;
            // Loads synchronously, one frame after the call, with the requested type T.
            resource.data = Resources.Load(AssetsInfoList.Infos[name].Path, typeof(T));
        }
        else
        {
            if (!AssetsInfoList.Infos.ContainsKey(name))
            {
                yield break;
            }

            #region SourceCode
            string aAssetsName = AssetsInfoList.Infos[name].AssetName;
            if (!mWaitingAssetsList.ContainsKey(aAssetsName))
            {
                mWaitingAssetsList.Add(aAssetsName, 0);
            }
            mWaitingAssetsList[aAssetsName]++;
            if (!mUsingAssetsList.ContainsKey(aAssetsName))
            {
                mUsingAssetsList.Add(aAssetsName, new UsingAssetsInfo());
            }
            switch (mUsingAssetsList[aAssetsName].State)
            {
                case ELoadState.New:
                    {
                        mUsingAssetsList[aAssetsName].State = ELoadState.Loading;
                        string wwwPath;
                        WWW www;
                        // When bundles are used in the editor, or on a device, the bundle is read
                        // from save data and downloaded there first if missing. Otherwise it comes
                        // from GetUrlPath.
                        if (RMSGlobal.USE_ASSETS_IN_UNITY_EDITOR == true || RMSGlobal.IsEditor == false)
                        {
                            string checkFileName = aAssetsName + ".unity3d";
                            // When the file is missing, it is downloaded from the server with
                            // readTimeout 5, and the method waits for res.isDone before it
                            // continues.
                            if (RMSGlobal.ChkSaveDataHaveAB(checkFileName) == false)
                            {
                                SaveDownloader.AsyncRes res = new SaveDownloader.AsyncRes();
                                res.readTimeout = 5;
                                string ServerURL = RMSGlobal.GetServerUrl(checkFileName);
                                string SaveDataPath = RMSGlobal.GetSaveDataPath(checkFileName);
                                yield return CoroutineMgr.StartCoroutineEx(SaveDownloader.StartDownload(res, ServerURL, SaveDataPath, true,3)).coroutine;
                                while (!res.isDone)
                                {
                                    yield return null;
                                }
                            }
                            // The save-data URL is used whether or not the download succeeded.
                            wwwPath = RMSGlobal.GetSaveDataUrl(checkFileName);
                        }
                        else
                        {
                            wwwPath = RMSGlobal.GetUrlPath(aAssetsName);
                        }
                        www = new WWW(wwwPath);
                        yield return www;
                        mUsingAssetsList[aAssetsName].Asset = www.assetBundle;

                        mUsingAssetsList[aAssetsName].State = ELoadState.Ok;
                        www.Dispose();
                        www = null;
                    }
                    break;
                case ELoadState.Loading:
                    {
                        while (!mUsingAssetsList[aAssetsName].Asset)
                            yield return null;
                    }
                    break;
            }
            // Loads the asset synchronously by name with type T from the shared bundle.
            resource.data = mUsingAssetsList[aAssetsName].Asset.Load(name, typeof(T));

            // Same release rule as LoadAsync: the last unlocked user unloads the bundle.
            mWaitingAssetsList[aAssetsName] = Mathf.Max(mWaitingAssetsList[aAssetsName] - 1, 0);
            if (!mLockAssetsList.Contains(aAssetsName) && mWaitingAssetsList[aAssetsName] <= 0)
            {
                UnloadAssets(aAssetsName);
            }
            #endregion
        }
    }

    public IEnumerator LoadScene(string name)
    {
        // Cleared first, so a caller never sees the previous scene's operation while this load is
        // pending.
        loadSceneAsyncOperation = null;
        if (!AssetsInfoList.Infos.ContainsKey(name))
        {
            Debug.LogWarning("Asset Not Found : " + name);
            yield break;
        }

        string aAssetsName = AssetsInfoList.Infos[name].AssetName;
        if (!mWaitingAssetsList.ContainsKey(aAssetsName))
        {
            mWaitingAssetsList.Add(aAssetsName, 0);
        }
        mWaitingAssetsList[aAssetsName]++;
        if (!mUsingAssetsList.ContainsKey(aAssetsName))
        {
            mUsingAssetsList.Add(aAssetsName, new UsingAssetsInfo());
        }
        switch (mUsingAssetsList[aAssetsName].State)
        {
            case ELoadState.New:
                {
                    mUsingAssetsList[aAssetsName].State = ELoadState.Loading;
                    string downloadPath = string.Empty;
                    if (RMSGlobal.LoadType == ELoadType.Resource)
                    {
                        downloadPath = "file://" + Application.dataPath + AssetsInfoList.Infos[name].Path.Replace("Assets", string.Empty);
                    }
                    else
                    {
                        downloadPath = RMSGlobal.GetUrlPath(aAssetsName);
                    }
                    string wwwPath;
                    if (RMSGlobal.USE_ASSETS_IN_UNITY_EDITOR == true || RMSGlobal.IsEditor == false)
                    {
                        string checkFileName = aAssetsName + ".unity3d";
                        if (RMSGlobal.ChkSaveDataHaveAB(checkFileName) == false)
                        {
                            SaveDownloader.AsyncRes res = new SaveDownloader.AsyncRes();
                            res.readTimeout = 5;
                            string ServerURL = RMSGlobal.GetServerUrl(checkFileName);
                            string SaveDataPath = RMSGlobal.GetSaveDataPath(checkFileName);
                            yield return CoroutineMgr.StartCoroutineEx(SaveDownloader.StartDownload(res, ServerURL, SaveDataPath, true, 3)).coroutine;
                            while (!res.isDone)
                            {
                                yield return null;
                            }
                        }
                        wwwPath = RMSGlobal.GetSaveDataUrl(checkFileName);
                    }
                    else
                    {
                        wwwPath = downloadPath;
                    }
                    WWW www = new WWW(wwwPath);
                    yield return www;
                    mUsingAssetsList[aAssetsName].Asset = www.assetBundle;
                    mUsingAssetsList[aAssetsName].State = ELoadState.Ok;
                    www.Dispose();
                    www = null;
                }
                break;
            case ELoadState.Loading:
                {
                    while (!mUsingAssetsList[aAssetsName].Asset)
                        yield return null;
                }
                break;
        }
        // The bundle's contents are loaded and the bundle stays loaded while LoadLevelAsync looks
        // up the level by name.
        mUsingAssetsList[aAssetsName].Asset.LoadAll();
        loadSceneAsyncOperation = Application.LoadLevelAsync(name);

        yield return loadSceneAsyncOperation;

        // The bundle is released only after the scene load has completed.
        mWaitingAssetsList[aAssetsName] = Mathf.Max(mWaitingAssetsList[aAssetsName] - 1, 0);
        if (!mLockAssetsList.Contains(aAssetsName) && mWaitingAssetsList[aAssetsName] <= 0)
        {
            UnloadAssets(aAssetsName);
        }
    }

    /// <summary>
    /// Loads a bundle and instantiates its prefab under the stage's SceneRoot. This path never
    /// downloads into save data.
    /// </summary>
    public IEnumerator LoadSceneObj(string name)
    {
        if (!AssetsInfoList.Infos.ContainsKey(name))
        {
            D.LogWarning("Asset Not Found : " + name);
            yield break;
        }

        string aAssetsName = AssetsInfoList.Infos[name].AssetName;
        Debug.Log("--------------aAssetsName:" + aAssetsName + " ; name: " + name);
        if (!mWaitingAssetsList.ContainsKey(aAssetsName))
        {
            mWaitingAssetsList.Add(aAssetsName, 0);
        }
        mWaitingAssetsList[aAssetsName]++;
        if (!mUsingAssetsList.ContainsKey(aAssetsName))
        {
            mUsingAssetsList.Add(aAssetsName, new UsingAssetsInfo());
        }
        switch (mUsingAssetsList[aAssetsName].State)
        {
            case ELoadState.New:
                {
                    mUsingAssetsList[aAssetsName].State = ELoadState.Loading;
                    string downloadPath = string.Empty;
                    if (RMSGlobal.LoadType == ELoadType.Resource)
                    {
                        downloadPath = "file://" + Application.dataPath + AssetsInfoList.Infos[name].Path.Replace("Assets", string.Empty);
                    }
                    else
                    {
                        downloadPath = RMSGlobal.GetUrlPath(aAssetsName);
                    }
                    WWW www = new WWW(downloadPath);
                    yield return www;
                    mUsingAssetsList[aAssetsName].Asset = www.assetBundle;
                    mUsingAssetsList[aAssetsName].State = ELoadState.Ok;
                    www.Dispose();
                    www = null;
                }
                break;
            case ELoadState.Loading:
                {
                    while (!mUsingAssetsList[aAssetsName].Asset)
                        yield return null;
                }
                break;
        }
        // The object is loaded by the bundle name, not by the requested name.
        UnityEngine.Object _Scene = mUsingAssetsList[aAssetsName].Asset.Load(aAssetsName);
        GameObject _MyScene = UnityEngine.Object.Instantiate(_Scene) as GameObject;//實例化回傳UNITY
        _MyScene.transform.parent = Singleton<Stage>.Inst.SceneRoot.transform;
        // Released right after instantiation; Unload(false) keeps the instance and its loaded
        // objects alive.
        mWaitingAssetsList[aAssetsName] = Mathf.Max(mWaitingAssetsList[aAssetsName] - 1, 0);
        if (!mLockAssetsList.Contains(aAssetsName) && mWaitingAssetsList[aAssetsName] <= 0)
        {
            UnloadAssets(aAssetsName);
        }
    }

    private void SaveResourceList(string path, byte[] datas)
    {
        // Appends ".txt" to the given path before saving.
        RMSGlobal.SaveFile(datas, path + ".txt", false, false);
    }

    /// <summary>
    /// Writes the local resource list as indented JSON in the platform's default encoding, after
    /// setting a fixed Version string. DownLoadBasePackage, by contrast, writes UTF-8 without
    /// indentation.
    /// </summary>
    public void SaveDLResourceList()
    {
        if(RMSGlobal.m_RSInfoList_Local == null)
        {
            return;
        }
        RMSGlobal.m_RSInfoList_Local.Version = "1.0.7";
        SaveResourceList("ResourceList",
            Encoding.Default.GetBytes(JsonConvert.SerializeObject(RMSGlobal.m_RSInfoList_Local, Formatting.Indented))
            );
    }

    /// <summary>
    /// Does the same for the base package list, saved as BasePackageList.txt.
    /// </summary>
    public void F12_SaveDLResourceList()
    {
        if (RMSGlobal.m_PAInfoList_Local == null)
        {
            return;
        }
        RMSGlobal.m_PAInfoList_Local.Version = "1.0.7";

        SaveResourceList("BasePackageList",
            Encoding.Default.GetBytes(JsonConvert.SerializeObject(RMSGlobal.m_PAInfoList_Local, Formatting.Indented))
            );
    }


    private bool SaveResourceData(string path, byte[] datas)
    {
        // Appends ".unity3d"; unlike the list saves, the third argument to SaveFile is true.
        return RMSGlobal.SaveFile(datas, path + ".unity3d", true, false);
    }


    void UnloadAssets(string assetsName)
    {
        // An entry whose Asset is not yet assigned, such as one still loading, stays in the list.
        // Unload(false) frees the bundle but keeps objects already loaded from it.
        if (mUsingAssetsList.ContainsKey(assetsName) && mUsingAssetsList[assetsName].Asset)
        {
            mUsingAssetsList[assetsName].Asset.Unload(false);
            mUsingAssetsList.Remove(assetsName);
        }
        // Checked separately from the bundle list, so either entry can be removed without the
        // other.
        if (mUsingWWWList.ContainsKey(assetsName) && mUsingWWWList[assetsName].www != null)
        {
            mUsingWWWList[assetsName].www.Dispose();
            mUsingWWWList.Remove(assetsName);
        }
    }

    public void Lock(string assetsName)
    {
        // Locking a name that is already locked has no effect.
        if (!mLockAssetsList.Contains(assetsName))
            mLockAssetsList.Add(assetsName);
    }

    public void UnLock(string assetsName)
    {
        // Unlocking a name that is not locked does nothing.
        if (mLockAssetsList.Contains(assetsName))
        {
            mLockAssetsList.Remove(assetsName);
            // Unlocking unloads immediately only if no loads for this bundle are still waiting;
            // otherwise the last waiting load unloads it.
            if (!mWaitingAssetsList.ContainsKey(assetsName) || mWaitingAssetsList[assetsName] <= 0)
                UnloadAssets(assetsName);
        }
    }
}
