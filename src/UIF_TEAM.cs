/*
 * Helper-selection screen. OnOpenUI checks the callback argument and the role level, then asks
 * F_TEAMData to build or refresh its helper rows. It creates the row objects once, restores the
 * last scroll position and fills each row from F_TEAMData.m_HelpData. Clicking a row records it
 * through BackPanel into F_TEAMData's pick fields. ClickEnter closes the screen and passes the
 * pick, its index and whether a friend request is allowed to the callback. Row objects and scroll
 * position persist on this screen between openings, while the pick lives in F_TEAMData.
 */
using UnityEngine;

/// <summary>
/// 助战
/// </summary>
public class UIF_TEAM : UIController
{
    /// <summary>
    /// Same shape as F_TEAMData.CheckHelpCallback: Index is the player's m_PlayerData index plus
    /// one, and 0 means none.
    /// </summary>
    public delegate void HelpFriendCallback(FriendSaveData Friend, byte Index = 0,bool IsJoinFriend = false);

    private const byte m_SlideCount = 5;        // 滑动框中同时显示数
    public GameObject m_Panel;
    public GameObject m_SampleObj;
    
    /// <summary>
    /// Read once, when the component is created.
    /// </summary>
    public System.DateTime m_ServerTime = Singleton<Role>.Inst.serverDateTime;

    HelpFriendCallback CallBack;
    FriendSaveData m_TEAMPlayerData;
    Vector2 m_ObjPosition = new Vector2(0, 0); // 记录上次关闭界面时的位置
    Vector2 m_ClipPosition = new Vector2(0, 0);// 记录上次关闭界面时的滑动框位置
    byte m_MostHelpMan;
    /// <summary>
    /// Created once and reused on every opening; slot i shows F_TEAMData.m_HelpData[i].
    /// </summary>
    GameObject[] m_SelectObj;
    byte m_SaveSelect;   // 记录上次选择的角色

    protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);
        // Without a callback there is nothing to receive the pick, so the screen closes at once.
        if (paramList.Length == 0 || !(paramList[0] is HelpFriendCallback))
        {
            UIs.CloseUI<UIF_TEAM>();
            return;
        }
        if (Singleton<Role>.Inst.roleData.level < Consts.USE_HELPPLAYER_REQUIRE_LEVEL)
        {
            UIs.AddCenterMessage(string.Format(Text.Get(2073), Consts.USE_HELPPLAYER_REQUIRE_LEVEL),false);
            UIs.CloseUI<UIF_TEAM>();
            return;
        }
        // This call also builds or refreshes F_TEAMData.m_HelpData, which the rest of the opening
        // reads. When it finds no helper, the stage info's 3D view is shown again before closing.
        if (Singleton<F_TEAMData>.Inst.m_GetPlayerDataV2() == null)
        {
            UIStageInfo info = UIs.GetUI<UIStageInfo>();
            if (info != null && info.isVisible)
            {
                info.m_3DRoot.SetActive(true);
            }

            UIs.AddCenterMessage(Text.Get(2295),false);
            UIs.CloseUI<UIF_TEAM>();
            return;
        }
        CallBack = (HelpFriendCallback)paramList[0];
        // The object stays inactive while rows are built and filled, and is activated only at the
        // end.
        gameObject.SetActive(false);
        // Must run first, since it creates m_SelectObj, which the next two calls read.
        IntoUISet();
        DataintoObj();
        ShowHelperDataV2();
        Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.Teammate_01_OpenList);
        gameObject.SetActive(true); 
    }

    /// <summary>
    /// Copies the saved pick slot and capacity from F_TEAMData and creates the rows on first use.
    /// It then places the scroll panel at the origin when the pick is slot 0, or else where
    /// BackPanel last stored it.
    /// </summary>
    void IntoUISet()
    {
        m_SaveSelect = Singleton<F_TEAMData>.Inst.m_SaveSelect;
        if (m_TEAMPlayerData == null)
        {
            m_TEAMPlayerData = new FriendSaveData();
        }
        m_MostHelpMan = Singleton<F_TEAMData>.Inst.m_MostHelpMan;
        if (m_SelectObj == null)
        {
            m_SelectObj = new GameObject[m_MostHelpMan];
            ShowSelect();
        }
        if (Singleton<F_TEAMData>.Inst.m_HelpIndex == null)
        {
            Singleton<F_TEAMData>.Inst.m_HelpIndex = new byte[m_MostHelpMan];
        }
        // The spring component is switched on while position and clip offset are set, and switched
        // off again afterwards.
        if (m_Panel.GetComponent<SpringPanel>() != null)
        {
            m_Panel.GetComponent<SpringPanel>().enabled = true;

            if (m_SaveSelect == 0)
            {
                m_Panel.transform.localPosition = new Vector2(0, 0);

                m_Panel.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
            }
            else
            {
                m_Panel.transform.localPosition = m_ObjPosition;

                m_Panel.GetComponent<UIPanel>().clipOffset = m_ClipPosition;
            }


            m_Panel.GetComponent<SpringPanel>().enabled = false;
        }
    }

    /// <summary>
    /// 测试用
    /// </summary>
    public void test()
    {
        // Fills F_TEAMData with 20 made-up players whose level and help count equal their index,
        // the first 5 as friends. Player 0 then has no helps left and is skipped by FilterData.
        for (int i = 0; i < 20; i++)
        {
            FriendSaveData mr = new FriendSaveData();
            mr.name = i.ToString();
            mr.level = (ushort)i;
            Singleton<F_TEAMData>.Inst.m_PlayerData.Add(mr);
            Singleton<F_TEAMData>.Inst.m_FriendHelpTimes.Add((byte)i);
        }
        Singleton<F_TEAMData>.Inst.m_Friend = 5;
        Singleton<F_TEAMData>.Inst.m_NotFriend = 15;
    }

    /// <summary>
    /// Row 0 is the sample object itself. Each further row is a clone under the same parent, placed
    /// one collider height below the previous row. With the sample at y 0 and a collider 80 high,
    /// rows sit at 0, -80, -160 and so on. Nothing is created when F_TEAMData has no players.
    /// </summary>
    void ShowSelect()
    {
        if(Singleton<F_TEAMData>.Inst.m_PlayerData.Count == 0)
        {
            return;
        }
        for (byte i = 0; i < m_MostHelpMan; i++)
        {
            if (i == 0)
            {
                m_SelectObj[i] = m_SampleObj;
                m_SelectObj[i].SetActive(true);
            }
            else
            {
                m_SelectObj[i] = NGUITools.AddChild(m_SampleObj.transform.parent.gameObject, m_SampleObj);

                m_SelectObj[i].transform.localPosition = new Vector2(m_SelectObj[i].transform.localPosition.x,
                    m_SelectObj[i-1].transform.localPosition.y - m_SelectObj[i].GetComponent<BoxCollider>().size.y);

                m_SelectObj[i].SetActive(true);
            }
        }
    }

    void DataintoObj()
    {
        if (m_SelectObj[0] == null || Singleton<F_TEAMData>.Inst.m_PlayerData.Count == 0)//没有好友情况下
        {
            return;
        }
        // Scrolling is on only when a sixth row exists, that is, more rows than the m_SlideCount
        // of 5 visible at once.
        m_Panel.GetComponent<UIScrollView>().enabled = Singleton<F_TEAMData>.Inst.m_HelpData[5] == null? false:true;
    }

    /// <summary>
    /// Hides slots with no helper row. It fills the others with name, player, head frame and class
    /// label, plus either the help count or the add-friend button.
    /// </summary>
    void ShowHelperDataV2()
    {
        for (byte i = 0; i < m_SelectObj.Length; i++)
        {
            if (Singleton<F_TEAMData>.Inst.m_HelpData[i] == null)
            {
                m_SelectObj[i].SetActive(false);
                continue;
            }
            m_SelectObj[i].SetActive(true);          
            MHelpPlayerData mobj = m_SelectObj[i].GetComponent<MHelpPlayerData>();
            mobj.m_PlayerName.text = Singleton<F_TEAMData>.Inst.m_HelpData[i].m_SelectPlayerData.name;
            mobj.m_PlayerData = Singleton<F_TEAMData>.Inst.m_HelpData[i].m_SelectPlayerData;
            mobj.SetHaedPic();
            // The slot picked last time is selected again, which also sets
            // F_TEAMData.m_MarkPlayerData and m_SelectIndex.
            if (i == m_SaveSelect)
            {
                Singleton<F_TEAMData>.Inst.m_MarkPlayerData = Singleton<F_TEAMData>.Inst.m_HelpData[i].m_SelectPlayerData;
                BackPanel(m_SelectObj[i]);
                Singleton<F_TEAMData>.Inst.m_SelectIndex = (byte)(Singleton<F_TEAMData>.Inst.m_HelpData[i].m_HelpIndex + 1);
            }
            // Only friend rows get a positive help count in FilterData, so this branch shows the
            // friend look. Other rows show the add button unless a request was already sent from
            // this list.
            if (Singleton<F_TEAMData>.Inst.m_HelpData[i].m_HelpTimesData > 0)
            {
                mobj.m_AddFriendBtn.SetActive(false);
                mobj.m_FriendICON.SetActive(true);
                mobj.m_HelpTimes.text = string.Format(Text.Get(2118), Singleton<F_TEAMData>.Inst.m_HelpData[i].m_HelpTimesData.ToString());
                mobj.m_HelpTimes.gameObject.SetActive(true);
            }
            else
            {
                mobj.m_FriendICON.SetActive(false);
                mobj.ApplyShowHide( Singleton<F_TEAMData>.Inst.m_HelpData[i].m_IsApplyBtn);
                mobj.m_HelpTimes.gameObject.SetActive(false);
            }
            // The class label comes from the hero table entry for the leader hero's ID, wrapped in
            // brackets.
            mobj.m_PlayerType.text = "【" + Text.Get(Singleton<Data>.Inst.m_HeroData[Singleton<F_TEAMData>.Inst.m_HelpData[i].m_SelectPlayerData.LeaderHero[0].HeroID].KindStrIndex) + "】";
        }
    }

    /// <summary>
    /// Closes the screen first. With a pick, a friend request is allowed only if the player is not
    /// yet a friend and the list has room. The pick's name and friend flag are then recorded in
    /// F_TEAMData and the stored callback is called. With no pick the callback is skipped.
    /// </summary>
    public void ClickEnter()
    {
        UIs.CloseUI<UIF_TEAM>();
        if (CallBack != null)
        {
            FriendSaveData RetrunMR = Singleton<F_TEAMData>.Inst.m_MarkPlayerData;
            bool IsJoinFriend = false;
            byte SelectIndex = Singleton<F_TEAMData>.Inst.m_SelectIndex;
            if (RetrunMR != null)
            {
                if (!Singleton<Friends>.Inst.IsFriend(RetrunMR.roleId))
                {
                    if (Singleton<Friends>.Inst.GetCurFriendCount() < Singleton<Friends>.Inst.GetMaxFriendCount())
                    {
                        IsJoinFriend = true;
                    }
                    D.Log("玩家 : "+RetrunMR.name+" 助拳索引 : "+SelectIndex+" 是否加好友 : "+IsJoinFriend.ToString());
                }
            }
            if (RetrunMR != null)
            {
                Singleton<F_TEAMData>.Inst.m_SelectPlayerName = RetrunMR.name;
                if (SelectIndex > 0)
                {
                    // Finds the row whose m_PlayerData index equals SelectIndex - 1 to copy its
                    // friend flag; SelectIndex 8 matches m_HelpIndex 7.
                    for (byte i = 0; i < m_SelectObj.Length; i++)
                    {
                        if (Singleton<F_TEAMData>.Inst.m_HelpData[i] != null && Singleton<F_TEAMData>.Inst.m_HelpData[i].m_HelpIndex == SelectIndex - 1)
                        {
                            Singleton<F_TEAMData>.Inst.m_IsSelectPlayerFriedn = Singleton<F_TEAMData>.Inst.m_HelpData[i].m_IsFriend;
                            break;
                        }
                    }
                }
                CallBack(RetrunMR, SelectIndex,IsJoinFriend);
            }
        }
        // With no argument, BackPanel gives every row the normal sprite.
        BackPanel();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Gives iObj's row the selected sprite and every other row the normal one. For the selected
    /// row it stores the m_PlayerData index plus one and the slot in F_TEAMData. The panel's
    /// position and clip offset are saved too, unless the panel sits below 0 on y, in which case
    /// the origin is saved.
    /// </summary>
    public void BackPanel(GameObject iObj = null)
    {
        for (byte i = 0; i < m_SelectObj.Length; i++)
        {
            UIButton mButton = m_SelectObj[i].GetComponent<UIButton>();
            if (iObj != null && m_SelectObj[i].GetInstanceID() == iObj.GetInstanceID())
            {
                iObj.GetComponent<UIButton>().normalSprite = "button_007_D";
                Singleton<F_TEAMData>.Inst.m_SelectIndex = (byte)(Singleton<F_TEAMData>.Inst.m_HelpData[i].m_HelpIndex + 1);
                Singleton<F_TEAMData>.Inst.m_SaveSelect = i;
                if (m_Panel.transform.localPosition.y < 0)
                {
                    m_ObjPosition = new Vector3(0, 0);

                    m_ClipPosition = new Vector3(0, 0);
                }
                else
                {
                    m_ObjPosition = m_Panel.transform.localPosition;

                    m_ClipPosition = m_Panel.GetComponent<UIPanel>().clipOffset;
                }

                continue;
            }
            mButton.normalSprite = "button_007_N";
        }
    }
    /// <summary>
    /// 申请好友后将申请按钮隐藏
    /// </summary>
    /// <param name="iObj"></param>
    public void FriendApply(GameObject iObj)
    {
        // Marks iObj's helper row as applied, so the next ShowHelperDataV2 keeps its add button
        // hidden.
        for (byte i = 0; i < m_SelectObj.Length; i++)
        {
            if(iObj == m_SelectObj[i])
            {
                Singleton<F_TEAMData>.Inst.m_HelpData[i].m_IsApplyBtn = true;
                return;
            }
        }
    }
}
