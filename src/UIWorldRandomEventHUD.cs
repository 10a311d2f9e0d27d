/*
 * Shows the world map's three random events (daily limited, chance trigger, time trigger). For
 * each one it loads a map model, places a stage HUD and a progress arrow, colors a button and
 * keeps a countdown updated once per second. OpenUI stores the display settings and starts a
 * coroutine. That coroutine builds the per-event display sets once (Init), then handles each event
 * type in turn, starts the countdown, aims the camera and reports back to WorldMapMgr. All of this
 * shares m_RandomEventDic: load callbacks set IsModelReady there while the coroutine polls it.
 * Closing cancels the countdown and destroys the loaded models, so the next open loads them again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

#region RandomEventDisplaySet Data

public class UIWorldRandomEventHUD : UIController, IWorldMapUI
{
    /// <summary>
    /// Number of event slots. The Init steps build this many entries and index three-entry name,
    /// button and label arrays by the same position, so it has to match those arrays.
    /// </summary>
    private const int RandomEventNum_Max = 3;
    /// <summary>
    /// The slot index is appended to this prefix, so slot 0 becomes "RandomEventContainer_0".
    /// </summary>
    public const string MapObjContainer_Prefix = "RandomEventContainer_";
    /// <summary>
    /// Invoke and CancelInvoke look the method up by this name, so it must match
    /// Repeat_CountdownTick exactly.
    /// </summary>
    public const string InvokeNameStr_CountdownTick = "Repeat_CountdownTick";

	// public
	// Button RandomEvent
	public UIButton m_BtnRandomEvent_1;
	public UILabel m_LabeRandomEvent_1;
	public UIButton m_BtnRandomEvent_2;
	public UILabel m_LabeRandomEvent_2;
	public UIButton m_BtnRandomEvent_3;
	public UILabel m_LabeRandomEvent_3;


	// public
	// World Map UI Root
	public UnityEngine.GameObject m_SceneUIRoot;
	
	// Hide setting parent
	public UnityEngine.GameObject m_HUD_StoreParent;

    #region Private

    /// <summary>
    /// Set only once Init's coroutine has finished. It is reset in OnLoadComplete, and InitEventDic
    /// adds fixed keys to m_RandomEventDic, so Init must run only once per loaded instance.
    /// </summary>
    private bool m_IsInit = false;

    /// <summary>
    /// Filled by Set_DisplaySetting in OpenUI. UpdateCamera reads its CameraTargetType and
    /// TargetStageID.
    /// </summary>
    private WorldStageData m_DisplaySettingData = new WorldStageData();
    /// <summary>
    /// Holds HUD components and arrows only until InitEventDic moves them into the dictionary and
    /// nulls both lists.
    /// </summary>
    private List<MStageHUDComponent> m_HUDComponentList = null;
    private List<UISprite> m_ProgressArrowList = null;

    /// <summary>
    /// Everything shown for one event. IsModelReady becomes true in that event's load callback and
    /// false in CloseUIGC. WorldMapObj stays null until a model is loaded.
    /// </summary>
    public class RandomEventDisplaySet
    {
        public UIButton BtnEvent;
        public UILabel LabelCountdownTime;
        public MStageHUDComponent StageHUD;
        public UISprite ProgressArrow;
        public TweenPosition ProgressArrow_TweenPos;
        public bool IsModelReady;
        public GameObject MapObjContainer;
        public MWorldMapObj WorldMapObj;
    }
    /// <summary>
    /// One entry per event type, added in InitEventDic. Every method indexes it directly, so they
    /// rely on Init having completed.
    /// </summary>
    private Dictionary<ERandomEventType, RandomEventDisplaySet> m_RandomEventDic = new Dictionary<ERandomEventType, RandomEventDisplaySet>();

    #endregion


    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();

        m_IsInit = false;
    }

    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);
        // Only forwards the request with this type and the parameters. The display work itself
        // starts in OpenUI.
        Singleton<WorldMapMgr>.Inst.SendMessage(EWorldMapMgrMsgType.RequestOpenUI, GetType(), paramList);
    }

    protected override bool OnCloseUI(object[] paramList)
    {
        // Stops the per-second tick before CloseUIGC destroys the models that the tick touches.
        CancelInvoke(InvokeNameStr_CountdownTick);
        CloseUIGC();

        return base.OnCloseUI(paramList);
    }

    /// <summary>
    /// Empties each container, clears WorldMapObj and resets IsModelReady, so UpdateEventModel
    /// loads a fresh model the next time. The containers themselves are kept.
    /// </summary>
    private void CloseUIGC()
    {
        Transform _EventContainer;
        foreach (KeyValuePair<ERandomEventType, RandomEventDisplaySet> _EventData in m_RandomEventDic)
        {
            _EventContainer = _EventData.Value.MapObjContainer.transform;
            _EventData.Value.WorldMapObj = null;
            // Unity's Object.Destroy takes effect at the end of the frame, so childCount does not
            // shrink inside this loop and every child gets visited.
            for (int _DeleteIndex = 0; _DeleteIndex < _EventContainer.childCount; _DeleteIndex++)
            {
                Object.Destroy(_EventContainer.GetChild(_DeleteIndex).gameObject);
            }
            _EventData.Value.IsModelReady = false;
        }
    }

    #region Global Set
    public void OpenUI(object[] iParamList)
    {
        Singleton<WorldMapFunction>.Inst.Set_DisplaySetting(ref iParamList, out m_DisplaySettingData);

        // Starts the display without waiting. DoneDisplayUI reports completion when the coroutine
        // ends.
        CoroutineMgr.StartCoroutineEx(DisplayWorldRandomEvent());
    }

    public void DoneDisplayUI()
    {
        Singleton<WorldMapMgr>.Inst.SendMessage(EWorldMapMgrMsgType.DoneDisplayUI, GetType());
    }
    #endregion

    #region Private Function
    
    #region Init
    /// <summary>
    /// HUDs are built first because arrows are parented under them and InitEventDic reads both
    /// lists. The yield delays m_IsInit by one frame.
    /// </summary>
    private IEnumerator Init()
    {
        Singleton<WorldMapFunction>.Inst.Set_HUDRootTrans(m_SceneUIRoot);

        InitHUDObj();
        InitArrow();
        InitEventDic();

        yield return null;
        m_IsInit = true;
    }

    private void InitHUDObj()
    {
        // Names follow the event order DailyLimited, ChanceTrigger, TimeTrigger. HUD i is later
        // paired with the event type at the same position.
        string[] _NameList = { ERandomEventType.DailyLimited.ToString(),
                               ERandomEventType.ChanceTrigger.ToString(),
                               ERandomEventType.TimeTrigger.ToString()};

        m_HUDComponentList = new List<MStageHUDComponent>();
        GameObject _StageHUD = null;
        for (int _Index = 0; _Index < RandomEventNum_Max; _Index++)
        {
            _StageHUD = Singleton<WorldMapFunction>.Inst.Get_HUDSampleObj();
            // Keeps the HUD samples under the store parent until Set_HUDTrans positions them.
            _StageHUD.transform.parent = m_HUD_StoreParent.transform;
            _StageHUD.name = _NameList[_Index];
            m_HUDComponentList.Add(_StageHUD.GetComponent<MStageHUDComponent>());
        }
    }

    private void InitArrow()
    {
        m_ProgressArrowList = new List<UISprite>();
        GameObject _StageArrow = null;
        for (int _Index = 0; _Index < RandomEventNum_Max; _Index++)
        {
            _StageArrow = Singleton<WorldMapFunction>.Inst.Get_ProgressArrorSampleObj();
            // Arrow i is parented to HUD i so it moves with that HUD.
            _StageArrow.transform.parent = m_HUDComponentList[_Index].transform;
            m_ProgressArrowList.Add(_StageArrow.GetComponent<UISprite>());
        }
    }

    private void InitEventDic()
    {
        Transform _UIRoot = UIs.GetUI<UIWorldMap>().m_WorldMapSceneObj.transform;

        RandomEventDisplaySet _Event_DailyLimited           = new RandomEventDisplaySet();
        RandomEventDisplaySet _Event_ChanceTrigger          = new RandomEventDisplaySet();
        RandomEventDisplaySet _Event_TimeTrigger            = new RandomEventDisplaySet();

        RandomEventDisplaySet[] _EventDisplaySet            = new RandomEventDisplaySet[] { _Event_DailyLimited,
                                                                                            _Event_ChanceTrigger,
                                                                                            _Event_TimeTrigger};
        UIButton[] _BtnSet = { m_BtnRandomEvent_1, m_BtnRandomEvent_2, m_BtnRandomEvent_3 };
        UILabel[] _Labels = { m_LabeRandomEvent_1, m_LabeRandomEvent_2, m_LabeRandomEvent_3 };
        // Index i ties button i, label i, HUD i and arrow i to the i-th event, so button 1 belongs
        // to DailyLimited and button 3 to TimeTrigger.
        for (int _Index = 0; _Index < RandomEventNum_Max; _Index++)
        {
            RandomEventDisplaySet _EventDisplay = _EventDisplaySet[_Index];
            _EventDisplay.BtnEvent = _BtnSet[_Index];
            _EventDisplay.LabelCountdownTime = _Labels[_Index];
            _EventDisplay.StageHUD = m_HUDComponentList[_Index];
            _EventDisplay.ProgressArrow = m_ProgressArrowList[_Index];
            _EventDisplay.ProgressArrow_TweenPos = m_ProgressArrowList[_Index].GetComponent<TweenPosition>();

            string _ModelContainerName = string.Format("{0}{1}", MapObjContainer_Prefix, _Index);
            _EventDisplay.MapObjContainer = new GameObject();
            // Containers hang under the world map scene object, so the models they receive appear
            // in the map scene.
            _EventDisplay.MapObjContainer.GiveNewParent(_UIRoot.gameObject, _ModelContainerName);
        }
        m_RandomEventDic.Add(ERandomEventType.DailyLimited, _Event_DailyLimited);
        m_RandomEventDic.Add(ERandomEventType.ChanceTrigger, _Event_ChanceTrigger);
        m_RandomEventDic.Add(ERandomEventType.TimeTrigger, _Event_TimeTrigger);

        // From here on, only the dictionary holds these references.
        m_HUDComponentList = null;
        m_ProgressArrowList = null;
    }
    #endregion

    #region Display Event
    private IEnumerator DisplayWorldRandomEvent()
    {
		// If init is not finish !! Waiting finish
        if (!m_IsInit)
        {
			// Waiting on the inner coroutine covers Init's one-frame yield, so the dictionary is
			// filled before it is used below.
			yield return CoroutineMgr.StartCoroutineEx(Init()).coroutine;
        }
			
		D.LogWarning("※※※ New Era !! World Random Event has come !! ※※※");
		
		// Events are handled one after another, and each waits for its own model load. The
		// countdown and the camera need every set finished, because UpdateCamera reads the
		// WorldMapObj values filled here.
		yield return CoroutineMgr.StartCoroutineEx(SetRandomEventDisplay(ERandomEventType.DailyLimited)).coroutine;
		yield return CoroutineMgr.StartCoroutineEx(SetRandomEventDisplay(ERandomEventType.ChanceTrigger)).coroutine;
        yield return CoroutineMgr.StartCoroutineEx(SetRandomEventDisplay(ERandomEventType.TimeTrigger)).coroutine;

        SetEventCountdown();

		UpdateCamera();
		
        DoneDisplayUI();
    }

    /// <summary>
    /// The model step runs first because UpdateEventHUD positions the HUD from the WorldMapObj that
    /// it creates.
    /// </summary>
    private IEnumerator SetRandomEventDisplay(ERandomEventType iEventType)
    {
        RandomEventDisplaySet _DisplaySet = m_RandomEventDic[iEventType];
        WorldRandomEventData _EventData = Singleton<WorldMap>.Inst.Query_RandomEventData(iEventType);
        bool _IsEventOpen = Singleton<WorldMap>.Inst.Query_IsRandomEventOpen(_EventData);

		D.LogWarning("iEventType : " + iEventType.ToString());
		
		yield return CoroutineMgr.StartCoroutineEx(UpdateEventModel(_IsEventOpen, _DisplaySet, _EventData, iEventType)).coroutine;
        UpdateEventHUD(_IsEventOpen, _DisplaySet, _EventData);
        UpdateEventArrow(_IsEventOpen, _DisplaySet);
        UpdateEventUI(_IsEventOpen, _DisplaySet);
    }

    private IEnumerator UpdateEventModel(bool iIsEventOpen, RandomEventDisplaySet iDisplaySet, WorldRandomEventData iEventData, ERandomEventType iEventType)
    {
        Transform _Container = iDisplaySet.MapObjContainer.transform;
        // Container visibility follows the open state on every display, even when the model is
        // already loaded.
        _Container.SetActive(iIsEventOpen);

		// Write the condition for preventing from reloading when user open UI again
		if (iIsEventOpen && iDisplaySet.IsModelReady == false)
        {
            WorldData _WorldData = Singleton<Data>.Inst.WorldDataDic[iEventData.EventID];
            EndEvent _EndCallback = Query_LoadModelCallBack(iEventType);
			// The callback for this event type parents the model and sets IsModelReady. The loop
			// checks that flag every 0.2 seconds.
			RMS.LoadEx<GameObject>(_WorldData.ModelName, _EndCallback);
				
			while (iDisplaySet.IsModelReady == false)
				yield return new WaitForSeconds(0.2f);

            // Child 0 is the model that the callback placed in the container.
            iDisplaySet.WorldMapObj = _Container.GetChild(0).AddComponent<MWorldMapObj>();
            iDisplaySet.WorldMapObj.Init(_WorldData.ID, EWorldMapObjType.RandomEvent);
        }
    }

    /// <summary>
    /// Makes a copy of the loaded asset and strips Unity's "(Clone)" suffix. It sets the layer and
    /// adds a box collider sized from UIWorldMap's settings, so map raycasts can hit the model.
    /// </summary>
    private GameObject GetLoadedObj(Object iObj)
    {
        GameObject _Obj = (GameObject)Object.Instantiate(iObj);
        _Obj.name = _Obj.name.Replace("(Clone)", string.Empty);

        _Obj.layer = 11;
        BoxCollider _Collider = _Obj.AddComponent<BoxCollider>();

        UIWorldMap _UIData = UIs.GetUI<UIWorldMap>();
        _Collider.center = _UIData.MapObj_Collider_CenterPos;
        _Collider.size = _UIData.MapObj_Collider_Size;

        return _Obj;
    }

    /// <summary>
    /// The three load callbacks differ only in which set they fill. Setting IsModelReady releases
    /// the wait in UpdateEventModel.
    /// </summary>
    private void LoadDailyModelFinish(Object iObj)
    {
        GameObject _Obj = GetLoadedObj(iObj);
        RandomEventDisplaySet _Daily = m_RandomEventDic[ERandomEventType.DailyLimited];
        _Obj.GiveNewParent(_Daily.MapObjContainer, string.Empty);
        _Daily.IsModelReady = true;
    }

    private void LoadChanceModelFinish(Object iObj)
    {
        GameObject _Obj = GetLoadedObj(iObj);
        RandomEventDisplaySet _Chance = m_RandomEventDic[ERandomEventType.ChanceTrigger];
        _Obj.GiveNewParent(_Chance.MapObjContainer, string.Empty);
        _Chance.IsModelReady = true;
    }

    private void LoadTimeModelFinish(Object iObj)
    {
        GameObject _Obj = GetLoadedObj(iObj);
        RandomEventDisplaySet _Time = m_RandomEventDic[ERandomEventType.TimeTrigger];
        _Obj.GiveNewParent(_Time.MapObjContainer, string.Empty);
        _Time.IsModelReady = true;
    }

    private void UpdateEventHUD(bool iIsEventOpen, RandomEventDisplaySet iDisplaySet, WorldRandomEventData iEventData)
    {
        // A closed event only hides its HUD. An open one has it placed at the event's model and
        // gets chapter and area text from the world data.
        iDisplaySet.StageHUD.SetActive(iIsEventOpen);
        if (!iIsEventOpen)
        {
            return;
        }

        if (iIsEventOpen)
        {
            Singleton<WorldMapFunction>.Inst.Set_HUDTrans(iDisplaySet.StageHUD, iDisplaySet.WorldMapObj);

            WorldData _WorldData = Singleton<Data>.Inst.WorldDataDic[iEventData.EventID];
            iDisplaySet.StageHUD.SetRandomEventHUD();
            iDisplaySet.StageHUD.m_LabelChapters.text = Text.Get(_WorldData.ChaptersStr);
            iDisplaySet.StageHUD.m_LabelChapterName.text = Text.Get(_WorldData.AreaName);
        }
    }

    /// <summary>
    /// The arrow shows only while the event is open. Its tween restarts from the beginning on every
    /// display pass.
    /// </summary>
    public void UpdateEventArrow(bool iIsEventOpen, RandomEventDisplaySet iDisplaySet)
    {
        iDisplaySet.ProgressArrow.SetActive(iIsEventOpen);

        if (iIsEventOpen)
        {
            iDisplaySet.ProgressArrow_TweenPos.PlayForward();
            iDisplaySet.ProgressArrow_TweenPos.ResetToBeginning();
            iDisplaySet.ProgressArrow_TweenPos.enabled = iIsEventOpen;
        }
    }

    private void UpdateEventUI(bool iIsEventOpen, RandomEventDisplaySet iDisplaySet)
    {
        // Starts with the closed color, and an open event replaces it with the open color.
        Color _BtnColor = Singleton<WorldMap>.Inst.EventButtonColor_Close;
        if (!iIsEventOpen)
        {
            _BtnColor = Singleton<WorldMap>.Inst.EventButtonColor_Close;
        }

        if (iIsEventOpen)
        {
            _BtnColor = Singleton<WorldMap>.Inst.EventButtonColor_Open;
        }

        iDisplaySet.BtnEvent.SetButtonAllColor(_BtnColor);
    }

    private void SetEventCountdown()
    {
        // Cancelling first stops repeated opens from stacking two repeating invokes. The first
        // tick runs at once, then one runs every second.
        CancelInvoke(InvokeNameStr_CountdownTick);
        InvokeRepeating(InvokeNameStr_CountdownTick, 0.0f, 1.0f);
    }
    private void Repeat_CountdownTick()
    {
        UpdateEventLeftTime(ERandomEventType.DailyLimited);
        UpdateEventLeftTime(ERandomEventType.ChanceTrigger);
        UpdateEventLeftTime(ERandomEventType.TimeTrigger);
    }

    /// <summary>
    /// For an open event, writes the remaining time to both the button label and the HUD. For a
    /// closed one, hides the model and HUD, clears the label and applies the closed color. Showing
    /// things again happens only in the display pass, never here.
    /// </summary>
    private void UpdateEventLeftTime(ERandomEventType iEventType)
    {
        RandomEventDisplaySet _DisplaySet = m_RandomEventDic[iEventType];
        WorldRandomEventData _EventData = Singleton<WorldMap>.Inst.Query_RandomEventData(iEventType);
        // The query returns true while the event is open, so true here means time is still left.
        bool _IsTimeUp = Singleton<WorldMap>.Inst.Query_IsRandomEventOpen(_EventData);
        const string _RealtimeFormat = "{0:00}:{1:00}";
        if (!_IsTimeUp)
        {
            _DisplaySet.MapObjContainer.SetActive(false);
            _DisplaySet.StageHUD.SetActive(false);
            _DisplaySet.LabelCountdownTime.text = string.Empty;
            UpdateEventUI(false, _DisplaySet);
        }

        if (_IsTimeUp)
        {
            // The text shows total minutes and seconds, so hours and days are folded into the
            // minutes. For example, 1h 05m 09s left shows as "65:09".
            System.TimeSpan _LeftEventSec = _EventData.EventEndTime - Singleton<Role>.Inst.serverDateTime;
            string _TimeText = string.Format(_RealtimeFormat, (int)_LeftEventSec.TotalMinutes, _LeftEventSec.Seconds);
            _DisplaySet.LabelCountdownTime.text = _TimeText;
            _DisplaySet.StageHUD.m_LabelStageCountdownTime.text = _TimeText;
        }
    }

	/// <summary>
	/// Only for a RandomEvent camera target, moves the target to the model whose m_ID matches the
	/// stage ID, plus a fixed adjustment. If no model matches, the zero vector plus the adjustment
	/// is used. The camera path starts in every case.
	/// </summary>
	private void UpdateCamera()
	{
		GameObject _CameraTarget = UIs.GetUI<UIWorldMap>().m_CameraTargetObj;

		if (m_DisplaySettingData.CameraTargetType == EWorldMapObjType.RandomEvent)
		{
			int _TargetStageID = m_DisplaySettingData.TargetStageID;
			// Prefer the last entered event as camera target
			Vector3 _1stOpenEventPos = new Vector3();
			// A value of -1 means no event has been entered yet, so the settings' stage ID is
			// kept.
			if (Singleton<WorldMap>.Inst.m_LastEnterEventID != -1)
			{
				_TargetStageID = Singleton<WorldMap>.Inst.m_LastEnterEventID;
			}

			foreach (KeyValuePair<ERandomEventType, RandomEventDisplaySet> _KeyValue in m_RandomEventDic)
			{
				if (_KeyValue.Value.WorldMapObj == null) { continue; }
				if (_KeyValue.Value.WorldMapObj.m_ID == _TargetStageID)
					{
						_1stOpenEventPos = _KeyValue.Value.WorldMapObj.transform.position;
						break;
					}
			}

			_CameraTarget.transform.position = _1stOpenEventPos + Singleton<WorldMap>.Inst.StageCanera_CenterPosAdjust;
		}
        CameraController.Inst.CameraWanPath(ECameraStatus.WordMap, _CameraTarget.transform, 0.0f, 30.0f, 50.0f, 35.0f, false);
	}

	/// <summary>
	/// Returns the load callback for an event type. An unlisted type logs an error and returns
	/// null.
	/// </summary>
	private EndEvent Query_LoadModelCallBack(ERandomEventType iEventType)
	{
		switch (iEventType)
		{
			case ERandomEventType.DailyLimited:
				return new EndEvent(this.LoadDailyModelFinish);
			case ERandomEventType.ChanceTrigger:
				return new EndEvent(this.LoadChanceModelFinish);
			case ERandomEventType.TimeTrigger:
				return new EndEvent(this.LoadTimeModelFinish);
		}
		D.LogError("Type Case Error.");
		
		return null;
	}
	#endregion

    #region Public Get
    /// <summary>
    /// Returns the label text as of the last countdown tick. It is empty once the event has closed.
    /// </summary>
    public string Query_EventLeftTime(ERandomEventType iEventType)
    {
        return m_RandomEventDic[iEventType].LabelCountdownTime.text;
    }
	#endregion

	#region OnClick
	/// <summary>
	/// Finds the event whose button is the clicked object. A click on anything else does nothing.
	/// </summary>
	public void OnClick_RandomEventButton(GameObject iClickObj)
	{
		D.LogWarning("OnClick_RandomEventButton : " + iClickObj.name);
		
		foreach (KeyValuePair<ERandomEventType, RandomEventDisplaySet> _KeyValue in m_RandomEventDic)
		{
			if (_KeyValue.Value.BtnEvent.gameObject.Equals(iClickObj))
			{
				OnClick_MoveToEventStage(_KeyValue.Key);
				return;
			}
		}
	}
	
	private void OnClick_MoveToEventStage(ERandomEventType iEventType)
	{
        RandomEventDisplaySet _DisplaySet = m_RandomEventDic[iEventType];
		bool _IsEventOpen = Singleton<WorldMap>.Inst.Query_IsRandomEventOpen(iEventType);

		// A closed event shows a center message and moves nothing.
		if (!_IsEventOpen)
		{
			UIs.AddCenterMessage(Text.Get(310504u), false);
			return;
		}

		D.LogWarning("OnClick_MoveToEventStage : " + iEventType.ToString());
		// Child 0 is the loaded model. An event that opened while the UI stayed shown may have
		// no model loaded yet, so there is nothing to move to.
		if (_DisplaySet.MapObjContainer.transform.childCount == 0)
		{
			return;
		}
		// Uses the model's local position, which is relative to its container.
		Vector3 _TargetPos = _DisplaySet.MapObjContainer.transform.GetChild(0).localPosition;
		CoroutineMgr.StartCoroutineEx(Singleton<WorldMap>.Inst.TestTweenCam(_TargetPos));
	}

	/// <summary>
	/// The parameter is a world data ID. Its data Type is cast to an event type to pick the event
	/// data for the info UI. The ID recorded below makes UpdateCamera aim at this event on the next
	/// display.
	/// </summary>
	private void OnClick_RandomEventStage(int iRandomEventIndex)
	{
		ERandomEventType _EventType = (ERandomEventType)Singleton<Data>.Inst.WorldDataDic[(ushort)iRandomEventIndex].Type;
        WorldRandomEventData _EventData = Singleton<WorldMap>.Inst.Query_RandomEventData(_EventType);
        UIs.OpenUI<UIWorldRandomEventInfo>(_EventData);

        Singleton<WorldMap>.Inst.m_LastEnterEventID = _EventData.EventID;
	}
		
	#endregion

    #endregion
    #region Interface to WorldMapMgr

    /// <summary>
    /// Reacts to a hit on an event model. Only IDs found in WorldDataDic open the event info.
    /// </summary>
    public void Receive_RayCast(RaycastHit iHitInfo, MWorldMapObj iMapObj)
    {
        D.LogWarning("UI WorldRandomEvent HUD - Target : " + iHitInfo.collider.name);
        ushort _ID = (ushort)iMapObj.m_ID;
        if (Singleton<Data>.Inst.WorldDataDic.ContainsKey(_ID))
        {
            OnClick_RandomEventStage(_ID);
        }
    }

	/// <summary>
	/// When some event is open, moves to the first open one that the dictionary yields. Otherwise
	/// the move goes to UIWorldStageHUD.
	/// </summary>
	public void Receive_MoveToNextEvent()
	{
		WorldRandomEventData _EventData;
		bool _HasAnyOpenEvent = Singleton<WorldMap>.Inst.Query_HasAnyOpenEvent(out _EventData);
		
		if (_HasAnyOpenEvent)
		{
			bool _IsEventOpen;
            foreach (KeyValuePair<ERandomEventType, RandomEventDisplaySet> _EventData2 in m_RandomEventDic)
            {
				_IsEventOpen = Singleton<WorldMap>.Inst.Query_IsRandomEventOpen(_EventData2.Key);
				if (_IsEventOpen)
				{
					OnClick_MoveToEventStage(_EventData2.Key);
					break;
				}
			}
		}
		
		if (!_HasAnyOpenEvent)
		{
			UIs.GetUI<UIWorldStageHUD>().Receive_MoveToStage();
		}
	}
	
    #endregion
}

#endregion // RandomEventDisplaySet Data
