/*
 * Keeps the client's copy of the player's guild, the server's guild list, the apply list, the
 * message board and the guild buildings, and sends the guild requests that refresh them. Send
 * methods build a Packet and pass it to ClientSocket, under C2G_RANK for the rank request and
 * C2G_GUILD for the rest. Set and Update methods read replies field by field in a fixed order and
 * replace or patch the shared lists; where they redraw, they do so only while UISociety is
 * visible. Full snapshots rebuild whole collections, while the Update methods apply one change
 * chosen by a leading type byte. Query helpers read this state to work out careers, limits,
 * red-dot counts and building lookups against the Data tables.
 */
using UnityEngine;

using System.Collections.Generic;
using System;

/// <summary>
/// Derives from Singleton&lt;Society&gt;, and many members reach the shared state through
/// Singleton&lt;Society&gt;.Inst rather than through this.
/// </summary>
public class Society : Singleton<Society>
{
    public GuildActivityMessionData m_Mession;

    private bool m_IsRestartGuildActivity = false;
    /// <summary>
    /// Setting true re-requests the gather-ground headcount, the SING_MEN info and the salary info,
    /// then refreshes the salary panel if UIGuildActivity is open. Setting false only stores the
    /// flag and sends nothing.
    /// </summary>
    public bool IsRestartGuildActivity
    {
        get
        {
            return m_IsRestartGuildActivity;
        }
        set
		{
            m_IsRestartGuildActivity = value;
            if (value)
            {
                // The UI is fetched before the sends, but it is tested only afterwards. The test
                // uses Unity's object truth check, so a null or destroyed UI skips the refresh.
                UIGuildActivity Gui = UIs.GetUI<UIGuildActivity>();
                m_GatherGroundOfPeople.GetSingMenCount();
                
                Packet pak = Packet.GetTemp();
           
                pak.Add((Byte)2);
                ClientSocket.Send((byte)EMessage.C2G_GUILD, (byte)EGuildManager.C2G_SING_MEN_INFO, pak, true, true);
                // Salary info goes out through the Send overload that takes no Packet, so this
                // request carries no payload.
                ClientSocket.Send((byte)EMessage.C2G_GUILD, (byte)ESalaryManager.C2G_GET_SALARY_INFO, true, true);
                if (Gui && Gui.gameObject.activeSelf)
                {
                    UIs.GetUI<UIGuildActivity>().m_ClassSalary.UpDateUI();
                }
            }
        }
    }

	public Salary m_Salary = new Salary();
    public GiveOtherMoneyData m_GiveOtherMoney = new GiveOtherMoneyData();
    public MasterTeachMeData m_MasterTeachMe = new MasterTeachMeData();
    public GuildActivityGatherGroundOfPeopleData m_GatherGroundOfPeople = new GuildActivityGatherGroundOfPeopleData();

    /// <summary>
    /// The activities summed by GetActivityRedPoint; adding an entry here adds it to that red-dot
    /// total.
    /// </summary>
    public EActivityType[] m_ArrayActivity = new EActivityType[] {EActivityType.Salary,EActivityType.GiveOtherMoney,
                                                                  EActivityType.MasterTeachMe, EActivityType.GatherGroundOfPeople }; 
   

    /// <summary>
    /// SetPlayerGuildInfo replaces this object wholesale. m_IsHaveGuild reads its GuildName, so a
    /// null or empty name means the player has no guild.
    /// </summary>
    public PlayerGuildInfo m_PlayerGuildData = new PlayerGuildInfo();//玩家幫會資料
    /// <summary>
    /// Keyed by the server's ushort list index, not by GuildID. Dictionary.Add throws on a
    /// duplicate key, which is why SetServerGuildList clears first and UpdateServerGuildList checks
    /// before adding.
    /// </summary>
    public Dictionary<ushort, ServerGuildData> m_ServerGuilds = new Dictionary<ushort, ServerGuildData>();//服務器幫會列表

    /// <summary>
    /// Entries are matched by their server Index byte for removal and lookup, and by
    /// FriendData.roleId for duplicate checks.
    /// </summary>
    public List<GuildCheckApplyData> m_GuildApplyList = new List<GuildCheckApplyData>();//幫會申請列表
    /// <summary>
    /// Position 0 holds the entry most recently inserted by ReciveSendMessaggeSucess, or the last
    /// record of a SetMessageBoard packet.
    /// </summary>
    public List<GuildMessageBoardData> m_MessageList = new List<GuildMessageBoardData>();//公告欄
    public List<ServerGuildRankData> m_GuildRankList = new List<ServerGuildRankData>();//幫會職位排名(N)
    /// <summary>
    /// IsAllBuildSameWithGuildLv, IsHaveBuildOpen and GetBuildLv read this list. Most other
    /// building helpers read m_PlayerGuildData.BuildDataList directly.
    /// </summary>
    public List<ServerBuildData> m_CurBuildDataList = new List<ServerBuildData>();//建築列表

    public bool m_IsHaveGuild
    {
        get { return !String.IsNullOrEmpty(m_PlayerGuildData.GuildName); }
    }

    public Byte MAX_BUILD_COUNT = 32;
    public Byte CREAT_LIMIT_LV = 15;
    private Byte MAX_GUILD_LV = 10;

    public bool m_IsOpenGui = false;

    public byte m_CurChangeKind = 0;//客戶端新增，現在改變的關鍵數字
    public uint m_CurClickRoleID = 0;
    /// <summary>
    /// SetGuildApplyList sets this to true, but only when the apply list arrives while UISociety is
    /// visible.
    /// </summary>
    public bool m_IsRead_Apply;
    public bool m_IsRead_Message;
    public bool m_IsRead_Rank;
    public bool m_IsOpenBagFromGuild;
    public bool m_IsOpenActivity;
    public bool m_IsOpenBuyCash;
    public bool m_IsOpenTutorial;
    public bool m_IsOpenBag;
    public EGuildChildUIType m_OpenType;
    /// <summary>
    /// True after SendGetGuildInfo and false after GetServerGuildData. Both methods send the same
    /// guild-info request, and this flag is the only client-side difference between them.
    /// </summary>
    public bool m_IsOpenUI;
    public EGuildChildUIType m_SelectGuildType;
    public EWhereToGuild m_CurFromUI;
    public MBuildData m_RecoreBuildData;
    /// <summary>
    /// UpdatePlayerGuildInfo type 9 passes this tab to the build page when building data is
    /// refreshed.
    /// </summary>
    public EBuildTab m_CurBuildTab;
    /// <summary>
    /// Used by UpdateDataFromServer as a 1-based index into guildActivityRewardData, so it must be
    /// at least 1 before a building update arrives; a value of 0 would index position -1.
    /// </summary>
    public int RecordUpgradTypeId;

    /// <summary>
    /// Records the child page and the entry point, and marks the request as a UI open, before
    /// sending the empty guild-info request. With the defaults it targets the Info page from the
    /// main entry.
    /// </summary>
    public void SendGetGuildInfo(EGuildChildUIType iGuildType = EGuildChildUIType.Info, EWhereToGuild iWhereToGuild=EWhereToGuild.Main)
    {
        m_IsOpenUI = true;
        m_SelectGuildType = iGuildType;
        m_CurFromUI = iWhereToGuild;
        ClientSocket.Send((byte)EMessage.C2G_GUILD, (byte)EGuildManager.C2G_GET_GUILD_INFO, new Packet(), true, true);
    }

    /// <summary>
    /// The same request as SendGetGuildInfo, but skipped entirely when the role's m_GuildId is 0.
    /// It leaves m_SelectGuildType and m_CurFromUI as they were and clears m_IsOpenUI.
    /// </summary>
    public void GetServerGuildData()
    {
        if (Singleton<Role>.Inst.roleData.m_GuildId == 0)
            return;

        m_IsOpenUI = false;
        ClientSocket.Send((byte)EMessage.C2G_GUILD, (byte)EGuildManager.C2G_GET_GUILD_INFO, new Packet(), true, true);
    }

    /// <summary>
    /// Refuses with centre message 510183 when a guild is already loaded. Otherwise it writes the
    /// ushort list index and then the uint guild id, and the receiver depends on that order.
    /// </summary>
    public void Send_ApplyGuild(ushort iGuildIndex, uint iGuildId )
    {
        if (m_IsHaveGuild)
        {
            UIs.AddCenterMessage(Text.Get(510183), false);
            return;
        }
        Packet pak = new Packet();
        pak.Add(iGuildIndex);
        pak.Add(iGuildId);
        ClientSocket.Send((byte)EMessage.C2G_GUILD, (byte)EGuildManager.C2G_APPLY_GUILD, pak, true, true);
    }

    /// <summary>
    /// Goes to the rank service (C2G_RANK) rather than the guild service, with the literal 6 as its
    /// only payload.
    /// </summary>
    public void Send_GuildRank()
    {
        Packet pak = new Packet();
        pak.Add(6);
        ClientSocket.Send((byte)EMessage.C2G_RANK, (byte)ERankManager.C2G_GET_RANK_LIST, pak, true, true);
	}

	public void SendGetServerGuildList()
	{
		ClientSocket.Send((byte)EMessage.C2G_GUILD, (byte)EGuildManager.C2G_GET_LIST, new Packet(), true, true);
	}

	/// <summary>
	/// Same guard, same field order and same request as Send_ApplyGuild, so any change to the wire
	/// layout has to be made in both.
	/// </summary>
	public void SendApplyGuild(ushort iGuildIndex, uint iGuildId)
	{
		if (m_IsHaveGuild)
		{
			UIs.AddCenterMessage(Text.Get(510183), false);
			return;
		}
		Packet pak = new Packet();
		pak.Add(iGuildIndex);
		pak.Add(iGuildId);
		ClientSocket.Send((byte)EMessage.C2G_GUILD, (byte)EGuildManager.C2G_APPLY_GUILD, pak, true, true);
	}


	/// <summary>
	/// The max-level check runs first, so a guild at level 10 or above gets message 510184 instead
	/// of 510114. IsCanUpgradGuild would also fail at that level, which would otherwise show
	/// 510114.
	/// </summary>
	public void SendUpgradeGuild()
	{
		if (IsGuildMaxLv())
		{
			UIs.AddCenterMessage(Text.Get(510184), false);
			return;
		}

		if (!IsCanUpgradGuild())
		{
			UIs.AddCenterMessage(Text.Get(510114), false);
			return;
		}

        ClientSocket.Send((byte)EMessage.C2G_GUILD, (byte)EGuildManager.C2G_UPGRADE_GUILD, true, true);
	}

    /// <summary>
    /// With a guild, refreshes the red-dot state of three activities. The counts from the first two
    /// calls are discarded, and the dot is set only when the MasterTeachMe call returns something
    /// other than -9999. Without a guild, the dot is set directly.
    /// </summary>
    public void SetGuildRedPoint(Transform iRedPoint, ERedDotInfo iRedDotInfo, bool iFromClient)
    {
        if (Singleton<Society>.Inst.m_IsHaveGuild)
        {
            Singleton<RedDotMessage>.Inst.SetActivityRedPoint(EActivityType.GiveOtherMoney, iFromClient);
            Singleton<RedDotMessage>.Inst.SetActivityRedPoint(EActivityType.Salary, iFromClient);
            int iRedDotCount = Singleton<RedDotMessage>.Inst.SetActivityRedPoint(EActivityType.MasterTeachMe, iFromClient);
            if (iRedDotCount != -9999)
            {
                Singleton<RedDotMessage>.Inst.SetRedDot(iRedPoint, iRedDotInfo, false);
            }
        }
        else
        {
            Singleton<RedDotMessage>.Inst.SetRedDot(iRedPoint, iRedDotInfo, false);
        }
    }

    /// <summary>
    /// Does nothing for a role absent from the loaded member list. Otherwise it sends the new
    /// career kind, the member's server Index byte and the role id, in that order.
    /// </summary>
    public void SendCareerChange(Byte ikind, uint iRoldId)
    {
        if (!Singleton<Society>.Inst.IsPlayerGuildHaveMember(iRoldId)) { return; }

        int iIndex = Singleton<Society>.Inst.GetPlayerGuildMemberIndex(iRoldId);
        GuildMemberData data = Singleton<Society>.Inst.m_PlayerGuildData.GuildMemberList[iIndex];

        Packet pak = new Packet();
        pak.Add(ikind);
        pak.Add(data.Index);
        pak.Add(iRoldId);
        ClientSocket.Send((byte)EMessage.C2G_GUILD, (byte)EGuildManager.C2G_SET_GUILD_CAREER, pak, true, true);//幫會權限變更
    }

    /// <summary>
    /// The caller must pass a role that is in GuildMemberList. A missing role gives index -1, and
    /// indexing the list with -1 throws ArgumentOutOfRangeException before anything is sent.
    /// </summary>
    public void SendGetOutMyGuild(uint iRoleID)
    {
        int iIndex = Singleton<Society>.Inst.GetPlayerGuildMemberIndex(iRoleID);
        GuildMemberData data = Singleton<Society>.Inst.m_PlayerGuildData.GuildMemberList[iIndex];
        Packet pak = new Packet();
        pak.Add(data.Index);
        pak.Add(iRoleID);
        ClientSocket.Send((byte)EMessage.C2G_GUILD, (byte)EGuildManager.C2G_GET_OUT_GUILD, pak, true, true);
    }

    public void SendGetMessageBoard()
    {
        ClientSocket.Send((byte)EMessage.C2G_GUILD, (byte)EGuildManager.C2G_GET_MESSAGE_BAORD, new Packet(), true, true);
    }

    /// <summary>
    /// Reads a byte count, so at most 255 records, then reads that many records one after another.
    /// The list is then reversed, so the packet's last record ends up at index 0, the same end
    /// ReciveSendMessaggeSucess inserts at.
    /// </summary>
    public void SetMessageBoard(Packet ipacket)
    {
        byte count = ipacket.Get<Byte>(0);
        m_MessageList.Clear();
        for (int i=0;i< count;++i)
        {
            GuildMessageBoardData onedata = ReciveOneMessaggeBoardData(ipacket);
            m_MessageList.Add(onedata);           
        }
        m_MessageList.Reverse();
        UISociety Gui = UIs.GetUI<UISociety>();
        if (Gui != null && Gui.isVisible)
        {
            Gui.m_GuildInfoUI.UpdateMassageList();
        }
    }

    /// <summary>
    /// Inserts at the front, then drops the last entry only when the list already held 20 or more.
    /// The count never grows past its old size once it reaches 20. Example: a list of 20 stays at
    /// 20, a list of 25 from SetMessageBoard stays at 25, and a list of 7 grows to 8.
    /// </summary>
    public void ReciveSendMessaggeSucess(Packet packet)
    {
        GuildMessageBoardData data=ReciveOneMessaggeBoardData(packet);
        if(m_MessageList.Count>=20)
        {
            m_MessageList.Insert(0,data);
            m_MessageList.RemoveAt(m_MessageList.Count - 1);
        }
        else
        {
            m_MessageList.Insert(0, data);
        }
        UISociety Gui = UIs.GetUI<UISociety>();
        if (Gui != null && Gui.isVisible)
        {
            Gui.m_GuildInfoUI.UpdateMassageList();
        }
    }

    /// <summary>
    /// Reads role id, name, content and six time bytes in that order. SetMessageBoard calls this
    /// repeatedly on one packet, with each record starting where the previous one ended, so the
    /// read order must match the server's layout exactly.
    /// </summary>
    public GuildMessageBoardData ReciveOneMessaggeBoardData(Packet ipacket)
    {
        GuildMessageBoardData data = new GuildMessageBoardData()
        {
            roleId = ipacket.Get<uint>(0),
            name = ipacket.Get<string>(string.Empty),
            content = ipacket.Get<string>(string.Empty),
            Year = ipacket.Get<Byte>(0),
            Mon = ipacket.Get<Byte>(0),
            Day = ipacket.Get<Byte>(0),
            Hour = ipacket.Get<Byte>(0),
            Min = ipacket.Get<Byte>(0),
            Sec = ipacket.Get<Byte>(0)
        };
        return data;
    }

    /// <summary>
    /// Reads a full snapshot into a fresh PlayerGuildInfo and swaps it in only after every field is
    /// read. Members and buildings each come after their own count, and those counts are both
    /// stored and used as loop bounds.
    /// </summary>
    public void SetPlayerGuildInfo(Packet packet)
    {
        PlayerGuildInfo iData = new PlayerGuildInfo();
        iData.GuildId = packet.Get<uint>(0);
        iData.GuildName = packet.Get<string>(String.Empty);
        iData.GuildLv = packet.Get<ushort>(0);
        iData.GuildReputation = packet.Get<uint>(0);
        iData.GuildAnnce = packet.Get<string>(String.Empty);
        iData.GuildShortInfo = packet.Get<string>(String.Empty);
        iData.GuildMemberCount = packet.Get<ushort>(0);
        for (int i = 0; i < iData.GuildMemberCount; ++i)
        {
            GuildMemberData memberdata = new GuildMemberData();
            memberdata.Index = packet.Get<Byte>(0);
            memberdata.GuildCareer = packet.Get<EGuildCareer>((EGuildCareer)3);
            FriendSaveData pakData;
            // AnalysePacket consumes this member's friend record from the same packet, so it must
            // stay between the career read and the next member's Index byte.
            FriendSaveData.AnalysePacket(packet, out pakData);
            memberdata.FriendData = pakData;
            iData.GuildMemberList.Add(memberdata);
        }
        iData.BuildCount = packet.Get<Byte>(0);
        for (int i = 0; i < iData.BuildCount; ++i)
        {
            ServerBuildData buidData = new ServerBuildData();
            buidData.m_KindNum = packet.Get<Byte>(0);
            buidData.m_Level = packet.Get<Byte>(0);
            buidData.m_Exp = packet.Get<uint>(0);
            iData.BuildDataList.Add(buidData);
        }
        // The list object is shared, not copied, so later in-place edits to BuildDataList, such as
        // UpdatePlayerGuildInfo type 9, also show up in m_CurBuildDataList.
        m_CurBuildDataList = iData.BuildDataList;
        m_PlayerGuildData = iData;
        // Runs after the swap because SortGuildMember sorts m_PlayerGuildData's list, not iData's.
        SortGuildMember();
        UISociety Gui = UIs.GetUI<UISociety>();
        if (Gui != null && Gui.isVisible)
        {
            Gui.UpdateUI(EGuildChildUIType.Info);
        }
    }

    /// <summary>
    /// Applies one change. Type 0 removes the guild at the index if present. Type 1 reads a full
    /// record and adds it only when the index is unused, so a record for an existing index is read
    /// and discarded and the old entry stays. Any other type changes nothing, but the list and rank
    /// views still redraw.
    /// </summary>
    public void UpdateServerGuildList(Packet ipacket)
    {
        byte type = ipacket.Get<Byte>(0);
        ushort index = ipacket.Get<ushort>(0);
        switch (type)
        {
            case 0:
                if (IsCheckHaveGuildData(index))
                {
                    m_ServerGuilds.Remove(index);
                }
                break;
            case 1:
                ServerGuildData serverGuildData = new ServerGuildData();
                serverGuildData.GuildID = ipacket.Get<uint>(0);
                serverGuildData.GuildName = ipacket.Get<string>(String.Empty);
                serverGuildData.GuildLv = ipacket.Get<ushort>(0);
                serverGuildData.BossName = ipacket.Get<string>(String.Empty);
                serverGuildData.MemberNum = ipacket.Get<Byte>(0);

                serverGuildData.Prestige = ipacket.Get<uint>(0);
                serverGuildData.Year = ipacket.Get<Byte>(0);
                serverGuildData.Mon = ipacket.Get<Byte>(0);
                serverGuildData.Day = ipacket.Get<Byte>(0);
                serverGuildData.Hour = ipacket.Get<Byte>(0);
                serverGuildData.Min = ipacket.Get<Byte>(0);
                serverGuildData.Sec = ipacket.Get<Byte>(0);

                serverGuildData.ShortInfo = ipacket.Get<string>(String.Empty);
                // Keeps Dictionary.Add from throwing on an index that is already present.
                if (!IsCheckHaveGuildData(index))
                {
                    m_ServerGuilds.Add(index, serverGuildData);
                }
                break;
        }
        UISociety Gui = UIs.GetUI<UISociety>();
        if (Gui != null && Gui.isVisible)
        {
            Gui.m_GuildListUI.UpdateUI();
            Gui.m_GuildInfoUI.UpdateRankList();
        }
    }

    /// <summary>
    /// Clears the dictionary, then rebuilds it from a ushort count. Each record starts with its
    /// index key, followed by the same field order that type 1 uses in UpdateServerGuildList. A
    /// repeated index within one packet would make Dictionary.Add throw partway through.
    /// </summary>
    public void SetServerGuildList(Packet iPacket)
    {
        m_ServerGuilds.Clear();
        ushort iCount = iPacket.Get<ushort>(0);
        for (int i = 0; i < iCount; ++i)
        {
            ushort index = iPacket.Get<ushort>(0);
            ServerGuildData data = new ServerGuildData();
            data.GuildID = iPacket.Get<uint>(0);
            data.GuildName = iPacket.Get<string>(String.Empty);
            data.GuildLv = iPacket.Get<ushort>(0);
            data.BossName = iPacket.Get<string>(String.Empty);
            data.MemberNum = iPacket.Get<Byte>(0);
            data.Prestige = iPacket.Get<uint>(0);

            data.Year = iPacket.Get<Byte>(0);
            data.Mon = iPacket.Get<Byte>(0);
            data.Day = iPacket.Get<Byte>(0);
            data.Hour = iPacket.Get<Byte>(0);
            data.Min = iPacket.Get<Byte>(0);
            data.Sec = iPacket.Get<Byte>(0);

            data.ShortInfo = iPacket.Get<string>(String.Empty);

            m_ServerGuilds.Add(index, data);
        }
        UISociety Gui = UIs.GetUI<UISociety>();
        if (Gui != null && Gui.isVisible)
        {
            Gui.UpdateUI(EGuildChildUIType.GuildList);
            Gui.m_GuildInfoUI.UpdateRankList();
        }
    }

    /// <summary>
    /// Returns without sending unless IsBossOrSecBoss passes for the local role.
    /// </summary>
    public void SendApplyList()
    {
        if (!IsBossOrSecBoss()) { return; }
        ClientSocket.Send((byte)EMessage.C2G_GUILD, (byte)EGuildManager.C2G_APPLY_LIST, new Packet(), true, true);
    }

    /// <summary>
    /// Rebuilds the list from a byte count, where each entry is an Index byte followed by a friend
    /// record. m_IsRead_Apply becomes true only on the branch that redraws the visible apply list.
    /// </summary>
    public void SetGuildApplyList(Packet ipacket)
    {
        m_GuildApplyList.Clear();
        byte count = ipacket.Get<Byte>(0);
        for (int i = 0; i < count; ++i)
        {
            GuildCheckApplyData data = new GuildCheckApplyData();
            data.Index = ipacket.Get<Byte>(0);
            FriendSaveData pakData;
            FriendSaveData.AnalysePacket(ipacket, out pakData);
            data.FriendData = pakData;
            m_GuildApplyList.Add(data);
        }
        UISociety Gui = UIs.GetUI<UISociety>();
        if (Gui != null && Gui.isVisible)
        {
            Singleton<Society>.Inst.m_IsRead_Apply = true;
            Gui.m_GuildInfoUI.UpdataApplyList();
        }
    }

    /// <summary>
    /// Reads the Index byte for both types before branching. Type 1 reads a friend record and skips
    /// it when that role id is already listed, so a repeated application adds nothing. For type 0
    /// the index must be in the list, because GetApplyListIndex returns -1 for a missing one and
    /// RemoveAt(-1) throws.
    /// </summary>
    public void UpdateApplyList(Packet ipacket)
    {
        byte type = ipacket.Get<Byte>(0);
        byte index = ipacket.Get<Byte>(0);
        switch (type)
        {
            case 0:
                int delIndex = GetApplyListIndex(index);
                m_GuildApplyList.RemoveAt(delIndex);
                break;
            case 1:
                GuildCheckApplyData data = new GuildCheckApplyData();
                data.Index = index;
                FriendSaveData pakData;
                FriendSaveData.AnalysePacket(ipacket, out pakData);
                data.FriendData = pakData;
                if (!IsCheckApplyListHaveData(data.FriendData.roleId))
                {
                    Singleton<Society>.Inst.m_GuildApplyList.Add(data);
                }
                break;
        }
        UISociety Gui = UIs.GetUI<UISociety>();
        if (Gui != null && Gui.isVisible)
        {
            Gui.m_GuildInfoUI.UpdataApplyList();
        }
    }

    public void SendLeaveGuild()
    {
        ClientSocket.Send((byte)EMessage.C2G_GUILD, (byte)EGuildManager.C2G_LEAVE_GUILD, new Packet(), true, true);
    }

    /// <summary>
    /// Linear search of the loaded members by role id. Returns EGuildCareer.None when the role is
    /// absent, which also covers the case where no guild is loaded and the list is empty.
    /// </summary>
    public EGuildCareer GetGuildCareer(uint roleID)
    {
        int iIndex = -1;
        iIndex = m_PlayerGuildData.GuildMemberList.FindIndex((GuildMemberData data) => { return data.FriendData.roleId == roleID; });

        if (iIndex >= 0)
        {
            return m_PlayerGuildData.GuildMemberList[iIndex].GuildCareer;
        }
        return EGuildCareer.None;
    }

    public string GetCurDevelope()
    {
        string n=m_PlayerGuildData.GuildReputation.ToString();
        return n;
    }
	/// <summary>
	/// False for the zero career value and for Normal, and true for every other career value.
	/// </summary>
	public bool IsBossOrSecBoss()
    {
		EGuildCareer iCareer = GetGuildCareer(Singleton<Role>.Inst.roleId);
        if (iCareer == 0 || iCareer == EGuildCareer.Normal)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Compares the stored GuildMemberCount, not the list length, with the cap for the current
    /// level. Example: 45 members at a level missing from organizeData meets the fallback cap of 45
    /// and reads as full.
    /// </summary>
    public bool IsMemberFull()
    {
        return m_PlayerGuildData.GuildMemberCount >= GetMaxMemberCount();
    }
    /// <summary>
    /// Uses the literal 10, and IsCanUpgradGuild and SendUpgradeGuild both stop at that level.
    /// </summary>
    public bool IsGuildMaxLv()
    {
        return m_PlayerGuildData.GuildLv >= 10;
    }
    /// <summary>
    /// Looks up the current level in organizeData. A missing level logs an error and returns 45
    /// instead of throwing.
    /// </summary>
    public byte GetMaxMemberCount()
    {
        if (Singleton<Data>.Inst.organizeData.ContainsKey(m_PlayerGuildData.GuildLv))
        {
            return Singleton<Data>.Inst.organizeData[m_PlayerGuildData.GuildLv].GuildMemberNum;
        }
        D.LogError("幫會( organizeData )串檔查無等級 = " + m_PlayerGuildData.GuildLv + " 資料");
        return 45;
    }
    /// <summary>
    /// True for any career other than the zero value, Normal and SecondBoss.
    /// </summary>
    public bool IsBoss()
    {
        EGuildCareer iCareer = GetGuildCareer(Singleton<Role>.Inst.roleId);
        if (iCareer == 0 || iCareer == EGuildCareer.Normal || iCareer == EGuildCareer.SecondBoss)
            return false;

        return true;
    }

    public bool IsSceBoss()
    {
        EGuildCareer iCareer = GetGuildCareer(Singleton<Role>.Inst.roleId);
        if (iCareer == EGuildCareer.SecondBoss)
            return true;

        return false;
    }
    /// <summary>
    /// Matches the server-assigned Index byte, not the list position. Returns -1 when no entry has
    /// that Index.
    /// </summary>
    public int GetApplyListIndex(byte idx)
    {
        int iIndex = -1;
        iIndex = m_GuildApplyList.FindIndex((GuildCheckApplyData checkApplyData) => { return checkApplyData.Index == idx; });
        return iIndex;
    }

    public bool IsCheckApplyListHaveData(uint roleID)
    {
        int Index = GetCheckApplyListDataIndex(roleID);
        if (Index >= 0)
        {
            return true;
        }
        return false;
    }

    public bool IsCheckHaveGuildData(ushort iIndex)
    {
        if (m_ServerGuilds.ContainsKey(iIndex))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same search as GetApplyListIndex, but keyed by the applicant's role id. Returns -1 when the
    /// role has not applied.
    /// </summary>
    public int GetCheckApplyListDataIndex(uint roleID)
    {
        int iIndex = -1; 
        iIndex = m_GuildApplyList.FindIndex((GuildCheckApplyData checkApplyData) => { return checkApplyData.FriendData.roleId == roleID; });
        return iIndex;
    }

    public int GetPlayerGuildMemberIndex(uint roleID)
    {
        int iIndex = -1;
        iIndex = m_PlayerGuildData.GuildMemberList.FindIndex((GuildMemberData memberData) => { return memberData.FriendData.roleId == roleID; });
        return iIndex;
    }

    public bool IsPlayerGuildHaveMember(uint roleID)
    {
        int Index = GetPlayerGuildMemberIndex(roleID);
        if (Index >= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns null for an unknown index, while the building lookups further down return new
    /// default objects instead.
    /// </summary>
    public ServerGuildData GetServerGuildData(ushort iIndex)
    {
        return m_ServerGuilds.ContainsKey(iIndex) ? m_ServerGuilds[iIndex] : null;
    }

    /// <summary>
    /// There is no range check, so iIndex must be between 0 and Count-1, which is the range
    /// GetMessageIndexList produces.
    /// </summary>
    public GuildMessageBoardData GetMessageData(int iIndex)
    {
         return m_MessageList[iIndex];
    }

    /// <summary>
    /// Returns the members' server Index bytes in their current sorted order. These are the keys
    /// GetGuildMemberData accepts.
    /// </summary>
    public List<byte> GetMemberIndexList()
    {
        List<byte> list = new List<byte>();
        for (int i = 0; i < m_PlayerGuildData.GuildMemberList.Count; ++i)
        {
            list.Add(m_PlayerGuildData.GuildMemberList[i].Index);
        }
        return list;
    }

    /// <summary>
    /// Orders by career ascending, then by isOnline descending, then by level descending. Example:
    /// with equal careers and equal isOnline, members at levels 20 and 50 sort 50 first. List.Sort
    /// is not stable, so members equal on all three keys can swap places between sorts.
    /// </summary>
    public void SortGuildMember()
    {
        m_PlayerGuildData.GuildMemberList.Sort(delegate(GuildMemberData a, GuildMemberData b)
        {
            if (a.GuildCareer == b.GuildCareer)
            {
                if (a.FriendData.isOnline == b.FriendData.isOnline)
                {
                    return b.FriendData.level.CompareTo(a.FriendData.level);
                }
                else
                {
                    return b.FriendData.isOnline.CompareTo(a.FriendData.isOnline);
                }
            }
            else
            {
                return a.GuildCareer.CompareTo(b.GuildCareer);
            }
        });
    }

    public List<byte> GetApplyIndexList()
    {
        List<byte> list = new List<byte>();
        for (int i = 0; i < m_GuildApplyList.Count; ++i)
        {
            list.Add(m_GuildApplyList[i].Index);
        }
        return list;
    }

    /// <summary>
    /// Message entries have no key of their own, so this returns plain positions. Example: 3
    /// messages give 0, 1, 2.
    /// </summary>
    public List<int> GetMessageIndexList()
    {
        List<int> list = new List<int>();
        for (int i = 0; i < m_MessageList.Count; ++i)
        {
            list.Add(i);
        }
        return list;
    }

    /// <summary>
    /// Returns the first entry whose Index equals iIndex, or null if there is none. Exists and then
    /// Find scan the list twice.
    /// </summary>
    public GuildCheckApplyData GetApplyData(Byte iIndex)
    {
        if (m_GuildApplyList.Exists((GuildCheckApplyData item) => (item.Index == iIndex)))
        {
            return m_GuildApplyList.Find((GuildCheckApplyData item) => (item.Index == iIndex));
        }
        return null;
    }
    /// <summary>
    /// Same pattern as GetApplyData, over the member list and keyed by the server Index byte.
    /// </summary>
    public GuildMemberData GetGuildMemberData(Byte iIndex)
    {
        if (m_PlayerGuildData.GuildMemberList.Exists((GuildMemberData item) => (item.Index == iIndex)))
        {
            return m_PlayerGuildData.GuildMemberList.Find((GuildMemberData item) => (item.Index == iIndex));
        }
        return null;
    }

    public void GetMyGuildRank()
    {
    }
    public string GetGuildAnnce()
    {
        return m_PlayerGuildData.GuildAnnce;
    }

    public string GetGuildInfo()
    {
        return m_PlayerGuildData.GuildShortInfo;
    }

    public string GetGuildMemberCount()
    {
        return m_PlayerGuildData.GuildMemberCount.ToString();
    }

    public string GetReputation()
    {
        return m_PlayerGuildData.GuildReputation.ToString();
    }
    public uint GetReputationNum()
    {
        return m_PlayerGuildData.GuildReputation;
    }
    public string GetGuildLv()
    {
        return m_PlayerGuildData.GuildLv.ToString();
    }
    public ushort GetGuildlvToNum()
    {
        return m_PlayerGuildData.GuildLv;
    }

    /// <summary>
    /// Applies one partial update chosen by the first byte: 1 reads id and name, 2 level, 3
    /// reputation, 6 announcement, 7 short info, 8 the full member list and 9 the building list.
    /// Types 4, 5, 10, 11 and any unknown type read nothing further. Only types 3, 6, 7, 8 and 9
    /// redraw, and only while UISociety is visible.
    /// </summary>
    public void UpdatePlayerGuildInfo(Packet packet)
    {
        // Fetched once up front so each case can test the same reference.
        UISociety Gui = UIs.GetUI<UISociety>();
        Byte type = packet.Get<Byte>(0);
        switch (type)
        {
            case 1:
                m_PlayerGuildData.GuildId = packet.Get<uint>(0);
                m_PlayerGuildData.GuildName = packet.Get<string>(String.Empty);
                break;
            case 2:
                m_PlayerGuildData.GuildLv = packet.Get<ushort>(0);
                break;
            case 3:
                m_PlayerGuildData.GuildReputation = packet.Get<uint>(0);
                if (Gui != null && Gui.isVisible)
                {
                    Gui.m_GuildInfoUI.UpdateReputation();
                }
                break;
            case 4:
                break;
            case 5:
                break;
            case 6:
                m_PlayerGuildData.GuildAnnce = packet.Get<string>(String.Empty);
                if (Gui != null && Gui.isVisible)
                {
                    Gui.m_GuildInfoUI.UpdateAnnce();
                    Gui.m_GuildInfoUI.OnClick_Cancel();
                }
                break;
            case 7:
                m_PlayerGuildData.GuildShortInfo = packet.Get<string>(String.Empty);
                if (Gui != null && Gui.isVisible)
                {
                    Gui.m_GuildInfoUI.UpdateInfo();
                    Gui.m_GuildInfoUI.OnClick_Cancel();
                }
                break;
            // Builds a new list and replaces the old one only after all members are read. The
            // packet count becomes GuildMemberCount, and the members are then re-sorted. The
            // paging popup is closed only on the visible-UI branch.
            case 8:
                List<GuildMemberData> list = new List<GuildMemberData>();
                ushort count = packet.Get<ushort>(0);
                m_PlayerGuildData.GuildMemberCount = count;
                for (int i = 0; i < count; ++i)
                {
                    GuildMemberData data = new GuildMemberData();
                    data.Index = packet.Get<Byte>(0);
                    data.GuildCareer = packet.Get<EGuildCareer>((EGuildCareer)3);
                    FriendSaveData friendData = new FriendSaveData();
                    FriendSaveData.AnalysePacket(packet, out friendData);
                    data.FriendData = friendData;
                    list.Add(data);
                }
                m_PlayerGuildData.GuildMemberList = list;
                SortGuildMember();
                if (Gui != null && Gui.isVisible)
                {
                    Gui.m_GuildInfoUI.UpdateMemberList(false);
                    Gui.m_GuildInfoUI.UpdateGuildInfo();
                    Gui.m_GuildInfoUI.SetInfoBtn();
                    UIs.CloseUI<UIPaging>();
                }
                break;
            // Clears and refills BuildDataList in place rather than replacing it, so
            // m_CurBuildDataList sees the new entries whenever it shares that list object.
            case 9://RecivePacketForBuildData
                m_PlayerGuildData.BuildDataList.Clear();
                ServerBuildData tempData;
                Byte buildCount = packet.Get<Byte>(0);
                m_PlayerGuildData.BuildCount = buildCount;
                for (int i = 0; i < buildCount; ++i)
                {
                    tempData = new ServerBuildData();
                    tempData.m_KindNum = packet.Get<Byte>(0);
                    tempData.m_Level = packet.Get<Byte>(0);
                    tempData.m_Exp = packet.Get<uint>(0);
                    m_PlayerGuildData.BuildDataList.Add(tempData);
                }
                if (Gui != null && Gui.isVisible)
                {
                    Gui.m_GuildBuildUI.UpdateNewData(Singleton<Society>.Inst.m_CurBuildTab);
                }
                break;
            case 10:
                break;

            case 11:
                break;
        }
    }

    /// <summary>
    /// The raw search text is the only payload.
    /// </summary>
    public void SendSearchGuild(String iGuildName)
    {
        Packet pak = new Packet();
        pak.Add(iGuildName);
        ClientSocket.Send((byte)EMessage.C2G_GUILD, (byte)EGuildManager.C2G_SEARCH_GUILD_NAME, pak, true, true);//用關鍵字搜尋幫會名字
    }

    public void SearchGuildResult(ServerGuildData iData)
    {
    }

    /// <summary>
    /// Returns the organizeData row for the level, or a new default OrganizeData when the level is
    /// missing. IsCanUpgradGuild compares reputation against whichever of the two it gets.
    /// </summary>
    public OrganizeData GetOrganizeData(ushort iGuildLv)
    {
        OrganizeData iOrg;
        iOrg = new OrganizeData();
        if (Singleton<Data>.Inst.organizeData.ContainsKey(iGuildLv))
        {
                return Singleton<Data>.Inst.organizeData[iGuildLv];
        }
        return iOrg;
    }

    /// <summary>
    /// Returns the index key and GuildID of the first guild whose name equals iGuildName exactly,
    /// in dictionary enumeration order. When nothing matches, the result keeps the values its
    /// constructor set.
    /// </summary>
    public ClickGuyGuildData GetThisGuyGuildData(String iGuildName)
    {
        ClickGuyGuildData iData = new ClickGuyGuildData();
        foreach (ushort iKey in m_ServerGuilds.Keys)
        {
            if (m_ServerGuilds[iKey].GuildName == iGuildName)
            {
                iData.m_Index = iKey;
                iData.m_Id = m_ServerGuilds[iKey].GuildID;
                return iData;
            }
        }
        return iData;
    }

    /// <summary>
    /// Returns 0 until UIMain exists and also when there is no guild. Otherwise it sums
    /// SetActivityRedPoint over every entry of m_ArrayActivity, passing true each time.
    /// </summary>
    public int GetActivityRedPoint()
    {
        int iCount = 0;
        if (UIs.GetUI<UIMain>() == null)
            return 0;

        if (!Singleton<Society>.Inst.m_IsHaveGuild)
            return 0;

        for (int i = 0; i < Singleton<Society>.Inst.m_ArrayActivity.Length;++i )
        {
            iCount = iCount + Singleton<RedDotMessage>.Inst.SetActivityRedPoint(Singleton<Society>.Inst.m_ArrayActivity[i], true);
 
        }
        return iCount;
    }

    /// <summary>
    /// True when no building in m_CurBuildDataList is below the guild level, including when the
    /// list is empty. Example: a level-3 guild with building levels 3, 4 and 3 gives true, while a
    /// single level-2 building gives false.
    /// </summary>
    public bool IsAllBuildSameWithGuildLv()
    {
        bool isSame = true;
        for (int i = 0; i < m_CurBuildDataList.Count; ++i)
        {
            if (m_CurBuildDataList[i].m_Level < m_PlayerGuildData.GuildLv)
            {
                isSame = false;
                break;
            }
        }
       
        return isSame;
    }

    /// <summary>
    /// Checks at most the first 32 buildings and skips any at level 10. Returns true as soon as the
    /// next level's LimitLv is at most the guild level. Example: a level-4 building in a level-5
    /// guild passes if the level-5 row has LimitLv 5 or less. A missing row yields a new BuildData,
    /// and its LimitLv then decides the result.
    /// </summary>
    public bool IsHaveBuildOpen()
    {
        bool ID = false;
        for (int i = 0; i < m_CurBuildDataList.Count; ++i)
        {
            if (i >= 32)
            {
                break;
            }
            if (m_CurBuildDataList[i].m_Level == 10)
            {
                continue;
            }
            if (GetBuildData(m_CurBuildDataList[i].m_eBuildKind, (byte)(m_CurBuildDataList[i].m_Level + 1)).LimitLv <= m_PlayerGuildData.GuildLv)
            {
                ID = true;
                break;
            }
        }

         return ID;
    }

    /// <summary>
    /// Needs the CanClickBuildUI action flag below 5 as well as at least one upgradeable building.
    /// Once that flag reaches 5, this is false no matter what the buildings are.
    /// </summary>
    public bool IsCanUpgradBuild()
    {
        if (Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, (ushort)ActionFlag.CanClickBuildUI) < 5 && IsHaveBuildOpen())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only careers that pass IsBossOrSecBoss qualify, and only below level 10. Reputation must
    /// strictly exceed the next level's GuildDevelope. Example: at level 3, with the level-4 row
    /// needing 1000, reputation 1000 fails and 1001 passes.
    /// </summary>
    public bool IsCanUpgradGuild()
    {
        if (!Singleton<Society>.Inst.IsBossOrSecBoss() || Singleton<Society>.Inst.IsGuildMaxLv())
        {
            return false;
        }
        ushort guildLv = (ushort)(m_PlayerGuildData.GuildLv + 1);
        OrganizeData iData = GetOrganizeData(guildLv);
        if (GetReputationNum() > iData.GuildDevelope)
        {
            return true;
        }

        return false;
    }

    public bool IsHaveApply()
    {
        if (m_GuildApplyList.Count != 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// False without a guild. Otherwise true when a building can be upgraded, the guild can be
    /// upgraded, or applications are waiting.
    /// </summary>
    public bool IsShowGuildIconRedDot()
    {
        if (!m_IsHaveGuild)
        {
            return false;
        }
        if (IsCanUpgradBuild() || IsCanUpgradGuild() || IsHaveApply())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Counts the same three conditions as IsShowGuildIconRedDot, one each, so the result is
    /// between 0 and 3.
    /// </summary>
    public int GetShowRedDotCount()
    {
        int iCount = 0;
        if (!m_IsHaveGuild)
        {
            return iCount;
        }
        if (IsCanUpgradBuild())
        {
            ++iCount;
        }
        if (IsHaveApply())
        {
            ++iCount;
        }
        if (IsCanUpgradGuild())
        {
            ++iCount;
        }

        return iCount;
    }

    /// <summary>
    /// Returns 101 when there is no guild or no building of that kind, and otherwise the level of
    /// the first match. The kind enum is cast to byte for the comparison with iBuildId.
    /// </summary>
    public byte GetBuildLv(Byte iBuildId)
    {
        byte iLv = 101;
        if (!m_IsHaveGuild) { return iLv; }

        if (m_CurBuildDataList.Exists((ServerBuildData item) => ((Byte)item.m_eBuildKind == iBuildId)))
        {
            iLv = m_CurBuildDataList.Find((ServerBuildData item) => ((Byte)item.m_eBuildKind == iBuildId)).m_Level;
        }
        return iLv;
    }

    /// <summary>
    /// Returns 0 when no guild is loaded, so callers cannot tell that case apart from a stored
    /// level of 0.
    /// </summary>
    public ushort GetCurGuildLv()
    {
        if (m_IsHaveGuild) { return m_PlayerGuildData.GuildLv; }
        return 0;
    }

    public List<ServerBuildData> GetCurBuildData()
    {
        return m_PlayerGuildData.BuildDataList;
    }

    /// <summary>
    /// Falls back to a new ServerBuildData when there is no Store building, so the result is that
    /// object's default m_Level.
    /// </summary>
    public byte GetCurStoreBuildLv()
    {
        ServerBuildData iData = new ServerBuildData();
        if (m_PlayerGuildData.BuildDataList.Exists((ServerBuildData item) => (item.m_eBuildKind == EBuildKind.Store)))
        {
            iData = m_PlayerGuildData.BuildDataList.Find((ServerBuildData item) => (item.m_eBuildKind == EBuildKind.Store));
        }
        return iData.m_Level;
    }

    /// <summary>
    /// Maps Main, Sec and Build to m_Tab values 1, 2 and 3. Any other tab returns an empty new
    /// list. Each call returns a new list built by FindAll.
    /// </summary>
    public List<ServerBuildData> GetBuildTabData(EBuildTab iTab)
    {
        List<ServerBuildData> iBuildList = new List<ServerBuildData>();
        switch (iTab)
        {
            case EBuildTab.Main:
                iBuildList = m_PlayerGuildData.BuildDataList.FindAll((ServerBuildData item) => (item.m_Tab == 1));
                break;
            case EBuildTab.Sec:
                iBuildList = m_PlayerGuildData.BuildDataList.FindAll((ServerBuildData item) => (item.m_Tab == 2));
                break;
            case EBuildTab.Build:
                iBuildList = m_PlayerGuildData.BuildDataList.FindAll((ServerBuildData item) => (item.m_Tab == 3));
                break;
        }
        return iBuildList;
    }

    /// <summary>
    /// Replaces the entry that has the same m_KindNum. Message 517012 shows only when the level
    /// rose, while message 517044, filled with condition[1] from the reward row at
    /// RecordUpgradTypeId-1, shows for every match. When no kind matches, nothing changes, but the
    /// redraw below still runs.
    /// </summary>
    public void UpdateDataFromServer(ServerBuildData iData)
    {
        for (int i = 0; i < m_PlayerGuildData.BuildDataList.Count; ++i)
        {
            if (m_PlayerGuildData.BuildDataList[i].m_KindNum == iData.m_KindNum)
            {
                if (m_PlayerGuildData.BuildDataList[i].m_Level < iData.m_Level)
                {
                    UIs.AddCenterMessage(Text.Get(517012), false);
                }

                GuildActivityRewardData useData = Singleton<Data>.Inst.guildActivityRewardData[RecordUpgradTypeId-1];
                UIs.AddCenterMessage(string.Format(Text.Get(517044), useData.condition[1]), false);
                
                m_PlayerGuildData.BuildDataList[i] = iData;
                // Re-points m_CurBuildDataList at BuildDataList, so both fields refer to the same
                // list again.
                m_CurBuildDataList = m_PlayerGuildData.BuildDataList;

                break;
            }
        }

        UISociety Gui = UIs.GetUI<UISociety>();
        // Redraws only while the Build child page is the open one, using the tab stored on the
        // incoming data.
        if (Gui != null && Gui.isVisible && Singleton<Society>.Inst.m_OpenType==EGuildChildUIType.Build)
        {
            Gui.m_GuildBuildUI.UpdateLoopData((EBuildTab)iData.m_Tab);
            Gui.m_GuildBuildUI.UpdateContent(iData);
        }
    }
    public ServerBuildData GetServerBuildData(Byte iKindNum)
    {
        return new ServerBuildData();
    }

    /// <summary>
    /// Levels above 10 are clamped to 10 first, so asking for level 11 returns the level-10 row.
    /// The table is scanned linearly and the first row with matching Kind and BuildLv wins; no
    /// match yields a new BuildData.
    /// </summary>
    public BuildData GetBuildData(EBuildKind iKind, Byte iLv)
    {
        if (iLv > 10) { iLv = 10; }

        foreach (ushort Id in Singleton<Data>.Inst.m_BuildData.Keys)
        {
            if (Singleton<Data>.Inst.m_BuildData[Id].Kind == (byte)iKind &&
                Singleton<Data>.Inst.m_BuildData[Id].BuildLv == iLv)
            {
                return Singleton<Data>.Inst.m_BuildData[Id];
            }
        }
        return new BuildData();
    }

    /// <summary>
    /// Returns ChuldTab from the first table row whose Kind matches, whatever its level, or 0 when
    /// the kind is absent.
    /// </summary>
    public Byte GetBuildDataTabCount(Byte iKindNum)
    {
        foreach (ushort Id in Singleton<Data>.Inst.m_BuildData.Keys)
        {
            if (Singleton<Data>.Inst.m_BuildData[Id].Kind == iKindNum)
            {
                return Singleton<Data>.Inst.m_BuildData[Id].ChuldTab;
            }
        }
        return 0;
    }

    /// <summary>
    /// Finds the guild's building of that kind and returns the BuildValue of the row for its
    /// current level, through GetBuildData. Returns 0 when the guild has no building of that kind.
    /// </summary>
    public ushort GetCurBuildVaule(EBuildKind iBuildKind)
    {
        if(m_PlayerGuildData.BuildDataList.Exists((ServerBuildData item) => (item.m_eBuildKind == iBuildKind)))
        {
            ServerBuildData iData = m_PlayerGuildData.BuildDataList.Find((ServerBuildData item) => (item.m_eBuildKind == iBuildKind));
            return GetBuildData(iBuildKind, iData.m_Level).BuildValue;
        }

        return 0;
    }

    /// <summary>
    /// Maps kind numbers in groups of three onto icon names: 1-3, 4-6 and so on up to 28-30, with
    /// 31 on its own. 0 and numbers above 31 give an empty string. Icon numbers do not follow group
    /// order; for example, 4-6 map to ICON_Attributes4 and 7-9 to ICON_Attributes2.
    /// </summary>
    public string GetBuildBackPic(Byte iKindNum)
    {
        string iPicName = string.Empty;
        switch (iKindNum)
        {
            case 1:
            case 2:
            case 3:
                iPicName = "ICON_Attributes1";
                break;
            case 4:
            case 5:
            case 6:
                iPicName = "ICON_Attributes4";
                break;
            case 7:
            case 8:
            case 9:
                iPicName = "ICON_Attributes2";
                break;
            case 10:
            case 11:
            case 12:
                iPicName = "ICON_Attributes3";
                break;
            case 13:
            case 14:
            case 15:
                iPicName = "ICON_Attributes5";
                break;
            case 16:
            case 17:
            case 18:
                iPicName = "ICON_Attributes7";
                break;
            case 19:
            case 20:
            case 21:
                iPicName = "ICON_Attributes8";
                break;
            case 22:
            case 23:
            case 24:
                iPicName = "ICON_Attributes9";
                break;
            case 25:
            case 26:
            case 27:
                iPicName = "ICON_Attributes10";
                break;
            case 28:
            case 29:
            case 30:
                iPicName = "ICON_Attributes11";
                break;
            case 31:
                iPicName = "ICON_Attributes12";
                break;
        }
        return iPicName;
    }

    /// <summary>
    /// Groups by the Atk, Def and Sup suffix instead of by kind number. Store and GuildPvp share
    /// ICON_Attributes4, and kinds not listed give an empty string.
    /// </summary>
    public string GetBuildBackPic(EBuildKind iBuidKind)
    {
        string iPicName = string.Empty;
        switch (iBuidKind)
        {
            case EBuildKind.Power_Atk:      //神力台
            case EBuildKind.Qimai_Atk:      //奇脈台
            case EBuildKind.Agi_Atk:        //靈巧台
            case EBuildKind.Str_Atk:        //力量台
            case EBuildKind.ChenLee_Atk:    //沉著台
            case EBuildKind.Hp_Atk:         //體魄台
            case EBuildKind.Hit_Atk:        //專注台
            case EBuildKind.Avoid_Atk:      //靈巧台
            case EBuildKind.DefCrit_Atk:    //親和台
            case EBuildKind.GerDon_Atk:     //天賦台
                iPicName = "ICON_Attributes1";
                break;

            case EBuildKind.Power_Def:
            case EBuildKind.Qimai_Def:
            case EBuildKind.Agi_Def:
            case EBuildKind.Str_Def:
            case EBuildKind.ChenLee_Def:
            case EBuildKind.Hp_Def:
            case EBuildKind.Hit_Def:
            case EBuildKind.Avoid_Def:
            case EBuildKind.DefCrit_Def:
            case EBuildKind.GerDon_Def:
                iPicName = "ICON_Attributes2";
                break;

            case EBuildKind.Power_Sup:
            case EBuildKind.Qimai_Sup:
            case EBuildKind.Agi_Sup:
            case EBuildKind.Str_Sup:
            case EBuildKind.ChenLee_Sup:
            case EBuildKind.Hp_Sup:
            case EBuildKind.Hit_Sup:
            case EBuildKind.Avoid_Sup:
            case EBuildKind.DefCrit_Sup:
            case EBuildKind.GerDon_Sup:
                iPicName = "ICON_Attributes3";
                break;
            case EBuildKind.Store:
            case EBuildKind.GuildPvp:
                iPicName = "ICON_Attributes4";
                break;
        }
        return iPicName;
    }
    /// <summary>
    /// Atk kinds and GuildPvp map to Attack, Def kinds to Defend and Sup kinds to Support. Store
    /// and any kind not listed stay None.
    /// </summary>
    public EFeature GetBuildType(EBuildKind iEBuildKind)
    {
        EFeature ret = EFeature.None;
        switch (iEBuildKind)
        {
            case EBuildKind.Power_Atk:      //神力台
            case EBuildKind.Qimai_Atk:      //奇脈台
            case EBuildKind.Agi_Atk:        //靈巧台
            case EBuildKind.Str_Atk:        //力量台
            case EBuildKind.ChenLee_Atk:    //沉著台
            case EBuildKind.Hp_Atk:         //體魄台
            case EBuildKind.Hit_Atk:        //專注台
            case EBuildKind.Avoid_Atk:      //靈巧台
            case EBuildKind.DefCrit_Atk:    //親和台
            case EBuildKind.GerDon_Atk:     //天賦台
                ret = EFeature.Attack;
                break;

            case EBuildKind.Power_Def:
            case EBuildKind.Qimai_Def:
            case EBuildKind.Agi_Def:
            case EBuildKind.Str_Def:
            case EBuildKind.ChenLee_Def:
            case EBuildKind.Hp_Def:
            case EBuildKind.Hit_Def:
            case EBuildKind.Avoid_Def:
            case EBuildKind.DefCrit_Def:
            case EBuildKind.GerDon_Def:
                ret = EFeature.Defend;
                break;

            case EBuildKind.Power_Sup:
            case EBuildKind.Qimai_Sup:
            case EBuildKind.Agi_Sup:
            case EBuildKind.Str_Sup:
            case EBuildKind.ChenLee_Sup:
            case EBuildKind.Hp_Sup:
            case EBuildKind.Hit_Sup:
            case EBuildKind.Avoid_Sup:
            case EBuildKind.DefCrit_Sup:
            case EBuildKind.GerDon_Sup:
                ret = EFeature.Support;
                break;
            case EBuildKind.Store:
                ret = EFeature.None;
                break;
            case EBuildKind.GuildPvp:
                ret = EFeature.Attack;
                break;
        }
        return ret;
    }

    /// <summary>
    /// Atk kinds get 70 by 100, every other listed kind gets 74 by 84, and kinds not listed keep
    /// the 74 by 74 default.
    /// </summary>
    public Vector2 GetPicFixSize(EBuildKind iBuidKind)
    {
        Vector2 fixSize = new Vector2(74f, 74f);
        switch (iBuidKind)
        {
            case EBuildKind.Power_Atk:      //神力台
            case EBuildKind.Qimai_Atk:      //奇脈台
            case EBuildKind.Agi_Atk:        //靈巧台
            case EBuildKind.Str_Atk:        //力量台
            case EBuildKind.ChenLee_Atk:    //沉著台
            case EBuildKind.Hp_Atk:         //體魄台
            case EBuildKind.Hit_Atk:        //專注台
            case EBuildKind.Avoid_Atk:      //靈巧台
            case EBuildKind.DefCrit_Atk:    //親和台
            case EBuildKind.GerDon_Atk:     //天賦台
                fixSize = new Vector2(70f, 100f);
                break;

            case EBuildKind.Power_Def:
            case EBuildKind.Qimai_Def:
            case EBuildKind.Agi_Def:
            case EBuildKind.Str_Def:
            case EBuildKind.ChenLee_Def:
            case EBuildKind.Hp_Def:
            case EBuildKind.Hit_Def:
            case EBuildKind.Avoid_Def:
            case EBuildKind.DefCrit_Def:
            case EBuildKind.GerDon_Def:
                fixSize = new Vector2(74f, 84f);
                break;

            case EBuildKind.Power_Sup:
            case EBuildKind.Qimai_Sup:
            case EBuildKind.Agi_Sup:
            case EBuildKind.Str_Sup:
            case EBuildKind.ChenLee_Sup:
            case EBuildKind.Hp_Sup:
            case EBuildKind.Hit_Sup:
            case EBuildKind.Avoid_Sup:
            case EBuildKind.DefCrit_Sup:
            case EBuildKind.GerDon_Sup:
                fixSize = new Vector2(74f, 84f);
                break;

            case EBuildKind.Store:
            case EBuildKind.GuildPvp:
                fixSize = new Vector2(74f, 84f);
                break;
        }
        return fixSize;
    }

    public void ShowAllBuildData()
    {
    }
}
