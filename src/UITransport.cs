/*
 * Drives a level-gated panel with three steps: a list of transports, the detail view of one
 * transport, and team editing with 3D hero models. On load it builds template icons and two
 * recycling list views, the enemy and player frame rows and the model-controller array, and it
 * must do so before any open calls InitUI. Tab, step, clicked id, selected slot and current team
 * are mirrored into fields of Singleton<Transport>.Inst, and the close and callback code reads
 * them back from there. Clicking a list row calls UpdateInfo and moves to the detail step. Team
 * editing opens UITeam with TeamCallback, which writes the chosen heroes and then returns to the
 * detail step through OnClick_Close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UITransport : UIController
{
    #region FirstPanel
    /// <summary>
    /// Text ids that SetTopTabText applies to the top labels during load, one per label in order,
    /// so there must be at least as many ids as entries in m_LabTopTabs.
    /// </summary>
    public uint[] m_TransportTopTitle = new uint[]{550071u, 550072u, 550073u};
    public uint[] m_RobberyTopTitle = new uint[3];   //打劫的Tab等着2.0
    public GameObject m_CarParent;
    public ModelController m_CarModelController;
    public GameObject m_TransportTopTabs;
    public GameObject m_RobberyTopTabs;
    /// <summary>
    /// These three values are what OnOpenUI passes back to InitUI on every open after the first, so
    /// the panel reopens on the last tab and step.
    /// </summary>
    public ETansportLeftTab m_CurClickLeftTab = ETansportLeftTab.Transport;     //用来记录选中的LeftTab
    public ETansporTopTab m_CurClickTopTab = ETansporTopTab.CanAccept;          //用来记录选中的TopTab
    public EStep m_CurStep = EStep.Non;                                         //记录当前状态
    /// <summary>
    /// Set by UpdateInfo and cleared to 0 by SetUiLayout(EStep.Non); OnClick_StartTransport sends
    /// it, and closing the edit step reloads the detail view with it.
    /// </summary>
    public ushort m_CurClickTransportId;                                        //记录当前点击的运送ID
    private Vector3 HEAD_ICON_SCALE = new Vector3(0.8f,0.8f,0.8f);     //小头像图标大小
    private Vector3 HEAD_ICON_POS = new Vector3(0f,-3f,0f);            //头像图标X,Y轴偏移量
    /// <summary>
    /// With ITEMS_SPACE of 55 and ITEM_COUNT of 5, the reward icons sit at local x 220, 275, 330,
    /// 385 and 440.
    /// </summary>
    private Vector3 ITEM_START_POS = new Vector3(220f,0f,0f);          //道具起始位置
    private Vector3 ITEM_ICON_SCALE = new Vector3(0.65f,0.65f,0.65f);  //道具图标大小
    /// <summary>
    /// InitLoop lays out three member icons from here, 55 apart, at x 0, 55 and 110.
    /// </summary>
    private Vector3 MEMBER_START_POS = new Vector3(0f,-7.5f,0f);          //小队成员图标起始位置
    private Vector3 MEMBER_ICON_SCALE = new Vector3(0.65f,0.65f,0.65f);     //小队成员图标大小
    private float ITEMS_SPACE = 55f;                                   //道具间隔
    private int ITEM_COUNT = 5;                                        //道具个数(暂时)
    public GameObject m_LeftMenuObj;                                         //左菜单UI物件
    /// <summary>
    /// SetLeftTabState compares each index with (int)ETansportLeftTab, so the array order must
    /// follow the enum values; OnLoadComplete hides every button after index 0.
    /// </summary>
    public UIButton[] m_BtnLeftMenu;                                   //运送,劫镖等左菜单两个按钮 [0]运送 [1]劫镖
    public GameObject m_TopTabObj;                                           //顶部物件
    /// <summary>
    /// Indexed by (int)ETansporTopTab in SetTopTabState, together with m_LabTopTabs at the same
    /// index, so both arrays must have the same order.
    /// </summary>
    public UIButton[] m_BtnTopTabs;                                    //顶层按钮
    public UILabel[] m_LabTopTabs;                                     //顶层按钮
    public UILabel m_LabCount;                                    //运送次数
    #endregion
    #region SecondPanel
    /// <summary>
    /// Filled by reference by m_TransportLoop.InitGetComponent in InitLoop.
    /// </summary>
    public List<MTransportData> m_Transport_List = new List<MTransportData>();       //记录主循环列表数据
    /// <summary>
    /// UpdateLoop points this at the mission id list of the Transport singleton; SetTransportData
    /// reads rows from it by index.
    /// </summary>
    public List<ushort> m_CurTransportList = new List<ushort>();                     //记录当前主循环列表数据
    public GameObject m_TransportLoopObj;                            //主列表循环物件
    public GameObject m_TransportTable;                               //主循环期盘
    /// <summary>
    /// Taken from m_SpriteTable.height in InitLoop and used as the viewport height of both loop
    /// views.
    /// </summary>
    public int MAX_TABLE_H;                                       //表格总高度
    /// <summary>
    /// Template row; InitLoop gives it a head icon and reward icons before the loop view is
    /// initialised.
    /// </summary>
    public MTransportData m_TmpTransportData;                        //循环中重复使用物件
    public UISprite m_SpriteTable;                                    //表格对象(用于获取参数)
    public UIScrollViewEx m_TransportLoop;                      //循环表格对象
    //有任务队伍Table
    public List<MTransportData> m_Team_List = new List<MTransportData>();            //记录任务队伍循环列表数据
    public List<TransportTeamData> m_CurTeamDataList = new List<TransportTeamData>();//记录当前任务队伍循环列表数据
    public GameObject m_TeamLoopObj;                                 //任务队伍循环物件
    public GameObject m_TeamTable;                                    //任务队伍循环期盘
    public MTransportData m_TmpTeamData;                             //循环中重复使用物件
    public UIScrollViewEx m_TeamLoop;                           //循环表格对象
    //物件信息
    public GameObject m_TransportInfoObj;                            //物件信息
    public GameObject m_EnemyIconParent;                             //NPC队伍头像父节点GameObject
    public GameObject m_PlayerIconParent;                             //玩家头像父节点GameObject
    public UILabel m_LabEnemyFightPt;                                 //NPC战力Label
    public UILabel m_LabTransportFightPt;                             //已选择上阵武将战力Label
    public UILabel m_LabLeaderAddition;                               //领队特殊追加
    public UILabel m_LabEnemyRate;                                    //对手攻击力
    public uint m_CurNpcFightPoint = 0;                               //记录当前npc队伍总战力
    public GameObject m_FireObj;                                      //有仇人火焰图标
    public GameObject m_LeaderFlag;                                   //领队小旗帜
    public UILabel m_LabEnemyRareForEdit;                             //编辑队伍对手命中
    public UILabel m_LabEnemyFight;                                   //编辑队伍对手战力
    //主列表与队伍列表显示与隐藏相关
    public UIPanel m_TransportLoopPanel;                               //运送列表面板层
    public UIPanel m_TeamLoopPanel;                                    //队伍列表面板层
    #endregion
    #region RedDot
    /// <summary>
    /// UpdateRedDot writes indices 0, 1 and 2, so at least three entries are needed.
    /// </summary>
    public GameObject[] m_TabRedDotAry;
    #endregion
    #region 3DInfo
    public GameObject m_3DInfoObj;                                   //遍队的3DInfoUI3D模型
    public GameObject[] m_HerosSlots;                                //场景中英雄模型的法阵
    public GameObject[] m_ShineShines;                               //法阵中的闪光点
    public UISprite[] m_WhitePoints;                                 //白点提示玩家是那个模型引导位置
    public Transform[] m_ModelPostion;                               //模型位置
    /// <summary>
    /// Allocated by OpenNew with one entry per m_ModelPostion; BuildModel fills each entry the
    /// first time its slot is used.
    /// </summary>
    private ModelController[] m_ModelController;                     //相关信息
    private byte m_NowSelectModelIndex = 0;                          //现在选择的模型
    /// <summary>
    /// A snapshot of the warrior save data taken on the first BuildModel call; nothing in this
    /// class refreshes it afterwards.
    /// </summary>
    private WarriorSaveData[] m_HeroDataList;                        //英雄数据
    #endregion
    //传镖与劫镖主要数据
    private TransportData m_CurTransData;                            //记录当前数据
    #region UIfunction
    /// <summary>
    /// Turns every dot off first, so a dot only stays on while its condition still holds: 0 when
    /// transports remain, 2 when any team has the SuccessNotGain state, and 1 always off.
    /// SetTopTabState calls this, so each tab change refreshes the dots.
    /// </summary>
    public void UpdateRedDot()
    {
        for (int i = 0; i < m_TabRedDotAry.Length; i++)
        {
            m_TabRedDotAry[i].SetActive(false);
        }
        //可运送
        if (Singleton<Transport>.Inst.IsHaveTransportCount())
        {
            m_TabRedDotAry[0].SetActive(true);
        }
        //我要抢镖
        m_TabRedDotAry[1].SetActive(false);
        //镖客运送中
        if (Singleton<Transport>.Inst.IsHaveStateInTeamList(ETransportState.SuccessNotGain))
        {
            m_TabRedDotAry[2].SetActive(true);
        }
    }
    /// <summary>
    /// Switches the sprite components and leaves their GameObjects active; SetUiLayout turns them
    /// off for the detail step and on for the edit step.
    /// </summary>
    private void WhitePointControl(bool iIsOpen)
    {
        for (int i = 0; i < m_WhitePoints.Length; i++)
        {
            m_WhitePoints[i].enabled = iIsOpen;
        }
    }
    //直接操作CreatInfoHead的话会出错
    private void OpenNew()
    {
        // Must run before BuildModel, TeamIntoData or SetTeamModel, because they index into this
        // array; a new array drops any controllers held by an earlier one.
        m_ModelController = new ModelController[m_ModelPostion.Length];
    }
    //------------------externalUse---------------------------
    public void TeamIntoData(int iIndex, ushort iHeroID)
    {
        BuildModel(m_ModelPostion[iIndex], ref m_ModelController[iIndex], iHeroID);
        Singleton<Transport>.Inst.SetHeroOnEditTeam(iIndex, iHeroID);
    }
    //-------------------internalUse---------------------------
    public void TeamIntoData()
    {
        // Lights the slot index returned by GetCurEditTeamEmptyIndex; SetSelectDataByIndex ignores
        // values outside 0 to 4, so for example -1 leaves the current highlight unchanged.
        SetSelectDataByIndex(Singleton<Transport>.Inst.GetCurEditTeamEmptyIndex());
    }
    /// <summary>
    /// iTeam must not be longer than m_ModelPostion; an id of 0 hides its slot, through BuildModel.
    /// </summary>
    public void SetTeamModel(ushort[] iTeam){
        for (int i = 0;i < iTeam.Length;i++){
            BuildModel(m_ModelPostion[i], ref m_ModelController[i], iTeam[i]);
        }
    }
    /// <summary>
    /// Builds one hero model at iTrans. The star is found by a linear scan of the cached warrior
    /// data and stays 1 when the hero is not owned; for example an id missing from warriors shows a
    /// one-star model. The controller is added once and written back through ref into the caller's
    /// array entry. Any previous model is hidden before the new body loads so two never show at
    /// once; an id of 0 skips the load and hides the whole slot transform. iHeroName is not read.
    /// </summary>
    private void BuildModel(Transform iTrans, ref ModelController iController, ushort iHeorId, UILabel iHeroName = null)
    {
        //获得英雄星级
        if (m_HeroDataList == null)
        {
            m_HeroDataList = new WarriorSaveData[Singleton<Warrior>.Inst.warriors.Count];
            Singleton<Warrior>.Inst.warriors.Values.CopyTo(m_HeroDataList, 0);
        }
        byte iStar = 1;
        for (byte i = 0; i < m_HeroDataList.Length; i++)
        {
            if (iHeorId == m_HeroDataList[i].npcId)
            {
                iStar = m_HeroDataList[i].star;
                break;
            }
        }
        Appearance _Appearance = new Appearance(0, EModelKind.Hero, (ushort)iHeorId);
        _Appearance.star = iStar;
        if (iController == null)
        {
            iController = iTrans.AddComponent<ModelController>();
        }
        if (iController != null)
        {
            if(iController.m_Model != null)
            {
                iController.m_Model.SetActive(false);
            }
        }
        if (iHeorId > 0)
            CoroutineMgr.StartCoroutineEx(iController.UpdateBody(iTrans, _Appearance, EModelUseKind.User2D, EModelMotionKind.Walk));
        iTrans.gameObject.SetActive(iHeorId>0);
    }
    /// <summary>
    /// Click on a model slot. Clicking the slot that is already lit asks a visible UITeam to
    /// ChangeTeamMember(0) and returns at once. Clicking any other slot records its index as the
    /// current selection and lights it, and every slot that does not match is turned off as the
    /// loop passes it.
    /// </summary>
    public void OnClick_Slot(GameObject iObj)
    {
        for (int i = 0; i < m_HerosSlots.Length; i++)
        {
            if (iObj == m_HerosSlots[i])
            {
                if (m_ShineShines[i].activeSelf)
                {
                    if (UIs.GetUI<UITeam>() != null)
                    {
                        if (UIs.Visible<UITeam>())
                        {
                            UIs.GetUI<UITeam>().ChangeTeamMember(0);
                        }
                    }
                    return;
                }
                else
                {
                    Singleton<Transport>.Inst.m_CurSeletIndex = i;
                    m_ShineShines[i].SetActive(true);
                }
            }
            else
            {
                m_ShineShines[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Resets the shared selection to slot 0 as well as turning every highlight off; UpdateInfo
    /// calls this on each refresh.
    /// </summary>
    private void CloseAllShine()
    {
        Singleton<Transport>.Inst.m_CurSeletIndex = 0;
        for (int i = 0; i < m_ShineShines.Length; i++)
        {
            m_ShineShines[i].SetActive(false);
        }
    }
    /// <summary>
    /// Accepts indices 0 to 4 inclusive. It stores the index in the singleton and lights only that
    /// slot among m_ShineShines.
    /// </summary>
    private void SetSelectDataByIndex(int iSlotIndex)
    {
        if(iSlotIndex < 0 || iSlotIndex > 4){
            return;
        }
        Singleton<Transport>.Inst.m_CurSeletIndex = iSlotIndex;
        for (int i = 0; i < m_ShineShines.Length; i++)
        {
            if (i == iSlotIndex)
            {
                m_ShineShines[i].SetActive(true);
            }
            else
            {
                m_ShineShines[i].SetActive(false);
            }
        }
    }
    #endregion
    /// <summary>
    /// Opens only at role level 32 or higher; below that it shows text 2073 formatted with 32 and
    /// refuses.
    /// </summary>
    public override bool CanOpenUI(System.Object[] paramList)
    {
        if (Singleton<Role>.Inst.roleData.level < 32)
            UIs.AddCenterMessage(string.Format(Text.Get(2073), 32), false);
        return (Singleton<Role>.Inst.roleData.level >= 32);
    }
    /// <summary>
    /// Order matters: InitLoop needs the template rows, CreatInfoHead fills the frame arrays that
    /// ClearAllTeamIcons and UpdateInfo index, and OpenNew allocates the model-controller array.
    /// Only the first left menu button stays visible after load.
    /// </summary>
    protected override void OnLoadComplete()
    {
        InitLoop();
        CreatInfoHead();
        OpenNew();
        SetTopTabText(m_TransportTopTitle);
        Singleton<Transport>.Inst.InitRandomWordData();
        for (int i = 0; i < m_BtnLeftMenu.Length; i++){
            if(i == 0){
                continue;
            }
            m_BtnLeftMenu[i].SetActive(false);
        }
    }
    //callByPrevius为true时代表是依靠前一节点需求打开的UI面板,fasle则为自身所需
    protected override void OnOpenUI(bool callByPrevius, System.Object[] paramList)
    {
        // The model under m_CarParent is loaded only while it has none; the coroutine is not
        // awaited, so opening carries on while it loads.
        if (m_CarModelController.m_Model == null)
        {
            CoroutineMgr.StartCoroutineEx(CreatUIModel());
        }
        // Chat is closed here, and OnCloseUI opens it again.
        UIs.CloseUI<UIChat>();
        base.OnOpenUI(callByPrevius, paramList);
        // m_IsInitOpen works as a one-shot flag: the first open resets to the default tab and list
        // step, and later opens restore the stored tab and step.
        if (Singleton<Transport>.Inst.m_IsInitOpen)
        {
            Singleton<Transport>.Inst.m_IsInitOpen = false;
            InitUI(ETansportLeftTab.Transport, ETansporTopTab.CanAccept, EStep.Non);
        }
        else
        {
            InitUI(m_CurClickLeftTab, m_CurClickTopTab, m_CurStep);
        }
        Singleton<RookieGuideMgr>.Inst.SearchTriggerLesson(EUILink.Escort);
    }
    /// <summary>
    /// Applies the left tab, then the top tab (which also refreshes the red dots), then the step
    /// layout, the count label and the list contents. It also clears the team-editor flag and
    /// closes any UITeam left open.
    /// </summary>
    public void InitUI(ETansportLeftTab iLeftTab = ETansportLeftTab.Transport,ETansporTopTab iTopTab = ETansporTopTab.CanAccept, EStep iStep = EStep.Non)
    {
        SetLeftTabState(iLeftTab);
        SetTopTabState(iTopTab);
        SetUiLayout(iStep);
        UpdateTransportCount();
        UpdateLoop(iTopTab);
        Singleton<Transport>.Inst.m_IsOpenTeamUI = false;
        UIs.CloseUI<UITeam>();
        UIs.current.m_UILightController.SetUILight(transform, 0.75f, 0.0f, 200f, 0.5f, Consts.UILightColor_Yellow);
    }
    /// <summary>
    /// Loads a fixed NPC appearance into m_CarModelController under m_CarParent and waits for its
    /// body update to finish.
    /// </summary>
    IEnumerator CreatUIModel()
    {
        Appearance _Appearance = new Appearance(0, EModelKind.Npc, (ushort)5034);
        yield return CoroutineMgr.StartCoroutineEx(m_CarModelController.UpdateBody(m_CarParent.transform, _Appearance, EModelUseKind.User2D, EModelMotionKind.Idle)).coroutine;
    }
    //手动关闭UI时执行
    protected override bool OnCloseUI(System.Object[] paramList)
    {
        UIs.OpenUI<UIChat>();
        return base.OnCloseUI(paramList);
    }
    #region swithTabFunction
    //创建侦查用的上下头像UI
    private void CreatInfoHead()
    {
        CreatHeadIcon(m_EnemyIconParent.transform, Vector3.one, HEAD_ICON_SCALE,4,85f,m_EnemyFrames);          //对手
        CreatHeadIcon(m_PlayerIconParent.transform, Vector3.one, Vector3.zero, 4, 85f, m_PlayerFrames);        //玩家
    }
    /// <summary>
    /// Attaches one head frame and the reward item frames to the transport template row, as the
    /// first steps of InitLoop do.
    /// </summary>
    private void CreatDataIcon()
    {
        CreatHeadIcon(m_TmpTransportData.m_HeadParent.transform, HEAD_ICON_SCALE, HEAD_ICON_POS);
        CreatItemIcon(m_TmpTransportData.m_RewardParent.transform, ITEM_ICON_SCALE, ITEM_START_POS, ITEM_COUNT, ITEMS_SPACE);
    }
    /// <summary>
    /// Attaches a single hero frame from UIFrame to iParent at the given scale and local position,
    /// named "HeroIcon".
    /// </summary>
    private void CreatHeadIcon(Transform iParent, Vector3 iScale, Vector3 iPos)
    {
        UIFrame UiFrame = UIs.GetUI<UIFrame>();
        GameObject HeroIconObj = UiFrame.GetHeroFrameObj();
        HeroIconObj.transform.parent = iParent;
        HeroIconObj.transform.localScale = iScale;
        HeroIconObj.transform.localPosition = iPos;
        HeroIconObj.name = "HeroIcon";
        HeroIconObj.SetActive(true);
    }
    /// <summary>
    /// Filled by CreatInfoHead; ClearAllTeamIcons and UpdateInfo index these four entries, so they
    /// must be filled first.
    /// </summary>
    private UIHeroFrame[] m_EnemyFrames = new UIHeroFrame[4];
    private UIHeroFrame[] m_PlayerFrames = new UIHeroFrame[4];
    /// <summary>
    /// Lays out iCount hero frames along x, each iSpace apart from iIconPos. When iRecordFrams is
    /// null the frames are only placed and not recorded, as InitLoop does for member icons.
    /// Otherwise iCount must not exceed its length.
    /// </summary>
    private void CreatHeadIcon(Transform iParent, Vector3 iIconScale, Vector3 iIconPos, int iCount, float iSpace, UIHeroFrame[] iRecordFrams)
    {
        UIFrame UiFrame = UIs.GetUI<UIFrame>();
        GameObject HeroIconObj = UiFrame.GetHeroFrameObj();
        for (int i = 0; i < iCount; i++)
        {
            HeroIconObj = UiFrame.GetHeroFrameObj();
            HeroIconObj.transform.parent = iParent;
            HeroIconObj.transform.localScale = iIconScale;
            HeroIconObj.transform.localPosition = new Vector3(iIconPos.x + i * iSpace, iIconPos.y, iIconPos.z);
            HeroIconObj.name = "MemberIcon" + i;
            HeroIconObj.SetActive(true);
            if (iRecordFrams != null)
            {
                iRecordFrams[i] = HeroIconObj.GetComponent<UIHeroFrame>();
            }
        }
    }
    //----------------
    private void ClearAllTeamIcons()
    {
        // The count of 4 is fixed, matching the length of both frame arrays.
        for (int i = 0; i < 4;i++ )
        {
            m_EnemyFrames[i].SetEmpty();
            m_PlayerFrames[i].SetEmpty();
        }
    }
    /// <summary>
    /// Fills the detail view for one transport and team. It stores the id locally and in the
    /// singleton, resets the slot selection and all frames, then looks up the transport data. Enemy
    /// icons, enemy power and the hit rate come from that data; the rate is computed against
    /// iTeams. Player frames read iTeams[0..3], so iTeams needs at least four entries. The fire
    /// marker shows when slot 0 holds the transport's PointHeroId. Team power and the models are
    /// refreshed last.
    /// </summary>
    private void UpdateInfo(ushort iTransportId, ushort[] iTeams)
    {
        m_CurClickTransportId = iTransportId;
        Singleton<Transport>.Inst.m_CurClickTransportId = iTransportId;
        CloseAllShine();
        ClearAllTeamIcons();
        m_CurNpcFightPoint = 0;
        TransportData _TransportData;
        WarriorSaveData _WarriorSaveData;
        if (Singleton<Data>.Inst.m_TansportData.TryGetValue(iTransportId,out _TransportData))
        {
            // NpcIconAry must not hold more than four entries, since m_EnemyFrames has four.
            for (int i = 0; i < _TransportData.NpcIconAry.Length; i++)
            {
                m_EnemyFrames[i].SetTransportEmeptIcon(_TransportData.NpcIconAry[i], i);
            }
            m_LabEnemyFightPt.text = _TransportData.NpcTotalFP.ToString();
            m_LabEnemyRate.text = System.String.Format(Text.Get(550078u), Singleton<Transport>.Inst.CalculateEnemyRate(iTeams, _TransportData));
            Singleton<Transport>.Inst.m_CurPointHeroId = _TransportData.PointHeroId;
            Singleton<Transport>.Inst.m_CurClickTransportData = _TransportData;
        }
        ushort iCurLeaderHeroId = Singleton<Transport>.Inst.GetCurLeaderHeroId();
        m_LabLeaderAddition.text = Singleton<Transport>.Inst.GetLeaderAddition(iCurLeaderHeroId);
        for (int i = 0; i < m_PlayerFrames.Length; i++){
            _WarriorSaveData = Singleton<Warrior>.Inst.GetWarriorByID(iTeams[i]);
            m_PlayerFrames[i].SetTransportHeroIcon(_WarriorSaveData,i);
        }
        if (iTeams[0] == _TransportData.PointHeroId)
        {
            m_FireObj.SetActive(true);
        }
        else
        {
            m_FireObj.SetActive(false);
        }
        m_LabTransportFightPt.text = Singleton<Warrior>.Inst.Query_PlayerPowerValue(iTeams).ToString();
        SetTeamModel(iTeams);
    }
    /// <summary>
    /// Called to show the enemy hit rate (text 550078) and total power (text 550124) for the team
    /// being edited, and it turns both labels on.
    /// </summary>
    public void UpdateEnemyForEditTeam(ushort[] iTeams, TransportData iTransData)
    {
        m_LabEnemyRareForEdit.SetActive(true);
        m_LabEnemyRareForEdit.text = System.String.Format(Text.Get(550078u), Singleton<Transport>.Inst.CalculateEnemyRate(iTeams, iTransData));
        m_LabEnemyFight.SetActive(true);
        m_LabEnemyFight.text = System.String.Format(Text.Get(550124u), iTransData.NpcTotalFP);
    }
    /// <summary>
    /// Zeroes the shared team array in place, so every holder of that same array sees an empty
    /// team.
    /// </summary>
    private void ClearCurTeamAry()
    {
        for(int i = 0;i < Singleton<Transport>.Inst.m_CurTransportTeam.Length;i++)
        {
            Singleton<Transport>.Inst.m_CurTransportTeam[i] = 0;
        }
    }
    //创建道具/货物类UI
    private void CreatItemIcon(Transform iParent, Vector3 iIconScale, Vector3 iIconPos, int iCount, float iSpace)
    {
        UIFrame UiFrame = UIs.GetUI<UIFrame>();
        GameObject ItemIconObj;
        for (int i = 0; i < iCount; i++)
        {
            ItemIconObj = UiFrame.GetItemFrameObj();
            ItemIconObj.transform.parent = iParent;
            ItemIconObj.transform.localScale = iIconScale;
            ItemIconObj.transform.localPosition = new Vector3(iIconPos.x + i * iSpace, iIconPos.y, iIconPos.z);
            ItemIconObj.name = "ItemIcon" + i;
            ItemIconObj.SetActive(true);
        }
    }
    /// <summary>
    /// MAX_TABLE_H must be read before either view is initialised, because both use it as the view
    /// size. The template rows get their icons before InitGetComponent, and each view starts with
    /// the current length of its list and with SetTransportData or SetTeamData as its row callback.
    /// </summary>
    private void InitLoop()
    {
        MAX_TABLE_H = m_SpriteTable.height;
        CreatHeadIcon(m_TmpTransportData.m_HeadParent.transform, HEAD_ICON_SCALE, HEAD_ICON_POS);
        CreatItemIcon(m_TmpTransportData.m_RewardParent.transform, ITEM_ICON_SCALE, ITEM_START_POS, ITEM_COUNT, ITEMS_SPACE);
        m_TransportLoop.InitGetComponent<MTransportData>(1, 7, new Vector2(0f, MAX_TABLE_H), m_TransportTable.transform.localPosition, m_CurTransportList.Count, m_TransportTable.transform, this.SetTransportData, ref m_Transport_List);
        CreatHeadIcon(m_TmpTeamData.m_HeadParent.transform, HEAD_ICON_SCALE, HEAD_ICON_POS);
        CreatHeadIcon(m_TmpTeamData.m_MemberParent.transform, MEMBER_ICON_SCALE, MEMBER_START_POS,3, 55, null);
        CreatItemIcon(m_TmpTeamData.m_RewardParent.transform, ITEM_ICON_SCALE, ITEM_START_POS, ITEM_COUNT, ITEMS_SPACE);
        
        m_TeamLoop.InitGetComponent<MTransportData>(1, 7, new Vector2(0f, MAX_TABLE_H), m_TeamTable.transform.localPosition, m_CurTeamDataList.Count, m_TeamTable.transform, this.SetTeamData, ref m_Team_List);
    }
    /// <summary>
    /// Row callback for the transport view: iIndex is the data position and iAyID is the pooled
    /// object. The frame is fetched once per pooled row. Rows past the end of the list are hidden;
    /// for example, with 3 missions, row index 5 is deactivated.
    /// </summary>
    public void SetTransportData(int iIndex, int iAyID)
    {
        MTransportData _MTransportData = m_TransportLoop.GetObject(iAyID).GetComponent<MTransportData>();
        if (_MTransportData.m_HeroFrame == null)
            _MTransportData.GetTransportFrame();
        if (iIndex < m_CurTransportList.Count)
        {
            _MTransportData.SetData(m_CurClickTopTab, m_CurTransportList[iIndex]);
            _MTransportData.gameObject.SetActive(true);
        }
        else
        {
            _MTransportData.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Same scheme as SetTransportData, for team rows, reading m_CurTeamDataList and fetching the
    /// finish frame.
    /// </summary>
    public void SetTeamData(int iIndex,int iAyID)
    {
        MTransportData _MTransportData = m_TeamLoop.GetObject(iAyID).GetComponent<MTransportData>();
        if (_MTransportData.m_HeroFrame == null)
            _MTransportData.GetFinishFrame();
        if (iIndex < m_CurTeamDataList.Count)
        {
            _MTransportData.SetTeamData(m_CurClickTopTab, m_CurTeamDataList[iIndex]);
            _MTransportData.gameObject.SetActive(true);
        }
        else
        {
            _MTransportData.gameObject.SetActive(false);
        }
    }
    private void TestData()
    {
        TransportTeamData _TransportTeamData = new TransportTeamData();
        _TransportTeamData.TransportId = 1;
        _TransportTeamData.TeamAry = Singleton<Transport>.Inst.m_CurTransportTeam;
        _TransportTeamData.StateId = 0;
    }
    //刷新循环列表
    public void UpdateLoop(ETansporTopTab iTopTab)
    {
        switch (iTopTab)
        {
            case ETansporTopTab.CanAccept:
                m_TransportLoopPanel.alpha = 1;
                m_TeamLoopPanel.alpha = 0;
                m_CurTransportList = Singleton<Transport>.Inst.m_MissionIdList;
                m_TransportLoop.RsInit(m_CurTransportList.Count);
                SpringPanel.Begin(m_TransportLoop.gameObject, new Vector3(0.0f, 0f, 0.0f), 6);
                break;
            case ETansporTopTab.Tansporting:
                m_TransportLoopPanel.alpha = 0;
                m_TeamLoopPanel.alpha = 1;
                m_CurTeamDataList = Singleton<Transport>.Inst.GetTransportTeamList(false);
                SpringPanel.Begin(m_TeamLoop.gameObject, new Vector3(0, 3.0f, 0.0f), 6);
                m_TeamLoop.RsInit(m_CurTeamDataList.Count);
                break;
            case ETansporTopTab.TansportFinish:
                m_TransportLoopPanel.alpha = 0;
                m_TeamLoopPanel.alpha = 1;
                m_CurTeamDataList = Singleton<Transport>.Inst.GetTransportTeamList(true);
                SpringPanel.Begin(m_TeamLoop.gameObject, new Vector3(0, 3.0f, 0.0f), 6);
                m_TeamLoop.RsInit(m_CurTeamDataList.Count);
                break;
            case ETansporTopTab.CanRobbery:
                break;
            case ETansporTopTab.Robberying:
                break;
            case ETansporTopTab.RobberyFinish:
                break;
        }
    }
    //刷新运送次数
    public void UpdateTransportCount(){
        // Formats the singleton's m_TransportCount into text 550075.
        m_LabCount.text = System.String.Format(Text.Get(550075u),Singleton<Transport>.Inst.m_TransportCount);
    }
    //设置顶层按钮文本与内容
    private void SetTopTabText(uint[] iTopTitle)
    {
        for (int i = 0; i < m_LabTopTabs.Length; i++)
        {
            m_LabTopTabs[i].text = Text.Get(iTopTitle[i]);
        }
    }
    /// <summary>
    /// Stores the tab locally and in the singleton and refreshes the dots. The chosen button
    /// becomes opaque white with its colour tween disabled. The others get transparent default and
    /// hover colours and a brown label, RGB 139, 109, 79; their tweens are not re-enabled here.
    /// </summary>
    public void SetTopTabState(ETansporTopTab iTopTab)
    {
        m_CurClickTopTab = iTopTab;
        Singleton<Transport>.Inst.m_CurClickTopTab = iTopTab;
        UpdateRedDot();
        for (int i = 0; i < m_BtnTopTabs.Length; i++)
        {
            if (i == (int)iTopTab)
            {
                m_BtnTopTabs[i].defaultColor = new Color(1f,1f,1f,1f);
                m_BtnTopTabs[i].hover = new Color(1f, 1f, 1f, 1f);
                m_BtnTopTabs[i].tweenTarget.GetComponent<TweenColor>().enabled = false;
                m_BtnTopTabs[i].tweenTarget.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
                m_LabTopTabs[i].color = Color.white;
            }
            else
            {
                m_BtnTopTabs[i].defaultColor = new Color(1f, 1f, 1f, 0f);
                m_BtnTopTabs[i].hover = new Color(1f, 1f, 1f, 0f);
                m_LabTopTabs[i].color = new Color32(139,109,79,255);
            }
        }
    }
    /// <summary>
    /// Marks the chosen left button with the _D sprite and the rest with _N. Only Transport shows
    /// the transport top tabs; every other left tab shows the robbery top tabs.
    /// </summary>
    public void SetLeftTabState(ETansportLeftTab iLeftTab)
    {
        m_CurClickLeftTab = iLeftTab;
        for (int i = 0; i < m_BtnLeftMenu.Length; i++)
        {
            if (i == (int)iLeftTab)
            {
                m_BtnLeftMenu[i].normalSprite = "button_001_D";
                m_BtnLeftMenu[i].hoverSprite = "button_001_D";
            }
            else
            {
                m_BtnLeftMenu[i].normalSprite = "button_001_N";
                m_BtnLeftMenu[i].hoverSprite = "button_001_N";
            }
        }
        if (iLeftTab == ETansportLeftTab.Transport)
        {
            m_TransportTopTabs.SetActive(true);
            m_RobberyTopTabs.SetActive(false);
        }
        else
        {
            m_TransportTopTabs.SetActive(false);
            m_RobberyTopTabs.SetActive(true);
        }
    }
    //根据显示内容设置UI布局
    private void SetUiLayout(EStep iCurStep)
    {
        m_CurStep = iCurStep;
        Singleton<Transport>.Inst.m_CurStep = iCurStep;
        switch(iCurStep)
        {
            case EStep.Non:
                m_TopTabObj.SetActive(true);
                m_TransportLoop.SetActive(true);
                m_LeftMenuObj.SetActive(true);
                m_TransportInfoObj.SetActive(false);
                m_3DInfoObj.SetActive(false);
                m_CarParent.SetActive(false);
                m_LeaderFlag.SetActive(false);
                m_LabEnemyRareForEdit.SetActive(false);
                m_LabEnemyFight.SetActive(false);
                m_CurClickTransportId = 0;
                ClearCurTeamAry();
                break;
            case EStep.TransportInfo:
                Singleton<Transport>.Inst.CheckUseHeroIsFail();
                Singleton<Transport>.Inst.RecordUseHeroId();
                UIs.current.m_UILightController.SetUILight(transform, 0.75f, 0.0f, 200f, 0.5f, Consts.UILightColor_Yellow);
                m_TransportInfoObj.SetActive(true);
                m_3DInfoObj.SetActive(true);
                WhitePointControl(false);
                m_CarParent.SetActive(true);
                m_LeftMenuObj.SetActive(false);
                m_TopTabObj.SetActive(false);
                m_TransportLoop.SetActive(false);
                m_LabEnemyRareForEdit.SetActive(false);
                m_LabEnemyFight.SetActive(false);
                m_LeaderFlag.SetActive(false);
                break;
            case EStep.EditTeam:
                m_3DInfoObj.SetActive(true);
                WhitePointControl(true);
                m_TransportLoop.SetActive(false);
                m_TransportInfoObj.SetActive(false);
                m_CarParent.SetActive(true);
                m_LabEnemyRareForEdit.SetActive(true);
                m_LabEnemyFight.SetActive(true);
                m_LeaderFlag.SetActive(true);
                break;
        }
    }
    #endregion
    #region ButtonFunction创建新UI会重新OnPress
    //左侧菜单
    public void OnClick_Tansport()
    {
        // Each left menu handler ignores a click on the tab that is already active. Switching left
        // tab also resets the top tab to that group's first tab.
        if (m_CurClickLeftTab == ETansportLeftTab.Transport){
            return;
        }
        SetLeftTabState(ETansportLeftTab.Transport);
        SetTopTabState(ETansporTopTab.CanAccept);
        UpdateLoop(ETansporTopTab.CanAccept);
    }
    public void OnClick_Robbery()
    {
        if (m_CurClickLeftTab == ETansportLeftTab.Robbery){
            return;
        }
        SetLeftTabState(ETansportLeftTab.Robbery);
        SetTopTabState(ETansporTopTab.CanRobbery);
        UpdateLoop(ETansporTopTab.CanRobbery);
    }
    /// <summary>
    /// Changes only the left tab highlight and top tab group; the top tab and list are left as they
    /// were.
    /// </summary>
    public void OnClick_NameList()
    {
        if (m_CurClickLeftTab == ETansportLeftTab.NameList){
            return;
        }
        SetLeftTabState(ETansportLeftTab.NameList);
    }
    //顶层TabList
    public void OnClick_CanAccept()
    {
        if (m_CurClickTopTab == ETansporTopTab.CanAccept){
            return;
        }
        SetTopTabState(ETansporTopTab.CanAccept);
        UpdateLoop(ETansporTopTab.CanAccept);
    }
    public void OnClick_Ing()
    {
        if (m_CurClickTopTab == ETansporTopTab.Tansporting){
            return;
        }
        SetTopTabState(ETansporTopTab.Tansporting);
        UpdateLoop(ETansporTopTab.Tansporting);
    }
    public void OnClick_Complete()
    {
        if (m_CurClickTopTab == ETansporTopTab.TansportFinish){
            return;
        }
        SetTopTabState(ETansporTopTab.TansportFinish);
        UpdateLoop(ETansporTopTab.TansportFinish);
    }
    public void OnClick_CanRobbery()
    {
        if (m_CurClickTopTab == ETansporTopTab.CanRobbery){
            return;
        }
        SetTopTabState(ETansporTopTab.CanRobbery);
        UpdateLoop(ETansporTopTab.CanRobbery);
    }
    public void OnClick_CanRevenge()
    {
        if (m_CurClickTopTab == ETansporTopTab.CanRevenge){
            return;
        }
        SetTopTabState(ETansporTopTab.CanRevenge);
        UpdateLoop(ETansporTopTab.CanRevenge);
    }
    public void OnClick_Robberying()
    {
        if (m_CurClickTopTab == ETansporTopTab.Robberying){
            return;
        }
        SetTopTabState(ETansporTopTab.Robberying);
        UpdateLoop(ETansporTopTab.Robberying);
    }
    public void OnClick_RobberyFinish()
    {
        if (m_CurClickTopTab == ETansporTopTab.RobberyFinish){
            return;
        }
        SetTopTabState(ETansporTopTab.RobberyFinish);
        UpdateLoop(ETansporTopTab.RobberyFinish);
    }
    /// <summary>
    /// The same handler with the tab passed in as a parameter.
    /// </summary>
    public void OnClick_Test(ETansporTopTab iTopTab)
    {
        if (m_CurClickTopTab == iTopTab){
            return;
        }
        SetTopTabState(iTopTab);
        UpdateLoop(iTopTab);
    }
    //单个运送物件被点击
    public void OnClick_TransportInfo(GameObject iObj)
    {
        if (m_CurClickTopTab != ETansporTopTab.CanAccept){
            return;
        }
        MTransportData _TransportData = iObj.GetComponent<MTransportData>();
        Singleton<Transport>.Inst.ClearCurTeam();      //清理当前队伍
        UpdateInfo(_TransportData.m_Id,Singleton<Transport>.Inst.m_CurTransportTeam);
        SetUiLayout(EStep.TransportInfo);
    }
    //队伍编辑按钮
    public void OnClck_TeamEdit()
    {
        gameObject.GetComponent<UIPanel>().depth = 0;
        UIs.ClearUIStack(gameObject.name);
        UIs.OpenUI<UITeam>(EArenaTeamIndex.XXXXXX, Singleton<Transport>.Inst.m_CurTransportTeam, new UITeam.TeamCallback(TeamCallback));
        Singleton<Transport>.Inst.m_IsOpenTeamUI = true;
        SetUiLayout(EStep.EditTeam);
        SetSelectDataByIndex(Singleton<Transport>.Inst.GetCurEditTeamEmptyIndex());
    }
    //开始运送
    public void OnClick_StartTransport()
    {
        if (Singleton<Transport>.Inst.m_CurTransportTeam[0] == 0)
        {
            UIs.AddCenterMessage(Text.Get(550130u), false);
            return;
        }
        if (Singleton<Transport>.Inst.m_CurTransportTeam == null)
        {
            UIs.AddCenterMessage(Text.Get(550131u), false);
            return;
        }
        Singleton<Transport>.Inst.Send_Request_Transport(m_CurClickTransportId, Singleton<Transport>.Inst.m_CurTransportTeam);
    }
    public void OnClick_ReceiveReward()
    {

    }
    //通用
    public void OnClick_Close()
    {
        switch (Singleton<Transport>.Inst.m_CurStep)
        {
            case EStep.Non:
                UIs.CloseUI<UITransport>();
                break;
            case EStep.TransportInfo:
                Singleton<Transport>.Inst.m_IsOpenTeamUI = false;
                UIs.CloseUI<UITeam>();
                SetUiLayout(EStep.Non);
                UpdateLoop(ETansporTopTab.CanAccept);
                break;
            case EStep.EditTeam:
                gameObject.GetComponent<UIPanel>().depth = 50;
                Singleton<Transport>.Inst.m_IsOpenTeamUI = false;
                UIs.CloseUI<UITeam>();
                SetUiLayout(EStep.TransportInfo);
                UpdateInfo(m_CurClickTransportId, Singleton<Transport>.Inst.m_CurTransportTeam);
                break;
        }
    }
    /// <summary>
    /// Copies each chosen id into the shared team, cast to ushort so only the low 16 bits remain,
    /// for example 65537 becomes 1. iTeam must not be longer than that array. The call to
    /// OnClick_Close then leaves the edit step and redraws the detail view with the new team.
    /// </summary>
    public void TeamCallback(uint[] iTeam)
    {
        for (int i = 0; i < iTeam.Length; i++)
        {
            Singleton<Transport>.Inst.m_CurTransportTeam[i] = (ushort)iTeam[i];
        }
        OnClick_Close();
    }
    #endregion
}
