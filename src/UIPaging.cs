/*
 * Drives a player-detail popup. When it opens, it hides the secondary panel and reads the selected
 * player's details from the Friends singleton. It then fills the name, guild and fight-point
 * labels and two role head frames, and lays out up to nine hero slots for the current team kind.
 * Head and hero frames are taken from the UIFrame UI in OnLoadComplete, so Init must run before
 * UpdateInfo touches the frame fields. SwitchBtn builds an ordered list of button types, and
 * SetBtn places each button at the position matching its place in that list. Click handlers send
 * friend, blacklist, guild or chat requests for the shown role.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPaging : UIController
{
    public ClickGuyGuildData m_CkickGuyGuildData;
    public UILabel             m_LabIsBest;    //最愛好友
    public UILabel             m_LabIsFriend;  //好友
    public UILabel             m_LabIsBlack;   //黑名單
    /// <summary>
    /// Positions are picked by a button's place in the shown list, not by its type, so this needs
    /// an entry for every position SwitchBtn can fill.
    /// </summary>
    public Vector3[] m_BtnPosAry;
    /// <summary>
    /// Indexed by the integer value of EBtnType (SetBtn casts the enum), so element order must
    /// follow the enum order.
    /// </summary>
    public GameObject[]     m_BtnArray;
    public UIEventTrigger[] m_BtnTrigger;
    public GameObject       m_MainContentObj;   //主面板
    public UILabel          m_LabMainVipNGuildName;
    public UILabel          m_LabMainRoleName;
    public GameObject m_SecContentObj;  //搜尋面板
    public GameObject       m_SceHeadParent;
    public UILabel          m_LabSecVipNGuildName;
    public UILabel          m_LabSecRoleName;
    public UILabel          m_LabFightPoint;
    public UIHeroFrame      m_MainRoleFrame;
    public UIHeroFrame      m_SecRoleFrame;
    /// <summary>
    /// Captured by UpdateInfo; SetBtnWord and the click handlers read its RoleId, so they act on
    /// the player last shown.
    /// </summary>
    private PlayerDetailInfo m_CurData;
    public UISprite m_SpriteTeamBk;
    public GameObject m_FPInfoObj;
    /// <summary>
    /// Shared by both role frames, each placed relative to its own parent.
    /// </summary>
    private Vector3 MAIN_ROLE_HEAD_POS = new Vector3(-90f,50f,0f);
    private Vector3 ROLE_HEAD_SIZE = Vector3.one;
    private Vector3 HERO_ICON_POS = new Vector3(-12f,38f,0f);
    private Vector3 HERO_HEAD_SIZE = new Vector3(0.65f, 0.65f, 0.65f);
    /// <summary>
    /// Replaced by a fresh nine-slot array in CreatHeroIcon, filled row by row as a 3x3 grid.
    /// </summary>
    public UIHeroFrame[] m_HeroFrameAry = new UIHeroFrame[9];

    private List<EBtnType> m_eShowBtnList = new List<EBtnType>();

    public void Init()
    {
        // Both steps pull frame objects from UIFrame and parent them under the panels, so the
        // panel references must be assigned first.
        CreatHeadIcon();
        CreatHeroIcon();
    }
    protected override void OnLoadComplete()
    {
        Init();
    }
    //--------------------------------------------------------------------
    // 角色、雇員頭像
    //--------------------------------------------------------------------
    private void CreatHeadIcon()
    {
        var ui = UIs.GetUI<UIFrame>();
        var go = ui.GetHeroFrameObj();
        // The frame is reparented before the local scale and position are set, so those values are
        // relative to the main panel.
        go.transform.parent = m_MainContentObj.transform;
        go.transform.localScale = ROLE_HEAD_SIZE;
        go.transform.localPosition = MAIN_ROLE_HEAD_POS;
        go.SetActive(true);

        m_MainRoleFrame = go.GetComponent<UIHeroFrame>();

        var ui2 = UIs.GetUI<UIFrame>();
        var go2 = ui2.GetHeroFrameObj();
        go2.transform.parent = m_SceHeadParent.transform;
        go2.transform.localScale = ROLE_HEAD_SIZE;
        go2.transform.localPosition = MAIN_ROLE_HEAD_POS;
        go2.SetActive(true);

        m_SecRoleFrame = go2.GetComponent<UIHeroFrame>();
    }
    //--------------------------------------------------------------------
    // 英雄小圖示
    //--------------------------------------------------------------------
    private void CreatHeroIcon()
    {
        var ui = UIs.GetUI<UIFrame>();

        GameObject go;
        // k is the row-major slot index, k = i * 3 + j, running 0 to 8.
        int k = 0; m_HeroFrameAry = new UIHeroFrame[9];
        for(int i = 0; i < 3; ++i)
        {
            for(int j = 0; j < 3; ++j)
            {
                go = ui.GetHeroFrameObj();
                go.transform.parent = m_SceHeadParent.transform;
                go.transform.localScale = HERO_HEAD_SIZE;
                // Columns are 59 apart and rows 60 apart; for example i = 1, j = 2 gives x = -12 +
                // 118 = 106 and y = 38 - 60 = -22, for slot k = 5.
                go.transform.localPosition = new Vector3(HERO_ICON_POS.x + (j * 59.0f),
                                                         HERO_ICON_POS.y - (i * 60.0f),
                                                         HERO_ICON_POS.z);
                go.name = "Hero_" + k;
                go.SetActive(true);
                m_HeroFrameAry[k] = go.GetComponent<UIHeroFrame>();
                ++k;
            }
        }
    }
    /// <summary>
    /// SetPagingRoleInfo takes head id, vip, level and frame, a different order from this method's
    /// parameters.
    /// </summary>
    public void SetRoleFrame(ushort iLv, byte iHeadId, byte iVip, byte iVipFrame)
    {
        m_MainRoleFrame.SetPagingRoleInfo(iHeadId,iVip,iLv,iVipFrame);
        m_SecRoleFrame.SetPagingRoleInfo(iHeadId,iVip,iLv,iVipFrame);
    }

    public void SetHeroFrame(LeaderHeroData[] iHeroData)
    {
        // Slot i shows LeaderHero[i]. More than nine entries would run past m_HeroFrameAry.
        // Entries with HeroID 0 show an empty slot.
        for (int i = 0; i < iHeroData.Length;++i )
        {
            if(iHeroData[i].HeroID !=0)
            {
                m_HeroFrameAry[i].SetHeroIcon(iHeroData[i].HeroLv,
                                              iHeroData[i].HeroID,
                                              iHeroData[i].HeroGrade);
            }
            else
                m_HeroFrameAry[i].SetEmpty();
        }

    }

    //關閉所有按鍵
    private void CloseAllBtns()
    {
        for (int i = 0; i< m_BtnArray.Length; i++)
        {
            m_BtnArray[i].SetActive(false);
        }

    }

    //取得按鍵框
    private GameObject GetBtnObj(int iIndex)
    {
        if (iIndex> m_BtnArray.Length)
        {
            return null;
        }
        // iIndex is an EBtnType value cast to int by SetBtn.
        return m_BtnArray[iIndex];
    }

    public void UpdateInfo()
    {
        // The layout runs first so that slots beyond the team size are already hidden when
        // SetHeroFrame fills them.
        SetTeamInfoLayout(Singleton<Friends>.Inst.m_CurTeamKind);

        // This depends on m_TmpPlayerDetailInfo being populated before the UI opens; every label
        // below reads from it.
        m_CurData = Singleton<Friends>.Inst.m_TmpPlayerDetailInfo;

        m_LabMainVipNGuildName.text = m_CurData.GuildName;
        m_LabMainRoleName.text = m_CurData.Name;
        m_LabSecVipNGuildName.text = m_CurData.GuildName;
        m_LabSecRoleName.text = m_CurData.Name;
        m_LabFightPoint.text = m_CurData.FightPoint.ToString();
        //frame
        SetRoleFrame(m_CurData.Level,
                     m_CurData.HeadId,
                     m_CurData.VipLv,
                     m_CurData.HeadFrameId);

        SetHeroFrame(m_CurData.LeaderHero);

        // This must come after m_CurData is set, because SetBtnWord reads m_CurData.RoleId.
        SwitchBtn(m_CurData.RoleId, Singleton<Friends>.Inst.m_CurOpeningUI);

    }

    private void SetTeamInfoLayout(ETeamKind iCurTeamKind)
    {
        // A team kind not listed here leaves the previous layout and visible slot count unchanged.
        switch (iCurTeamKind)
        {
            case ETeamKind.Stage:
            case ETeamKind.PVPpThree:
                // With each extra row of three heroes, the background grows (heights 200, 250,
                // 306) and the fight-point block moves lower (-13, -70, -130).
                SetHeroFrameCount(3);
                m_SpriteTeamBk.SetRect(0, 0, 300, 200);
                m_SpriteTeamBk.transform.localPosition = new Vector3(0f,57f,0f);
                m_FPInfoObj.transform.localPosition = new Vector3(0f, -13f, 0f);
                break;
            case ETeamKind.PVPSix:
                SetHeroFrameCount(6);
                m_SpriteTeamBk.SetRect(0, 0, 300, 250);
                m_SpriteTeamBk.transform.localPosition = new Vector3(0f, 29f, 0f);
                m_FPInfoObj.transform.localPosition = new Vector3(0f, -70f, 0f);
                break;
            case ETeamKind.PVPNine:
                SetHeroFrameCount(9);
                m_SpriteTeamBk.SetRect(0, 0, 300, 306);
                m_SpriteTeamBk.transform.localPosition = new Vector3(0f, 1f, 0f);
                m_FPInfoObj.transform.localPosition = new Vector3(0f, -130f, 0f);
                break;

        }

    }

    /// <summary>
    /// Slots are row-major, so iCount 3 keeps only the top row (slots 0 to 2) and iCount 6 the top
    /// two rows.
    /// </summary>
    private void SetHeroFrameCount(int iCount)
    {
        for (int i = 0; i < m_HeroFrameAry.Length;++i )
        {
            if (i < iCount)
                m_HeroFrameAry[i].SetActive(true);
            else
                m_HeroFrameAry[i].SetActive(false);
        }
    }


    /// <summary>
    /// Refreshes one button's text after the shown player's relationship changes, without
    /// rebuilding the button layout.
    /// </summary>
    public void UpdateBtnWord(EBtnType iBtnType)
    {
        SetBtnWord(iBtnType);

    }

    public void SetBtn(List<EBtnType> iBtnList)
    {
        // Everything is hidden first, so any button missing from iBtnList stays hidden.
        CloseAllBtns();
        for (int i = 0; i < iBtnList.Count; i++)
        {
            GameObject go = GetBtnObj((int)iBtnList[i]);
            // Placement goes by list order: the third entry goes to m_BtnPosAry[2], whatever its
            // type.
            go.transform.localPosition = m_BtnPosAry[i];
            go.SetActive(true);
            // Only Best, Black and Friend change text; other button types keep their fixed labels.
            SetBtnWord(iBtnList[i]);

        }
    }

    public void SwitchBtn(uint iRoleID, EOpeningUI iOpeningUI)
    {
        // The list is cleared on each call so it is rebuilt rather than appended to.
        m_eShowBtnList.Clear();
        switch (iOpeningUI)
        {
            case EOpeningUI.Friend:
                // A tab not listed below leaves the list empty, so SetBtn hides all buttons.
                switch (Singleton<Friends>.Inst.m_CurTab)
                {
                    case EFriendTab.Friend:
                        //friend
                        m_eShowBtnList.Add(EBtnType.Voice);
                        m_eShowBtnList.Add(EBtnType.Search);
                        m_eShowBtnList.Add(EBtnType.Black);
                        m_eShowBtnList.Add(EBtnType.Best);
                        m_eShowBtnList.Add(EBtnType.Friend);
                        break;
                    case EFriendTab.Recommend:
                    case EFriendTab.SearchResult:
                        //recommend,search result
                        m_eShowBtnList.Add(EBtnType.Voice);
                        m_eShowBtnList.Add(EBtnType.Search);
                        m_eShowBtnList.Add(EBtnType.Black);
                        break;
                    case EFriendTab.Apply:
                        //apply
                        m_eShowBtnList.Add(EBtnType.Voice);
                        m_eShowBtnList.Add(EBtnType.Search);
                        break;
                    case EFriendTab.Black:
                        //black
                        m_eShowBtnList.Add(EBtnType.Black);
                        break;
                }
                break;
            case EOpeningUI.Guild:
                    // Search and Friend always show for guild views; boss checks may append more.
                    m_eShowBtnList.Add(EBtnType.Search);
                    m_eShowBtnList.Add(EBtnType.Friend);
                    //guild boss
                    if (Singleton<Society>.Inst.IsBoss())
                    {
                        m_eShowBtnList.Add(EBtnType.KickOut);
                        m_eShowBtnList.Add(EBtnType.Appoint);
                        m_eShowBtnList.Add(EBtnType.GiveWayTo);
                        m_eShowBtnList.Add(EBtnType.Demote);
                    }
                    //scenario boss
                    if (Singleton<Society>.Inst.IsSceBoss())
                    {
                        m_eShowBtnList.Add(EBtnType.KickOut);
                    }
                break;
            case EOpeningUI.Rank:
            case EOpeningUI.DaDoo:
            case EOpeningUI.Chat:
                m_eShowBtnList.Add(EBtnType.Voice);
                m_eShowBtnList.Add(EBtnType.Friend);
                m_eShowBtnList.Add(EBtnType.Search);
                // ApplyGuild shows only when the viewed player has a guild and the local role is
                // level 9 or higher; it is added before Black, which pushes Black one position
                // later.
                if (Singleton<Friends>.Inst.m_IsThisGuyHaveGuild && Singleton<Role>.Inst.roleData.level >= 9)
                {
                    m_eShowBtnList.Add(EBtnType.ApplyGuild);
                }
                m_eShowBtnList.Add(EBtnType.Black);
                break;


            
        }
        // The order of the Add calls above decides the on-screen order of the buttons.
        SetBtn(m_eShowBtnList);
    }



    private void SetBtnWord(EBtnType iType)
    {
        switch (iType)
        {
            case EBtnType.Best:
                //最愛好友相關文字
                if (Singleton<Friends>.Inst.IsBestFriend(m_CurData.RoleId))
                {
                    m_LabIsBest.text = Text.Get(177);
                }
                else
                {
                    m_LabIsBest.text = Text.Get(179);
                }

                break;
            case EBtnType.Black:
                //黑名單相關文字
                if (Singleton<Friends>.Inst.IsBlack(m_CurData.RoleId))
                {
                    m_LabIsBlack.text = Text.Get(2379);
                }
                else
                {
                    m_LabIsBlack.text = Text.Get(2378);
                }


                break;
            case EBtnType.Friend:
                //好友相關文字
                if(Singleton<Friends>.Inst.IsFriend(m_CurData.RoleId))
                {
                    m_LabIsFriend.text = Text.Get(180);
                }
                else
                {
                    m_LabIsFriend.text = Text.Get(163);
                }


                break;
        }


    }




    //--------------------------------------------------------------------
    // UI控制
    //--------------------------------------------------------------------
    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        // The search panel is hidden before the refresh, so the popup always opens on the main
        // panel.
        m_SecContentObj.SetActive(false);
        UpdateInfo();
        base.OnOpenUI(callByPrevius, paramList);
    }
    protected override bool OnCloseUI(object[] paramList)
    {
        return base.OnCloseUI(paramList);
    }
    //關閉玩家資訊
    public void OnClick_CloseMain()
    {
        // Hides the search panel, then closes the whole UI.
        OnClick_CloseSec();
        UIs.CloseUI<UIPaging>();

    }

    public void OnClick_CloseSec()
    {
        m_SecContentObj.SetActive(false);
    }

    //搜尋玩家
    public void OnClick_SearchPlayer()
    {
        m_SecContentObj.SetActive(true);
    }


    //------------------------------------------------------
    // 按鍵功能
    //------------------------------------------------------

    //加入或移除好友
    public void OnClick_AddOrRemoveFriend()
    {
        // Friends go through the removal checks; anyone else gets an apply request straight away.
        if (Singleton<Friends>.Inst.IsFriend(m_CurData.RoleId))
        {
            // When the action flag read by Function.GetFlag is 10 or more, removal is refused with
            // a center message.
            if (Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, 10451) >= 10u )
            {
                UIs.AddCenterMessage(Text.Get(400010), false);
                return;
            }
            else if(Singleton<Friends>.Inst.IsBestFriend(Singleton<Friends>.Inst.m_CurClickRoleId))
            {
                UIs.AddCenterMessage(Text.Get(2429), false); //若要刪除請先到最愛好友list進行刪除
                return;
            }

            // The popup is closed before the confirm box opens; a False answer reopens it from
            // SendDelFriendCheckCallback.
            UIs.CloseUI<UIPaging>();
            UIs.OpenUI<UICheckBox>(Text.Get(180), Text.Get(2418), Text.Get(111), Text.Get(112), string.Empty, new UICheckBox.CheckCallback(SendDelFriendCheckCallback));

        }
        else
        {
           Singleton<Friends>.Inst.SendApplyFriend(m_CurData.RoleId);
        }
    }
    //刪除好友確認回應
    private void SendDelFriendCheckCallback(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        switch (result)
        {
            case UICheckBox.ECheckResult.True:
                    // The friend index is looked up when the player confirms and is sent together
                    // with the role id.
                    byte index = Singleton<Friends>.Inst.GetFriendIndex(m_CurData.RoleId);
                   Singleton<Friends>.Inst.SendRemoveFriend(index, m_CurData.RoleId);
                break;
            case UICheckBox.ECheckResult.False:
                     // Reopening runs OnOpenUI again, which reloads the details from
                     // m_TmpPlayerDetailInfo.
                     UIs.OpenUI<UIPaging>();
                break;

        }
        // The confirm box closes whatever the result was.
        UIs.CloseUI<UICheckBox>();
    }
    //加入或解除黑名單
    public void OnClick_AddOrRemoveBlack()
    {
        D.Log("加入或解除黑名單");
        // The same call is used for both adding and removing.
        Singleton<Friends>.Inst.SendAddOrRemoveToBlack(m_CurData.RoleId);
        
    }


    //增加或移除最愛好友
    public void OnClick_AdOrRemoveBestFriend()
    {
        //增加或移除最愛好友
        D.Log("加入或解除最愛好友");
        // Toggles the role's best-friend state locally through Friends, using the shown role id.
        if (Singleton<Friends>.Inst.IsBestFriend(m_CurData.RoleId))
        {
            Singleton<Friends>.Inst.RemoveBestFriendKey(m_CurData.RoleId);
        }
        else
        {
            Singleton<Friends>.Inst.AddBestFriend(m_CurData.RoleId);
        }
        
    }

    //---------------------------------------------------
    // 公會封包
    //---------------------------------------------------
    public void OnClick_ApplyGuild()
    {
        ClickGuyGuildData clickGuyGuildData = Singleton<Friends>.Inst.m_ClickGuyGuildData;
        // The guild index and id come from the Friends singleton's m_ClickGuyGuildData, not from
        // m_CurData.
        Singleton<Society>.Inst.SendApplyGuild(Singleton<Friends>.Inst.m_ClickGuyGuildData.m_Index, Singleton<Friends>.Inst.m_ClickGuyGuildData.m_Id); 
    }

    //踢出公會
    public void OnClick_KickOutGuild()
    {
        D.Log("踢出公會");
        Singleton<Society>.Inst.SendGetOutMyGuild(m_CurData.RoleId);
    }
    //讓位
    public void OnClick_GiveWayTo()
    {
        D.Log("讓位");

        // m_CurChangeKind is set before the request and matches the kind passed to
        // SendCareerChange: 1 here, 2 for Appoint, 3 for Demote.
        Singleton<Society>.Inst.m_CurChangeKind = 1;
        Singleton<Society>.Inst.SendCareerChange(1, m_CurData.RoleId);
    }
    //升階
    public void OnClick_Appoint()
    {
        D.Log("升階");
        Singleton<Society>.Inst.m_CurChangeKind = 2;
        Singleton<Society>.Inst.SendCareerChange(2, m_CurData.RoleId);
    }
    //降階
    public void OnClick_Demote()
    {
        D.Log("降階");
        Singleton<Society>.Inst.m_CurChangeKind = 3;
        Singleton<Society>.Inst.SendCareerChange(3, m_CurData.RoleId);
    }

    //開啟傳音聯絡
    public void OnClick_Voice()
    {
        // Reads the singleton's current detail info rather than the m_CurData snapshot.
        if(!Singleton<Friends>.Inst.m_TmpPlayerDetailInfo.isOnline)
        {
            UIs.AddCenterMessage(Text.Get(2420), false); //傳音對方不在線
            return;
        }
        
        D.Log("傳音");
        // The popup closes, chat opens, and the chat instance is fetched so it can start a chat
        // with this player.
        UIs.CloseUI<UIPaging>();
        UIs.OpenUI<UIChat>();
        UIChat uiChat = UIs.GetUI<UIChat>();
        uiChat.StartChat(Singleton<Friends>.Inst.m_TmpPlayerDetailInfo);
    }
}
