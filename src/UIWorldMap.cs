/*
 * Runs entry to the world map by recording the scene to return to, hiding the main UI, switching
 * scenes if needed, initializing once, closing in-game UIs, setting world map rendering and
 * reporting to WorldMapMgr. Initialization finds the scene root, creates a camera target and loads
 * every stage model asynchronously. It waits until all load callbacks have run, then binds each
 * instance to its WorldData ID. UIWorldBossHUD reads m_WorldMapSceneObj and m_CameraTargetObj, and
 * raycast hits are routed to the stage, random event or boss HUD by object type.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class UIWorldMap : UIController, IWorldMapUI
{
    public GameObject m_BackgroundObj;
    public BoxCollider m_InputBlocker;
    public UIButton m_HUDSwitcher;
    /// <summary>
    /// Cleared in OnLoadComplete and set at the end of Init, so scene setup runs on the first entry
    /// after loading.
    /// </summary>
    private bool m_IsInit;
    [HideInInspector]
    public List<MWorldMapObj> m_WorldMapObjList;
    /// <summary>
    /// Counts finished asynchronous loads; LoadMapObjFinish increments it and InitLoadWorldObj
    /// polls it.
    /// </summary>
    private int m_LoadedMapObjNum;
    [HideInInspector]
    public GameObject m_WorldMapSceneObj;
    [HideInInspector]
    public GameObject m_CameraTargetObj;

    /// <summary>
    /// Every loaded stage model gets a box collider with this center and size so that map raycasts
    /// can hit it.
    /// </summary>
    public readonly Vector3 MapObj_Collider_CenterPos = new Vector3(0f, 0f, 5f);
    public readonly Vector3 MapObj_Collider_Size = new Vector3(12f, 12f, 12f);

    #region - Implement Event Callbacks -

    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();

        m_IsInit = false;
    }

    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);
        // Entry goes through WorldMapMgr; OpenUI then starts EnterWorldMap.
        Singleton<WorldMapMgr>.Inst.SendMessage(EWorldMapMgrMsgType.RequestOpenUI, GetType(), paramList);
    }
    #endregion - Event Callbacks -


    #region - Interface Method -

    public void OpenUI(object[] iParamList)
    {
        CoroutineMgr.StartCoroutineEx(EnterWorldMap(iParamList));
    }

    public void DoneDisplayUI()
    {
        Singleton<WorldMapMgr>.Inst.SendMessage(EWorldMapMgrMsgType.DoneDisplayUI, GetType());
    }
    #endregion - Interface Method -

    #region - Enter World Map -
    private IEnumerator Init()
    {
        InitData();
        InitUI();
        // Loading must finish first, because InitWorldObj finds the instances by name under the
        // scene root.
        yield return CoroutineMgr.StartCoroutineEx(InitLoadWorldObj()).coroutine;
        yield return CoroutineMgr.StartCoroutineEx(InitWorldObj()).coroutine;
        m_IsInit = true;
    }

    private void InitData()
    {
        D.LogWarning("InitData.");
    }

    private void InitUI()
    {
        m_BackgroundObj.SetActive(false);
        m_InputBlocker.enabled = false;
        D.LogWarning("InitUI.");
    }

    private IEnumerator InitLoadWorldObj()
    {
        // - 取得目標場景根物件
        string _SceneName = string.Format("SCENE_0" + EStaticScene.World.ToString());
        // The name becomes SCENE_0World, since string.Format without placeholders returns its
        // input, and it is searched for under Stage's ChangeSceneObj.
        Transform _SceneTrans = Singleton<Stage>.Inst.ChangeSceneObj.transform.Find(_SceneName);
        m_WorldMapSceneObj = _SceneTrans != null ? _SceneTrans.gameObject : null;
        if (m_WorldMapSceneObj == null)
        {
            D.LogError("※ Get World Map Scene Obj Error : " + _SceneName);
            // Stops before the camera target is created or any model is loaded.
            yield break;
        }

        // - 攝影機目標物件
        m_CameraTargetObj = new GameObject();
        m_CameraTargetObj.name = "CameraTargetObj";
        m_CameraTargetObj.GiveNewParent(m_WorldMapSceneObj);

        // - 讀取與實體化關卡物件
        m_LoadedMapObjNum = 0;
        List<WorldData> _StageList = Singleton<WorldMap>.Inst.StageList;
        for (int i = 0; i < _StageList.Count; i++)
        {
            // Each load finishes through LoadMapObjFinish, which increments m_LoadedMapObjNum.
            RMS.LoadEx<GameObject>(_StageList[i].ModelName, LoadMapObjFinish);
        }

        bool _LoadingFinish = false;
        while (!_LoadingFinish)
        {
            // Example: with three stages the loop exits once three callbacks have run, checking
            // every 0.2 seconds. An empty list exits on the first pass.
            if (m_LoadedMapObjNum >= _StageList.Count)
            {
                _LoadingFinish = true;
            }
            else
            {
                yield return new WaitForSeconds(0.2f);
            }
        }
    }

    // - 模型載入完成後實體化物件
    private void LoadMapObjFinish(UnityEngine.Object iObj)
    {
        GameObject _Obj;
        _Obj = (GameObject)Instantiate(iObj);
        _Obj.GiveNewParent(m_WorldMapSceneObj);
        // Stripping the suffix lets InitWorldObj find the instance by its plain ModelName.
        _Obj.name = _Obj.name.Replace("(Clone)", string.Empty);  // 移除(Clone)碼
        // The collider sits on the same object that later gets MWorldMapObj, so Receive_RayCast
        // can read that component from the hit collider.
        BoxCollider _Collider = _Obj.AddComponent<BoxCollider>();
        _Collider.center = MapObj_Collider_CenterPos;
        _Collider.size = MapObj_Collider_Size;
        // Incremented last, so the polling loop ends only after every instance has its collider.
        m_LoadedMapObjNum++;
    }
    private IEnumerator InitWorldObj()
    {
        m_WorldMapObjList = new List<MWorldMapObj>();
        List<WorldData> _StageList = Singleton<WorldMap>.Inst.StageList;
        for (int i = 0; i < _StageList.Count; i++)
        {
            // - 取得物件
            string _MapObjName = _StageList[i].ModelName;
            Transform _MapObj = m_WorldMapSceneObj.transform.Find(_MapObjName);
            if (_MapObj == null)
            {
                D.LogError("※ Get World Map Scene Obj Error : " + _MapObjName);
                // Missing objects are logged and skipped, so m_WorldMapObjList can hold fewer
                // entries than StageList.
                continue;
            }

            // - 將物件與關卡DataID綁定，以便呼叫關卡相關資訊
            int _DicID = _StageList[i].ID;
            // IDs are looked up as ushort keys, and stages without WorldData are skipped too.
            if (!Singleton<Data>.Inst.WorldDataDic.ContainsKey((ushort)_DicID))
            {
                D.LogError("※ Init With WorldData ID Error : " + _DicID);
                continue;
            }

            MWorldMapObj _MapScript = _MapObj.AddComponent<MWorldMapObj>();
            // The Stage type routes raycast hits on these objects to UIWorldStageHUD.
            _MapScript.Init(_DicID, EWorldMapObjType.Stage);
            m_WorldMapObjList.Add(_MapScript);
        }
        yield return null;
    }

    private IEnumerator EnterWorldMap(object[] iParamList)
    {
        // - 記錄之前所在的據點場景
        if (Singleton<Stage>.Inst.m_IsTownSize != EStaticScene.World)
        {
            Singleton<WorldMap>.Inst.m_EnterFromScene = Singleton<Stage>.Inst.m_IsTownSize;
        }

        // - 隱藏Main Interface UI，但不關閉
        UIs.GetUI<UIMain>().HideScenes(false);

        // - 轉換場景至世界地圖
        if (Singleton<Stage>.Inst.m_IsTownSize != EStaticScene.World)
        {
            // The scene change keeps the current zone id.
            ushort _zone_id = Singleton<Stage>.Inst.zoneId;
            yield return CoroutineMgr.StartCoroutineEx(Singleton<Stage>.Inst.ChangeScene(EStaticScene.World, 0, _zone_id)).coroutine;
        }

        // - 初始化
        if (!m_IsInit)
        {
            // Runs after the scene change, because Init searches the world scene's root object.
            yield return CoroutineMgr.StartCoroutineEx(Init()).coroutine;
        }

        // - 關閉遊戲場景中的相關UI
        UIs.CloseUI<UIMain_interface>();
        UIs.CloseUI<UIChat>();
        RenderSettingsController.SetRender(ERenderKind.WorldMap, EQuality.None, eWeatherType.None);

        // - Send 2 World Map Mgr
        DoneDisplayUI();
    }

    public IEnumerator ExitWorldMap()
    {
        // Passed as the callback to ReturnToPreviousTown; WorldMapMgr does the closing.
        Singleton<WorldMapMgr>.Inst.CloseWorldMapUI();
        yield return null;
    }

    /// <summary> 唯一UI按鈕按下事件 - 循跡回到進入世界地圖前的狀態 </summary>
    public void OnClick_CloseWorldMap()
    {
        Singleton<WorldMap>.Inst.ReturnToPreviousTown(ExitWorldMap);
    }

    #endregion - Enter World Map -


    #region * Interface *
    public void Receive_RayCast(RaycastHit iHitInfo)
    {
        MWorldMapObj _MapObj = iHitInfo.collider.GetComponent<MWorldMapObj>();
        if (_MapObj == null)
        {
            D.LogWarning("Target Not WorldMapObj");
            return;
        }
        // Hits on objects without MWorldMapObj, and on Default-type objects, are ignored.
        switch (_MapObj.m_ObjType)
        {
            case EWorldMapObjType.Stage:
                UIs.GetUI<UIWorldStageHUD>().Receive_RayCast(iHitInfo, _MapObj);
                break;

            case EWorldMapObjType.RandomEvent:
                UIs.GetUI<UIWorldRandomEventHUD>().Receive_RayCast(iHitInfo, _MapObj);
                break;

            case EWorldMapObjType.WorldBoss:
                UIs.GetUI<UIWorldBossHUD>().Receive_RayCast(iHitInfo, _MapObj);
                break;

            case EWorldMapObjType.Default:
            default:
                return;
        }
    }
    #endregion
}
