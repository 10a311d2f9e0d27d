/*
 * Drives the guild panel shown to a member, with four tabs (info and members, applications,
 * message board, guild ranking) and one pop-up container that holds five dialogs. Data comes from
 * the Society and Data singletons, and requests go out through Society's send methods or as raw
 * ClientSocket packets. Each list is a pooled UIScrollViewEx. An index list decides how many rows
 * exist, and an OnSetDataTo callback fills or hides each pooled row when it scrolls into view.
 * InitAllTabLoop sets up the four scroll views. UpdateUI then refreshes every tab, and tab clicks
 * re-run only that tab's refresh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class MGuildInfoUI : MonoBehaviour
{
    /// <summary>
    /// Values are used as indices into m_UIObjAry, m_TabBtnAry and m_TabLabelAry, so those
    /// inspector arrays must be ordered Apply, Info, Board, Rank.
    /// </summary>
    public enum eGuildInfoTab : byte
    {
        Apply,
        Info,
        Board,
        Rank
    }
    /// <summary>
    /// Values index m_FrameAry, so its entries must follow this order (LeaveGuild at 0, Upgrade at
    /// 4).
    /// </summary>
    public enum eFrameType : byte
    {
        LeaveGuild,
        EditAnnc,
        EditInfo,
        ReadAnnc,
        Upgrade
    }
    #region 參考物件

    //頁籤用物件
    public GameObject m_ApplyUIObj;
    public GameObject m_InfoUIObj;
    public GameObject m_BoardUIObj;
    public GameObject m_RankUIObj;
    public GameObject[] m_UIObjAry;
    public UIButton[] m_TabBtnAry;
    public UILabel[] m_TabLabelAry;

    public GameObject[] m_FrameAry;

    //切換隱藏物件
    public GameObject[] m_ShowBtns;

    /// <summary>
    /// Remembered by SetOpenFrame so that OnClick_Cancel can decide whether to step back to the
    /// announcement view or close the container.
    /// </summary>
    private eFrameType m_CurOpenFrame = eFrameType.LeaveGuild;

    //幫會資訊介面
    public UILabel m_MyGuildName;
    public UILabel m_MyGuildLv;
    public UILabel m_MyGuildRep;
    public UILabel m_MyMemberCount;

    public UILabel m_MyGuildAnnce;
    public UILabel m_FrameAnnce;
    public UILabel m_FrameInfo;

    public UIInput m_InputAnnce;
    public UIInput m_InputInfo;
    public UILabel m_LabLeaveWord;
    public UILabel m_LabReadWord;


    //幫會成員清單
    public UIScrollViewEx m_MembrtLoop;
    public GameObject m_MemberTable;
    public UISprite m_SpriteMember;
    /// <summary>
    /// Row pitch of the member list, overwritten by InitMemberLoop; any inspector value is
    /// discarded.
    /// </summary>
    public int MAX_MEMBER_TABLE_H;

    //幫員數值調整小框
    public GameObject m_FrameObj;

    //升級檢查視窗
    public GameObject m_PlusObj;
    public UILabel m_LabCurLv;
    public UILabel m_LabCurMaxSecBoss;
    public UILabel m_LabNextLv;
    public UILabel m_LabNextMaxSecBoss;
    public UILabel m_LabNeedDevelope;

    //公會留言板
    public UIInput m_InputContent;
    public UIScrollViewEx m_MessageLoop;
    public GameObject m_MessageTable;
    public UISprite m_SpriteMessage;
    public int MAX_MESSAGE_TABLE_H;

    //申請列表
    public GameObject m_ApplyRedDot;
    public GameObject m_UpgradRedDot;
    public UIScrollViewEx m_ApplyLoop;
    public GameObject m_ApplyTable;
    public UISprite m_SpriteApply;
    public int MAX_APPLY_TABLE_H;

    //幫會排名列表
    public UIScrollViewEx m_RankLoop;
    public GameObject m_RankTable;
    public UISprite m_SpriteRank;
    public int MAX_RANK_TABLE_H;

    //個人排名
    public UILabel m_LabCurRank;
    public UILabel m_LabRankDiff;
    public UISprite m_SpriteRankDiff;


    public UIInput m_InputSearch;
    #endregion

    #region 參考陣列
    //成員清單
    public List<MGuildData> m_MemberData_List = new List<MGuildData>();
    /// <summary>
    /// Maps each display position in the member list to the index passed to
    /// Society.GetGuildMemberData; its Count is the list's row count.
    /// </summary>
    public List<byte> m_MemberIndexList = new List<byte>();

    //留言版清單
    public List<MGuildData> m_MessageDataList = new List<MGuildData>();
    public List<int> m_MessageIndexList = new List<int>();

    //申請清單
    public List<MGuildData> m_m_ApplyDataList = new List<MGuildData>();
    public List<byte> m_ApplygeIndexList = new List<byte>();


    //幫會排名列表
    public List<MGuildData> m_RankDataList = new List<MGuildData>();
    public List<ushort> m_RankIndexList = new List<ushort>();

    public List<ServerGuildRankData> m_RankList = new List<ServerGuildRankData>();

    public string RANK_UP_PIC = "ICON_039";
    public string RANK_DOWN_PIC = "ICON_038";
    #endregion
    //------------------------------------------------------------------------------
    #region 成員用
    public void InitMemberLoop()
    {
        // Rows are spaced by the sprite height plus 5; for example, an 80-high sprite gives an 85
        // pitch.
        MAX_MEMBER_TABLE_H = m_SpriteMember.height + 5;

        // The scroll view calls OnSetDataToMember for each visible pooled row, and the pooled
        // components are collected in m_MemberData_List.
        m_MembrtLoop.Init<MGuildData>(1, 7, new Vector2(0, MAX_MEMBER_TABLE_H),
            m_MemberTable.transform.localPosition, m_MemberIndexList.Count,
            m_MemberTable.transform, OnSetDataToMember, ref m_MemberData_List, UIScrollViewEx.eScrollType.Forward);
    }

    public void UpdateMemberList(bool iIsArrange = true)
    {
        // This empties the old list object before the field is pointed at the list Society
        // returns.
        m_MemberIndexList.Clear();
        m_MemberIndexList = Singleton<Society>.Inst.GetMemberIndexList();

        // With iIsArrange true the scroll view is re-initialised through RsInit; with false only
        // its data count is changed through ReSetDataCount.
        if (iIsArrange) m_MembrtLoop.RsInit(m_MemberIndexList.Count);
        else m_MembrtLoop.ReSetDataCount(m_MemberIndexList.Count);

    }
    #endregion

    public void UpdateGuildInfo()
    {
        // Fallback denominator, used only when organizeData has no row for the guild level.
        ushort MemberNum = 45;
        PlayerGuildInfo info = Singleton<Society>.Inst.m_PlayerGuildData;

        m_MyGuildName.text = info.GuildName;
        m_MyGuildLv.text = info.GuildLv.ToString();
        m_MyGuildRep.text = info.GuildReputation.ToString();


        // Example: 12 members at a level whose GuildMemberNum is 30 shows "12/30"; with no row for
        // that level, an error is logged and "12/45" is shown.
        if (Singleton<Data>.Inst.organizeData.ContainsKey(info.GuildLv))
        {
            MemberNum = Singleton<Data>.Inst.organizeData[info.GuildLv].GuildMemberNum;
            m_MyMemberCount.text = info.GuildMemberCount.ToString() + "/" + MemberNum;
        }
        else
        {
            D.LogError("organizeData查無幫會串檔資料, 幫會等級 = " + info.GuildLv);
            m_MyMemberCount.text = info.GuildMemberCount.ToString() + "/" + MemberNum;

        }

        // Refreshes the announcement and info texts last, so that one call fills the whole info
        // header.
        UpdateAnnce();
        UpdateInfo();
    }

    public void UpdateAnnce()
    {
        // The announcement goes both into the main panel and into the ReadAnnc dialog label.
        m_MyGuildAnnce.text = Singleton<Society>.Inst.GetGuildAnnce();
        m_FrameAnnce.text = Singleton<Society>.Inst.GetGuildAnnce();
    }

    public void UpdateInfo()
    {
        m_FrameInfo.text = Singleton<Society>.Inst.GetGuildInfo();
    }

    public void UpdateReputation()
    {
        m_MyGuildRep.text = Singleton<Society>.Inst.GetReputation();
        // Reputation feeds the upgrade red-dot test, so it is re-evaluated on every reputation
        // change.
        UpdateUpgradRedDot();
    }

    public void UpdateGuildLv()
    {
        m_MyGuildLv.text = Singleton<Society>.Inst.GetGuildLv();
    }

    //----------------------------------------------------------------------------------
    #region 幫會資訊
    private void InfoBtnControll(bool iIsOpen)
    {
        // Shows or hides every button in m_ShowBtns together.
        for (int i = 0; i < m_ShowBtns.Length; ++i)
        {
            m_ShowBtns[i].SetActive(iIsOpen);
        }
    }

    public void SetInfoBtn()
    {
        // Boss and second boss both get the management buttons; anyone else has them hidden.
        if (Singleton<Society>.Inst.IsBossOrSecBoss())
        {
            InfoBtnControll(true);
        }
        else
        {
            InfoBtnControll(false);

        }

        // Only the boss gets a different leave-dialog text; a second boss sees the ordinary member
        // text.
        if (Singleton<Society>.Inst.IsBoss())
        {
            m_LabLeaveWord.text = Text.Get(510108);

        }
        else
        {
            m_LabLeaveWord.text = Text.Get(510078);
        }

        if (Singleton<Society>.Inst.IsBossOrSecBoss())
        {
            m_LabReadWord.text = Text.Get(510063);
        }
        else
        {
            m_LabReadWord.text = Text.Get(510064);
        }
    }

    public void SetUpgradeData(ushort iCurGuildLv)
    {
        // Reads both the current and the next level's OrganizeData, so the next level must exist
        // there; UpdateUI shows the upgrade entry (m_PlusObj) only below max level.
        ushort NextGuildLv = (ushort)(iCurGuildLv + 1);
        OrganizeData curD = Singleton<Society>.Inst.GetOrganizeData(iCurGuildLv);
        OrganizeData nextD = Singleton<Society>.Inst.GetOrganizeData(NextGuildLv);

        m_LabCurLv.text = curD.GuildLv.ToString();
        m_LabCurMaxSecBoss.text = curD.GuildSecBossNum.ToString();
        m_LabNextLv.text = nextD.GuildLv.ToString();
        m_LabNextMaxSecBoss.text = nextD.GuildSecBossNum.ToString();
        // Shown as current reputation over required development, e.g. "800/1000".
        m_LabNeedDevelope.text = Singleton<Society>.Inst.GetReputation() + "/" + nextD.GuildDevelope;
    }    
    #endregion

    #region 成員查看控制
    public void OnSetDataToMember(int iIndex, int iAyID)
    {
        // Pooled rows are lazily initialised the first time they are used, detected by an unset
        // m_LabName.
        MGuildData member = m_MembrtLoop.GetObject(iAyID).GetComponent<MGuildData>();
        if (member.m_LabName == null)
            member.InitMember();

        // The scroll view can ask for positions past the data count, and those pooled rows are
        // hidden rather than filled.
        if (iIndex < m_MemberIndexList.Count)
        {
            GuildMemberData data = Singleton<Society>.Inst.GetGuildMemberData(m_MemberIndexList[iIndex]);

            member.SetMemberData(data);
            member.gameObject.SetActive(true);
        }
        else
        {
            member.gameObject.SetActive(false);

        }
    }

    public void CloseFrame()
    {
        m_FrameObj.SetActive(false);
    }

    public void SetOpenFrame(eFrameType iType)
    {
        // Turns on the shared container and then shows exactly the one child whose array index
        // equals the enum value.
        m_FrameObj.SetActive(true);

        m_CurOpenFrame = iType;
        for (int i = 0; i < m_FrameAry.Length; ++i)
        {
            if (i == (byte)iType)
            {
                m_FrameAry[i].SetActive(true);
            }
            else
            {
                m_FrameAry[i].SetActive(false);
            }
        }
    }
    #endregion

    //------------------------------------------------------------------------------
    #region 幫會資訊控制
    public void OnClick_MemberData(GameObject iObj)
    {
        MGuildData p = iObj.GetComponent<MGuildData>();
        // The flag and the clicked role ID are stored on Society before the detail request goes
        // out. The GiveWayTo, Appoint, Demote and GetOut handlers later act on this stored role
        // ID, so a member must be clicked first.
        Singleton<Society>.Inst.m_IsOpenGui = true;
        Singleton<Society>.Inst.m_CurClickRoleID = p.m_RoleID;
        Singleton<Friends>.Inst.SendGetDetailInfo(p.m_RoleID, EOpeningUI.Guild, ETeamKind.Non);
    }

    public void OnClick_UpgradeGuild()
    {
        SetOpenFrame(eFrameType.Upgrade);
        // The frame is opened before it is filled from the player's current guild level.
        SetUpgradeData(Singleton<Society>.Inst.m_PlayerGuildData.GuildLv);
    }

    public void OnClick_GoUpgradeGuild()
    {
        Singleton<Society>.Inst.SendUpgradeGuild();
    }

    public void OnClick_ReadAnnc()
    {
        SetOpenFrame(eFrameType.ReadAnnc);
    }

    public void OnClick_EditAnnc()
    {
        SetOpenFrame(eFrameType.EditAnnc);
    }

    public void OnClick_GoEditAnnc()
    {

        // Empty input is ignored silently, with no message and no packet.
        if (string.IsNullOrEmpty(m_InputAnnce.value))
        {
            return;
        }

        // Text longer than 40 by TextChecker.GetLength is rejected with a centre message instead
        // of being sent.
        if (TextChecker.GetLength(m_InputAnnce.value) > 40)
        {
            UIs.AddCenterMessage(Text.Get(510115), false);
            return;
        }


        Packet p = new Packet();
        // The packet carries only the new announcement string.
        p.Add(m_InputAnnce.value);

        ClientSocket.Send((byte)PACKET_TYPE.GUILD_REQUEST, (byte)PACKET_GUILD_TYPE.EDIT_ANNOUNCEMENT_REQUEST, p, true, true);
    }

    public void OnClick_EditInfo()
    {
        SetOpenFrame(eFrameType.EditInfo);
    }

    public void OnCLick_GoEditInfo()
    {
        // Same checks as the announcement edit, but with a 20 limit and its own message text.
        if (string.IsNullOrEmpty(m_InputInfo.value))
        {
            return;
        }
        if (TextChecker.GetLength(m_InputInfo.value) > 20)
        {
            UIs.AddCenterMessage(Text.Get(510023), false);
            return;
        }

        Packet p = new Packet();
        p.Add(m_InputInfo.value);

        ClientSocket.Send((byte)PACKET_TYPE.GUILD_REQUEST, (byte)PACKET_GUILD_TYPE.EDIT_ANNOUNCEMENT_TYPE_REQUEST, p, true, true);
    }

    public void OnClick_LeaveGuild()
    {
        SetOpenFrame(eFrameType.LeaveGuild);
    }

    public void OnClick_LeaveGuildYes()
    {
        Singleton<Society>.Inst.SendLeaveGuild();
    }

    public void OnClick_Cancel()
    {
        // Cancelling either edit dialog returns to the read view and clears both edit inputs.
        // Cancelling any other dialog closes the whole container.
        switch (m_CurOpenFrame)
        {
            case eFrameType.EditAnnc:
            case eFrameType.EditInfo:
                SetOpenFrame(eFrameType.ReadAnnc);
                m_InputAnnce.value = string.Empty;
                m_InputInfo.value = string.Empty;
                break;
            default:
                m_FrameObj.SetActive(false);
                break;
        }

    }
    #endregion

    //------------------------------------------------------------------------------
    #region 幫員數值調整
    public void OnClick_GiveWayTo()
    {

        // Kind 1 is stored on Society and then sent with the role ID recorded by
        // OnClick_MemberData; Appoint and Demote follow the same pattern with kinds 2 and 3.
        Singleton<Society>.Inst.m_CurChangeKind = 1;
        Singleton<Society>.Inst.SendCareerChange(Singleton<Society>.Inst.m_CurChangeKind, Singleton<Society>.Inst.m_CurClickRoleID);

    }

    public void OnClick_Appoint()
    {

        Singleton<Society>.Inst.m_CurChangeKind = 2;
        Singleton<Society>.Inst.SendCareerChange(Singleton<Society>.Inst.m_CurChangeKind, Singleton<Society>.Inst.m_CurClickRoleID);
    }

    public void OnClick_Demote()
    {

        Singleton<Society>.Inst.m_CurChangeKind = 3;
        Singleton<Society>.Inst.SendCareerChange(Singleton<Society>.Inst.m_CurChangeKind, Singleton<Society>.Inst.m_CurClickRoleID);

    }

    public void OnClick_GetOut()
    {

        // Uses the role ID recorded by the last OnClick_MemberData.
        Singleton<Society>.Inst.SendGetOutMyGuild(Singleton<Society>.Inst.m_CurClickRoleID);


    }
    #endregion

    //------------------------------------------------------------------------------
    #region 幫會留言板
    public void InitMassageLoop()
    {

        // Message rows use a gap of 7 instead of the member list's 5.
        MAX_MESSAGE_TABLE_H = m_SpriteMessage.height + 7;
        m_MessageLoop.Init<MGuildData>(1, 7, new Vector2(0, MAX_MESSAGE_TABLE_H),
            m_MessageTable.transform.localPosition, m_MessageIndexList.Count,
            m_MessageTable.transform, OnSetDataToMessage, ref m_MessageDataList, UIScrollViewEx.eScrollType.Forward);

    }

    public void UpdateMassageList()
    {
        m_MessageIndexList.Clear();
        // Only the Count of this list drives the row count; OnSetDataToMessage looks data up by
        // display position.
        m_MessageIndexList = Singleton<Society>.Inst.GetMessageIndexList();

        m_MessageLoop.RsInit(m_MessageIndexList.Count);
    }

    public void OnSetDataToMessage(int iIndex, int iAyID)
    {

        MGuildData message = m_MessageLoop.GetObject(iAyID).GetComponent<MGuildData>();
        if (message.m_LabName == null)
            message.InitMessage();

        if (iIndex < m_MessageIndexList.Count)
        {
            // The display position itself is passed to GetMessageData, unlike the member and apply
            // lists, which translate it through their index lists.
            GuildMessageBoardData data = Singleton<Society>.Inst.GetMessageData(iIndex);

            message.SetMessageData(data);
            message.gameObject.SetActive(true);
        }
        else
        {
            message.gameObject.SetActive(false);
        }

    }

    public void OnClick_SendMessage()
    {
        if (string.IsNullOrEmpty(m_InputContent.value))
            return;

        if (TextChecker.GetLength(m_InputContent.value) > 40)
        {
            UIs.AddCenterMessage(Text.Get(510116), false);
            return;
        }

        Packet p = new Packet();
        p.Add(m_InputContent.value);

        ClientSocket.Send((byte)PACKET_TYPE.GUILD_REQUEST, (byte)PACKET_GUILD_TYPE.GET_GUILD_MESSAGE_BOARD_FAIL, p, true, true);

        // The input is cleared right after sending, whatever the reply turns out to be.
        m_InputContent.value = string.Empty;

    }
    #endregion

    //------------------------------------------------------------------------------

    #region 幫會申請管理
    public void UpdateAppllyRedDot()
    {
        // The red dot is shown whenever there is at least one pending application in the current
        // list.
        if (m_ApplygeIndexList.Count != 0)
            m_ApplyRedDot.SetActive(true);
        else
            m_ApplyRedDot.SetActive(false);
    }


    public void UpdateUpgradRedDot()
    {
        // Members without boss rights and guilds at max level never see the dot, and the
        // next-level lookup below is skipped for them.
        if (!Singleton<Society>.Inst.IsBossOrSecBoss() || Singleton<Society>.Inst.IsGuildMaxLv())
        {
            m_UpgradRedDot.SetActive(false);
            return;
        }

        ushort NextGuildLv = (ushort)(Singleton<Society>.Inst.m_PlayerGuildData.GuildLv + 1);
        OrganizeData nextD = Singleton<Society>.Inst.GetOrganizeData(NextGuildLv);

        // A strictly greater test: with reputation 1000 and GuildDevelope 1000 the dot stays
        // hidden, and at 1001 it shows.
        if (Singleton<Society>.Inst.GetReputationNum() > nextD.GuildDevelope)
        {
            m_UpgradRedDot.SetActive(true);
        }
        else
        {
            m_UpgradRedDot.SetActive(false);

        }
    }


    public void InitApplyLoop()
    {
        // Apply rows use the sprite height with no gap, and 6 instead of 7 as the second Init
        // argument.
        MAX_APPLY_TABLE_H = m_SpriteApply.height;
        m_ApplyLoop.Init<MGuildData>(1, 6, new Vector2(0, MAX_APPLY_TABLE_H),
            m_ApplyTable.transform.localPosition, m_ApplygeIndexList.Count,
            m_ApplyTable.transform, OnSetDataToApply, ref m_m_ApplyDataList, UIScrollViewEx.eScrollType.Forward);
    }


    public void UpdataApplyList()
    {
        m_ApplygeIndexList.Clear();
        m_ApplygeIndexList = Singleton<Society>.Inst.GetApplyIndexList();

        // The red dot is refreshed from the newly assigned list, so it tracks each re-fetch.
        m_ApplyLoop.RsInit(m_ApplygeIndexList.Count);

        UpdateAppllyRedDot();
    }

    public void OnSetDataToApply(int iIndex, int iAyID)
    {

        MGuildData apply = m_ApplyLoop.GetObject(iAyID).GetComponent<MGuildData>();
        if (apply.m_LabName == null)
            apply.InitApply();

        if (iIndex < m_ApplygeIndexList.Count)
        {
            GuildCheckApplyData data = Singleton<Society>.Inst.GetApplyData(m_ApplygeIndexList[iIndex]);

            apply.SetApplyData(data);
            apply.gameObject.SetActive(true);
        }
        else
        {
            apply.gameObject.SetActive(false);

        }

    }

    public void OnClick_Agree(GameObject iObj)
    {
        // When the guild is already full, nothing is sent; the player is told, and the application
        // list is requested again.
        if (Singleton<Society>.Inst.IsMemberFull())
        {
            UIs.AddCenterMessage(Text.Get(510045), false);
            Singleton<Society>.Inst.SendApplyList();
            return;
        }

        MGuildData x = iObj.GetComponent<MGuildData>();

        Packet p = new Packet();
        // The payload order is the apply index and then the role ID, and OnClick_Deny sends the
        // same two fields.
        p.Add(x.m_ApplyIndex);
        p.Add(x.m_RoleID);
        ClientSocket.Send((byte)PACKET_TYPE.GUILD_REQUEST, (byte)PACKET_GUILD_TYPE.AGREE_GUILD_REQUEST, p, true, true);
    }

    public void OnClick_Deny(GameObject iObj)
    {
        MGuildData x = iObj.GetComponent<MGuildData>();
        Packet p = new Packet();
        p.Add(x.m_ApplyIndex);
        p.Add(x.m_RoleID);
        ClientSocket.Send((byte)PACKET_TYPE.GUILD_REQUEST, (byte)PACKET_GUILD_TYPE.REFUSE_GUILD_REQUEST, p, true, true);
    }
    #endregion

    //------------------------------------------------------------------------------
    #region 幫會排名
    private void InitRankLoop()
    {
        MAX_RANK_TABLE_H = m_SpriteRank.height + 7;
        // The ranking scroll view is sized from m_RankList and filled by OnSetDataToRank2,
        // straight from the server rank entries.
        m_RankLoop.Init<MGuildData>(1, 6, new Vector2(0, MAX_RANK_TABLE_H),
            m_RankTable.transform.localPosition, m_RankList.Count,
            m_RankTable.transform, OnSetDataToRank2, ref m_RankDataList, UIScrollViewEx.eScrollType.Forward);
    }

    public void UpdateRankList()
    {
        // This keeps a reference to Society's list rather than copying it, so later changes to
        // that list show up here on the next row refresh.
        m_RankList = Singleton<Society>.Inst.m_GuildRankList;
        
        m_RankLoop.RsInit(m_RankList.Count);
    }

    int SortByGuild(ushort iIndexa, ushort iIndexb)
    {
        ServerGuildData a = Singleton<Society>.Inst.GetServerGuildData(iIndexa);
        ServerGuildData b = Singleton<Society>.Inst.GetServerGuildData(iIndexb);
        if (a == null || b == null)
            return 0;

        if (a.GuildLv > b.GuildLv)
            return -1;
        else if (a.GuildLv < b.GuildLv)
            return 1;

        if (a.MemberNum > b.MemberNum)
            return -1;
        else if (a.MemberNum < b.MemberNum)
            return 1;

        if (a.GuildID < b.GuildID)
            return -1;
        else if (a.GuildID > b.GuildID)
            return 1;

        return 0;
    }

    public void OnSetDataToRank(int iIndex, int iAyID)
    {
        MGuildData rank = m_RankLoop.GetObject(iAyID).GetComponent<MGuildData>();
        if (rank.m_LabName == null)
            rank.InitServerGuild();

        if (iIndex < m_RankIndexList.Count)
        {
            ServerGuildData data = Singleton<Society>.Inst.GetServerGuildData(m_RankIndexList[iIndex]);

            rank.SetGuildData(data);
            // The displayed rank is one-based: display position 0 is rank 1.
            rank.m_RankNum = iIndex + 1;
            rank.gameObject.SetActive(true);
        }
        else
        {
            rank.gameObject.SetActive(false);
        }
    }

    public void OnSetDataToRank2(int iIndex, int iAyID)
    {
        MGuildData rank = m_RankLoop.GetObject(iAyID).GetComponent<MGuildData>();
        if (rank.m_LabName == null)
            rank.InitServerGuild();

        // Rows read ServerGuildRankData directly from m_RankList, with no index translation.
        if (iIndex < m_RankList.Count)
        {
            ServerGuildRankData data = m_RankList[iIndex];

            rank.SetRankData(data);
            rank.m_RankNum = iIndex + 1;
            rank.gameObject.SetActive(true);
        }
        else
        {
            rank.gameObject.SetActive(false);

        }
    }

    public void SetRank(string iCurRank)
    {

    }
    #endregion

    //------------------------------------------------------------------------------
    //初始化公會資訊介面
    public void UpdateUI()
    {
        // Opening the Info tab already refreshes guild info and members through UpdateTabUI; the
        // calls below then refresh every tab's data as well.
        SetOpenTab(eGuildInfoTab.Info);

        UpdateGuildInfo();
        UpdateMemberList();
        UpdataApplyList();
        UpdateRankList();
        UpdateMassageList();

        SetInfoBtn();

        // The upgrade entry object is visible only while the guild is below max level.
        if (!Singleton<Society>.Inst.IsGuildMaxLv())
        {
            m_PlusObj.SetActive(true);
        }
        else
        {
            if (m_PlusObj != null)
                m_PlusObj.SetActive(false);
        }

        // The red dot is re-evaluated after SetInfoBtn, and it depends on the player's rank as
        // well as the guild level.
        UpdateUpgradRedDot();
    }

    public void InitAllTabLoop()
    {
        // Each Init passes its list's current count; the Update methods later reset the row counts
        // through RsInit.
        InitMemberLoop();
        InitMassageLoop();
        InitRankLoop();
        InitApplyLoop();
    }

    #region TAB事件控制
    public void SetOpenTab(eGuildInfoTab iTab)
    {
        // Button colours are set first, then the content panel whose index matches the tab is
        // activated, then that tab's data is refreshed.
        SetTabBtnState(iTab);

        //設置頁籤控制
        for (int i = 0; i < m_UIObjAry.Length; ++i)
        {
            if (i == (byte)iTab)
            {
                m_UIObjAry[i].SetActive(true);
            }
            else
            {
                m_UIObjAry[i].SetActive(false);
            }
        }

        UpdateTabUI(iTab);
    }

    public void SetTabBtnState(eGuildInfoTab iTab)
    {
        for (int i = 0; i < m_TabBtnAry.Length; ++i)
        {
            if (i == (byte)iTab)
            {
                //設定開頁狀態
                m_TabBtnAry[i].defaultColor = new Color(1f, 1f, 1f, 1f);
                m_TabBtnAry[i].hover = new Color(1f, 1f, 1f, 1f);
                // The tween is disabled before the sprite is set to white, so the tween does not
                // keep recolouring the active tab.
                m_TabBtnAry[i].tweenTarget.GetComponent<TweenColor>().enabled = false;
                m_TabBtnAry[i].tweenTarget.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
                m_TabLabelAry[i].color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                // Inactive tabs get fully transparent button colours and a brown label (139, 109,
                // 79).
                m_TabBtnAry[i].defaultColor = new Color(1f, 1f, 1f, 0f);
                m_TabBtnAry[i].hover = new Color(1f, 1f, 1f, 0f);
                m_TabLabelAry[i].color = new Color32(139, 109, 79, 255);
            }
        }
    }


    public void UpdateTabUI(eGuildInfoTab iTab)
    {
        switch (iTab)
        {
            case eGuildInfoTab.Info:
                UpdateGuildInfo();
                // Passing true rebuilds the member scroll view through RsInit rather than just
                // changing its count.
                UpdateMemberList(true);
                break;
            case eGuildInfoTab.Apply:
                UpdataApplyList();
                break;
            case eGuildInfoTab.Board:
                UpdateMassageList();
                break;
            case eGuildInfoTab.Rank:
                // Nothing is refreshed here for Rank; the rank rows change only when
                // UpdateRankList runs.
                break;
            default:
                break;
        }
    }

    public void OnClick_TabApply()
    {
        SetOpenTab(eGuildInfoTab.Apply);
    }

    public void OnClick_TabInfo()
    {
        SetOpenTab(eGuildInfoTab.Info);
    }

    public void OnClick_TabBorad()
    {
        SetOpenTab(eGuildInfoTab.Board);
        // The tab is shown with the cached messages first, and a fresh message-board request is
        // sent after that.
        Singleton<Society>.Inst.SendGetMessageBoard();
    }

    public void OnClick_TabRank()
    {
        SetOpenTab(eGuildInfoTab.Rank);
        // The tab is shown first, and a fresh ranking request is sent to the server after that.
        Singleton<Society>.Inst.Send_GuildRank();
    }


    public void OnClick_SearchGuild()
    {
        if (string.IsNullOrEmpty(m_InputSearch.value))
            return;
    }

    #endregion
    //------------------------------------------------------------------------------
}
