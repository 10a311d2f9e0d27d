//——————————————————————————
// 场景管理器
//——————————————————————————

#define DEBUG_LEVEL_WARN
#define DEBUG_LEVEL_ERROR
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

// 场景管理器
public class Stage : Singleton<Stage>
{
    public class QueueDictionary<TKey, TValue>
    {
        readonly Queue m_Queue = new Queue();
        readonly Dictionary<TKey, TValue> m_Dictionary = new Dictionary<TKey, TValue>();
        readonly object _syncRoot = new object();
        const int restraintVal = 5;

        public int count { get { return m_Dictionary.Count; } }

        public void Dequeue()
        {
            lock (_syncRoot)
            {
                TKey key = (TKey)m_Queue.Dequeue();

                while (!m_Dictionary.ContainsKey(key))
                {
                    key = (TKey)m_Queue.Dequeue();
                }

                if (m_Dictionary[key] is GameObject)
                {
                    GameObject.Destroy((m_Dictionary[key] as GameObject));
                }

                m_Dictionary.Remove(key);
            }
        }

        public TValue Get(TKey iKey)
        {
            lock (_syncRoot)
            {
                TValue vl = m_Dictionary[iKey];
                return vl;
            }
        }

        public bool ContainsKey(TKey iKey)
        {
            return m_Dictionary.ContainsKey(iKey);
        }

        public void Enqueue(TKey iKey, TValue iVal)
        {
            lock (_syncRoot)
            {
                Restraint(restraintVal);
                m_Dictionary.Add(iKey, iVal);
                m_Queue.Enqueue(iKey);
            }
        }

        public void Restraint(int iVal)
        {
            if (m_Queue.Count > iVal)
            {
                Dequeue();
                if (m_Queue.Count > iVal)
                {
                    Restraint(iVal);
                }
            }
        }
    }

    enum StageStartType
    {
        none,
        Movie,
        Normal
    }

    #region Const Data
    private const int INIT_POOL_NUM    = 50;
    private const int ARRAY_INC_NUM    = 40;

	private const byte ROLE_LIMIT_LOW  = 25;
	private const byte ROLE_LIMIT_MEDIUM = 25;
	private const byte ROLE_LIMIT_HIGH = 25;
	public const string Hierarchy_Scene_Prefix = "SCENE_0";
	#endregion

    private float _ChangePlayerCD;
    private float _ChangePlayerCD_Reset { get { return 3; } }
    public float ChangePlayerCD { get { return _ChangePlayerCD; } set { if (_ChangePlayerCD != 0) { if (_ChangePlayerCD > 0 && value <= 0) { _ChangePlayerCD = 0; } else { _ChangePlayerCD = value; } } } }
    public float ChangPlayerCDRate { get { return _ChangePlayerCD / _ChangePlayerCD_Reset; } }
    #region Scene Data
    // 场景总数
    public const int m_MaxStageCount = 3;

    private bool initialized = false;

    private byte playerLimit = 0;

    // SceneRoot
    public GameObject roleRoot = null;
    private GameObject skillRoot = null;
    public GameObject SceneRoot = null;
    public GameObject ChangeSceneObj = null;
    private GameObject emptyRole = null;

    // Data ObjectPool
    private ResourceManagement.MonoBehaviourPool<RoleController> rolePool = null;
    private IndexArray<RoleController> roleArray = null;
    public Dictionary<uint, RoleController> roles = new Dictionary<uint, RoleController>();
    public Dictionary<uint, CoroutineMgr.CoroutineEx> rolesDisappearing = new Dictionary<uint, CoroutineMgr.CoroutineEx>();
    private Dictionary<ushort, HashSet<uint>> rolesNpcStageId = new Dictionary<ushort, HashSet<uint> >();
    public  Dictionary<ushort, HashSet<uint>> rolesNpcId = new Dictionary<ushort, HashSet<uint> >();
    private Dictionary<uint, HashSet<uint>> rolesOwnerId = new Dictionary<uint, HashSet<uint> >();
    private Dictionary<byte, HashSet<uint>> rolesForceId = new Dictionary<byte, HashSet<uint> >();

    public List<uint> visiblePlayers = new List<uint>();
    public Dictionary<uint, BaseRoleController> invisiblePlayers = new Dictionary<uint, BaseRoleController>();

    private int m_PlayerControlHeroIndex = -1;
    public  List<uint> m_FightingTeamHeroIDs = new List<uint>();
    private RoleController myRole;
    private HEVector3 _m_startpoint = new HEVector3(0, 0, 0);
    private bool StartPointCheck = false;
    public HEVector3 StartPoint { get { if (StartPointCheck) { return _m_startpoint; } else { return null; } } set { StartPointCheck = true; _m_startpoint = value; } }
    public Vector3 StartPointRotation;

    public Dictionary<ushort, PlantObjectController> plantObjects = new Dictionary<ushort, PlantObjectController>();
    public Dictionary<int, Dictionary<EPlantObject, List<PlantObjectController>>> plantObjectSearchTable = new Dictionary<int, Dictionary<EPlantObject, List<PlantObjectController>>>();
    public Dictionary<uint, SkillController> skillObjects = new Dictionary<uint, SkillController>();

    private uint lastCreateRoleId = uint.MaxValue;

    public float cameraDistance = 20;
    public float cameraView = 20;
    public float cameraAngle;
    public float cameraRotation;
    private ushort[] m_StageIndexData = new ushort[] { 4100, 4101, 4102 };

    private bool m_Blockhead_Remanber;
    private Transform[] m_CameraBlockhead = new Transform[2];

    public bool m_isPVP        { get { if (kind == EStage.Arena) { return true; } else { return false; } } }
    private GameObject m_Scene;
    private EStage _kind = EStage.Town;
    public Light m_LightScene { get { Light vl = null; if (m_Scene != null) { if (Extension.GetComponent<Light>(m_Scene, "MAP/LightUseRole/Directional light") != null) { vl = Extension.GetComponent<Light>(m_Scene, "MAP/LightUseRole/Directional light"); } return vl; } else { return vl; } } }
    public RoleEventListener playerEventTrigger = null;

    private StageStartType m_StageStartDelayWaiting;
    public StageLogicData m_NOWSLD;
    public int m_StageIndex;
    public QueueDictionary<ushort, GameObject> m_DicUsingScene;
    private TileHandlerHelper m_tileHandlerHelper;
    public List<GameObject> m_PreviousScene;
    public int m_NPCMax;
    public int m_ModelEndCallBack;
    public GameObject BossCam;
    private Queue<StageShow> showQueue = new Queue<StageShow>();
    public EStaticScene m_IsTownSize = EStaticScene.Lobby;
    public List<uint> m_UINPCID = new List<uint>();

    public byte currentFury;
    public DateTime startTime = new DateTime();
    public uint stageInfo = 0;      // 房间戰？标?

    public RoleController GeneralRoleController;
    public RoleController ProtectRoleController;

    // 场景类型
    public EStage kind
    {
        get
        {
            return _kind;
        }
        private set
        {
            _kind = value;
            switch (value)
            {
                case EStage.Town: 
                    if (m_DicUsingScene != null && m_DicUsingScene.count > 0)
                    {
                        ClearScene();
                    }
                    break;
                default: break;
            }
        }
    }

    // 场景关卡Id
    public ushort stageId        { get; private set; }

    // 场景区服Id
    public ushort zoneId         { get; private set; }
    
    // 场景模板Id
    public ushort sceneId        { get; private set; }

    // 种植Id
    public ushort plantId        { get; private set; }

    // 当前阶段
    public ushort phase          { get; set; }

    // 场景活动Id
    public ushort activityId     { get; private set; }

    // 场景活动类型
    public EActivity activityKind { get; private set; }
    
    private byte flag = 0;
    
    // 是否已完结
    public bool finished
    {
        get { return Function.GetFlag(flag, 1); }
        set { flag = Function.SetFlag(flag, 1, value); }
    }
    
    // 等待复活状态中
    private bool waitForRevive
    {
        get { return Function.GetFlag(flag, 2); }
        set { flag = Function.SetFlag(flag, 2, value); }
    }
    
    // 等待结束状态中
    private bool waitForEnd
    {
        get { return Function.GetFlag(flag, 3); }
        set { flag = Function.SetFlag(flag, 3, value); }
    }

    // 不观看动画
    private bool noWatchMovie
    {
        get { return Function.GetFlag(flag, 4); }
        set { flag = Function.SetFlag(flag, 4, value); }
    }
    
    // 已开启场景UI
    private bool stageUIOpened
    {
        get { return Function.GetFlag(flag, 5); }
        set { flag = Function.SetFlag(flag, 5, value); }
    }
    
    // 显示成就提示
    public bool showAchieveTip
    {
        get { return Function.GetFlag(flag, 6); }
        set { flag = Function.SetFlag(flag, 6, value); }
    }
    
    // 当前状态
    public  EStageState state  { get; private set; }
    #endregion

    #region Object Management
    void LoadCameraFinish(UnityEngine.Object i_Obj)
    {
        BossCam = (GameObject)(UnityEngine.Object.Instantiate(i_Obj));
    }
    #endregion

    public RoleController player
    {
        get
        {
            if (myRole == null)
            {
                uint roleId = Singleton<Role>.Inst.roleId;
                if (Singleton<Stage>.Inst.IsFightScene() && m_PlayerControlHeroIndex >= 0 && m_PlayerControlHeroIndex < m_FightingTeamHeroIDs.Count)
                {
                    roleId = m_FightingTeamHeroIDs[m_PlayerControlHeroIndex];
                }
                roles.TryGetValue(roleId, out myRole);
            }
            return myRole;
        }
        set
        {
            if (this.kind == EStage.Arena)
            {
                myRole = value;
            }
        }
    }

    private void RunSequeencer()
    {
        if (showQueue.Count > 0)
        {
            StageShow showInfo = showQueue.Peek();

            // 如果不是关闭unitywaiting，而且再过场动画播放时
            if (showInfo.kind != EStageShow.Finished && UIs.Visible<UIWaiting>())
            {
                // 关闭unitywaiting
                if ((showInfo.kind == EStageShow.StageStartShow || showInfo.kind == EStageShow.NewHandStageStart) && m_StageStartDelayWaiting == StageStartType.Normal)
                {
                    UIs.CloseUI<UIWaiting>(UIWaiting.EWaiting.Stage);                   
                }
                else
                {
                    D.Log("Sequeencer UIwating    stageShow.Kind = " + showInfo.kind);
                }
                return;
            }

            // 取出状态
            showQueue.Dequeue();
            switch (showInfo.kind)
            {
                case EStageShow.Sequeencer:
                    if ((ushort)showInfo.parameters[0] == 0)
                    {
                        if (showInfo.parameters[1] != null)
                        {
                            SquencerMgr.ObjectCallBack callback = (SquencerMgr.ObjectCallBack)showInfo.parameters[1];
                            object parameter = (object)showInfo.parameters[2];

                            SquencerMgr.NOPlay(0, null, null, callback, parameter);
                        }
                    }
                    else
                    {
                        // 正在播放过场动画
                        state = EStageState.Movie;

                        // fade出
                        Camera.main.SendMessage("FadeOut");

                        if (Singleton<Setting>.Inst.quality == EQuality.High && QualitySettings.GetQualityLevel() != Consts.Quality_ShortShadow)
                        {
                            QualitySettings.SetQualityLevel(Consts.Quality_ShortShadow);
                        }

                        // 播放过场动画
                        SquencerMgr.ObjectCallBack callback = (SquencerMgr.ObjectCallBack)showInfo.parameters[1];
                        object parameter = (object)showInfo.parameters[2];

                        SquencerMgr.Play((ushort)showInfo.parameters[0], 0, null, null, callback, parameter);                        
                    }
                    break;

                case EStageShow.GeneralRoleAppear:
                    state = EStageState.General;
                    CoroutineMgr.StartCoroutineEx(Generalappear((RoleController)showInfo.parameters[0]));
                    break;

                case EStageShow.GeneralDisappear:
                    state = EStageState.General;
                    UIBattle _UIBattle = UIs.GetUI<UIBattle>();
                    _UIBattle.m_Alpha = false;

                    CoroutineMgr.StartCoroutineEx(GeneralDisappear((uint)showInfo.parameters[0], (uint)showInfo.parameters[1]));
                    break;

                case EStageShow.CreateRole:

                    state = EStageState.End;
                    // 关闭UI
                    UIs.ClearUIStack();
                    UIs.CloseUI<UIBattle>();
                    //进入大厅
                    CoroutineMgr.StartCoroutineEx(Main.ToLobby());

                    break;

                case EStageShow.StageEnd:

                    state = EStageState.End;
                    if (player != null && !player.isDead)
                    {
                        FreezeCamera(player.m_ModelController.bone_CamerTarget.position);
                    }

                    // 关闭UI
                    UIs.CloseUI<UIChat>();

                    // 结束UI
                    UIs.OpenUI<UIStageAward>(showInfo.parameters);

                    m_NOWSLD = null;
                    break;

                case EStageShow.ActivityEnd:

                    state = EStageState.End;
                    if (player != null && !player.isDead)
                    {
                        FreezeCamera(player.m_ModelController.bone_CamerTarget.position);
                    }

                    // 如果为名剑大会
                    if ((byte)showInfo.parameters[0] == 14)
                    {
                        UIs.ClearUIStack(typeof(UIBattle_PVP).ToString());
                        UIs.AddUIStack(typeof(UIArena_Award));
                        // 关闭UIBattle_PVP
                        UIs.CloseUI<UIBattle_PVP>();
                        // 开启大厅并且弹出結算界面
                        FreezeCamera();

                        if (Singleton<CArenaData>.Inst.m_ScenesID == 1)
                        {
                            CoroutineMgr.StartCoroutineEx(Main.ToLobby(UIs.GetUI<UIArena_Award>().LoadMapFinish));
                        }
                        else if (Singleton<CArenaData>.Inst.m_ScenesID == 2)
                        {
                            Main.m_ToMultiplayerEndCall = UIs.GetUI<UIArena_Award>().LoadMapFinish;
                            Singleton<Role>.Inst.SendToEnterCity(Singleton<Stage>.Inst.zoneId);
                        }
                    }
                    if ((byte)showInfo.parameters[0] == 4)
                    {
                        UIs.CloseUI<UIChat>();
                        object[] _Object = new object[] { showInfo.parameters[1], showInfo.parameters[2], showInfo.parameters[3] };

                        UIs.OpenUI<UIIndianaSingleRunReward>(_Object);
                    }
                    break;

                #region NewRoleStage

                case EStageShow.StageStartShow:

                    state = EStageState.StartShow;

                    switch (kind)
                    {
                        case EStage.Arena:
                            Transform t = UIs.GetUI<UIBattle_PVP>().transform;
                            Effect.EndCallback _callAction = new Effect.EndCallback(StartCallback);
                            Effect.Play(5042, false, Consts.Unity_Layer_UI, t, Vector3.zero, Vector3.zero, 1.0f, 1.0f, 0.0f, 0.0f, _callAction);
                            Audio.PlaySound(3006);
                            break;
                        case EStage.GuildChallenge:
                            break;
                        default:
                            Transform _T = UIs.GetUI<UIBattle>().transform;
                            UIs.GetUI<UIBattle>().m_Skillcdlock = false;
                            Effect.EndCallback _callAction2 = new Effect.EndCallback(StartCallback);
                            Effect.Play(5042, false, Consts.Unity_Layer_UI, _T, Vector3.zero, Vector3.zero, 1.0f, 1.0f, 0.0f, 0.0f, _callAction2);
                            Audio.PlaySound(3006);
                            break;
                    }
                    
                    break;

                # endregion

                case EStageShow.StageEndShow:

                    state = EStageState.EndShow;
                    if ((bool)showInfo.parameters[0])
                    {
                        Effect.EndCallback _callAction = new Effect.EndCallback(StageEndShowCallback);
                        Effect.Play(5125, false, Consts.Unity_Layer_UI, Vector3.zero, Vector3.zero, 1.0f, 1.0f, 0.0f, 0.0f, _callAction);
                    }
                    else
                    {
                        Effect.EndCallback _callAction = new Effect.EndCallback(StageEndShowCallback);
                        Effect.Play(5126, false, Consts.Unity_Layer_UI, Vector3.zero, Vector3.zero, 1.0f, 1.0f, 0.0f, 0.0f, _callAction);
                    }
                    break;

                case EStageShow.Finished:

                    Singleton<Stage>.Inst.finished = true;
                    break;
                case EStageShow.CompositeFightEnd:
                    break;

                #region NewHand
                case EStageShow.NewHandStageStart:
                    state = EStageState.Ready;
                    Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(2, 0, true); 
                break;
                # endregion
            }
        }
        else if (!stageUIOpened && stageId != 0)
        {
            // 开启UI
            stageUIOpened = true;
        }
    }

    public void Update()
    {
        // 新手和登入畫面不執行動作
        switch (kind)
        {
            case EStage.Town:
            case EStage.CreateRole:
                return;

            default:
                switch (state)
                {
                    case EStageState.None:
                        break;

                    case EStageState.Loading:
                        break;

                    case EStageState.ChangeScene:
                        ChangePlayerCD -= Time.deltaTime;
                        break;
                    case EStageState.Ready:
                        RunSequeencer();
                        break;

                    case EStageState.Normal:
                        ChangePlayerCD -= Time.deltaTime;
                        RunSequeencer();
                        break;

                    case EStageState.Movie:
                        break;
                    case EStageState.General:
                        break;
                    case EStageState.End:
                        break;
                    case EStageState.StartShow:
                        break;
                    case EStageState.EndShow:
                        break;
                    default: break;
                }

                break;
        }
    }

    public void Initialize()
    {
        if (initialized == true)
        {
            return;
        }

        initialized = true;

        SceneRoot = new GameObject("SceneRoot");
        SceneRoot.transform.localPosition = Vector3.zero;
        SceneRoot.transform.localRotation = Quaternion.identity;
        SceneRoot.transform.localScale = Vector3.one;
        GameObject.DontDestroyOnLoad(SceneRoot);

        ChangeSceneObj = new GameObject("ChangeScene");
        ChangeSceneObj.transform.parent = SceneRoot.transform;
        ChangeSceneObj.transform.localPosition = Vector3.zero;
        ChangeSceneObj.transform.localRotation = Quaternion.identity;
        ChangeSceneObj.transform.localScale = Vector3.one;

        skillRoot = new GameObject("SkillRoot");
        skillRoot.transform.localPosition = Vector3.zero;
        skillRoot.transform.localRotation = Quaternion.identity;
        skillRoot.transform.localScale = Vector3.one;
        GameObject.DontDestroyOnLoad(skillRoot);

        roleRoot = new GameObject("RoleRoot");
        roleRoot.transform.localPosition = Vector3.zero;
        roleRoot.transform.localRotation = Quaternion.identity;
        roleRoot.transform.localScale = Vector3.one;
        GameObject.DontDestroyOnLoad(roleRoot);

        emptyRole = RoleController.MakePrefab();
        emptyRole.transform.parent = roleRoot.transform;
        emptyRole.transform.localPosition = Vector3.zero;
        emptyRole.transform.localRotation = Quaternion.identity;
        emptyRole.transform.localScale = Vector3.one;
        rolePool = new ResourceManagement.MonoBehaviourPool<RoleController>(roleRoot.transform, INIT_POOL_NUM, emptyRole, Vector3.zero, Quaternion.identity);

        roleArray = new IndexArray<RoleController>(INIT_POOL_NUM, ARRAY_INC_NUM);
    }

    public void UpdateQuality(EQuality quality)
    {
        switch (quality)
        {
            case EQuality.Low:
                playerLimit = ROLE_LIMIT_LOW;
                break;
            case EQuality.Medium:
                playerLimit = ROLE_LIMIT_MEDIUM;
                break;
            case EQuality.High:
                playerLimit = ROLE_LIMIT_HIGH;
                break;
            default:
                playerLimit = 0;
                break;
        }

        if (this.kind == EStage.Town)
        {
            if (playerLimit > 0 && visiblePlayers.Count > playerLimit)
            {

                visiblePlayers.Sort(SortVisiblePlayer);
                for (int i = visiblePlayers.Count - 1; i >= 0; i--)
                {
                    RoleController rc;
                    if (!roles.TryGetValue(visiblePlayers[i], out rc))
                    {
                        visiblePlayers.RemoveAt(i);
                        continue;
                    }

                    EObject kind = rc.kind;
                    Appearance appearance = rc.appearance;
                    Vector3 position = rc.position;
                    Quaternion rotation = rc.rotation;
                    bool showApproach = rc.showApproach;
                    List<SkillSaveData> skills = new List<SkillSaveData>(rc.skills);
                    List<ushort> status = new List<ushort>(rc.status);

                    RoleDisappear(visiblePlayers[i]);
                    RoleAppear(kind, appearance, position, rotation, showApproach, false, false, skills, status);

                    if (visiblePlayers.Count <= playerLimit)
                    {
                        break;
                    }
                }
            }
            else if (playerLimit == 0 || visiblePlayers.Count < playerLimit)
            {
                if (invisiblePlayers.Count > 0)
                {
                    List<uint> tempList = new List<uint>(invisiblePlayers.Keys);
                    tempList.Sort(SortVisiblePlayer);
                    for (int i = 0; i < tempList.Count; i++)
                    {
                        BaseRoleController br;
                        if (!invisiblePlayers.TryGetValue(tempList[i], out br))
                        {
                            continue;
                        }

                        EObject kind = br.kind;
                        Appearance appearance = br.appearance;
                        Vector3 position = br.position;
                        Quaternion rotation = br.rotation;
                        bool showApproach = br.showApproach;
                        List<SkillSaveData> skills = new List<SkillSaveData>(br.skills);
                        List<ushort> status = new List<ushort>(br.status);

                        RoleDisappear(tempList[i]);
                        RoleAppear(kind, appearance, position, rotation, showApproach, false, false, skills, status);

                        if (playerLimit > 0 && visiblePlayers.Count >= playerLimit)
                        {
                            break;
                        }
                    }
                }
            }
        }
    }

    private int SortVisiblePlayer(uint roleIdA, uint roleIdB)
    {
        if (Singleton<Social>.Inst.GetFriendIndex(roleIdA) != 0 && Singleton<Social>.Inst.GetFriendIndex(roleIdB) == 0)
        {
            return -1;
        }
        else if (Singleton<Social>.Inst.GetFriendIndex(roleIdA) == 0 && Singleton<Social>.Inst.GetFriendIndex(roleIdB) != 0)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

	// 更改場景進入
	public void ChangeStage(ushort stageId, ushort zoneId = 0, ushort activityId = 0)
	{
		if (m_DicUsingScene == null)
		{
			m_DicUsingScene = new QueueDictionary<ushort,GameObject>();
		}
		StageLogicData tempStageLogicData = Singleton<Data>.Inst.m_DicStageLogicData[Singleton<Data>.Inst.stageData[stageId].m_StageBranchId];
		
		D.LogWarning("Change Stage[" + stageId.ToString() + "] Region[" + zoneId.ToString() + "]!! ");
		state       = EStageState.Loading;
		showQueue.Clear();

		StageData stageData = Singleton<Data>.Inst.stageData != null && Singleton<Data>.Inst.stageData.ContainsKey (stageId) ? Singleton<Data>.Inst.stageData [stageId] : new StageData ();

		bool reloadScene = this.stageId != stageId;		// 是否加載新場景(stage換就會!!)
		kind 		 = (EStage)stageData.m_StageType;	// 戰鬥類型
		this.stageId = stageId;							// 更改stageId
		
		// 如果沒給就設成現在活動內容
		if (zoneId == 0) zoneId = Singleton<Stage>.Inst.zoneId;							
		
		this.zoneId 	 		= zoneId;				// 儲存分流Region
		this.sceneId        	= tempStageLogicData.sceneId;
		this.plantId 	 		= tempStageLogicData.plantId;
		this.phase          	= 0;
		this.stageUIOpened 		= false;
		
		if (reloadScene)
		{
			UIs.CloseUI<UIWaiting>(UIWaiting.EWaiting.ForceClose);
			UIs.OpenUI<UIWaiting>(UIWaiting.EWaiting.Stage, Text.Get(stageData.m_LoadingTip));
			showAchieveTip 	= false;
			OnChangeStage();	
			CoroutineMgr.StopAllCustomCoroutineEx(this);
			CoroutineMgr.StartCoroutineEx(LoadStage(stageData, reloadScene), null, this);						
		}
	}

    private void StartCallback()
    {
        player.m_ModelController.ShowDirection = true;

        if (showQueue.Count == 0)
        {
            BattleManager.Inst.ReadyToGo(true);
            player.AI.InputManualCommand(ECommandType.None, Vector3.zero);
            state = EStageState.Normal;
            switch (kind)
            {
                case EStage.Arena:
                    UIBattle_PVP _UIBattle_PVP = UIs.GetUI<UIBattle_PVP>();
                    if (_UIBattle_PVP != null && _UIBattle_PVP.isVisible == true)
                    {
                        _UIBattle_PVP.StartRoar();
                    }
                    break;
                case EStage.GuildChallenge:
                    break;
                default:
                    NewHandTip_Charged();
                    break;
            }
        }
        else
        {
            state = EStageState.Ready;
        }
    }

    public IEnumerator WaitStart()
    {
        yield return new WaitForSeconds(1.8f);

        while (BattleManager.Inst.m_bPhaseInit != true)
        {
            yield return new WaitForSeconds(0.2f);
            yield return null;
        }

        var _UI_Battle = UIs.GetUI<UIBattle>();

        if (showQueue.Count == 0)
        {
            SetCamera(true);
            BattleManager.Inst.ReadyToGo(true);
            player.AI.InputManualCommand(ECommandType.None, Vector3.zero);
            state = EStageState.Normal;

            _UI_Battle.m_Skillcdlock = false;

            if (stageId == 102)
            {
                Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.FristBattle_06_Attack);
            }
        }
        else
        {
            state = EStageState.Ready;
        }
        if (_UI_Battle.m_Pause == true)
        {
            _UI_Battle.OnClick_Pause();
        }
    }
	#region Scene Method
    #region For Duplicating

    // 更換場景
    public IEnumerator changeSceneINStage()
    {
        // 如果場景不同，切換新場景
        if (m_NOWSLD != null && sceneId != m_NOWSLD.sceneId)
        {
            m_DicUsingScene.Restraint(0);

            // 準備場景
            yield return CoroutineMgr.StartCoroutineEx(PreLoadStage(m_NOWSLD)).coroutine;

            // 顯示場景
            if (m_DicUsingScene.ContainsKey (m_NOWSLD.sceneId))
            {
                PlantController.current.Finalization();
                plantObjects.Clear();
                plantObjectSearchTable.Clear();

                GameObject _GObj = m_DicUsingScene.Get(m_NOWSLD.sceneId);
                
                plantId = m_NOWSLD.plantId;
                _GObj.transform.localPosition = Vector3.zero;
                _GObj.SetActive(true);

                PlantController.current.LoadPlantAsync(plantId, this);
            }
            sceneId = m_NOWSLD.sceneId;
            yield return null;
        }
    }
    #endregion

    #region Other

    public void FreezeCamera()
    {
        Transform target = m_Blockhead_Remanber ? m_CameraBlockhead[0] : m_CameraBlockhead[1];
        m_Blockhead_Remanber = !m_Blockhead_Remanber;

        target.position = CameraController.Inst.lookTarget.position;
        CameraController.Inst.lookTarget = target;
    }

    //凍結攝影機
    public void FreezeCamera(Vector3 iPOS, bool move = false, float itime = 1)
    {
        Transform target = m_Blockhead_Remanber ? m_CameraBlockhead[0] : m_CameraBlockhead[1];
        m_Blockhead_Remanber = !m_Blockhead_Remanber;

        target.position = iPOS;
        if (move)
        {
            CameraController.Inst.CameraWanPath(ECameraStatus.PlayRole,target, m_NOWSLD.cameraRotation, m_NOWSLD.cameraAngle, m_NOWSLD.cameraDistance, m_NOWSLD.WideAngel, true, itime);
        }
        else
        {
            CameraController.Inst.ReplaceCameraTransform(target);
        }
    }

    // 設定攝影機
    public void SetCamera(bool Cammove =false , RoleController iTarget = null)
    {
        if (iTarget == null)
        {
            if (m_NOWSLD == null || player == null)
            {
                return;
            }
        }
        if (this.kind == EStage.Arena && iTarget != null)
        {
            player = iTarget;
        }

        if(iTarget == null)
        {
            iTarget = player;
        }

            CameraController.Inst.CameraWanPath(ECameraStatus.PlayRole, iTarget.m_ModelController.bone_CamerTarget, m_NOWSLD.cameraRotation, m_NOWSLD.cameraAngle, m_NOWSLD.cameraDistance, m_NOWSLD.WideAngel, Cammove);
    }

    // 顯示場景
    public void ShowChangeScene(EStaticScene iSceneID, bool iShow = true ,bool iDestroy = false)
    {
        if (CameraController.Inst.m_IsCameraWanPathCalculate)
        {
            CameraController.Inst.EndCameraWanPathCalculate();
        }
        if (iDestroy)
        {
            PlantController.current.Finalization();
            plantObjects.Clear();
            plantObjectSearchTable.Clear();
        }

        for (int i = 0; i < m_PreviousScene.Count; i++)
        {
            if (m_PreviousScene[i].name.Substring(7, m_PreviousScene[i].name.Length - 7) == iSceneID.ToString())
            {
                m_PreviousScene[i].SetActive(iShow);
                D.Log("場景:" + iSceneID.ToString() + "顯示:" +  iShow);
                if (iDestroy)
                {
                    GameObject gameObject = m_PreviousScene[i];
                    m_PreviousScene.Remove(m_PreviousScene[i]);
                    if (!m_PreviousScene.Contains(gameObject))
                    {
                        GameObject.Destroy(gameObject);
                    }
                }
            }
        }
        if (iSceneID == EStaticScene.City && iShow)
        {
            foreach(RoleController role in roles.Values)
            {
                role.transform.position = Stage.Inst.GetFloorPosition(role.transform.position, role.characterController.radius, role.roleState == ERoleState.Static);
            }
        }
        if (iDestroy && iSceneID == EStaticScene.World)
        {
            Singleton<WorldMapMgr>.Inst.ResetWorldMapUI();
        }
    }

    // 轉換場景
    public IEnumerator ChangeScene(EStaticScene iSceneID,ushort i_stageID=0,ushort i_zoneId=0,ushort i_activityId=0)
    {
        Singleton<Stage>.Inst.ResetStage();
        zoneId     = i_zoneId;
        stageId    = i_stageID;
        if(i_stageID!=0)
              m_NOWSLD   = Singleton<Data>.Inst.m_DicStageLogicData[Singleton<Data>.Inst.stageData[i_stageID].m_StageBranchId];
        kind       = EStage.Town;
        UIs.OpenUI<UIWaiting>(UIWaiting.EWaiting.Stage);
        CameraController.Inst.ShowCamera(false, 0.01f, 1000);     
		CombineManager.Release_AllCombinedModel ();
		//載入場景
        int tempHasDone = 0;
        int tempTarget = 0;

        if (m_PreviousScene != null)
        {
            for (int _i = 0; _i < m_PreviousScene.Count; _i++)
            {
                if (m_PreviousScene[_i].name.Substring(7, m_PreviousScene[_i].name.Length - 7) == iSceneID.ToString())
                {
                    tempHasDone = 1;
                    tempTarget = _i;
                    m_PreviousScene[_i].SetActive(true);
                }
                else
                {
                    m_PreviousScene[_i].SetActive(false);

                }
            }
        }
        else
        {
            m_PreviousScene = new List<GameObject>();
        }
        OnChangeStage();
        if (tempHasDone == 0)
        {
            yield return CoroutineMgr.StartCoroutineEx(LoadScene(iSceneID), null, this).coroutine;
            yield return null;
            tempTarget = m_PreviousScene.Count - 1;
        }
        m_Scene = m_PreviousScene[tempTarget];
        D.Log("-----載入場景-完成-----");

        if (iSceneID == EStaticScene.City)
        {
            foreach(var role in roles.Values)
            {
                role.OnStageLoadEnd();
            }
            BattleManager.Inst.LoadStageFinish ();
        }

        m_ModelEndCallBack = 0;
        m_UINPCID = new List<uint>();
        switch (iSceneID)
        {
            case EStaticScene.Lobby:
                m_IsTownSize = EStaticScene.Lobby;
                m_NPCMax = 12;
                break;
            case EStaticScene.City:
                m_IsTownSize = EStaticScene.City;
                m_NPCMax = 6;
                break;
            case EStaticScene.World:
                m_IsTownSize = EStaticScene.World;
                break;
        }

        if (i_stageID != 0)
        {
            PlantController.current.LoadPlantAsync(m_NOWSLD.plantId, this);
            while (RMS.loadingScene || PlantController.loadingPlant)
            {
                yield return null;
            }
        }
        D.Log("-----載入種植-完成-----");

        // 燈光設定
        switch (iSceneID)
        {
            case EStaticScene.Login:
                yield return CoroutineMgr.StartCoroutineEx(LightMapManager.m_Self.ShowLightMapHolder((ushort)iSceneID, 1)).coroutine;
                break;
            case EStaticScene.Lobby:
                m_Lobby = m_PreviousScene[tempTarget];

                yield return CoroutineMgr.StartCoroutineEx(LightMapManager.m_Self.ShowTimeLightMapHolder((ushort)iSceneID)).coroutine;
                break;
            case EStaticScene.City:
                yield return CoroutineMgr.StartCoroutineEx(LightMapManager.m_Self.ShowTimeLightMapHolder((ushort)iSceneID)).coroutine;
                break;
            default:
                yield return CoroutineMgr.StartCoroutineEx(LightMapManager.m_Self.ShowLightMapHolder((ushort)iSceneID, 1)).coroutine;
                break;
        }
        yield return null;
        D.Log("-----設定LinghtMap-完成-----");

        Vector2 m_Reval = new Vector2();
        switch (iSceneID)
        {
            case EStaticScene.Login:
                m_Reval = new Vector2(0.3f, 2207.41f);

                // 逐繞登入畫面
                if (UIs.GetUI<UILogin>().m_IsPlayWhiteBG == true)
                {
                    CameraController.Inst.CameraWanPath(ECameraStatus.Scene, Extension.FindChild(m_PreviousScene[tempTarget], "PosPoint").transform, 0, 60, 10, 22, false);
                    CameraController.Inst.CameraWanPath(ECameraStatus.Scene, Extension.FindChild(m_PreviousScene[tempTarget], "LookAtPoint").transform, 0, 3, 10, 22, true, 5);
                    CoroutineMgr.StartCoroutineEx(UIs.GetUI<UILogin>().PlayWhiteBG());
                }
                // 直接顯示
                else
                {
                    CameraController.Inst.CameraWanPath(ECameraStatus.Scene, Extension.FindChild(m_PreviousScene[tempTarget], "LookAtPoint").transform, 0, 3, 10, 22, false);
                }

                break;
            case EStaticScene.Lobby:
                m_Reval = new Vector2(0.3f, 1000f);
                if (CameraController.Inst.m_IsLoginToLobby)
                {
                    if (UIs.GetUI<UIJoystick>().m_2DDrag.GetComponent<SpringPanel>() != null)
                    {
                        UIs.GetUI<UIJoystick>().m_2DDrag.GetComponent<SpringPanel>().enabled = false;
                    }
                    UIs.GetUI<UIJoystick>().m_2DDrag.clipOffset = new Vector2(1320, 0);
                    UIs.GetUI<UIJoystick>().m_2DDrag.gameObject.transform.localPosition = new Vector3(-1320, 0, 0);
                    CameraController.Inst.m_IsLoginToLobby = false;
                }
                yield return null;
                if (CameraController.Inst.m_WanPathObj == null)
                {
                    CameraController.Inst.InitSetWanPath();
                }
                else if (UIMain.m_UIState == ERenderKind.LookNPC && UIs.GetUI<UIMain>() != null && UIs.GetUI<UIMain>().m_Main_ClickNPC != null)
                {
                    UIs.GetUI<UIMain>().m_Main_ClickNPC.GetComponent<RoleController>().OnClickOpenUI();
                }
                else
                {
                    CameraController.Inst.CameraWanPath(ECameraStatus.CameraWanPath, CameraController.Inst.m_WanPathObj.transform, CameraController.Inst.m_WanPathObj.transform.localRotation.eulerAngles.y, 4, 10, 21, false);
                }
                break;
            case EStaticScene.City:
                while (player == null)
                {
                    yield return null;
                }
                while (player.m_ModelController.bone_CamerTarget == null)
                {
                    yield return null;
                }
                SetCamera(false);
                break;
        }

        D.Log("-----設定攝影機-完成-----");
        yield return null;

        if (m_Reval == Vector2.zero)
        {
            CameraController.Inst.ShowCamera(true, 0.01f, 1000);
        }
        else
        {
            CameraController.Inst.ShowCamera(true, m_Reval.x, m_Reval.y);
        }

        D.Log("-----燈光指定-完成-----");

        if (iSceneID != EStaticScene.World)
        {
            UIs.CloseUI<UIWaiting>(UIWaiting.EWaiting.Stage);
        }

        D.Log("------------ID: " + Singleton<Stage>.Inst.stageId.ToString() + " ; " + "目前分流: " + Singleton<Stage>.Inst.zoneId.ToString());
    }

    // NPC模型載入完成
    public void ModelEndCallBack(RoleController iRole)
    {
        m_ModelEndCallBack++;
        D.Log("------------" + iRole.roleId + "完成" + m_ModelEndCallBack + "/" + m_NPCMax + "---------");
        if (m_ModelEndCallBack < m_NPCMax)
        {
            return;
        }
        InitNPC(false);
    }

    // 初始化場景NPC
    public void InitNPC(bool iBool = false)
    {
        if (!iBool)
        {
            UIMain.m_SecneNpcList = new Dictionary<EInterFaceKind, UIMain.SceneNpcData>();
        }
        for (int i = 0; i < m_NPCMax; i++)
        {
            RoleController npc = roles[m_UINPCID[i]];
            UIMain.SceneNpcData sceneNpc = new UIMain.SceneNpcData();
            UINpcData uiNpcData = Singleton<Data>.Inst.m_UINpcData[Singleton<Data>.Inst.npcData[npc.appearance.npcId].AIID];
            bool isActive = uiNpcData.HUDShow != 0;
            if (!iBool)
            {
                if (uiNpcData.Year != 0)
                {
                    string dateText = uiNpcData.Year + "/" + uiNpcData.Month.ToString("00") + "/" + uiNpcData.Day.ToString("00");
                    DateTime endDate = DateTime.ParseExact(dateText, "yyyy/MM/dd", null);
                    if (Singleton<Role>.Inst.serverDateTime > endDate)
                    {
                        uiNpcData.HUDShow = 0;
                        isActive = false;
                    }
                }
                if (uiNpcData.Method == EInterFaceKind.DirectPurchaseWarriorFeatures)
                {
                    GameObject model = npc.m_ModelController.m_Model;
                    Singleton<Warrior>.Inst.DirectPurchaseUpdate();
                    ushort heroId = Singleton<Warrior>.Inst.m_DirectPurchaseID;
                    if (heroId != 0)
                    {
                        if (model.GetComponent<MNewRoleManager>() == null)
                        {
                            model.AddComponent<MNewRoleManager>();
                        }
                        model.GetComponent<MNewRoleManager>().m_RoleStar = (byte)Singleton<Data>.Inst.npcData[npc.npcId].scale;
                        model.GetComponent<MNewRoleManager>().Init(heroId, EModelKind.Hero, model.transform, 8, 1, false);
                        int scale = Singleton<Data>.Inst.npcData[npc.npcId].scale;
                        float heightRate = 1f;
                        switch (Singleton<Data>.Inst.m_HeroData[(byte)heroId].AnimatorIndex)
                        {
                            case ESkeleton.Big:
                                heightRate = 1.2f;
                                break;
                            case ESkeleton.Man:
                                heightRate = 1.05f;
                                break;
                            case ESkeleton.Woman:
                                heightRate = 1f;
                                break;
                            default:
                                heightRate = 1f;
                                break;
                        }
                        heightRate *= scale / 100f;
                        npc.hudAnchor.transform.localPosition = Vector3.up * (npc.appearance.height * heightRate);
                        npc.appearance.name = Function.GetHeroName(heroId, false, true);
                    }
                }
            }
            if (uiNpcData.Method == EInterFaceKind.DirectPurchaseWarriorFeatures && Singleton<Warrior>.Inst.m_DirectPurchaseID == 0)
            {
                uiNpcData.HUDShow = 0;
                isActive = false;
            }
            sceneNpc.m_UINpcDataID = Singleton<Data>.Inst.npcData[npc.appearance.npcId].AIID;
            sceneNpc.m_ModelController = npc.GetComponent<ModelController>();
            sceneNpc.m_HUDController = sceneNpc.m_ModelController.m_HUDController;
            sceneNpc.m_IsActive = isActive;
            sceneNpc.SetActive(isActive, uiNpcData.HUDShow);
            if (!iBool)
            {
                if (uiNpcData.HUDShow == 1 || uiNpcData.Method == EInterFaceKind.DirectPurchaseWarriorFeatures)
                {
                    sceneNpc.m_ModelController.renderer.enabled = false;
                    sceneNpc.m_ModelController.ShowShadow = false;
                }
                BoxCollider box = null;
                if (sceneNpc.m_ModelController.GetComponent<BoxCollider>() == null)
                {
                    box = Extension.AddComponent<BoxCollider>(sceneNpc.m_ModelController);
                }
                else
                {
                    box = sceneNpc.m_ModelController.GetComponent<BoxCollider>();
                }
                Vector3 sign = new Vector3(uiNpcData.BoxC_X > 9000 ? -1 : 1, uiNpcData.BoxC_Y > 9000 ? -1 : 1, uiNpcData.BoxC_Z > 9000 ? -1 : 1);
                box.size = new Vector3(uiNpcData.BoxC_X * 0.01f * sign.x + (sign.x < 0 ? 90 : 0), uiNpcData.BoxC_Y * 0.01f * sign.y + (sign.y < 0 ? 90 : 0), uiNpcData.BoxC_Z * 0.01f * sign.z + (sign.z < 0 ? 90 : 0));
                sign = new Vector3(uiNpcData.Offset_X > 9000 ? -1 : 1, uiNpcData.Offset_Y > 9000 ? -1 : 1, uiNpcData.Offset_Z > 9000 ? -1 : 1);
                box.center = new Vector3(uiNpcData.Offset_X * 0.01f * sign.x + (sign.x < 0 ? 90 : 0), uiNpcData.Offset_Y * 0.01f * sign.y + (sign.y < 0 ? 90 : 0), uiNpcData.Offset_Z * 0.01f * sign.z + (sign.z < 0 ? 90 : 0));
                UIMain.m_SecneNpcList.Add(uiNpcData.Method, sceneNpc);
            }
            sceneNpc.m_ModelController.GetComponent<RoleController>().m_InterFaceKind = Singleton<Data>.Inst.m_UINpcData[sceneNpc.m_UINpcDataID].Method;
        }
    }

    // 返回城鎮
    public IEnumerator ChangeToTown(Main.FinishCallBack iCallBack = null)
    {
        if (Singleton<Stage>.Inst.m_IsTownSize == EStaticScene.Lobby)
        {
            CoroutineMgr.StartCoroutineEx(Main.ToLobby(iCallBack));
            yield return null;
        }
        else if (Singleton<Stage>.Inst.m_IsTownSize == EStaticScene.City)
        {
            if (iCallBack != null)
            {
                Main.m_ToMultiplayerEndCall = iCallBack;
            }
            Singleton<Role>.Inst.SendToEnterCity(Singleton<Stage>.Inst.zoneId);
            yield return null;
        }
        else if (Singleton<Stage>.Inst.m_IsTownSize == EStaticScene.World)
        {
            if (Singleton<WorldMap>.Inst.m_EnterFromScene == EStaticScene.City)
            {
                Main.state = EScene.Multiplayer;
                yield return CoroutineMgr.StartCoroutineEx(Singleton<Stage>.Inst.ChangeScene(EStaticScene.World)).coroutine;
            }
            if (Singleton<WorldMap>.Inst.m_EnterFromScene == EStaticScene.Lobby)
            {
                yield return CoroutineMgr.StartCoroutineEx(Main.ToLobby(null)).coroutine;
            }
            UIs.ClearUIStack(typeof(UIWorldMap));
            Singleton<WorldMap>.Inst.ContinueWorldEvent();
            UIs.CloseUI<UIStageAward>();
            UIs.CloseUI<UIStageAwardAct>();
        }
    }

    // 載入靜態場景
    public IEnumerator LoadScene(EStaticScene iSceneID)
    {
        yield return true;
        RMSUnityObject _Obj = new RMSUnityObject();
        GameObject _Gbj = null;
        yield return CoroutineMgr.StartCoroutineEx(RMS.LoadSceneResource((ushort)iSceneID, _Obj, this), null, this).coroutine;
        if (_Obj.data != null)
        {
            _Gbj = UnityEngine.Object.Instantiate(_Obj.data) as GameObject;
            _Gbj.name = Hierarchy_Scene_Prefix + iSceneID.ToString();
            Transform _View = Extension.FindChild(_Gbj, "MAP/View");
            Renderer _Renderer = null;
            if (_View != null)
            {
                for (int i = 0; i < _View.childCount; i++)
                {
                    _Renderer = _View.GetChild(i).renderer;
                    if (_Renderer != null)
                    {
                        _Renderer.material.shader = Shader.Find(_Renderer.material.shader.name);
                    }
                    for (int j = 0; j < _View.GetChild(i).childCount; j++)
                    {
                        _Renderer = _View.GetChild(i).GetChild(j).renderer;
                        if (_Renderer != null)
                        {
                            _Renderer.material.shader = Shader.Find(_Renderer.material.shader.name);
                        }
                    }
                }
            }
            _Gbj.transform.localPosition = Vector3.zero;
            _Gbj.transform.parent = ChangeSceneObj.transform;
            _Gbj.transform.localScale = Vector3.one;
        }
        yield return Resources.UnloadUnusedAssets();
        GC.Collect();
        m_PreviousScene.Add(_Gbj);
    }

    // 預先載入關卡場景
    public IEnumerator PreLoadStage(StageLogicData iSLD)
    {
        RMSUnityObject _Obj = new RMSUnityObject();
        if (!m_DicUsingScene.ContainsKey(iSLD.sceneId))
        {
            if (m_tileHandlerHelper != null)
            {
                UnityEngine.Object.Destroy(m_tileHandlerHelper.gameObject);
            }
            GC.Collect();
            yield return CoroutineMgr.StartCoroutineEx(RMS.LoadSceneResource(iSLD.sceneId, _Obj, this), null, this).coroutine;
            if (_Obj.data != null)
            {
                GameObject _Gbj = UnityEngine.Object.Instantiate(_Obj.data) as GameObject;
                m_Scene = _Gbj;
                yield return CoroutineMgr.StartCoroutineEx(LightMapManager.m_Self.ShowLightMapHolder(iSLD.sceneId, iSLD.LightMap)).coroutine;
                _Gbj.name = Hierarchy_Scene_Prefix + iSLD.sceneId.ToString();
                Transform _View = Extension.FindChild(_Gbj, "MAP/View");
                Renderer _Renderer = null;
                MSceneTextureMgr _MTM = _Gbj.GetComponent<MSceneTextureMgr>();
                if (_View != null)
                {
                    for (int i = 0; i < _View.childCount; i++)
                    {
                        _Renderer = _View.GetChild(i).renderer;
                        if (_Renderer != null)
                        {
                            _Renderer.material.shader = Shader.Find(_Renderer.material.shader.name);
                        }
                    }
                }
                _Gbj.transform.parent = SceneRoot.transform;
                _Gbj.transform.localScale = Vector3.one;
                m_DicUsingScene.Enqueue(iSLD.sceneId, _Gbj);
                if (_MTM)
                {
                    while (!_MTM.m_IsLoadFinish)
                    {
                        yield return null;
                    }
                }
            }
        }
    }

    // 載入關卡
    public IEnumerator LoadStage(StageData stageData, bool reloadScene)
    {
        if (reloadScene)
        {
            RMSUnityObject _Obj = new RMSUnityObject();
            StageLogicData _SLD;
            if (Singleton<Data>.Inst.m_DicStageLogicData.ContainsKey(stageData.m_StageBranchId))
            {
                _SLD = Singleton<Data>.Inst.m_DicStageLogicData[stageData.m_StageBranchId];
            }
            else
            {
                _SLD = new StageLogicData();
            }
            CameraController.Inst.ShowCamera(false, 0.01f, 1000);

            if (reloadScene && !m_DicUsingScene.ContainsKey(_SLD.sceneId))
            {
                yield return CoroutineMgr.StartCoroutineEx(RMS.LoadSceneResource(_SLD.sceneId, _Obj, this), null, this).coroutine;
                if (_Obj.data != null)
                {
                    GameObject _Gbj = UnityEngine.Object.Instantiate(_Obj.data) as GameObject;
                    if (_SLD.LightMap != 0)
                    {
                        m_Scene = _Gbj;
                        yield return CoroutineMgr.StartCoroutineEx(LightMapManager.m_Self.ShowLightMapHolder(_SLD.sceneId, _SLD.LightMap)).coroutine;
                    }
                    _Gbj.name = Hierarchy_Scene_Prefix + sceneId.ToString();
                    Transform _View = Extension.FindChild(_Gbj, "MAP/View");
                    Renderer _Renderer = null;
                    if (_View != null)
                    {
                        for (int i = 0; i < _View.childCount; i++)
                        {
                            _Renderer = _View.GetChild(i).renderer;
                            if (_Renderer != null)
                            {
                                _Renderer.material.shader = Shader.Find(_Renderer.material.shader.name);
                            }
                        }
                    }
                    _Gbj.transform.localPosition = Vector3.zero;
                    _Gbj.transform.parent = SceneRoot.transform;
                    _Gbj.transform.localScale = Vector3.one;
                    _Gbj.SetActive(true);
                    m_DicUsingScene.Enqueue(_SLD.sceneId, _Gbj);
                }
            }

            PlantController.current.LoadPlantAsync(plantId, this);
            while (RMS.loadingScene || PlantController.loadingPlant)
            {
                yield return null;
            }
            CameraController.Inst.ShowCamera(true, 0.01f, 1000);
            yield return Resources.UnloadUnusedAssets();
            GC.Collect();

            if (kind == EStage.Town)
            {
                UpdateMissionNpcVisible(false);
            }
            if (_SLD.music != 0)
            {
                Audio.PlayMusic(_SLD.music);
            }
            if (AstarPath.active != null && AstarPath.active.astarData != null && AstarPath.active.astarData.recastGraph != null)
            {
                if (m_tileHandlerHelper == null)
                {
                    m_tileHandlerHelper = new GameObject("TileHandlerHelper").AddComponent<TileHandlerHelper>();
                }
                else
                {
                    m_tileHandlerHelper.gameObject.SetActive(true);
                }
                m_tileHandlerHelper.updateInterval = 1;
            }
            foreach (var role in roles.Values)
            {
                role.OnStageLoadEnd();
            }
            BattleManager.Inst.LoadStageFinish();
            ShowGuide();

            cameraAngle = _SLD.cameraAngle;
            cameraRotation = _SLD.cameraRotation;
            cameraDistance = _SLD.cameraDistance;
            cameraView = _SLD.WideAngel;

            switch ((EStage)stageData.m_StageType)
            {
                case EStage.Town:
                    CoroutineMgr.StartCoroutineEx(Main.ToLobby(null));
                    if (Singleton<Data>.Inst.townData != null && Singleton<Data>.Inst.townData.ContainsKey((int)stageData.m_Area))
                    {
                        foreach (var key in Singleton<Data>.Inst.townData[(int)stageData.m_Area].Keys)
                        {
                            TextureManager.Load("Puzzle_" + stageData.m_Area.ToString() + key.ToString("000"), null, null);
                        }
                    }
                    break;
                case EStage.CreateRole:
                    break;
            }

            finished = false;
            CameraController.Inst.lerpMove = false;
            m_NOWSLD = _SLD;
            yield return new WaitForSeconds(1.0f);

            SetCamera(false);
            if (m_CameraBlockhead[0] == null)
            {
                m_CameraBlockhead[0] = new GameObject("MadebyCode1").transform;
            }
            if (m_CameraBlockhead[1] == null)
            {
                m_CameraBlockhead[1] = new GameObject("MadebyCode2").transform;
            }
            if (BossCam == null)
            {
                RMS.LoadEx<GameObject>("BossDebut", new EndEvent(LoadCameraFinish));
            }

            switch (kind)
            {
                case EStage.Quest:
                case EStage.Activity_AtkCity:
                case EStage.NewHand:
                case EStage.ChipPlunder:
                case EStage.WorldRandomEvent:
                case EStage.Activity_BattleWL:
                    UIs.GetUI<UIBattle>().SETALL(stageData);
                    break;
                case EStage.Arena:
                    UIs.GetUI<UIBattle_PVP>().SetAll(stageData);
                    break;
                case EStage.GuildChallenge:
                    PlayStageShow(EStageShow.StageStartShow);
                    m_StageStartDelayWaiting = StageStartType.Normal;
                    break;
            }
            state = EStageState.Ready;
        }
        yield return null;
    }

    public void OnChangeStage()
    {
        lastCreateRoleId = uint.MaxValue;

        waitForRevive = false;
        waitForEnd    = false;

        GeneralRoleController = null;
        ProtectRoleController = null;

        foreach (CoroutineMgr.CoroutineEx ce in rolesDisappearing.Values)
        {
            ce.Stop();
        }
        rolesDisappearing.Clear();

        foreach ( BaseRoleController br in invisiblePlayers.Values)
        {
            GameObject.Destroy(br.gameObject);
        }
        invisiblePlayers.Clear();
        visiblePlayers.Clear();

        if (roleArray != null)
        {
            for (int i = 0; i < roleArray.Count; i++)
            {
                RoleController instance = roleArray[i];
                rolePool.PoolObject(instance);
            }
            roleArray.Clear();
        }
        roles.Clear();
        rolesNpcStageId.Clear();
        rolesNpcId.Clear();
        rolesOwnerId.Clear();
        rolesForceId.Clear();

        m_FightingTeamHeroIDs.Clear();
        m_PlayerControlHeroIndex = -1;
        myRole = null;

        uint[] skillKeys = new uint[skillObjects.Count];
        skillObjects.Keys.CopyTo(skillKeys, 0);
        for (int i = 0; i < skillKeys.Length; i++)
        {
            CoroutineMgr.StartCoroutineEx(SkillDisappear(skillKeys[i]));
        }

        PlantController.current.Finalization();
        plantObjects.Clear();
        plantObjectSearchTable.Clear();
        TreasureController.ClearCache();
        Effect.ClearAllData();
        SquencerMgr.Clear();
        SquencerMgr.ClearSeqData();
        SquencerMgr.ClearPreLoadData();
        ClearHUDNumber();

        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    public void ClearHUDNumber()
    {
        UIHUD _UI_HUD = UIs.GetUI<UIHUD>();
        if ( _UI_HUD != null )
        {
            _UI_HUD.ClearHUDNumber();
        }
    }

    // 附近出現角色
    public void DecodeNpcAppear(Packet packet, bool showApproach)
    {
        uint roleId = packet.Get<uint>(0);

        NpcAppearanceData appearanceData;
        List<ushort> status;
        Vector3 position;

        if (!NpcAppearanceData.AnalysePacket(packet, out appearanceData, out status, out position))
        {
            return;
        }
        Quaternion rotation = Quaternion.identity;
        if (PlantController.data != null && appearanceData.plantId > 0 && appearanceData.plantId <= PlantController.data.objects.Count)
        {
            rotation = PlantController.data.objects[(int)appearanceData.plantId - 1].rotation;
        }
        List<ushort>sstatus = status;
        RoleAppear(EObject.Npc, new Appearance(roleId, appearanceData), position, rotation, showApproach, false, false,null, sstatus);
    }

    // 附近出現角色
    public void DecodeRoleAppear(Packet packet)
    {
        uint roleId = packet.Get<uint>(0);

        AppearanceData appearanceData;
        List<ushort> status;
        Vector3 position;

        if (!AppearanceData.AnalysePacket(packet, out appearanceData, out status, out position))
        {
            return;
        }
        if (roleId == Singleton<Role>.Inst.roleId)
        {
            Singleton<Role>.Inst.appearanceData = appearanceData;
        }
        Appearance _Ap = new Appearance(roleId, appearanceData);
        _Ap.ownerId = packet.Get<uint>(0);
        List<SkillSaveData> l = null;
        List<SkillSaveData> tempSkillObj = l;
        RoleAppear(EObject.Player, _Ap, position, Quaternion.identity, false, false, false, tempSkillObj, status);
        
    }

    // 角色出現
    public void RoleAppear(RoleBattleData iRoleData)
    {
		List<SkillSaveData> temp = iRoleData.m_Skills;
        RoleAppear(iRoleData.m_Kind, iRoleData.m_Appearance, iRoleData.m_Position, iRoleData.m_Rotation, true, false,false, temp, iRoleData.m_Statuses);
    }

    // 角色出現
    public void RoleAppear(EObject kind, Appearance appearance, Vector3 position, Quaternion rotation, bool showApproach = false, bool showImmediate = false,bool isStatic =false,List<SkillSaveData> skills = null, List<ushort> status = null)
    {
        try
        {
            if (appearance == null)
            {
                return;
            }
            if (appearance.Id == 0)
            {
                return;
            }
            if (rolesDisappearing.ContainsKey(appearance.Id))
            {
                if (rolesDisappearing[appearance.Id] != null)
                {
                    rolesDisappearing[appearance.Id].Stop();
                }
                rolesDisappearing.Remove(appearance.Id);
            }

            BaseRoleController baseRoleController = null;
            RoleController     roleController     = null;
            if (roles.ContainsKey(appearance.Id))
            {
                baseRoleController = roles[appearance.Id];
                roleController     = roles[appearance.Id];
            }
            else if (invisiblePlayers.ContainsKey(appearance.Id))
            {
                baseRoleController = invisiblePlayers[appearance.Id];
            }
            else if (playerLimit != 0 && this.kind == EStage.Town && appearance.Id != Singleton<Role>.Inst.roleId && !Singleton<Data>.Inst.npcData.ContainsKey(appearance.npcId) && visiblePlayers.Count >= playerLimit)
            {
                GameObject go = new GameObject(appearance.Id.ToString() + "(Invisible)");
                go.layer = Consts.Unity_Layer_Role;
                baseRoleController = go.AddComponent<BaseRoleController>();
                invisiblePlayers.Add(appearance.Id, baseRoleController);
            }
            else
            {
                string name = string.Empty;
                if (kind == EObject.Player)
                {
                    name = (appearance.Id == Singleton<Role>.Inst.roleId ? "Role" : "Player");
                }
                else
                {
                    name = appearance.ownerId != 0 ? "Warrior" : "Npc";
                }

                GameObject go = rolePool.GetObject().gameObject;
                go.name = appearance.Id.ToString() + "(" + name + ")";
                go.layer = Consts.Unity_Layer_Role;
                baseRoleController = go.GetComponent<RoleController>();

                roleController = (RoleController)baseRoleController;
                roles.Add(appearance.Id, roleController);

				// 領主PVP判定
				if (m_isPVP)
				{
					byte forceable = 0;
					// 判斷是否為敵人
					if (appearance.force == 2)
					{
						forceable = 1;
					}
					UIBattle_PVP tempUIBattle = UIs.GetUI<UIBattle_PVP>();
					if (tempUIBattle != null)
					{
						tempUIBattle.ChangeHero(forceable, appearance.Id);
						tempUIBattle.ShowJoin(appearance.name, forceable);
					}
				}

                roleController.ReadTalkData(appearance.npcStageId);
                roleArray.Add(roleController);

                if (Singleton<Data>.Inst.npcData.ContainsKey(appearance.npcId))
                {
                    if (!rolesNpcId.ContainsKey(appearance.npcId))
                    {
                        rolesNpcId.Add(appearance.npcId, new HashSet<uint>());
                    }
                    if (!rolesNpcId[appearance.npcId].Contains(appearance.Id))
                    {
                        rolesNpcId[appearance.npcId].Add(appearance.Id);
                    }
                }
                else if (appearance.Id != Singleton<Role>.Inst.roleId)
                {
                    if (!visiblePlayers.Contains(appearance.Id))
                    {
                        visiblePlayers.Add(appearance.Id);
                    }
                }

                if (Singleton<Data>.Inst.npcStageData.ContainsKey(appearance.npcStageId))
                {
                    if (!rolesNpcStageId.ContainsKey(appearance.npcStageId))
                    {
                        rolesNpcStageId.Add(appearance.npcStageId, new HashSet<uint>());
                    }
                    if (!rolesNpcStageId[appearance.npcStageId].Contains(appearance.Id))
                    {
                        rolesNpcStageId[appearance.npcStageId].Add(appearance.Id);
                    }
                }
				
				

                if (appearance.ownerId != 0)
                {
                    if (!rolesOwnerId.ContainsKey(appearance.ownerId))
                    {
                        rolesOwnerId.Add(appearance.ownerId, new HashSet<uint>());
                    }
                    if (!rolesOwnerId[appearance.ownerId].Contains(appearance.Id))
                    {
                        rolesOwnerId[appearance.ownerId].Add(appearance.Id);
                    }
                }
                if (appearance.force != 0)
                {
                    if (!rolesForceId.ContainsKey(appearance.force))
                    {
                        rolesForceId.Add(appearance.force, new HashSet<uint>());
                    }
                    if (!rolesForceId[appearance.force].Contains(appearance.Id))
                    {
                        rolesForceId[appearance.force].Add(appearance.Id);
                    }
                }

                // 如果是自己
                if (appearance.Id == Singleton<Role>.Inst.roleId)
                {
                    go.tag = "Player";

                    ClearSight cs = Camera.main.GetComponent<ClearSight>();
                    if (cs != null)
                    {
                        cs.Clear();
                        cs.AddTarget(baseRoleController.transform);
                    }
                }
            }

			position = GetFloorPosition(position, Mathf.Min(appearance.radius, 0.5f * appearance.height), isStatic);

			baseRoleController.kind = kind;
            baseRoleController.appearance = appearance;

            baseRoleController.transform.parent = roleRoot.transform;
            baseRoleController.transform.position = position;
            baseRoleController.transform.localRotation = rotation;
            baseRoleController.transform.localScale = Vector3.one;

            baseRoleController.showApproach = false;
            if (baseRoleController.fightingCanControl || (m_isPVP && (appearance.force == 1)))
            {
                if (m_FightingTeamHeroIDs.Count == 0)
                {
                    m_PlayerControlHeroIndex = 0;
                }
                m_FightingTeamHeroIDs.Add(appearance.Id);
            }

            if (state == EStageState.Normal && showApproach && Singleton<Data>.Inst.npcData.ContainsKey(appearance.npcId))
            {
                switch (Singleton<Data>.Inst.npcData[appearance.npcId].approach)
                {
                    case EApproach.Immediately:
                        break;
                    case EApproach.Fade:
                        baseRoleController.showApproach = true;
                        break;
                    case EApproach.Stand:
                        baseRoleController.showApproach = true;
                        break;
                    case EApproach.UpJump:
                        baseRoleController.transform.position = position + Vector3.up * 20.0f;
                        baseRoleController.showApproach = true;
                        break;
                    case EApproach.BackJump:
                        baseRoleController.transform.position = position + Vector3.up * 20.0f + baseRoleController.transform.forward * (-20.0f);
                        baseRoleController.showApproach = true;
                        break;
                }
            }

            if (roleController)
            {
                roleController.UpdateAI(skills);
		        if (status != null)
                {
		            for (int i = 0; i < status.Count; i++)
                    {
		                roleController.AddStatus(status[i]);
		            }
		        }
		        roleController.DoStart(showImmediate, isStatic);
                if (CheckInvisibleInSeq(roleController))
                {
                    SquencerMgr.AddInvisibleRoleID(appearance.Id);
                }
		    }
            else
            {
                if (skills != null)
                {
                    baseRoleController.skills = skills;
                }
                else
                {
                    baseRoleController.skills.Clear();
                }
                baseRoleController.status.Clear();
                if (status != null)
                {
                    foreach(var _stat in status)
                    {
						baseRoleController.status.Add(_stat);
                    }
                }
            }
        }
        catch (Exception e)
        {
            D.LogError(e.ToString());
        }
    }

    // 角色消失
    public void RoleDisappear(uint roleId, EObjectDisappear kind)
    {
        if (roles.ContainsKey(roleId))
        {
            if (rolesDisappearing.ContainsKey(roleId))
            {
                return;
            }
            CoroutineMgr.CoroutineEx coroutine = CoroutineMgr.StartCoroutineEx(roles[roleId].Disappear(kind));
            if (coroutine.IsRunning)
            {
                rolesDisappearing.Add(roleId, coroutine);
            }
        }
        else
        {
            RoleDisappear(roleId);
        }
    }

    // 角色消失
    public void RoleDisappear(uint roleId)
    {
        D.LogWarning(" Role: " + roleId + " Disappear. ");
        if (rolesDisappearing.ContainsKey(roleId))
        {
            if (rolesDisappearing[roleId] != null)
            {
                rolesDisappearing[roleId].Stop();
            }
            rolesDisappearing.Remove(roleId);
        }
        if(visiblePlayers.Contains(roleId))
        {
            visiblePlayers.Remove(roleId);
        }

        RoleController instance = null;
        if (roles.TryGetValue(roleId, out instance))
        {
            roles.Remove(roleId);

            var dict = new HashSet<uint> ();
            if (rolesNpcId.TryGetValue (instance.npcId, out dict))
                dict.Remove (roleId);
            if (rolesNpcStageId.TryGetValue (instance.npcStageId, out dict))
                dict.Remove (roleId);
            if (rolesOwnerId.TryGetValue (instance.appearance.ownerId, out dict))
                dict.Remove (roleId);
            if (rolesForceId.TryGetValue (instance.force, out dict))
                dict.Remove (roleId);

            roleArray.Remove(instance);
            rolePool.PoolObject(instance);
        }
        else if (invisiblePlayers.ContainsKey(roleId))
        {
            GameObject.Destroy(invisiblePlayers[roleId].gameObject);
            invisiblePlayers.Remove(roleId);
        }
    }

    // 技能出現
    public void SkillAppear(uint objectId, uint ownerId, ushort skillId, Vector3 position)
    {
        SkillController skillController = null;
        if (!skillObjects.ContainsKey(objectId))
        {
            skillController = new GameObject("Skill_" + objectId.ToString()).AddMissingComponent<SkillController>();
            skillController.transform.parent = skillRoot.transform;
            skillObjects.Add(objectId, skillController);
        }
        else
        {
            skillController = skillObjects[objectId];
        }

        skillController.ownerId = ownerId;
        skillController.skillId = skillId;
        skillController.transform.position = position;
        skillController.transform.localScale = Vector3.one;

        if (roles.ContainsKey(ownerId) && roles[ownerId].focusRole)
        {
            Vector3 temp = roles[ownerId].focusRole.position - roles[ownerId].position;
            temp.y = 0;
            skillController.transform.rotation = Quaternion.LookRotation(temp);
        }
        else
        {
            skillController.transform.rotation = Quaternion.identity;
        }

        skillController.Initialization();
    }

    // 技能消失
    public IEnumerator SkillDisappear(uint objectId)
    {
        if (!skillObjects.ContainsKey(objectId))
        {
            yield break;
        }

        skillObjects[objectId].Finalization();
        skillObjects.Remove(objectId);
    }

    public void ObjectAppear(PlantObjectController plantObject)
    {
        if (plantObject == null)
        {
            return;
        }
        if (UIDebug.battleLog)
        {
            D.LogWarning(plantObject.kind + " Appear!!");
        }
        if (!plantObjects.ContainsKey(plantObject.plantId))
        {
            plantObjects.Add(plantObject.plantId, plantObject);
        }
        else
        {
            plantObjects[plantObject.plantId] = plantObject;
        }
        if (!plantObjectSearchTable.ContainsKey(plantObject.phase))
        {
            plantObjectSearchTable.Add(plantObject.phase, new Dictionary<EPlantObject, List<PlantObjectController>>());
        }
        if (!plantObjectSearchTable[plantObject.phase].ContainsKey(plantObject.kind))
        {
            plantObjectSearchTable[plantObject.phase].Add(plantObject.kind, new List<PlantObjectController>());
        }
        plantObjectSearchTable[plantObject.phase][plantObject.kind].Add(plantObject);
    }

    private float GetHeightByRaycastFromUp(Vector3 oriPosition, float radius, Vector3 dir)
    {
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(oriPosition + dir * radius + Vector3.up * 1000.0f, Vector3.down, out hit, Mathf.Infinity, Function.GetLayerMask(false, Consts.Unity_Layer_Floor)))
        {
            return hit.point.y;
        }
        else
        {
            return float.MinValue;
        }
    }
    // 取得簡單地板位置點
    public Vector3 GetSimpleFloorPosition(Vector3 oriPosition)
    {
        RaycastHit hit = new RaycastHit();

        if (Physics.Raycast(oriPosition + Vector3.up * 1000.0f, Vector3.down, out hit, Mathf.Infinity, Function.GetLayerMask(false, Consts.Unity_Layer_Floor)))
        {
            return new Vector3(oriPosition.x, hit.point.y + 0.1f, oriPosition.z);
        }
        else
        {
            return Vector3.zero;
        }
    }
    // 取得最高地板位置點
    public Vector3 GetFloorPosition(Vector3 oriPosition, float radius, bool isStatic = false)
    {
        float height = float.MinValue;
        float val;

        val = GetHeightByRaycastFromUp(oriPosition, radius, Vector3.forward);
        if (val > height)
        {
            height = val;
        }
        val = GetHeightByRaycastFromUp(oriPosition, radius, Vector3.back);
        if (val > height)
        {
            height = val;
        }
        val = GetHeightByRaycastFromUp(oriPosition, radius, Vector3.left);
        if (val > height)
        {
            height = val;
        }
        val = GetHeightByRaycastFromUp(oriPosition, radius, Vector3.right);
        if (val > height)
        {
            height = val;
        }

        if (height != float.MinValue)
        {
            float margin = isStatic ? 0.0f : 0.05f;
            return new Vector3(oriPosition.x, height + margin, oriPosition.z);
        }
        else
        {
            return oriPosition;
        }
    }

    public PlantObjectController GetPlantObject(ushort phase, EPlantObject kind)
    {
        if (!plantObjectSearchTable.ContainsKey(phase))
        {
            return null;
        }
        if (!plantObjectSearchTable[phase].ContainsKey(kind))
        {
            return null;
        }
        if (plantObjectSearchTable[phase][kind].Count <= 0)
        {
            return null;
        }

        return plantObjectSearchTable[phase][kind][0];
    }

    public PlantObjectController GetPlantController(ushort phase, string plantName, Vector3 pos)
    {
        Dictionary<EPlantObject, List<PlantObjectController>> tempDic = null;
        if (!plantObjectSearchTable.TryGetValue(phase, out tempDic))
        {
            return null;
        }
        EPlantObject[] keys = new EPlantObject[tempDic.Keys.Count];
        tempDic.Keys.CopyTo(keys, 0);
        for (int i = 0; i < keys.Length; i++)
        {
            List<PlantObjectController> tempPOCs = tempDic[keys[i]];
            List<PlantObjectController> noRepeat = new List<PlantObjectController>();
            for (int j = 0; j < tempPOCs.Count; j++)
            {
                if (tempPOCs[j].ChildObject == null)
                {
                    continue;
                }
                if (tempPOCs[j].ChildObject.name.Equals(plantName))
                {
                    noRepeat.Add(tempPOCs[j]);
                }
            }
            if (noRepeat.Count == 1)
            {
                return noRepeat[0];
            }
            foreach (PlantObjectController poc in noRepeat)
            {
                Vector3 tempV31 = poc.ChildObject.transform.position;
                if (Mathf.Floor(tempV31.x).Equals(Mathf.Floor(pos.x)))
                {
                    if (Mathf.Floor(tempV31.x).Equals(Mathf.Floor(pos.x)))
                    {
                        if (Mathf.Floor(tempV31.x).Equals(Mathf.Floor(pos.x)))
                        {
                            return poc;
                        }
                    }
                }
            }

        }
        return null;
    }

    public uint GetFreeRoleId()
    {
        int i = 0;
        while (roles.ContainsKey(lastCreateRoleId) && i < 1000)
        {
            lastCreateRoleId--;
            i++;
            if (i > 100)
            {
                return 0;
            }
        }
        return lastCreateRoleId--;
    }

    public HashSet<uint> GetRoleIdByNpcId(ushort npcId)
    {
        return rolesNpcId.ContainsKey(npcId) ? rolesNpcId[npcId] : null;
    }

    public HashSet<uint> GetRoleIdByNpcStageId(ushort npcStageId)
    {
        return rolesNpcStageId.ContainsKey(npcStageId) ? rolesNpcStageId[npcStageId] : null;
    }

    public HashSet<uint> GetRoleIdByOwnerId(uint ownerId)
    {
        return rolesOwnerId.ContainsKey(ownerId) ? rolesOwnerId[ownerId] : null;
    }

    public void RoleChangeForce(uint roleId, byte force)
    {
        if (!roles.ContainsKey(roleId))
        {
            return;
        }
        byte oldForce = roles[roleId].force;
        if (rolesForceId.ContainsKey(oldForce) && rolesForceId[oldForce].Contains(roleId))
        {
            rolesForceId[oldForce].Remove(roleId);
        }
        if (!rolesForceId.ContainsKey(force))
        {
            rolesForceId.Add(force, new HashSet<uint>());
        }
        if (!rolesForceId[force].Contains(roleId))
        {
            rolesForceId[force].Add(roleId);
        }
        roles[roleId].force = force;
    }

    public HashSet<uint> GetRoleIdByForceId(byte forceId, bool exclude = false)
    {
        if (exclude)
        {
            HashSet<uint> hs = null;
            foreach (byte key in rolesForceId.Keys)
            {
                if (key == forceId)
                {
                    continue;
                }
                if (hs == null)
                {
                    hs = new HashSet<uint>();
                }
                foreach (uint val in rolesForceId[key])
                {
                    if (!hs.Contains(val))
                    {
                        hs.Add(val);
                    }
                }
            }
            return hs;
        }
        return rolesForceId.ContainsKey(forceId) ? rolesForceId[forceId] : null;
    }
    #endregion
    #endregion

    #region Phase Management
    // 轉換階段
    public IEnumerator ChangePhase(ushort phase, ushort sequencerId, uint messageId)
    {
        D.Log("Change Phase [" + phase + "] Sequencer [" + sequencerId + "] Message [" + messageId + "]");
#if UNITY_EDITOR
        if (UIDebug.battleDebug)
        {
			CollisionBox[] objs = GameObject.FindObjectsOfType(typeof(CollisionBox)) as CollisionBox[];
			for (int i = 0; i < objs.Length; i++)
			{
				objs[i].DebugCollider();	
			}
        }
#endif
        CameraController.Inst.StopRandomShake();
        if (plantObjectSearchTable.ContainsKey(this.phase))
        {
            foreach (EPlantObject kind in plantObjectSearchTable[this.phase].Keys)
            {
                switch (kind)
                {
                    case EPlantObject.Trigger:
                        foreach (PlantObjectController objectCtrl in plantObjectSearchTable[this.phase][kind])
                        {
                            if (objectCtrl.endChange)
                            {
                                objectCtrl.SetActive(objectCtrl.endSwitch);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        this.phase = phase;

        if (plantObjectSearchTable.ContainsKey(this.phase))
        {
            foreach (EPlantObject kind in plantObjectSearchTable[this.phase].Keys)
            {
                switch (kind)
                {
                    case EPlantObject.Trigger:
                        foreach (PlantObjectController objectCtrl in plantObjectSearchTable[this.phase][kind])
                        {
                            objectCtrl.SetActive(objectCtrl.startSwitch);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        ushort tempStageId = stageId;

        while (Time.timeScale != 1 && tempStageId == stageId)
        {
            yield return null;
        }

		if (tempStageId == stageId)
		{
	        if (sequencerId > 0)
	        {
				if (Singleton<Data>.Inst.stageData.ContainsKey(stageId))
				{
                    if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (int)Singleton<Data>.Inst.stageData[stageId].m_StageSign) && !UIDebug.battleDialog)
					{
						sequencerId = 0;
					}
				}
	            PlayStageShow(EStageShow.Sequeencer, sequencerId, new SquencerMgr.ObjectCallBack(SequencerCallback), messageId);
	        }
	        else
	        {
                ShowGuide();

                // 顯示來自系統的訊息, 廢止地點進入
	            if (messageId > 0)
	            {
	                UIs.AddCenterMessage(Text.Get(messageId));
	            }
	        }

    		if ( phase == 1 && Singleton<Data>.Inst.stageData.ContainsKey(stageId) )
            {
                if (showQueue.Count == 0)
                {
                    m_StageStartDelayWaiting = StageStartType.Normal;
                }
                else
                {
                    m_StageStartDelayWaiting = StageStartType.Movie;                
                }

                if ( stageId != 102 )
                {
                    PlayStageShow(EStageShow.StageStartShow);
                }
                else
                {
                    PlayStageShow(EStageShow.NewHandStageStart);
                }
    		}
		}
    }
    #endregion

    public void FIRST_Stage_Start()
    {
        PlayStageShow(EStageShow.StageStartShow);
    }

    public void NewHandTip_Charged()
    {
        Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.FristBattle_01_Illustration_1);
        Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(24, 0, false);
        Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(35, 0, false);
        UIs.OpenUI<UIJoystick>();
    }

	public IEnumerator ChangePhase(StageLogicData iStageLogicData)
	{
		m_NOWSLD = iStageLogicData;	
		if (sceneId != iStageLogicData.sceneId)
		{
			state = EStageState.ChangeScene;
			UIBattle _uiBattle = UIs.GetUI<UIBattle> ();
			_uiBattle.ChatBtnShow (false);
			while (_ChangePlayerCD > 1)
			{
				yield return new WaitForSeconds (0.2f);
				yield return null;
			}
			FreezeCamera(player.m_ModelController.bone_CamerTarget.position);
			Vector3 m_Rota = Vector3.Normalize(player.position - StartPoint.vector3);
			Vector3 m_FadeOutTarget = player.localPosition + (m_Rota * 15);
			player.m_ModelController.InterludeStart(EInterlude.FlyOut, m_FadeOutTarget);
			yield return new WaitForSeconds (0.5f);
			foreach (var _role in roles.Values)
			{
				if (_role.ownerIsPlayer && !_role.isPlayerControl)
				{
					Vector3 _m_Rota = Vector3.Normalize(_role.position - StartPoint.vector3);
					Vector3 _m_FadeOutTarget = _role.localPosition + (_m_Rota * 15);
					_role.m_ModelController.InterludeStart(EInterlude.FlyOut, _m_FadeOutTarget);
				}
			}
			StartPointCheck = false;
			yield return new WaitForSeconds (2);
			UIs.GetUI<UIBattle>().CurtainUP();
			yield return new WaitForSeconds (0.5f);
			player.StopMove();
			yield return changeSceneINStage();
			while (!StartPointCheck)
			{
				yield return new WaitForSeconds (0.1f);
				yield return null;
			}
			CheckRolesStartPointHeight();
			FreezeCamera(StartPoint.vector3 + new Vector3(0, 1.7f, 0), false, 1);
			Vector3 _StandByPosition = (StartPoint.vector3 - (StartPointRotation * 15));
			_StandByPosition = new Vector3(_StandByPosition.x, _StandByPosition.y + 10, _StandByPosition.z);
			Vector3 _MiddlePos = (StartPoint.vector3 - (StartPointRotation * 10));
			_MiddlePos = new Vector3(_MiddlePos.x, _MiddlePos.y + 8, _MiddlePos.z);
			player.transform.position = _StandByPosition;
			UIs.GetUI<UIBattle>().CurtainDown();
			player.m_ModelController.InterludeStart(EInterlude.FlyIn, _MiddlePos);
			yield return new WaitForSeconds(0.5f);
			foreach (var _role in roles.Values)
			{
				if (_role.ownerIsPlayer && !_role.isPlayerControl)
				{
					_role.transform.position = _StandByPosition;
					_role.m_ModelController.InterludeStart(EInterlude.FlyIn, _MiddlePos);
				}
			}
			_uiBattle.ChatBtnShow (true);
		}
		if (AstarPath.active != null && AstarPath.active.astarData != null && AstarPath.active.astarData.recastGraph != null)
		{
			if (m_tileHandlerHelper == null)
			{
				m_tileHandlerHelper = new GameObject("TileHandlerHelper").AddComponent<TileHandlerHelper>();
			}
			else
			{
				m_tileHandlerHelper.gameObject.SetActive (true);
			}
			m_tileHandlerHelper.updateInterval = 1;
		}
		if (iStageLogicData.music != 0)
		{
			Audio.PlayMusic(iStageLogicData.music);
		}
		yield return CoroutineMgr.StartCoroutineEx(ChangePhase(iStageLogicData.phase, iStageLogicData.Animation, iStageLogicData.MessageOfStart)).coroutine;
	}
	private bool m_IsFirstLoadHomeTown;
	public GameObject m_Lobby;
    public void UpdateMissionNpcVisible(bool fade)
    {
		if (kind != EStage.Town)
		{
			return;
		}
    }

    #region Sequencer
    // 演出播放完畢
    public void SequencerCallback(object parameter)
    {
		if (stageId == 102 && Singleton<Setting>.Inst.autoQuality)
		{
			Singleton<Setting>.Inst.SetQualityByDeviceLevel();
		}
        if (Singleton<Setting>.Inst.quality == EQuality.High && QualitySettings.GetQualityLevel() != Consts.Quality_LongShadow)
        {
            QualitySettings.SetQualityLevel(Consts.Quality_LongShadow);
        }

        state = EStageState.Normal;

        if (m_StageStartDelayWaiting == StageStartType.Movie)
        {
            UIs.CloseUI<UIWaiting>(UIWaiting.EWaiting.Stage);        
            m_StageStartDelayWaiting = StageStartType.none;
        }

        BattleManager.Inst.PlayAnimationFinish();

        SetCamera();

        ShowGuide();

        if (parameter != null)
        {
            if (parameter is uint)
            {
                if ((uint)parameter > 0) UIs.AddCenterMessage(Text.Get((uint)parameter));
            }
        }
    }

    public void PlayStageShow(EStageShow kind, params object[] paramList)
    {
        showQueue.Enqueue(new StageShow(kind, paramList));
    }
    #endregion
	#region Show Guide
    // 顯示引導
    public void ShowGuide()
    {
        if (!plantObjectSearchTable.ContainsKey(this.phase))
        {
            return;
        }
        if (!plantObjectSearchTable[this.phase].ContainsKey(EPlantObject.Guide))
        {
            return;
        }
        for (int i = 0; i < plantObjectSearchTable[this.phase][EPlantObject.Guide].Count; i++)
        {
            plantObjectSearchTable[this.phase][EPlantObject.Guide][i].SetActive( true );
        }
    }
    #endregion
    #region Retry
    // 角色死亡檢查
    public void CheckRoleDead(bool isPlayer, float waitSeconds)
    {
        StageData stageData;
        if (!Singleton<Data>.Inst.stageData.TryGetValue(stageId, out stageData))
        {
            return;
        }
        if (isPlayer)
        {
            waitForRevive = stageData.m_LeaveLimit;
        }
        CoroutineMgr.StartCoroutineEx(DelayCheckRevive(isPlayer && waitForRevive));
    }

    public IEnumerator DelayCheckRevive(bool checkRevive)
    {
        ushort reviveStageId = stageId;
        yield return new WaitForSeconds(2.0f);

        if (reviveStageId != stageId)
        {
            yield break;
        }
        if (checkRevive)
        {
	        CheckRevive();
		}
		else
		{
			CheckStageEnd();
		}
    }

    public void CheckRevive()
    {
    }
    #endregion
    #region CheckStageEnd
    public void CheckStageEnd()
    {
        if (waitForRevive)
        {
           return;
        }
        if (kind == EStage.Town)
        {
           return;
        }
if(roles.ContainsKey(Singleton<Role>.Inst.roleId) && !roles[Singleton<Role>.Inst.roleId].isDead){
			return;
		}

        StageData stageData;
        if (!Singleton<Data>.Inst.stageData.TryGetValue(stageId, out stageData))
        {
            return;
        }

        if (stageData.m_IsDeathToLeave)
        {
            var temp = GetRoleIdByOwnerId (Singleton<Role>.Inst.roleId);
            if (temp != null) {
                foreach (uint roleId in temp) {
                    if (roles.ContainsKey(roleId) && roles[roleId].plantId == 0 && !roles[roleId].isDead) {
                        return;
                    }
                }
            }


        }

        if (waitForEnd)
        {
            return;
        }
     
        waitForEnd = true;
        if (stageData.m_StageLVppositePlayerLv)
        {
            BattleManager.Inst.LeaveStage(false);
        }
    }
    #endregion
    #region SequenceInvisible
    public bool CheckInvisibleInSeq(RoleController role)
    {
        if (!SquencerMgr.IsPlaying)
        {
            return false;
        }
        if (role.isPlayer)
        {
            return false;
        }
        if (!role.gameObject.activeInHierarchy)
        {
            return false;
        }
        if (role.ownerIsPlayer || role.npcId == 0 || role.ownerId != 0)
        {
            role.SetActive(false);
            return true;
        }
        return false;
    }

    public HashSet<uint> SetAllRolesInvisibleExceptPlayer(List<uint> exceptions)
    {
        HashSet<uint> idAy = new HashSet<uint>();
        uint[] roleKs = new uint[roles.Keys.Count];
        roles.Keys.CopyTo(roleKs, 0);
        for (int i = 0; i < roleKs.Length; i++)
        {
            if (roles[roleKs[i]].isPlayer)
            {
                continue;
            }
            if (!roles[roleKs[i]].gameObject.activeInHierarchy)
            {
                continue;
            }
            if (roles[roleKs[i]].ownerIsPlayer || roles[roleKs[i]].npcId == 0 || roles[roleKs[i]].ownerId != 0 || (roles[roleKs[i]].npcId != 0 && roles[roleKs[i]].force != 0 && roles[roleKs[i]].force != player.force))
            {
                if (!exceptions.Contains(roleKs[i]))
                {
                    roles[roleKs[i]].SetActive(false);
                    idAy.Add(roleKs[i]);
                }
            }
        }
        return idAy;
    }

    public void SetRolesVisible(HashSet<uint> idAy)
    {
        foreach (uint roleId in idAy)
        {
            if (!roles.ContainsKey(roleId))
            {
                continue;
            }
            roles[roleId].SetActive(true);
        }
    }
    #endregion
    #region Duo Heroes
    public void ChangePlayerControlHero(int iValue)
    {
		_ChangePlayerCD = _ChangePlayerCD_Reset;
        uint roleId = Singleton<Role>.Inst.roleId;
        if (Singleton<Stage>.Inst.IsFightScene() && m_PlayerControlHeroIndex >= 0 && iValue < m_FightingTeamHeroIDs.Count)
        {
            roleId = m_FightingTeamHeroIDs[iValue];
        }
        uint      _roleid = player.roleId;
        EBattle_Auto _auto   = player.AI.AutoBattle;
        if (m_NOWSLD == null || player == null)
        {
            return;
        }

        RoleController refRole;
        if (roles.TryGetValue(roleId, out refRole))
        {
            CameraController.Inst.CameraWanPath(ECameraStatus.PlayRole, refRole.m_ModelController.bone_CamerTarget, m_NOWSLD.cameraRotation, m_NOWSLD.cameraAngle, m_NOWSLD.cameraDistance, m_NOWSLD.WideAngel, true,1);
            myRole = refRole;
			roles [_roleid].AI.AutoBattle = player.AI.AutoBattle;
			roles [_roleid].m_ModelController.ShowDirection = false;
			player.m_ModelController.ShowDirection = true;
            player.AI.AutoBattle = _auto;
            m_PlayerControlHeroIndex = iValue;
        }

        foreach(uint key in rolesForceId[1])
        {
            roles[key].AI.UpdateUnfixedData();
        }
    }
    #endregion
    #region GeneralRole
    // 首領角色出現
    public void GeneralRoleAppear(RoleController iGeneralRoleController, bool iShow = true)
    {
        if (!iGeneralRoleController.m_IsGeneral)
        {
            return;
        }

        if (GeneralRoleController)
        {
            return;
        }

        if (!player || !player.AI)
        {
            return;
        }

        GeneralRoleController = iGeneralRoleController;

        if (iShow) PlayStageShow(EStageShow.GeneralRoleAppear, iGeneralRoleController);

        if (m_NOWSLD.musicOfBoss != 0) Audio.PlayMusic(m_NOWSLD.musicOfBoss);
    }

    public IEnumerator Generalappear(RoleController iBOSS)
    {
        UIBattle _UI_Battle = UIs.GetUI<UIBattle>();

        yield return BossCam.GetComponent<BOSSCam>().PLAY_CloseUP();

        state = EStageState.Normal;

        SetCamera(false);
        BattleManager.Inst.ReadyToGo(true);

        player.AI.InputManualCommand(ECommandType.None, Vector3.zero);

        _UI_Battle.m_Skillcdlock = false;

        UIs.OpenUI<UIJoystick>();

        if (_UI_Battle.m_Pause == true)
        {
            _UI_Battle.OnClick_Pause();
        }
    }

    // 護衛角色出現
    public void ProtectRoleAppear(RoleController iProtectRoleController)
    {
        if (ProtectRoleController)
        {
            return;
        }
        ProtectRoleController = iProtectRoleController;
    }

    public ushort GetHeroHeadIconID(out uint _roleID, out ushort iHeroID, out ESect iSect, int iValue = 0)
    {
        ushort result = 0;
        iHeroID = 0;
        iSect = default(ESect);
        _roleID = 0;

        if (iValue >= m_FightingTeamHeroIDs.Count)
        {
            return result;
        }
        _roleID = m_FightingTeamHeroIDs[iValue];
        if (roles.ContainsKey(_roleID))
        {
            iHeroID = roles[_roleID].appearance.m_DataIndex;
            result = Singleton<Data>.Inst.m_HeroData[(byte)iHeroID].IconIndex;
            iSect = (ESect)Singleton<Data>.Inst.m_HeroData[(byte)iHeroID].Sect;
        }
        return result;
    }

    private IEnumerator GeneralDisappear(uint generalRoleId, uint killRoleId)
    {
        RoleController general = roles.ContainsKey(generalRoleId) ? roles[generalRoleId] : null;
        RoleController killer = roles.ContainsKey(killRoleId) ? roles[killRoleId] : null;
        if (general)
        {
            Main.SetTimeScale(0.05f, (CameraController.Inst.circleLerpTime + CameraController.Inst.circleRotateTime));

            UIs.ShowFullScreenColor(Color.white, 0.04f);

            // closeup UI can't work while time is slow, so shut it down
            UIs.CloseUI<UIChat>();
            // start circle mode
            CameraController.Inst.StartCircleMoving(general.transform, general.height * 0.6f);

            List<GameObject> visibleList = new List<GameObject>();

            // 添加首领
            if (general.m_ModelController && general.m_ModelController.renderer && general.m_ModelController.renderer.gameObject)
            {
                visibleList.Add(general.m_ModelController.renderer.gameObject);
                visibleList.AddRange(Effect.GetEffectsByOwnerId(generalRoleId));
            }

            //添加击杀者
            if (killer && killer.m_ModelController && killer.m_ModelController.renderer && killer.m_ModelController.renderer.gameObject)
            {
                visibleList.Add(killer.m_ModelController.renderer.gameObject);
                visibleList.AddRange(Effect.GetEffectsByOwnerId(killRoleId));
            }

            //相机跟随的光效也应该可见
            AttachedEffects _AE = general.GetComponent<AttachedEffects>();
            if (visibleList.Count > 0)
            {
                yield return CoroutineMgr.StartCoroutineEx(CameraController.Inst.SetOnlySee(visibleList.ToArray(), (CameraController.Inst.circleLerpTime + CameraController.Inst.circleRotateTime), _AE)).coroutine;
            }

            if (CameraController.Inst.circleEndWaitTime > 0)
            {
                yield return new WaitForSeconds(CameraController.Inst.circleEndWaitTime);
            }

            CameraController.Inst.StopCircleMoving();
            CameraController.Inst.CameraPositionUpdate();
        }
        state = EStageState.Normal;
    }
    #endregion
    #region StageIndex
    private void StageEndShowCallback()
    {
        state = EStageState.Normal;
    }

    public bool CheckStage(ushort stageId)
    {
        StageData stageData;
        if (!Singleton<Data>.Inst.stageData.TryGetValue(stageId, out stageData))
        {
            return false;
        }

        if (stageData.m_StageType != 2)
        {
            return false;
        }

        if (Singleton<Role>.Inst.roleData.level < stageData.m_LevelOfEnter)
        {
            return false;
        }
        switch ((EStageDifficulty)stageData.m_HardLevel)
        {
            case EStageDifficulty.Normal:
                return Singleton<Role>.Inst.GetPuzzleAchieve(stageData.m_Area, stageData.m_StagePreface) > 0;
            case EStageDifficulty.Nightmare:
                return Singleton<Role>.Inst.GetPuzzleAchieve(stageData.m_Area, stageData.m_StagePreface) > 3;
            case EStageDifficulty.Hell:
                return Singleton<Role>.Inst.GetPuzzleAchieve(stageData.m_Area, stageData.m_StagePreface) > 6;
            default:
                return false;
        }
    }
    #endregion
    #region Check Map
    public bool IsFightScene()
    {
        return Extension.IsFightScene(kind);
    }

    bool Pos(Vector3 iStandardPos, float iRadius, bool iIgnoreRole)
    {
        for (int n = 0; n < Consts.PosOfLine.Length; n++)
        {
            Vector3 yy1 = new Vector3(iStandardPos.x, iStandardPos.y+1, iStandardPos.z);
            Vector3 xx1 = new Vector3(iStandardPos.x + Consts.PosOfLine[n].m_x * iRadius, iStandardPos.y + 1, iStandardPos.z + Consts.PosOfLine[n].m_z * iRadius);

            RaycastHit hitInfo;
            if (Physics.Linecast(yy1, xx1, out hitInfo))
            {
                if (hitInfo.collider.gameObject.name == "EventListener" || hitInfo.collider.gameObject.name ==  Singleton<Stage>.Inst.player.gameObject.name )
                {
                    continue;
                }

                if (iIgnoreRole && hitInfo.collider.gameObject.GetComponent<RoleController>() != null)
                {
                    continue;
                }

                string str01 = hitInfo.collider.gameObject.name;
                D.Log("不能在此地動作,Hit----------" + str01);

                return false;
            }

        }

        return true;
    }

    public bool CheckPosOnesCanStand(Vector3 iPosToBuild, float iRadius,Vector3 iStandardPos , bool iIgnoreRole = true, bool iOrigenPosCheck = false)
    {
        iRadius *= 1.5f;
        if (!iOrigenPosCheck)
        {
            ushort _Time = 0;
            while (iStandardPos != iPosToBuild)
            {
                _Time += 1;
                Vector3 temp = iStandardPos;
                MovePos(ref iStandardPos, iPosToBuild);

                if (temp.x == iStandardPos.x && temp.z == iStandardPos.z)
                {
                    break;
                }

				if (!Pos(iStandardPos, iRadius, iIgnoreRole))
				{
					return false;
				}

                if (_Time > 10000)
                {
                    break;
                }
            }
        }
        else if (!Pos(iStandardPos, iRadius, iIgnoreRole))
        {
            return false;
        }

        return true;
    }

    // 抓出修正位置
    public Vector3 GetPosOfOnesCanStand(Vector3 ipos, float iRadius, Vector3 iNewPos, bool iIgnoreRole = true)
    {
        iRadius = iRadius * 1.5f;
        ushort _Time = 0;
        while (ipos != iNewPos)
        {
            _Time += 1;
            Vector3 temp = ipos;
            MovePos(ref ipos, iNewPos);

            if (temp.x == ipos.x && temp.z == ipos.z)
            {
                break;
            }

            for (int n = 0; n < Consts.PosOfLine.Length; n++)
            {
                Vector3 yy1 = new Vector3(ipos.x, ipos.y + 1.5f, ipos.z);
                Vector3 xx1 = new Vector3(ipos.x + Consts.PosOfLine[n].m_x * iRadius, ipos.y + 1.5f, ipos.z + Consts.PosOfLine[n].m_z * iRadius);

                RaycastHit hitInfo;
                if (Physics.Linecast(yy1, xx1, out hitInfo))
                {
                    if (hitInfo.collider.gameObject.name == "EventListener" || hitInfo.collider.gameObject.name == Singleton<Stage>.Inst.player.gameObject.name)
                    {
                        continue;
                    }

                    if (iIgnoreRole && hitInfo.collider.gameObject.GetComponent<RoleController>() != null)
                    {
                        continue;
                    }
                    string str01 = hitInfo.collider.gameObject.name;
                    if (UIDebug.battleLog)
                    {
                        D.Log("Hit----------" + str01);
                    }
                    float tempX = Consts.PosOfLine[n].m_x >= 0 ? -Consts.PosOfLine[n].m_x : Consts.PosOfLine[n].m_x;
                    float tempZ = Consts.PosOfLine[n].m_z >= 0 ? -Consts.PosOfLine[n].m_z : Consts.PosOfLine[n].m_z;
                    float tempNew = 0.5f;
                    if((iNewPos-ipos).magnitude > 2.5f)
                        tempNew = 1;

                    return temp + new Vector3(tempX * tempNew, 0, tempZ * tempNew);

                }
            }

            if (_Time > 10000)
            {
                break;
            }
        }
        return iNewPos;
    }

    // 移動方向
    public void MovePos(ref Vector3 iPos, Vector3 iDir)
    {
        float _moveVal = 1;
        Vector3 val = iDir - iPos;

        if (val.x > 0)
        {
            iPos.x += Mathf.Min(val.x, _moveVal);
        }
        else if (val.x < 0)
        {
            iPos.x += Mathf.Max(val.x,- _moveVal);
        }

        if (val.z > 0)
        {
            iPos.z += Mathf.Min(val.z, _moveVal);
        }
        else if (val.z < 0)
        {
            iPos.z += Mathf.Max(val.z, - _moveVal);
        }
    }
	#endregion

    #region 刪除場景資料
    //移除場景資料
    public void ResetStage()
    {
        stageId       = 0;
        zoneId        = 0;
        sceneId       = 0;
        plantId       = 0;
        phase         = 0;
        activityId    = 0;
        activityKind  = EActivity.None;
        stageUIOpened = false;
    }

    public void ClearScene()
    {
        if (m_DicUsingScene!=null) {
            m_DicUsingScene.Restraint (0);
        }
        if (m_tileHandlerHelper != null) {
            GameObject. Destroy (m_tileHandlerHelper.gameObject);
        }
    }
    #endregion
    // 修正角色NPC開始座標高度
    private void CheckRolesStartPointHeight() 
    {
        foreach (var data in roles)
        {
            data.Value.m_StartPosition = Stage.Inst.GetFloorPosition(data.Value.m_StartPosition, data.Value.characterController.radius);
        }
    }
}
