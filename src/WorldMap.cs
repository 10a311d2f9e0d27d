/*
 * Holds the client's world map state: the stages, the two world boss records and three random
 * event records. Init fills these from Data.WorldDataDic and caches the random event types.
 * ReceiveProtocol_RandomEventInfo refreshes the three event records from one packet, and the
 * Query_ methods compare server time with each record's end time to decide what is open.
 * ReturnToPreviousTown leaves the map toward the lobby or the city according to m_EnterFromScene.
 * The city path finishes later in CityChangeSceneCallBack, which reopens the main UI and starts
 * any stored after-load coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 世界地圖管理 以及 對外橋接介面
/// </summary>
public class WorldMap : Singleton<WorldMap>
{
    /// <summary>
    /// These are coroutine factories to run after a scene change; they are started through
    /// CoroutineMgr once the new scene is up.
    /// </summary>
    public delegate IEnumerator AfterLoadFunction();

    /// <summary>
    /// 設置在世界地圖時的 StageCamera Rotation
    /// </summary>
    public const float StageCamera_Rotation = 0.0f;

    /// <summary>
    /// 設置在世界地圖時的 StageCamera Angle
    /// </summary>
    public const float StageCamera_Angle = 30.0f;

    /// <summary>
    /// 設置在世界地圖時的 States Current
    /// </summary>
    public const float StageCamera_Current = 50.0f;

    /// <summary>
    /// 設置在世界地圖時的 States.cameraView
    /// </summary>
    public const float StageCamera_CameraView = 35.0f;

    /// <summary>
    /// 鏡頭移動時間預設值
    /// </summary>
    private const float CameMoveTime = 0.75f;

    // 為了模型座標會不斷偏移，所以每次 Show 之前
    // 需要做偏移調整，看是要調 Z 或是調整她的父物件
    public readonly Vector3 StageCanera_CenterPosAdjust = new Vector3(0.0f, 0.0f, 10.5f);

    /// <summary>
    /// 來自城鎮或是大廳
    /// </summary>
    public EStaticScene m_EnterFromScene;

    /// <summary>
    /// 世界地圖的Data 的資料列表
    /// </summary>
    public List<WorldData> StageList;

    /// <summary>
    /// Init sets this to the first WorldDataDic record with this Type; the weekend field below is
    /// filled the same way.
    /// </summary>
    public WorldData WorldBossWeekdayData;

    public WorldData WorldBossWeekendData;

    // 每日主題隨機事件
    public WorldRandomEventData DailyLimitedEventData;

    // 機率事件隨機事件
    public WorldRandomEventData ChanceTriggerEventData;

    // 時間觸發事件
    public WorldRandomEventData TimeTriggerEventData;

    /// <summary>
    /// 隨機事件 Type 列舉
    /// </summary>
    private ERandomEventType[] m_RandomEventTypeArray;

    /// <summary>
    /// Set for the duration of TestTweenCam's move, together with the input blocker.
    /// </summary>
    public bool m_IsWorldCameraMoving;

    /// <summary>
    /// Set when WorldMap_ToCity sends the enter-city request and cleared in
    /// CityChangeSceneCallBack, so it marks a city change that is still pending.
    /// </summary>
    public bool m_HasCallChangeScene;

    /// <summary>
    /// 離開地圖前會執行的函式
    /// </summary>
    private AfterLoadFunction m_AfterLoad;

    #region HUD
    public readonly Color EventButtonColor_Open = new Color32(255, 255, 255, 255);
    public readonly Color EventButtonColor_Close = new Color32(150, 150, 150, 255);

    // HUD 箭頭的角度
    public readonly Vector3 HUD_ArrowRotateSetting = new Vector3(0.0f, 0.0f, 180.0f);
    #endregion

    /// <summary>
    /// 進入隨機事件所會需要的變數
    /// </summary>
    public int m_LastEnterEventID = -1;

    /// <summary>
    /// 初始化世界地圖的資料
    /// </summary>
    protected override void Init()
    {
        this.InitWorldDataList();
        // Enum.GetValues returns the values in ascending numeric order. Both event scans walk this
        // array, so enum order decides which event is reported first.
        this.m_RandomEventTypeArray = (ERandomEventType[])System.Enum.GetValues(typeof(ERandomEventType));
    }

    /// <summary>
    /// 初始化世界地圖的資料列表
    /// </summary>
    private void InitWorldDataList()
    {
        D.LogWarning("InitWorldDataList.");

        List<WorldData> _DataList = new List<WorldData>(Singleton<Data>.Inst.WorldDataDic.Values);

        // StageList keeps every Stage-type record, while each world boss field takes only the
        // first match.
        this.StageList = new List<WorldData>(_DataList.FindAll(x => x.Type == (ushort)EWorldMapObjType.Stage));
        this.WorldBossWeekdayData = _DataList.Find(x => x.Type == (ushort)EWorldMapObjType.WorldBossWeekday);
        this.WorldBossWeekendData = _DataList.Find(x => x.Type == (ushort)EWorldMapObjType.WorldBossWeekend);
    }

    /// <summary>
    /// 查詢隨機事件是否開啟
    /// </summary>
    /// <returns></returns>
    public bool Query_IsRandomEventOpen(WorldRandomEventData iEventData)
    {
        // 處理1，ID = 0 代表沒有開啟
        if (iEventData.EventID == 0)
            return false;

        // An event is open only while server time is strictly before its end time: with an end of
        // 12:00, a server time of 11:59 gives true and 12:00 gives false.
        return Singleton<Role>.Inst.serverDateTime < iEventData.EventEndTime;
    }

    /// <summary>
    /// 查詢隨機事件是否開啟
    /// </summary>
    public bool Query_IsRandomEventOpen(ERandomEventType iEventType)
    {
        WorldRandomEventData _Data = this.Query_RandomEventData(iEventType);

        if (_Data == null)
        {
            D.LogError("Event Data Error.");
            return false;
        }

        // Here only the end time decides; the EventID test of the other overload is not applied.
        return Singleton<Role>.Inst.serverDateTime < _Data.EventEndTime;
    }

    /// <summary>
    /// 查詢隨機事件
    /// </summary>
    public WorldRandomEventData Query_RandomEventData(ERandomEventType iEventType)
    {
        // Any type not listed below logs an error and returns null.
        switch (iEventType)
        {
            case ERandomEventType.DailyLimited:
                return this.DailyLimitedEventData;
            case ERandomEventType.ChanceTrigger:
                return this.ChanceTriggerEventData;
            case ERandomEventType.TimeTrigger:
                return this.TimeTriggerEventData;
        }

        D.LogError("Type Case Error.");
        return null;
    }

    /// <summary>
    /// 查詢是否有任一個隨機事件開啟
    /// </summary>
    public bool Query_HasAnyOpenEvent(out WorldRandomEventData iEventData)
    {
        // Returns at the first open type in array order, so when several events are open only the
        // lowest enum value is reported.
        foreach (ERandomEventType _Type in this.m_RandomEventTypeArray)
        {
            if (WorldMap.Inst.Query_IsRandomEventOpen(_Type))
            {
                iEventData = WorldMap.Inst.Query_RandomEventData(_Type);
                return true;
            }
        }

        // 查無資料
        iEventData = null;
        return false;
    }

    /// <summary>
    /// 查詢是否有尚未顯示的事件
    /// </summary>
    public bool Query_HasUnshowedEvent(out ushort iEventID)
    {
        // Every type is visited and each unshown event is marked shown, so one call uses up all of
        // them. iEventID ends up as the last such ID in enum order.
        bool _Result = false;
        iEventID = 0;

        foreach (ERandomEventType _Type in this.m_RandomEventTypeArray)
        {
            WorldRandomEventData _Data = this.Query_RandomEventData(_Type);

            if (_Data.IsEventShowed == false)
            {
                _Data.IsEventShowed = true;
                iEventID = _Data.EventID;
                _Result = true;
            }
        }

        return _Result;
    }

    /// <summary>
    /// 接收當前可以開啟的隨機事件
    /// </summary>
    public void ReceiveProtocol_RandomEventInfo(Packet iPacket)
    {
        D.LogWarning("ReceiveProtocol_RandomEventInfo.");

        // The three records are updated from the same packet, passed by ref, in the fixed order
        // DailyLimited, ChanceTrigger, TimeTrigger. A record is created only when it is missing,
        // so existing objects are reused.
        if (this.DailyLimitedEventData == null)
        {
            this.DailyLimitedEventData = new WorldRandomEventData();
        }

        this.DailyLimitedEventData.UpdateEventData(ref iPacket);

        if (this.ChanceTriggerEventData == null)
        {
            this.ChanceTriggerEventData = new WorldRandomEventData();
        }

        this.ChanceTriggerEventData.UpdateEventData(ref iPacket);

        if (this.TimeTriggerEventData == null)
        {
            this.TimeTriggerEventData = new WorldRandomEventData();
        }

        this.TimeTriggerEventData.UpdateEventData(ref iPacket);

        D.LogWarning(string.Format("DailyLimitedEvent [{0}] , Time : {1}",
            this.DailyLimitedEventData.EventID, this.DailyLimitedEventData.EventEndTime));

        D.LogWarning(string.Format("ChanceTriggerEventData [{0}] , Time : {1}",
            this.ChanceTriggerEventData.EventID, this.ChanceTriggerEventData.EventEndTime));

        D.LogWarning(string.Format("TimeTriggerEventData [{0}] , Time : {1}",
            this.TimeTriggerEventData.EventID, this.TimeTriggerEventData.EventEndTime));
    }

    #region 相機設定
    public IEnumerator TestTweenCam(Vector3 iTargetPosition)
    {
        // Without the joystick UI there is no drag panel to move, so the camera move is skipped
        // with an error.
        if (UIs.GetUI<UIJoystick>() == null)
        {
            D.LogError("UIJoystick Error.");
            yield break;
        }

        UIPanel _WorldCamPanel = UIs.GetUI<UIJoystick>().m_3DDrag;

        BoxCollider _InputBlocker = UIs.GetUI<UIWorldMap>().m_InputBlocker;

        // 因為地圖飛的方向和 HUD 上的座標是反的，所以需要調整座標
        Vector3 _AdjustTargetPosiion = new Vector3(iTargetPosition.x, iTargetPosition.z, iTargetPosition.y) +
                                       new Vector3(this.StageCanera_CenterPosAdjust.x, this.StageCanera_CenterPosAdjust.z, this.StageCanera_CenterPosAdjust.y);

        // The target above swaps Y and Z in both the position and the centre adjustment. For
        // example, a target of (2, 0, 5) with the adjustment (0, 0, 10.5) becomes (2, 15.5, 0).
        this.m_IsWorldCameraMoving = true;
        // Input stays blocked for a fixed wait equal to the tween time CameMoveTime.
        _InputBlocker.enabled = true;

        TweenPosition.Begin(_WorldCamPanel.gameObject, CameMoveTime, _AdjustTargetPosiion);

        yield return new WaitForSeconds(CameMoveTime);

        // Sets the clip offset to the negated local XY position, so the clipped area follows the
        // panel's move. For example, a local position of (40, -20) gives an offset of (-40, 20).
        _WorldCamPanel.clipOffset = new Vector2(_WorldCamPanel.transform.localPosition.x * -1, _WorldCamPanel.transform.localPosition.y * -1);

        this.m_IsWorldCameraMoving = false;
        _InputBlocker.enabled = false;
    }
    #endregion

    #region 切換場景
    /// <summary>
    /// 回前一個場景
    /// </summary>
    public void ReturnToPreviousTown(AfterLoadFunction iAfterChangeScene = null)
    {
        // 如果是來自大廳或是城市
        if (WorldMap.Inst.m_EnterFromScene == EStaticScene.Lobby)
        {
            // The two checks are independent, and a scene other than Lobby or City starts nothing.
            CoroutineMgr.StartCoroutineEx(WorldMap.Inst.WorldMap_ToLobby(iAfterChangeScene));
        }

        if (WorldMap.Inst.m_EnterFromScene == EStaticScene.City)
        {
            CoroutineMgr.StartCoroutineEx(WorldMap.Inst.WorldMap_ToCity(Singleton<Stage>.Inst.zoneId, iAfterChangeScene));
        }
    }

    /// <summary>
    /// 從世界地圖回到 Town 1
    /// </summary>
    public IEnumerator WorldMap_ToLobby(AfterLoadFunction iAfterChangeScene = null)
    {
        // 請求 Proxy 做切換；【DisableWorldMap, bool】
        yield return CoroutineMgr.StartCoroutineEx(Singleton<Stage>.Inst.ChangeScene(EStaticScene.Lobby, 1, 0, 0)).coroutine;

        // After the lobby change, the main render settings and the standard UI are restored before
        // the optional coroutine starts.
        RenderSettingsController.SetRender(ERenderKind.Main);
        this.ChangeSceneSTD();

        if (iAfterChangeScene != null)
            CoroutineMgr.StartCoroutineEx(iAfterChangeScene());
    }

    /// <summary>
    /// 從世界地圖回到城
    /// </summary>
    public IEnumerator WorldMap_ToCity(int iTargetZoneID = -1, AfterLoadFunction iAfterChangeScene = null)
    {
        // 處理1：若ID為 -1 則是進入進入之前最後一個idle的城市。
        ushort _ZoneID = iTargetZoneID == -1 ? (ushort)0 : (ushort)iTargetZoneID;

        // 0. 顯示黑幕
        Singleton<Stage>.Inst.ShowChangeScene(EStaticScene.World);

        // 1. 呼叫原本的 CityChangeScene Function
        this.m_HasCallChangeScene = true;

        // The rest of the city change lives in CityChangeSceneCallBack, stored here in Main, not
        // after the yield below.
        Main.m_ToMultiplayerEndCall = CityChangeSceneCallBack;

        // 2. 處理換場結束後需要執行的委派
        if (iAfterChangeScene != null)
        {
            // A null argument leaves any earlier m_AfterLoad in place.
            this.m_AfterLoad = iAfterChangeScene;
        }

        Singleton<Role>.Inst.SendToEnterCity(_ZoneID);

        D.LogWarning("目前 State 狀態 : " + Main.state);
        D.LogWarning("目前 _ZoneID : " + _ZoneID);

        yield return true;
    }

    /// <summary>
    /// 切換場景的 Call Back
    /// </summary>
    public void CityChangeSceneCallBack()
    {
        this.m_HasCallChangeScene = false;
        this.ChangeSceneSTD();

        // Starting m_AfterLoad and then clearing it makes the after-load coroutine run once per
        // city change.
        if (this.m_AfterLoad != null)
        {
            CoroutineMgr.StartCoroutineEx(this.m_AfterLoad());
            this.m_AfterLoad = null;
        }
    }

    public void ChangeSceneSTD()
    {
        D.LogWarning("ChangeSceneSTD.");

        //UI 控管
        UIs.OpenUI<UIMain_interface>();
        UIs.OpenUI<UIChat>();
    }
    #endregion

    /// <summary>
    /// 繼續顯示之前世界地圖的事件
    /// </summary>
    public void ContinueWorldEvent()
    {
        // 標準式
        WorldStageData _SetData = new WorldStageData();

        // 執行事件行程
        WorldRandomEventData _Data;
        bool _HasEvent = WorldMap.Inst.Query_HasAnyOpenEvent(out _Data);

        // An open random event takes priority over the main-line stage. The HUD that opens gets a
        // WorldStageData whose CameraTargetType and TargetStageID say what to focus on.
        if (_HasEvent)
        {
            _SetData.CameraTargetType = EWorldMapObjType.RandomEvent;
            _SetData.TargetStageID = _Data.EventID;
            UIs.OpenUI<UIWorldRandomEventHUD>(_SetData);
        }
        else //主線關卡
        {
            _SetData.CameraTargetType = EWorldMapObjType.Stage;
            _SetData.TargetStageID = Singleton<Role>.Inst.m_CurStageID;
            UIs.OpenUI<UIWorldStageHUD>(_SetData);
        }
    }

    /// <summary>
    /// 回到登入時的預設狀態【必要】
    /// </summary>
    public void Reset()
    {
        // Uses fresh objects instead of null, so the Query_ methods and the packet handler find
        // records after a reset.
        DailyLimitedEventData = new WorldRandomEventData();
        ChanceTriggerEventData = new WorldRandomEventData();
        TimeTriggerEventData = new WorldRandomEventData();
    }
}
