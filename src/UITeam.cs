/*
 * Runs the team-formation screen: it takes a team or arena kind, a starting member list and an
 * optional callback, and lets the player edit a working team of up to nine slots. The left side
 * groups those slots into small teams of three, with head pictures, and shows 3D models for the
 * small team that is selected. The right side is a recycled scrolling grid of owned heroes, four
 * per row, which can be filtered by sect. Slot clicks set the selected small team and member
 * index; ChangeTeamMember and ChangeMember then write m_SaveMemberArray and rebuild the models,
 * pictures and fighting total. On OK the team goes to the server as protocol 8-10 or 8-31, or to
 * the callback. For the XXXXXX arena kind, slot selection and display go through Transport and
 * UITransport instead of the 3D models.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITeam : UIController{
    /// <summary>
    /// These three values are passed to SlideGUI.InPutObjData. m_ObjInstCount is the number of
    /// recycled row objects, and Update maps scroll changes onto them modulo this count.
    /// m_DataCount is recomputed as the number of data rows.
    /// </summary>
    private int m_LoadCount = 3;
    private int m_ObjInstCount = 9;
    /// <summary>
    /// Number of grid data rows, the hero count divided by m_LineMaxCount and rounded up. For
    /// example, 10 heroes give 2 full rows plus 1 partial row, so 3. SlideGridState compares it
    /// with m_LoadCount to decide whether scrolling is enabled.
    /// </summary>
    private byte m_DataCount = 85;

    /// <summary>
    /// Heroes per grid row. Each row object holds this many cells, spaced m_ObjXDistance apart.
    /// </summary>
    private const byte m_LineMaxCount = 4;
    private const byte m_ObjXDistance = 103;

    /// <summary>
    /// Both of these counts are 3, so the slot arrays are 3 * 3 = 9 long and a slot index is
    /// smallTeam * 3 + position. Several methods use a literal 3 for the same grouping.
    /// </summary>
    private const byte m_SmallPicCount = 3;

    private const byte m_SmallTeamCount = 3;
    private const ushort m_SmallTeamXDistance = 180;
    private const ushort m_SmallHeadXDistance = 55;

    public GameObject m_HeadObj;

    public GameObject m_Instobj;
    /// <summary>
    /// Gates Update. It is turned on at the end of the OnOpenUI setup and off in OnCloseUI.
    /// </summary>
    private bool m_IsUpdateSW = false;

    public Transform m_Panel;

    public UIGrid m_ObjGrid;
    /// <summary>
    /// Created lazily in OpenUISet and reused on later openings and filter changes; ReSetUI clears
    /// its data.
    /// </summary>
    private SlideGUI m_NewObj;
    private List<GameObject> m_ObjList;
    /// <summary>
    /// 1-based data row that ObjUpData fills into a row object. m_SaveLastNum is the SlideGUI
    /// change count last handled by Update.
    /// </summary>
    private int m_DataIndex = 0;
    private int m_SaveLastNum = 0;

    /// <summary>
    /// Snapshot of owned heroes, taken once per opening and cleared in OnCloseUI. m_ShowHeroList is
    /// the filtered and sorted list the grid displays. m_SaveKindList holds one list per sect
    /// toggle after the first.
    /// </summary>
    private WarriorSaveData[] m_HeroDataList;
    private List<WarriorSaveData> m_ShowHeroList;
    private List<List<WarriorSaveData>> m_SaveKindList;

    /// <summary>
    /// Toggle 0 means all sects. Toggle i (i &gt;= 1) selects sect list i - 1. m_IsSelectMartial
    /// holds a flag for each toggle.
    /// </summary>
    public List<GameObject> m_SelectMartial;
    private bool[] m_IsSelectMartial;

    public delegate void TeamCallback(uint[] Team);
    private TeamCallback CallBack;
    private ETeamIndex e_Stagkind;
    //0:一般隊伍 ; 3:跨服pvp三隊;  6:跨服pvp六隊 ; 9:跨服pvp九隊
    private EArenaTeamIndex e_ArenaKind;

    /// <summary>
    /// m_MemberArray is the team passed in. m_SaveMemberArray is the working copy that is edited
    /// and sent, indexed smallTeam * 3 + position, with 0 marking an empty slot. m_TeamCountKind is
    /// its slot count.
    /// </summary>
    private uint[] m_MemberArray;
    private uint[] m_SaveMemberArray;
    private byte m_TeamCountKind;

    /// <summary>
    /// -1 means nothing is selected. Both are reset to -1 in ResetUI and OnCloseUI so that the next
    /// ClickSmallHeadPic is not skipped as a click on the current team.
    /// </summary>
    private int m_NowSelectSmallTeam = -1;
    private int m_NowSelectModelMemberIndex = -1;

    /// <summary>
    /// One model slot per member of the selected small team. m_ModelController runs parallel to it,
    /// and its entries are created on demand by BuildModel.
    /// </summary>
    public Transform[] m_ModelList;
    private ModelController[] m_ModelController;
    public GameObject[] m_SelectBtn;
    public GameObject[] m_SelectLight;
    public UILabel[] m_HeroName;
    /// <summary>
    /// Position 0..2 of the selected member within its small team, used to index the model, name
    /// and button arrays.
    /// </summary>
    private byte m_NowSelectModelIndex;

    public GameObject m_SmallTeamObj;
    public GameObject m_SmallHeadObj;

    /// <summary>
    /// Each array has 9 entries, one per team slot. m_InsPicObj holds the hero frames that
    /// BuildHeroPic creates the first time each slot is drawn.
    /// </summary>
    private GameObject[] m_SmallTeamArray;
    private GameObject[] m_SmallHeadPicArray;
    private GameObject[] m_SmallHeadArray;
    private GameObject[] m_InsPicObj;
    private Vector2 m_SizeReduce = new Vector2(0.6f, 0.6f);

    public UILabel m_TeamTotalFire;
    public GameObject m_LeaderPic;

    /// <summary>
    /// Hero ID of the highlighted grid cell. ObjUpData re-applies the highlight when rows are
    /// recycled.
    /// </summary>
    private ushort m_SelectHeroID = 0;
    public GameObject m_ClickOKObj;

    public UILabel m_Label_Addition;

    private uint m_SaveNowFire;

    /// <summary>
    /// Stays false while OnOpenUI computes the first total, so the effect in TotalFire plays only
    /// on later changes.
    /// </summary>
    private bool m_IsEffect;
    public UILabel m_HeroCount;
    public GameObject m_3DModelObj;
    public GameObject m_LeaderSupObj;
    public GameObject m_AllSmallTeamObj;
    public GameObject m_BackObj;

    /// <summary>
    /// IDs of heroes Transport has already used. It is loaded only in HeroSort for the XXXXXX kind.
    /// </summary>
    private List<ushort> m_TransportTeamList;
    private ushort m_CurPointHeroId = 0;
    /// <summary>
    /// Selected slot index: Transport's current index for XXXXXX, otherwise the selected member
    /// index. A value of -1 becomes 255 after the cast to byte.
    /// </summary>
    public byte m_GetNowSelectIndex
    {
        get
        {
            if(e_ArenaKind == EArenaTeamIndex.XXXXXX)
            {
                return (byte)Transport.Inst.m_CurSeletIndex;
            }
            return (byte)m_NowSelectModelMemberIndex;
        }
    }
    public bool m_IsOneKey = false;
    public List<ushort> m_FireTeam;
    /// <summary>
    /// Scroll panel position and clip offset, recorded the first time IntoUISet runs and restored
    /// on later runs.
    /// </summary>
    private Vector2 m_Position;
    private Vector2 m_Offset;
    /// <summary>
    /// Attached to the row template so that every cloned row keeps references to its m_LineMaxCount
    /// cell objects.
    /// </summary>
    class MTeam2Dobj : MonoBehaviour
    {
        public GameObject[] m_SaveObj;
    }
    /// <summary>
    /// Builds the row template's cells, then the three small-team objects, then fills all nine slot
    /// references. Slot index is i * 3 + j, so team 1, position 2 is slot 5.
    /// </summary>
    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();

        // m_SaveObj is replaced by the ObjIns result two lines later, so the empty array is only a
        // placeholder for that assignment.
        m_Instobj.AddComponent<MTeam2Dobj>();
        MTeam2Dobj m_Script = m_Instobj.GetComponent<MTeam2Dobj>();
        m_Script.m_SaveObj = new GameObject[m_LineMaxCount];


        m_Script.m_SaveObj = ObjIns(m_HeadObj, m_LineMaxCount, m_ObjXDistance, "X");
        m_ModelController = new ModelController[m_ModelList.Length];

        m_SmallTeamArray = ObjIns(m_SmallTeamObj, m_SmallTeamCount, m_SmallTeamXDistance, "X");
        m_SmallHeadPicArray = new GameObject[m_SmallPicCount * m_SmallTeamCount];
        m_SmallHeadArray = new GameObject[m_SmallPicCount * m_SmallTeamCount];
        m_InsPicObj = new GameObject[m_SmallPicCount * m_SmallTeamCount];

        for (byte i = 0; i < m_SmallTeamCount; i++)
        {
            for (byte j = 0; j < m_SmallTeamCount; j++)
            {
                int m_AllCount = i * m_SmallTeamCount + j;
                
                MHeadTeam m_HeadTeam = m_SmallTeamArray[i].GetComponent<MHeadTeam>();
                m_SmallHeadPicArray[m_AllCount] = m_HeadTeam.m_InstObj(m_SmallTeamCount, i)[j];
                m_SmallHeadArray[m_AllCount] = m_HeadTeam.m_InstObj(m_SmallTeamCount, i)[j];
            }
        }
    }
    /// <summary>
    /// The order is required. LoadParam sets the kinds and m_MemberArray. LeftSetting builds
    /// m_SaveMemberArray, which HeroSort needs to put members first. The grid must exist before
    /// DefaultSelect and TotalFire use it.
    /// </summary>
    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        // The UI's own object is compared against every select button, so each button that does
        // not match gets its light turned off before the new selection is made.
        ClickSelectModelBtn(gameObject);
        UIs.current.m_UILightController.SetUILight(this.transform, 0.75f, 0f, 200f, 0.5f, Consts.UILightColor_Yellow);
        LoadParam(paramList);

        LeftSetting(e_Stagkind, e_ArenaKind);

        CatchAllHero();

        HeroSort(m_ShowHeroList);

        SelectAll();
        OpenUISet();
        m_IsUpdateSW = true;
        m_IsEffect = false;

        RenderSettingsController.SetRender(ERenderKind.UI3D, EQuality.None, eWeatherType.None);
        // Called with the working array, so it selects the first empty slot, or slot 0 if the team
        // is full.
        DefaultSelect(m_SaveMemberArray);
        LeftSmallHeadPic();
        m_TeamTotalFire.text = TotalFire().ToString();
        // TotalFire enables OK, and this call disables it again, so OK stays unclickable until the
        // team is changed.
        OkBtn();
        SetTeamLeaderSkillInfo();

        m_IsEffect = true;
        
        base.OnOpenUI(callByPrevius, paramList);

        RookieGuideMgr.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.Puzzle_05_OpenTeamUI);
        RookieGuideMgr.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.IntoDaDou_05_ClickPVPTeam);
    }

    /// <summary>
    /// Slot 0 is the template itself, renamed "1". Each later slot is a clone under the same
    /// parent, named i + 1 and shifted by iDistance * i. For example, with 103 on "X", clone 2 sits
    /// 206 units to the right; any value other than "X" shifts along Y.
    /// </summary>
    private GameObject[] ObjIns(GameObject iObj, byte iCount, ushort iDistance, string iStrXY)
    {
        GameObject[] m_Obj = new GameObject[iCount];
        for (byte i = 0; i < iCount; i++)
        {
            if (i == 0)
            {
                iObj.name = (i + 1).ToString();
                m_Obj[i] = iObj;
            }
            else
            {
                GameObject m_InstOBJ = NGUITools.AddChild(iObj.transform.parent.gameObject, iObj);
                m_InstOBJ.name = (i + 1).ToString();
                m_Obj[i] = m_InstOBJ;

                if (iStrXY == "X") m_InstOBJ.transform.localPosition = new Vector2(iObj.transform.localPosition.x + iDistance * i, iObj.transform.localPosition.y);
                else m_InstOBJ.transform.localPosition = new Vector2(iObj.transform.localPosition.x, iObj.transform.localPosition.y + iDistance * i);
            }
        }
        return m_Obj;
    }

    public void Click_Back()
    {
        UIs.CloseUI<UITeam>();
        D.Log("返回");
    }

    /// <summary>
    /// A team whose leader slot is empty is rejected with a message. Otherwise non-arena teams go
    /// through ExitCallBack and arena teams through ExitArena.
    /// </summary>
    public void Click_OK()
    {
        if (m_SaveMemberArray[0] <= 0)
        {
            UIs.AddCenterMessage(Text.Get(2237));
            return;
        }

        if (e_ArenaKind == EArenaTeamIndex.Non)
        {
            ExitCallBack(e_Stagkind);
        }
        else
        {
            ExitArena(e_ArenaKind);
        }
        D.Log("確定陣行");
    }

    /// <summary>
    /// If a callback is set, it receives the array and the UI closes. Protocol 8-10 is then sent in
    /// every branch; BattleWL only pads a one-member team first.
    /// </summary>
    private void ExitCallBack(ETeamIndex iEKind)
    {
        if (CallBack != null)
        {
            CallBack(m_SaveMemberArray);
            UIs.CloseUI<UITeam>();
        }
        //== iEkind當前關卡隊伍 ; 2城市隊伍 ; 3武聯挑戰隊伍 ; 4 接鏢隊伍 ; 5 切磋隊伍
        switch (iEKind)
        {
            case ETeamIndex.Stage:
                SendProtocol_8_10();
                break;
            case ETeamIndex.AtkCity:
                SendProtocol_8_10();
                break;
            case ETeamIndex.BattleWL:
                //== 武聯單人挑戰關卡檢查
                if (m_SaveMemberArray.Length == 1)
                {
                    uint m_MemberKeep = m_SaveMemberArray[0];
                    m_SaveMemberArray = new uint[3];
                    m_SaveMemberArray[0] = m_MemberKeep;
                }
                SendProtocol_8_10();
                break;
            default:
                SendProtocol_8_10();
                break;
        }
    }

    #region 隊長換人
    /// <summary>
    /// Makes iHeroID the leader of deploy team 0. If the hero already sits in a later slot, it
    /// swaps places with the old leader; otherwise it just overwrites slot 0. For example, [5,7,9]
    /// with 9 gives [9,7,5], and with 4 gives [4,7,9]. The deploy array is edited directly, and
    /// then that same array becomes the working team.
    /// </summary>
    private void OneMemberChange(uint iHeroID)
    {
        uint[] m_HeroData = Warrior.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy;
        uint m_ChangeHero = 0;
        byte m_ChangeIndex = 0;
        for (byte i = 0; i < m_HeroData.Length; i++)
        {
            if (i > 0 && m_HeroData[i] == iHeroID)
            {
                m_ChangeHero = m_HeroData[i];
                m_ChangeIndex = i;
                break;
            }
        }
        if (m_ChangeHero > 0)
        {
            uint m_ChangeSave = m_HeroData[0];
            m_HeroData[0] = iHeroID;
            m_HeroData[m_ChangeIndex] = m_ChangeSave;
        }
        else
        {
            m_HeroData[0] = iHeroID;
        }
        m_SaveMemberArray = m_HeroData;
    }
    #endregion

    /// <summary>
    /// Arena3, Arena6 and Arena9 send protocol 8-31. XXXXXX only passes the team to the callback
    /// and leaves the UI open. Other values do nothing.
    /// </summary>
    private void ExitArena(EArenaTeamIndex iEKind)
    {
        switch (iEKind)
        {
            case EArenaTeamIndex.Arena3:
                SendProtocol_8_31();
                break;
            case EArenaTeamIndex.Arena6:
                SendProtocol_8_31();
                break;
            case EArenaTeamIndex.Arena9:
                SendProtocol_8_31();
                break;
            case EArenaTeamIndex.XXXXXX:
                if (CallBack != null)
                {
                    CallBack(m_SaveMemberArray);
                }
                break;
        }
    }

    /// <summary>
    /// Handles the sect filter toggles. Clicking "all" while it is already on forces it back on,
    /// because "all" cannot be switched off; clicking it while off resets to all and refilters.
    /// </summary>
    public void ClickSelectBtn(GameObject Obj)
    {
        if (m_SelectMartial[0] == Obj)
        {
            if (m_IsSelectMartial[0])
            {
                m_SelectMartial[0].GetComponent<UIToggle>().value = m_IsSelectMartial[0];
            }
            else
            {
                SelectAll();
                Filter();
            }
            return;
        }
        else
        {
            // Any sect click clears the "all" toggle, flips the clicked sect's flag and refilters.
            // Filter falls back to "all" when no sect, or every sect, ends up ticked.
            for (byte i = 1; i < m_SelectMartial.Count; i++)
            {
                m_SelectMartial[0].GetComponent<UIToggle>().value = false;
                m_IsSelectMartial[0] = false;
                
                if (m_SelectMartial[i] == Obj)
                {
                    m_IsSelectMartial[i] = !m_IsSelectMartial[i];
                    Filter();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Clicking a button whose light is already on removes that slot's hero, if there is one, by
    /// writing 0. Every click makes the clicked button the selection, with member index smallTeam *
    /// 3 + i; for example, team 2, button 1 gives slot 7.
    /// </summary>
    public void ClickSelectModelBtn(GameObject iObj)
    {
        for (byte i = 0; i < m_SelectBtn.Length; i++)
        {
            if (iObj == m_SelectBtn[i])
            {
                if (m_SelectLight[i].activeSelf)
                {
                    if (m_NowSelectModelMemberIndex >= 0 && m_SaveMemberArray[m_NowSelectModelMemberIndex] != 0)
                    {
                        ChangeTeamMember(0);
                    }
                    SetTeamLeaderSkillInfo();
                }
                m_NowSelectModelMemberIndex = m_SelectBtn.Length * m_NowSelectSmallTeam + i;
                m_NowSelectModelIndex = i;
            }
            m_SelectLight[i].SetActive(iObj == m_SelectBtn[i]);
        }
    }

    /// <summary>
    /// Acts only when the clicked head belongs to a small team other than the current one (slot /
    /// 3). It rebuilds the model slots for that team, shows its particle and moves the member
    /// selection into it.
    /// </summary>
    public void ClickSmallHeadPic(GameObject iObj)
    {
        for (byte i = 0; i < m_SmallHeadPicArray.Length; i++)
        {
            if (m_SmallHeadArray[i] == iObj && m_NowSelectSmallTeam != i / 3)
            {
                ShowHeroName(i);

                m_NowSelectSmallTeam = (byte)(i / 3);
                // Number of model slots to fill. If the team size is a multiple of the model
                // count, all are filled; otherwise it is the members remaining from this team
                // onward. For example, 4 slots and team 1 gives 4 - 3 = 1. Model slots beyond that
                // are emptied and their buttons hidden.
                int m_MemberIndex = m_SaveMemberArray.Length % m_ModelList.Length;
                if (m_MemberIndex == 0)
                {
                    m_MemberIndex = m_ModelList.Length;
                }
                else
                {
                    m_MemberIndex = m_SaveMemberArray.Length - m_NowSelectSmallTeam * m_SmallTeamCount;
                }

                for (int j = 0; j < m_ModelList.Length; j++)
                {
                    if (j < m_MemberIndex)
                    {
                        BuildModel(m_ModelList[j], ref m_ModelController[j], (ushort)m_SaveMemberArray[m_NowSelectSmallTeam * m_SmallTeamCount + j], m_HeroName[j]);
                    }
                    else
                    {
                        BuildModel(m_ModelList[j], ref m_ModelController[j], 0, m_HeroName[j]);
                    }
                    m_SelectBtn[j].SetActive(j < m_MemberIndex);
                }

                m_LeaderPic.SetActive(m_NowSelectSmallTeam == 0);
                SWParticle(m_NowSelectSmallTeam);
                // Keeps the same position when switching teams. For example, slot 4 (team 1,
                // position 1) moving to team 2 gives an offset of 4/3 - 2 = -1, so the new slot is
                // 4 + 3 = 7.
                int m_IndexAdd = m_NowSelectModelMemberIndex / m_SmallTeamCount - m_NowSelectSmallTeam;
                m_NowSelectModelMemberIndex = m_NowSelectModelMemberIndex - m_SmallTeamCount * m_IndexAdd;
                // If no button is lit, the first button is selected, which recomputes both
                // selection indices for the new team.
                if (!m_SelectLight[0].activeSelf)
                {
                    ClickSelectModelBtn(m_SelectBtn[0]);
                }
                return;
            }
        }
    }

    /// <summary>
    /// The parameter is not read. Label i shows when the team size is a multiple of 3, or when size
    /// % 3 &gt; i. For example, 4 slots show only label 0.
    /// </summary>
    private void ShowHeroName(byte iTeamIndex)
    {
        for (byte i = 0; i < m_HeroName.Length; i++)
        {
            m_HeroName[i].SetActive(m_SaveMemberArray.Length % m_SmallTeamCount == 0 || m_SaveMemberArray.Length % m_SmallTeamCount > i);
        }
    }

    private void SWParticle(int iIndex)
    {
        for (byte i = 0; i < m_SmallTeamArray.Length; i++)
        {
            m_SmallTeamArray[i].GetComponent<MHeadTeam>().m_SelectParticle.SetActive(i == iIndex);
        }
    }

    /// <summary>
    /// An empty parameter list closes the UI. Parameter 0 picks the team or arena kind. Arena kinds
    /// use Team's fire list and clear it, and because the list is shared, Team's own list is
    /// cleared too.
    /// </summary>
    private void LoadParam(object[] iParamList)
    {
        if (iParamList.Length == 0)
        {
            UIs.CloseUI<UITeam>();
            return;
        }
        if (iParamList[0] is ETeamIndex)
        {
            e_Stagkind = (ETeamIndex)iParamList[0];
            e_ArenaKind = EArenaTeamIndex.Non;
            m_FireTeam = Singleton<Team>.Inst.m_FireAy;
        }
        else if (iParamList[0] is EArenaTeamIndex)
        {
            e_ArenaKind = (EArenaTeamIndex)iParamList[0];
            e_Stagkind = ETeamIndex.Stage;
            m_FireTeam = Singleton<Team>.Inst.m_FireAy;
            m_FireTeam.Clear();
        }
        // A uint[] is kept as the same array. A ushort[] is widened into a new array. With neither
        // type, m_MemberArray keeps its value from the previous opening.
        if (iParamList.Length >= 2 && iParamList[1] is uint[])
        {
            m_MemberArray = (uint[])iParamList[1];
        }
        else if (iParamList.Length >= 2 && iParamList[1] is ushort[])
        {
            ushort[] tempArray = (ushort[])iParamList[1];
            m_MemberArray = new uint[tempArray.Length];
            for (byte i = 0; i < tempArray.Length; i++)
            {
                m_MemberArray[i] = tempArray[i];
            }
        }

        // The callback is reset on every opening, so one left from a previous opening cannot fire.
        CallBack = null;
        if (iParamList.Length >= 3 && iParamList[2] != null && iParamList[2] is TeamCallback)
        {
            CallBack = (TeamCallback)iParamList[2];
        }
    }

    /// <summary>
    /// Restores the scroll position, feeds the current row count to SlideGUI and fills the first
    /// min(m_ObjInstCount, m_DataCount) row objects with data rows 1, 2 and so on. It then clears
    /// every highlight and highlights the first cell of the first row, which requires m_ObjList to
    /// be non-empty.
    /// </summary>
    private void OpenUISet()
    {
        IntoUISet();
        if (m_NewObj == null)
        {
            m_NewObj = new SlideGUI(m_ObjGrid, m_Instobj);
        }

        m_NewObj.InPutObjData(m_Panel, m_LoadCount, m_ObjInstCount, m_DataCount);

        m_SaveLastNum = m_NewObj.m_SendChangeTimes();
        m_ObjList = m_NewObj.m_SendObjData();
        for (int i = 0; i < m_ObjInstCount && i < m_DataCount; i++)
        {
            m_DataIndex = i + 1;
            ObjUpData(i);
        }
        SlideGridState();
        SetSelectBox();
        GameObject m_InsStartFrame = m_ObjList[0].GetComponent<MTeam2Dobj>().m_SaveObj[0];
        MTeam m_StartHero = m_InsStartFrame.GetComponent<MTeam>();
        m_StartHero.SelectBox(true);
        m_SelectHeroID = m_StartHero.m_HeroID;
    }
    /// <summary>
    /// Scrolling is allowed only when there are more data rows than m_LoadCount. For example, 3
    /// rows with a load count of 3 leave the scroll view disabled.
    /// </summary>
    public void SlideGridState(bool iIsSlideSW = true)
    {
        if (m_DataCount > m_LoadCount)
        {
            m_Panel.GetComponent<UIScrollView>().enabled = iIsSlideSW;
        }
        else
        {
            m_Panel.GetComponent<UIScrollView>().enabled = false;
        }

    }

    /// <summary>
    /// Slots below the team size get the member's picture and the rest get an empty frame; slot 0
    /// is drawn with the leader mark.
    /// </summary>
    private void LeftSmallHeadPic()
    {
        for (byte i = 0; i < m_InsPicObj.Length; i++)
        {
            if (i < m_TeamCountKind)
            {
                BuildHeroPic(ref m_InsPicObj[i], m_SmallHeadPicArray[i], (byte)m_SaveMemberArray[i], i == 0);
            }
            else
            {
                BuildHeroPic(ref m_InsPicObj[i], m_SmallHeadPicArray[i], 0, i == 0);
            }
        }
    }
    #region 英雄排序

    /// <summary>
    /// Copies the hero dictionary only when no snapshot exists, so later filter changes in the same
    /// opening reuse it. The row count and the owned/total label are refreshed on every call.
    /// </summary>
    private void CatchAllHero()
    {
        if (m_HeroDataList == null)
        {
            m_HeroDataList = new WarriorSaveData[Warrior.Inst.warriors.Count];
            Warrior.Inst.warriors.Values.CopyTo(m_HeroDataList, 0);
        }

        m_DataCount = (byte)(Warrior.Inst.warriors.Count / m_LineMaxCount);
        if (Warrior.Inst.warriors.Count % m_LineMaxCount > 0) m_DataCount++;

        ResetHeroData();

        string m_HaveHero = Warrior.Inst.warriors.Count.ToString() + "/" +
                            Data.Inst.m_HeroData.Count.ToString();
        m_HeroCount.text = m_HaveHero;
    }

    /// <summary>
    /// The sect lists are created once, sized to the toggle count minus one, and then cleared on
    /// each call. Every hero goes into m_ShowHeroList; a hero with an unknown sect only logs a
    /// warning and appears in no sect list.
    /// </summary>
    private void ResetHeroData()
    {
        if (m_ShowHeroList == null)
        {
            m_ShowHeroList = new List<WarriorSaveData>();
        }

        if (m_SaveKindList == null)
        {
            m_SaveKindList = new List<List<WarriorSaveData>>();
            for (byte i = 0; i < m_SelectMartial.Count - 1; i++)
            {
                m_SaveKindList.Add(new List<WarriorSaveData>());
            }
        }

        m_ShowHeroList.Clear();
        for (byte i = 0; i < m_SaveKindList.Count; i++)
        {
            m_SaveKindList[i].Clear();
        }

        GetActivityFire();

        for (byte i = 0; i < m_HeroDataList.Length; i++)
        {
            // Sect is looked up in the hero table by npcId cast to byte. The switch indexes lists
            // 0 through 5, so there must be at least seven sect toggles.
            ESect m_Sect = (ESect)Data.Inst.m_HeroData[(byte)m_HeroDataList[i].npcId].Sect;
            switch (m_Sect)
            {
                case ESect.Other:
                    m_SaveKindList[0].Add(m_HeroDataList[i]);
                    break;
                case ESect.ShiuanJianMen:
                    m_SaveKindList[1].Add(m_HeroDataList[i]);
                    break;
                case ESect.DuLungJiau:
                    m_SaveKindList[2].Add(m_HeroDataList[i]);
                    break;
                case ESect.WuJiYiGung:
                    m_SaveKindList[3].Add(m_HeroDataList[i]);
                    break;
                case ESect.FengYunGu:
                    m_SaveKindList[4].Add(m_HeroDataList[i]);
                    break;
                case ESect.ShingTianMen:
                    m_SaveKindList[5].Add(m_HeroDataList[i]);
                    break;
                default:
                    D.LogWarning("沒這門派會壞掉");
                    break;
            }
            m_ShowHeroList.Add(m_HeroDataList[i]);
        }
    }

    /// <summary>
    /// MemberBefore puts the current team members first, and the rest are sorted by star
    /// descending, then level descending, then npcId ascending. For example, (3★, Lv10, id5) comes
    /// before (3★, Lv10, id7), which comes before (3★, Lv8).
    /// </summary>
    private void HeroSort(List<WarriorSaveData> iHeroList)
    {
        byte m_TeamSortIndex = MemberBefore(iHeroList);
        for (byte i = m_TeamSortIndex; i < iHeroList.Count - 1; i++)
        {
            for (int j = i + 1; j < iHeroList.Count; j++)
            {
                if (iHeroList[i].star < iHeroList[j].star || (iHeroList[i].star == iHeroList[j].star && iHeroList[i].level < iHeroList[j].level) || (iHeroList[i].star == iHeroList[j].star && iHeroList[i].level == iHeroList[j].level && iHeroList[i].npcId > iHeroList[j].npcId))
                {
                    WarriorSaveData m_SaveStack = iHeroList[i];
                    iHeroList[i] = iHeroList[j];
                    iHeroList[j] = m_SaveStack;
                }
            }
        }
        // For XXXXXX, each hero Transport has already used is moved to the end in list order, so
        // the tail follows m_TransportTeamList order. This can also move a team member away from
        // the front.
        if (e_ArenaKind == EArenaTeamIndex.XXXXXX)
        {
            m_TransportTeamList = Transport.Inst.m_RecordUseHeroIdList;
            for (byte i = 0; i < m_TransportTeamList.Count; i++)
            {
                for (byte j = 0, m_ChangeIndex = 0; j < iHeroList.Count - m_ChangeIndex; j++)
                {
                    if (m_TransportTeamList[i] == iHeroList[j].npcId)
                    {
                        iHeroList.Add(iHeroList[j]);
                        iHeroList.RemoveAt(j);
                        m_ChangeIndex++;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves heroes whose IDs are in the team to the front of the list, in slot order, skipping
    /// empty slots, and returns how many were moved. For example, team [7,0,3] puts hero 7 at index
    /// 0 and hero 3 at index 1, and returns 2.
    /// </summary>
    private byte MemberBefore(List<WarriorSaveData> iHeroList)
    {
        m_CurPointHeroId = Transport.Inst.m_CurPointHeroId;
        uint[] m_HeroList;
        int m_CheckPointHeroInTeam = Array.IndexOf(m_SaveMemberArray, (uint)m_CurPointHeroId);
        // For XXXXXX, a recommended point hero outside the team is also pulled to the front, via a
        // temporary list with one extra slot. It takes the first empty slot if there is one,
        // otherwise the extra last slot.
        if (e_ArenaKind == EArenaTeamIndex.XXXXXX && m_CheckPointHeroInTeam < 0)
        {
            m_HeroList = new uint[m_SaveMemberArray.Length + 1];

            for (byte i = 0; i < m_SaveMemberArray.Length; i++)
            {
                m_HeroList[i] = m_SaveMemberArray[i];
            }
            if (Array.IndexOf(m_HeroList, (uint)0) >= 0)
            {
                m_HeroList[Array.IndexOf(m_HeroList, (uint)0)] = m_CurPointHeroId;
            }
            else
            {
                m_HeroList[m_HeroList.Length - 1] = m_CurPointHeroId;
            }
        }
        else
        {
            m_HeroList = m_SaveMemberArray;
        }

        byte m_ChangeIndex = 0;
        for (byte i = 0; i < m_HeroList.Length; i++)
        {
            if (m_HeroList[i] == 0)
            {
                continue;
            }
            for (byte j = m_ChangeIndex; j < iHeroList.Count; j++)
            {
                if (m_HeroList[i] == iHeroList[j].npcId)
                {
                    WarriorSaveData m_ChangeTarget = iHeroList[j];
                    iHeroList[j] = iHeroList[m_ChangeIndex];
                    iHeroList[m_ChangeIndex] = m_ChangeTarget;
                    m_ChangeIndex++;
                }
            }
        }
        return m_ChangeIndex;
    }

    #endregion

    /// <summary>
    /// Rebuilds the flag array on every call, clears all sect toggles and sets "all" on.
    /// </summary>
    private void SelectAll()
    {
        m_IsSelectMartial = new bool[m_SelectMartial.Count];

        for (byte i = 1; i < m_SelectMartial.Count; i++)
        {
            m_SelectMartial[i].GetComponent<UIToggle>().value = false;
            m_IsSelectMartial[i] = false;
        }

        m_IsSelectMartial[0] = true;
        m_SelectMartial[0].GetComponent<UIToggle>().value = m_IsSelectMartial[0];
    }

    /// <summary>
    /// Counts the ticked sects. When the loop reaches the last toggle with none ticked, or with
    /// every sect ticked, it reverts to "all".
    /// </summary>
    private void Filter()
    {
        for (byte i = 1, j = 0; i < m_IsSelectMartial.Length; i++)
        {
            if (m_IsSelectMartial[i])
            {
                j++;
            }

            if (j == 0 || j >= m_IsSelectMartial.Length - 1)
            {
                if (i >= m_IsSelectMartial.Length - 1)
                {
                    SelectAll();
                }
            }
        }

        // "All" re-reads the heroes and regroups them by sect. Otherwise the show list is rebuilt
        // from the ticked sect lists in toggle order and the row count is recomputed. Both paths
        // reset SlideGUI, re-sort and rebuild the grid.
        if (m_IsSelectMartial[0])
        {
            ReSetUI();
            CatchAllHero();

            SelectAll();
            HeroSort(m_ShowHeroList);

            OpenUISet();
        }
        else
        {
            m_ShowHeroList.Clear();
            for (byte i = 1; i < m_IsSelectMartial.Length; i++)
            {
                if (m_IsSelectMartial[i])
                {
                    for (byte j = 0; j < m_SaveKindList[i - 1].Count; j++)
                    {
                        m_ShowHeroList.Add(m_SaveKindList[i - 1][j]);
                    }
                }
            }

            m_DataCount = (byte)(m_ShowHeroList.Count / m_LineMaxCount);
            if (m_ShowHeroList.Count % m_LineMaxCount > 0) m_DataCount++;

            ReSetUI();

            HeroSort(m_ShowHeroList);

            OpenUISet();
        }
    }

    /// <summary>
    /// Without a SpringPanel, the first call only records the panel's position and clip offset.
    /// Once a SpringPanel exists, the saved values are restored so the list starts at the top
    /// again.
    /// </summary>
    private void IntoUISet()
    {
        if (m_Panel.GetComponent<SpringPanel>() != null)
        {
            m_Panel.GetComponent<SpringPanel>().enabled = true;
            m_Panel.transform.localPosition = m_Position;
            m_Panel.GetComponent<UIPanel>().clipOffset = m_Offset;
            m_Panel.GetComponent<SpringPanel>().enabled = false;
        }
        else if (m_Panel.GetComponent<SpringPanel>() == null)
        {
            m_Position = m_Panel.transform.localPosition;
            m_Offset = m_Panel.GetComponent<UIPanel>().clipOffset;
        }
    }
    /// <summary>
    /// Fills row object iIndex with data row m_DataIndex, which is 1-based. Cell i shows list entry
    /// (m_DataIndex - 1) * 4 + i; for example, data row 3, cell 1 shows entry 9. Cells past the end
    /// of the list are hidden.
    /// </summary>
    private void ObjUpData(int iIndex)
    {
        for (byte i = 0; i < m_LineMaxCount; i++)
        {
            GameObject m_InsPicObj = m_ObjList[iIndex].GetComponent<MTeam2Dobj>().m_SaveObj[i];
            MTeam m_STHero = m_InsPicObj.GetComponent<MTeam>();
            int m_Stackint = (m_DataIndex - 1) * m_LineMaxCount + i;
            if (m_ShowHeroList.Count < m_Stackint + 1)
            {
                m_InsPicObj.SetActive(false);
            }
            else
            {
                m_STHero.ShowHero(m_ShowHeroList[m_Stackint]);
                m_STHero.SelectBox(m_SelectHeroID == m_STHero.m_HeroID);
                // Team position is 1-based, and 0 means the hero is not in the team.
                int m_SearchIndex = m_HeroOrder(m_ShowHeroList[m_Stackint].npcId);
                m_STHero.IntoTeam(m_SearchIndex > 0, m_SearchIndex, 80036);

                if (e_ArenaKind == EArenaTeamIndex.XXXXXX)
                {
                    bool m_IsTransport = m_TransportTeamList.IndexOf(m_STHero.m_HeroID) >= 0;
                    m_STHero.TranSportStat(m_IsTransport);
                    m_STHero.TranSportRecommend(m_STHero.m_HeroID == m_CurPointHeroId);
                }
                else
                {
                    m_STHero.TranSportStat(false);
                    m_STHero.TranSportRecommend(false);
                    m_STHero.TranSportRecommend(m_FireTeam.IndexOf(m_STHero.m_HeroID) >= 0);
                }
                m_InsPicObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Takes star and name from the snapshot; a star of 1 is assumed when the ID is not found, for
    /// example 0. The controller is created on first use and stored back through ref.
    /// </summary>
    private void BuildModel(Transform iTrans, ref ModelController iController, ushort iHeorId, UILabel iHeroName)
    {
        byte m_Star = 1;
        for (byte i = 0; i < m_HeroDataList.Length; i++)
        {
            if (iHeorId == m_HeroDataList[i].npcId)
            {
                m_Star = m_HeroDataList[i].star;
                iHeroName.text = WarriorUtil.NpcName(m_HeroDataList[i], false);
                break;
            }
        }

        Appearance m_Appearance = new Appearance(0, EModelKind.Hero, iHeorId);
        m_Appearance.star = m_Star;

        if (iController == null)
        {
            iController = iTrans.AddComponent<ModelController>();
        }
        // The old model is hidden before any new load. An ID of 0 leaves the slot and its name
        // hidden.
        if (iController != null && iController.m_Model != null)
        {
            iController.m_Model.SetActive(false);
        }

        if (iHeorId > 0)
        {
            CoroutineMgr.StartCoroutineEx(
            iController.UpdateBody(
                iTrans,
                m_Appearance,
                EModelUseKind.User2D,
                EModelMotionKind.Idle,
                1f));
        }

        iTrans.gameObject.SetActive(iHeorId > 0);
        iHeroName.SetActive(iHeorId > 0);

        // One star uses white; otherwise the rare colour table is indexed by the star value.
        if (m_Star == 1)
        {
            iHeroName.color = Color.white;
        }
        else
        {
            iHeroName.color = Consts.Unity_Rare_ColorAy[m_Star];
        }
    }

    /// <summary>
    /// Sets the slot count: the length of the passed array for normal teams, 3, 6 or 9 for the
    /// arenas, and 4 for XXXXXX. An unknown arena kind logs an error and gives 0 slots.
    /// </summary>
    private void LeftSetting(ETeamIndex ienumKind, EArenaTeamIndex ieArenaKind)
    {
        byte m_IntoTeammemberNum = 0;

        if (ieArenaKind == EArenaTeamIndex.Non)
        {
            m_IntoTeammemberNum = (byte)m_MemberArray.Length;
        }
        else
        {
            switch (ieArenaKind)
            {
                case EArenaTeamIndex.Arena3:
                    m_IntoTeammemberNum = 3;
                    break;
                case EArenaTeamIndex.Arena6:
                    m_IntoTeammemberNum = 6;
                    break;
                case EArenaTeamIndex.Arena9:
                    m_IntoTeammemberNum = 9;
                    break;
                case EArenaTeamIndex.XXXXXX:
                    if (Transport.Inst.m_IsOpenTeamUI)
                    {
                        UIs.GetUI<UITransport>().gameObject.SetActive(true);
                    }
                    m_IntoTeammemberNum = 4;
                    break;
                default:
                    D.LogError("沒隊伍類型");
                    break;
            }
        }
        // XXXXXX hides the 3D models, leader info, small teams and back button, because
        // UITransport shows the team instead.
        bool m_IsNotUseTransport = ieArenaKind != EArenaTeamIndex.XXXXXX;
        m_3DModelObj.SetActive(m_IsNotUseTransport);
        m_LeaderSupObj.SetActive(m_IsNotUseTransport);
        m_AllSmallTeamObj.SetActive(m_IsNotUseTransport);
        m_BackObj.SetActive(m_IsNotUseTransport);

        m_TeamCountKind = m_IntoTeammemberNum;
        // A small team is shown when its first slot is used. For example, 4 slots show teams 0 and
        // 1 (slot 3 < 4) and hide team 2 (slot 6).
        for (byte i = 0; i < m_SmallHeadArray.Length; i++)
        {
            m_SmallHeadArray[i].SetActive(m_IntoTeammemberNum > i);
            if (i % 3 == 0)
            {
                m_SmallTeamArray[i / 3].SetActive(m_IntoTeammemberNum > i);
            }
        }

        for (byte i = 0; i < m_SelectBtn.Length; i++)
        {
            m_SelectBtn[i].SetActive(m_IntoTeammemberNum > i);
        }

        // The working team gets exactly the slot count and copies m_MemberArray into it, so the
        // passed array must be at least that long.
        m_SaveMemberArray = new uint[m_IntoTeammemberNum];
        TeamMemberIntoSave();
        if (!m_IsNotUseTransport)
        {
            TranSportModelLoad();
        }
    }

    private void TeamMemberIntoSave()
    {
        for (byte i = 0; i < m_SaveMemberArray.Length; i++)
        {
            m_SaveMemberArray[i] = m_MemberArray[i];
        }
    }

    /// <summary>
    /// A frame is obtained from UIFrame only the first time and reused through ref. It takes the
    /// slot's parent and position at 0.6 scale, with its collider off, and is hidden when the ID is
    /// 0.
    /// </summary>
    private void BuildHeroPic(ref GameObject iInsObj, GameObject iTranObj, byte iNPCId, bool IsShowLeader = false)
    {
        if (iInsObj == null)
        {
            iInsObj = UIs.GetUI<UIFrame>().GetHeroFrameObj();
        }

        iInsObj.transform.parent = iTranObj.transform.parent;

        iInsObj.transform.localScale = Vector3.one;
        iInsObj.transform.localPosition = iTranObj.transform.localPosition;
        iInsObj.GetComponent<BoxCollider>().enabled = false;

        iInsObj.transform.localScale = m_SizeReduce;

        iInsObj.SetActive(iNPCId > 0);
        iInsObj.GetComponent<UIHeroFrame>().SetRelationHeroPic(iNPCId, true, false);
        if (IsShowLeader)
        {
            iInsObj.GetComponent<UIHeroFrame>().SetLeader();
        }
    }

    /// <summary>
    /// Returns the 1-based slot of the hero, or 0 if absent. For example, [5,0,9] with 9 gives 3.
    /// Passing 0 gives the position of the first empty slot.
    /// </summary>
    public int m_HeroOrder(uint iHeroID)
    {
        int m_OrderIndex = Array.IndexOf(m_SaveMemberArray, iHeroID) + 1;
        return m_OrderIndex;
    }

    /// <summary>
    /// Puts iHerdId into the selected slot; 0 empties it. First the grid cell marked with that slot
    /// loses its team mark and has its recommendation mark recomputed.
    /// </summary>
    public void ChangeTeamMember(uint iHerdId)
    {
        //== 編隊換人前	
        if (m_CatchMemberObj() != null)
        {
            MTeam m_CatchObj = m_CatchMemberObj();
            bool m_IsReplacePointRecordHero = m_CatchObj.m_HeroID == m_CurPointHeroId;
            m_CatchObj.IntoTeam(false, 0, 80036);
            if (m_IsReplacePointRecordHero && e_ArenaKind == EArenaTeamIndex.XXXXXX)
            {
                m_CatchObj.TranSportRecommend(m_CatchObj.m_HeroID == m_CurPointHeroId);
            }
            else
            {
                m_CatchObj.TranSportRecommend(m_FireTeam.IndexOf(m_CatchObj.m_HeroID) >= 0);
            }
        }

        // For XXXXXX the write goes to Transport's selected index and UITransport. With no index
        // selected the method returns before the total is updated.
        if (e_ArenaKind == EArenaTeamIndex.XXXXXX)
        {
            if (UIs.GetUI<UITransport>() != null)
            {
                int m_IntoTransportIndex = Transport.Inst.m_CurSeletIndex;
                if (m_IntoTransportIndex < 0)
                { return; }
                m_SaveMemberArray[m_IntoTransportIndex] = iHerdId;
                UIs.GetUI<UITransport>().TeamIntoData(m_IntoTransportIndex, (ushort)iHerdId);
            }
        }

        if (e_ArenaKind != EArenaTeamIndex.XXXXXX)
        {
            m_SaveMemberArray[m_NowSelectModelMemberIndex] = iHerdId;
            BuildModel(m_ModelList[m_NowSelectModelIndex], ref m_ModelController[m_NowSelectModelIndex], (ushort)iHerdId, m_HeroName[m_NowSelectModelIndex]);
            BuildHeroPic(ref m_InsPicObj[m_NowSelectModelMemberIndex], m_SmallHeadPicArray[m_NowSelectModelMemberIndex], (byte)iHerdId, m_NowSelectModelMemberIndex == 0);
        }
        m_TeamTotalFire.text = TotalFire().ToString();
    }

    /// <summary>
    /// Swaps slot iOrder with the selected slot. For example, selected slot 1 and iOrder 4 turn
    /// [a,b,c,d,e] into [a,e,c,d,b].
    /// </summary>
    public void ChangeMember(int iOrder)
    {
        uint m_StackID = 0;
        if (e_ArenaKind == EArenaTeamIndex.XXXXXX)
        {
            int m_CheckIndex = Transport.Inst.m_CurSeletIndex;
            if (m_CheckIndex < 0)
            { return; }
            m_StackID = m_SaveMemberArray[iOrder];
            m_SaveMemberArray[iOrder] = m_SaveMemberArray[m_CheckIndex];
            m_SaveMemberArray[m_CheckIndex] = m_StackID;
            UIs.GetUI<UITransport>().TeamIntoData(iOrder, (ushort)m_SaveMemberArray[iOrder]);
            UIs.GetUI<UITransport>().TeamIntoData(m_CheckIndex, (ushort)m_SaveMemberArray[m_CheckIndex]);
        }

        if (e_ArenaKind != EArenaTeamIndex.XXXXXX)
        {
            m_StackID = m_SaveMemberArray[iOrder];
            m_SaveMemberArray[iOrder] = m_SaveMemberArray[m_NowSelectModelMemberIndex];
            m_SaveMemberArray[m_NowSelectModelMemberIndex] = m_StackID;
            BuildModel(m_ModelList[m_NowSelectModelIndex], ref m_ModelController[m_NowSelectModelIndex], (ushort)m_SaveMemberArray[m_NowSelectModelMemberIndex], m_HeroName[m_NowSelectModelIndex]);
            BuildHeroPic(ref m_InsPicObj[m_NowSelectModelMemberIndex], m_SmallHeadPicArray[m_NowSelectModelMemberIndex], (byte)m_SaveMemberArray[m_NowSelectModelMemberIndex], m_NowSelectModelMemberIndex == 0);
            // The other slot's model is rebuilt only if it belongs to the small team on display;
            // its small picture is always rebuilt.
            int m_ModelIndex = iOrder % m_SmallTeamCount;
            if (iOrder / 3 == m_NowSelectSmallTeam)
            {
                BuildModel(m_ModelList[m_ModelIndex], ref m_ModelController[m_ModelIndex], (ushort)m_SaveMemberArray[iOrder], m_HeroName[m_ModelIndex]);
            }
            BuildHeroPic(ref m_InsPicObj[iOrder], m_SmallHeadPicArray[iOrder], (byte)m_SaveMemberArray[iOrder], iOrder == 0);
        }
        // The grid cell whose m_SaveIndex minus one equals the selected slot is marked with
        // position iOrder + 1, then the total is refreshed and OK enabled.
        if (m_CatchMemberObj() != null)
        {
            m_CatchMemberObj().IntoTeam(true, iOrder + 1, 80036);
        }
        m_TeamTotalFire.text = TotalFire().ToString();
        OkBtn(true);
    }

    //== 隊長選人檢查英雄
    private MTeam m_CatchMemberObj()
    {
        // Searches only the recycled row objects, so a cell on a row that is not loaded is not
        // found and null is returned.
        for (byte i = 0; i < m_ObjList.Count; i++)
        {
            for (byte j = 0; j < m_LineMaxCount; j++)
            {
                GameObject m_InsPicObj = m_ObjList[i].GetComponent<MTeam2Dobj>().m_SaveObj[j];
                MTeam m_STHero = m_InsPicObj.GetComponent<MTeam>();
                if (e_ArenaKind == EArenaTeamIndex.XXXXXX)
                {
                    if (m_STHero.m_SaveIndex - 1 == Transport.Inst.m_CurSeletIndex)
                    {
                        return m_STHero;
                    }
                }
                else
                {
                    if (m_STHero.m_SaveIndex - 1 == m_NowSelectModelMemberIndex)
                    {
                        return m_STHero;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns false only when iOrder is the leader slot and the selected slot is empty.
    /// </summary>
    public bool m_IsChange(int iOrder)
    {
        if (iOrder == 0 && m_SaveMemberArray[m_NowSelectModelMemberIndex] == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Shows the leader's first captain effect, and adds the second once the leader has 4 stars or
    /// more. If the hero table has no entry for the ID cast to byte, the label keeps its old text.
    /// </summary>
    public void SetTeamLeaderSkillInfo()
    {
        ushort m_LeadertHero = (ushort)m_SaveMemberArray[0];
        if (m_LeadertHero > 0)
        {
            WarriorSaveData m_LeaderSD = Singleton<Warrior>.Inst.GetWarriorByID(m_LeadertHero);
            HeroData m_LeaderHD = null;
            if (Data.Inst.m_HeroData.ContainsKey((byte)m_LeadertHero))
            {
                string m_CaptainStr = string.Empty;
                m_LeaderHD = Data.Inst.m_HeroData[(byte)m_LeadertHero];
                AttributeEffect[] m_CaptainEffect = new AttributeEffect[2];
                m_LeaderHD.GetCaptainEffect(ref m_CaptainEffect, m_LeaderSD.star);
                m_CaptainStr = m_CaptainEffect[0].GetAttributeText("[FCFAD2]");
                if (m_LeaderSD.star >= 4)
                {
                    m_CaptainStr += " ; " + m_CaptainEffect[1].GetAttributeText("[FCFAD2]");
                }
                m_Label_Addition.text = m_CaptainStr;
            }
        }
        else
        {
            m_Label_Addition.text = string.Empty;
        }
    }

    /// <summary>
    /// Highlights only the cell that is iObj; passing null clears every highlight.
    /// </summary>
    public void SetSelectBox(GameObject iObj = null)
    {
        for (byte i = 0; i < m_ObjList.Count; i++)
        {
            for (byte j = 0; j < m_LineMaxCount; j++)
            {
                GameObject m_InsPicObj = m_ObjList[i].GetComponent<MTeam2Dobj>().m_SaveObj[j];
                MTeam m_STHero = m_InsPicObj.GetComponent<MTeam>();

                m_STHero.SelectBox(m_InsPicObj == iObj);
            }
        }
    }

    public ushort m_SetSelectHeroID
    {
        set
        {
            m_SelectHeroID = value;
        }
    }

    /// <summary>
    /// Adds the Fighting value of every non-empty slot by matching it against the snapshot. It also
    /// enables OK, stores the total in m_SaveNowFire and plays the effect when m_IsEffect is set.
    /// </summary>
    private uint TotalFire(bool iISdiffFire = false)
    {
        uint m_TotalFire = 0;
        byte m_NowSmallTeamMemberIndex = (byte)(m_NowSelectSmallTeam * m_SmallTeamCount);
        byte m_NowSmallTeamMemberCount = (byte)(m_NowSmallTeamMemberIndex + m_SmallTeamCount);

        for (byte i = 0; i < m_SaveMemberArray.Length; i++)
        {
            if (m_SaveMemberArray[i] == 0)
            {
                continue;
            }

            for (byte k = 0; k < m_HeroDataList.Length; k++)
            {
                if (m_HeroDataList[k].npcId == m_SaveMemberArray[i])
                {
                    m_TotalFire += m_HeroDataList[k].Fighting;
                }
            }
        }

        OkBtn(true);

        m_SaveNowFire = m_TotalFire;

        if (m_IsEffect)
        {
            Effect.Play(5133, false, Consts.Unity_Layer_UI, m_TeamTotalFire.transform, new Vector3(-100, 0, 0), Vector3.zero);
        }
        return m_TotalFire;
    }

    /// <summary>
    /// For XXXXXX it only refreshes UITransport. Otherwise it selects the first empty slot. With no
    /// array and a full team it does nothing; with an array and a full team it selects slot 0. For
    /// example, [5,9,0,0] selects team 0, button 2.
    /// </summary>
    public void DefaultSelect(uint[] iTeamArray = null)
    {
        if (e_ArenaKind == EArenaTeamIndex.XXXXXX)
        {
            UIs.GetUI<UITransport>().TeamIntoData();
            return;
        }

        bool m_IsIntoTeam = !(iTeamArray == null);
        if (!m_IsIntoTeam)
        {
            iTeamArray = m_SaveMemberArray;
        }

        int m_SaveIndex = -1;
        for (byte i = 0; i < iTeamArray.Length; i++)
        {
            if (iTeamArray[i] <= 0)
            {
                m_SaveIndex = i;
                break;
            }
        }

        if (!m_IsIntoTeam && m_SaveIndex < 0)
        {
            return;
        }
        else if (m_IsIntoTeam && m_SaveIndex < 0)
        {
            m_SaveIndex = 0;
        }

        ClickSmallHeadPic(m_SmallHeadArray[m_SaveIndex]);

        if (m_SaveIndex != m_NowSelectModelMemberIndex)
        {
            ClickSelectModelBtn(m_SelectBtn[m_SaveIndex % m_SmallTeamCount]);
        }
    }

    /// <summary>
    /// Empties every slot, keeping the team size, then refreshes the left side and clears all team
    /// marks in the grid.
    /// </summary>
    public void OneKeyDown()
    {
        m_SaveMemberArray = new uint[m_SaveMemberArray.Length];
        ResetUI();
        RightUiSet();
    }

    /// <summary>
    /// Sorts owned heroes by Fighting ascending, then walks from the strongest down, putting each
    /// hero not already in the team into the first empty slot and marking its cell. For example,
    /// fighting values 100, 80 and 60 with three empty slots fill them in that order.
    /// </summary>
    private void OnekeyUp()
    {
        WarriorSaveData[] m_SaveHero = new WarriorSaveData[Warrior.Inst.warriors.Count];
        Warrior.Inst.warriors.Values.CopyTo(m_SaveHero, 0);

        foreach (WarriorSaveData m_Hero in m_SaveHero)
        {
            D.LogWarning(m_Hero.Fighting.ToString());
        }
        D.Log("----------------------------------");

        Array.Sort(m_SaveHero, (WarriorSaveData iHero1, WarriorSaveData iHero2) => { return iHero1.Fighting.CompareTo(iHero2.Fighting); });

        foreach (WarriorSaveData m_Hero in m_SaveHero)
        {
            D.LogWarning(m_Hero.Fighting.ToString());
        }

        // For XXXXXX the recommended point hero, if owned, unused and not already in the team,
        // takes the first empty slot before the others.
        if (e_ArenaKind == EArenaTeamIndex.XXXXXX && m_TransportTeamList.IndexOf(m_CurPointHeroId) < 0 && Array.IndexOf(m_SaveMemberArray, (uint)m_CurPointHeroId) < 0)
        {
            if (Array.IndexOf(m_SaveMemberArray, (uint)0) >= 0)
            {
                for (byte i = 0; i < m_SaveHero.Length; i++)
                {
                    if (m_SaveHero[i].npcId == m_CurPointHeroId)
                    {
                        RightUiSet(m_CurPointHeroId, Array.IndexOf(m_SaveMemberArray, (uint)0) + 1);
                        m_SaveMemberArray[Array.IndexOf(m_SaveMemberArray, (uint)0)] = m_CurPointHeroId;
                    }
                }
            }
        }
        for (byte i = 0; i < m_SaveHero.Length; i++)
        {
            int m_HeroCount = m_SaveHero.Length - 1;
            // For XXXXXX, heroes Transport has already used are never auto-filled.
            if (e_ArenaKind == EArenaTeamIndex.XXXXXX && m_TransportTeamList.IndexOf(m_SaveHero[m_HeroCount - i].npcId) >= 0)
            {
                continue;
            }
            else if (Array.IndexOf(m_SaveMemberArray, (uint)m_SaveHero[m_HeroCount - i].npcId) < 0)
            {
                if (Array.IndexOf(m_SaveMemberArray, (uint)0) >= 0)
                {
                    int m_SaveInt = Array.IndexOf(m_SaveMemberArray, (uint)0);
                    m_SaveMemberArray[m_SaveInt] = m_SaveHero[m_HeroCount - i].npcId;
                    RightUiSet(m_SaveHero[m_HeroCount - i].npcId, m_SaveInt + 1);
                }
            }
        }
        ResetUI();
    }

    /// <summary>
    /// Clears both selection indices so DefaultSelect's ClickSmallHeadPic call is not skipped. It
    /// then redraws the pictures, total and leader info.
    /// </summary>
    private void ResetUI()
    {
        m_NowSelectModelMemberIndex = -1;
        m_NowSelectSmallTeam = -1;
        DefaultSelect(m_SaveMemberArray);
        LeftSmallHeadPic();
        m_TeamTotalFire.text = TotalFire(true).ToString();
        SetTeamLeaderSkillInfo();
        if (e_ArenaKind == EArenaTeamIndex.XXXXXX)
        {
            TranSportModelLoad();
        }
    }

    /// <summary>
    /// With an ID, it finds the cell showing that hero and gives it team mark iOrder; the break
    /// ends only the current row. Without an ID, it clears the team marks and refreshes the
    /// recommendation marks on all cells, skipping heroes Transport has used in XXXXXX.
    /// </summary>
    private void RightUiSet(ushort iHeroID = 0, int iOrder = 0)
    {
        for (byte i = 0; i < m_ObjList.Count; i++)
        {
            for (byte j = 0; j < m_LineMaxCount; j++)
            {
                GameObject m_InsPicObj = m_ObjList[i].GetComponent<MTeam2Dobj>().m_SaveObj[j];
                MTeam m_STHero = m_InsPicObj.GetComponent<MTeam>();
                if (iHeroID != 0)
                {
                    if (m_STHero.m_HeroID == iHeroID)
                    {
                        m_STHero.IntoTeam(iHeroID != 0, iOrder, 80036);
                        break;
                    }
                }
                else if (iHeroID == 0)
                {
                    if (e_ArenaKind == EArenaTeamIndex.XXXXXX)
                    {
                        if (m_TransportTeamList.IndexOf(m_STHero.m_HeroID) >= 0)
                        {
                            continue;
                        }
                        m_STHero.TranSportRecommend(m_STHero.m_HeroID == m_CurPointHeroId);
                    }
                    else
                    {
                        m_STHero.TranSportRecommend(m_FireTeam.IndexOf(m_STHero.m_HeroID) >= 0);
                    }
                    m_STHero.IntoTeam(iHeroID != 0, iOrder, 80036);
                }
            }
        }
    }

    /// <summary>
    /// Packet layout: team kind plus one as a byte, then every slot as a uint, including empty
    /// slots.
    /// </summary>
    private void SendProtocol_8_10()
    {
        D.Log("------------送8_10協定--------------");

        Packet m_Packet = new Packet();
        m_Packet.Add((byte)((byte)e_Stagkind + 1));

        for (int i = 0; i < m_SaveMemberArray.Length; i++)
        {
            m_Packet.Add(m_SaveMemberArray[i]);
            D.Log("隊伍" + ((byte)e_Stagkind + 1) + " ; 隊員" + i + " ; ID: " + m_SaveMemberArray[i]);

        }

        ClientSocket.Send(8, 10, m_Packet);
    }

    /// <summary>
    /// Packet layout: arena kind byte, slot count byte, then each slot as a ushort.
    /// </summary>
    private void SendProtocol_8_31()
    {
        D.Log("------------送8_31協定--------------");

        Packet m_Packet = new Packet();
        m_Packet.Add((byte)e_ArenaKind);
        m_Packet.Add((byte)m_SaveMemberArray.Length);

        for (int i = 0; i < m_SaveMemberArray.Length; i++)
        {
            m_Packet.Add((ushort)m_SaveMemberArray[i]);
            D.Log("隊伍" + ((byte)e_ArenaKind + 1) + " ; 隊員" + i + " ; ID: " + m_SaveMemberArray[i]);

        }

        ClientSocket.Send(8, 31, m_Packet);
    }

    public void ProtocolBack_8_11()
    {
        UIs.CloseUI<UITeam>();
    }

    /// <summary>
    /// Enables or disables clicks on OK and swaps its background sprite to match.
    /// </summary>
    private void OkBtn(bool iIsClick = false)
    {
        m_ClickOKObj.GetComponent<BoxCollider>().enabled = iIsClick;
        if (iIsClick)
        {
            m_ClickOKObj.FindChild("Animation/Background").GetComponent<UISprite>().spriteName = "button_004_N";
        }
        else
        {
            m_ClickOKObj.FindChild("Animation/Background").GetComponent<UISprite>().spriteName = "button_4or5_D";
        }
    }

    /// <summary>
    /// Resets SlideGUI data and rows; not to be confused with ResetUI, which redraws the team side.
    /// </summary>
    private void ReSetUI()
    {
        if (m_NewObj != null)
        {
            m_NewObj.ResetData();
            m_NewObj.ResetUI();
        }
    }

    /// <summary>
    /// When SlideGUI's change counter rises, the row object at (changes - 1) % m_ObjInstCount is
    /// refilled; when it falls, the one at changes % m_ObjInstCount is. For example, with 9 row
    /// objects, a rise to 10 refills object 0.
    /// </summary>
    void Update()
    {
        if (m_NewObj != null && m_IsUpdateSW)
        {
            m_NewObj.ReData();
            m_DataIndex = m_NewObj.m_SendIndex();
            if (m_NewObj.m_SendChangeTimes() > m_SaveLastNum)
            {
                ObjUpData((m_NewObj.m_SendChangeTimes() - 1) % m_ObjInstCount);
                m_SaveLastNum = m_NewObj.m_SendChangeTimes();
            }
            else if (m_NewObj.m_SendChangeTimes() < m_SaveLastNum)
            {
                ObjUpData(m_NewObj.m_SendChangeTimes() % m_ObjInstCount);
                m_SaveLastNum = m_NewObj.m_SendChangeTimes();
            }
        }
    }

    /// <summary>
    /// Pushes every slot, empty ones included, to UITransport.
    /// </summary>
    private void TranSportModelLoad()
    {
        UITransport m_UIT = UIs.GetUI<UITransport>();

        for (int i = 0; i < m_SaveMemberArray.Length; i++)
        {
            m_UIT.TeamIntoData(i, (ushort)m_SaveMemberArray[i]);
        }
    }

    /// <summary>
    /// For XXXXXX, UITransport is put back on the UI stack if Transport did not open this screen,
    /// and hidden if it did. The snapshot is dropped so the next opening re-reads owned heroes, and
    /// the fire lists are reset.
    /// </summary>
    protected override bool OnCloseUI(object[] paramList)
    {
        if (e_ArenaKind == EArenaTeamIndex.XXXXXX && !Transport.Inst.m_IsOpenTeamUI)
        {
            UIs.AddUIStack(typeof(UITransport));
            m_CurPointHeroId = 0;
        }
        else if (e_ArenaKind == EArenaTeamIndex.XXXXXX && Transport.Inst.m_IsOpenTeamUI)
        {
            UIs.GetUI<UITransport>().gameObject.SetActive(false);
        }
        m_NowSelectModelMemberIndex = -1;
        m_NowSelectSmallTeam = -1;
        m_IsUpdateSW = false;
        ReSetUI();
        m_HeroDataList = null;

        Team.Inst.FireAyReset();
        m_FireTeam = Team.Inst.m_FireAy;
        return base.OnCloseUI(paramList);
    }

    /// <summary>
    /// Only attack-city and BattleWL teams switch to Team's per-mode fire lists, after
    /// Team.SectKind prepares them. Other kinds keep the list set in LoadParam.
    /// </summary>
    private void GetActivityFire()
    {
        if (e_Stagkind == ETeamIndex.AtkCity || e_Stagkind == ETeamIndex.BattleWL)
        {
            Team.Inst.SectKind();
            switch (e_Stagkind)
            {
                case ETeamIndex.AtkCity:
                    m_FireTeam = Team.Inst.m_AtkCityFireAy;
                    break;
                case ETeamIndex.BattleWL:
                    m_FireTeam = Team.Inst.m_BattleWL_FireAy;
                    break;
            }
            D.Log("-------------------------------------------------------------------------");
        }
    }


    #region 新手教學

    /// <summary>
    /// Clicks the third cell of the first grid row.
    /// </summary>
    public void TeamGuide()
    {
        GameObject m_InsPicObj2 = m_ObjList[0].GetComponent<MTeam2Dobj>().m_SaveObj[2];
        MTeam m_STHero2 = m_InsPicObj2.GetComponent<MTeam>();
        m_STHero2.Click_Seletc();
    }

    /// <summary>
    /// Starts from deploy team 0, copying up to the slot count and marking those cells, then lets
    /// OnekeyUp fill the remaining slots.
    /// </summary>
    public void Arena3Guide()
    {
        uint[] m_HeroData = Warrior.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy;

        m_SaveMemberArray = new uint[m_TeamCountKind];

        RightUiSet();

        for (byte i = 0; i < m_SaveMemberArray.Length && i < m_HeroData.Length; i++)
        {
            m_SaveMemberArray[i] = m_HeroData[i];
            if (m_SaveMemberArray[i] == 0)
            {
                continue;
            }
            else
            {
                RightUiSet((ushort)m_SaveMemberArray[i], i + 1);
            }
        }
        OnekeyUp();
    }

    /// <summary>
    /// Needs at least two slots. It puts fixed hero IDs in the first two slots, then redraws and
    /// resets the filter to all.
    /// </summary>
    public void BaseTeamGuide()
    {
        m_SaveMemberArray = new uint[m_TeamCountKind];

        RightUiSet();

        m_SaveMemberArray[0] = 35;
        m_SaveMemberArray[1] = 42;
        ResetUI();
        SelectAll();
        Filter();
    }
    #endregion
}
