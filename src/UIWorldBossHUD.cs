/*
 * Shows the world boss on the world map by picking its data from the server date, loading its
 * model, filling a floating HUD, tinting the event button and moving the camera. Opening is routed
 * through WorldMapMgr, and OpenUI stores display settings and starts DisplayWorldBossEvent. That
 * coroutine runs Init once, then the model, HUD, UI and camera steps in that order, and reports
 * DoneDisplayUI. It uses the scene root and camera target from UIWorldMap, so that UI must already
 * be initialized.
 */
using System.Collections;

using UnityEngine;


/// <summary>
/// 世界地圖 - 世界王 - HUD
/// </summary>
public class UIWorldBossHUD : UIController, IWorldMapUI
{
    public UIButton m_BtnBossEvent;
    public UILabel m_LabeBossEvent;
    public GameObject m_SceneUIRoot;
    public GameObject m_HUD_StoreParent;
    /// <summary>
    /// Reset in OnLoadComplete and set only when Init finishes, so the first display after loading
    /// builds the HUD and container.
    /// </summary>
    private bool m_IsInit; //初始化完成
    private MStageHUDComponent m_HUDComponent;
    /// <summary>
    /// Parent of the boss model; its children are destroyed on close, so each display loads a fresh
    /// model.
    /// </summary>
    private GameObject m_MapObjContainer;
    private MWorldMapObj m_WorldMapObj;
    /// <summary>
    /// Written by Set_DisplaySetting in OpenUI; UpdateCamera reads its CameraTargetType.
    /// </summary>
    private WorldStageData m_DisplaySettingData = new WorldStageData();


    #region - Implement Event Callbacks -

    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();

        m_IsInit = false;
    }

    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);

        // The open request goes to WorldMapMgr with this type and the parameters; the display work
        // itself happens in OpenUI.
        Singleton<WorldMapMgr>.Inst.SendMessage(EWorldMapMgrMsgType.RequestOpenUI, GetType(), paramList);
    }

    protected override bool OnCloseUI(object[] paramList)
    {
        CloseUIGC();

        return base.OnCloseUI(paramList);
    }

    private void CloseUIGC()
    {
        if (m_MapObjContainer == null)
            return;

        Transform _tf = m_MapObjContainer.transform;
        // Object.Destroy is deferred to the end of the frame, so childCount stays constant during
        // this loop and indexing each child stays valid.
        for (int i = 0; i < _tf.childCount; ++i)
        {
            Object.Destroy(_tf.GetChild(i).gameObject);
        }
    }

    #endregion - Event Callbacks -


    #region - Interface Method -

    public void OpenUI(object[] iParamList)
    {
        // Must run before the coroutine starts, because UpdateCamera reads the settings written
        // here.
        Singleton<WorldMapFunction>.Inst.Set_DisplaySetting(ref iParamList, out m_DisplaySettingData);

        CoroutineMgr.StartCoroutineEx(DisplayWorldBossEvent());
    }

    public void DoneDisplayUI()
    {
        Singleton<WorldMapMgr>.Inst.SendMessage(EWorldMapMgrMsgType.DoneDisplayUI, GetType());
    }

    #endregion - Interface Method -


    #region - Display World Boss Event -

    private IEnumerator Init()
    {
        Singleton<WorldMapFunction>.Inst.Set_HUDRootTrans(m_SceneUIRoot);
        InitHUDObj();
        InitModelContainer();
        // m_IsInit is set only after this one-frame wait.
        yield return null;

        m_IsInit = true;
    }

    private void InitHUDObj()
    {
        // - 實體化 HUD Obj
        GameObject _HUDObj = Singleton<WorldMapFunction>.Inst.Get_HUDSampleObj();
        _HUDObj.transform.parent = m_HUD_StoreParent.transform;
        m_HUDComponent = _HUDObj.GetComponent<MStageHUDComponent>();
    }

    private void InitModelContainer()
    {
        // - Model Container
        GameObject _Scene = UIs.GetUI<UIWorldMap>().m_WorldMapSceneObj;
        // Needs UIWorldMap to have found its scene root already; the container is created once per
        // init, under that root.
        m_MapObjContainer = new GameObject();
        m_MapObjContainer.GiveNewParent(_Scene, "BossEventContainer");
    }

    private IEnumerator DisplayWorldBossEvent()
    {
        if (!m_IsInit)
        {
            // Waits for the one-time setup so the HUD component and model container exist before
            // the steps below use them.
            yield return CoroutineMgr.StartCoroutineEx(Init()).coroutine;
        }

        // - Query Stage Data By Start Chapter
        WorldData _BossData = Query_UsedWorldData();
        D.LogWarning("_BossData.ID : " + _BossData.ID);


        // - Update Model
        yield return CoroutineMgr.StartCoroutineEx(UpdateModel(_BossData)).coroutine;


        // - Update Stage HUD
        UpdateBossHUD(_BossData);


        // - Update UI
        UpdateUI();


        // - Update Camera
        UpdateCamera();


        // Signals WorldMapMgr only after the camera move has been started.
        DoneDisplayUI();
    }

    private IEnumerator UpdateModel(WorldData iBossStageData)
    {
        // - Load Pre-defined Stage Model
        string _ModelName = iBossStageData.ModelName;
        D.LogWarning("BossStage Model Name : " + _ModelName);

        // Waits for the load to finish before Query_Resource fetches the model by the same name.
        yield return CoroutineMgr.StartCoroutineEx(Singleton<WorldMapFunction>.Inst.Get_WorldMapModel(_ModelName)).coroutine;
        GameObject _ModelObj = Singleton<WorldMapFunction>.Inst.Query_Resource(_ModelName);
        _ModelObj.transform.parent = m_MapObjContainer.transform;
        _ModelObj.layer = Consts.Unity_Layer_PlantObject;
        m_WorldMapObj = _ModelObj.AddComponent<MWorldMapObj>() as MWorldMapObj;
        // The WorldBoss type makes UIWorldMap.Receive_RayCast route hits on this object back to
        // this HUD.
        m_WorldMapObj.Init(iBossStageData.ID, EWorldMapObjType.WorldBoss);
    }

    private void UpdateBossHUD(WorldData iBossStageData)
    {
        // Needs m_WorldMapObj from UpdateModel, so the model must be loaded before the HUD is
        // placed.
        Singleton<WorldMapFunction>.Inst.Set_HUDTrans(m_HUDComponent, m_WorldMapObj);
        m_HUDComponent.SetActive(true);

        #region - UI HUD Display Data -
        m_HUDComponent.SetWorldBossHUD();
        m_HUDComponent.m_LabelChapters.text = Text.Get(iBossStageData.ChaptersStr);
        m_HUDComponent.m_LabelChapterName.text = Text.Get(iBossStageData.AreaName);
        m_HUDComponent.m_LabelStageRecommendLevel.text = "暫代等級";
        #endregion - UI HUD Display Data -
    }

    private void UpdateUI()
    {
        m_BtnBossEvent.SetButtonAllColor(Singleton<WorldMap>.Inst.EventButtonColor_Open);
    }

    private void UpdateCamera()
    {
        GameObject _CameraTarget = UIs.GetUI<UIWorldMap>().m_CameraTargetObj;
        // Only a WorldBoss target moves the camera target onto the boss plus the map's center
        // offset. Any other type leaves the target where it was.
        if (m_DisplaySettingData.CameraTargetType == EWorldMapObjType.WorldBoss)
        {
            _CameraTarget.transform.position = m_WorldMapObj.transform.position + Singleton<WorldMap>.Inst.StageCanera_CenterPosAdjust;
        }
        CameraController.Inst.CameraWanPath(ECameraStatus.WordMap, _CameraTarget.transform, 0f, 30f, 50f, 35f, false, 1.0f);
    }
    #endregion - Display World Boss Event -

    #region * Misc Method *
    /// <summary>
    /// 取出使用中的StageWorldData
    /// </summary>
    private WorldData Query_UsedWorldData()
    {
        EWorldBossOccurrenceType _Type = Query_BossOccurrenceType();
        switch (_Type)
        {
            // Example: a Wednesday server date gives BossInWeekday and the weekday boss data. Any
            // other value falls to the weekend data.
            case EWorldBossOccurrenceType.BossInWeekday:
                return Singleton<WorldMap>.Inst.WorldBossWeekdayData;

            case EWorldBossOccurrenceType.BossInWeekend:
            default:
                return Singleton<WorldMap>.Inst.WorldBossWeekendData;
        }
    }

    private EWorldBossOccurrenceType Query_BossOccurrenceType()
    {
        // Uses the server date rather than the device clock; Saturday and Sunday count as weekend
        // and every other day as weekday.
        if (Singleton<Role>.Inst.serverDateTime.DayOfWeek.In(System.DayOfWeek.Saturday, System.DayOfWeek.Sunday))
        {
            return EWorldBossOccurrenceType.BossInWeekend;
        }
        return EWorldBossOccurrenceType.BossInWeekday;
    }

    public void OnClick_WorldBossButton()
    {
        D.LogWarning("OnClick_WorldBossButton.");
        Vector3 targerv3 = m_WorldMapObj.transform.localPosition;
        CoroutineMgr.StartCoroutineEx(Singleton<WorldMap>.Inst.TestTweenCam(targerv3));
    }

    public void OnClick_WorldBossStage()
    {
        UIs.OpenUI<UIBloody_Octagon>();
    }
    #endregion
    #region * Interface *

    public void Receive_RayCast(RaycastHit iHitInfo, MWorldMapObj iMapObj)
    {
        D.LogWarning("UI WorldBoss HUD - Target : " + iHitInfo.collider.name);

        #region - Load Event Scene Scenario Repertory -
        // Any raycast hit routed here opens UIBloody_Octagon, whatever collider was hit.
        OnClick_WorldBossStage();
        #endregion - Load Event Scene Scenario Repertory -
    }

    #endregion

}
