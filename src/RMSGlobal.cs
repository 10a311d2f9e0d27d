/*
 * Holds the shared paths, package lists and status flags used to check the asset-bundle version
 * and download bundles. It also has file, URL, DES encryption and zlib helpers. LoadResourcePath
 * runs first: it fetches the version list, AssayVersionState picks a platform entry from it, and
 * together they set RESOURCES_VERSION_PATH and RMS.VersionState, which CheckVersionState later
 * turns into pass or fail. F12_InitPAInfoList then loads the server and local package lists, and
 * LoadBundlePackageCourse records for each package whether all of its assets are already local;
 * IsDLPackage and GetDLPackage read that table. GetUrlPath looks for a bundle in persistent data,
 * then streaming assets, then the server.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using ComponentAce.Compression.Libs.zlib;
using Newtonsoft.Json;

public partial class RMSGlobal
{
    public const string PROJECT_NAME = "WL";
    public const string PROJECT_FTP_ADDRESS = "patch.example";
	public const string PROJECT_FTP_USERNAME = "<FTP_USERNAME>";
	public const string PROJECT_FTP_PASSWORD = "<FTP_PASSWORD>";
    public const string PROJECT_MAIN_SCENE = "Assets/01.Scenes/Main.unity";  // 進入遊戲的場景
    public const string PROJECT_ENCRYPT_KEY = "CHANGEME";
    public const string PROJECT_ENCRYPT_IV = "CHANGEIV";
    public const string HTTP_PATH = "http://patch.example/WL/";  //伺服器下載位置
	public const string FTP_PATH = "ftp://192.168.38.135/WL//tw//";  //P4位置
	/// <summary>
	/// Set by AssayVersionState to "/&lt;platform&gt;/" and placed between GetRMSPath() and the
	/// file name in server URLs, so server list and bundle URLs depend on a version check having
	/// run first.
	/// </summary>
	public static string RESOURCES_VERSION_PATH
		= string.Empty;
	/// <summary>
	/// Read by BASEPACKAGE_PRODUCT_FOLDERNAME and BASEPACKAGE_FTP_RES_LOCATION; ResetRMS and
	/// LoadResourcePath clear it and nothing in this class assigns it a value.
	/// </summary>
	public static string RESOURCES_VERSION                 = string.Empty;                  		//資料庫位置

    public const string RESOURCES_PATH_FILENAME = "ResourcePath_ANDROID.txt";  //GameData打包完成的檔案目錄路徑清單
    public const string DATA_COMPARE_FILENAME = "DataCompare_ANDROID.txt";
    public const string FTP_LOCATION = "ftp://192.168.38.135/WL//tw//Resources//";
    public const string FTP_ANDROID_RES_LOCATION = "ftp://192.168.38.135/WL//tw//ResourcesAndroid//";
    public const string FTP_IOS_RES_LOCATION = "ftp://192.168.38.135/WL//tw//ResourcesIOS//";
    public const string FTP_DATA_DIR = "ftp://192.168.38.135/WL//tw//Data//";
    public const string ASSETS_PATH = "Assets/";
	public static bool IsLocalPackage						= false;

	public const string RESOURCES_PATH_ANDROID = "ResourcesAndroid/";
	public const string RESOURCES_PATH_IOS = "ResourcesIOS/";
    public static bool USE_ASSETS_IN_UNITY_EDITOR       = false;      // Unity編輯器使用Assets底下asset bundle檔案
    public static bool IsDownLoadAssetsBundle           = false;
    public static readonly EBundlePackage[] SimplePackage = new EBundlePackage[]
    {
        EBundlePackage.Base,
		EBundlePackage.Chapters_01,
		EBundlePackage.Chapters_02,
        EBundlePackage.Other,
        EBundlePackage.Patch,
    };
    /// <summary>
    /// Callback_Package downloads this list when the user answers False in the package check box.
    /// </summary>
    public static readonly EBundlePackage[] NormalPackage = new EBundlePackage[]
    {
        EBundlePackage.Base,
		EBundlePackage.Chapters_01,
		EBundlePackage.Chapters_02,
		EBundlePackage.Chapters_03,
		EBundlePackage.Chapters_04,
		EBundlePackage.Chapters_05,
		EBundlePackage.Chapters_06,
		EBundlePackage.Chapters_07,
		EBundlePackage.Chapters_08,
		EBundlePackage.Chapters_09,
		EBundlePackage.Chapters_10,
		EBundlePackage.Chapters_11,
		EBundlePackage.Chapters_12,
		EBundlePackage.Chapters_13,
		EBundlePackage.Chapters_14,
		EBundlePackage.Chapters_15,
        EBundlePackage.Other,
        EBundlePackage.Patch,
    };
    /// <summary>
    /// Same packages as NormalPackage plus AUDIO_TW.
    /// </summary>
    public static readonly EBundlePackage[] FullPackage = new EBundlePackage[]
    {
		EBundlePackage.Base,
		EBundlePackage.Chapters_01,
		EBundlePackage.Chapters_02,
		EBundlePackage.Chapters_03,
		EBundlePackage.Chapters_04,
		EBundlePackage.Chapters_05,
		EBundlePackage.Chapters_06,
		EBundlePackage.Chapters_07,
		EBundlePackage.Chapters_08,
		EBundlePackage.Chapters_09,
		EBundlePackage.Chapters_10,
		EBundlePackage.Chapters_11,
		EBundlePackage.Chapters_12,
		EBundlePackage.Chapters_13,
		EBundlePackage.Chapters_14,
		EBundlePackage.Chapters_15,
        EBundlePackage.Other,
        EBundlePackage.Patch,
		EBundlePackage.AUDIO_TW,
    };

    /// <summary>
    /// Once LoadBundlePackageCourse sets this to true it stays true; later calls skip the recheck.
    /// </summary>
    public static bool m_IsDownLoadAll                 = false;
	public static bool m_IsRMSCheck				= false;
	public static bool m_IsDLing				   = false;
    /// <summary>
    /// Maps each package named in the server package list to true only when every asset of that
    /// package is also in the local list; packages absent from the server list have no key.
    /// </summary>
    public static Dictionary<EBundlePackage, bool> m_BundlePackageCourse = new Dictionary<EBundlePackage, bool>();
    public static AssetInfoList m_RSInfoList_Local = new AssetInfoList();  // 本機上的 版本資料
	public static AssetInfoList m_RSInfoList_FTP;				// FTP BasePackage的 版本資料
	public static AssetInfoList m_PAInfoList_FTP;				// FTP PatchData的 版本資料
	public static AssetInfoList m_PAInfoList_Local = new AssetInfoList();	// 本機上 PatchData 的 版本資料

	public static string m_CurFileProgressStr = string.Empty;
	public static float m_CurFilePercent = 0.0f;
	
	public static bool m_IsCheckSaveStage = false;

	/// <summary>
	/// DES needs an 8-byte key and IV, so the ASCII constants they come from must stay exactly 8
	/// characters or EnCrypt and DeCrypt throw.
	/// </summary>
	private static readonly byte[] ENCRYPT_KEY = Encoding.ASCII.GetBytes(PROJECT_ENCRYPT_KEY);
	private static readonly byte[] ENCRYPT_IV = Encoding.ASCII.GetBytes(PROJECT_ENCRYPT_IV);

    public const string RESOURCES_LIST_FILENAME         = "ResourceList";  // Resources底下的asset檔所組成的清單
    public const string RESOURCES_EXTENSION             = ".unity3d";      // Resources所儲存的asset檔案格式
    public const string UNITY_FILE                      = ".u3d";         // 尚未被打包的unity檔
    public const string ALL_UNITY_FILE                  = "*.u3d";        // 全部的.u3d
	
	public const string RESOURCES_PATH             		= "Resources/";           		// 資料來源路徑
	public const string RESOURCESBUILD_PATH        		= "ResourcesBuild/";      		// Edtior整包用
	public const string RESOURCESBUILD_DATA_PATH		= "ResourcesBuild/DATA";
	public const string RESOURCESBUILD_UI_PATH			= "ResourcesBuild/UI";
	public const string RESOURCES_LATE_PATH			    = "ResourcesLate";              // Edtior分批配佈時用
	public const string ASSETBUNDLE_TEMP_PATH      		= "Resources_temp/";      		// 暫存路徑
	public const string RESOURCES_PATH_FOLDERNAME	    = "Resources";					//Resources 資料夾名稱
	public const string RESOURCES_PATH_TEMP        		= "Resources_temp/";      		// 正式環境下的下載暫存路徑, 下載完成後會依此資料夾進行Assets路徑架構
    public const string SAVE_BUNBLE_PATH				= "Z_AssetsBundleData/";
	public const string SAVE_BUNBLE_PATH_DATA			= "Z_AssetsBundleData/Bundle/";
	public const string SAVE_BUNBLE_PATH_TMP				= "Z_AssetsBundleData/Tmp/";
	public const string SAVE_BUNBLE_PATH_INFO			= "Z_AssetsBundleData/Txt/";
	public const string SAVE_BUNBLE_END_PATH_DATA		= "Z_AssetsBundleData/End/";
	public const string SAVE_BUNBLE_END_PATH_INFO		= "Z_AssetsBundleData/EndTxt/";
	public const string RMSDATA_SAVE					= "Assets/Z_AssetsBundleData";
	public const string LOCAL_PACKAGE_DIR				= "D:\\FTP\\WL\\tw";

    public static BasePackageDir PackageDir;

    public enum PackageKind : byte
    { 
        All = 0,
        ResourcesBuild, 
        RecourcesLate,
    }
	// Resource模式
	public static ELoadType LoadType
	{
		// Android and iPhone players load from asset bundles and other players use Resources;
		// because IsEditor returns false, only the platform branch is reached.
		get
		{
			if( IsEditor )
			{
				if( IsDownLoadAssetsBundle )
				{
					return ELoadType.Asset;
				}

				return ELoadType.Resource;
			}
			else
			{
				RuntimePlatform platform = Application.platform;
				if( platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer)
				{
					return ELoadType.Asset;
				}

				return ELoadType.Resource;
			}
		}
	}
    public static bool IsEditor                         { get { return false; } }

    /// <summary>
    /// Equals 1,048,576 bytes, that is 1024 × 1024.
    /// </summary>
    public const int ONE_MEGABYTES_TO_BYTES             = 1024 * 1024;    // 一百萬相當於一MB
    public const int MEGABYTES                          = 10;             // 執行RMS的最低需求空間
    public const int SWITCH_DOWNLOAD_NEWEST_BASEPACKAGE_COUNT_LIMIT = 60;
    public const long SWITCH_DOWNLOAD_NEWEST_BASEPACKAGE_SIZE_LIMIT = 73400320L;
    public const string BYTES_FORMAT                    = ".bytes";
    public const string ALL_BYTES_FORMAT                = "*.bytes";
    public const string TXT_FORMAT                      = ".txt";
    public const string ALL_TXT_FORMAT                  = "*.txt";
    public const string ALL_UNITY3D_FORMAT              = "*.unity3d";
    public const string ZFP_FORMA                       = ".zfp";
    public const string ALL_ZFP_FORMA                   = "*.zfp";

	public const string PATCHDATA_BACKUP				= "Patchdata_Backup";	//PatchData舊版備份位置
	public const string PATCHDATA_LIST_FILENAME         = "PatchDataList";		//檔案清單名稱(bullet用)
	public static string PATCHDATA_LIST_PATH
	{ 
		get{return "PatchDataList/Android/";} 
	} //檔案清單位置(GF_Image用)

	public const string PATCHDATA_FOLDERNAME            = "PatchData";       	//PatchData的資料夾名稱(P4上傳Server要用)
	public static string PATCHDATA_PATH                 
	{ 
		get{return "PatchData/Android/";} 
	} //檔案位置

	public const string BASEPACKAGE_LIST_FILENAME               = "BasePackageList";	//檔案清單名稱(bullet用)
	public const string BASEPACKAGE_FOLDERNAME                  = "BasePackage";     	//BasePackage的資料夾名稱(P4上傳Server要用)
	public const string BASEPACKAGE_RMSDATA_SAVE                = "Assets/Z_BasePackAgeData";

	public static string BASEPACKAGE_PRODUCT_FOLDERNAME
	{ 
		get{return string.Format("Product_{0}", RESOURCES_VERSION);} 
	}	//Product_資料夾名稱
	public static string BASEPACKAGE_PATH               
	{ 
		get{return "BasePackage/Android/";} 
	}				//檔案位置
	/// <summary>
	/// string.Format fills {0} with RESOURCES_VERSION, so the version appears twice; with
	/// RESOURCES_VERSION "12" the tail is "Product_12/Android/12/ResourcesAndroid//" after
	/// FTP_PATH.
	/// </summary>
	public static string BASEPACKAGE_FTP_RES_LOCATION
	{ 
		get{return string.Format (FTP_PATH + BASEPACKAGE_PRODUCT_FOLDERNAME + "/" + "Android/{0}/ResourcesAndroid//", RESOURCES_VERSION);} 
	}
	public const string SAVE_BASEPACKAGE_BUNBLE_PATH            = "Z_BasePackAgeData/";
	public const string SAVE_BASEPACKAGE_BUNBLE_PATH_DATA       = "Z_BasePackAgeData/Package/";
	public const string SAVE_BASEPACKAGE_BUNBLE_PATH_INFO       = "Z_BasePackAgeData/Txt/";
	public const string SAVE_BASEPACKAGE_BUNBLE_PATH_DETAIL_LOG = "Z_BasePackAgeData/DetailLog/";
// 資源製作用
	public const string DIFFERENCE_ALL_INFO                     = "Difference_All_Info";
	public const string DIFFERENCE_FILES                        = "Difference_Files";
	public const string DIFFERENCE_MD5                          = "Difference_Md5";
	public const string DIFFERENCE_SIZE                         = "Difference_Size";
	public const string DIFFERENCE_CRC                          = "Difference_CRC";
    public const string DIFFERENCE_BASEPACKAGE_PRODUCE_FOLDERNAME = "DifferenceBasePackageProduce";
    public const string DIFFERENCE_RESOURES_PRODUCE_FOLDERNAME  = "DifferenceResouresProduce";
	public const string DIFFERENCE_BASEPACKAGE_LOG_FOLDERNAME   = "DifferenceBasePackage";
	public const string DIFFERENCE_RESOURES_LOG_FOLDERNAME      = "DifferenceResoures";
	public const string LOG_PRODUCE_DIR                         = "LogProduce";

	public const string VERSIONDATA = "VersionData.txt";

	/// <summary>
	/// Returns false for each of the five error states and, when iIsOpenCheckBox is true, first
	/// shows the matching RMS error dialog; any other state, such as Normal, returns true.
	/// </summary>
	public static bool CheckVersionState( bool iIsOpenCheckBox = false )
	{

		if(RMS.VersionState == EVersionState.FTPCheckError)
		{
			if(iIsOpenCheckBox == true)
			{
				RMS.FTPCheckError();
			}

			return false;
		}

		if(RMS.VersionState == EVersionState.GameVersionError)
		{
			if(iIsOpenCheckBox == true)
			{
				RMS.GameVersionError();
			}

			return false;
		}

		if(RMS.VersionState == EVersionState.LoadCheckError)
		{
			if(iIsOpenCheckBox == true)
			{
				RMS.LoadCheckError();
			}

			return false;
		}
		
		if(RMS.VersionState == EVersionState.SaveDataError)
		{
			if(iIsOpenCheckBox == true)
			{
				RMS.SaveDataError();
			}

			return false;
		}

		if(RMS.VersionState == EVersionState.NetworkError)
		{
			if(iIsOpenCheckBox == true)
			{
				RMS.NetworkCheckError();
			}

			return false;
		}

		return true;
	}

	public struct BasePackageDir
	{
        public string Resource;
		public string PathDat;
		public string PathDataList;
		public string BasePackage;
	}

	/// <summary>
	/// Builds root + version path + file name + "?" + the current time as an OLE Automation date,
	/// so each call yields a different query string.
	/// </summary>
	public static string GetServerListUrl(string iName)
	{
		string tPath = "{0}{1}{2}?{3}";
		return string.Format(tPath, GetRMSPath(), RESOURCES_VERSION_PATH, iName, DateTime.Now.ToOADate().ToString());
	}

    public static void LoadBundlePackageCourse()
    {
        // The table is rebuilt from scratch, so packages dropped from the server list disappear.
        m_BundlePackageCourse.Clear();
		// First pass gives every package in the server list a true entry, so the AND in the next
		// loop has a starting value; m_PAInfoList_FTP must be non-null here.
		foreach(AssetsInfo tAssetsInfo in m_PAInfoList_FTP.Infos.Values as ICollection<AssetsInfo> )
		{
			if (!m_BundlePackageCourse.ContainsKey(tAssetsInfo.Package)) {
				m_BundlePackageCourse.Add(tAssetsInfo.Package, true);
			}
		}
        // Any asset whose name is missing locally makes its package false for good. For example, a
        // package with assets a and b, where the local list holds only a, ends as false.
        foreach (AssetsInfo tAssetsInfo in m_PAInfoList_FTP.Infos.Values as ICollection<AssetsInfo>)
        {
			m_BundlePackageCourse[ tAssetsInfo.Package ] = m_BundlePackageCourse[ tAssetsInfo.Package ] && m_PAInfoList_Local.Infos.ContainsKey( tAssetsInfo.Name );
        }
        // With an empty server list the table is empty, no entry is false, and the flag becomes
        // true.
        if (!m_IsDownLoadAll)
        {
            m_IsDownLoadAll = true;
            List<EBundlePackage> tBPList = new List<EBundlePackage>();
            foreach (EBundlePackage i in m_BundlePackageCourse.Keys)
            {
                if (!m_BundlePackageCourse[i])
                {
                    m_IsDownLoadAll = false;
                    break;
                }
            }
        }
    }
    /// <summary>
    /// The package must already be a key in m_BundlePackageCourse, otherwise the dictionary indexer
    /// throws KeyNotFoundException.
    /// </summary>
    public static bool IsDLPackage(EBundlePackage iPackage)
    {
        return m_BundlePackageCourse[iPackage];
    }
    /// <summary>
    /// Returns false at the first listed package marked not downloaded; unknown packages are
    /// skipped and an empty array returns true.
    /// </summary>
    public static bool IsDLPackage(EBundlePackage[] iPackageAy)
    {
        for (int i = 0; i < iPackageAy.Length; i++)
        {
            if (m_BundlePackageCourse.ContainsKey(iPackageAy[i]))
            {
                if (!m_BundlePackageCourse[iPackageAy[i]])
                    return false;
            }
            else
            { 
                // Dictionary不包含此package， 該package無對應之bundle
                // 視為該Package無關閉任何角色
                // 代表該EBundlePackage並未出現在FTP的檔案之中,所以Dictionary不存在此檔
                // 加上此判斷是為了避免將導致角色只能選到每個Package所對應的最小角色數. 剛好在PackageEnum中+1的情況
            }
        }
        return true;
    }
	public static void ResetRMS()
	{
		RMS.VersionState = EVersionState.Normal;
		RMS.DataVersion = string.Empty;
		RESOURCES_VERSION_PATH = string.Empty;
		RESOURCES_VERSION = string.Empty;
	}
	
	
	/// <summary>
	/// Coroutine that sets RMS.VersionState and RESOURCES_VERSION_PATH. The state starts as
	/// FTPCheckError, so it stays an error unless AssayVersionState or the error branch below
	/// replaces it.
	/// </summary>
	public static IEnumerator LoadResourcePath()
	{
		RMS.VersionState = EVersionState.FTPCheckError;
		// Cleared before the request because AssayVersionState appends to this path with += rather
		// than assigning it.
		RESOURCES_VERSION_PATH = string.Empty;
		RESOURCES_VERSION = string.Empty;

		string _URL = string.Format("{0}{1}?{2}", HTTP_PATH, VERSIONDATA, DateTime.Now.ToOADate().ToString());
		WWW _WWW = new WWW(_URL);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{
			VersionData[] tDataAy = JsonConvert.DeserializeObject<VersionData[]>(_WWW.text);
			AssayVersionState(tDataAy);
			
		}
		else
		{
			// A request error containing "ConnectFailure" counts as a network error; any other
			// request error counts as a load error.
			if(_WWW.error.IndexOf("ConnectFailure") >= 0)
			{
				RMS.VersionState = EVersionState.NetworkError;
			}
			else
			{
				RMS.VersionState = EVersionState.LoadCheckError;
			}
		}
		_WWW.Dispose();
		_WWW = null;
	}

	/// <summary>
	/// Chooses which platform entry of the version file applies and records the outcome in
	/// RESOURCES_VERSION_PATH, RMS.DataVersion and RMS.VersionState.
	/// </summary>
	private static void AssayVersionState(VersionData[] iDataAy)
	{
		Dictionary<string, VersionData> tDataDic = new Dictionary<string, VersionData>();
		for(int i = 0; i < iDataAy.Length; i++)
		{
			// Keys by platform name; two entries with the same Platform make Dictionary.Add throw
			// ArgumentException.
			tDataDic.Add(iDataAy[i].Platform, iDataAy[i]);
		}

		string tFormat = "/{0}/";
		EPlatformType tPlatformType = EPlatformType.Max;
		VersionData tVersionData;
		bool tIsAdd = false;
		// The Android_Submittal entry wins only when its version equals the hard-coded string
		// compared here. Otherwise the plain Android entry is used.
		if(tDataDic.TryGetValue(EPlatformType.Android_Submittal.ToString(), out tVersionData))
		{
			if(string.Compare(tVersionData.Version, "1.0.7") == 0)
			{
				tPlatformType = EPlatformType.Android_Submittal;
				tIsAdd = true;
			}
		}

		if(tIsAdd == false && tDataDic.TryGetValue(EPlatformType.Android.ToString(), out tVersionData))
		{
			tPlatformType = EPlatformType.Android;
		}

		// The path is appended even when no entry matched, in which case it gets the Max platform
		// name.
		RESOURCES_VERSION_PATH += string.Format(tFormat, tPlatformType.ToString());
		
		// No usable entry: the method logs and returns without changing VersionState, which
		// LoadResourcePath left at FTPCheckError.
		if( tPlatformType == EPlatformType.Max )
		{
			D.Log(string.Format("[ERROR]Please Check {0}", VERSIONDATA));
			return;
		}
		
		// A plain Android entry whose version differs from the hard-coded string is rejected as a
		// game version error.
		if(tIsAdd == false && string.Compare(tVersionData.Version, "1.0.7") != 0)
		{
			RMS.VersionState = EVersionState.GameVersionError;
			return;
		}
		
		// DataVersion is only set when empty, so a value from an earlier check remains until
		// ResetRMS clears it.
		if(string.IsNullOrEmpty(RMS.DataVersion))
		{
			RMS.DataVersion = tVersionData.Version;
		}

		RMS.VersionState = EVersionState.Normal;
	}

	/// <summary>
	/// Coroutine that loads the server and local package lists, both as JSON AssetInfoList, and
	/// then rebuilds the download table. A failed request leaves that list's earlier value in
	/// place.
	/// </summary>
	public static IEnumerator F12_InitPAInfoList()
	{
		string _URL = GetServerListUrl(BASEPACKAGE_LIST_FILENAME + TXT_FORMAT);
		WWW _WWW = new WWW(_URL);
		
		_WWW = new WWW(_URL);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{
			m_PAInfoList_FTP = JsonConvert.DeserializeObject<AssetInfoList>(_WWW.text);
		}
		_WWW.Dispose();
		_WWW = null;


		// The local list is read from persistent data through a file URL, so the same WWW path
		// handles both sources.
		_URL = GetSaveDataUrl("BasePackageList.txt");
		_WWW = new WWW(_URL);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{
			m_PAInfoList_Local = JsonConvert.DeserializeObject<AssetInfoList>(_WWW.text);
		}
		_WWW.Dispose();
		_WWW = null;
		
		// Guarded because LoadBundlePackageCourse walks the server list without a null check.
		if(m_PAInfoList_FTP != null)
			LoadBundlePackageCourse();
	}
	
	/// <summary>
	/// Opens a confirmation box whose parameter is iDLAy and keeps the callback and link type in
	/// static fields, which Callback_Package reads when the box answers.
	/// </summary>
	public static void DLPackage(UIDLAssetsBundle.Callback iCallBack, EUILink iType, EBundlePackage[] iDLAy)
	{
        UIs.OpenUI<UICheckBox>(Text.Get(546u), Text.Get(547u), Text.Get(560u), Text.Get(559u), string.Empty, new UICheckBox.CheckCallback(Callback_Package), iDLAy);
		m_DLCallBack = iCallBack;
		m_LinkType = iType;
	}
	private static UIDLAssetsBundle.Callback m_DLCallBack;
	private static EUILink m_LinkType;
    /// <summary>
    /// True downloads the packages passed to DLPackage; False downloads NormalPackage with
    /// different text IDs; any other result only closes the box.
    /// </summary>
    public static void Callback_Package(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck)
    {
		UIs.CloseUI<UICheckBox>();
		switch (iResult)
		{
        case UICheckBox.ECheckResult.True:
					UIs.OpenUI<UIDLAssetsBundle>((EBundlePackage[])iParam, m_DLCallBack, 544u, 545u);
                break;
            case UICheckBox.ECheckResult.False:
                    UIs.OpenUI<UIDLAssetsBundle>(NormalPackage, new UIDLAssetsBundle.Callback(m_DLCallBack.Invoke), 559u, 545u);
                break;
		
		}
	}

	/// <summary>
	/// Only a True answer is passed on to Main.DisconnectCheckCallback; the box is closed in every
	/// case.
	/// </summary>
	public static void Callback_Package_Disconect(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck)
	{
		UIs.CloseUI<UICheckBox>();
		switch (iResult)
		{
			case UICheckBox.ECheckResult.True:
				Main.DisconnectCheckCallback(UICheckBox.ECheckResult.True, null, false);
				break;
		}
	}
	/// <summary>
	/// Lists the packages not yet fully downloaded that the child role's progress already reaches.
	/// </summary>
	public static EBundlePackage[] GetDLPackage()
	{
        List<EBundlePackage> tNotDLPackageAy = new List<EBundlePackage>();
        ushort tStageID = Singleton<Role>.Inst.m_HighestStageID[(byte)ERoleType.Child];
        foreach( EBundlePackage tPackage in m_BundlePackageCourse.Keys as ICollection<EBundlePackage> )
        {
            // Compares the package's underlying enum value with the highest stage ID; with stage
            // ID 3, any package whose value is 3 or less and whose entry is false is returned.
            if (((ushort)tPackage) <= tStageID)
            { 
                if (!m_BundlePackageCourse[tPackage])
                    tNotDLPackageAy.Add(tPackage);
            }
        }
        return tNotDLPackageAy.ToArray();
	}

	/// <summary>
	/// Application.absoluteURL is non-empty in a web player and empty otherwise, when HTTP_PATH is
	/// used instead.
	/// </summary>
	public static string GetRMSPath()
	{
		string tPath = Application.absoluteURL;		
        if (tPath != string.Empty)  // 在Web player時，強制使用tPath當RMSPath
        {
            // Keeps everything up to and including the last slash, so ".../game/index.html"
            // becomes ".../game/"; with no slash, LastIndexOf gives -1 and the result is empty.
            int iPos = tPath.LastIndexOf("/");
            tPath = tPath.Substring(0, iPos + 1);
        }
        else
        {
			tPath = HTTP_PATH;
        }

		return tPath;
	}

	//When assetbundle exist in savedata.
	public static bool ChkSaveDataHaveAB(string name)
	{
		return File.Exists(GetSaveDataPath(name));
	}

	//When assetbundle exist in streamingassets.
	public static bool ChkStreamingAssetsHaveAB(string name)
	{
		switch(Application.platform)
		{
		case RuntimePlatform.Android :
			return File.Exists(Application.streamingAssetsPath + "/Bundle/" + name);
		case RuntimePlatform.IPhonePlayer :
			return File.Exists(Application.dataPath + "/Raw/Bundle/" + name);
		default :
			return File.Exists(Application.streamingAssetsPath + "/Bundle/" + name);
		}
	}

    //When assetbundle not found,will use URL of server.
	/// <summary>
	/// Gets the URL path.
	/// </summary>
	/// <returns>伺服器 存取 路徑</returns>
	/// <param name="name">檔名.</param>
	public static string GetUrlPath(string name)
	{
		// Appends ".unity3d" first, so "hero" is looked up as "hero.unity3d" in persistent data,
		// then streaming assets, then on the server.
		name = name + RESOURCES_EXTENSION; // (.unity3d)
		if ( ChkSaveDataHaveAB(name) ){
			return GetSaveDataUrl(name);
		}
		
		if ( ChkStreamingAssetsHaveAB(name) ){
			return GetStreamingAssetsUrl(name);
		}
		
		return GetServerUrl(name);
	}

	//When Localization get asset url address.
	/// <summary>
	/// Gets the server URL.
	/// </summary>
	/// <returns>檔案 網址.</returns>
	/// <param name="iName">檔名.</param>
	public static string GetServerUrl(string iName)
	{
		// Bundles on the server sit under the platform folder from RESOURCES_VERSION_PATH, then
		// "Bundle/".
		string tPath = GetRMSPath() + RESOURCES_VERSION_PATH + "Bundle/" + iName + "?" + DateTime.Now.ToOADate().ToString();
		return tPath;
	}

	/// <summary>
	/// Gets the select version server URL.
	/// </summary>
	/// <returns>The select version server URL.</returns>
	/// <param name="name">Name.</param>
	/// <param name="Version">Version.</param>
	public static string GetSelectVersionServerUrl(string name, string Version)
	{
		string _OS_Path = RESOURCES_PATH;
		// Version is placed into the format string itself, and _OS_Path is set to the Android
		// folder, so the result is root + Version + "/ResourcesAndroid/" + name + "?" + time.
		string _Path = "{0}" + Version + "/{1}{2}?{3}";
		_OS_Path = RESOURCES_PATH_ANDROID;
		return string.Format(_Path, GetRMSPath(), _OS_Path, name, DateTime.Now.ToOADate().ToString());
	}

	/// <summary>
	/// GFImage 要改變檔案清單的網址位置時使用
	/// </summary>
	/// <returns>The patch data list URL.</returns>
	/// <param name="name">Name.</param>
	public static string GetPatchDataListUrl(string name)
	{
		string tFileType = "{0}/{1}{2}?{3}";
		return string.Format(tFileType, GetRMSPath(), PATCHDATA_LIST_PATH, name, DateTime.Now.ToOADate().ToString ());
	}

	/// <summary>
	/// GFImage 要改變檔案的網址位置時使用
	/// </summary>
	/// <returns>The patch data URL.</returns>
	/// <param name="name">Name.</param>
	public static string GetPatchDataUrl(string name)
	{
		return GetRMSPath() + PATCHDATA_PATH + name + "?" + DateTime.Now.ToOADate().ToString();
	}

	/// <summary>
	/// Gets the base package URL.
	/// </summary>
	/// <returns>The base package URL.</returns>
	/// <param name="name">Name.</param>
	public static string GetBasePackageUrl(string name)
	{
		return GetRMSPath() + RESOURCES_VERSION_PATH + "Package/" + name + "?" + DateTime.Now.ToOADate().ToString();
	}

	/// <summary>
	/// Gets the base server URL.
	/// </summary>
	/// <returns>The base server URL.</returns>
	/// <param name="name">Name.</param>
	public static string GetBaseServerUrl(string name)
	{
		return GetRMSPath() + name + "?" + DateTime.Now.ToOADate().ToString();
	}

	//When Localization Reset Assets Files. ( Use : Debug )
	/// <summary>
	/// Gets the streaming assets URL.
	/// </summary>
	/// <returns>Unity安裝後本機路徑 (Android or IOS).</returns>
	/// <param name="name">Name.</param>
	public static string GetStreamingAssetsUrl(string name)
	{
		switch(Application.platform)
		{
		case RuntimePlatform.Android :
			return Application.streamingAssetsPath + "/Bundle/" + name;
		case RuntimePlatform.IPhonePlayer :
			return "file://" + Application.dataPath + "/Raw/Bundle/" + name;
		default :			
			return "file://" + Application.streamingAssetsPath + "/Bundle/" + name;
		}
	}

	//When Localization get asset save data path. ( New or Update Company File )
	/// <summary>
	/// Gets the save data path.
	/// </summary>
	/// <returns>從Unity Build 出安裝程式後, 第一次啟動遊戲時在手機本機建立的下載路徑</returns>
	/// <param name="name">Name.</param>
	public static string GetSaveDataPath(string name)
	{
		return Application.persistentDataPath + "/" + name;
	}
	
	/// <summary>
	/// Returns a file URL for WWW, whereas GetSaveDataPath returns a plain path for System.IO.
	/// </summary>
	public static string GetSaveDataUrl(string name)
	{
		string _Path = string.Empty;

		switch(Application.platform)
		{
		case RuntimePlatform.Android :
			_Path = "file://" + Application.persistentDataPath + "/" + name;
            break;
		case RuntimePlatform.IPhonePlayer :
			_Path = "file://" + Application.persistentDataPath + "/" + name;
            break;
		default:			
			_Path = Application.persistentDataPath + "/" + name;
            Uri _Uri = new Uri(_Path);
            _Path = _Uri.AbsoluteUri;
            break;
		}
        
		return _Path;
	}

	/// <summary>
	/// Saves the file.
	/// </summary>
	/// <returns><c>true</c>, if file was saved, <c>false</c> otherwise.</returns>
	/// <param name="data">Data.</param>
	/// <param name="name">檔名.</param>
	/// <param name="deCompress">解壓縮.</param>
	/// <param name="enCrypt">加密.</param>
	public static bool SaveFile(byte[] data, string name, bool deCompress = true, bool enCrypt = false)
	{
		try
		{
			string _Path = GetSaveDataPath(name);

			// Decompress without encryption streams straight to disk through zlibUtils and returns
			// its result. Decompress with encryption inflates in memory, then encrypts and writes
			// below.
			if(deCompress)
			{
				if(enCrypt)
				{ 
					data = zlibUtils.DeCompress(data, 0, data.Length);
				}
				else
				{
					if( zlibUtils.DecompressThenSave(_Path, data, 0, data.Length) )
						return true;
					else
						return false;
				}
			}

			// If EnCrypt fails it returns null, Write then throws, and the catch makes the method
			// return false.
			if (enCrypt)
				data = EnCrypt (data);
			
			// FileMode.Create replaces any existing file with the same name.
			using (BinaryWriter _BinaryWriter = new BinaryWriter(new FileStream(_Path, FileMode.Create)))
			{
				_BinaryWriter.Write(data);
			}
			data = null;
		}
		catch(Exception e)
		{
            Debug.LogError("Save " + name + " failed. " + e.Message); 
            return false;
		}
		return true;
	}

	/// <summary>
	/// Loads the file.
	/// </summary>
	/// <returns>The file.</returns>
	/// <param name="name">Name.</param>
	public static byte[] LoadFile(string name) 
	{
		try
		{
			string _Path = GetSaveDataPath(name);
			using (FileStream fs = new FileStream(_Path, FileMode.Open))
			{
				using (BinaryReader br = new BinaryReader(fs))
				{
					// Reads the whole file at once; a missing or unreadable file is logged and
					// null is returned.
					return br.ReadBytes((int)fs.Length);
				}            
			}
		}
		catch(Exception e)
        {
             D.Log(string.Format("Load {0} No Found! {1}", name, e.Message));
        }
        return null;
    }

	public static string GetFileMD5(string filePath)
	{
		FileStream _FileStream = new FileStream(filePath, FileMode.Open);
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] retVal = md5.ComputeHash(_FileStream);
		_FileStream.Close();

		string retString = string.Empty;
		for (int i = 0; i < retVal.Length; i++)
		{
			// Each byte is written as hex without zero padding, so the string can be 16 to 32
			// characters long and only matches strings built by this method.
			retString += retVal[i].ToString("X");
		}
		return retString;
	}

	public static string PadLeftZero(int num,byte totalwidth)
	{
		// For example, PadLeftZero(7, 3) gives "007"; a number already as long as totalwidth is
		// returned as is.
		return num.ToString().PadLeft(totalwidth, '0');
	}

	public static void FileExtensionReName(string rawPath, string rawExtension, string renameExtension)
	{
		// rawExtension is a search pattern such as ALL_UNITY_FILE; only the top directory of
		// rawPath is searched.
		string[] files = Directory.GetFiles(rawPath, rawExtension);

		if(files.Length == 0)
		{
			return;
		}

		string fileName = string.Empty;

		for(int i = 0; i < files.Length; ++i)
		{
			fileName = files [i];
			fileName = fileName.Replace("\\", "/");
			// For example, "a.u3d" becomes "a.unity3d"; File.Move throws if the target name
			// already exists.
			File.Move(fileName, Path.ChangeExtension(fileName, renameExtension));
		}
	}

	//加密
	public static byte[] EnCrypt(byte[] data)
	{
		try 
		{
			MemoryStream ms = new MemoryStream();
			// The default DES provider uses CBC mode with PKCS7 padding, so the output is rounded
			// up to a multiple of 8 bytes: 10 input bytes give 16.
			CryptoStream encStream = new CryptoStream(ms, new DESCryptoServiceProvider().CreateEncryptor(ENCRYPT_KEY, ENCRYPT_IV), CryptoStreamMode.Write);
			encStream.Write(data, 0, data.Length);
			// FlushFinalBlock writes the padded last block, so it must come before ms.ToArray().
			encStream.FlushFinalBlock();
			byte[] _Bytes = ms.ToArray();
			encStream.Close();
			ms.Close ();
			return _Bytes;
		}
		catch(CryptographicException e)
		{
			Debug.LogError("A Cryptographic error occurred: {0}" + e.Message);
		}
		return null;
	}

	//解密
	public static byte[] DeCrypt(byte[] data)
	{
		try
		{
			MemoryStream ms = new MemoryStream(data);
			CryptoStream decStream = new CryptoStream(ms, new DESCryptoServiceProvider().CreateDecryptor(ENCRYPT_KEY, ENCRYPT_IV), CryptoStreamMode.Read);
			MemoryStream outMs = new MemoryStream();
			CopyStream(decStream, outMs);
			byte[] _Bytes = outMs.ToArray();
			outMs.Close();
			decStream.Close();
			ms.Close();
			return _Bytes;
		}
		catch(CryptographicException e)
		{
            Debug.LogError("A Cryptographic error occurred: {0}" + e.Message);
		}
		return null;
	}

	static void CopyStream(Stream input, Stream output)
	{
		byte[] _Data = new byte[2048];
		int _Size = 0;
		// Copies in 2048-byte chunks until Read returns 0 and flushes output without closing
		// either stream.
		while ((_Size = input.Read(_Data, 0, 2048)) > 0)
		{
			output.Write(_Data, 0, _Size);
		}
		output.Flush();
	}

    public static void CompressFile(string inFile, string outFile)
    {
        // The ZOutputStream constructor that takes a level deflates what is written. Leaving the
        // using blocks finishes the zlib stream before the output file closes. A failed copy is
        // only logged and leaves a partial file.
        using (FileStream fs1 = new FileStream( outFile, FileMode.Create ))
        using (var sourceStream = new ZOutputStream(fs1, zlibConst.Z_BEST_COMPRESSION))
        using (FileStream fs2 = new FileStream( inFile, FileMode.Open ))
        {
            try
            {
                CopyStream(fs2, sourceStream);            
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public static void DecompressFile(string inFile, string outFile)
    {
        // A ZOutputStream built without a level inflates the zlib data written to it, so copying
        // the compressed file through it writes the plain bytes to outFile.
        using (FileStream fs1 = new FileStream( outFile, FileMode.Create ))
        using (ZOutputStream outZStream = new ZOutputStream(fs1))
        using (FileStream fs2 = new FileStream( inFile, FileMode.Open ))
        {
            try
            {
                CopyStream(fs2, outZStream);                            
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
