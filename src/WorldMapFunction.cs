/*
 * Provides world map helpers: reading display settings from UI parameters, announcing a newly
 * opened random event, cloning HUD and arrow templates, and loading map models. Loading a model is
 * a handshake over m_ResourceStatDic. Get_WorldMapModel adds an entry under the resource name,
 * starts RMS.LoadEx, and polls every 0.2 seconds until the entry is marked ready. Query_Resource
 * then hands out the object and removes the entry, so the same name can be loaded again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 預期下一個會執行的行為
/// </summary>
public class WorldMapFunction : Singleton<WorldMapFunction>
{
    /// <summary>
    /// 模型資料 被儲存檢查資料
    /// </summary>
    public class WorldResourcePack
    {
        // 此筆資料是否已經準備好
        public bool IsModelReady;

        /// <summary>
        /// 存在 Load 下來的東西
        /// </summary>
        public GameObject LoadedObj;
    }

    /// <summary>
    /// 用來紀錄現有的 Assets
    /// </summary>
    private Dictionary<string, WorldResourcePack> m_ResourceStatDic;

    /// <summary>
    /// DisplaySetting
    /// </summary>
    public void Set_DisplaySetting(ref object[] iParamList, out WorldStageData iSetData)
    {
        // With no parameters the defaults are the Default target type and stage ID -1.
        if (iParamList.Length > 0)
        {
            iSetData = (WorldStageData) iParamList[0];
        }
        else
        {
            iSetData.CameraTargetType = EWorldMapObjType.Default;
            iSetData.TargetStageID = -1;
        }
    }

    #region 隨機事件
    /// <summary>
    /// 顯示最近的隨機訊息 【新事件開啟】
    /// </summary>
    public void Show_NewRandomEventMessage()
    {
        ushort _Result;
        bool _HasMessage = WorldMap.Inst.Query_HasUnshowedEvent(out _Result);

        // The ID is checked against the dictionary before indexing. The message is the area name
        // text followed by text 310501.
        if (_HasMessage && Singleton<Data>.Inst.WorldDataDic.ContainsKey(_Result))
        {
            WorldData _Data = Singleton<Data>.Inst.WorldDataDic[_Result];
            string _Message = string.Format("{0}{1}", Text.Get(_Data.AreaName), Text.Get(310501));

            // 隨機事件 文字閉關
            UIs.AddCenterMessage(_Message);
        }
    }
    #endregion

    #region HUD、箭頭
    /// <summary>
    /// 取得 HUD 範本資料
    /// </summary>
    public GameObject Get_HUDSampleObj()
    {
        if (UIs.GetUI<UIWorldStageHUD>().m_HUDSampleObj == null)
        {
            return null;
        }

        // Instantiate makes a copy of the stage HUD template, scaled to 0.017 × 2 = 0.034 on every
        // axis.
        GameObject _HUDSample = Object.Instantiate(UIs.GetUI<UIWorldStageHUD>().m_HUDSampleObj, Vector3.zero, Quaternion.identity) as GameObject;
        
        _HUDSample.transform.localPosition = Vector3.zero;
        _HUDSample.transform.localScale = Vector3.one * 0.017f * 2.0f;
        _HUDSample.name = "HUD";

        return _HUDSample;
    }

    /// <summary>
    /// 取得箭頭 HUD 範本資料
    /// </summary>
    public GameObject Get_ProgressArrorSampleObj()
    {
        if (UIs.GetUI<UIWorldStageHUD>().m_ProgressArrowSampleObj == null)
        {
            return null;
        }

        GameObject _Objs = Object.Instantiate(UIs.GetUI<UIWorldStageHUD>().m_ProgressArrowSampleObj, Vector3.zero, Quaternion.identity) as GameObject;

        _Objs.transform.localPosition = Vector3.zero;
        // The arrow gets the same 0.034 scale and is turned by HUD_ArrowRotateSetting, which is
        // 180° about Z.
        _Objs.transform.localRotation = Quaternion.Euler(WorldMap.Inst.HUD_ArrowRotateSetting);
        _Objs.transform.localScale = Vector3.one * 0.017f * 2.0f;
        _Objs.name = "Arrow";

        return _Objs;
    }
    #endregion

    #region Resources
    /// <summary>
    /// 取得已經存入的 Resource
    /// </summary>
    public GameObject Query_Resource(string iResourceName)
    {
        if (m_ResourceStatDic.ContainsKey(iResourceName) == false)
        {
            D.LogError("Resource Error.");
            return null;
        }

        GameObject _CurrentObj = m_ResourceStatDic[iResourceName].LoadedObj;

        // Removing the entry hands the object to the caller, so a second query for the same name
        // logs an error and returns null.
        this.m_ResourceStatDic.Remove(iResourceName);
        return _CurrentObj;
    }

    /// <summary>
    /// 取得世界地圖模型
    /// </summary>
    public IEnumerator Get_WorldMapModel(string iResourceName)
    {
        WorldResourcePack _Resource = new WorldResourcePack();
        _Resource.IsModelReady = false;
        _Resource.LoadedObj = null;

        if (this.m_ResourceStatDic == null)
        {
            this.m_ResourceStatDic = new Dictionary<string, WorldResourcePack>();
        }

        // Dictionary.Add throws if this name is still pending, so each name must be collected with
        // Query_Resource before it is loaded again.
        this.m_ResourceStatDic.Add(iResourceName, _Resource);
        RMS.LoadEx<GameObject>(iResourceName, _LoadedObj =>
        {
            if (_LoadedObj == null)
            {
                // A failed load makes the callback return early, so the pack is marked ready here;
                // the loop below then ends with LoadedObj still null.
                _Resource.IsModelReady = true;
            }
            Get_WorldMapModelCallback(_LoadedObj);
        });

        // If the callback runs before this point, the loop exits at once.
        bool _IsModelReady = this.m_ResourceStatDic[iResourceName].IsModelReady;
        while (_IsModelReady == false)
        {
            yield return new WaitForSeconds(0.2f);
            _IsModelReady = this.m_ResourceStatDic[iResourceName].IsModelReady;
        }
    }

    /// <summary>
    /// 取得世界地圖模型 Call Back
    /// </summary>
    private void Get_WorldMapModelCallback(Object iLoadedObj)
    {
        if (iLoadedObj == null)
        {
            D.LogError("Resources Error.");
            return;
        }

        GameObject _WorldMapObj = (GameObject)Object.Instantiate(iLoadedObj);

        _WorldMapObj.name = _WorldMapObj.name.Replace("(Clone)", string.Empty);

        BoxCollider _BoxCollider = _WorldMapObj.AddComponent<BoxCollider>();
        _BoxCollider.center = UIs.GetUI<UIWorldMap>().MapObj_Collider_CenterPos;
        _BoxCollider.size = UIs.GetUI<UIWorldMap>().MapObj_Collider_Size;

        // The entry is found by the instance name with "(Clone)" removed, so the asset's name must
        // equal the name passed to Get_WorldMapModel.
        this.m_ResourceStatDic[_WorldMapObj.name].LoadedObj = _WorldMapObj;
        this.m_ResourceStatDic[_WorldMapObj.name].IsModelReady = true;
    }

    /// <summary>
    /// 設定 HUD 座標
    /// </summary>
    /// <param name="iHUDObj">HUDComponet → iHUDObj</param>
    /// <param name="iMapObj">MapObj → iMapObj</param>
    public void Set_HUDTrans(MStageHUDComponent iHUDObj, MWorldMapObj iMapObj)
    {
        // Copies the bench object's world position but only its local rotation.
        iHUDObj.transform.position = iMapObj.m_HUDBenchObj.transform.position;
        iHUDObj.transform.localRotation = iMapObj.m_HUDBenchObj.transform.localRotation;
    }

    /// <summary>
    /// 設定 HUD 縮放與位置調整
    /// </summary>
    /// <param name="iRootObj"></param>
    public void Set_HUDRootTrans(GameObject iRootObj)
    {
        // 取得 UI 的縮放比例
        float _ZoomScale = 1.0f / UIRoot.list[0].transform.localScale.x;

        // 取得 UIRoot 縮放後的座標
        Vector3 _NewLocalPosition = GameObject.Find("UIRoot").gameObject.transform.localPosition;

        // 讓 HUD 保持一致大小的 Scale
        iRootObj.transform.localScale = Vector3.one * _ZoomScale;

        // 之前 UIAnchor Script Update()的調整
        iRootObj.transform.localPosition = -_NewLocalPosition * _ZoomScale;

        // The root is scaled by the inverse of the UIRoot scale and offset by the negated UIRoot
        // position times that factor. For example, a UIRoot scale of 0.0025 gives a factor of 400.
        D.LogWarning("InitHUD.");
    }
    #endregion
}
