/*
 * Shows the player's heroes in a scrolling grid of pooled rows, each row holding m_OneLayerCount
 * hero cells, in one of two modes: editing the first team's members, or using experience pills
 * when the first open parameter is a ushort or there are no parameters. OnOpenUI copies heroes
 * from the Warrior singleton, groups them by sect for the filter toggles, sorts them with current
 * team members first, and hands the row count to SlideGUI. Update then refills whichever pooled
 * row SlideGUI reports as recycled. Team slots live in m_MemberID and the pick in m_SelectHeroID.
 * In pill mode, uses gathered by SavePillList are sent as protocol 5/102 when ClickClose runs.
 */
using UnityEngine;
using System.Collections.Generic;

#pragma warning disable 109

public class UITeamHero : UIController
{
    #region End Reference
        /// <summary>
        /// Builds the row template before SlideGUI clones it. It attaches MTeamHeroHeadobj to
        /// m_InstObj and fills m_SaveObj with one cell per column. Column 0 is m_OneHeroObj itself;
        /// each other column is a sibling clone shifted right by 222 per index. With 3 columns
        /// starting at x=0, the cells sit at x=0, 222 and 444 and are named "1", "2" and "3".
        /// </summary>
        protected override void OnLoadComplete()
        {
            byte avg_OBJDistanceX = 222;

            m_InstObj.AddComponent<MTeamHeroHeadobj>();
            MTeamHeroHeadobj mObj = m_InstObj.GetComponent<MTeamHeroHeadobj>();

            // Indexed by column everywhere else in the class, so its length must equal
            // m_OneLayerCount.
            mObj.m_SaveObj = new GameObject[m_OneLayerCount];

            for(byte icrt = 0 ; icrt < m_OneLayerCount ; icrt++)
            {
                if(icrt == 0)
                {
                    m_OneHeroObj.name = (icrt + 1).ToString();
                    mObj.m_SaveObj[icrt] = m_OneHeroObj;
                }
                else
                {
                    GameObject mOneObj = NGUITools.AddChild(m_OneHeroObj.transform.parent.gameObject , m_OneHeroObj);
                    mOneObj.name = (icrt + 1).ToString();
                    mObj.m_SaveObj[icrt] = mOneObj;
                    mOneObj.transform.localPosition = new Vector2(m_OneHeroObj.transform.localPosition.x + avg_OBJDistanceX * icrt , m_OneHeroObj.transform.localPosition.y);
                }
            }

            base.OnLoadComplete();
        }
    #endregion
#region 參考物件
    /// <summary>
    /// Inspector references. m_InstObj is the row template given to SlideGUI, and m_Panel carries
    /// the UIScrollView that SlideGridState switches.
    /// </summary>
    public UILabel m_Title;
    public GameObject m_OneHeroObj;
    public UILabel m_HeroCount;
    public GameObject m_ShowHead;
    public UILabel m_FireLabel;
    public GameObject m_ShowItem;
    public GameObject m_TeamHeadObj;
    public GameObject m_ExpItemObj;
    public GameObject m_AllFireObj;
    public GameObject m_ClickOKObj;

    public UIGrid m_ObjGrid;
    public GameObject m_InstObj;
    public Transform m_Panel;
#endregion 

#region 使用至SlideGUI
    /// <summary>
    /// m_ObjInstCount is the number of pooled rows; m_DataCount is the number of data rows needed
    /// for m_ShowHeroList, recomputed as a ceiling division whenever the list changes. The byte
    /// cast keeps only the low 8 bits, so more than 255 rows wrap.
    /// </summary>
    private int m_LoadCount = 3;
    private int m_ObjInstCount = 9;
    private byte m_DataCount = 251;
#endregion
#region 佈髓UI
    /// <summary>
    /// Toggle 0 means "all"; toggle i (i ≥ 1) selects sect list m_SaveKindList[i - 1].
    /// </summary>
    public List<GameObject> m_SelectMartial;

    /// <summary>
    /// 顯示幾個
    /// </summary>
    private byte m_OneLayerCount = 3;
    private byte m_CHooseCount = 3;
    private const byte m_HeadDistanceX = 115;
    private const byte m_HeadDistanceY = 96;
    private const byte m_ItemDistanceX = 170;
    private const byte m_ItemDistanceY = 131;
    private const byte m_NewItemDistanceX = 100;
#endregion
#region 取值用
    /// <summary>
    /// One-based data row that ObjUpData fills; set by OpenUISet's loop and, each frame, from
    /// SlideGUI in Update.
    /// </summary>
    private int m_DataIndex = 0;
    /// <summary>
    /// Last change count read from SlideGUI; Update compares against it to tell which way the grid
    /// scrolled.
    /// </summary>
    private int m_SaveLastNum = 0;
    /// <summary>
    /// Snapshot of all owned heroes. It is nulled in OnOpenUI so CatchAllHero copies it afresh on
    /// each open.
    /// </summary>
    private WarriorSaveData[] m_HeroDataList;
    /// <summary>
    /// Filtered and sorted heroes the cells display; a cell in data row r (zero-based) and column c
    /// shows entry r * m_OneLayerCount + c.
    /// </summary>
    private List<WarriorSaveData> m_ShowHeroList;
    private List<List<WarriorSaveData>> m_SaveKindList;
    private ETeamIndex e_SaveEnum;
#endregion
#region 組隊
    public delegate void TeamHeroCallback(uint[] Team);
    private TeamHeroCallback CallBack;
    private SlideGUI m_NewObj;
    private List<GameObject> m_ObjList;

    private byte m_TeamMember = 0;
    /// <summary>
    /// Team slots with index 0 as leader and 0 as an empty slot. m_ControlObjIndex maps slot i to
    /// its head in m_HeadArray.
    /// </summary>
    private uint[] m_MemberID;
    private uint[] m_SaveMemberID;
    private GameObject[] m_HeadArray;
    /// <summary>
    /// -1 means no hero has been picked yet; otherwise it holds a hero ID that is compared with
    /// cell and member IDs.
    /// </summary>
    private short m_SelectHeroID = -1;
    private List<byte> m_ControlObjIndex;
    private uint m_TotalFire;
#endregion
#region 使用經驗道具
    private bool m_IsExp = false;
    private GameObject[] m_ItemArray;
    private ushort[] m_ExpPill;
    private List<ushort> m_AllExpPill;
    /// <summary>
    /// Pill stacks read from the bag, packed from index 0, with null after the last entry.
    /// </summary>
    private ItemSaveData[] m_ExpPillItem;
    /// <summary>
    /// -1 means no pill is selected; m_SendItemID turns that into 0 for the cells.
    /// </summary>
    private int m_SelectItemID = -1;
#endregion
#region 其他

#region 佈髓UI
    /// <summary>
    /// The order of steps matters. Clearing m_HeroDataList makes CatchAllHero recopy, and
    /// CatchAllHero sets m_DataCount and the sect lists. HeroSort must run before OpenUISet so the
    /// first rows are filled in sorted order. Pending pill uses from an earlier open are dropped,
    /// and the item slots are built before ExpShowHide shows them only in pill mode.
    /// </summary>
    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        m_HeroDataList = null;

        // For example, { (ushort)id } or an empty array gives pill mode, while any other first
        // parameter gives team mode.
        if(paramList.Length <= 0 || paramList[0] is ushort)
            m_IsExp = true;
        else
            m_IsExp = false;

        LoadParamData(paramList);

        CatchAllHero();

        HeroSort(m_ShowHeroList);

        SelectAll();
        OpenUISet();

        if(m_SaveUsePillList != null)
            m_SaveUsePillList.Clear();

        ExpItem( m_IsExp);

        m_Title.text = Text.Get(410);
        ExpShowHide(m_IsExp);

#region 物品引導
        base.OnOpenUI(callByPrevius, paramList);
        // The guide lesson resumes only after the base class has finished opening.
        Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.UseExpPill_03_OpenTeamHeroUI);
#endregion
    }

    /// <summary>
    /// Shows team widgets or the pill strip according to m_IsExp, which must already be set. In
    /// pill mode a ushort first parameter becomes the initially selected pill; otherwise
    /// m_SelectItemID keeps whatever value it had.
    /// </summary>
    private void LoadParamData(object[] paramList)
    {
        m_TeamHeadObj.SetActive(!m_IsExp);
        m_AllFireObj.SetActive(!m_IsExp);
        m_ClickOKObj.SetActive(!m_IsExp);
        m_ExpItemObj.SetActive(m_IsExp);

        if(m_IsExp)
        {
            if(paramList.Length > 0 && paramList[0] is ushort)
            {
                ushort mId = (ushort) paramList[0];
                m_SelectItemID = mId;
            }
        }
        else
        {
            m_IsExp = false;
        }
    }

    /// <summary>
    /// Rows are a ceiling division: 7 heroes with 3 per row give 7 / 3 = 2 with remainder 1, so
    /// m_DataCount = 3. The label shows owned heroes over the size of the hero table in Data.
    /// </summary>
    private void CatchAllHero()
    {
        if(m_HeroDataList == null)
        {
            m_HeroDataList = new WarriorSaveData[ Singleton<Warrior>.Inst.warriors.Count ];
            Singleton<Warrior>.Inst.warriors.Values.CopyTo( m_HeroDataList , 0);
        }

        m_DataCount = (byte)(Singleton<Warrior>.Inst.warriors.Count / m_OneLayerCount);

        if(Singleton<Warrior>.Inst.warriors.Count % m_OneLayerCount > 0)
        {
            m_DataCount++;
        }

        ResetHeroData();

        string strText = Singleton<Warrior>.Inst.warriors.Count + "/" + Singleton<Data>.Inst.m_HeroData.Count;
        m_HeroCount.text = strText;
    }

    /// <summary>
    /// Creates one sect list per toggle except "all" on first use, clears them, then files each
    /// hero under its sect, looked up by npcId (cast to byte) in Data.m_HeroData. The sect cases go
    /// into lists 0 to 5, so at least seven toggles are needed when all six sects occur. Every hero
    /// also goes into m_ShowHeroList, including those in sects without a case.
    /// </summary>
    private void ResetHeroData()
    {
        if(m_ShowHeroList == null)
        {
            m_ShowHeroList = new List<WarriorSaveData>();
        }

        if(m_SaveKindList == null)
        {
            m_SaveKindList = new List<List<WarriorSaveData>>();

            for(byte icrt = 0 ; icrt < m_SelectMartial.Count - 1 ; icrt++ )
            {
                m_SaveKindList.Add(new List<WarriorSaveData>());
            }
        }

        m_ShowHeroList.Clear();

        for(byte icrt = 0 ; icrt < m_SaveKindList.Count ; icrt++ )
        {
            m_SaveKindList[icrt].Clear();
        }

        for(byte icrt = 0; icrt < m_HeroDataList.Length ; icrt++)
        {
            ESect mSect = (ESect)Singleton<Data>.Inst.m_HeroData[ (byte) m_HeroDataList[icrt].npcId ].Sect;

            switch(mSect)
            {
                case ESect.ShiuanJianMen:
                    m_SaveKindList[0].Add(m_HeroDataList[icrt]);
                    break;
                case ESect.ShingTianMen:
                    m_SaveKindList[1].Add(m_HeroDataList[icrt]);
                    break;
                case ESect.FengYunGu:
                    m_SaveKindList[2].Add(m_HeroDataList[icrt]);
                    break;
                case ESect.Other:
                    m_SaveKindList[3].Add(m_HeroDataList[icrt]);
                    break;
                case ESect.DuLungJiau:
                    m_SaveKindList[4].Add(m_HeroDataList[icrt]);
                    break;
                case ESect.WuJiYiGung:
                    m_SaveKindList[5].Add(m_HeroDataList[icrt]);
                    break;
            }

            m_ShowHeroList.Add(m_HeroDataList[icrt]);
        }
    }

    /// <summary>
    /// Keeps the team members that MemberBefore moved to the front, then runs three exchange passes
    /// over the rest in descending order: by exp, by level, and by star with level breaking ties.
    /// Each pass brings the largest remaining key to each position in turn, so the last pass sets
    /// the final order. Heroes with more stars come first, and among equal stars higher level comes
    /// first.
    /// </summary>
    private void HeroSort(List<WarriorSaveData> iHeroList)
    {
        // 因為隊伍要到最上方 , 先挑出成員 , 讓他在挑選時順便置換
        byte mCount = MemberBefore(iHeroList);

        WarriorSaveData mSaveHero;

        for(byte first = mCount ; first < iHeroList.Count - 1 ; first++)
        {
            for(int second = first + 1 ; second < iHeroList.Count ; second++)
            {
                if(iHeroList[first].exp < iHeroList[second].exp)
                {
                    mSaveHero = iHeroList[first];
                    iHeroList[first] = iHeroList[second];
                    iHeroList[second] = mSaveHero;
                }
            }
        }
        
        for(byte first = mCount ; first < iHeroList.Count - 1 ; first++)
        {
            for(int second = first + 1 ; second < iHeroList.Count ; second++)
            {
                if(iHeroList[first].level < iHeroList[second].level)
                {
                    mSaveHero = iHeroList[first];
                    iHeroList[first] = iHeroList[second];
                    iHeroList[second] = mSaveHero;
                }
            }
        }

        for(byte first = mCount ; first < iHeroList.Count - 1 ; first++)
        {
            for(int second = first + 1 ; second < iHeroList.Count ; second++)
            {
                if(iHeroList[first].star < iHeroList[second].star || 
                    iHeroList[first].star == iHeroList[second].star && iHeroList[first].level < iHeroList[second].level)
                {
                    mSaveHero = iHeroList[first];
                    iHeroList[first] = iHeroList[second];
                    iHeroList[second] = mSaveHero;
                }
            }
        }
    }

    /// <summary>
    /// 挑出隊員 , 並優先排序
    /// </summary>
    private byte MemberBefore(List<WarriorSaveData> iHeroList)
    {
        WarriorSaveData mSaveHero;
        uint[] mAidHeroListID = Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy;
        byte mCount = 0;

        for(byte first = 0; first < mAidHeroListID.Length ; first++)
        {
            if(mAidHeroListID[first] == 0)
                continue;

            mCount ++;

            for(byte second = first ; second < iHeroList.Count ; second++)
            {
                if(mAidHeroListID[first] == iHeroList[second].npcId)
                {
                    mSaveHero = iHeroList[second];
                    iHeroList[second] = iHeroList[first];
                    iHeroList[first] = mSaveHero;
                }
            }
        }

        return mCount;
    }

    /// <summary>
    /// Creates SlideGUI once, then reloads it with the panel, load count, pool size and row count.
    /// The current change count becomes the baseline for Update. The first min(m_ObjInstCount,
    /// m_DataCount) pooled rows are filled directly, and m_DataIndex is set first because ObjUpData
    /// reads the data row from it.
    /// </summary>
    private void OpenUISet()
    {        
        // 丟物件數及總數至 劃動GUI
        // 開選擇範圍

        if(m_NewObj == null)
        {
            m_NewObj = new SlideGUI(m_ObjGrid , m_InstObj);
        }

        m_NewObj.InPutObjData(m_Panel , m_LoadCount , m_ObjInstCount , m_DataCount);

        m_SaveLastNum = m_NewObj.m_SendChangeTimes();

        m_ObjList = m_NewObj.m_SendObjData();
        for(int i = 0; i< m_ObjInstCount && i < m_DataCount; i++)
        {
            m_DataIndex = i + 1;
            ObjUpData(i);
        }

        SlideGridState();
    }

    /// <summary>
    /// Scrolling can be turned on only with more than two data rows; with two or fewer it is always
    /// off, whatever the argument.
    /// </summary>
    public void SlideGridState(bool iIsSlideSW = true)
    {
        if(m_DataCount > 2)
        {
            m_Panel.GetComponent<UIScrollView>().enabled = iIsSlideSW;
        }
        else
        {
            m_Panel.GetComponent<UIScrollView>().enabled = false;
        }
    }

    /// <summary>
    /// Mirrors the toggle states, with index 0 as "all".
    /// </summary>
    private bool[] m_IsSelectMartial;

    /// <summary>
    /// Allocates a fresh flag array, turns off every sect toggle and turns on "all".
    /// </summary>
    private void SelectAll()
    {
        m_IsSelectMartial = new bool[ m_SelectMartial.Count ];

        for(byte icrt = 1 ; icrt < m_SelectMartial.Count ; icrt++)
        {
            m_SelectMartial[icrt].GetComponent<UIToggle>().value = false;
            m_IsSelectMartial[icrt] = false;
        }

        m_IsSelectMartial[0] = true;
        m_SelectMartial[0].GetComponent<UIToggle>().value = m_IsSelectMartial[0];
    }

    /// <summary>
    /// Counts ticked sect flags. On reaching the last index, a count of 0 or of every sect resets
    /// to "all". For example, with 7 toggles and all 6 sects ticked, the count is 6 ≥ 6 at index 6,
    /// so SelectAll runs. Only the last index can trigger this, and by then the count is final.
    /// </summary>
    private void Filter()
    {
        byte mCheckNum = 1;
        byte mChooseCount = 0;
        for(; mCheckNum < m_IsSelectMartial.Length  ; mCheckNum++)
        {
            if(m_IsSelectMartial[mCheckNum])
            {
                mChooseCount ++;
            }

            if(mChooseCount == 0 || mChooseCount >= m_IsSelectMartial.Length - 1)
            {
                if(mCheckNum >= m_IsSelectMartial.Length - 1)
                {
                    SelectAll();     
                }
            }
        }

        // In "all" mode the grid is rebuilt from the cached hero array; CatchAllHero recomputes
        // m_DataCount and refills the sect lists. ReSetUI runs first so SlideGUI starts from a
        // cleared state.
        if(m_IsSelectMartial[0])
        {
            ReSetUI();
            CatchAllHero();
            SelectAll();

            HeroSort(m_ShowHeroList);
            OpenUISet();
        }
        else
        {
            // Otherwise the chosen sect lists are joined in toggle order and the row count is
            // recomputed. For example, 4 heroes give 4 / 3 = 1 plus 1 for the remainder, so 2
            // rows.
            m_ShowHeroList.Clear();

            for(byte icrt = 1 ; icrt < m_IsSelectMartial.Length ; icrt++)
            {
                if(m_IsSelectMartial[icrt])
                {
                    for(byte i = 0 ; i < m_SaveKindList[icrt - 1].Count ; i++)
                    {
                        m_ShowHeroList.Add(m_SaveKindList[icrt - 1][i]);
                    }
                }
            }

            m_DataCount = (byte)(m_ShowHeroList.Count / m_OneLayerCount);

            if(m_ShowHeroList.Count % m_OneLayerCount > 0)
            {
                m_DataCount++;
            }
            
            ReSetUI();
            HeroSort(m_ShowHeroList);
            OpenUISet();
        }
    }

    /// <summary>
    /// With a callback, the member IDs are passed on and the UI closes. In pill mode it just
    /// closes, which flushes pending pill uses. With neither, nothing happens.
    /// </summary>
    public void ClickOK()
    {
        if(CallBack != null)
        {
            CallBack(m_MemberID);
            ClickClose();
        }
        else if(m_IsExp)
        {
            ClickClose();
        }
    }

    /// <summary>
    /// In pill mode with pending uses, each entry is sent through SendProtocol_5_102 with no cell
    /// index, the list is cleared, and the method returns with the UI still open. Each send still
    /// passes that method's guard and level check, so an entry is not sent while m_SaveUsePillIndex
    /// is not -1. Otherwise the UI closes, SlideGUI is reset, and both the selection and the
    /// pending cell index go back to -1.
    /// </summary>
    public void ClickClose()
    {
        if(m_SaveUsePillList != null && m_IsExp && m_SaveUsePillList.Count != 0)
        {
            for(byte i = 0; i < m_SaveUsePillList.Count ; i++)
            {
                ushort mHeroID    = (ushort)m_SaveUsePillList[i].m_HeroID;
                int    mCount     = m_SaveUsePillList[i].m_Count;
                ushort mBagItemID = m_SaveUsePillList[i].m_ItemID;

                SendProtocol_5_102(-1 , mHeroID , mCount , mBagItemID);
            }

            CloseSelectItemBox();

            m_SaveUsePillList.Clear();
            return;
        }

        CloseSelectItemBox();
        UIs.CloseUI<UITeamHero>();
        ReSetUI();

        m_SelectHeroID = -1;
        m_SaveUsePillIndex = -1;
    }
    /// <summary>
    /// Clicking "all" while it is on just re-asserts the toggle, so it cannot be switched off
    /// directly; while it is off, it resets the flags and refilters. Clicking a sect toggle clears
    /// "all", flips only that sect's flag and refilters.
    /// </summary>
    public void ClickSelectBtn(GameObject Obj)
    {
        if(m_SelectMartial[0] == Obj)
        {
            if(m_IsSelectMartial[0])
            {
                m_SelectMartial[0].GetComponent<UIToggle>().value = m_IsSelectMartial[0];
            }
            else
            {
                SelectAll();
                Filter();
            }
        }
        else
        {
            for(byte icrt = 1 ; icrt < m_SelectMartial.Count ; icrt++)
            {
                m_SelectMartial[0].GetComponent<UIToggle>().value = false;
                m_IsSelectMartial[0] = false;

                if(m_SelectMartial[icrt] == Obj)
                {
                    m_IsSelectMartial[icrt] = !m_IsSelectMartial[icrt];
                    Filter();

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Clears SlideGUI's data and pooled rows so the next OpenUISet starts from nothing.
    /// </summary>
    private void ReSetUI()//切換武功時重新整理UI
    {
        if(m_NewObj != null)
        {
            m_NewObj.ResetData();
            m_NewObj.ResetUI();
        }

    }

    /// <summary>
    /// 可否點擊
    /// </summary>
    private void OkBtn(bool iIsClick = false)
    {
        m_ClickOKObj.GetComponent<BoxCollider>().enabled = iIsClick;

        UISprite mSprite = m_ClickOKObj.FindChild("Animation/Background").GetComponent<UISprite>();
        if(iIsClick)
        {
            mSprite.spriteName = "button_004_N";
        }
        else
        {
            mSprite.spriteName = "button_4or5_D";
        }
    }

    // 送隊伍儲存
    private void SendProtocol_8_10()
    {
        D.Log("------------送8_10協定--------------");
        Packet mPack = new Packet();

        mPack.Add((byte)((byte)e_SaveEnum + 1));

        if(m_MemberID.Length == 1) // 只有隊長要修改其餘後面的ID
        {
            OneMemberChange(m_MemberID[0]);
        }

        for(int i =0;i< m_MemberID.Length;i++)
        {
            mPack.Add(m_MemberID[i]);
            D.Log("隊伍" + (byte)1 + " ; 隊員" + i + " ; ID: " + m_MemberID[i]);
        }
        ClientSocket.Send(8, 10, mPack, true, true);
    }

    public void ProtocolBack_8_11()
    {
        ClickClose();
    }

    /// <summary>
    /// Makes iHeroID leader of team 0. If the hero already sits in a later slot, the old leader
    /// moves into that slot; otherwise slot 0 is simply overwritten. For example, {3, 7, 0} with 7
    /// becomes {7, 3, 0}, and with 9 becomes {9, 7, 0}. The edited array is then used as
    /// m_MemberID.
    /// </summary>
    private void OneMemberChange(uint iHeroID)
    {
        uint[] mTeam = Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy;
        uint mSame = 0;
        byte mSameIndex = 0;

        for(byte icrt = 0 ; icrt < mTeam.Length; icrt++)
        {
            if(icrt > 0 && mTeam[icrt] == iHeroID)
            {
                mSame = mTeam[icrt];
                mSameIndex = icrt;

                break;
            }
        }

        if(mSame > 0)
        {
            uint mSave = mTeam[0];
            mTeam[0] = iHeroID;
            mTeam[mSameIndex] = mSave;
        }
        else
        {
            mTeam[0] = iHeroID;
        }

        m_MemberID = mTeam;
    }

    // 每個物件出現時，自動更新其資料，以利後續存取物件需求
    private void ObjUpData(int iIndex)
    {
        for(byte icrt = 0 ; icrt < m_OneLayerCount ; icrt++)
        {
            GameObject mObj = m_ObjList[iIndex].GetComponent<MTeamHeroHeadobj>().m_SaveObj[icrt];
            MTeamHero mHead = mObj.GetComponent<MTeamHero>();

            int mCount = (m_DataIndex - 1) * m_OneLayerCount + icrt;
            mObj.FindChild("Animation").gameObject.SetActive(true);
            if(m_ShowHeroList.Count < mCount + 1)
            {
                mObj.SetActive(false);
                continue;
            }

            mHead.m_DataIndex = mCount;
            mHead.m_HeroID = m_ShowHeroList[mCount].npcId;
            mHead.m_HeroLV.text = "[fcfad2]"+ Text.Get(500039) + ":" + m_ShowHeroList[mCount].level;
            D.LogWarning(m_ShowHeroList[mCount].level.ToString());
            mHead.m_HeroName.text = Function.GetHeroName(m_ShowHeroList[mCount].npcId);
            mHead.SetHaedPic((byte)m_ShowHeroList[mCount].npcId);
            mHead.m_HeroType.text = "【" + Text.Get(Singleton<Data>.Inst.m_HeroData[(byte)m_ShowHeroList[mCount].npcId].KindStrIndex) + "】";

            mHead.CloseSelectBox(false);

            mHead.m_ExpObj.SetActive(false);
            mHead.CloseLeader();

            mHead.m_ExpObj.SetActive(true);
            mHead.ShowExp(false , m_ShowHeroList[mCount]);

            mObj.SetActive(true);
        }
    }

    /// <summary>
    /// Enables OK, then writes iHeroID into every team slot whose head reports a selected box.
    /// Across the grid it clears the previous pick's box and moves the leader mark to
    /// m_MemberID[0]. Cells are skipped by pooled-row position against the list size: with 7
    /// heroes, row 2 column 2 gives 2 * 3 + 3 = 9 &gt; 7, so that cell is skipped.
    /// </summary>
    public void UpSelectBox(ushort iHeroID)
    {
        OkBtn(true);

        for(byte icrt = 0 ; icrt < m_ControlObjIndex.Count ; icrt++)
        {
            if(m_HeadArray[m_ControlObjIndex[icrt]].GetComponent<MTeamHead>().SelectBox())
            {
                m_MemberID[icrt] = iHeroID;
            }
        }

        for(byte icrt = 0 ; icrt < m_ObjList.Count ; icrt++)
        {
            for(byte icr = 0 ; icr < m_OneLayerCount ; icr++)
            {
                if(m_ShowHeroList.Count < icrt * m_OneLayerCount + (icr + 1))
                {
                    continue;
                }
                GameObject mNearHero = m_ObjList[icrt].GetComponent<MTeamHeroHeadobj>().m_SaveObj[icr];
                MTeamHero  mHero     = mNearHero.GetComponent<MTeamHero>();

                if(mHero.m_HeroID == m_SelectHeroID)
                {
                    mHero.CloseSelectBox(false);
                }

                if(mHero.m_HeroID == m_MemberID[0])
                {
                    mHero.ShowLeader();
                }
                else
                {
                    mHero.CloseLeader();
                }
            }
        }

        // The byte cast means hero IDs above 255 are stored modulo 256.
        m_SelectHeroID = (byte) iHeroID;
    }

    /// <summary>
    /// True only when the hero is on the team and is not the current pick.
    /// </summary>
    public bool IsCheckMemder(ushort iHeroID)
    {
        if(System.Array.IndexOf(m_MemberID , (uint) iHeroID) < 0)
            return false;

        if(iHeroID == m_SelectHeroID)
            return false;

        return true;
    }

    /// <summary>
    /// Swaps the current pick with a team member and needs a prior pick (≥ 0). mSelect is the last
    /// slot whose head box is selected, or 0 if none is. iHeroID must be in m_MemberID, because
    /// IndexOf gives -1 otherwise. For example, members {4, 8, 2} with pick 2 in selected slot 2,
    /// clicking hero 8 (slot 1) gives {4, 2, 8}.
    /// </summary>
    public void ChangeMember(ushort iHeroID)
    {
        OkBtn(true);

        short mSelectOldHero = m_SelectHeroID;

        if(mSelectOldHero < 0)
            return;

        int mSearch = System.Array.IndexOf(m_MemberID , (uint) iHeroID);
        int mSelect = 0;

        for(byte icrt = 0 ; icrt < m_ControlObjIndex.Count ; icrt++)
        {
            if(m_HeadArray[m_ControlObjIndex[icrt]].GetComponent<MTeamHead>().SelectBox())
            {
                mSelect = icrt;
            }
        }

        // Refused with message 2237 when the clicked hero is in slot 0 and the previous pick is 0.
        if(mSearch == 0 && mSelectOldHero == 0)
        {
            UIs.AddCenterMessage(Text.Get(2237) , false);
            return;
        }

        m_MemberID[mSelect] = iHeroID;
        m_MemberID[mSearch] = (ushort) mSelectOldHero;

        OpenTeamHead();

        D.Log(iHeroID + " 交換 " + m_SelectHeroID);
        m_SelectHeroID = (byte) iHeroID;
    }

    public bool IsTeamLeader(ushort iHeroId)
    {
        return (iHeroId == m_MemberID[0]);
    }

    /// <summary>
    /// Ignores ID 0 and sets the pick to 0. For every cell showing that hero, it unticks the cell,
    /// empties the hero's team slot with 0 and redraws the team heads.
    /// </summary>
    public void DelMember(ushort iHeroID)
    {
        OkBtn(true);

        if(iHeroID == 0)
            return;

        m_SelectHeroID = 0;

        for(byte icrt = 0 ; icrt < m_ObjList.Count ; icrt++)
        {
            for( byte icrt2 = 0 ; icrt2 < m_OneLayerCount ; icrt2++)
            {
                GameObject mHero = m_ObjList[icrt].GetComponent<MTeamHeroHeadobj>().m_SaveObj[icrt2];
                if(mHero.GetComponent<MTeamHero>().m_HeroID == iHeroID)
                {
                    mHero.GetComponent<MTeamHero>().CloseSelectBox(false);

                    int mMemberIndex = System.Array.IndexOf(m_MemberID , (uint) iHeroID);
                    if(mMemberIndex >= 0)
                    {
                        m_MemberID[mMemberIndex] = 0;
                        OpenTeamHead();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each head shows its slot's hero picture, with the leader mark on slot 0. On first display
    /// (pick -1) slot 0 is selected. The fighting total sums Fighting of every nonzero member found
    /// in m_HeroDataList, and the grid's leader marks are then refreshed.
    /// </summary>
    private void OpenTeamHead()
    {
        for(byte icrt = 0 ; icrt < m_ControlObjIndex.Count ; icrt++)
        {
            GameObject mObj = m_HeadArray[m_ControlObjIndex[icrt]];
            MTeamHead mHead = mObj.GetComponent<MTeamHead>();

            mHead.SetHaedPic((byte) m_MemberID[icrt]);
            mHead.ShowLeader((icrt == 0));

            mObj.SetActive(true);
            // If slot 0 is empty, SetSelect gets 0 and leaves the pick at -1, so this branch can
            // run again on the next redraw.
            if(icrt == 0 && m_SelectHeroID == -1)
            {
                SetSelect((byte) m_MemberID[icrt]);
                mHead.SelectBoxOnOff(true);
            }
        }

        m_TotalFire = 0 ;
        for(byte icrt = 0 ; icrt < m_MemberID.Length ; icrt ++)
        {
            if(m_MemberID[icrt] == 0)
                continue;

            for(byte icr = 0 ; icr < m_HeroDataList.Length ; icr++)
            {
                if(m_HeroDataList[icr].npcId == m_MemberID[icrt])
                {
                    m_TotalFire += m_HeroDataList[icr].Fighting; 
                }
            }
        }

        m_FireLabel.text = m_TotalFire.ToString();

        for(byte icrt = 0 ; icrt < m_ObjList.Count ; icrt++)
        {
            for(byte icr = 0 ; icr < m_OneLayerCount ; icr++)
            {
                if(m_ShowHeroList.Count < icrt * m_OneLayerCount + (icr + 1))
                {
                    continue;
                }

                GameObject mObj = m_ObjList[icrt].GetComponent<MTeamHeroHeadobj>().m_SaveObj[icr];
                MTeamHero  mHero    = mObj.GetComponent<MTeamHero>();

                if(mHero.m_HeroID == m_MemberID[0])
                {
                    mHero.ShowLeader();
                }
                else
                {
                    mHero.CloseLeader();
                }
            }
        }
    }

    /// <summary>
    /// Unticks every team head, then stores iIndex in m_SelectHeroID. When nothing was picked yet
    /// and iIndex is 0, the pick stays -1.
    /// </summary>
    public void SetSelect(byte iIndex)
    {
        for(byte icrt = 0 ; icrt < m_ControlObjIndex.Count ; icrt++)
        {
            GameObject mAgoHero = m_HeadArray[m_ControlObjIndex[icrt]];
            mAgoHero.GetComponent<MTeamHead>().SelectBoxOnOff(false);
        }

        if(m_SelectHeroID == -1 && iIndex == 0)
            return;

        m_SelectHeroID = iIndex;
    }

    /// <summary>
    /// True when the leader slot is empty but a pick has already been made.
    /// </summary>
    public bool m_IsSelectLeader()
    {
        if(m_MemberID[0] == 0 && m_SelectHeroID != -1)
            return true;
        else
            return false;
    }


    public void ClickBack()
    {
        ClickClose();
    }
#endregion


    /// <summary>
    /// The dialog closes before acting. True runs ClickOK, False runs ClickClose, and any other
    /// result is ignored.
    /// </summary>
    private void TeamCheckCallback(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        D.Log("CheckBox : " + result);

        switch(result)
        {
        case UICheckBox.ECheckResult.True:
            ClickOK();
            break;

        case UICheckBox.ECheckResult.False:
            ClickClose();
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// Opens the confirmation dialog, whose answer comes back through TeamCheckCallback.
    /// </summary>
    private void ShowCheck()
    {
        UIs.OpenUI<UICheckBox>("字串1調整儲存" , "字串2要不要" , "字串3是" , "字串4否" , "字串é文字錯誤" , new UICheckBox.CheckCallback(TeamCheckCallback));
    }

    public bool m_IsExpSend
    {
        get{return m_IsExp;}
    }

    /// <summary>
    /// Builds the pill slots once: slot 0 is m_ShowItem and each other slot is a clone placed 100
    /// units lower per index. With 3 pill kinds starting at y=0, the slots sit at 0, -100 and -200.
    /// In pill mode it then reads the bag and draws the slots.
    /// </summary>
    private void ExpItem(bool iIsExp = false)
    {
        if(m_ItemArray == null)
        {
            m_ExpPill = Consts.Permanent_ExpPill_Item_Array;
            m_ItemArray = new GameObject[m_ExpPill.Length];

            for(byte i = 0 ; i < m_ItemArray.Length ; i++)
            {
                if(i == 0)
                {
                    m_ItemArray[i] = m_ShowItem;
                }
                else
                {
                    GameObject mAddItem = NGUITools.AddChild(m_ShowItem.transform.parent.gameObject , m_ShowItem);           
                    mAddItem.transform.localPosition = m_ShowItem.transform.localPosition;           
                    m_ItemArray[i] = mAddItem;

                    mAddItem.transform.localPosition = new Vector3(mAddItem.transform.localPosition.x ,mAddItem.transform.localPosition.y - 100 * i);

                    mAddItem.transform.GetChild(0).gameObject.SetActive(true);
                    mAddItem.SetActive(true);
                }
            }
        }
        if(iIsExp)
        {
            CatchItem();
            ShowExpItem();    
        }
    }

    /// <summary>
    /// Makes a fresh array with one entry per pill kind and copies the ID and stack size of each
    /// matching bag entry, packed from index 0. At most m_ExpPill.Length matching stacks fit. The
    /// exchange sort then orders the packed entries by ascending ID, stopping each inner pass at
    /// the first null: {30, 10, 20, null} becomes {10, 20, 30, null}.
    /// </summary>
    public void CatchItem()  //  Bag
    {
        List<MyBagItem> mAllBag = Singleton<Bag>.Inst.bags;

        if(m_ExpPillItem == null)
        {
            m_ExpPillItem = new ItemSaveData[m_ExpPill.Length];
        }

        m_ExpPillItem = new ItemSaveData[m_ExpPill.Length];

        byte mSaveID = 0;

        for(ushort icrt = 0 ; icrt < mAllBag.Count ; icrt++) 
        {
            if(System.Array.IndexOf(m_ExpPill , mAllBag[icrt].item.itemId) >= 0)
            {
                if(m_ExpPillItem[mSaveID] == null)
                {
                    m_ExpPillItem[mSaveID] = new ItemSaveData();
                }

                m_ExpPillItem[mSaveID].itemId     = mAllBag[icrt].item.itemId;
                m_ExpPillItem[mSaveID].stackCount = mAllBag[icrt].item.stackCount;

                mSaveID ++;
            }
        }

        ItemSaveData mSaveHero = new ItemSaveData();

        for(byte first = 0 ; first < m_ExpPillItem.Length - 1 ; first++)
        {
            for(byte second = (byte)(first + 1) ; second < m_ExpPillItem.Length  ; second++)
            {
                if(m_ExpPillItem[second] == null)
                {
                    break;
                }

                if(m_ExpPillItem[first].itemId > m_ExpPillItem[second].itemId)
                {
                    mSaveHero = m_ExpPillItem[first];
                    m_ExpPillItem[first] = m_ExpPillItem[second];
                    m_ExpPillItem[second] = mSaveHero;
                }
            }
        }

        foreach(ItemSaveData iItemData in m_ExpPillItem)
        {
            if(iItemData == null)
                break;

            D.Log(iItemData.itemId);
        }
    }

    /// <summary>
    /// Reads the bag again on every access. It is true when the first packed entry exists with a
    /// nonzero ID.
    /// </summary>
    public bool m_IsHaveExpPill
    {
        get
        {
            CatchItem();
            return (m_ExpPillItem.Length > 0 && m_ExpPillItem[0] != null && m_ExpPillItem[0].itemId > 0);
        }
    }

    /// <summary>
    /// Slot i shows entry i; empty slots get a blank picture and no label. A slot whose box is
    /// ticked keeps its ID as the selection. With no selection, the first entry is selected. If the
    /// ticked slot is now empty, the selection moves to entry 0, and it becomes -1 when entry 0 is
    /// empty. Every slot pushes the result to the cells.
    /// </summary>
    public void ShowExpItem()
    {
        if(m_ExpPillItem.Length == 0)
        {
            m_SelectItemID = -1;
        }

        for(byte i = 0 ; i <  m_ItemArray.Length ; i++)
        {
            MTeamHead mShowItem = m_ItemArray[i].GetComponent<MTeamHead>();

            if(m_ExpPillItem[i] == null)
            {
                if(mShowItem.IsSelectItemBox() && m_ExpPillItem[0] != null)
                {
                    m_SelectItemID = m_ExpPillItem[0].itemId;
                    m_ItemArray[0].GetComponent<MTeamHead>().SelectItemBox(true);
                }

                if(i == 0 && m_ExpPillItem[i] == null)
                {
                    m_SelectItemID = -1;
                }

                UpAllObjItemID();

                mShowItem.SetItemPic(0,1);
                mShowItem.ShowItemLabel(false);
            }
            else 
            {
                if(m_ExpPillItem[i] == null)
                    break;

                mShowItem.SetItemPic(m_ExpPillItem[i].itemId , m_ExpPillItem[i].stackCount);

                if(mShowItem.IsSelectItemBox())
                {
                    m_SelectItemID = m_ExpPillItem[i].itemId;
                }

                mShowItem.ShowItemLabel(true);

                if(m_SelectItemID == -1 && i == 0)
                {
                    m_SelectItemID = m_ExpPillItem[i].itemId;
                    mShowItem.SelectItemBox(true);
                }
                else if(m_SelectItemID == m_ExpPillItem[i].itemId)
                {
                    mShowItem.SelectItemBox(true);
                }
                UpAllObjItemID();
            }
        }
    }

    /// <summary>
    /// Lowers the local stack count of the selected pill. An emptied entry becomes null and later
    /// entries shift forward to keep the packing, which happens only with more than two pill kinds.
    /// For example, {A:1, B:5, C:2} with A selected becomes {B, C, null}. The redraw then moves the
    /// selection.
    /// </summary>
    public void ExpPillCountSub()
    {
        if(m_SelectItemID <= 0)
            return;

        int mSaveExc = -1;

        for(byte icrt = 0 ; icrt < m_ExpPillItem.Length ; icrt++)
        {
            if(m_ExpPillItem[icrt] != null && m_ExpPillItem[icrt].itemId == m_SelectItemID)
            {
                mSaveExc = icrt;
                break;
            }
        }

        if(mSaveExc >= 0)
        {
            m_ExpPillItem[mSaveExc].stackCount--;
        }
        else
        {
            return;
        }

        if(m_ExpPillItem[mSaveExc].stackCount <= 0)
        {
            m_ExpPillItem[mSaveExc] = null;
        }

        for(byte icrt = 0 ; icrt < m_ExpPillItem.Length - 1 ; icrt++)
        {
            if(m_ExpPillItem[icrt] == null && m_ExpPillItem.Length > 2)
            {
                for(int icr = icrt + 1 ; icr < m_ExpPillItem.Length ; icr++)
                {
                    if(m_ExpPillItem[icr] != null)
                    {
                        m_ExpPillItem[icrt] = m_ExpPillItem[icr];
                        m_ExpPillItem[icr] = null;
                        break;
                    }
                }
            }
        }

        ShowExpItem();
    }

    /// <summary>
    /// Sends m_SendItemID to every cell of every pooled row, hidden ones included, so any cell can
    /// use the current pill.
    /// </summary>
    private void UpAllObjItemID()
    {
        for(byte icrt = 0 ; icrt < m_ObjList.Count ; icrt++)
        {
            for(byte icr = 0 ; icr < m_OneLayerCount ; icr++)
            {
                GameObject mNearHero = m_ObjList[icrt].GetComponent<MTeamHeroHeadobj>().m_SaveObj[icr];
                mNearHero.GetComponent<MTeamHero>().GetItemID(m_SendItemID);
            }
        }
    }

    /// <summary>
    /// Unticks every pill slot. The default 0 changes only the visuals; a nonzero ID also becomes
    /// the selection and is pushed to the cells.
    /// </summary>
    public void CloseSelectItemBox(ushort iItemId = 0)
    {
        for(byte icrt = 0 ; icrt < m_ItemArray.Length ; icrt ++)
        {
            if(m_ItemArray[icrt] != null)
            {
                m_ItemArray[icrt].GetComponent<MTeamHead>().SelectItemBox(false);
            }
        }

        if(iItemId == 0)
            return;

        m_SelectItemID = iItemId;
        UpAllObjItemID();
    }

    private void ExpShowHide(bool iIsShowHide)
    {
        if(m_ItemArray != null)
        {
            for(byte i = 0 ; i < m_ItemArray.Length ; i++)
            {
                m_ItemArray[i].SetActive(iIsShowHide);
            }
        }
    }

    /// <summary>
    /// Turns the -1 "none" value, or any non-positive value, into 0 for callers.
    /// </summary>
    public ushort m_SendItemID
    {
        get
        {
            if(m_SelectItemID > 0)
                return (ushort)m_SelectItemID;
            else
                return 0;
        }
    }

    /// <summary>
    /// One pending pill use. Because this is a struct, list items are copies, so SavePillList must
    /// write a modified entry back.
    /// </summary>
    private struct SUseExpPill
    {
        public ushort m_ItemID;
        public ushort m_Count;
        public uint   m_HeroID;
    }

    /// <summary>
    /// Sits on each row template and lists its cells in column order.
    /// </summary>
    private class MTeamHeroHeadobj : MonoBehaviour
    {
        public GameObject[] m_SaveObj;
    }

    /// <summary>
    /// Blocks while m_SaveUsePillIndex is not -1 (a cell-started send sets it and only ClickClose
    /// resets it) or when neither a selected nor a passed item exists. In the no-item case with a
    /// cell index, the visible cell whose stored list position matches shows its centre message.
    /// Heroes at Consts.Role_LvMax are refused. A cell-started send records the cell index and
    /// always uses the selected pill, replacing iItemID. The packet is item ID (uint), count (int),
    /// hero ID (uint).
    /// </summary>
    public void SendProtocol_5_102(int iObjIndex = -1 , ushort iHeroId = 0 , int iCount = 1, ushort iItemID = 0)
    {
        if(m_SaveUsePillIndex != -1 || (m_SelectItemID <= 0 && iItemID <= 0))
        {
            if(m_SaveUsePillIndex != -1)
            { 
                D.Log("協定沒回來");
            }
            else
            {
                D.Log("沒東西了");

                if(iObjIndex != -1)
                {
                    // The flat cell index gives the column: 7 with 3 per row is cell 1; the row is
                    // the shown pooled row whose cell holds that index.
                    for(byte icrt = 0 ; icrt < m_ObjList.Count ; icrt++)
                    {
                        GameObject mAgoHero = m_ObjList[icrt].GetComponent<MTeamHeroHeadobj>().m_SaveObj[iObjIndex % m_OneLayerCount];
                        if(mAgoHero.activeSelf && mAgoHero.GetComponent<MTeamHero>().m_DataIndex == iObjIndex)
                        {
                            mAgoHero.GetComponent<MTeamHero>().ShowCenterMeg();
                            break;
                        }
                    }
                }
            }
            return;
        }

        WarriorSaveData mWarrior = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex(iHeroId));

        if(mWarrior.level >= Consts.Role_LvMax)
        {
            UIs.AddCenterMessage(string.Format(Text.Get(2240)), false);
            D.Log("GGininDer");
            return;
        }

        if(iObjIndex != -1)
        {
            m_SaveUsePillIndex = iObjIndex;
            iItemID = m_SendItemID;
        }

        D.Log("------------送5_102協定--------------");
        Packet mPack = new Packet();

        mPack.Add((uint)iItemID);
        mPack.Add(iCount);
        mPack.Add((uint)iHeroId);
        ClientSocket.Send(5, 102, mPack, true, true);
        D.Log("物品ID {0} 物品數量 {1} 俠客ID {2}" , m_SelectItemID , 1 , (uint)iHeroId);
    }


    /// <summary>
    /// The reply runs ClickClose, which in pill mode first flushes pending uses and otherwise
    /// closes the UI and clears m_SaveUsePillIndex.
    /// </summary>
    public void ProtocolBack_3_0_24()
    {
        //協定若有成功返回3_0_24
        ClickClose();
        D.Log("俠客更新");
    }


    /// <summary>
    /// Sets the collider of every in-range cell except iObj; with the default false only iObj stays
    /// clickable. The range check matches the one in UpSelectBox.
    /// </summary>
    public void ElseHoerColliderSW(GameObject iObj , bool iIsSW = false)
    {
        for(byte icrt = 0 ; icrt < m_ObjList.Count ; icrt++)
        {
            for(byte icr = 0 ; icr < m_OneLayerCount ; icr++)
            {
                if(m_ShowHeroList.Count < icrt * m_OneLayerCount + (icr + 1))
                {
                    continue;
                }

                BoxCollider mCollIder = m_ObjList[icrt].GetComponent<MTeamHeroHeadobj>().m_SaveObj[icr].GetComponent<BoxCollider>();
                if(iObj != mCollIder.gameObject)
                {
                    mCollIder.enabled = iIsSW;
                }
            }
        }
    }

    /// <summary>
    /// Ignores calls with any zero argument. Uses of the same pill on the same hero are merged by
    /// adding counts (ushort, so sums past 65535 wrap). For example, (A, 1, 7) then (A, 2, 7) gives
    /// one entry with count 3, while (A, 1, 8) adds a separate entry.
    /// </summary>
    public void SavePillList( ushort iItemID = 0 ,ushort iCount = 0 , uint iHeroID = 0)
    {
        if(iItemID == 0 || iCount == 0 || iHeroID == 0)
        {
            D.Log("沒有直怎麼進來的~");
            return;
        }

        if(m_SaveUsePillList == null)
        {
            m_SaveUsePillList = new List<SUseExpPill>();
        }
        SUseExpPill mTest;

        mTest = new SUseExpPill();
        mTest.m_ItemID = iItemID;
        mTest.m_Count = iCount;
        mTest.m_HeroID = iHeroID;

        D.Log("有存啦");

        for(byte icrt = 0 ; icrt < m_SaveUsePillList.Count ; icrt++)
        {
            if(m_SaveUsePillList[icrt].m_ItemID == iItemID)
            {
                if(m_SaveUsePillList[icrt].m_HeroID == iHeroID)
                {
                    SUseExpPill iCToUse = m_SaveUsePillList[icrt];
                    iCToUse.m_Count += iCount;
                    m_SaveUsePillList[icrt] = iCToUse;
                    return;
                }
            }
        }
        m_SaveUsePillList.Add(mTest);
    }


    /// <summary>
    /// Updates level and exp only in the cached array. OnOpenUI discards that array, but an "all"
    /// filter rebuild reuses it because CatchAllHero copies only when it is null.
    /// </summary>
    public void HeroDataChange(ushort iHeroID , ushort iHeroLV , uint iHeroExp)
    {
        for(byte icrt = 0 ; icrt < m_HeroDataList.Length ; icrt++)
        {
            if(iHeroID == m_HeroDataList[icrt].npcId)
            {
                WarriorSaveData mHee;
                mHee = new WarriorSaveData();
                mHee = m_HeroDataList[icrt];
                mHee.level = iHeroLV;
                mHee.exp = iHeroExp;
                m_HeroDataList[icrt] = mHee;
                break;
            }
        }
        D.Log("說好的做好做滿呢");
    }


    /// <summary>
    /// -1 when no cell-started pill request is pending; otherwise the list position of the cell
    /// that sent it.
    /// </summary>
    public int m_SaveUsePillIndex = -1;
    /// <summary>
    /// Pending pill uses, sent in ClickClose and emptied on each open.
    /// </summary>
    private List<SUseExpPill> m_SaveUsePillList;


    /// <summary>
    /// Lets SlideGUI advance, then reads its current data row. A rise in the change count refreshes
    /// pooled row (count - 1) % pool, and a fall refreshes count % pool. With 9 pooled rows, going
    /// from 9 to 10 refreshes row 0, and going back to 9 refreshes row 0 again. The baseline is
    /// updated so each change is handled once, one row per frame.
    /// </summary>
    private void Update()
    {
        if(m_NewObj != null)
        {
            m_NewObj.ReData();
            m_DataIndex = m_NewObj.m_SendIndex();

            if(m_NewObj.m_SendChangeTimes() > m_SaveLastNum)
            {
                ObjUpData((m_NewObj.m_SendChangeTimes() - 1) % m_ObjInstCount);
                m_SaveLastNum = m_NewObj.m_SendChangeTimes();
            }
            else if(m_NewObj.m_SendChangeTimes() < m_SaveLastNum)
            {
                ObjUpData(m_NewObj.m_SendChangeTimes() % m_ObjInstCount);
                m_SaveLastNum = m_NewObj.m_SendChangeTimes();
            }
        }
    }

    /// <summary>
    /// Simulates a press and release on column 1 of the first pooled row, which needs
    /// m_OneLayerCount of at least 2 and a filled m_ObjList.
    /// </summary>
    public void ExpPillGuide()// 13/1/10 藥丸專屬中間物品引導
    {
        GameObject mAgoHero = m_ObjList[0].GetComponent<MTeamHeroHeadobj>().m_SaveObj[1];
        MTeamHero  mHero = mAgoHero.GetComponent<MTeamHero>();

        mHero.OnPressHero();
        mHero.OnReleaseHero();       
    }
#endregion
}
