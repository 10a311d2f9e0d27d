/*
 * Drives the achievement and title screen. SortData groups every enabled achievement record into
 * tab, child-tab and entry maps once on load. UpMainData then recomputes each entry's completion,
 * row button and hidden state from the role's flag bytes. ClickTab passes a click down from tab to
 * child tab to filter toggle and into DoTogglDataList, which filters the selected child tab into
 * m_CurrentData. A fixed pool of rows shows that data through a recycling scroll tracked by
 * m_StartChange (CheckView, ResetView, SetUIListData, WriteData). AutoJump finds the first
 * claimable entry and steers the selection and scroll to it, and row buttons send claim or equip
 * requests whose handlers patch the cached state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>成就（Feats）</summary>
public class UIFeats : UIController
{
    /// <summary>
    /// Width in UI units trimmed from the child-tab panel's clip region once, by
    /// StartFashion(EType.Create); a clip region 600 wide becomes 580.
    /// </summary>
    const float PANEL_TUNING = 20f;
    /// <summary>
    /// Child tabs per page. StartFashion pages by iIndex / 5. The child-tab scroll view is enabled
    /// only when more than 5 tabs are active. ChickMoveButton_ChildTab measures the right arrow's
    /// range from the count beyond 5.
    /// </summary>
    const byte SHOW_CHILDTAB = 5;
    /// <summary>
    /// SetListUI enables the list's scroll view only when the filtered entry count is at least 3.
    /// </summary>
    const byte SHOW_LIST = 3;
    /// <summary>
    /// When true, SendDataComeback calls ClickTab() with no arguments. That searches every tab for
    /// a claimable entry and selects it.
    /// </summary>
    public static bool FirstOne = false;

    /// <summary>
    /// Counts rewards waiting to be claimed: records whose completion flag is set but whose award
    /// flag is not. The count covers every record in the achievement table, disabled ones included.
    /// Three complete records, one of them already awarded, give 2.
    /// </summary>
    public static ushort m_RedPoint
    {
        get
        {
            // The table values are copied into a static array on the first read only. Later reads
            // reuse that array and never refresh it.
            if (!AchievDataAyinfo)
            {
                m_AchievDataAy = new AchievementData2[Singleton<Data>.Inst.achievementData2.Values.Count];
                Singleton<Data>.Inst.achievementData2.Values.CopyTo(m_AchievDataAy, 0);
                AchievDataAyinfo = true;
            }
            ushort _index = 0;
            // The loop index is a short, so the loop expects fewer than 32768 records.
            for (short i = 0; i < m_AchievDataAy.Length; i++)
            {
                // Both marks are bit numbers read through Function.GetFlag from the role's flag
                // byte array.
                if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, m_AchievDataAy[i].CompleteMark) == true &&
                    Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, m_AchievDataAy[i].AwardMark) == false)
                {
                    _index++;
                }
            }
            return _index;
        }
    }

    [SerializeField]
    UILabel m_Label_Title;
    [SerializeField]
    GameObject m_Obj_BackButton;

    [SerializeField]
    GameObject m_Obj_MoveButton_L, m_Obj_MoveButton_R;

    /// <summary>
    /// Main tab buttons. OnLoadComplete gives button i the ETab value i + 1, so their order must
    /// follow the ETab enum.
    /// </summary>
    [SerializeField]
    GameObject[] m_Obj_TabAy;

    /// <summary>
    /// m_Obj_ChildTab is the scrolling container of the child-tab grid. m_Obj_ChildTab_ThisOne is
    /// the template button: it becomes entry 0 and is cloned for every other entry.
    /// </summary>
    [SerializeField]
    GameObject m_Obj_ChildTab, m_Obj_ChildTab_ThisOne;

    /// <summary>
    /// Filter toggle buttons. Button i gets EToggle value i, but GetData maps a checked button i to
    /// filter EToggle(i + 1). So button 0 filters Complete, 1 Incomplete and 2 ExistingTitle.
    /// </summary>
    [SerializeField]
    GameObject[] m_Obj_ToggleAy;
    /// <summary>
    /// Container of the list rows. CheckView reorders its children and rebuilds m_List_ListAy from
    /// child order, so the rows are expected to be its first children in the same order.
    /// </summary>
    [SerializeField]
    GameObject m_Obj_ListPanel;
    /// <summary>
    /// Fixed pool of row widgets reused for all entries. Recycling reorders the array so that index
    /// 0 follows the row currently at the top.
    /// </summary>
    [SerializeField]
    MFeats_List[] m_List_ListAy;
    /// <summary>
    /// Currently selected tab and child-tab key. ClickTab writes them; AutoJump, DoTogglDataList
    /// and the debug dump read them.
    /// </summary>
    [SerializeField]
    ETab m_ETab_SaveTab = ETab.None;
    [SerializeField]
    byte m_byte_SaveChildTab = 0;


    /// <summary>
    /// Checked state per filter toggle, indexed by the toggle's EToggle value. OnLoadComplete sizes
    /// it to the number of toggle buttons.
    /// </summary>
    [SerializeField]
    bool[] m_bool_TogglAy;

    /// <summary>
    /// Banner for the equipped title. Clicking its sprite runs UnloadTitle.
    /// </summary>
    [SerializeField]
    GameObject m_Obj_Using;
    [SerializeField]
    UILabel m_Label_Using;
    [SerializeField]
    UISprite m_Sprite_Using;

    /// <summary>
    /// SendDataComeback and JumpComeback show this; OnOpenUI hides it again.
    /// </summary>
    [SerializeField]
    GameObject m_Obj_Mask;

    /// <summary>
    /// Turns on the debug buttons drawn in OnGUI.
    /// </summary>
    [SerializeField]
    bool m_TestButton;

    /// <summary>
    /// Largest child-tab number found by SortData. OnLoadComplete makes this many child-tab
    /// buttons, enough for any tab whose child-tab numbers are distinct values from 1 up to it.
    /// </summary>
    byte m_Childtabmax;

    /// <summary>
    /// Sprite names for an unselected and a selected main tab, applied by ChangeColor.
    /// </summary>
    readonly string[] PICTURENAME_TAB = new string[] { "button_001_N", "button_001_D" };
    Color m_Color_ChildTabChoose = Color.white;
    /// <summary>
    /// Button captions indexed by EButton value. None is empty, and GoTo, Canaward, InstallTitle
    /// and AlreadyInstall each take a localized text.
    /// </summary>
    readonly string[] BUTTONTEXT = new string[] { string.Empty, Text.Get(346), Text.Get(349), Text.Get(550064), Text.Get(550063) };

    /// <summary>
    /// Original sprite and label colours of the template child tab. ChangeColor restores them on
    /// unselected child tabs.
    /// </summary>
    Color m_Color_ChildTabPreset_0;
    Color m_Color_ChildTabPreset_1;
    /// <summary>
    /// Resting local position of the child-tab container and its grid cell width. Spring targets
    /// are built from these, and the arrow checks compare against them.
    /// </summary>
    float m_Xcoordinate_ChildTab, m_Ycoordinate_ChildTab, m_Zcoordinate_ChildTab, m_CellWidth_ChildTab;

    /// <summary>
    /// Mark colours for a toggle: opaque white when shown, fully transparent white when cleared.
    /// </summary>
    Color m_Color_TogglChoose = Color.white;
    Color m_Color_TogglCancel = new Color(1f, 1f, 1f, 0f);
    /// <summary>
    /// Resting local position of the list container. m_CellWidth_Toggl actually holds the grid's
    /// cellHeight, the vertical spacing of rows.
    /// </summary>
    float m_Xcoordinate_Toggl, m_Ycoordinate_Toggl, m_Zcoordinate_Toggl, m_CellWidth_Toggl;

    
    /// <summary>
    /// X offset per page of SHOW_CHILDTAB child tabs: page p places the container at
    /// m_Xcoordinate_ChildTab - 700 * p.
    /// </summary>
    float m_Xcoordinate_ChildTab_AutoJump = -700;

    /// <summary>
    /// Number of child-tab buttons currently active. UpdataChildTab keeps it; the scroll and arrow
    /// decisions read it.
    /// </summary>
    byte m_Number_ChildTab;

    MFeats_Tab[] m_UIFeats_TabAy;
    MFeats_ChildTab[] m_UIFeats_ChildTabAy;

    /// <summary>
    /// Per tab and child-tab number: the child tab's display name, and the address of its first
    /// claimable entry, which drives its red dot.
    /// </summary>
    Dictionary<ETab, Dictionary<byte, ChildTabData>> m_str_AllTab;
    /// <summary>
    /// All enabled entries by tab, child-tab number and 1-based insertion position. The MainData
    /// objects are shared with m_CurrentData and are updated in place.
    /// </summary>
    Dictionary<ETab, Dictionary<byte, Dictionary<byte, MainData>>> m_AllData;
    /// <summary>
    /// Filtered and renumbered view of the selected child tab, keys 1..n, which the list rows
    /// display.
    /// </summary>
    Dictionary<byte, MainData> m_CurrentData;

    /// <summary>
    /// m_UsingTitleIndex addresses the equipped title. m_TitleIndex holds the entry of the last
    /// claim or equip request, so the response handlers know which entry changed. m_UnloadIndex is
    /// the empty address (Tab None, zeros), meaning no title.
    /// </summary>
    UIFeats.DataIndex m_UsingTitleIndex = new DataIndex();
    UIFeats.DataIndex m_TitleIndex = new DataIndex();
    UIFeats.DataIndex m_UnloadIndex = new DataIndex();
    /// <summary>
    /// First claimable entry in all data, or null when nothing can be claimed; every UpMainData
    /// resets it.
    /// </summary>
    UIFeats.DataIndex m_FirstIndex;

    /// <summary>
    /// Progress counters read by Condition. HeroGrade lookups may add zero entries to its rank
    /// dictionaries, and OnClickCloseUI clears those.
    /// </summary>
    public AchievementCondition m_Condition;

    /// <summary>
    /// Row background colours: index 0 for completed entries and 1 for incomplete ones, chosen in
    /// WriteData.
    /// </summary>
    Color[] m_Color_BackColor = new Color[]
    {
        new Color32(0, 0, 0, 0),
        new Color32(0, 0, 0, 0),
        new Color32(0, 0, 0,198)
    };

    /// <summary>
    /// Lazily filled copy of the achievement table used only by m_RedPoint; AchievDataAyinfo
    /// records that it was filled.
    /// </summary>
    private static AchievementData2[] m_AchievDataAy;

    static bool AchievDataAyinfo;

    /// <summary>
    /// Scratch map reused by CheckAchievementMatk and emptied before it returns.
    /// </summary>
    static Dictionary<ushort, bool> _DataDic;

    /// <summary>
    /// True from the end of OnLoadComplete until WaitCreateOver finishes. While it is true,
    /// StartFashion(EType.ChildTab) also starts WaitCreateOver.
    /// </summary>
    bool m_FirstCreate;
    /// <summary>
    /// SendDataComeback sets this when data arrives; closing the screen clears it.
    /// </summary>
    public bool m_bool_JumpDay;

    /// <summary>
    /// Shared search state of AutoJumpGetData: the tab value, child-tab key and entry key, plus
    /// their positions. On success AutoJump hands out this same m_AotoIndex array, so a later
    /// search overwrites what a caller still holds.
    /// </summary>
    object[] m_AotoParam = new object[3];
    byte[] m_AotoIndex = new byte[3];

    /// <summary>
    /// Number of recycle steps the list has taken; the top row shows filtered entry m_StartChange +
    /// 1. CheckView raises it as the list scrolls down and lowers it going back, and ResetView
    /// returns it to 0.
    /// </summary>
    byte m_StartChange;

    bool m_Tab_TF, m_ChildTab_TF;

    //-------------------------------------------------------------------------
    protected override void OnLoadComplete()
    {
        // SortData must run first. It fills m_AllData and sets m_Childtabmax, which sizes the
        // child-tab pool on the next line.
        SortData();
        m_UIFeats_ChildTabAy = new MFeats_ChildTab[m_Childtabmax];
        m_UIFeats_TabAy = new MFeats_Tab[m_Obj_TabAy.Length];

        for (byte i = 0; i < m_Obj_TabAy.Length; i++)
        {
            m_UIFeats_TabAy[i] = m_Obj_TabAy[i].GetComponent<MFeats_Tab>();
            // Tab button i is bound to ETab value i + 1, so the inspector order must be the enum
            // order starting at Sky.
            m_UIFeats_TabAy[i].m_Tab = (ETab)(i + 1);
            UIButton _UIButton = m_UIFeats_TabAy[i].GetComponent<UIButton>();
            // _UIButton is declared inside the loop body, so each closure captures its own button.
            EventDelegate.Add(_UIButton.onClick, () =>
            {
                ClickTab(UIFeats.EType.Tab, _UIButton.gameObject);
            });
        }

        m_Xcoordinate_ChildTab = m_Obj_ChildTab.transform.localPosition.x;
        m_Ycoordinate_ChildTab = m_Obj_ChildTab.transform.localPosition.y;
        m_Zcoordinate_ChildTab = m_Obj_ChildTab.transform.localPosition.z;
        m_CellWidth_ChildTab = m_Obj_ChildTab.GetComponent<UIGrid>().cellWidth;

        // These colours are read from the template before any clone exists, so they are the
        // unselected look that ChangeColor restores.
        m_Color_ChildTabPreset_0 = m_Obj_ChildTab_ThisOne.GetComponent<MFeats_ChildTab>().m_Sprite_ChildTab.color;
        m_Color_ChildTabPreset_1 = m_Obj_ChildTab_ThisOne.GetComponent<MFeats_ChildTab>().m_Label_ChildTab.color;

        m_bool_TogglAy = new bool[m_Obj_ToggleAy.Length];

        m_Xcoordinate_Toggl = m_Obj_ListPanel.transform.localPosition.x;
        m_Ycoordinate_Toggl = m_Obj_ListPanel.transform.localPosition.y;
        m_Zcoordinate_Toggl = m_Obj_ListPanel.transform.localPosition.z;
        // The list grid is vertical, so its cellHeight is stored. Every row offset and scroll
        // threshold below uses it.
        m_CellWidth_Toggl = m_Obj_ListPanel.GetComponent<UIGrid>().cellHeight;



        // Entry 0 reuses the template itself. Every other entry is a clone parented beside it with
        // the template's local position and scale, and the grid then arranges them.
        for (byte i = 0; i < m_UIFeats_ChildTabAy.Length; i++)
        {
            if (i != 0)
            {
                GameObject _TempGo = Instantiate(m_Obj_ChildTab_ThisOne
                                                , m_Obj_ChildTab_ThisOne.transform.position
                                                , m_Obj_ChildTab_ThisOne.transform.rotation) as GameObject;

                _TempGo.transform.parent = m_Obj_ChildTab_ThisOne.transform.parent;
                _TempGo.transform.localPosition = m_Obj_ChildTab_ThisOne.transform.localPosition;
                _TempGo.transform.localScale = m_Obj_ChildTab_ThisOne.transform.localScale;
                _TempGo.name = "Bin_" + i;

                m_UIFeats_ChildTabAy[i] = _TempGo.GetComponent<MFeats_ChildTab>();
            }
            else
            {
                m_Obj_ChildTab_ThisOne.name = "Bin_" + i;
                m_UIFeats_ChildTabAy[i] = m_Obj_ChildTab_ThisOne.GetComponent<MFeats_ChildTab>();
            }

            // A provisional child-tab number. UpdataChildTab overwrites it with the real keys of
            // the selected tab.
            m_UIFeats_ChildTabAy[i].m_byte_ChildTab = (byte)(i + 1);
            UIEventTrigger _Event = m_UIFeats_ChildTabAy[i].GetComponent<UIEventTrigger>();

            EventDelegate.Add(_Event.onClick, () =>
            {
                ClickTab(UIFeats.EType.ChildTab, _Event.gameObject);
            });
            // Releasing or dragging the child-tab strip rechecks which move arrows to show,
            // through PressTab.
            EventDelegate.Add(_Event.onRelease, PressTab);
            EventDelegate.Add(_Event.onDrag, PressTab);
        }
        // Returns the strip to its recorded position and trims the clip region. Calling it again
        // would trim the region a second time.
        StartFashion(EType.Create);

        EventDelegate.Add(m_Obj_MoveButton_L.GetComponent<UIButton>().onClick, () =>
        {
            OnClickMoveTab(m_Obj_MoveButton_L);
        });
        EventDelegate.Add(m_Obj_MoveButton_R.GetComponent<UIButton>().onClick, () =>
        {
            OnClickMoveTab(m_Obj_MoveButton_R);
        });

        for (byte i = 0; i < m_Obj_ToggleAy.Length; i++)
        {
            UIButton _UIButton = m_Obj_ToggleAy[i].GetComponent<UIButton>();
            // Each toggle button gets the nested Toggle component at runtime. Its filter value is
            // its array position, and its check mark is the sprite on the button's second child.
            _UIButton.AddComponent<Toggle>();
            _UIButton.GetComponent<Toggle>().EToggle = (EToggle)i;
            _UIButton.GetComponent<Toggle>().Mark = _UIButton.transform.GetChild(1).GetComponent<UISprite>();

            EventDelegate.Add(_UIButton.onClick, () =>
            {
                ClickTab(UIFeats.EType.Toggle, _UIButton.gameObject);
            });
        }

        for (byte i = 0; i < m_List_ListAy.Length; i++)
        {
            // Rows get an event trigger if they lack one. Their release and drag events run
            // CheckView, which recycles rows as the list scrolls.
            if (!m_List_ListAy[i].GetComponent<UIEventTrigger>())
            {
                m_List_ListAy[i].AddComponent<UIEventTrigger>();
            }
            UIEventTrigger _UIEventTrigger = m_List_ListAy[i].GetComponent<UIEventTrigger>();
            EventDelegate.Add(_UIEventTrigger.onRelease, CheckView);
            EventDelegate.Add(_UIEventTrigger.onDrag, CheckView);

            for (byte j = 0; j < m_List_ListAy[i].m_Obj_Reward.Length; j++)
            {
                // Each reward placeholder is swapped for an item frame placed at the same parent
                // and position at 0.7 scale. The placeholder is hidden and the array now points at
                // the frame, which WriteData fills.
                GameObject _GameObject = UIs.GetUI<UIFrame>().GetItemFrameObj(true);
                _GameObject.transform.parent = m_List_ListAy[i].m_Obj_Reward[j].transform.parent;
                _GameObject.transform.localPosition = m_List_ListAy[i].m_Obj_Reward[j].transform.localPosition;
                _GameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                m_List_ListAy[i].m_Obj_Reward[j].SetActive(false);
                m_List_ListAy[i].m_Obj_Reward[j] = _GameObject;
            }
        }

        EventDelegate.Add(m_Sprite_Using.GetComponent<UIEventTrigger>().onClick, UnloadTitle);

        EventDelegate.Add(m_Obj_BackButton.GetComponent<UIButton>().onClick, OnClickCloseUI);

        m_FirstCreate = true;
    }
    //-------------------------------------------------------------------------
    public void JumpComeback()
    {
        // Recomputes every entry's state and rewrites the rows from filtered entry 1 without
        // refiltering. m_CurrentData keeps its old membership, but its shared MainData objects
        // already carry the new states.
        m_Obj_Mask.SetActive(true);
        UpMainData();
        SetUIListData();
    }
    //-------------------------------------------------------------------------
    protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);
        // Forgets the equipped title. UpMainData sets it again when it meets the equipped entry.
        m_UsingTitleIndex = m_UnloadIndex;
        D.Log("開啟成就介面");
        // The mask stays hidden until SendDataComeback or JumpComeback turns it on.
        m_Obj_Mask.SetActive(false);

        ClientSocket.Send((byte)17, (byte)4, true, true);
    }
    /// <summary>
    /// Waits 1.5 seconds, then re-aims the child-tab spring at iXcoordinate every 0.1 seconds until
    /// the target's x equals it, and finally clears m_FirstCreate. Setting the target to that exact
    /// value is what makes the next comparison end the loop.
    /// </summary>
    private IEnumerator WaitCreateOver(float iXcoordinate)
    {
        SpringPanel _Spring = m_Obj_ChildTab.GetComponent<SpringPanel>();
        yield return new WaitForSeconds(1.5f);
        while (_Spring.target.x != iXcoordinate)
        {
            _Spring.target.Set(iXcoordinate, m_Ycoordinate_ChildTab, m_Zcoordinate_ChildTab);
            _Spring.enabled = true;
            yield return new WaitForSeconds(0.1f);
        }
        m_FirstCreate = false;
    }
    //-------------------------------------------------------------------------
    public void SendDataComeback()
    {
        // Full refresh in dependency order. Statuses and red-dot addresses come first, then the
        // equipped-title banner and tab visibility, which read them, then the optional auto-jump,
        // then the rows.
        m_Obj_Mask.SetActive(true);
        UpMainData();
        UI_UsingTitle();
        HideTab();
        // With no arguments ClickTab searches all tabs for a claimable entry. If it finds none, it
        // opens tab 0, the first active child tab and the top of the list.
        if (FirstOne) ClickTab();
        SetUIListData();
        m_bool_JumpDay = true;
    }
    public void SendDataAward()
    {
        // Updates only the entry named by m_TitleIndex, set when its claim request was sent, using
        // the same status and button rules as UpMainData. The indexer throws if that address is
        // not in m_AllData.
        MainData _MainData = m_AllData[m_TitleIndex.Tab][m_TitleIndex.ChildTab][m_TitleIndex.Number];

        _MainData.Toggle = Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, _MainData.Data.CompleteMark) ?
           (_MainData.Sort == ESort.Achievement ? EToggle.Complete : EToggle.ExistingTitle) : EToggle.Incomplete;
        bool _EquipTitle = (_MainData.Data.Id == Singleton<Role>.Inst.appearanceData.achievementId) ? true : false;
        _MainData.Button = (_MainData.Toggle != EToggle.Incomplete) ?
        ((Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, _MainData.Data.AwardMark) == true) ?
        ((_MainData.Sort == ESort.Title && !_EquipTitle) ? EButton.InstallTitle :
        ((_MainData.Sort == ESort.Title) && (_EquipTitle) ? EButton.AlreadyInstall : EButton.None)) :
        EButton.Canaward) : EButton.GoTo;

        // Rows are rewritten in place at the current scroll offset. UpMainData then reruns to
        // refresh every red-dot address and the tab visibility.
        SetUIListData(EType.UpData);
        UpMainData();
        HideTab();
        // Correction false refreshes labels, red dots and visibility but leaves the strip where it
        // is.
        UpdataChildTab(m_ETab_SaveTab, false);

        byte[] _Index;
        // Looks for another claimable entry in the same child tab. If one is found, the first
        // active child-tab button at or after its position is clicked with the found indices, so
        // the list scrolls to it.
        bool _TF = AutoJump(EType.ChildTab, out _Index);

        if (_TF) 
        {
            GameObject _ChildTab = null;
            for (byte i = 0; i < m_UIFeats_ChildTabAy.Length; i++)
            {
                if (_Index[1] + i < m_UIFeats_ChildTabAy.Length)
                {
                    if (m_UIFeats_ChildTabAy[_Index[1] + i].gameObject.activeSelf)
                    {
                        _ChildTab = m_UIFeats_ChildTabAy[_Index[1] + i].gameObject;
                        break;
                    }
                }
            }
            ClickTab(EType.ChildTab, _ChildTab, _Index, true);
        }
    }
    private void OnClickCloseUI()
    {
        // Clears the rank counts that Condition may have padded with zero entries, then closes and
        // notifies UIMain.
        m_bool_JumpDay = false;
        if (m_Condition.HeroRank_Initial != null) m_Condition.HeroRank_Initial.Clear();
        if (m_Condition.HeroRank != null) m_Condition.HeroRank.Clear();
        UIs.CloseUI<UIFeats>();
        UIs.GetUI<UIMain>().ConfirmationMessage(EInterFaceKind.UIFeats);
    }

    /// <summary>
    /// Returns the child-tab map of a tab. A tab without enabled entries gets a new empty map, so
    /// callers can loop without a null check.
    /// </summary>
    private Dictionary<byte, Dictionary<byte, MainData>> GetData(ETab iTab)
    {
        Dictionary<byte, Dictionary<byte, MainData>> _Data = new Dictionary<byte, Dictionary<byte, MainData>>();

        if (m_AllData.ContainsKey(iTab))
        {
            m_AllData.TryGetValue(iTab, out _Data);
        }
        else
        {
            D.Log("無該\"頁籤\"索引 :" + iTab);
        }
        return _Data;
    }
    /// <summary>
    /// Returns one child tab's entries, or an empty map if the key is unknown. Without iFilter it
    /// returns the stored map itself, keyed by insertion position. With iFilter it builds a new map
    /// of unhidden entries that pass the first checked toggle, renumbered 1, 2, 3 in enumeration
    /// order; if entries 1 and 3 pass, they become keys 1 and 2.
    /// </summary>
    private Dictionary<byte, MainData> GetData(ETab iTab, byte iChildTab, bool iFilter = false)
    {
        Dictionary<byte, Dictionary<byte, MainData>> _Data = GetData(iTab);
        Dictionary<byte, MainData> _Data2 = new Dictionary<byte, MainData>();

        if (_Data.ContainsKey(iChildTab))
        {
            _Data.TryGetValue(iChildTab, out _Data2);
        }
        else
        {
            D.Log("無該\"子頁籤\"索引 :" + iTab);
        }
        if (iFilter)
        {
            // With no toggle checked the filter stays All; the first checked toggle i selects
            // EToggle i + 1.
            EToggle _EToggle = EToggle.All;
            for (byte i = 0; i < m_bool_TogglAy.Length; i++)
            {
                if (m_bool_TogglAy[i] == true)
                {
                    _EToggle = (EToggle)(i + 1);
                    break;
                }
            }

            Dictionary<byte, MainData> _TempData = new Dictionary<byte, MainData>();
            MainData[] _DataAy = new MainData[_Data2.Count];
            _Data2.Values.CopyTo(_DataAy, 0);

            for (short i = 0; i < _DataAy.Length; i++)
            {
                if (_DataAy[i].Hide) continue;
                switch (_EToggle)
                {
                    case EToggle.All:
                        _TempData.Add((byte)(_TempData.Count + 1), _DataAy[i]);
                        break;
                    case EToggle.Complete:
                        // Complete keeps every finished entry, achievement or title, since both
                        // Complete and ExistingTitle differ from Incomplete.
                        if (_DataAy[i].Toggle != EToggle.Incomplete) _TempData.Add((byte)(_TempData.Count + 1), _DataAy[i]);
                        break;
                    case EToggle.Incomplete:
                        if (_DataAy[i].Toggle == EToggle.Incomplete) _TempData.Add((byte)(_TempData.Count + 1), _DataAy[i]);
                        break;
                    case EToggle.ExistingTitle:
                        if(m_bool_TogglAy[0]) break;
                        if (_DataAy[i].Toggle == EToggle.ExistingTitle) _TempData.Add((byte)(_TempData.Count + 1), _DataAy[i]);
                        break;
                }
            }
            return _TempData;
        }
        else
        {
            return _Data2;
        }
    }
    /// <summary>
    /// Returns one entry, or a blank MainData when the position does not exist. A blank entry has
    /// Hide false and Button None, so AutoJump never treats it as claimable.
    /// </summary>
    private MainData GetData(ETab iTab, byte iChildTab, byte iIndex)
    {
        Dictionary<byte, MainData> _Data = GetData(iTab, iChildTab);
        MainData _Data2 = new MainData();

        if (_Data.ContainsKey(iIndex))
        {
            _Data.TryGetValue(iIndex, out _Data2);
        }
        else
        {
            D.Log("無該\"成就\"索引 :" + iTab);
        }
        return _Data2;
    }

    /// <summary>
    /// Shows each tab button only if at least one of its entries is not hidden; a tab with no
    /// enabled entries is hidden. Shows the tab's red dot when UpMainData recorded a claimable
    /// entry for it.
    /// </summary>
    private void HideTab()
    {
        for (byte i = 0; i < m_UIFeats_TabAy.Length; i++)
        {
            bool _TF = true;
            ETab _Tab = m_UIFeats_TabAy[i].m_Tab;
            Dictionary<byte, Dictionary<byte, MainData>> _Data = GetData(_Tab);
            byte[] _ChildTabAy = new byte[_Data.Count];
            _Data.Keys.CopyTo(_ChildTabAy, 0);

            for (byte j = 0; j < _Data.Count; j++)
            {
                Dictionary<byte, MainData> _Temp = GetData(_Tab, _ChildTabAy[j]);
                byte[] _IndexAy = new byte[_Temp.Count];
                _Temp.Keys.CopyTo(_IndexAy, 0);

                for (byte n = 0; n < _IndexAy.Length; n++)
                {
                    MainData _Data2 = GetData(_Tab, _ChildTabAy[j], _IndexAy[n]);
                    if (!_Data2.Hide)
                    {
                        _TF = false;
                        // This break only leaves the entry loop. The child-tab loop keeps going,
                        // but _TF is already false.
                        break;
                    }
                }     
            }

            if (!_TF)
            {
                m_UIFeats_TabAy[i].m_Obj_Tab.SetActive(true);
            }
            else
            {
                m_UIFeats_TabAy[i].m_Obj_Tab.SetActive(false);
            }

            //更新紅點
            if (m_UIFeats_TabAy[i].m_FirstIndex != null)
            {
                m_UIFeats_TabAy[i].m_Obj_Red.SetActive(true);
            }
            else
            {
                m_UIFeats_TabAy[i].m_Obj_Red.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Lays out the child-tab buttons for tab iSort. Button i takes the i-th child-tab key, name
    /// and red dot, extra buttons are deactivated, and m_Number_ChildTab counts the active ones. A
    /// second pass deactivates child tabs whose entries are all hidden. If Correction is true, the
    /// strip is then paged so that position iIndex is in view.
    /// </summary>
    private void UpdataChildTab(ETab iSort, bool Correction = true, byte iIndex = 0)
    {
        m_Number_ChildTab = 0;

        //列出子標籤內容清單
        Dictionary<byte, ChildTabData> _Data;
        // The tab must have an entry in m_str_AllTab, which only holds tabs with enabled records.
        m_str_AllTab.TryGetValue(iSort, out _Data);
        byte[] _ChildTabAy = new byte[_Data.Count];
        _Data.Keys.CopyTo(_ChildTabAy, 0);
        for (byte i = 0; i < _ChildTabAy.Length; i++)
        {
            m_UIFeats_ChildTabAy[i].m_byte_ChildTab = _ChildTabAy[i];
        }

        ChildTabData[] _ChildAy = new ChildTabData[_Data.Count];
        _Data.Values.CopyTo(_ChildAy, 0);
        for (byte i = 0; i < m_UIFeats_ChildTabAy.Length; i++)
        {
            if (i < _ChildAy.Length)
            {
                if (_ChildAy[i].Index != null)
                {
                    m_UIFeats_ChildTabAy[i].m_Obj_Red.SetActive(true);
                }
                else
                {
                    m_UIFeats_ChildTabAy[i].m_Obj_Red.SetActive(false);
                }
            }
            if (i < _ChildAy.Length)
            {
                m_UIFeats_ChildTabAy[i].m_Label_ChildTab.text = _ChildAy[i].Name;
                m_UIFeats_ChildTabAy[i].SetActive(true);
                m_Number_ChildTab++;
            }
            else
            {
                m_UIFeats_ChildTabAy[i].SetActive(false);
            }
        }

        Dictionary<byte, Dictionary<byte, MainData>> _Data2 = GetData(iSort);
        byte[] _ChildAy2 = new byte[_Data2.Count];
        _Data2.Keys.CopyTo(_ChildAy2, 0);

        // This pass walks m_AllData's key order, while the first pass walked m_str_AllTab's.
        // SortData fills both maps together, and button i is taken to mean the same child tab in
        // both.
        for (byte i = 0; i < _ChildAy2.Length; i++)
        {
            Dictionary<byte, MainData> _Data3 = GetData(iSort, _ChildAy2[i]);
            byte[] _ChildAy3 = new byte[_Data3.Count];
            _Data3.Keys.CopyTo(_ChildAy3, 0);

            // Each button is switched off and counted down, then back on and up again as soon as
            // an unhidden entry turns up. The net count only drops for child tabs whose entries
            // are all hidden.
            m_UIFeats_ChildTabAy[i].SetActive(false);
            m_Number_ChildTab--;
            
            for (byte j = 0; j < _ChildAy3.Length; j++)
            {
                MainData _Data4 = GetData(iSort, _ChildAy2[i], _ChildAy3[j]);
                if (!_Data4.Hide)
                {
                    m_UIFeats_ChildTabAy[i].SetActive(true);
                    m_Number_ChildTab++;
                    break;
                }
            }
        }

        if (Correction) StartFashion(EType.ChildTab, iIndex);
        ChickMoveButton_ChildTab();
    }
    //-------------------------------------------------------------------------
    private void DestroyObj(Object iObj, EType iGrid = EType.None )
    {
        // Destroys iObj, then re-runs StartFashion for iGrid once Unity reports the object gone. A
        // missing object is only logged.
        if (iObj)
        {
            Destroy(iObj);
            StartCoroutine(ChickObjDestroy(iObj, iGrid));
        }
        else
        {
            D.Log(string.Format("this Obj is not exist"));
        }
    }
    private IEnumerator ChickObjDestroy(Object iObj, EType iGrid = EType.None)
    {
        // Unity finishes destroying at the end of the frame, so this polls every 0.1 seconds until
        // the object compares equal to null, nesting one coroutine per poll.
        if (iObj == null)
        {
            StartFashion(iGrid);
            yield break;
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
            yield return StartCoroutine(ChickObjDestroy(iObj, iGrid));
        }
    }
    private void StartFashion(EType iFashion = EType.None, byte iIndex = 0)
    {
        // Positions the child-tab strip. Create returns it to its recorded spot and trims the clip
        // width, and ChildTab pages it so that child-tab position iIndex is visible. Other types
        // do nothing.
        if (iFashion == EType.Create)
        {
            m_Obj_ChildTab.GetComponent<UIGrid>().enabled = true;

            SpringPanel _Spring = m_Obj_ChildTab.GetComponent<SpringPanel>();
            _Spring.target.Set(m_Xcoordinate_ChildTab, m_Ycoordinate_ChildTab, m_Zcoordinate_ChildTab);
            _Spring.enabled = true;

            Vector4 _Region = m_Obj_ChildTab.GetComponent<UIPanel>().baseClipRegion;
            m_Obj_ChildTab.GetComponent<UIPanel>().baseClipRegion =
                new Vector4(_Region.x, _Region.y, _Region.z - PANEL_TUNING, _Region.w);
        }
        if (iFashion == EType.ChildTab)
        {
            m_Obj_ChildTab.GetComponent<UIGrid>().enabled = true;

            // Page number: positions 0-4 are page 0 and 5-9 are page 1. So iIndex 7 gives x =
            // m_Xcoordinate_ChildTab - 700.
            byte _Numebr_ = (iIndex == 0) ? (byte)0 : (byte)(iIndex / SHOW_CHILDTAB);
            float _Xcoordinate = m_Xcoordinate_ChildTab_AutoJump * _Numebr_ + m_Xcoordinate_ChildTab;

            SpringPanel _Spring = m_Obj_ChildTab.GetComponent<SpringPanel>();
            _Spring.target.Set(_Xcoordinate, m_Ycoordinate_ChildTab, m_Zcoordinate_ChildTab);
            _Spring.enabled = true;

            UIScrollView _Scroll = m_Obj_ChildTab.GetComponent<UIScrollView>();
            // With five or fewer active child tabs the strip cannot be dragged.
            _Scroll.enabled = (m_Number_ChildTab <= SHOW_CHILDTAB) ? false : true;

            // On the first layout after load, WaitCreateOver keeps re-sending this target until
            // the spring holds it.
            if (m_FirstCreate)
            {
                CoroutineMgr.StartCoroutineEx(WaitCreateOver(_Xcoordinate));
            }
        }
    }
    //-------------------------------------------------------------------------
    private void OnClickMoveTab(GameObject iGo)
    {
        // Moves the spring target by one cell: the right button subtracts the cell width, the left
        // adds it. The step starts from the current target rather than the live position, so
        // repeated clicks add up.
        SpringPanel _spring = m_Obj_ChildTab.GetComponent<SpringPanel>();
        float _Xcoordinate = _spring.target.x;
        bool _TF = (iGo == m_Obj_MoveButton_L) ? true : false;
        if (!_TF)
        {
            _spring.target.Set(_Xcoordinate -= m_CellWidth_ChildTab, m_Ycoordinate_ChildTab, m_Zcoordinate_ChildTab);
        }
        else if (_TF == true)
        {
            _spring.target.Set(_Xcoordinate += m_CellWidth_ChildTab, m_Ycoordinate_ChildTab, m_Zcoordinate_ChildTab);
        }
        _spring.enabled = true;
        ChickMoveButton_ChildTab();
    }
    //-------------------------------------------------------------------------
    private void CheckView()
    {
        // Entry keys are bytes, so the counts stay within 255 here.
        byte _DataCount = (byte)m_CurrentData.Count;
        byte _LsitCount = (byte)m_List_ListAy.Length;
        if (_DataCount > _LsitCount)
        {
            byte _GapCount = (byte)(_DataCount - _LsitCount);

            if (_GapCount > 0)
            {
                // Recycles rows once there are more entries than rows. The trigger distance is
                // (2.5 + m_StartChange) row heights from rest, and both marks are computed once
                // per call, before any step. With rest y 0, 100-unit rows, 6 rows and 10 entries,
                // the first step comes past 250: row 0 moves 100 below the last row and is filled
                // with entry 7.
                float _DestinationY = 2.5f + m_StartChange;

                float _NowPanelY = DoAbs(m_Obj_ListPanel.transform.localPosition.y);
                float _DefaultPanelY = DoAbs(m_Ycoordinate_Toggl);
                float _PositivePoint = DoAbs(_DefaultPanelY + m_CellWidth_Toggl * _DestinationY);
                float _NegativePoint = DoAbs(_DefaultPanelY - m_CellWidth_Toggl * _DestinationY);

                Vector3 _DatalistbachTail = m_List_ListAy[m_List_ListAy.Length - 1].transform.localPosition;
                Vector3 _DatalistbachHead = m_List_ListAy[0].transform.localPosition;

                if (m_StartChange < _GapCount && _NowPanelY > _PositivePoint)
                {
                    byte _Sign = 0;
                    m_List_ListAy[_Sign].transform.localPosition = new Vector3(0f, _DatalistbachTail.y - m_CellWidth_Toggl, 0f);
                    // Sibling order is kept equal to position order, so the array can be rebuilt
                    // from child order with row 0 at the top.
                    m_Obj_ListPanel.transform.GetChild(_Sign).SetAsLastSibling();
                    for (byte i = 0; i < m_List_ListAy.Length; i++)
                    {
                        m_List_ListAy[i] = m_Obj_ListPanel.transform.GetChild(i).GetComponent<MFeats_List>();
                    }
                    m_StartChange++;
                    SetUIListData(EType.Up);
                }
                if (m_StartChange > 0 && _NowPanelY < _NegativePoint)
                {
                    byte _Sign = (byte)(m_List_ListAy.Length - 1);
                    m_List_ListAy[_Sign].transform.localPosition = new Vector3(0f, _DatalistbachHead.y + m_CellWidth_Toggl, 0f);
                    m_Obj_ListPanel.transform.GetChild(_Sign).SetAsFirstSibling();
                    for (byte i = 0; i < m_List_ListAy.Length; i++)
                    {
                        m_List_ListAy[i] = m_Obj_ListPanel.transform.GetChild(i).GetComponent<MFeats_List>();
                    }
                    m_StartChange--;
                    SetUIListData(EType.Down);
                }
            }
        }
    }
    private void ResetView(bool iAutoJump)
    {
        // Undoes the recycle steps one per recursive call, moving the bottom row back above the
        // top. At 0 it rewrites the rows from entry 1 and springs the list back to its rest
        // position.
        if (m_StartChange > 0)
        {
            Vector3 _Head = m_List_ListAy[0].transform.localPosition;
            byte _Sign = (byte)(m_List_ListAy.Length - 1);

            m_List_ListAy[_Sign].transform.localPosition = new Vector3(0f, _Head.y + m_CellWidth_Toggl, 0f);
            m_Obj_ListPanel.transform.GetChild(_Sign).SetAsFirstSibling();
            for (byte i = 0; i < m_List_ListAy.Length; i++)
            {
                m_List_ListAy[i] = m_Obj_ListPanel.transform.GetChild(i).GetComponent<MFeats_List>();
            }

            m_StartChange--;
            ResetView(iAutoJump);
        }
        if (m_StartChange == 0)
        {
            SetUIListData();
            m_Obj_ListPanel.GetComponent<SpringPanel>().target.Set(0f, m_Ycoordinate_Toggl, 0f); ;
            m_Obj_ListPanel.GetComponent<SpringPanel>().enabled = true;
        }
    }
    private void ChickMoveButton_ChildTab(bool iTF = false)
    {
        // Shows or hides the strip arrows from the absolute x of the live position (iTF) or of the
        // spring target. The left arrow needs at least 1.5 times the rest distance. The right
        // arrow needs at most rest + cell × (tabs − 5) − cell / 2. With rest -200, cell 140 and 8
        // tabs, left shows from 300 and right up to 550.
        SpringPanel _Spring = m_Obj_ChildTab.GetComponent<SpringPanel>();

        float _X_Now;   //當前座標
        float _X_Origi = DoAbs(m_Xcoordinate_ChildTab);   //原始座標

        if (iTF)
        {
            _X_Now = DoAbs(m_Obj_ChildTab.transform.localPosition.x);
        }
        else
        {
            _X_Now = DoAbs(_Spring.target.x);
        }

        if (_X_Now >= (_X_Origi + (_X_Origi / 2)))  //  NG箭頭動
        {
            m_Obj_MoveButton_L.SetActive(true);
        }
        else
        {
            m_Obj_MoveButton_L.SetActive(false);
        }

        // The byte subtraction is done in int. With 3 tabs the bound is 200 − 280 − 70 = −150, so
        // the right arrow stays hidden instead of the value wrapping.
        if (_X_Now <= _X_Origi + (m_CellWidth_ChildTab * (m_Number_ChildTab - SHOW_CHILDTAB)) - (m_CellWidth_ChildTab / 2))  //  OK箭頭動
        {
            m_Obj_MoveButton_R.SetActive(true);
        }
        else
        {
            m_Obj_MoveButton_R.SetActive(false);
        }
    }
    private float DoAbs(float value)
    {
        return value < 0 ? -value : value;
    }
    private void PressTab()
    {
        // While the spring still animates, its target is the position to judge. Once it stops, as
        // during a manual drag, the live transform is used instead.
        SpringPanel _Spring = m_Obj_ChildTab.GetComponent<SpringPanel>();
        if (_Spring.enabled) ChickMoveButton_ChildTab();
        if (!_Spring.enabled) ChickMoveButton_ChildTab(true);
    }
    //-------------------------------------------------------------------------
    private bool AutoJump(EType iType, out byte[] iIndex)
    {
        // Finds the first claimable entry in a scope set by iType: None searches all tabs, Tab the
        // saved tab, ChildTab the saved child tab. On success iIndex holds the tab index (ETab −
        // 1), the child-tab position and the entry position. Otherwise it is a fresh zeroed array,
        // which makes callers fall back to the first tab, child tab and row.
        object[] _Param = new object[3];
        byte[] _Index = new byte[3];

        bool _TF = false;

        switch (iType)
        {
            case EType.None:
                _TF = AutoJumpGetData(iType, out _Param, out _Index);
                break;
            case EType.Tab:
                _TF = AutoJumpGetData(iType, out _Param, out _Index, m_ETab_SaveTab);
                break;
            case EType.ChildTab:
                _TF = AutoJumpGetData(iType, out _Param, out _Index, m_ETab_SaveTab, m_byte_SaveChildTab);
                break;
            default:
                D.Log("Error:自動轉跳無此列舉!!");
                break;
        }

        if (_TF)
        {
            // The casts rely on all three parameters being stored, which happens on any successful
            // search.
            D.Log(string.Format("頁籤:{0}、子頁籤:{1}、資料:{2}", (ETab)_Param[0], (byte)_Param[1], (byte)_Param[2]));
            D.Log(string.Format("頁籤索引:{0}、子頁籤索引:{1}、資料索引:{2}", _Index[0], _Index[1], _Index[2]));
            iIndex = _Index;
            return _TF;
        }
        else
        {
            D.Log("沒有領獎資訊可轉跳!!");
            _Index = new byte[3];
            iIndex = _Index;
            return _TF;
        }
    }
    private bool AutoJumpGetData(EType iType, out object[] iGetparam, out byte[] iGetIndex, ETab iTab = ETab.Sky, byte iChildTab = 1, byte iData = 1)
    {
        //接收
        bool _TF = false;
        // Depth-first search that recurses one level per call, None → Tab → ChildTab → Data,
        // recording each level's key and position in m_AotoParam and m_AotoIndex. The Data level
        // succeeds when the entry's button is Canaward. The first success returns straight up, so
        // the first hit in dictionary order wins.
        byte[] _Index;

        //數據
        Dictionary<ETab, Dictionary<byte, Dictionary<byte, MainData>>> _AllData = m_AllData;
        Dictionary<byte, Dictionary<byte, MainData>> _GetData;
        Dictionary<byte, MainData> _GetData2;
        MainData _GetData3;

        //資料整理
        switch (iType)
        {
            case EType.None:
                // Visits ETab values 1 through m_AllData.Count. That covers every tab with data
                // only when those tabs are numbered consecutively from 1.
                for (byte i = 0; i < _AllData.Count; i++)
                {
                    m_AotoParam[0] = (ETab)(i + 1);   m_AotoIndex[0] = i;
                    _TF = AutoJumpGetData(EType.Tab, out iGetparam, out iGetIndex, (ETab)m_AotoParam[0]);
                    if (_TF)
                    {
                        D.Log("自動轉跳功能轉跳[頁籤:" + m_UIFeats_TabAy[i].m_Tab + "] 頁籤索引 = " + i);
                        return _TF;
                    }
                }
                break;
            case EType.Tab:
                _GetData = GetData(iTab);
                m_AotoParam[0] = iTab;
                // The tab index is the tab value minus one, matching the order of m_Obj_TabAy.
                m_AotoIndex[0] = (byte)((byte)iTab - 1);
                _Index = new byte[_GetData.Count];
                _GetData.Keys.CopyTo(_Index, 0);
                for (byte i = 0; i < _Index.Length; i++)
                {
                    m_AotoParam[1] = _Index[i]; m_AotoIndex[1] = i;
                    _TF = AutoJumpGetData(EType.ChildTab, out iGetparam, out iGetIndex, (ETab)m_AotoParam[0], (byte)m_AotoParam[1]);
                    if (_TF)
                    {
                        D.Log("自動轉跳功能轉跳[子頁籤索引:" + _Index[i] + "] 子頁籤索引 = " + i);
                        return _TF;
                    }
                }
                break;
            case EType.ChildTab:
                _GetData2 = GetData(iTab, iChildTab);
                m_AotoParam[0] = iTab;
                m_AotoParam[1] = iChildTab;
                m_AotoIndex[0] = (byte)((byte)iTab - 1);
                // Stores the child tab's position among its tab's keys, not the key itself.
                m_AotoIndex[1] = GetChildTabIndex(iTab, iChildTab);
                _Index = new byte[_GetData2.Count];
                _GetData2.Keys.CopyTo(_Index, 0);
                for (byte i = 0; i < _Index.Length; i++)
                {
                    // The entry position counts every entry of the child tab, hidden or not, in
                    // stored order.
                    m_AotoParam[2] = _Index[i]; m_AotoIndex[2] = i;
                    _TF = AutoJumpGetData(EType.Data, out iGetparam, out iGetIndex, (ETab)m_AotoParam[0], (byte)m_AotoParam[1], (byte)m_AotoParam[2]);
                    if (_TF)
                    {
                        D.Log("自動轉跳功能轉跳[資料索引:" + _Index[i] + "] 資料索引 = " + i);
                        return _TF;
                    }
                }
                break;
            case EType.Data:
                _GetData3 = GetData(iTab, iChildTab, iData);
                if (_GetData3.Button == EButton.Canaward)
                {
                    iGetparam = m_AotoParam;
                    iGetIndex = m_AotoIndex;
                    return true;
                }
                break;
            default:
                break;
        }

        //回傳Param、Index
        iGetparam = m_AotoParam;
        iGetIndex = m_AotoIndex;

        return _TF;
    }
    private byte GetChildTabIndex(ETab iTab, byte iChildTab)
    {
        // 列出子標籤欄個數
        byte[] _ChildTabAy;
        // Returns the position of key iChildTab among its tab's child-tab keys. An unknown key
        // returns 0, the same as the first position. Duplicate values are skipped, though map keys
        // are already unique.
        Dictionary<byte, Dictionary<byte, MainData>> _Data = GetData(iTab);
        _ChildTabAy = new byte[_Data.Count];
        _Data.Keys.CopyTo(_ChildTabAy, 0);

        Dictionary<byte, byte> _ChildTabData = new Dictionary<byte, byte>(_ChildTabAy.Length);
        for (byte j = 0; j < _ChildTabAy.Length; j++)
        {
            if (_ChildTabData.ContainsValue(_ChildTabAy[j])) continue;
            _ChildTabData.Add(j, _ChildTabAy[j]);
        }

        _ChildTabAy = new byte[_ChildTabAy.Length];
        _ChildTabData.Values.CopyTo(_ChildTabAy, 0);
        for (byte i = 0; i < _ChildTabAy.Length; i++)
        {
            if (_ChildTabAy[i] == iChildTab)
            {
                return i;
            }
        }
        return 0;
    }
    /// <summary>
    /// 移動後的處理方案
    /// </summary>
    /// <param name="iType">選擇類型</param>
    /// <param name="iGo">分辨類型</param>
    private void ClickTab(EType iType = EType.None, GameObject iGo = null, byte[] iIndex = null, bool iAutoJump = false)
    {
        // Selection passes downward. None finds a target and clicks its tab; Tab lays out child
        // tabs and clicks one; ChildTab settles the filter and fills the list; Toggle flips a
        // filter. iIndex carries the tab, child-tab and entry positions, and iAutoJump says they
        // come from a successful search. Each level ends by recolouring its own buttons.
        if (iType == EType.None)
        {
            // 自動轉跳判斷
            iAutoJump = AutoJump(iType, out iIndex);
            D.Log(string.Format("[點擊] 頁籤索引:{0}、子頁籤索引:{1}、資料索引:{2}", iIndex[0], iIndex[1], iIndex[2]));
            // On return iType is still None, so the remaining checks are skipped and
            // ChangeColor(None) does nothing.
            ClickTab(EType.Tab, m_Obj_TabAy[iIndex[0]].gameObject, iIndex, iAutoJump);
        }

        if (iType == EType.Tab)
        {
            MFeats_Tab _TabObj             = iGo.GetComponent<MFeats_Tab>();
            m_ETab_SaveTab                  = _TabObj.m_Tab;

            // A user click searches the clicked tab; a click passed down from None keeps the
            // indices already found.
            if (!iAutoJump)                 iAutoJump = AutoJump(iType, out iIndex);

            UpdataChildTab(_TabObj.m_Tab, true, iIndex[1]);
            GameObject _ChildTab = null;
            // Picks the first active child-tab button at or after the target position. If there is
            // none, _ChildTab stays null and the saved child tab keeps its previous value.
            for (byte i = 0; i < m_UIFeats_ChildTabAy.Length; i++)
            {
                if (iIndex[1] + i < m_UIFeats_ChildTabAy.Length)
                {
                    if (m_UIFeats_ChildTabAy[iIndex[1] + i].gameObject.activeSelf)
                    {
                        _ChildTab = m_UIFeats_ChildTabAy[iIndex[1] + i].gameObject;
                        break;
                    }
                }
            }

            ClickTab(EType.ChildTab, _ChildTab, iIndex, iAutoJump);
        }
        if (iType == EType.ChildTab)
        {
            if (iGo != null)
            {
                MFeats_ChildTab _TabObj     = iGo.GetComponent<MFeats_ChildTab>();
                m_byte_SaveChildTab         = _TabObj.m_byte_ChildTab;
            }
            if (!iAutoJump)                 iAutoJump = AutoJump(iType, out iIndex);

            // A checked filter toggle is clicked again, which unchecks it, because the search
            // position ignores filters. With no toggle checked, the list is built on the loop's
            // last pass.
            if (iAutoJump)
            {
                for (byte i = 0; i < m_Obj_ToggleAy.Length; i++)
                {
                    bool _TF = m_Obj_ToggleAy[i].GetComponent<Toggle>().Check;
                    if (_TF)
                    {
                        ClickTab(EType.Toggle, m_Obj_ToggleAy[i], iIndex, iAutoJump);
                        break;
                    }
                    if (i == m_Obj_ToggleAy.Length - 1)
                    {
                        DoTogglDataList(iAutoJump, iIndex[2]);
                    }
                }
            }
            else
            {
                // No claimable entry was found, so the list starts at the top; iIndex[2] is 0 from
                // the failed search.
                DoTogglDataList(iAutoJump, iIndex[2]);
            }
        }
        if (iType == EType.Toggle)
        {
            Toggle _Toggle          = iGo.GetComponent<Toggle>();
            // Flips the check. When it becomes checked, every other checked toggle is unchecked,
            // so at most one filter is on; unchecking the only one returns to All.
            _Toggle.Check           = (_Toggle.Check == true) ? false : true;
            m_bool_TogglAy[(byte)_Toggle.EToggle] = _Toggle.Check;
            
            iGo.transform.GetChild(1).GetComponent<TweenAlpha>().Toggle();

            if (_Toggle.Check == true)
            {
                for (byte i = 0; i < m_bool_TogglAy.Length; i++)
                {
                    if (iGo != m_Obj_ToggleAy[i])
                    {
                        if (m_Obj_ToggleAy[i].GetComponent<Toggle>().Check)
                        {
                            m_Obj_ToggleAy[i].GetComponent<Toggle>().Check = false;
                            m_bool_TogglAy[(byte)m_Obj_ToggleAy[i].GetComponent<Toggle>().EToggle] = false;
                            m_Obj_ToggleAy[i].transform.GetChild(1).GetComponent<TweenAlpha>().Toggle();
                        }
                    }
                }
            }
            // A manual toggle click carries no indices, so the list starts at entry position 0.
            DoTogglDataList(iAutoJump, (iIndex == null? (byte)0 : iIndex[2]));
        }
        ChangeColor(iType, iGo);
    }
    private void ChangeColor(EType iType, GameObject iGo)
    {
        // Recolours the clicked level. Tabs: the clicked one gets the selected sprite, the others
        // the normal one. Child tabs: the clicked one gets white on both UIButtons and colour
        // tweens, the others the template colours. A null iGo leaves every tab or child tab
        // unselected.
        if (iType == EType.Tab)
        {
            for (byte i = 0; i < m_UIFeats_TabAy.Length; i++)
            {
                UIButton _UIButton = m_UIFeats_TabAy[i].GetComponent<UIButton>();
                if (iGo == m_UIFeats_TabAy[i].gameObject)
                {
                    _UIButton.normalSprite =
                    _UIButton.disabledSprite =
                    _UIButton.hoverSprite = PICTURENAME_TAB[1];
                }
                else
                {
                    _UIButton.normalSprite =
                    _UIButton.disabledSprite =
                    _UIButton.hoverSprite = PICTURENAME_TAB[0];
                }
            }
        }
        if (iType == EType.ChildTab)
        {
            for (byte i = 0; i < m_UIFeats_ChildTabAy.Length; i++)
            {
                // Each child-tab object carries two UIButton components: index 0 takes the sprite
                // colour and index 1 the label colour.
                UIButton[] _UIButton = m_UIFeats_ChildTabAy[i].GetComponents<UIButton>();
                if (iGo == m_UIFeats_ChildTabAy[i].gameObject)
                {
                    _UIButton[0].defaultColor = m_Color_ChildTabChoose;
                    _UIButton[0].hover = m_Color_ChildTabChoose;

                    _UIButton[1].defaultColor = m_Color_ChildTabChoose;
                    _UIButton[1].hover = m_Color_ChildTabChoose;

                    m_UIFeats_ChildTabAy[i].m_Sprite_ChildTab.GetComponent<TweenColor>().to = m_Color_ChildTabChoose;
                    m_UIFeats_ChildTabAy[i].m_Label_ChildTab.GetComponent<TweenColor>().to = m_Color_ChildTabChoose;
                }
                else
                {
                    _UIButton[0].defaultColor = m_Color_ChildTabPreset_0;
                    _UIButton[0].hover = m_Color_ChildTabPreset_0;

                    _UIButton[1].defaultColor = m_Color_ChildTabPreset_1;
                    _UIButton[1].hover = m_Color_ChildTabPreset_1;

                    m_UIFeats_ChildTabAy[i].m_Sprite_ChildTab.GetComponent<TweenColor>().to = m_Color_ChildTabPreset_0;
                    m_UIFeats_ChildTabAy[i].m_Label_ChildTab.GetComponent<TweenColor>().to = m_Color_ChildTabPreset_1;
                }
            }
        }
        if (iType == EType.Toggle)
        {
            Toggle _Toggle = iGo.GetComponent<Toggle>();
            TweenAlpha _Tween = _Toggle.transform.GetChild(1).GetComponent<TweenAlpha>();
            // For a checked toggle the mark becomes opaque white, or transparent if it was already
            // fully opaque. Either way the alpha tween is enabled.
            if (_Toggle.Check)
            {
                if (_Toggle.Mark.color.a != 1f)
                {
                    _Toggle.Mark.color = m_Color_TogglChoose;
                }
                else if(_Toggle.Mark.color.a != 0)
                {
                    _Toggle.Mark.color = m_Color_TogglCancel;
                }
            }
            _Tween.enabled = true;
        }
    }
    private void SortData()
    {
        // Builds m_AllData and m_str_AllTab from the achievement table, skipping records whose
        // Seitch is 0. Each record goes under its tab and child-tab number at the next 1-based
        // position, in table order; the third such record in Sky child tab 2 becomes
        // m_AllData[Sky][2][3] with Index (Sky, 2, 3). Each child tab's name comes from its first
        // record.
        m_AllData = new Dictionary<ETab, Dictionary<byte, Dictionary<byte, MainData>>>();
        m_str_AllTab = new Dictionary<ETab, Dictionary<byte, ChildTabData>>();

        foreach (AchievementData2 _data in Singleton<Data>.Inst.achievementData2.Values)
        {
            if (_data.Seitch == 0) continue;

            if (!m_AllData.ContainsKey(_data.ETab))
            {
                Dictionary<byte, Dictionary<byte, MainData>> _Temp = new Dictionary<byte, Dictionary<byte, MainData>>();
                m_AllData.Add(_data.ETab, _Temp);

                if (!m_str_AllTab.ContainsKey(_data.ETab))
                {
                    Dictionary<byte, ChildTabData> _Temp3 = new Dictionary<byte, ChildTabData>();
                    m_str_AllTab.Add(_data.ETab, _Temp3);
                }
            }

            if (!m_AllData[_data.ETab].ContainsKey(_data.ChildTab))
            {
                Dictionary<byte, MainData> _Temp = new Dictionary<byte, MainData>();
                m_AllData[_data.ETab].Add(_data.ChildTab, _Temp);

                if (!m_str_AllTab[_data.ETab].ContainsKey(_data.ChildTab))
                {
                    ChildTabData _Temp2 = new ChildTabData
                    {
                        Name = Text.Get(_data.ChildTabID)
                    };
                    m_str_AllTab[_data.ETab].Add(_data.ChildTab, _Temp2);
                }
            }

            // Positions are bytes, so a child tab holds at most 255 entries before the cast wraps
            // to 0.
            byte _Index = (byte)(m_AllData[_data.ETab][_data.ChildTab].Count + 1);
            MainData _Temp4 = new MainData();
            _Temp4.Data = _data;

            UIFeats.DataIndex _Data = new UIFeats.DataIndex();
            _Data.Tab = _data.ETab;
            _Data.ChildTab = _data.ChildTab;
            _Data.Number = _Index;
            _Temp4.Index = _Data;

            m_AllData[_data.ETab][_data.ChildTab].Add(_Index, _Temp4);
            // Keeps the largest child-tab number seen, which sizes the child-tab button pool.
            m_Childtabmax = (m_Childtabmax < _data.ChildTab) ? _data.ChildTab : m_Childtabmax;
        }
    }
    private void UpMainData()
    {
        // Recomputes every entry's state from the role's flags and the equipped title id. It also
        // rebuilds all red-dot addresses: the first claimable entry overall, per tab button and
        // per child tab. All are cleared first, so entries claimed since the last run drop out.
        m_FirstIndex = null;

        for (byte i = 0; i < m_UIFeats_TabAy.Length; i++)
        {
            m_UIFeats_TabAy[i].m_FirstIndex = null;
        }

        foreach (Dictionary<byte, ChildTabData> _Tab in m_str_AllTab.Values)
        {
            foreach (ChildTabData _ChildTab in _Tab.Values)
            {
                _ChildTab.Index = null;
            }
        }
        //將紅點跟子標籤記錄徹底清空
        for (byte i = 0; i < m_UIFeats_ChildTabAy.Length; i++)
        {
            m_UIFeats_ChildTabAy[i].m_FirstIndex = null;
        }

        byte n = 0;
        ETab[] _ETab = new ETab[m_AllData.Keys.Count];
        m_AllData.Keys.CopyTo(_ETab, 0);

        foreach (Dictionary<byte, Dictionary<byte, MainData>> _Tab in m_AllData.Values)
        {
            ETab T = _ETab[n];
            byte n2 = 0;
            foreach (Dictionary<byte, MainData> _ChildTab in _Tab.Values)
            {
                // The child-tab keys are listed again for each child tab; C is the key at position
                // n2.
                byte[] ChildAy = new byte[_Tab.Keys.Count];
                _Tab.Keys.CopyTo(ChildAy, 0);
                byte C = ChildAy[n2];
                foreach (MainData _Data in _ChildTab.Values)
                {
                    // Leve below 1 marks a plain achievement; anything else is a title.
                    _Data.Sort = _Data.Data.Leve < 1 ? ESort.Achievement : ESort.Title;
                    _Data.Toggle = Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, _Data.Data.CompleteMark) ?
                       (_Data.Sort == ESort.Achievement ? EToggle.Complete : EToggle.ExistingTitle) : EToggle.Incomplete;
                    bool _EquipTitle = (_Data.Data.Id == Singleton<Role>.Inst.appearanceData.achievementId) ? true : false;
                    // Button rules: not complete → GoTo; complete, award not taken → Canaward.
                    // Award taken → InstallTitle for an unequipped title, AlreadyInstall for the
                    // equipped one, None for an achievement. A completed, claimed title that is
                    // not equipped gets InstallTitle.
                    _Data.Button = (_Data.Toggle != EToggle.Incomplete) ?
                    ((Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, _Data.Data.AwardMark) == true) ?
                    ((_Data.Sort == ESort.Title && !_EquipTitle) ? EButton.InstallTitle :
                    ((_Data.Sort == ESort.Title) && (_EquipTitle) ? EButton.AlreadyInstall : EButton.None)) :
                    EButton.Canaward) : EButton.GoTo;
                    if (_EquipTitle == true)
                    {
                        m_UsingTitleIndex = _Data.Index;
                    }
                    // Only incomplete entries flagged hidden in the table are hidden, so
                    // completing one reveals it.
                    _Data.Hide = (_Data.Data.Hide && _Data.Toggle == EToggle.Incomplete) ? true : false;
                    if (_Data.Button == EButton.Canaward)
                    {
                        if (m_FirstIndex == null)
                        {
                            m_FirstIndex = _Data.Index;
                        }
                        // n is the tab's position in m_AllData, and the red-dot address goes to
                        // the tab button at that same position.
                        if (n < m_UIFeats_TabAy.Length && m_UIFeats_TabAy[n].m_FirstIndex == null)
                        {
                            m_UIFeats_TabAy[n].m_FirstIndex = _Data.Index;
                        }
                        if(m_str_AllTab.ContainsKey(T) && m_str_AllTab[T].ContainsKey(C) && m_str_AllTab[T][C].Index == null)
                        {
                            m_str_AllTab[T][C].Index = _Data.Index;
                        }
                        
                    }
                }
                n2++;
            }
            n++;
        }
    }

    //-------------------------------------------------------------------------
    void DoTogglDataList(bool iAutoJump, byte iIndex)
    {
        // Refilters the selected child tab, rewinds the row pool to entry 1, optionally scrolls to
        // position iIndex, then sets row visibility. ResetView reads the new m_CurrentData, so it
        // must be assigned first.
        m_CurrentData = GetData(m_ETab_SaveTab, m_byte_SaveChildTab, true);
        //有自動轉跳的時候
        if (iAutoJump)
        {
            ResetView(iAutoJump);
            // The coroutine starts after ResetView has set the rewind spring, and it waits for
            // that spring to stop before moving on.
            CoroutineMgr.StartCoroutineEx(AutoJumpScrollView(iIndex));
        }
        else ResetView(iAutoJump);

        SetListUI();
    }
    IEnumerator AutoJumpScrollView(byte iIndex)
    {
        // Target offset: rest y plus iIndex row heights; 100-unit rows, rest y 50 and iIndex 4
        // give 450. The gap is measured from the panel's world y.
        float _Ycoordinate_Toggl = m_CellWidth_Toggl * iIndex + m_Ycoordinate_Toggl; ;
        float _Ycoordinate_Panel = m_Obj_ListPanel.transform.position.y;
        float _Ygap = DoAbs(_Ycoordinate_Panel - _Ycoordinate_Toggl);

        // CheckView runs while each spring animates, so rows recycle during the automatic scroll
        // as they do on a drag.
        while (m_Obj_ListPanel.GetComponent<SpringPanel>().enabled)
        {
            CheckView();
            yield return new WaitForSeconds(0.01f);
        }

        m_Obj_ListPanel.GetComponent<SpringPanel>().target.Set(0f, _Ygap, 0f);
        m_Obj_ListPanel.GetComponent<SpringPanel>().enabled = true;

        while (m_Obj_ListPanel.GetComponent<SpringPanel>().enabled)
        {
            CheckView();
            yield return new WaitForSeconds(0.01f);
        }
        yield return 0;
    }
    void SetListUI()
    {
        // Fewer than 3 entries turns scrolling off. Rows beyond the entry count are hidden, and
        // with at least as many entries as rows all rows show. Two entries show rows 0 and 1
        // without scrolling; 4 entries with 6 rows show rows 0-3 with scrolling.
        if (m_CurrentData.Count < SHOW_LIST)
        {
            m_Obj_ListPanel.GetComponent<UIScrollView>().enabled = false;
        }
        else
        {
            m_Obj_ListPanel.GetComponent<UIScrollView>().enabled = true;
        }
        for (byte i = 0; i < m_List_ListAy.Length; i++)
        {
            if(m_CurrentData.Count < SHOW_LIST)
            {
                if (i < m_CurrentData.Count)
                {
                    m_List_ListAy[i].gameObject.SetActive(true);
                }
                else
                {
                    m_List_ListAy[i].gameObject.SetActive(false);
                }
            }
            else if (m_CurrentData.Count < m_List_ListAy.Length)
            {
                if (i < m_CurrentData.Count)
                {
                    m_List_ListAy[i].gameObject.SetActive(true);
                }
                else
                {
                    m_List_ListAy[i].gameObject.SetActive(false);
                }
            }
            else
            {
                m_List_ListAy[i].gameObject.SetActive(true);
            }
        }
    }
    void SetUIListData(EType iType = EType.Reset)
    {
        // Writes entries into rows in one of four modes. Reset fills row i with entry i + 1. Up
        // fills the bottom row with entry rows + m_StartChange after a downward recycle, and Down
        // fills the top row with entry m_StartChange + 1 after an upward one. UpData refills every
        // row at the current offset, so 6 rows at m_StartChange 1 get entries 2-7.
        byte _TempY = 0;
        byte _Index = 0;
        if (iType == EType.Reset)
        {
            for (byte i = 0; i < m_CurrentData.Count && i < m_List_ListAy.Length; i++)
            {
                _TempY = i;
                _Index = (byte)(i + 1);
                WriteData(_TempY, _Index);
            }
        }
        if (iType == EType.Up)
        {
            _TempY = (byte)(m_List_ListAy.Length - 1);
            _Index = (byte)(m_List_ListAy.Length + m_StartChange);
            WriteData(_TempY, _Index);
        }
        if (iType == EType.Down)
        {
            _TempY = 0;
            _Index = (byte)(m_StartChange + 1);
            WriteData(_TempY, _Index);
        }
        if (iType == EType.UpData)
        {
            for (byte i = 0; i < m_CurrentData.Count && i < m_List_ListAy.Length; i++)
            {
                _TempY = i;
                _Index = (byte)(i + 1 + m_StartChange);
                WriteData(_TempY, _Index);
            }
        }
    }
    void WriteData(byte iObjIndex, byte iDataIndex)
    {
        // Fills row iObjIndex from m_CurrentData key iDataIndex, which must be one of the keys
        // 1..n.
        m_List_ListAy[iObjIndex].m_Label_Title.text = (m_CurrentData[iDataIndex].Sort == ESort.Achievement) ? Text.Get(550060) : Text.Get(550061);
        // Title outline colour index: 0 for incomplete, 1 for a completed achievement, 2 for a
        // completed title.
        byte _ColorIndex = (m_CurrentData[iDataIndex].Toggle != EToggle.Incomplete) ? (byte)(m_CurrentData[iDataIndex].Sort == ESort.Achievement ? 1 : 2) : (byte)0;
        m_List_ListAy[iObjIndex].m_Label_Title.effectColor = Consts.Achievement_Title[_ColorIndex];

        m_List_ListAy[iObjIndex].m_Label_Achievement.text = Text.Get(m_CurrentData[iDataIndex].Data.PicId);
        m_List_ListAy[iObjIndex].m_Label_Achievement.color = m_CurrentData[iDataIndex].Data.GetColor();
        m_List_ListAy[iObjIndex].m_Label_Achievement.effectColor = Consts.Achievement[0];
        m_List_ListAy[iObjIndex].m_Sprite_Achievement.spriteName = m_CurrentData[iDataIndex].Data.PicStr;

        m_List_ListAy[iObjIndex].m_UISprite_Back.color = (m_CurrentData[iDataIndex].Toggle != EToggle.Incomplete) ? m_Color_BackColor[0] : m_Color_BackColor[1];

        RewardData[] _RewardAy = m_CurrentData[iDataIndex].Data.Reward;
        // Reward frames beyond the entry's reward count are hidden. Each shown frame gets the item
        // id and the reward's second parameter.
        for (byte i = 0; i < m_List_ListAy[iObjIndex].m_Obj_Reward.Length; i++)
        {
            m_List_ListAy[iObjIndex].m_Obj_Reward[i].SetActive(i < _RewardAy.Length);
            if (i < _RewardAy.Length)
                m_List_ListAy[iObjIndex].m_Obj_Reward[i].GetComponent<UIItemFrame>().SetCommonInfoItem(_RewardAy[i].itemId, true, _RewardAy[i].parameters[1]);
        }

        uint _Current;
        uint _Target;

        // Condition returns the progress pair and whether to show it. The description text takes
        // the target as its format argument.
        bool _TF = Condition(m_CurrentData[iDataIndex].Data.Condition, m_CurrentData[iDataIndex].Toggle, m_CurrentData[iDataIndex].Data.ConditionParamete, out _Current, out _Target);
        m_List_ListAy[iObjIndex].m_Label_condition.text = string.Format(Text.Get(m_CurrentData[iDataIndex].Data.Explanation), _Target);

        if (_TF)
        {
            // Progress is capped at the target, so 12 of 10 shows as 10/10.
            _Current = (_Current > _Target) ? _Target : _Current;
            string _Congroup;
            _Congroup = string.Format("{0}/{1}", _Current, _Target);
            m_List_ListAy[iObjIndex].m_UILabel_Text.text = _Congroup;
            m_List_ListAy[iObjIndex].m_UILabel_Text.SetActive(true);
        }
        else
        {
            m_List_ListAy[iObjIndex].m_UILabel_Text.SetActive(false);
        }

        EButton _Button = m_CurrentData[iDataIndex].Button;
        // Caption colour is red for the equipped title, green for a claimable reward and beige
        // otherwise. The text is BUTTONTEXT at the button's enum value, wrapped in a colour tag
        // that [-] closes.
        EColorcode _Color = (_Button == EButton.AlreadyInstall) ?
                   EColorcode.Red2 : (_Button == EButton.Canaward) ? EColorcode.Green : EColorcode.Beige;
        m_List_ListAy[iObjIndex].m_UILabel_Button.text = string.Format
                         ("{0}{1}{2}", Consts.InsertColorAy[(byte)_Color], BUTTONTEXT[(byte)_Button], "[-]");

        // None hides the button. AlreadyInstall keeps it visible but hides its sprite and disables
        // its collider, so it cannot be clicked.
        m_List_ListAy[iObjIndex].m_UIButton_Button.SetActive((byte)_Button == 0 ? false : true);
        m_List_ListAy[iObjIndex].m_UISprite_Button.SetActive((_Button != EButton.AlreadyInstall) ? true : false);
        m_List_ListAy[iObjIndex].m_UIButton_Button.GetComponent<BoxCollider>().enabled = (_Button != EButton.AlreadyInstall) ? true : false;

        // Rows are reused, so the old handler is removed before the one for this entry is added.
        m_List_ListAy[iObjIndex].m_UIButton_Button.onClick.Clear();
        EventDelegate.Add(m_List_ListAy[iObjIndex].m_UIButton_Button.onClick, () =>
        {
            // The button state is captured when the row is written, but the entry's id, link and
            // address are read from m_CurrentData when clicked.
            CompoundButton(_Button, m_CurrentData[iDataIndex].Data.Id, m_CurrentData[iDataIndex].Data.UILinkID, m_CurrentData[iDataIndex].Index);
        });
    }
    void UI_UsingTitle()
    {
        // A zero in any part of the address means no title is equipped and hides the banner.
        // Otherwise the banner shows the equipped entry's name, colour and picture.
        if (m_UsingTitleIndex.Tab != ETab.None && m_UsingTitleIndex.ChildTab != 0 && m_UsingTitleIndex.Number != 0)
        {
            m_Obj_Using.SetActive(true);
            m_Label_Using.text = Text.Get(m_AllData[m_UsingTitleIndex.Tab][m_UsingTitleIndex.ChildTab][m_UsingTitleIndex.Number].Data.PicId);
            m_Label_Using.color = m_AllData[m_UsingTitleIndex.Tab][m_UsingTitleIndex.ChildTab][m_UsingTitleIndex.Number].Data.GetColor();
            m_Sprite_Using.spriteName = m_AllData[m_UsingTitleIndex.Tab][m_UsingTitleIndex.ChildTab][m_UsingTitleIndex.Number].Data.PicStr;
        }
        else
        {
            m_Obj_Using.SetActive(false);
        }
    }
    void UnloadTitle()
    {
        // Marks the empty address as the pending title, so ChangeTitle later clears the banner,
        // then sends request 17-3 with 0.
        m_TitleIndex = m_UnloadIndex;

        Packet _Pack = new Packet();
        _Pack.Add((int)0);
        ClientSocket.Send((byte)17, (byte)3, _Pack, true, true);
    }
    void CompoundButton(EButton iEButton, ushort iId, byte iLinkID, DataIndex iIndex)
    {
        Packet _Pack = new Packet();
        // Claiming and equipping remember the entry's address in m_TitleIndex for SendDataAward or
        // ChangeTitle. GoTo opens the linked screen, and AlreadyInstall only logs.
        switch (iEButton)
        {
            case EButton.Canaward:
                _Pack = new Packet();
                _Pack.Add((ushort)iId);
                ClientSocket.Send((byte)17, (byte)2, _Pack, true, true);
                m_TitleIndex = iIndex;
                D.Log("送出領獎協定17-2 ID:" + iId);
                break;
            case EButton.GoTo:
                Singleton<UILink>.Inst.OpenUI(iLinkID, false, EWhereToGuild.Feats);
                D.Log("連結UI:" + iLinkID);
                break;
            case EButton.InstallTitle:
                _Pack = new Packet();
                _Pack.Add((ushort)iId);
                ClientSocket.Send((byte)17, (byte)3, _Pack, true, true);
                m_TitleIndex = iIndex;
                D.Log("送出換稱號協定17-3 ID:" + iId);
                break;
            case EButton.AlreadyInstall:
                D.Log("該稱號已實裝:" + iLinkID);
                break;
        }
    }
    bool Condition(EAchievementkind iKind ,EToggle iToogle,uint[] Paramete, out uint icurrent ,out uint iNumber)
    {
        // Maps an achievement kind to current progress and target. Most kinds compare one counter
        // from m_Condition against Paramete[0]. The return value says whether WriteData shows the
        // current/target text.
        bool _TF = true;
        uint _Current=0;
        uint _Number=0;

        byte _Index=0;

        switch (iKind)
        {
            case EAchievementkind.Leve:
                _Index = 0;
                _Current = m_Condition.Leve;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.VIP:
                _Index = 0;
                _Current = m_Condition.VIP;
                _Number = Paramete[_Index];
                _TF = true;
                 break;
            case EAchievementkind.SignIN:
                _Index = 0;
                _Current = m_Condition.SignIN;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.SignIN_AllDay:
                _Index = 0;
                _Current = m_Condition.SignIN_AllDay;
                // The stored day count is shown one higher: 4 is displayed as 5.
                _Current++;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.Spend_Silver:
                _Index = 0;
                _Current = m_Condition.Spend_Silver;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.Spend_Gold:
                _Index = 0;
                _Current = m_Condition.Spend_Gold;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.Store_Gold:
                _Index = 0;
                _Current = m_Condition.Store_Gold;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.fail:
                _Index = 0;
                _Current = m_Condition.Fail;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.TeamPower:
                _Index = 0;
                _Current = m_Condition.TeamPower;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.Heronumber:
                _Index = 0;
                _Current = m_Condition.Heronumber;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.HeroMartialArts:
                _Index = 0;
                _Current = m_Condition.HeroMartialArts;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.HeroGrade:
                _Index = 0;
                // HeroGrade: Paramete[0] of 0 reads current rank counts, any other value initial
                // rank counts. Paramete[1] is the rank and Paramete[2] the target, and a missing
                // rank is added with count 0.
                if (Paramete[_Index] == 0)
                {
                    if (!m_Condition.HeroRank.ContainsKey((EHeroRank)Paramete[1]))
                    {
                        m_Condition.HeroRank.Add((EHeroRank)Paramete[1], 0);
                    }
                    _Current = m_Condition.HeroRank[(EHeroRank)Paramete[1]];
                }
                else
                {
                    if (!m_Condition.HeroRank_Initial.ContainsKey((EHeroRank)Paramete[1]))
                    {
                        m_Condition.HeroRank_Initial.Add((EHeroRank)Paramete[1], 0);
                    }
                    _Current = m_Condition.HeroRank_Initial[(EHeroRank)Paramete[1]];
                }
                _Index = 2;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.MarkEternal:
                // No progress text; current and target are both Paramete[0].
                _TF = false;
                _Index = 0;
                _Current = Paramete[_Index];
                _Number = Paramete[_Index];
                break;
            case EAchievementkind.Ranking:
                _TF = false;
                _Index = 0;
                // Current is the recorded rank for ranking Paramete[0], or 0 if none is recorded.
                // The target is Paramete[1], and no progress text is shown.
                _Current = m_Condition.Rank.TryGetValue((ERanking)Paramete[_Index], out _Current) ? _Current : 0;
                _Index = 1;
                _Number = Paramete[_Index];
                break;
            case EAchievementkind.Sorts:
                _Index = 0;
                _Current = m_Condition.Sorts;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.ClothesFraction:
                _Index = 0;
                _Current = m_Condition.ClothesFraction;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.ClothesSteelCombination:
                _Index = 0;
                _Current = m_Condition.ClothesSteelCombination;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.ClothesNumber:
                _Index = 0;
                _Current = m_Condition.ClothesNumber;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.SnatchTreasure:
                _Index = 0;
                _Current = m_Condition.SnatchTreasure;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.AssistanceTreasure:
                _Index = 0;
                _Current = m_Condition.AssistanceTreasure;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.WineFraction:
                _Index = 0;
                // Completed entries show full progress (target/target); incomplete ones show the
                // live score.
                _Current = (iToogle == EToggle.Incomplete) ? m_Condition.WineFraction : Paramete[_Index];
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.SteelCombination:
                _Index = 0;
                _Current = (iToogle == EToggle.Incomplete) ? m_Condition.Steelcombination : Paramete[_Index];
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.SteelTime:
                _Index = 0;
                // Stored in seconds and shown in whole minutes, so 150 seconds shows as 2.
                _Current = (iToogle == EToggle.Incomplete) ? m_Condition.SteelTime / 60: Paramete[_Index];
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.SteelNumber:
                _Index = 0;
                _Current = m_Condition.SteelNumber;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.SocietyLeve:
                _Index = 0;
                _Current = m_Condition.SocietyLeve;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.SocietySignature:
                _Index = 0;
                _Current = m_Condition.SocietySignature;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.Demonstrate:
                _Index = 0;
                _Current = m_Condition.Demonstrate;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.Friends:
                _Index = 0;
                _Current = m_Condition.Friends;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.CarryFriends:
                _Index = 0;
                _Current = m_Condition.CarryFriends;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.Shake:
                // _TF keeps its initial true, so the text shows Paramete[0]/Paramete[0].
                D.Log("撼動天下次數，尚未開放!!");
                _Index = 0;
                _Current = Paramete[_Index];
                _Number = Paramete[_Index];
                break;
            case EAchievementkind.WineNumber:
                _Index = 0;
                _Current = m_Condition.WineNumber;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.EyesightNumber:
                _Index = 0;
                _Current = m_Condition.EyesightNumber;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            case EAchievementkind.EyesightFraction:
                _Index = 0;
                _Current = m_Condition.EyesightFraction;
                _Number = Paramete[_Index];
                _TF = true;
                break;
            default:
                _TF = false;
                _Index = 0;
                _Current = 0;
                _Number = 0;
                break;
        }
        icurrent = _Current;
        // The target is re-read as Paramete[_Index]. For unknown kinds it is therefore
        // Paramete[0], not the zero set above, and every path needs Paramete to have at least one
        // element.
        iNumber = Paramete[_Index];
        return _TF;
    }
    //-------------------------------------------------------------------------
    /// <summary>直接戴上稱號的時候</summary>
    public void ChangeTitle()
    {
        // Runs after an equip or unequip. The previously equipped entry returns to InstallTitle,
        // the requested one becomes AlreadyInstall, and the pending address becomes the equipped
        // one. After an unequip m_TitleIndex is the empty address, so only the first step applies
        // and the banner hides.
        if (m_UsingTitleIndex.Tab != ETab.None && m_UsingTitleIndex.ChildTab != 0 && m_UsingTitleIndex.Number != 0)
        {
            m_AllData[m_UsingTitleIndex.Tab][m_UsingTitleIndex.ChildTab][m_UsingTitleIndex.Number].Button = EButton.InstallTitle;
        }
        if (m_TitleIndex.Tab != ETab.None && m_TitleIndex.ChildTab != 0 && m_TitleIndex.Number != 0)
        {
            m_AllData[m_TitleIndex.Tab][m_TitleIndex.ChildTab][m_TitleIndex.Number].Button = EButton.AlreadyInstall;
        }
        m_UsingTitleIndex = m_TitleIndex;
        UI_UsingTitle();
        SetUIListData(EType.UpData);
    }
    /// <summary>完成的時候</summary>
    public static bool[] CheckAchievementMatk(EAchievementkind iEnume)
    {
        // Returns the completion flag of every table record whose condition kind is iEnume,
        // disabled records included, in table order. Three VIP records with only the first
        // complete give {true, false, false}.
        if (_DataDic == null)
        {
           _DataDic = new Dictionary<ushort, bool>();
        }
        foreach (AchievementData2 _data in Singleton<Data>.Inst.achievementData2.Values)
        {
            // Keys are the current count plus one, so they never collide within a call.
            ushort _I = (ushort)( _DataDic.Count + 1);
            if (iEnume == _data.Condition)
            {
                bool _TF = Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, _data.CompleteMark) ? true : false;
                _DataDic.Add(_I, _TF);
            }
        }
        bool[] _Buy = new bool[_DataDic.Count];
        _DataDic.Values.CopyTo(_Buy, 0);
        _DataDic.Clear();
        return _Buy;
    }
    //-------------------------------------------------------------------------

    /// <summary>
    /// 測試按紐 - 列出資料
    /// </summary>
    private void OnGUI()
    {
        // Debug buttons: dump the raw table, the progress counters or the selected child tab, or
        // log the VIP completion flags.
        if (!m_TestButton) return;
        //測試
        if (GUI.Button(new Rect(650, 80, 150, 40), "列出串表資料"))
        {
            ShowData(0);
        }
        if (GUI.Button(new Rect(650, 120, 150, 40), "列出進度資料"))
        {
            ShowData(1);
        }
        if (GUI.Button(new Rect(650, 160, 150, 40), "列出該頁面資料"))
        {
            ShowData(2);
        }
        if (GUI.Button(new Rect(650, 200, 150, 40), "列出該頁面資料"))
        {
            m_TBAy = CheckAchievementMatk(EAchievementkind.VIP);
            for (byte i = 0; i < m_TBAy.Length; i++)
            {
                D.Log(string.Format("{0}",m_TBAy[i]));
            }
        }
    }
    /// <summary>
    /// Holds the last result of the VIP debug button.
    /// </summary>
    bool[] m_TBAy;
    void ShowData(byte index)
    {
        // Case 0 dumps every table record, 1 the counters in m_Condition, 2 the selected child tab
        // unfiltered and then m_CurrentData. Record dumps read ConditionParamete[0..3] and
        // Reward[0..2], so each record needs at least that many.
        switch (index)
        {
            case 0:
                D.Log("------串表資料------");
                foreach (AchievementData2 Data in Singleton<Data>.Inst.achievementData2.Values)
                {
                    D.Log(string.Format(
                        "序號:{0} 開關:{1} 隱藏:{2} 頁籤:{3} 子頁籤{4} 子頁籤字串編號:{5} 等級:{6} 圖片名稱:{7} 成就字串編號:{8} 成就說明字串編號:{9} 條件種類:{10} 條件參數(1):{11} 條件參數(2):{12} 條件參數(3):{13} 條件參數(4):{14} 連結介面ID:{15} 已完成永標:{16} 已領獎永標:{17} 獎勵種類(1):{18} 獎勵種類(2):{19} 獎勵種類(3):{20}",
                        Data.Id,
                        Data.Seitch,
                        Data.Hide,
                        Data.ETab,
                        Data.ChildTab,
                        Data.ChildTabID,
                        Data.Leve,
                        Data.PicStr,
                        Data.PicId,
                        Data.Explanation,
                        Data.Condition,
                        Data.ConditionParamete[0],
                        Data.ConditionParamete[1],
                        Data.ConditionParamete[2],
                        Data.ConditionParamete[3],
                        Data.UILinkID,
                        Data.CompleteMark,
                        Data.AwardMark,
                        Data.Reward[0],
                        Data.Reward[1],
                        Data.Reward[2]));
                }
                break;
            case 1:
                D.Log("------當前進度資訊------");
                D.Log(string.Format("玩家等級:{0}", m_Condition.Leve));
                D.Log(string.Format("VIP等級:{0}", m_Condition.VIP));
                D.Log(string.Format("連續登入天數:{0}", m_Condition.SignIN));
                D.Log(string.Format("登入總天數:{0}", m_Condition.SignIN_AllDay));
                D.Log(string.Format("銀兩消耗量:{0}", m_Condition.Spend_Silver));
                D.Log(string.Format("金葉消耗量:{0}", m_Condition.Spend_Gold));
                D.Log(string.Format("闖關失敗:{0}", m_Condition.Fail));
                D.Log(string.Format("團隊戰力:{0}", m_Condition.TeamPower));
                D.Log(string.Format("俠客數量:{0}", m_Condition.Heronumber));
                D.Log(string.Format("俠客總練武次數:{0}", m_Condition.HeroMartialArts));
                D.Log(string.Format("奪寶次數:{0}", m_Condition.SnatchTreasure));
                D.Log(string.Format("協寶次數:{0}", m_Condition.AssistanceTreasure));
                D.Log(string.Format("點我加衣分數:{0}", m_Condition.ClothesFraction));
                D.Log(string.Format("點我加衣合成數字:{0}", m_Condition.ClothesSteelCombination));
                D.Log(string.Format("點我加衣遊玩次數:{0}", m_Condition.ClothesNumber));
                D.Log(string.Format("掌門拼酒分數:{0}", m_Condition.WineFraction));
                D.Log(string.Format("百鍊成鋼最佳合成數字:{0}", m_Condition.Steelcombination));
                D.Log(string.Format("百鍊成鋼時間:{0}", m_Condition.SteelTime));
                D.Log(string.Format("百煉成鋼玩的總次數:{0}", m_Condition.SteelNumber));
                D.Log(string.Format("幫會等級:{0}", m_Condition.SocietyLeve));
                D.Log(string.Format("幫會烙人簽到:{0}", m_Condition.SocietySignature));
                D.Log(string.Format("高人指點次數:{0}", m_Condition.Demonstrate));
                D.Log(string.Format("好友數量:{0}", m_Condition.Friends));
                D.Log(string.Format("帶好友出戰的次數:{0}", m_Condition.CarryFriends));
                foreach (KeyValuePair<ERanking, uint> _Rank in m_Condition.Rank)
                {
                    D.Log(string.Format("排行榜:{0}、名次:{1}", _Rank.Key, _Rank.Value));
                }
                for (byte i = 0; i < m_Condition.HeroRank.Count; i++)
                {
                    // Both rank dumps read keys 1 through Count.
                    D.Log(string.Format("當前品皆{0}: 數量:{1}", (EHeroRank)(byte)(i + 1), m_Condition.HeroRank[(EHeroRank)(byte)(i + 1)]));
                }
                for (byte i = 0; i < m_Condition.HeroRank_Initial.Count; i++)
                {
                    D.Log(string.Format("初始品皆{0}: 數量:{1}", (EHeroRank)(byte)(i + 1), m_Condition.HeroRank_Initial[(EHeroRank)(byte)(i + 1)]));
                }
                break;
            case 2:
                D.Log("------該頁籤資訊------");
                if (m_AllData.ContainsKey(m_ETab_SaveTab) && m_AllData[m_ETab_SaveTab].ContainsKey(m_byte_SaveChildTab))
                {
                    foreach (MainData Data in m_AllData[m_ETab_SaveTab][m_byte_SaveChildTab].Values)
                    {
                        D.Log(string.Format("序號:{0} 種類{1} 階段{2}", Data.Data.Id, Data.Sort, Data.Toggle));
                        D.Log(string.Format(
                            "序號:{0} 開關:{1} 隱藏:{2} 頁籤:{3} 子頁籤{4} 子頁籤字串編號:{5} 等級:{6} 圖片名稱:{7} 成就字串編號:{8} 成就說明字串編號:{9} 條件種類:{10} 條件參數(1):{11} 條件參數(2):{12} 條件參數(3):{13} 條件參數(4):{14} 連結介面ID:{15} 已完成永標:{16} 已領獎永標:{17} 獎勵種類(1):{18} 獎勵種類(2):{19} 獎勵種類(3):{20}",
                            Data.Data.Id,
                            Data.Data.Seitch,
                            Data.Data.Hide,
                            Data.Data.ETab,
                            Data.Data.ChildTab,
                            Data.Data.ChildTabID,
                            Data.Data.Leve,
                            Data.Data.PicStr,
                            Data.Data.PicId,
                            Data.Data.Explanation,
                            Data.Data.Condition,
                            Data.Data.ConditionParamete[0],
                            Data.Data.ConditionParamete[1],
                            Data.Data.ConditionParamete[2],
                            Data.Data.ConditionParamete[3],
                            Data.Data.UILinkID,
                            Data.Data.CompleteMark,
                            Data.Data.AwardMark,
                            Data.Data.Reward[0],
                            Data.Data.Reward[1],
                            Data.Data.Reward[2]));
                    }
                }
                D.Log("--------[上:未篩選]------我是分隔線-------[下:已篩選]-----------");
                foreach (MainData Data in m_CurrentData.Values)
                {
                    D.Log(string.Format("序號:{0} 種類{1} 階段{2}", Data.Data.Id, Data.Sort, Data.Toggle));
                    D.Log(string.Format("序號:{0} 開關:{1} 隱藏:{2} 頁籤:{3} 子頁籤{4} 子頁籤字串編號:{5} 等級:{6} 圖片名稱:{7} 成就字串編號:{8} 成就說明字串編號:{9} 條件種類:{10} 條件參數(1):{11} 條件參數(2):{12} 條件參數(3):{13} 條件參數(4):{14} 連結介面ID:{15} 已完成永標:{16} 已領獎永標:{17} 獎勵種類(1):{18} 獎勵種類(2):{19} 獎勵種類(3):{20}",
                            Data.Data.Id,
                            Data.Data.Seitch,
                            Data.Data.Hide,
                            Data.Data.ETab,
                            Data.Data.ChildTab,
                            Data.Data.ChildTabID,
                            Data.Data.Leve,
                            Data.Data.PicStr,
                            Data.Data.PicId,
                            Data.Data.Explanation,
                            Data.Data.Condition,
                            Data.Data.ConditionParamete[0],
                            Data.Data.ConditionParamete[1],
                            Data.Data.ConditionParamete[2],
                            Data.Data.ConditionParamete[3],
                            Data.Data.UILinkID,
                            Data.Data.CompleteMark,
                            Data.Data.AwardMark,
                            Data.Data.Reward[0],
                            Data.Data.Reward[1],
                            Data.Data.Reward[2]));
                }
                break;
        }
    }

        /// <summary>
        /// Per-button filter state added at runtime by OnLoadComplete: the filter value, whether it
        /// is checked, and the mark sprite that ChangeColor shows or clears.
        /// </summary>
        class Toggle : MonoBehaviour {
            public EToggle EToggle;
            public bool Check;
            public UISprite Mark;
            public UIFeats.EType EType = UIFeats.EType.Toggle;
        }

    enum EFormula:int
    {
        None = 0,
        EqualMore,
        EqualLess,
        Equal,
        Other,
    }

    /// <summary>
    /// Row button states. The numeric value indexes BUTTONTEXT, and 0 hides the button.
    /// </summary>
    enum EButton:byte
    {
        None = 0,
        GoTo,
        Canaward,
        InstallTitle,
        AlreadyInstall,
    }

    /// <summary>
    /// Entry completion state and list filter; All (0) means no filter. Toggle button i has value i
    /// but filters by value i + 1.
    /// </summary>
    enum EToggle:byte
    {
        All = 0,
        Complete,
        Incomplete,
        ExistingTitle,
    }

    /// <summary>
    /// Entry kind set by UpMainData from the record's Leve.
    /// </summary>
    enum ESort:byte
    {
        None = 0,
        Achievement,
        Title,
    }
    /// <summary>
    /// Main tabs. Tab button i is value i + 1, and AutoJump's tab index is value − 1.
    /// </summary>
    public enum ETab:byte
    {
        None = 0,
        Sky,
        Underworld,
        Force,
        Socially,
        LuckyChance,
    }

    /// <summary>
    /// Shared selector: ClickTab levels (None, Tab, ChildTab, Toggle), StartFashion modes (Create,
    /// ChildTab), SetUIListData modes (Up, Down, Reset, UpData) and AutoJumpGetData's Data level.
    /// </summary>
    public enum EType:byte
    {
        None = 0,
        Create,
        Tab,
        ChildTab,
        Toggle,
        Up,
        Down,
        Reset,
        Data,
        UpData,
    }

    /// <summary>
    /// SortData resolves Name once. UpMainData rewrites Index, and a non-null Index shows the child
    /// tab's red dot.
    /// </summary>
    class ChildTabData
    {
        public string Name;
        public UIFeats.DataIndex Index;
    }

    /// <summary>
    /// Per-entry state recomputed from flags. The same object sits in m_AllData and in any
    /// m_CurrentData built from it.
    /// </summary>
    class MainData
    {
        public AchievementData2 Data;

        public UIFeats.ESort Sort;
        public UIFeats.EToggle Toggle;
        public UIFeats.EButton Button;
        public UIFeats.DataIndex Index;
        public bool Hide;
    }

    /// <summary>
    /// Address of an entry in m_AllData. A default instance (None, 0, 0) stands for no entry, which
    /// UI_UsingTitle and ChangeTitle test for.
    /// </summary>
    public class DataIndex
    {
        public UIFeats.ETab Tab;
        public byte ChildTab;
        public byte Number;
    }
}
