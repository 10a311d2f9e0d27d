/*
 * Keeps the client-side state for escort runs: the team being assembled, the team being edited,
 * the mission and team lists sent by the server, the remaining run count and the heroes tied up by
 * teams. GetTransportData replaces those lists from a packet, rebuilds the busy-hero list through
 * RecordUseHeroId and refreshes the UITransport window if it is visible. The query methods then
 * filter m_TransportTeamList by finish flag, state, or finish time against the server clock. Team
 * arrays hold four hero ids, with slot 0 as leader and 0 meaning an empty slot. CalculateEnemyRate
 * turns fighting strength into an enemy-encounter chance, and the Send_ methods build request
 * packets.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;

public class Transport : Singleton<Transport> {
    //--------------------------------------------------
    private const int RANDOM_WORD_COUNT = 10;

    private const UInt32 START_WORD_ID = 550084;        //隨機話語起始的ID位置
    //--------------------------------------------------
    public ushort[] m_CurTransportTeam = new ushort[4];
    public List<ushort> m_MissionIdList = new List<ushort>();       //限制任務ID
    public List<TransportTeamData> m_TransportTeamList = new List<TransportTeamData>();       //運鏢隊伍列表

    public List<ushort> m_TransportTeamIdList = new List<ushort>();       //運鏢隊伍Id列表


    public EStep m_CurStep;
    public ETansporTopTab m_CurClickTopTab;
    /// <summary>
    /// Nothing in this class assigns this field, so it keeps the ushort default of 0, the same
    /// value the Clear methods write into free slots.
    /// </summary>
    private ushort m_Empty;
    /// <summary>
    /// Slot selected in the edit team; GetCurEditTeamEmptyIndex moves it to the first free slot and
    /// leaves it unchanged when the team is full.
    /// </summary>
    public int m_CurSeletIndex = 0;
    public ushort m_CurClickTransportId;        //當前點擊的任務Id
    public TransportData m_CurClickTransportData;       //當前點擊的任務資料 
    public bool m_IsInitOpen = true;
    public ushort[] m_CurEditTeam = new ushort[4];     //執當前的編輯隊伍

    public bool m_IsOpenTeamUI = false;   //是否已打開隊伍介面
    public List<ushort> m_RecordUseHeroIdList = new List<ushort>();       //紀錄已經使用過的Id
    public byte m_TransportCount;       //剩餘的運鏢次數
    public ushort m_RecordId;
    public ushort m_CurPointHeroId = 0; //【討伐】當前武將Id

    /// <summary>
    /// Keys run from 1 to RANDOM_WORD_COUNT, filled by InitRandomWordData from m_WordSecAry, so
    /// that array needs at least RANDOM_WORD_COUNT entries.
    /// </summary>
    Dictionary<int, RandomWordData> m_RandomWordList = new Dictionary<int, RandomWordData>();
    //                                             1     2     3      4    5     6     7     8     9    10
    private float[] m_WordSecAry = new float[] { 50F, 60F, 30F, 30F, 90F, 50F, 60F, 90F, 60F, 30F };

    public List<ushort> m_TransportTeamIdListF = new List<ushort>();
    public Dictionary<ushort, TransportTeamData> m_TransportTeamDicF = new Dictionary<ushort, TransportTeamData>();
    //--------------------------------------------------
    public bool IsHaveTransportCount() {
        return !(m_TransportCount == 0);
    }

    /// <summary>
    /// A team counts only if it is both finished and in the given state; an unfinished team in that
    /// state does not.
    /// </summary>
    public bool IsHaveStateInTeamList(ETransportState iState) {
        bool bResult = false;

        for (int i = 0; i < m_TransportTeamList.Count; i++) {
            if (m_TransportTeamList[i].eState == iState) {
                if (m_TransportTeamList[i].IsFinish) {
                    bResult = true;
                    break;
                }
            }
        }

        return bResult;
    }

    public bool IsHaveOnTransport() {
        bool bResult = false;

        for (int i = 0; i < m_TransportTeamList.Count; i++) {
            if (!m_TransportTeamList[i].IsFinish) {
                bResult = true;
                break;
            }
        }

        return bResult;
    }

    public bool IsHaveReddot() {
        // Below level 32 no red dot is shown at all; otherwise it shows when runs remain or a
        // finished team has a reward still waiting.
        if (Singleton<Role>.Inst.roleData.level < 32) {
            return false;
        }
        return Singleton<Transport>.Inst.IsHaveTransportCount() || Singleton<Transport>.Inst.IsHaveStateInTeamList(ETransportState.SuccessNotGain);
        
    }

    public bool IsThisHeroBusy(ushort iHeroId) {
        // The list is rebuilt by RecordUseHeroId after each server update, so a hero is busy while
        // its team is running or its reward is unclaimed.
        return m_RecordUseHeroIdList.Exists(i => i == iHeroId);
    }

    public void SetTransportTeamData(ushort[] iTeamAty) {
        // The array reference is stored rather than copied, so later writes through the caller's
        // array also change the current team.
        m_CurTransportTeam = iTeamAty;
    }

    public void SetHeroOnTeam(int iIndex, ushort iHeroId) {
        // Indexes above 3 are ignored because the team has four slots.
        if (iIndex > 3) { return; }
        m_CurTransportTeam[iIndex] = iHeroId;
    }



    public void SetHeroOnEditTeam(int iIndex, ushort iHeroId) {
        // Unlike SetHeroOnTeam there is no index guard here. After the change the window
        // recomputes the enemy rate for the edited team, but only while it is visible.
        m_CurEditTeam[iIndex] = iHeroId;

                UITransport ui = UIs.GetUI<UITransport>();
                if (ui != null && ui.isVisible) {
                    ui.UpdateEnemyForEditTeam(m_CurEditTeam, m_CurClickTransportData);
                }

    }

    public void ClearHeroOnTeam(int iIndex, ushort iHeroId) {
        if (iIndex > 3) { return; }
        m_CurTransportTeam[iIndex] = 0;
    }

    public ushort GetCurLeaderHeroId() {
        return m_CurTransportTeam[0];
    }

    public void ClearCurTeam() {
        for (int i = 0; i < m_CurTransportTeam.Length; i++) {
            m_CurTransportTeam[i] = 0;
        }
    }

    public void ClearEfitTeam() {
        for (int i = 0; i < m_CurEditTeam.Length; i++) {
            m_CurEditTeam[i] = 0;
        }
    }

    public int GetCurEditTeamEmptyIndex() {
        int iResult;
        // Finds the first slot holding 0; e.g. team {5, 0, 7, 0} gives index 1, which also becomes
        // the stored selection.
        iResult = System.Array.IndexOf(m_CurEditTeam, m_Empty);
        if (iResult < 0) {
            return Singleton<Transport>.Inst.m_CurSeletIndex;
        }
        Singleton<Transport>.Inst.m_CurSeletIndex = iResult;
        return iResult;
    }   

    public void InitRandomWordData() {
        m_RandomWordList.Clear();

        for (int i = 0; i <= RANDOM_WORD_COUNT - 1; i++) {
            RandomWordData data = new RandomWordData();
            // String ids are consecutive from START_WORD_ID, so entry i+1 uses START_WORD_ID + i
            // together with the i-th display time.
            data.m_StrId = (UInt32)(START_WORD_ID + i);
            data.m_Sec = m_WordSecAry[i];

            m_RandomWordList.Add((i + 1), data);

        }
        
    }

  
    public RandomWordData GetRandomDataWOO() {
        // The upper bound of the int Range is exclusive, so the index is 1 to 10, matching the
        // dictionary keys. If InitRandomWordData has not run, the new empty RandomWordData is
        // returned instead.
        int iRandomIndex = UnityEngine.Random.Range(1, RANDOM_WORD_COUNT + 1);

        RandomWordData data = new RandomWordData();

        if (m_RandomWordList.ContainsKey(iRandomIndex)) {
            data = m_RandomWordList[iRandomIndex];
        }

        return data;
    }

    //------------------------------
    //封包處理
    public void GetTransportData(Packet iPacket) {
        // All four lists are cleared first, so every packet fully replaces the previous state
        // instead of merging into it.
        m_MissionIdList.Clear();
        m_RecordUseHeroIdList.Clear();
        m_TransportTeamIdList.Clear();
        m_TransportTeamList.Clear();
      
        //* 可完成任務數量
        byte iLimitTransportCount = iPacket.Get<byte>(0);
        // The mission list is count-prefixed: one byte count, then that many ushort ids. The
        // fields are read in this order, so it must match the packet layout.
        for (int i = 0; i < iLimitTransportCount; i++) {
            ushort id = iPacket.Get<ushort>(0);
            m_MissionIdList.Add(id);
        }

        //* 如果有已運鏢中的隊伍資料，數量
        byte iTeamCount = iPacket.Get<byte>(0);

        //* 已運鏢隊伍資料
        for (int i = 0; i < iTeamCount; i++) {            
            // Each team record is read as a whole TransportTeamData, and its TransportId is also
            // copied into the parallel id list.
            TransportTeamData TeamData = iPacket.Get<TransportTeamData>(default(TransportTeamData));
            m_TransportTeamIdList.Add(TeamData.TransportId);
            m_TransportTeamList.Add(TeamData);
        }

        // The remaining run count is the last field, after all team records.
        m_TransportCount = iPacket.Get<byte>(0);
       
        // With no teams the busy list simply stays empty after the clear above.
        if (iTeamCount != 0) {
            RecordUseHeroId();
        }
       
        UITransport ui = UIs.GetUI<UITransport>();
        if (ui != null && ui.isVisible) {
            ui.UpdateRedDot();
            ui.UpdateTransportCount();
            
            // In the default step on the CanAccept tab the right-hand list is reloaded. The
            // edit-team step then stops here so the team being edited is not reset.
            if (m_CurStep == EStep.Non) {
                if (m_CurClickTopTab == ETansporTopTab.CanAccept) {            //更新右邊list
                    ui.UpdateLoop(ETansporTopTab.CanAccept);
                }
            }
            if (m_CurStep == EStep.EditTeam) {
                return;
            }
            // Any tab except the finished one then resets the window to the Transport left tab,
            // CanAccept top tab and default step, and this also happens after the reload above.
            if (m_CurClickTopTab != ETansporTopTab.TansportFinish) {
                ui.InitUI(ETansportLeftTab.Transport, ETansporTopTab.CanAccept, EStep.Non);
            }
        }
    }

    public void RecordUseHeroId() {
        for (int i = 0; i < m_TransportTeamList.Count; i++) {
            for (int j = 0; j < m_TransportTeamList[i].TeamAry.Length; j++) {
                // A hero stays busy if its team is still running, or if it finished with
                // SuccessNotGain; finished teams in other states free their heroes. Empty slots
                // (0) are skipped.
                if (m_TransportTeamList[i].IsFinish) {                
                    if (m_TransportTeamList[i].eState == ETransportState.SuccessNotGain) {
                        if (m_TransportTeamList[i].TeamAry[j] != 0) {
                            m_RecordUseHeroIdList.Add(m_TransportTeamList[i].TeamAry[j]);
                        }
                    }
                } else {
                    if (m_TransportTeamList[i].TeamAry[j] != 0) {
                        m_RecordUseHeroIdList.Add(m_TransportTeamList[i].TeamAry[j]);
                    }
                }
            }
        }
    }
    public void GetUserHeroId() { 
    
    }

    /// <summary>
    /// Removes from the busy list any hero that sits in a finished team whose state is Fail.
    /// </summary>
    public void CheckUseHeroIsFail() {
        List<ushort> FailHeroIdList = new List<ushort>();
        FailHeroIdList = GetIsFinishFailHeroId();
        for (int i = 0; i < FailHeroIdList.Count; i++) {
            for (int j = 0; j < m_RecordUseHeroIdList.Count; j++) {
                if (FailHeroIdList[i] == m_RecordUseHeroIdList[j]) {
                    m_RecordUseHeroIdList.RemoveAt(j);
                }
            }
        }
    }
    /// <summary>
    /// Collects the non-empty slots of every finished team in the Fail state; a hero in several
    /// such teams appears once per team.
    /// </summary>
    public List<ushort> GetIsFinishFailHeroId() {
        List<ushort> FailHeroId = new List<ushort>();
        for (int i = 0; i < m_TransportTeamList.Count; i++) {
            if (m_TransportTeamList[i].IsFinish) {
                if (m_TransportTeamList[i].eState == ETransportState.Fail) {
                    for (int j = 0; j < m_TransportTeamList[i].TeamAry.Length; j++) {
                        if (m_TransportTeamList[i].TeamAry[j] != 0) {
                            FailHeroId.Add(m_TransportTeamList[i].TeamAry[j]);
                        }
                    }
                }
            }
        }

        return FailHeroId;
    }
    public void Send_Request_Transport(ushort iTransportId, ushort[] iTeamAry) {
        // A null team or one without a leader sends nothing. The check reads iTeamAry, while the
        // packet body below is built from m_CurTransportTeam.
        if (iTeamAry == null || iTeamAry[0] == 0) {
            return;
        }
        if (iTransportId == 0) {
            UIs.AddCenterMessage("任務ID錯誤, Id = " + iTransportId, false);
            return;
        }
        Packet pkt = new Packet();
        pkt.Add(iTransportId);
        // Body is the mission id followed by the four slot ids in order, empty slots included as
        // 0.
        for (int i = 0; i < Singleton<Transport>.Inst.m_CurTransportTeam.Length; i++) {
            pkt.Add(Singleton<Transport>.Inst.m_CurTransportTeam[i]);
        }
        // Shares the first command byte 0x12 with Send_GetReward; the second byte selects the
        // request.
        ClientSocket.Send(0x12, 0x01, pkt, true, true);
    }

    public void Send_GetReward(ushort iId) {
        Packet pkt = new Packet();
        pkt.Add(iId);
        ClientSocket.Send(0x12, 0x02, pkt, true, true);
    }

    /// <summary>
    /// 回傳隨機物品 AND 固定拿到的物品
    /// </summary>
    public List<RewardData> GetTransportRewardList(ushort iId) {
        TransportData data;
        List<RewardData> RewardDataList = new List<RewardData>();
        // An unknown mission id yields an empty list. Entries with itemId 0 are left out as empty
        // reward slots.
        if (Singleton<Data>.Inst.m_TansportData.ContainsKey(iId)) {
            data = Singleton<Data>.Inst.m_TansportData[iId];
            for (int i = 0; i < data.RewardDataAry.Length; i++) {
                if (data.RewardDataAry[i].itemId != 0) {
                    RewardDataList.Add(data.RewardDataAry[i]);
                }
            }
        }

        return RewardDataList;
    }

    /// <summary>
    /// 回傳已完成或是進行中的任務
    /// </summary>
    public List<TransportTeamData> GetTransportTeamList(bool iIsFinish) {
        List<TransportTeamData> IdList = new List<TransportTeamData>();
        for (int i = 0; i < m_TransportTeamList.Count; i++) {
            if (m_TransportTeamList[i].IsFinish == iIsFinish) {
                IdList.Add(m_TransportTeamList[i]);
            }
        }
        // The filtered copy is sorted with SortByFinishData, so m_TransportTeamList keeps its own
        // order.
        IdList.Sort(SortByFinishData);
        return IdList;
    }

    /// <summary>
    /// Orders unclaimed teams first, then claimed ones, then earlier finish times.
    /// </summary>
    private int SortByFinishData(TransportTeamData iDataA, TransportTeamData iDataB) {
        if (iDataA.IsNotGain && !iDataB.IsNotGain) {
            return -1;
        }
        if (!iDataA.IsNotGain && iDataB.IsNotGain) {
            return 1;
        }

        if (iDataA.IsGainFinish && !iDataB.IsGainFinish) {
            return -1;
        }
        if (!iDataA.IsGainFinish && iDataB.IsGainFinish) {
            return 1;
        }
        if (iDataA.FinishTime < iDataB.FinishTime) {
            return -1;
        }
        if (iDataA.FinishTime > iDataB.FinishTime) {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// 回傳進行中的任務
    /// </summary>
    public List<ushort> GetTransportingIdList() {
        List<ushort> IdList = new List<ushort>();
        for (int i = 0; i < m_TransportTeamList.Count; i++) {
            if (!m_TransportTeamList[i].IsFinish) {
                IdList.Add(m_TransportTeamList[i].TransportId);
            }
        }
        return IdList;
    }

    public List<ushort> GetTransportingIdListVer2()
    {
        List<ushort> IdList = new List<ushort>();
        for (int i = 0; i < m_TransportTeamList.Count; i++)
        {
            // Both comparisons with the server time are strict, so a team whose FinishTime equals
            // serverDateTime is in neither this list nor GetFinishIdListVer2.
            if (m_TransportTeamList[i].FinishTime > Singleton<Role>.Inst.serverDateTime)
            {
                IdList.Add(m_TransportTeamList[i].TransportId);
            }
        }
        return IdList;
    }
    public List<ushort> GetFinishIdListVer2()
    {
        List<ushort> IdList = new List<ushort>();
        for (int i = 0; i < m_TransportTeamList.Count; i++)
        {
            if (m_TransportTeamList[i].FinishTime < Singleton<Role>.Inst.serverDateTime)
            {
                IdList.Add(m_TransportTeamList[i].TransportId);
            }
        }
        return IdList;
    }
    public TransportTeamData GetTransportTeamData(ushort iId) { 
        TransportTeamData TeamData = new TransportTeamData();   
        // Returns the first team with that id; when none matches, a newly constructed
        // TransportTeamData comes back instead of null.
        if (m_TransportTeamList.Exists(item => item.TransportId == iId)) {
            TeamData = m_TransportTeamList.Find(item => item.TransportId == iId);
        }
        return TeamData;
    }

    public TransportTeamData GetTransportTeamOnFinish(ushort iId) {
        TransportTeamData TeamData = new TransportTeamData();
        for (int i = 0; i < m_TransportTeamList.Count; i++) {
            if (m_TransportTeamList[i].TransportId == iId) {
                // The whole list is scanned, so if several teams share the id the last one already
                // past its finish time wins; with no match a new TransportTeamData is returned.
                if (m_TransportTeamList[i].FinishTime < Singleton<Role>.Inst.serverDateTime) {
                    TeamData = m_TransportTeamList[i];
                }
            }
        }
        return TeamData;
    }
    public TransportTeamData GetTransportTeamOnING(ushort iId) {
        TransportTeamData TeamData = new TransportTeamData();
        for (int i = 0; i < m_TransportTeamList.Count; i++) {
            if (m_TransportTeamList[i].TransportId == iId) {
                // Mirror of GetTransportTeamOnFinish for teams whose FinishTime is still after the
                // server time.
                if (m_TransportTeamList[i].FinishTime > Singleton<Role>.Inst.serverDateTime) {
                    TeamData = m_TransportTeamList[i];
                }
            }
        }
        return TeamData;
    }
    public List<ushort> GetFinishIdList() {
        List<ushort> IdList = new List<ushort>();
        return IdList;
    }

    /// <summary>
    /// 取得隊長加成數值
    /// </summary>
    public string GetLeaderAddition(ushort iLeaderId) {
        string strResult = string.Empty;
        // The warrior record supplies the star count, while the hero table is looked up with the
        // id cast to byte.
        WarriorSaveData WarriorData = Singleton<Warrior>.Inst.GetWarriorByID(iLeaderId);
        AttributeEffect[] effect = new AttributeEffect[2];
        if (Singleton<Data>.Inst.m_HeroData.ContainsKey((byte)iLeaderId)) {
            Singleton<Data>.Inst.m_HeroData[(byte)iLeaderId].GetCaptainEffect(ref effect, WarriorData.star);
            strResult = effect[0].GetAttributeText("[FCFAD2]");
            // Only the first captain effect is shown below 4 stars; from 4 stars the second is
            // appended after " ; ".
            if (WarriorData.star >= 4) {
                strResult +=" ; "+ effect[1].GetAttributeText("[FCFAD2]");
            }
        }

        return strResult;
    }

    public bool IsLeaderPointHero(ushort iPointHeroId) {
        return iPointHeroId == m_CurTransportTeam[0];
    }



    //-------------------------
    private bool IsHaveMember(ushort[] iCurTeamAry) {
        bool bHave = false;
        // Starts at 1 so the leader in slot 0 is ignored; only members count.
        for (int i = 1; i < iCurTeamAry.Length; i++) {
            if (iCurTeamAry[i] != 0) {
                bHave = true;
                break;
            }
        }

        return bHave;
    }

    /// <summary>
    /// 成功率的計算
    /// </summary>
    public byte CalculateEnemyRate(ushort[] iCurTeamAry, TransportData iTransportData) {
        // Returns 0 for a null team; otherwise the result is 100 minus the leader rate plus the
        // member bonus.
        if (iCurTeamAry == null) {
            return 0;
        }

        byte teamRate = 100;        //遭遇敵人機率
        byte iLeaderRate = 0;  //隊長成功機率
        ushort iLeaderId = iCurTeamAry[0];
        WarriorSaveData LeaderWS = Singleton<Warrior>.Inst.GetWarriorByID(iLeaderId);
        // The leader earns far more when it is the mission's point hero: at or below the suggested
        // strength the rate goes from 50 to 80, e.g. Fighting 500 against 1000 gives 0.5*30+50 =
        // 65.
        if (iCurTeamAry[0] == iTransportData.PointHeroId) {
            if (LeaderWS.Fighting <= iTransportData.PointSuggestFP) {
                iLeaderRate = (byte)((float)LeaderWS.Fighting / (float)iTransportData.PointSuggestFP * 30f + 50f);
            }
            else {
                // Above the suggested strength the rate climbs from 80 towards 95 at PointMaxFP, and
                // on to at most 100; e.g. suggestion 1000, max 2000, Fighting 1500 gives 0.5*15+80 = 87.
                iLeaderRate = (byte)Math.Min((float)(LeaderWS.Fighting - iTransportData.PointSuggestFP) / (float)(iTransportData.PointMaxFP - iTransportData.PointSuggestFP) * 15f + 80, 100f);
            }
        }
        else {
            // A leader that is not the point hero gets at most 40; e.g. Fighting 1000 against a
            // suggestion of 1000 gives 1000/2000*40 = 20.
            iLeaderRate = (byte)Math.Min(((float)LeaderWS.Fighting / (float)(iTransportData.PointSuggestFP * 2)) * 40, byte.MaxValue);                   //  (0~40)
            if (iLeaderRate > 40) {
                iLeaderRate = 40;
            }
        }
        uint iTotalNum = 0;
        if (IsHaveMember(iCurTeamAry)) {
            WarriorSaveData ws;
            byte bAddTeamRate = 0;       //若有加入隊員
            // Sums the fighting strength of the non-empty member slots 1 to 3.
            for (int i = 1; i < 4; i++) {
                if (iCurTeamAry[i] != 0) {
                    ws = Singleton<Warrior>.Inst.GetWarriorByID(iCurTeamAry[i]);
                    iTotalNum += ws.Fighting;
                }
            }
            //隊員的戰力
            bAddTeamRate = (byte)Math.Min(((float)iTotalNum / (float)(iTransportData.PointSuggestFP * 4) + 0.05) * 20, byte.MaxValue);     //有隊員戰力加成 
            if (bAddTeamRate > 20) {
                bAddTeamRate = 20;
            }
            // Leader and member rates are added and capped at 100, so the result ranges from 0 to
            // 100.
            iLeaderRate += bAddTeamRate;
            if (iLeaderRate > 100) {
                iLeaderRate = 100;
            }
        }
        // Worked through: point-hero leader 65 plus members 11 is 76, so the enemy-encounter
        // chance is 100-76 = 24.
        return (byte)(teamRate - iLeaderRate);
    }

}
