/*
 * Drives a tabbed friends panel whose Friend, Recommend, Apply and Black tabs share one recycling
 * scroll view, plus a SearchResult view that hides that list. Each Update method rebuilds a list
 * of byte indices into the matching collection on Friends.Inst, and the active tab's list is
 * assigned by reference to m_CurrentIndexList, whose count sizes m_FriendLoop. onSetDataToFriend
 * is the scroll view's per-row callback and maps each index back to data through Friends.Inst. The
 * current tab is held both here and in Friends.Inst.m_CurTab, and both are set before SetOpenTab
 * rearranges marks, buttons, animations and the list's position. Button handlers build Packets for
 * ClientSocket or delegate to Friends.Inst.
 */
using UnityEngine;
using System.Collections.Generic;
using System;



public class UIFriends : UIController
{

    /// <summary>
    /// Seconds that Update lets Friends.Inst.m_IsCountDown stay set; m_TimeCount accumulates frame
    /// time toward it.
    /// </summary>
    public const float MAX_COUNT_DOWN = 3f;

    public Animation m_Animation;	// loop

    /// <summary>
    /// Offset of the list while the Recommend tab shows the search bar; LoopPosControll switches
    /// between this and ORI_POS.
    /// </summary>
    private Vector3 DIS_POS = new Vector3(0, -93, 0);
    private Vector3 ORI_POS = Vector3.zero;
    public UIPanel m_LoopPanel;

    // button left control mark
    public UIButton[] m_BtnLeftTabAry;
    /// <summary>
    /// Indexed by the integer value of EFriendTab in MarkControl, so element order must follow the
    /// enum order, as in m_BtnLeftTabAry, m_TabAniAry and m_TabBtnsAry.
    /// </summary>
    public GameObject[] m_TargetMarkAry;

    // play animation
    public UIPlayAnimation[] m_TabAniAry;

    // control buttons at right down
    public GameObject[] m_TabBtnsAry;

    // friend red dot
    public GameObject m_FriendRedDotObj;
    /// <summary>
    /// Receives the pending count in UpdateRedDot when the Friend red dot is shown.
    /// </summary>
    public UILabel m_LabFriendRedDotCount;

    public GameObject m_ApplyRedDotObj;
    public UILabel m_LabApplyRedDotCount;



    [HideInInspector]
    public List<MFriendData> m_FriendList = new List<MFriendData>();



    #region 0Loop Control
    public GameObject m_LoopParent;
    //0.好友
    public GameObject m_TabFriend;
    public GameObject m_FriendRedDot;
    public GameObject m_ContentObj;
    public GameObject m_FriendDataObj;
    /// <summary>
    /// Placeholder that FunctionBtnControl shows only when the Friend tab is opened with no
    /// friends; every other tab hides it.
    /// </summary>
    public GameObject m_NoFriendObj;

    //1.推荐好友
    public GameObject m_TabRecommend;
    public GameObject m_RecommendRedDot;

    //2.好友申请
    public GameObject m_TabApply;
    public GameObject m_ApplyRedDot;

    public GameObject m_TabBlack;
    /// <summary>
    /// Kept equal to Friends.Inst.m_CurTab by the tab handlers; the Update methods and
    /// onSetDataToFriend read the singleton's copy instead of this one.
    /// </summary>
    public EFriendTab m_CurTab = EFriendTab.Friend;

    public GameObject m_ReturnObj;
    public UILabel m_LabFriendCount;
    [HideInInspector]
    public ushort m_MaxFriendCount;	// max friend count
    [HideInInspector]
    public int m_CurFriendCount;				// cur friend count


    #endregion

    #region 1Search
    public GameObject m_SearchUI;
    public UIInput m_Input;
    public GameObject m_BtnSearch;
    //0.Search Result
    public MFriendData m_SearchResult;
    #endregion


    #region other
    /// <summary>
    /// Always points at one of the four lists below, never a copy of it, so refreshing the active
    /// tab's list with Clear and Add is seen here at once.
    /// </summary>
    private List<byte> m_CurrentIndexList = new List<byte>();
    /// <summary>
    /// Index lists are built from byte values, so every index lies in 0 to 255.
    /// </summary>
    private List<byte> m_FriendIndexList = new List<byte>();
    private List<byte> m_RecommendIndexList = new List<byte>();
    private List<byte> m_ApplyIndexList = new List<byte>();
    private List<byte> m_BlackIndexList = new List<byte>();

    /// <summary>
    /// Passed by ref to m_FriendLoop.Init in InitLoop; ResetRecommendApplyState walks it as the row
    /// components.
    /// </summary>
    private List<MFriendData> m_Friend_List = new List<MFriendData>();
    /// <summary>
    /// Row pitch set in InitLoop: a sprite height of 100 gives a step of 108 between rows.
    /// </summary>
    public int MAX_TABLE_H;
    public UISprite m_SpriteTable;

    public UIScrollViewEx m_FriendLoop;

    public Animation m_Ani;
    public UILabel m_LabOneKeySend;
    public UILabel m_LabOneKeyGet;
    #endregion

    #region count down
    public float m_TimeCount = 0;
    public bool m_IsCoundDown;
    #endregion

    /// <summary>
    /// Tab that was active when the panel last closed.
    /// </summary>
    public EFriendTab m_FinalTab;

    public FriendSaveData m_OtherData;
    /// <summary>
    /// Builds every index list and the counters before InitLoop, because InitLoop sizes the scroll
    /// view from m_CurrentIndexList.Count; if the singleton's tab is not Friend at this point, that
    /// list is still the initial empty one.
    /// </summary>
    protected override void OnLoadComplete()
    {
        UpdateFriends();
        UpdateApply();
        UpdataRecommend();
        UpdateBlack();
        UpdateFriendCount();

        UpdateRedDot(EFriendTab.Friend);
        UpdateRedDot(EFriendTab.Apply);

        InitLoop();

    }

    /// <summary>
    /// Same refresh as OnLoadComplete without creating the scroll view; OnOpenUI calls it on each
    /// open.
    /// </summary>
    public void UpdateAll()
    {
        UpdateFriends();
        UpdateApply();
        UpdataRecommend();
        UpdateBlack();
        UpdateFriendCount();

        UpdateRedDot(EFriendTab.Friend);
        UpdateRedDot(EFriendTab.Apply);
    }

    /// <summary>
    /// Selects the entry whose index equals the tab's value; a tab value with no matching index
    /// leaves every mark hidden and every button on the unselected sprite.
    /// </summary>
    private void MarkControl(EFriendTab iTab)
    {
        for (int i = 0; i < m_TargetMarkAry.Length; i++)
        {
            if (i == (int)iTab)
            {
                m_TargetMarkAry[i].SetActive(true);
            }
            else
            {
                m_TargetMarkAry[i].SetActive(false);
            }
        }

        for (int i = 0; i < m_BtnLeftTabAry.Length; i++)
        {
            if (i == (int)iTab)
            {
                m_BtnLeftTabAry[i].normalSprite = "Backplane_032";
                m_BtnLeftTabAry[i].hoverSprite = "Backplane_032";

            }
            else
            {
                m_BtnLeftTabAry[i].normalSprite = "Backplane_032_A";
                m_BtnLeftTabAry[i].hoverSprite = "Backplane_032_A";
            }
        }
    }

    /// <summary>
    /// controll animation of some control
    /// </summary>
    /// <param name="iTab"></param>
    private void TabAnuControl(EFriendTab iTab)
    {
        // Calls Play(true) on the selected tab's entry and Play(false) on the rest.
        for (int i = 0; i < m_TabAniAry.Length; i++)
        {
            if (i == (int)iTab)
            {
                m_TabAniAry[i].Play(true);
            }
            else
            {
                m_TabAniAry[i].Play(false);
            }
        }
    }

    private void ResetTabAniOpen()
    {
        for (int i = 0; i < m_TabAniAry.Length; i++)
        {
            m_TabAniAry[i].Play(true);
        }
    }

    /// <summary>
    /// Plays every tab animation with false; SetOpenTab calls this before TabAnuControl opens the
    /// selected entry.
    /// </summary>
    public void ResetTabAniClose()
    {
        for (int i = 0; i < m_TabAniAry.Length; i++)
        {
            m_TabAniAry[i].Play(false);
        }
    }

    private void CloseCurAni(EFriendTab iTab)
    {
        // SearchResult returns early, so only the four list tabs are used to index m_TabAniAry
        // here.
        if (iTab == EFriendTab.SearchResult)
        {
            return;
        }
        // The second call comes last, so the entry is left playing in the false direction.
        m_TabAniAry[(int)iTab].Play(true);
        m_TabAniAry[(int)iTab].Play(false);
    }

    /// <summary>
    /// Dims the one-key labels to half alpha when Friends.Inst reports nothing to send or get; the
    /// buttons themselves are not disabled here.
    /// </summary>
    private void UpdateBtnState()
    {
        if (Friends.Inst.IsHaveCanSend())
        {
            m_LabOneKeySend.alpha = 1;
        }
        else
        {
            m_LabOneKeySend.alpha = 0.5f;
        }


        if (Friends.Inst.IsHaveCanGet())
        {
            m_LabOneKeyGet.alpha = 1;
        }
        else
        {
            m_LabOneKeyGet.alpha = 0.5f;
        }

    }

    /// <summary>
    /// control buttons
    /// </summary>
    private void FunctionBtnControl(EFriendTab iTab)
    {
        // Only the selected tab's button group can be shown; for Black its own group keeps
        // whatever state it had and only the placeholder is hidden, and SearchResult matches no
        // branch.
        for (int i = 0; i < m_TabBtnsAry.Length; i++)
        {
            if (i == (int)iTab)
            {

                if (iTab == EFriendTab.Friend)
                {
                    if (Friends.Inst.IsHaveFriends())
                    {
                        m_TabBtnsAry[i].SetActive(true);
                        m_NoFriendObj.SetActive(false);

                    }
                    else
                    {
                        m_TabBtnsAry[i].SetActive(false);
                        m_NoFriendObj.SetActive(true);

                    }
                }
                else if (iTab == EFriendTab.Apply)
                {
                    if (Friends.Inst.IsHaveApply())
                    {
                        m_TabBtnsAry[i].SetActive(true);
                    }
                    else
                    {
                        m_TabBtnsAry[i].SetActive(false);
                    }
                    m_NoFriendObj.SetActive(false);
                }
                else if (iTab == EFriendTab.Recommend)
                {
                    m_TabBtnsAry[i].SetActive(true);
                    m_NoFriendObj.SetActive(false);
                }
                else if (iTab == EFriendTab.Black)
                {
                    m_NoFriendObj.SetActive(false);
                }
            }
            else
            {
                m_TabBtnsAry[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Pending applications take precedence, so the panel opens on Apply when any exist and on
    /// Friend otherwise.
    /// </summary>
    void InitOpenTab()
    {
        if (Friends.Inst.IsHaveApply())
        {
            Friends.Inst.m_CurTab = EFriendTab.Apply;
            m_CurTab = EFriendTab.Apply;
            SetOpenTab(EFriendTab.Apply);
        }
        else
        {
            Friends.Inst.m_CurTab = EFriendTab.Friend;
            m_CurTab = EFriendTab.Friend;
            SetOpenTab(EFriendTab.Friend);
        }
    }


    /// <summary>
    /// Once another caller sets m_IsCountDown, it is cleared after MAX_COUNT_DOWN seconds; at 60
    /// frames per second that is about 180 frames, and the timer restarts from 0.
    /// </summary>
    private void Update()
    {
        if (Friends.Inst.m_IsCountDown)
        {
            m_TimeCount += Time.deltaTime;
            if (m_TimeCount >= MAX_COUNT_DOWN)
            {
                m_TimeCount = 0;
                Friends.Inst.m_IsCountDown = false;
            }
        }
    }


    //Player friend
    public void UpdateFriends(bool iIsArrange = true)
    {
        // Keys of the singleton's friend collection become the indices, sorted by SortByFriend.
        m_FriendIndexList.Clear();
        foreach (byte index in Friends.Inst.m_FriendList.Keys)
        {
            m_FriendIndexList.Add(index);
        }

        m_FriendIndexList.Sort(SortByFriend);



        // The scroll view is touched only when Friend is the active tab; iIsArrange chooses
        // RsInit, a full re-initialisation, over ReSetDataCount, which only changes the count.
        if (Friends.Inst.m_CurTab == EFriendTab.Friend)
        {
            m_CurrentIndexList = m_FriendIndexList;

            if (iIsArrange)
            {
                m_FriendLoop.RsInit(m_CurrentIndexList.Count);
            }
            else
            {
                m_FriendLoop.ReSetDataCount(m_CurrentIndexList.Count);
            }
        }

        // Red dot, friend count and one-key buttons are refreshed whatever tab is active.
        UpdateRedDot(EFriendTab.Friend);
        UpdateFriendCount();
        UpdateBtnState();
    }

    /// <summary>
    /// sort
    /// 1 online first
    /// 2 best friend first
    /// 3 level
    /// </summary>
    /// <param name="iIndexa"></param>
    /// <param name="iIndexb"></param>
    /// <returns></returns>
    private int SortByFriend(byte iIndexa, byte iIndexb)
    {
        // Comparator for List.Sort where a negative result puts iIndexa first: online before
        // offline, then best friends, then higher level; for two online non-best friends of levels
        // 30 and 25 it returns -1, so level 30 comes first.
        FriendSaveData tData1 = Friends.Inst.GetFriendBestData(iIndexa);
        FriendSaveData tData2 = Friends.Inst.GetFriendBestData(iIndexb);
        // Missing data for either index makes the pair compare equal.
        if (tData1 == null || tData2 == null)
        {
            return 0;
        }
        if (tData1.isOnline == true && tData2.isOnline == false)
        {
            return -1;
        }
        else if (tData1.isOnline == false && tData2.isOnline == true)
        {
            return 1;
        }


        if (Friends.Inst.IsBestFriend(tData1.roleId) && !Friends.Inst.IsBestFriend(tData2.roleId))
        {
            return -1;
        }
        else if (!Friends.Inst.IsBestFriend(tData1.roleId) && Friends.Inst.IsBestFriend(tData2.roleId))
        {
            return 1;
        }

        if (tData1.level > tData2.level)
        {
            return -1;
        }
        else if (tData1.level < tData2.level)
        {
            return 1;
        }

        return 0;
    }

    public void UpdataRecommend()
    {
        // Recommend indices are 0 to Count-1 in list order, with no sorting.
        m_RecommendIndexList.Clear();
        for (byte i = 0; i < Friends.Inst.m_RecommendList.Count; i++)
        {
            m_RecommendIndexList.Add(i);
        }

        if (Friends.Inst.m_CurTab == EFriendTab.Recommend)
        {
            // Clears m_IsApply on every row component, then re-initialises the scroll view with
            // the count of m_CurrentIndexList.
            ResetRecommendApplyState();
            m_FriendLoop.RsInit(m_CurrentIndexList.Count);
        }
    }

    public void ResetRecommendApplyState()
    {
        foreach (MFriendData tData in m_Friend_List)
        {
            tData.m_IsApply = false;
            
        }
    }

    public void UpdateApply()
    {
        m_ApplyIndexList.Clear();
        // Apply indices are positions 0 to Count-1 in the singleton's application list.
        for (byte i = 0; i < Friends.Inst.m_ApplyList.Count; i++)
        {
            m_ApplyIndexList.Add(i);
        }
        if (Friends.Inst.m_CurTab == EFriendTab.Apply)
        {
            // Uses ReSetDataCount rather than RsInit, as UpdateFriends does when iIsArrange is
            // false.
            m_FriendLoop.ReSetDataCount(m_CurrentIndexList.Count);
        }

        UpdateRedDot(EFriendTab.Apply);
    }


    public void UpdateBlack()
    {
        m_BlackIndexList.Clear();
        for (byte i = 0; i < Friends.Inst.m_BlackList.Count; i++)
        {
            m_BlackIndexList.Add(i);
        }
        if (Friends.Inst.m_CurTab == EFriendTab.Black)
        {
            m_FriendLoop.RsInit(m_CurrentIndexList.Count);
        }

    }

    public void UpdateFriendCount()
    {
        // The " 00" format prints a leading space and at least two digits: 7 friends of 50 gives
        // the text followed by " 07/50"; counts of 100 or more print all their digits.
        m_MaxFriendCount = Friends.Inst.GetMaxFriendCount();
        m_CurFriendCount = Friends.Inst.GetCurFriendCount();
        m_LabFriendCount.text = Text.Get(174u) + m_CurFriendCount.ToString(" 00") + "/" + m_MaxFriendCount.ToString("00");
    }

    /// <summary>
    /// Only the Friend and Apply tabs have a red dot; any other value does nothing, and each count
    /// is queried once for the test and again for the label.
    /// </summary>
    public void UpdateRedDot(EFriendTab iType)
    {
        switch (iType)
        {
            case EFriendTab.Friend:
                if (Friends.Inst.GetWaitGetPowerCount() != 0)
                {
                    m_FriendRedDot.SetActive(true);
                    m_LabFriendRedDotCount.text = Friends.Inst.GetWaitGetPowerCount().ToString();
                }
                else
                {
                    m_FriendRedDot.SetActive(false);
                }
                break;
            case EFriendTab.Apply:
                if (Friends.Inst.GetFriendApplyCount() != 0)
                {
                    m_ApplyRedDot.SetActive(true);
                    m_LabApplyRedDotCount.text = Friends.Inst.GetFriendApplyCount().ToString();
                }
                else
                {
                    m_ApplyRedDot.SetActive(false);
                }
                break;
        }

    }



    protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
    {
        // Sends the same header-only message that OnClick_Change sends.
        ClientSocket.Send((byte)15, (byte)9, false, true);

        UpdateAll();
        base.OnOpenUI(callByPrevius, paramList);
        // Reverses the animation of the tab that OnCloseUI stored in Friends.Inst.m_LastTab.
        CloseCurAni(Friends.Inst.m_LastTab);
        // Runs after UpdateAll so the chosen tab opens on freshly built index lists.
        InitOpenTab();
    }
    private void InitOpenAni(EFriendTab iTab)
    {
        // Same effect as TabAnuControl.
        for (int i = 0; i < m_TabAniAry.Length; i++)
        {
            if (i == (int)iTab)
            {
                m_TabAniAry[i].Play(true);
            }
            else
            {
                m_TabAniAry[i].Play(false);
            }
        }
    }

    private void InitLoop()
    {
        // Adds 8 to the sprite height to get the row step.
        MAX_TABLE_H = m_SpriteTable.height + 8;

        // Rows step by (0, MAX_TABLE_H) from the template row's local position, with the
        // template's transform as the row prefab, onSetDataToFriend as the fill callback, and
        // m_Friend_List passed by ref.
        m_FriendLoop.Init<MFriendData>(1, 10, new Vector2(0, MAX_TABLE_H), m_FriendDataObj.transform.localPosition, m_CurrentIndexList.Count, m_FriendDataObj.transform, onSetDataToFriend, ref m_Friend_List);

    }

    public void UpdateLoopData(EFriendTab iNowTab)
    {


        // Every list tab shows the list and hides the search result before switching
        // m_CurrentIndexList and re-initialising the scroll view with its count; SearchResult only
        // plays the loop animation.
        m_LoopParent.SetActive(true);
        m_SearchResult.gameObject.SetActive(false);
        switch (iNowTab)
        {
            case EFriendTab.Friend:
                m_Animation.Play();
                m_CurrentIndexList = m_FriendIndexList;
                m_FriendLoop.RsInit(m_CurrentIndexList.Count);

                break;
            case EFriendTab.Recommend:
                m_Animation.Play();
                m_CurrentIndexList = m_RecommendIndexList;
                m_FriendLoop.RsInit(m_CurrentIndexList.Count);

                break;
            case EFriendTab.Apply:
                m_Animation.Play();
                m_CurrentIndexList = m_ApplyIndexList;

                m_FriendLoop.RsInit(m_CurrentIndexList.Count);

                break;
            case EFriendTab.Black:
                m_Animation.Play();
                m_CurrentIndexList = m_BlackIndexList;

                m_FriendLoop.RsInit(m_CurrentIndexList.Count);

                break;
            case EFriendTab.SearchResult:
                m_Animation.Play();
                break;
        }
    }

    public void TestAniFinish()
    {
    }


    public void onSetDataToFriend(int iIndex, int iAyID)
    {
        // iAyID picks the pooled row object and iIndex its position in the data; a row whose
        // m_LabName is still null gets InitFriendObj first.
        MFriendData tData = m_FriendLoop.GetObject(iAyID).GetComponent<MFriendData>();
        if (tData.m_LabName == null)
        {
            tData.InitFriendObj();
        }
        // Pooled rows past the end of the current list are hidden instead of filled.
        if (iIndex < m_CurrentIndexList.Count)
        {

            // Data is chosen by the singleton's tab: Friend rows get full friend data through
            // SetData, the others get base data, and Recommend rows also set their apply button
            // from the role id.
            switch (Friends.Inst.m_CurTab)
            {
                case EFriendTab.Friend:
                    RoleFriendData tFriendData = Friends.Inst.GetFriendData(m_CurrentIndexList[iIndex]);
                    tData.SetData(tFriendData);
                    break;
                case EFriendTab.Recommend:
                    FriendSaveData tRecommendData = Friends.Inst.GetRecommendData(m_CurrentIndexList[iIndex]);
                    tData.m_LeaveWord.SetActive(false);
                    tData.SetBaseData(tRecommendData);
                    tData.ApplyBtnControl(tRecommendData.roleId);
                    break;
                case EFriendTab.Apply:
                    FriendSaveData tApplyData = Friends.Inst.GetApplyData(m_CurrentIndexList[iIndex]);
                    tData.m_LeaveWord.SetActive(false);
                    tData.SetBaseData(tApplyData);
                    break;
                case EFriendTab.Black:
                    FriendSaveData tBlackData = Friends.Inst.GetBlackData(m_CurrentIndexList[iIndex]);
                    tData.m_LeaveWord.SetActive(false);
                    tData.SetBaseData(tBlackData);
                    break;
            }

            // m_Index stores the underlying index, such as the friend key or application position,
            // which the click handlers later pass to Friends.Inst; m_LoopIndex keeps the row's
            // position in the list.
            tData.m_Index = m_CurrentIndexList[iIndex];
            tData.m_LoopIndex = iIndex;

            tData.gameObject.SetActive(true);

        }
        else
        {
            tData.gameObject.SetActive(false);
        }
    }




    private void SetOpenTab(EFriendTab iTab, FriendSaveData iData = null)
    {
        // All tab animations are closed first, then the selected one is opened.
        ResetTabAniClose();
        TabAnuControl(iTab);
        switch (iTab)
        {
            case EFriendTab.Friend:
                MarkControl(iTab);
                FunctionBtnControl(iTab);
                m_LabFriendCount.gameObject.SetActive(true);
                LoopPosControll(iTab);
                UpdateLoopData(iTab);
                break;
            case EFriendTab.Recommend:
                MarkControl(iTab);
                FunctionBtnControl(iTab);
                m_LabFriendCount.gameObject.SetActive(true);
                // Recommend, Apply and Black also hide the no-friends placeholder directly, after
                // FunctionBtnControl.
                m_NoFriendObj.SetActive(false);
                LoopPosControll(iTab);
                UpdateLoopData(iTab);
                break;
            case EFriendTab.Apply:
                MarkControl(iTab);
                FunctionBtnControl(iTab);
                m_LabFriendCount.gameObject.SetActive(true);
                m_NoFriendObj.SetActive(false);
                LoopPosControll(iTab);
                UpdateLoopData(iTab);
                break;
            case EFriendTab.Black:
                MarkControl(iTab);
                FunctionBtnControl(iTab);
                m_LabFriendCount.gameObject.SetActive(false); m_NoFriendObj.SetActive(false);
                LoopPosControll(iTab);
                UpdateLoopData(iTab);
                break;
            case EFriendTab.SearchResult:
                MarkControl(iTab);
                FunctionBtnControl(iTab);

                TabAnuControl(iTab);

                // The search result replaces the list: the list parent, placeholder and count
                // label are hidden and iData is shown in m_SearchResult.
                m_LoopParent.SetActive(false);
                m_NoFriendObj.SetActive(false);
                m_LabFriendCount.gameObject.SetActive(false);
                m_LoopParent.SetActive(false);
                m_SearchResult.gameObject.SetActive(true);

                m_SearchResult.SetSearchResultData(iData);
                break;
        }
    }

    private void LoopPosControll(EFriendTab iTab)
    {
        // default shares the branch with Friend, Apply and Black, so any tab other than Recommend
        // uses the full-height layout.
        switch (iTab)
        {
            case EFriendTab.Friend:
            case EFriendTab.Apply:
            case EFriendTab.Black:
            default:

                m_SearchUI.SetActive(false);
                m_LoopParent.transform.localPosition = ORI_POS;
                m_LoopPanel.SetRect(-120f, 0f + 36f, 500, 500);
                break;
            case EFriendTab.Recommend:
                // Recommend shows the search UI, moves the list down by DIS_POS and shortens the
                // panel's clip height from 500 to 450 to make room for it.
                m_SearchUI.SetActive(true);
                m_LoopParent.transform.localPosition = DIS_POS;
                m_LoopPanel.SetRect(-120f, 19f + 32f, 500, 450);
                break;

        }
    }


    /// <summary>
    /// Returns true as soon as any entry in m_TabAniAry is still playing, and false when none are.
    /// </summary>
    private bool CheckPlayOver()
    {
        bool tIsPlayOver = true;
        for (int i = 0; i < m_TabAniAry.Length; i++)
        {
            if (m_TabAniAry[i].animation.isPlaying)
            {
                return true;
            }
        }

        return false;
    }

    protected override bool OnCloseUI(params object[] paramList)
    {
        // Stores the tab in Friends.Inst.m_LastTab so that the next OnOpenUI can reverse its
        // animation.
        CloseCurAni(m_CurTab);
        m_FinalTab = m_CurTab;
        Friends.Inst.m_LastTab = m_CurTab;
        return base.OnCloseUI(paramList);
    }

    /// <summary>
    /// Switches into the SearchResult view and passes the found data to it through SetOpenTab.
    /// </summary>
    public void SearchCallback(FriendSaveData iData)
    {
        m_CurTab = EFriendTab.SearchResult;
        Friends.Inst.m_CurTab = EFriendTab.SearchResult;
        SetOpenTab(m_CurTab, iData);

    }

    #region On Click
    public void OnClick_FriendTab()
    {

        // Clicking the tab that is already open does nothing; otherwise both tab copies are set
        // before SetOpenTab, because the rows filled during RsInit read the singleton's tab.
        if (m_CurTab == EFriendTab.Friend)
        {
            return;
        }

        m_CurTab = EFriendTab.Friend;
        Friends.Inst.m_CurTab = EFriendTab.Friend;
        SetOpenTab(m_CurTab);
    }
    public void OnClick_RecommendTab()
    {

        if (m_CurTab == EFriendTab.Recommend)
        {
            return;
        }

        m_CurTab = EFriendTab.Recommend;
        Friends.Inst.m_CurTab = EFriendTab.Recommend;
        SetOpenTab(m_CurTab);
    }
    public void OnClick_ApplyTab()
    {

        if (m_CurTab == EFriendTab.Apply)
        {
            return;
        }

        m_CurTab = EFriendTab.Apply;
        Friends.Inst.m_CurTab = EFriendTab.Apply;
        SetOpenTab(m_CurTab);
    }
    public void OnClick_BlackTab()
    {

        if (m_CurTab == EFriendTab.Black)
        {
            return;
        }

        m_CurTab = EFriendTab.Black;
        Friends.Inst.m_CurTab = EFriendTab.Black;
        SetOpenTab(m_CurTab);
    }

    public void OnClick_AllAccept()
    {
        // Refuses outright when the friend list is full.
        if (Friends.Inst.IsFriendFull())
        {
            UIs.AddCenterMessage(Text.Get(400002u));
            return;
        }

        int tCount = 0;
        uint tRoleId = 0;
        for (int i = 0; i < m_ApplyIndexList.Count; i++)
        {
            // Stops once the number of requests sent reaches GetFriendSpace: with room for 2 and 5
            // applications, only positions 0 and 1 are sent, carrying the bytes 1 and 2 before the
            // role ids.
            if (tCount >= Friends.Inst.GetFriendSpace())
            {
                break;
            }
            tRoleId = Friends.Inst.GetApplyRoleId((byte)i);
            Packet tPacket = new Packet();
            tPacket.Add((byte)(i + 1));
            tPacket.Add(tRoleId);

            ClientSocket.Send((byte)15, (byte)3, tPacket, true, true);

            tCount++;

        }
    }

    public void OnClick_AllDeny()
    {
        uint tRoleId = 0;

        // Sends one message per application, each starting with the byte 1 and followed by the
        // applicant's role id.
        foreach (byte tIndex in m_ApplyIndexList)
        {
            tRoleId = Friends.Inst.GetApplyRoleId(tIndex);

            Packet tPacket = new Packet();
            tPacket.Add((byte)1);
            tPacket.Add(tRoleId);

            ClientSocket.Send((byte)15, (byte)11, tPacket, true, true);

        }
    }

    public void OnClick_Change()
    {
        // Resends the request that OnOpenUI sends when the panel opens.
        ClientSocket.Send((byte)15, (byte)9, false, true);
    }
    public void OnClick_Search()
    {
        // Empty input, the player's own name and an existing friend's name are rejected, the last
        // two with a centre message; otherwise the lookup is requested and the input cleared.
        if (string.IsNullOrEmpty(m_Input.value))
        {
            return;
        }
        if (m_Input.value == Role.Inst.appearanceData.name)
        {
            UIs.AddCenterMessage(Text.Get(2304u));
            return;
        }

        if (Friends.Inst.IsFriend(m_Input.value))
        {
            UIs.AddCenterMessage(Text.Get(2305u));

            return;
        }
        Friends.Inst.SendThisGuyEasyData(m_Input.value);
        m_Input.value = string.Empty;
    }

    public void OnClick_Return()
    {
        UIs.CloseUI<UIFriends>();
    }

    public void OnClick_Data(GameObject iObj)
    {

        MFriendData tRoleFriendData = iObj.GetComponent<MFriendData>();

        // The clicked role id and index are stored before the Black check, so
        // SendDelFriendCheckCallback can still use them on that tab.
        Friends.Inst.m_CurClickRoleId = tRoleFriendData.m_RoleID;
        Friends.Inst.m_CurClickIndex = tRoleFriendData.m_Index;
        if (m_CurTab == EFriendTab.Black)
        {
            return;
        }



        Friends.Inst.SendGetDetailInfo(tRoleFriendData.m_RoleID, EOpeningUI.Friend);

    }

    public void OnClick_SendPower(GameObject iObj)
    {
        // Marks the send as a single one before the request; the one-key handlers set All instead.
        Friends.Inst.m_CurGetSetPowerType = EGetSetPowerType.Once;

        MFriendData tRoleFriendData = iObj.GetComponent<MFriendData>();
        Packet tPacket = new Packet();
        tPacket.Add(tRoleFriendData.m_RoleID);
        ClientSocket.Send((byte)15, (byte)31, tPacket, true, true);
    }

    public void OnClick_GetPower(GameObject iObj)
    {
        Friends.Inst.m_CurGetSetPowerType = EGetSetPowerType.Once;

        MFriendData tRoleFriendData = iObj.GetComponent<MFriendData>();
        Packet tPacket = new Packet();
        tPacket.Add(tRoleFriendData.m_RoleID);
        ClientSocket.Send((byte)15, (byte)32, tPacket, true, true);

    }

    public void OnClick_OneKeySend()
    {
        // Sends a separate packet for each role id that Friends.Inst lists as not yet sent to.
        Friends.Inst.m_CurGetSetPowerType = EGetSetPowerType.All;
        Packet tPacket;
        foreach (uint tRoleId in Friends.Inst.GetNotSendRoleID())
        {
            tPacket = new Packet();
            tPacket.Add(tRoleId);
            ClientSocket.Send((byte)15, (byte)31, tPacket, true, true);
        }
    }

    public void OnClick_OneKeyGet()
    {
        Friends.Inst.m_CurGetSetPowerType = EGetSetPowerType.All;
        Packet tPacket;
        foreach (uint tRoleId in Friends.Inst.GetNotGetRoleID())
        {
            tPacket = new Packet();
            tPacket.Add(tRoleId);
            ClientSocket.Send((byte)15, (byte)32, tPacket, true, true);
        }
    }

    public void OnClick_GetAllAndScend()
    {
        // Resets both power counters on the singleton before sending every pending send and get
        // request, and leaves the get/send type unchanged.
        Friends.Inst.m_CurGetPowerCount = 0;
        Friends.Inst.m_CurSendPowerCount = 0;
        Packet tPacket;
        foreach (uint tRoleId in Friends.Inst.GetNotSendRoleID())
        {
            tPacket = new Packet();
            tPacket.Add(tRoleId);
            ClientSocket.Send((byte)15, (byte)31, tPacket, true, true);
        }
        foreach (uint tRoleId in Friends.Inst.GetNotGetRoleID())
        {
            tPacket = new Packet();
            tPacket.Add(tRoleId);
            ClientSocket.Send((byte)15, (byte)32, tPacket, true, true);
        }
    }


    public void OnClick_Accept(GameObject iObj)
    {

        MFriendData tRoleFriendData = iObj.GetComponent<MFriendData>();
        // handle accept 
        Friends.Inst.SendAccept(tRoleFriendData.m_Index, tRoleFriendData.m_RoleID);
    }

    public void OnClick_Deny(GameObject iObj)
    {


        MFriendData tRoleFriendData = iObj.GetComponent<MFriendData>();

        Friends.Inst.SendDany(tRoleFriendData.m_Index, tRoleFriendData.m_RoleID);
    }

    public void OnClick_Apply(GameObject iObj)
    {

        MFriendData tRoleFriendData = iObj.GetComponent<MFriendData>();
        // Keeps the row component and role id on Friends.Inst before the request is sent.
        Friends.Inst.m_CurApplyData = tRoleFriendData;
        Friends.Inst.m_CurApplyRoleId = tRoleFriendData.m_RoleID;
        Friends.Inst.SendApplyFriend(tRoleFriendData.m_RoleID);
    }

    public void OnClick_Remove(GameObject iObj)
    {

        MFriendData tRoleFriendData = iObj.GetComponent<MFriendData>();

        // Sends the row's role id to SendAddOrRemoveToBlack.
        Friends.Inst.SendAddOrRemoveToBlack(tRoleFriendData.m_RoleID);
    }


    /// <summary>
    /// Removes the friend stored by OnClick_Data only on True; the check box is closed for every
    /// result.
    /// </summary>
    void SendDelFriendCheckCallback(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        switch (result)
        {
            case UICheckBox.ECheckResult.True:
                Friends.Inst.SendRemoveFriend(Friends.Inst.m_CurClickIndex, Friends.Inst.m_CurClickRoleId);
                break;
            case UICheckBox.ECheckResult.False:
                break;
        }

        UIs.CloseUI<UICheckBox>();
    }
    #endregion
}
