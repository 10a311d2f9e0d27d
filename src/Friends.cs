/*
 * Keeps the client's friend state: a friend table keyed by the slot index that arrives in server
 * packets, plus lists of incoming applications, recommendations, blocked roles and role IDs this
 * client has applied to. Send methods check that local state and then write packets through
 * ClientSocket. Set, Add and Remove methods take server data, rebuild the matching collection and
 * refresh UIFriends, UIMain or UIPaging when those exist. Up to five favourite friends are stored
 * separately in PlayerPrefs, under keys made of BEST_FRIEND plus a slot number from 1 to 5. A
 * detail request stores the opening UI and team kind, and GetPlayerDetailInfo later handles the
 * reply and opens UIPaging.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Friends : Singleton<Friends> {
    /// <summary>
    /// Keyed by the Index byte read from the packet, not by role ID, so every lookup by role ID or
    /// name scans all entries.
    /// </summary>
    public Dictionary<byte, RoleFriendData> m_FriendList = new Dictionary<byte, RoleFriendData>();
    /// <summary>
    /// Entries are appended in packet order, so a list position stands for the server slot;
    /// SendAccept and SendDany send that position plus 1.
    /// </summary>
    public List<FriendSaveData> m_ApplyList = new List<FriendSaveData>();
    public List<FriendSaveData> m_RecommendList = new List<FriendSaveData>();
    public List<FriendSaveData> m_BlackList = new List<FriendSaveData>();

    /// <summary>
    /// Role IDs this client has applied to; RecordApplyRoleID adds each one once, and AddFriendData
    /// removes it once that role becomes a friend.
    /// </summary>
    public List<uint> m_RecordApplyRoleID = new List<uint>();

    public EFriendTab m_CurTab;
    public EFriendTab m_LastTab;

    public EGetSetPowerType m_CurGetSetPowerType;
    public int m_CurSendPowerCount;
    public int m_CurGetPowerCount;
    public int m_SendPowerCountFromeServer;
    public int m_GetPowerCountFromeServer;

    public bool m_IsCountDown;

    /// <summary>
    /// The slot loops below use the literal range 1 to 5 rather than BEST_FRIEND_START_NUM and
    /// BEST_FRIEND_MAX_NUM, so changing only these fields does not change which keys are read.
    /// </summary>
    public string BEST_FRIEND = "LOVE_FRIEND";
    public int BEST_FRIEND_START_NUM = 1;
    public int BEST_FRIEND_MAX_NUM = 5;

    public uint m_CurClickRoleId;
    public byte m_CurClickIndex;
    public uint m_CurApplyRoleId;

    /// <summary>
    /// RecordApplyRoleID calls CloseApplyBtn on this without a null check, so it has to be assigned
    /// before that call.
    /// </summary>
    public MFriendData m_CurApplyData;

    public PlayerDetailInfo m_TmpPlayerDetailInfo = new PlayerDetailInfo();

    public ClickGuyGuildData m_ClickGuyGuildData = new ClickGuyGuildData();

    public EOpeningUI m_CurOpeningUI;

    public ETeamKind m_CurTeamKind;

    /// <summary>
    /// Set only by GetPlayerDetailInfo; when it is false, m_ClickGuyGuildData is not rewritten, so
    /// read that field only while this is true.
    /// </summary>
    public bool m_IsThisGuyHaveGuild = false;

    //最愛好友Method
    public void AddBestFriend(uint iRoleID) {
        // Role ID 0 is never stored as a favourite.
        if (iRoleID == 0) {
            return;
        }

        // Lowest free slot, or 0 when all five keys exist; for example, with slots 1 and 3 taken
        // the result is 2.
        int fEmptyNum = GetEmptyNum();

        if (fEmptyNum != 0) {
            // PlayerPrefs holds ints, so the ID is cast to int; Save writes it to disk right away
            // instead of waiting for the automatic save on quit.
            PlayerPrefs.SetInt(BEST_FRIEND + fEmptyNum.ToString(), (int)iRoleID); //插入空位
            PlayerPrefs.Save();

            //有更新最愛好友要把PagingUI更新
            UIPaging fUIPaging = UIs.GetUI<UIPaging>();
            if (fUIPaging != null && fUIPaging.isVisible) {
                fUIPaging.UpdateBtnWord(EBtnType.Best); //每增加１個最愛好友，PagingUI重擊按鈕就要重新取得最新的數字並更新
            }

            UIFriends fUIFriends = UIs.GetUI<UIFriends>();
            if (fUIFriends != null && fUIFriends.isVisible) {
                fUIFriends.UpdateFriends();
            }

        } else {
            // Reached only when every slot from 1 to 5 already has a key.
            UIs.AddCenterMessage(Text.Get(400008));
        }
    }

    public void RemoveBestFriendKey(uint iRoleID) {
        if (iRoleID == 0) {
            return;
        }

        string fRemovekey = string.Empty;

        // The loop does not stop at the first match, so if an ID sits in several slots, each one
        // is deleted and the UIs refresh once per match.
        for (int i = 1; i <= 5; i++) {
            if (PlayerPrefs.HasKey(BEST_FRIEND + i)) {
                if ((long)iRoleID == (long)PlayerPrefs.GetInt(BEST_FRIEND + i)) { //解除
                    fRemovekey = BEST_FRIEND + i;

                    PlayerPrefs.DeleteKey(BEST_FRIEND + i);

                    //有更新最愛好友要把PagingUI更新
                    UIPaging fUIPaging = UIs.GetUI<UIPaging>();
                    if (fUIPaging != null && fUIPaging.isVisible) {
                        fUIPaging.UpdateBtnWord(EBtnType.Best); //每減少１個最愛好友，PagingUI重擊按鈕就要重新取得最新的數字並更新
                    }

                    UIFriends fUIFriends = UIs.GetUI<UIFriends>();
                    if (fUIFriends != null && fUIFriends.isVisible) {
                        fUIFriends.UpdateFriends();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts occupied keys whether or not the stored role is still in m_FriendList.
    /// </summary>
    public int SearchBestCount() { //搜尋有幾個最愛好友
        int fCount = 0;
        for (int i = 1; i <= 5; i++) {
            if (PlayerPrefs.HasKey(BEST_FRIEND + i)) {
                fCount++;
            }
        }
        return fCount;
    }

    public int GetEmptyNum() {
        int fNum = 0;
        for (int i = 1; i <= 5; i++) {
            if (!PlayerPrefs.HasKey(BEST_FRIEND + i)) { //找出空位
                fNum = i;
                break;
            }
        }
        return fNum;
    }

    public void SearchAllBestFriend() {
        for (int i = 1; i <= 5; i++) {
            if (PlayerPrefs.HasKey(BEST_FRIEND + i)) {
                int fRoleID = PlayerPrefs.GetInt(BEST_FRIEND + i);
            }
        }
    }

    /// <summary>
    /// RemoveFriend leaves these keys alone, so this can return true for a role that is no longer
    /// in m_FriendList.
    /// </summary>
    public bool IsBestFriend(uint iRoleID) {
        bool fIsBest = false;
        for (int i = 1; i <= 5; i++) {
            if (PlayerPrefs.HasKey(BEST_FRIEND + i)) {
                int fRoleID = PlayerPrefs.GetInt(BEST_FRIEND + i);
                if (fRoleID == iRoleID) {
                    fIsBest = true;
                    break;
                }
            }
        }
        return fIsBest;
    }

    //傳送指令
    public void SendApplyFriend(uint iRoleID) {
        // A full list shows a message and sends nothing; the limit comes from GetMaxFriendCount,
        // so it is 40 above Consts.Role_LvMax.
        if (Singleton<Friends>.Inst.m_FriendList.Count >= Singleton<Friends>.Inst.GetMaxFriendCount()) {
            UIs.AddCenterMessage(Text.Get(400002));
            return;
        }
        // For an existing friend, the apply button on m_CurApplyData is closed, but only while the
        // friends panel is visible.
        if (Singleton<Friends>.Inst.IsFriend(iRoleID)) {
            if (UIs.Visible<UIFriends>()) {
                Singleton<Friends>.Inst.m_CurApplyData.CloseApplyBtn();
            }
            UIs.AddCenterMessage(Text.Get(2305));
            return;
        }
        Packet fPacket = new Packet();
        fPacket.Add(iRoleID);
        ClientSocket.Send((byte)ECmd.Friend, (byte)EFriendFunc.C2SApply, fPacket);
    }

    /// <summary>
    /// Asks the server for a role by name; the packet carries only the name string.
    /// </summary>
    public void SendThisGuyEasyData(string iRoleName) {
        Packet fPacket = new Packet();
        fPacket.Add(iRoleName);
        ClientSocket.Send((byte)ECmd.Friend, (byte)EFriendFunc.C2SEasyGetRoleData, fPacket);
    }

    public void SendAccept(byte iIndex, uint iRoleID) {
        // The limit here comes from IsFriendFull, which reads the level table directly instead of
        // using GetMaxFriendCount.
        if (Singleton<Friends>.Inst.IsFriendFull()) {
            UIs.AddCenterMessage(Text.Get(400002));
            return;
        }

        Packet fPacket = new Packet();
        // The list position is sent 1-based, so position 0 goes out as 1.
        fPacket.Add((byte)(iIndex + 1));
        fPacket.Add(iRoleID);
        ClientSocket.Send((byte)ECmd.Friend, (byte)EFriendFunc.C2SAccept, fPacket);
    }

    public void SendDany(byte iIndex, uint iRoleID) {
        Packet fPacket = new Packet();
        fPacket.Add((byte)(iIndex + 1));
        fPacket.Add(iRoleID);
        ClientSocket.Send((byte)ECmd.Friend, (byte)EFriendFunc.C2SDany, fPacket);
    }

    public void SendRemoveFriend(byte iIndex, uint iRoleID) {
        Packet fPacket = new Packet();
        // Unlike accept and deny, this index is sent without adding 1.
        fPacket.Add(iIndex);
        fPacket.Add(iRoleID);
        ClientSocket.Send((byte)ECmd.Friend, (byte)EFriendFunc.C2SRemove, fPacket);
    }

    public void SendAddOrRemoveToBlack(uint iRoleID) {
        // The blacklist position decides the direction: a found role is removed with its 1-based
        // position, and any other role is added.
        int fIndex = GetBlackIndex(iRoleID);
        if (fIndex >= 0) {
            Packet fPacket = new Packet();
            fPacket.Add((byte)(fIndex + 1));
            fPacket.Add(iRoleID);
            ClientSocket.Send((byte)ECmd.Friend, (byte)EFriendFunc.C2SRemoveBlack, fPacket);
        } else {

            // Favourite friends are refused with a fixed message before any packet is built.
            if (Singleton<Friends>.Inst.IsBestFriend(iRoleID)) {
                UIs.AddCenterMessage("最愛好友不能加黑名單");
                return;
            }

            Packet fPacket = new Packet();
            fPacket.Add(iRoleID);
            ClientSocket.Send((byte)ECmd.Friend, (byte)EFriendFunc.C2SAddBlack, fPacket);
        }
    }

    //封包設定
    public void SetFriendList(Packet iPacket) {
        // A full replacement; the read order must match the server: a count byte, then for each
        // entry an index byte, FriendSaveData, send state, get state and help count.
        m_FriendList.Clear();
        RoleFriendData fRoleFriendData;
        byte fCount = iPacket.Get<byte>();
        for (int i = 0; i < fCount; i++) {
            fRoleFriendData = new RoleFriendData();
            fRoleFriendData.Index = iPacket.Get<byte>();
            FriendSaveData roleFriend;
            FriendSaveData.AnalysePacket(iPacket, out roleFriend);
            fRoleFriendData.FriendData = roleFriend;
            fRoleFriendData.SendPowerState = iPacket.Get<byte>();
            fRoleFriendData.GetPowerState = iPacket.Get<byte>();
            fRoleFriendData.HelpPunchCount = iPacket.Get<byte>();
            // Dictionary.Add throws if two entries in one packet share an index.
            m_FriendList.Add(fRoleFriendData.Index, fRoleFriendData);
        }
        UIFriends ui = UIs.GetUI<UIFriends>();
        if (ui != null && ui.isVisible) {
            ui.UpdateFriends();
        }
    }

    /// <summary>
    /// Unlike SetFriendList, HelpPunchCount is left at its default here; Add throws if the index is
    /// already present.
    /// </summary>
    public void AddFriendData(byte iIndex, FriendSaveData iData, byte iSendState, byte iGetState) {
        RoleFriendData fData = new RoleFriendData();
        fData.Index = iIndex;
        fData.FriendData = iData;
        fData.SendPowerState = iSendState;
        fData.GetPowerState = iGetState;
        m_FriendList.Add(fData.Index, fData);

        //這裡要把已送出的加友申請紀錄去掉
        RemoveThisApplyData(fData.FriendData.roleId);

        UIFriends ui = UIs.GetUI<UIFriends>();
        if (ui != null && ui.isVisible) {
            ui.UpdateFriends(false);
        }
    }

    public void RemoveFriend(byte iIndex) {
        m_FriendList.Remove(iIndex);
        UIFriends ui = UIs.GetUI<UIFriends>();
        if (ui != null && ui.isVisible) {
            ui.UpdateFriends(false);
        }
        // UIPaging is closed on every removal, whichever player it was showing.
        UIs.CloseUI<UIPaging>();
    }

    public void SetApplyList(Packet ipacket) {
        m_ApplyList.Clear();
        byte fCount = ipacket.Get<byte>();
        for (int i = 0; i < fCount; i++) {
            // The slot byte is read so the stream stays aligned, but it is not stored; the list
            // position takes its place.
            byte fIndex = ipacket.Get<byte>();
            FriendSaveData fData;
            FriendSaveData.AnalysePacket(ipacket, out fData);
            m_ApplyList.Add(fData);
        }

        UIFriends ui = UIs.GetUI<UIFriends>();
        if (ui != null && ui.isVisible) {
            ui.UpdateApply();
        }

        // UIMain is told about the change even when the friends panel is hidden.
        if (UIs.GetUI<UIMain>() != null) {
            UIs.GetUI<UIMain>().ConfirmationMessage(EInterFaceKind.UIFriends);
        }
    }

    public void AddApplyData(byte iIndex, FriendSaveData iData) {
        // iIndex is a byte, so the first check always holds; an index inside the list overwrites
        // that entry, anything else appends (count 3 with index 5 adds at position 3).
        if (iIndex >= 0 && iIndex < m_ApplyList.Count) {
            m_ApplyList[iIndex] = iData;
        } else {
            m_ApplyList.Add(iData);
        }

        UIFriends ui = UIs.GetUI<UIFriends>();
        if (ui != null && ui.isVisible) {
            ui.UpdateApply();
        }

        if (UIs.GetUI<UIMain>() != null) {
            UIs.GetUI<UIMain>().ConfirmationMessage(EInterFaceKind.UIFriends);
        }
    }

    public void RemoveApplyData(byte iIndex) {
        // An out-of-range index changes nothing, but the UIs are still refreshed.
        if (iIndex >= 0 && iIndex < m_ApplyList.Count) {
            m_ApplyList.RemoveAt(iIndex);
        }

        UIFriends ui = UIs.GetUI<UIFriends>();
        if (ui != null && ui.isVisible) {
            ui.UpdateApply();
        }

        if (UIs.GetUI<UIMain>() != null) {
            UIs.GetUI<UIMain>().ConfirmationMessage(EInterFaceKind.UIFriends);
        }
    }

    public void SetBlackList(Packet ipacket) {
        m_BlackList.Clear();
        byte fCount = ipacket.Get<byte>();
        for (int i = 0; i < fCount; i++) {
            byte fIndex = ipacket.Get<byte>();
            FriendSaveData fData;
            FriendSaveData.AnalysePacket(ipacket, out fData);
            m_BlackList.Add(fData);
        }

        UIFriends ui = UIs.GetUI<UIFriends>();
        if (ui != null && ui.isVisible) {
            ui.UpdateBlack();
        }
    }

    public void AddBlackData(byte iIndex, FriendSaveData iData) {
        if (iIndex >= 0 && iIndex < m_BlackList.Count) {
            m_BlackList[iIndex] = iData;
        } else {
            m_BlackList.Add(iData);
        }

        // Refreshes whenever the panel exists, without the isVisible check used for the apply
        // list.
        UIFriends ui = UIs.GetUI<UIFriends>();
        if (ui != null) {
            ui.UpdateBlack();
        }
    }

    public void RemoveBlackData(byte iIndex) {
        if (iIndex >= 0 && iIndex < m_BlackList.Count) {
            m_BlackList.RemoveAt(iIndex);
        }

        UIFriends ui = UIs.GetUI<UIFriends>();
        if (ui != null) {
            ui.UpdateBlack();
        }
    }

    public void SetRecommendList(Packet ipacket) {
        // Type 1 replaces the list with a count and entries that have no index byte, type 2 only
        // shows a message, and other values are ignored.
        byte fType = ipacket.Get<byte>();
        switch (fType) {
        case 1: Singleton<Friends>.Inst.m_RecommendList.Clear();
            byte fCount = ipacket.Get<byte>();
            for (int i = 0; i < fCount; i++) {
                FriendSaveData fData;
                FriendSaveData.AnalysePacket(ipacket, out fData);
                m_RecommendList.Add(fData);
            }
            UIFriends fUI = UIs.GetUI<UIFriends>();
            if (fUI != null && fUI.isVisible) {
                fUI.UpdataRecommend();
            }
            break;
        case 2:
            UIs.AddCenterMessage(Text.Get(400016));
            break;
        }
    }

    public void ChangeSendState(uint iRoleID, EPowerSendState iSendState) {
        // GetFriendData can return null for this type, so it is a reference type and assigning the
        // field changes the stored entry in place; the loop stops at the first match.
        foreach (var key in m_FriendList.Keys) {
            if (m_FriendList[key].FriendData.roleId == iRoleID) {
                m_FriendList[key].SendPowerState = (byte)iSendState;
                UIFriends fUI = UIs.GetUI<UIFriends>();
                if (fUI != null && fUI.isVisible) {
                    fUI.UpdateFriends(false);
                }
                break;
            }
        }
    }

    public void ChangeGetState(uint iRoleID, EPowerGetState iGetState) {
        foreach (var key in m_FriendList.Keys) {
            if (m_FriendList[key].FriendData.roleId == iRoleID) {
                m_FriendList[key].GetPowerState = (byte)iGetState;
                UIFriends fUI = UIs.GetUI<UIFriends>();
                if (fUI != null && fUI.isVisible) {
                    fUI.UpdateFriends(false);
                }
                break;
            }
        }
    }

    //判斷有沒有能送體力的好友
    public bool IsHaveCanSend() {
        foreach (var key in m_FriendList.Keys) {
            // State 0 counts as not yet sent.
            if (m_FriendList[key].SendPowerState == 0) {
                return true;
            }
        }
        return false;
    }

    //判斷有沒有能收體力的好友
    public bool IsHaveCanGet() {
        foreach (var key in m_FriendList.Keys) {
            // Both flags must be 1: this client can receive, and the friend has sent.
            if (m_FriendList[key].GetPowerState == 1
                && m_FriendList[key].SendPowerState == 1) {
                return true;
            }
        }
        return false;
    }

    public bool IsBlack(uint roleId) {
        return m_BlackList.Exists(item => item.roleId == roleId);
    }

    public int GetBlackIndex(uint roleId) {
        // Returns the list position of the first match, or -1 when the role is not blocked.
        for (byte i = 0; i < m_BlackList.Count; i++) {
            if (m_BlackList[i].roleId == roleId) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Also rewrites m_CurSendPowerCount as a side effect; blocked roles are skipped here but not
    /// in GetNotGetRoleID.
    /// </summary>
    public List<uint> GetNotSendRoleID() {
        m_CurSendPowerCount = 0;

        List<uint> fNotSendRoleIDs = new List<uint>();
        foreach (var key in m_FriendList.Keys) {
            if (IsBlack(m_FriendList[key].FriendData.roleId)) {
                continue;
            }
            if (m_FriendList[key].SendPowerState == 0) {
                fNotSendRoleIDs.Add(m_FriendList[key].FriendData.roleId);
            }
        }
        m_CurSendPowerCount = fNotSendRoleIDs.Count;
        return fNotSendRoleIDs;
    }

    /// <summary>
    /// Same test as IsHaveCanGet and GetWaitGetPowerCount; also rewrites m_CurGetPowerCount.
    /// </summary>
    public List<uint> GetNotGetRoleID() {
        m_CurGetPowerCount = 0;

        List<uint> fNotGetRoleIDs = new List<uint>();
        foreach (var key in m_FriendList.Keys) {
            if (m_FriendList[key].GetPowerState == 1 //可以收體力
                && m_FriendList[key].SendPowerState == 1) { //對方有送體力
                fNotGetRoleIDs.Add(m_FriendList[key].FriendData.roleId);
            }
        }
        m_CurGetPowerCount = fNotGetRoleIDs.Count;
        return fNotGetRoleIDs;
    }

    /// <summary>
    /// Counts the same pairs as GetNotGetRoleID without touching any field.
    /// </summary>
    public int GetWaitGetPowerCount() {
        int fCount = 0;
        foreach (var key in m_FriendList.Keys) {
            if (m_FriendList[key].SendPowerState == 1
             && m_FriendList[key].GetPowerState == 1) {
                fCount++;
            }
        }
        return fCount;
    }

    public ushort GetMaxFriendCount() {

        // Above Consts.Role_LvMax the cap is a fixed 40; otherwise it comes from the level table,
        // and a missing level returns 0, so SendApplyFriend then rejects every request.
        if (Singleton<Role>.Inst.roleData.level > Consts.Role_LvMax) {
            return 40;
        } else {
            LVData fLvData;
            if (Singleton<Data>.Inst.lvData.TryGetValue(Singleton<Role>.Inst.roleData.level, out fLvData)) {
                return fLvData.m_FriendsMAX;
            }
            return 0;
        }
    }

    /// <summary>
    /// Can be negative: a maximum of 30 with 32 friends gives -2.
    /// </summary>
    public int GetFriendSpace() {
        int fSpace = 0;

        int fMax = GetMaxFriendCount();
        int fCur = GetCurFriendCount();
        fSpace = fMax - fCur;

        return fSpace;
    }

    /// <summary>
    /// The button closes on every call, but the ID is recorded only once.
    /// </summary>
    public void RecordApplyRoleID(uint iRoleID) {
        m_CurApplyData.CloseApplyBtn();

        if (!IsHaveInRecordApply(iRoleID)) {
            m_RecordApplyRoleID.Add(iRoleID);
        }
    }

    public bool IsHaveInRecordApply(uint iRoleID) {
        return m_RecordApplyRoleID.Exists(id => id == iRoleID);
    }

    /// <summary>
    /// List.Remove drops only the first occurrence; RecordApplyRoleID never adds duplicates, so one
    /// removal is enough.
    /// </summary>
    public void RemoveThisApplyData(uint iRoleID) {
        if (m_RecordApplyRoleID.Exists(id => id == iRoleID)) {
            m_RecordApplyRoleID.Remove(iRoleID);
        }
    }

    public int GetCurFriendCount() {
        return m_FriendList.Count;
    }

    public bool IsHaveFriends() {
        if (m_FriendList.Count == 0) {
            return false;
        }
        return true;
    }

    public bool IsHaveApply() {
        if (m_ApplyList.Count == 0) {
            return false;
        }
        return true;
    }

    public int GetFriendApplyCount() {
        return m_ApplyList.Count;
    }

    //  ** 皆為傳回 是否為好友
    public bool IsFriend(uint iRoleID) {
        foreach (var key in m_FriendList.Keys) {
            if (m_FriendList[key].FriendData.roleId == iRoleID) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Uses string equality, which is ordinal and case-sensitive.
    /// </summary>
    public bool IsFriend(string iFName) {
        foreach (var key in m_FriendList.Keys) {
            if (m_FriendList[key].FriendData.name == iFName) {
                return true;
            }
        }
        return false;
    }

    public bool IsFriendFull() {
        LVData fLvData;
        // A missing level only logs a warning; the comparison still runs after it.
        if (!Singleton<Data>.Inst.lvData.TryGetValue(Singleton<Role>.Inst.roleData.level, out fLvData)) {
            D.LogWarning("查無此等級的LvData, 玩家等級 = " + Singleton<Role>.Inst.roleData.level);
        }
        return m_FriendList.Count >= fLvData.m_FriendsMAX;
    }

    /// <summary>
    /// Returns 0 when no friend has the ID, the same value a real key of 0 would give.
    /// </summary>
    public byte GetFriendIndex(uint iRoleID) {
        foreach (var key in m_FriendList.Keys) {
            if (m_FriendList[key].FriendData.roleId == iRoleID) {
                return key;
            }
        }
        return 0;
    }

    /// <summary>
    /// Indexes the list directly and throws when out of range, unlike GetFriendData, which returns
    /// null for a missing key.
    /// </summary>
    public FriendSaveData GetApplyData(byte iIndex) {
        return m_ApplyList[iIndex];
    }

    public uint GetApplyRoleId(byte iIndex) {
        return m_ApplyList[iIndex].roleId;
    }

    public RoleFriendData GetFriendData(byte iIndex) {
        return m_FriendList.ContainsKey(iIndex) ? m_FriendList[iIndex] : null;
    }

    /// <summary>
    /// Returns the FriendSaveData of any entry at this key, or null when the key is missing.
    /// </summary>
    public FriendSaveData GetFriendBestData(byte iIndex) {
        return m_FriendList.ContainsKey(iIndex) ? m_FriendList[iIndex].FriendData : null;
    }

    public FriendSaveData GetRecommendData(byte iIndex) {
        return m_RecommendList[iIndex];
    }

    public FriendSaveData GetBlackData(byte iIndex) {
        return m_BlackList[iIndex];
    }

    /// <summary>
    /// Requests for the player's own ID are dropped; Non becomes Stage, and both opening UI and
    /// team kind are stored before sending so the reply can use them.
    /// </summary>
    public void SendGetDetailInfo(uint iRoleID, EOpeningUI iOpeningUI, ETeamKind iTeamKind = ETeamKind.Non) {
        if (Singleton<Role>.Inst.roleId == iRoleID) {
            return;
        }

        if (iTeamKind == ETeamKind.Non) {
            iTeamKind = ETeamKind.Stage;
        }

        m_CurOpeningUI = iOpeningUI;
        m_CurTeamKind = iTeamKind;
        Packet fPacket = new Packet();
        fPacket.Add(iRoleID);
        fPacket.Add((byte)m_CurTeamKind);
        ClientSocket.Send((byte)ECmd.Friend, (byte)EFriendFunc.C2SGetRoleAllData, fPacket);
    }

    public void GetPlayerDetailInfo(PlayerDetailInfo iData) {
        // Replaces the previous info; a non-empty guild name triggers a guild lookup.
        m_TmpPlayerDetailInfo = iData;

        if (!String.IsNullOrEmpty(m_TmpPlayerDetailInfo.GuildName)) {//代表此玩家有公會
            m_IsThisGuyHaveGuild = true;
            m_ClickGuyGuildData = GetThisGuyGuildData(m_TmpPlayerDetailInfo.GuildName);
        } else { //代表此玩家沒公會
            m_IsThisGuyHaveGuild = false;
        }

        // Opened last, so UIPaging sees the updated info and guild fields.
        UIs.OpenUI<UIPaging>();
    }

    public ClickGuyGuildData GetThisGuyGuildData(string iGuildName) {
        ClickGuyGuildData fClickGuyGuildData = new ClickGuyGuildData();
        // Matches by guild name and returns the first hit; with no match, a new ClickGuyGuildData
        // with default fields is returned.
        foreach (var key in Singleton<Society>.Inst.m_ServerGuilds.Keys) {
            if (Singleton<Society>.Inst.m_ServerGuilds[key].GuildName == iGuildName) {
                fClickGuyGuildData.m_Index = key;
                fClickGuyGuildData.m_Id = Singleton<Society>.Inst.m_ServerGuilds[key].GuildID;
                return fClickGuyGuildData;
            }
        }
        return fClickGuyGuildData;
    }
}
