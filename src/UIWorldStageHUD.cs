/*
 * Shows a HUD marker over each world-map stage object and handles stage clicks and previous/next
 * stage navigation. OnOpenUI forwards the open request to WorldMapMgr, and OpenUI stores the
 * display settings and starts DisplayWorldStage. That coroutine builds the markers once, refreshes
 * the star and highest-stage data, and then updates the star label, each marker's mode and
 * progress, the map objects' layers and the camera before sending DoneDisplayUI. A stage counts as
 * unlocked when its ID is at most the first entry of Role.Inst.m_HighestStageID; the markers, the
 * layers and the click check all use this rule.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIWorldStageHUD : UIController, IWorldMapUI
{    
    #region Inspector Settings

    /// <summary>
    /// Markers are scaled to HUD_ScaleRatio × UI_ScaleRatio, that is 0.017 × 2 = 0.034 of unit
    /// scale.
    /// </summary>
    public const float          HUD_ScaleRatio = 0.017f;
    public const float          UI_ScaleRatio = 2.0f;
    /// <summary>
    /// Gap in local units between the right edge of the progress label and the star icon.
    /// </summary>
    private const float         HUD_ProgressIconSpace = 5.0f;
    private const ushort        MinimumStageID = 1;     //最低地圖ID

    public readonly Vector3     HUD_AdjustRot = new Vector3(-90, -180, 0);

    public UILabel              m_Label_AllStar;

    public GameObject           m_BackgroundObj;
    public GameObject           m_SceneUIRoot;
    public GameObject           m_HUDSampleObj;
    public GameObject           m_ProgressArrowSampleObj;
    public GameObject           m_HUD_StoreParent;

    public UIButton             m_PreStage;
    public UIButton             m_NextStage;

    #endregion    

    #region Components

    private bool                        m_IsInit;
    private List<MStageHUDComponent>    m_WorldHUDComponentList;

    private Shader                      m_WorldMapObj_NormalShader;
    private Shader                      m_WorldMapObj_GreyShader;

    /// <summary>
    /// Stage ID of the last map object hit by a raycast.
    /// </summary>
    private ushort                      m_ClickedChapter;

    #endregion

    #region Save Data

    /// <summary>
    /// Filled by WorldMapFunction in OpenUI; UpdateCamera reads the target type and target stage
    /// from it.
    /// </summary>
    private WorldStageData              m_DisplaySettingData = new WorldStageData();

    #endregion

    #region MonoBehaviour    

    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();
        // The markers are built later, on the first run of DisplayWorldStage.
        m_IsInit = false;
    }

    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);

        Singleton<WorldMapMgr>.Inst.SendMessage(EWorldMapMgrMsgType.RequestOpenUI, GetType(), paramList);
    }

    public void OpenUI(object[] iParamList)
    {
        // iParamList is passed by ref, so Set_DisplaySetting may replace it.
        Singleton<WorldMapFunction>.Inst.Set_DisplaySetting(ref iParamList, out m_DisplaySettingData);
        CoroutineMgr.StartCoroutineEx(DisplayWorldStage());
    }

    public void DoneDisplayUI()
    {
        Singleton<WorldMapMgr>.Inst.SendMessage(EWorldMapMgrMsgType.DoneDisplayUI, GetType());
    }

    private IEnumerator Init()
    {              
        Singleton<WorldMapFunction>.Inst.Set_HUDRootTrans(m_SceneUIRoot);
        InitHUDObj();        

        // Waits one frame after building the markers before marking initialisation as done.
        yield return null;

        m_IsInit = true;
    }       

    private void InitHUDObj()
    {
        List<MWorldMapObj> pWorldMapObjList = UIs.GetUI<UIWorldMap>().m_WorldMapObjList;
        m_WorldHUDComponentList = new List<MStageHUDComponent>();        

        // Clones one marker per map object under m_HUD_StoreParent. Marker index i matches map
        // object index i, which the second loop relies on.
        for (int i = 0; i < pWorldMapObjList.Count; i++)
        {
            GameObject pObj = Instantiate(m_HUDSampleObj, Vector3.zero, Quaternion.identity) as GameObject;
            pObj.transform.parent = m_HUD_StoreParent.transform;
            pObj.transform.localPosition = Vector3.zero;
            pObj.transform.localScale = (Vector3.one * HUD_ScaleRatio) * UI_ScaleRatio;
            
            m_WorldHUDComponentList.Add(pObj.GetComponent<MStageHUDComponent>());            
        }

        // Only the clones are meant to show, so the sample itself is hidden.
        m_HUDSampleObj.SetActive(false);        

        for (int i = 0; i < m_WorldHUDComponentList.Count; ++i)
        {
            MStageHUDComponent pComponent = m_WorldHUDComponentList[i];
            MWorldMapObj pWorldMapObj = pWorldMapObjList[i];                       

            // Each marker takes the world position and local rotation of its map object's bench
            // object. The chapter and area names need every map object ID to exist in
            // WorldDataDic.
            pComponent.transform.position = pWorldMapObj.m_HUDBenchObj.transform.position;
            pComponent.transform.localRotation = pWorldMapObj.m_HUDBenchObj.transform.localRotation;

            int iCurrRawStageID = pWorldMapObj.m_ID;
            pComponent.m_ID = iCurrRawStageID;            

            WorldData pData = Data.Inst.WorldDataDic[(ushort)pComponent.m_ID];

            pComponent.m_LabelChapters.text = Text.Get(pData.ChaptersStr);
            pComponent.m_LabelChapterName.text = Text.Get(pData.AreaName);
        }
    }

    private IEnumerator DisplayWorldStage()
    {
        if (!m_IsInit)
        {            
            // Init runs only before the first display, and this coroutine waits for it to finish.
            yield return CoroutineMgr.StartCoroutineEx(Init()).coroutine;
        }

        //更新Puzzle星星數量
        Role.Inst.GetPuzzleStarCount();
        //更新最大可挑戰的關卡
        Role.Inst.GetHighestStage();

        // The refresh calls above update the values that UpdateUI, UpdateHUD and UpdateMapObjs
        // then read.
        UpdateUI();
        UpdateHUD();     
        UpdateMapObjs();        
        UpdateCamera();
        DoneDisplayUI();
    }

    private void UpdateUI()
    {
        m_Label_AllStar.text = string.Format("x{0}", Role.Inst.m_AllStarCount);       
    }

    private void UpdateHUD()
    {        
        int highestStageID = Role.Inst.m_HighestStageID[0];

       for (int i = 0; i < m_WorldHUDComponentList.Count; ++i)
        {                   
            MStageHUDComponent pCurrHUDComponent = m_WorldHUDComponentList[i];
            int pCurrMapID = pCurrHUDComponent.m_ID;
            // With highest stage 3, markers 1 to 3 show chapter, name and progress, and marker 4
            // shows only the lock.
            bool pIsUnlock = pCurrMapID <= highestStageID;

            if (!pIsUnlock)
            {
                pCurrHUDComponent.SetStageLocked();
            }
            else
            {
                pCurrHUDComponent.SetWorldStageHUD();
            }
            
            // Each marker is renamed to its stage ID; locked markers skip the progress setup
            // below.
            pCurrHUDComponent.gameObject.name = pCurrMapID.ToString();

            if (pIsUnlock == false) { continue; }            

            // The total comes from reward entry 2 of the stage's town puzzle reward data, so each
            // unlocked stage needs at least three entries.
            int pPuzzleChapter = 2;
            int pStarNum = Role.Inst.Query_StageStarNum(pCurrMapID);
            int pTotalStarNum = Singleton<Data>.Inst.townPuzzleRewardData[pCurrMapID].reward[pPuzzleChapter].condition;
            pCurrHUDComponent.m_LabelProgress.text = string.Format("{0}/{1}", pStarNum, pTotalStarNum);

            // Places the icon right of the label at label x + label width + 5, keeping the icon's
            // y and z. For example, a label at x 10 with width 40 puts the icon at x 55.
            Vector3 pPosition = new Vector3
            (
                pCurrHUDComponent.m_LabelProgress.transform.localPosition.x +
                pCurrHUDComponent.m_LabelProgress.localSize.x + HUD_ProgressIconSpace,
                pCurrHUDComponent.m_SpriteIcon.transform.localPosition.y,
                pCurrHUDComponent.m_SpriteIcon.transform.localPosition.z
            );

            pCurrHUDComponent.m_SpriteIcon.transform.localPosition = pPosition;
        }
    }

    private void UpdateMapObjs()
    {
        List<MWorldMapObj> pWorldMapObjList = UIs.GetUI<UIWorldMap>().m_WorldMapObjList;
        int highStageID = Role.Inst.m_HighestStageID[0];

        for (int i = 0; i < pWorldMapObjList.Count; ++i)
        {
            MWorldMapObj pObj = pWorldMapObjList[i];

            // Unlocked objects go to layer 11 and locked ones to layer 0; the two conditions
            // together cover every ID.
            if (pObj.m_ID <= highStageID)
            {
                pObj.gameObject.layer = 11;
            }

            if (pObj.m_ID > highStageID)
            {
                pObj.gameObject.layer = 0;
            }
        }
    }

    private void UpdateCamera()
    {
        GameObject pCameraTarget = UIs.GetUI<UIWorldMap>().m_CameraTargetObj;

        // Only a stage target moves the camera target, to the matching map object's position plus
        // the world map's center adjustment; Find must match an object. Other target types leave
        // the target where it is.
        if (m_DisplaySettingData.CameraTargetType == EWorldMapObjType.Stage)
        {
            int _FindID = m_DisplaySettingData.TargetStageID;
            var iMWorldMapObjList = UIs.GetUI<UIWorldMap>().m_WorldMapObjList;
            Vector3 pCameraTargetPos = iMWorldMapObjList.Find(x => x.m_ID == _FindID).transform.position;

            pCameraTarget.transform.position = pCameraTargetPos + Singleton<WorldMap>.Inst.StageCanera_CenterPosAdjust;
        }        

        CameraController.Inst.CameraWanPath(ECameraStatus.WordMap, pCameraTarget.transform, 0.0f, 30.0f, 50.0f, 35.0f);
    }

    #endregion

    #region Methods

    private bool Query_CanEnterStage(ushort iTargetChapter)
    {
        ushort _HighestStageID = Role.Inst.m_HighestStageID[0];

        // A chapter can be entered when its ID is at most the highest stage ID, the same rule the
        // markers use.
        return _HighestStageID >= iTargetChapter;
    }

    private void OnClick_WorldStage(ushort iChapters)
    {
        bool pCanEnterStage = Query_CanEnterStage(iChapters);

        if (!pCanEnterStage)
        {
            // A locked stage shows a message with its StarLimit and nothing else happens.
            int _StarLimit = Data.Inst.WorldDataDic[iChapters].StarLimit;            
            string pMsg = string.Format(Text.Get(2123), _StarLimit);
            
            UIs.AddCenterMessage(pMsg);

            return;
        }

        // The puzzle UI is told the chapter only if it exists. ExitToPuzzle is then passed to
        // ReturnToPreviousTown.
        if (UIs.GetUI<UIPuzzle>() != null)
        {
            UIs.GetUI<UIPuzzle>().Set_EnterChapter(iChapters);
        }

        Singleton<WorldMap>.Inst.ReturnToPreviousTown(ExitToPuzzle);
    }

    private IEnumerator ExitToPuzzle()
    {        
        // Clears the UI stack down to the world map and closes the world map UI.
        UIs.ClearUIStack(typeof(UIWorldMap));
        Singleton<WorldMapMgr>.Inst.CloseWorldMapUI();
        yield return null;
    }

    public void OnClick_PreStage()
    {
        // Clicks are ignored while the world camera moves, so the stage ID cannot change during a
        // tween.
        if (Singleton<WorldMap>.Inst.m_IsWorldCameraMoving)
        {
            return;
        }

        // Stage 1 is the lower bound; at or below it a message is shown and the ID stays
        // unchanged.
        if (Role.Inst.m_CurStageID <= 1)
        {
            UIs.AddCenterMessage(Text.Get(310005));
            return;
        }

        // The current stage ID is changed before OnClick_StageChange looks it up.
        Role.Inst.m_CurStageID--;

        OnClick_StageChange();
    }

    public void OnClick_NextStage()
    {
        if (Singleton<WorldMap>.Inst.m_IsWorldCameraMoving)
        {
            return;
        }

        // m_WorldStageCount is the upper bound; at or above it a message is shown and the ID stays
        // unchanged.
        if (Role.Inst.m_CurStageID >= Data.Inst.m_WorldStageCount)
        {
            UIs.AddCenterMessage(Text.Get(310006));            
            return;
        }

        Role.Inst.m_CurStageID++;

        OnClick_StageChange();
    }

    private void OnClick_StageChange()
    {
        List<MWorldMapObj> pWorldMapObjList = UIs.GetUI<UIWorldMap>().m_WorldMapObjList;

        // Compares each object's ID, cast to ushort, with the current stage ID.
        MWorldMapObj pTargetObj = pWorldMapObjList.Find(x => (ushort)x.m_ID == Role.Inst.m_CurStageID);

        // Checks the ID of the found object. If no object matches, Find returns null and this
        // returns without moving.
        if (pTargetObj == null || pTargetObj.m_ID == 0)
        {
            return;
        }

        D.LogWarning("OnClick_MoveToStage : " + pTargetObj.m_ID);

        // Tweens the world camera toward the target's local position in a coroutine.
        CoroutineMgr.StartCoroutineEx
            (Singleton<WorldMap>.Inst.TestTweenCam(pTargetObj.transform.localPosition));

    }

    #endregion

    #region 接收RayCast

    public void Receive_RayCast(RaycastHit iHitInfo, MWorldMapObj iMapObj)
    {        
        D.LogWarning("UI WorldStage HUD - Target : " + iHitInfo.collider.name);

        // The clicked ID is checked against WorldDataDic first, because OnClick_WorldStage reads
        // the StarLimit of a locked stage from it.
        m_ClickedChapter = (ushort)iMapObj.m_ID;

        if (Data.Inst.WorldDataDic.ContainsKey(m_ClickedChapter))
        {
            OnClick_WorldStage(m_ClickedChapter);
        }
        else
        {
            D.LogError("DataError.");
        }
    }

    #endregion

    #region 接收位移

    public void Receive_MoveToStage()
    {
        // Moves the camera to Role.Inst.m_CurStageID without changing that ID.
        OnClick_StageChange();
    }

    #endregion
}
