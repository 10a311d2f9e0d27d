/*
 * Holds the client's arena state for each arena activity and fills it from server replies. Slots
 * use 1-based arena indexes into arrays sized by the number of Arena-kind activities in the
 * activity table, so each ProtocolBack handler expects an index from 1 to that count. A reward
 * reply either opens the award window or plays the PVP lose stage. An opponent reply rebuilds one
 * opponent list. Rank replies are counted down against the requests sent by SendProtocol_31_006,
 * and the hall opens once all of them have arrived.
 */
using System;
using UnityEngine;

public class CArenaData : Singleton<CArenaData>
{
    /// <summary>
    /// CatchTableData returns this list when it is set; otherwise that method rebuilds the list
    /// from the activity table on each call.
    /// </summary>
    private System.Collections.Generic.List<ActivityData> m_TableDataList;          //只reload data

    public SArenaRankData[] m_RankData;                                 // 暫存排名資料
    public SArenaEnemyData[] m_EnemyData;                               // 暫存對手資料


    /// <summary>
    /// Recomputed on every read by scanning the activity table through CatchTableData, so a loop
    /// that tests it re-scans the table on each pass.
    /// </summary>
    private int m_DataCount
    {
        get { return CatchTableData().Count; }
    }
    // 記住被傳送的次數
    int m_SaveSendProtocolCount;

    public CArenaReward[] m_ShowReward;                                 // 顯示獎勵用
    /// <summary>
    /// 1-based index of the arena slot whose reward arrived last.
    /// </summary>
    public byte m_AwardIndex;


    public UInt16 m_ScenesID;                                    // 場景ID
    public SArenaPlayerData m_LastEnemyInfo = new SArenaPlayerData();//記住被挑戰對象，	如果PVP勝利，紀錄新的排名
    // 競技場觸發後的資料解析
    public void ProtocolBack_31_002(Packet iPacket, Byte iIndex)
    {
        // The array is created on the first reward reply and sized by the arena-activity count at
        // that moment; later replies reuse it. iIndex is 1-based, so slot iIndex - 1 gets a new
        // reward object each time.
        if (m_ShowReward == null)
        {
            m_ShowReward = new CArenaReward[m_DataCount];
        }
        m_AwardIndex = iIndex;

        m_ShowReward[iIndex - 1] = new CArenaReward();
        CArenaReward m_ArenaReward = m_ShowReward[iIndex - 1];
        // Read order must match the reply layout: rank (ushort), item count (byte), that many
        // pairs of item ID (ushort) and amount (byte), then a role ID (uint).
        m_ArenaReward.m_NowRank = iPacket.Get<ushort>();
        m_ArenaReward.m_RewardCount = iPacket.Get<byte>();

        m_ArenaReward.m_RewardData = new CArenaReward.SArenaRewardItem[m_ArenaReward.m_RewardCount];

        for (byte a = 0; a < m_ArenaReward.m_RewardCount; a++)
        {
            // SArenaRewardItem is a struct, so the array elements are written in place without
            // being created first.
            m_ArenaReward.m_RewardData[a].m_ItemID = iPacket.Get<ushort>();
            m_ArenaReward.m_RewardData[a].m_ItemCount = iPacket.Get<byte>();
        }
        // 如果有獎勵才會觸發,0就是沒有得獎!
        m_ArenaReward.m_PlayerRoleID = iPacket.Get<UInt32>();
        // 讓有獎勵的才會送protocol跟有些Eventid, 沒有的就不用處理
        if (m_ArenaReward.m_RewardCount > 0 && m_ArenaReward.m_RewardData[0].m_ItemID > 0)
        {
            // The award window opens only when at least one item came back and the first item ID
            // is nonzero. A count of zero plays the PVP lose stage instead, and a nonzero count
            // whose first ID is zero does neither.
            UIs.OpenUI<UIArena_Award>(iIndex);
        }
        else if (m_ArenaReward.m_RewardCount <= 0)
        {
            Singleton<Stage>.Inst.PlayStageShow(EStageShow.StageEnd, EStageInfoType.Arena_Lose, UIStageAward.EAwardType.Lose_PVP);
        }


    }

    // 競技場觸發後，取得對手資料
    public void ProtocolBack_31_004(Packet iPacket, Byte iIndex)
    {
        // 先確認有沒有創過變數
        if (m_EnemyData == null)
        {
            // Created once, with one slot per arena activity. The slot is copied to a local,
            // filled, and stored back at the end, so the array holds the new opponent list only
            // after that final assignment.
            m_EnemyData = new SArenaEnemyData[m_DataCount];
        }
        SArenaEnemyData m_OneEnemyData = m_EnemyData[iIndex - 1];

        // *******************對手數量。填入的值絕對等於EnemyCount(對手數量) 
        m_OneEnemyData.m_EnemyCount = iPacket.Get<Byte>();
        // The list is replaced, not appended to; its length is the opponent count read just before
        // it.
        m_OneEnemyData.m_EnemyInfo = new SArenaPlayerData[m_OneEnemyData.m_EnemyCount];
        SArenaPlayerData m_EnemyOneInfo;

        // *****************競技場對手資料迴圈
        for (int a = 0; a < m_OneEnemyData.m_EnemyCount; a++)
        {
            m_EnemyOneInfo = m_OneEnemyData.m_EnemyInfo[a];
            // For each opponent the reply carries team kind (byte), rank (ushort) and total
            // firepower (uint); the fields after these depend on the kind.
            m_EnemyOneInfo.m_TeamKind = iPacket.Get<Byte>();
            m_EnemyOneInfo.m_Rank = iPacket.Get<UInt16>();                // 名次
            m_EnemyOneInfo.m_TotalFire = iPacket.Get<UInt32>();           // 總火力
            // 如果是人，取回名字
            if (m_EnemyOneInfo.m_TeamKind == 1)
            {
                // Kind 1 is a player: a name string, then a byte head ID. The NPC fields are
                // zeroed.
                m_EnemyOneInfo.m_PlayerName = iPacket.Get<String>();
                m_EnemyOneInfo.m_NpcId = 0;
                m_EnemyOneInfo.m_RoleHeadId = iPacket.Get<Byte>();
                m_EnemyOneInfo.m_NPCRoleHeadId = 0;
            }
            // 如果是怪，NPCID
            else if (m_EnemyOneInfo.m_TeamKind == 0)
            {
                // Kind 0 is an NPC: the NPC ID and a ushort head ID are read, and the display name
                // comes from Function.GetArenaName using the opponent's rank, not from the packet.
                // Other kinds read nothing extra.
                m_EnemyOneInfo.m_NpcId = iPacket.Get<UInt16>();
                m_EnemyOneInfo.m_PlayerName = Function.GetArenaName(m_EnemyOneInfo.m_Rank);
                m_EnemyOneInfo.m_NPCRoleHeadId = iPacket.Get<UInt16>();
                m_EnemyOneInfo.m_RoleHeadId = 0;
            }

            // The level is read for every kind, after the kind-specific fields.
            m_EnemyOneInfo.m_RoleLv = iPacket.Get<UInt16>();
            // 這一步是一定不能少的
            m_OneEnemyData.m_EnemyInfo[a] = m_EnemyOneInfo;
        }
        // 資料塞進去
        m_EnemyData[iIndex - 1] = m_OneEnemyData;
    }

    public void ProtocolBack_31_006(Packet iPacket, Byte iIndex)
    {
        if (m_RankData == null)
        {
            m_RankData = new SArenaRankData[m_DataCount];
        }

        // The whole SArenaRankData is read from the packet in one Get call, which replaces the
        // default value assigned just before.
        m_RankData[iIndex - 1] = new SArenaRankData();
        m_RankData[iIndex - 1] = iPacket.Get<SArenaRankData>();//新對象需賦值

        // Each reply counts down by one. With three arena activities, SendProtocol_31_006 sets the
        // count to 3, and the third reply brings it to 0 and opens the hall.
        m_SaveSendProtocolCount--;
        if (m_SaveSendProtocolCount == 0)
        {
            // 塞完資料再開啟
            UIs.GetUI<UIArena_Hall>().EveryOpenUp();
        }
    }
    // 運送一項資料
    public void SendProtocol_31_004(Byte iIndex = 0)
    {
        // Asks the server for the opponent list of one arena slot; ProtocolBack_31_004 handles the
        // reply.
        Packet cPacket = new Packet();
        cPacket.Add(iIndex);
        ClientSocket.Send(31, 4, cPacket, true, true);
        D.Log("C:31_4 <競技場-取得資訊> +競技索引:" + iIndex);
    }

    public void SendProtocol_31_006(Byte iIndex = 0)
    {
        // The expected-reply count is set to the arena-activity count whichever branch runs below.
        m_SaveSendProtocolCount = m_DataCount;
        Packet cPacket = new Packet();
        // 要把所有資料都送回來
        if (iIndex <= 0)
        {
            // An index of 0 requests every slot from 1 to the activity count, each in its own
            // packet with data kind 2.
            for (Byte Loop = 0; Loop < m_DataCount; Loop++)
            {
                cPacket = new Packet();
                cPacket.Add((Byte)(Loop + 1));                          // 競技索引是1~4
                cPacket.Add((Byte)2);                                   // 請求資料類別0:除了恢復時間外,1:只有恢復時間,2:全部
                ClientSocket.Send(31, 6, cPacket, true, true);
                D.Log("C:31_6 <競技場-取得資訊> +競技索引:" + (Loop + 1) + " +kind: " + 2);
            }
        }
        else
        {
            // A nonzero index requests only that slot.
            cPacket.Add(iIndex);                          // 競技索引是1~4
            cPacket.Add((Byte)2);                         // 請求資料類別0:除了恢復時間外,1:只有恢復時間,2:全部
            ClientSocket.Send(31, 6, cPacket, true, true);
            D.Log("C:31_6 <競技場-取得資訊> +競技索引:" + iIndex + " +kind: " + 2);
        }
    }
    //取得table競技場data
    public System.Collections.Generic.List<ActivityData> CatchTableData()
    {
        // A list that is already set is returned unchanged.
        if (m_TableDataList != null)
        {
            return m_TableDataList;
        }
        // Scans activity IDs 1, 2, 3 and on up to the table's count, keeping those of kind Arena,
        // and stops at the first missing ID. For example, with IDs 1, 2 and 4 in a table of three,
        // the scan stops at 3 and returns the Arena entries among 1 and 2.
        System.Collections.Generic.List<ActivityData> m_TempData = new System.Collections.Generic.List<ActivityData>();
        for (byte a = 1; a <= Singleton<Data>.Inst.m_DactivityData.Count; a++)
        {
            if (!Singleton<Data>.Inst.m_DactivityData.ContainsKey(a))
            {
                return m_TempData;
            }
            ActivityData m_TempTableData = Singleton<Data>.Inst.m_DactivityData[a];
            if (Singleton<Data>.Inst.m_DactivityData[a].activityKind == EActivityTag.Arena)
            {
                m_TempData.Add(m_TempTableData);
            }
        }
        return m_TempData;

    }

    public ActivityData CatchTableData(int Iindex)
    {
        // Iindex is a 0-based position in the filtered list, unlike the 1-based slot indexes used
        // by the protocol handlers.
        return CatchTableData()[Iindex];
    }

    // 競技場小紅點
    public int ArenaRedDot(EActivityType iEKind = EActivityType.None)
    {
        // Arena3, Arena6 and Arena9 show no red dot while the player has fewer warriors than the
        // mode needs; for example, Arena6 with five warriors returns 0. Otherwise the value comes
        // from the role's red-point array, at the kind's byte value minus one.
        int m_Num = Singleton<Warrior>.Inst.warriors.Count;
        switch (iEKind)
        {
            case EActivityType.Arena3:
                if (m_Num < 3)
                {
                    return 0;
                }
                break;
            case EActivityType.Arena6:
                if (m_Num < 6)
                {
                    return 0;
                }
                break;
            case EActivityType.Arena9:
                if (m_Num < 9)
                {
                    return 0;
                }
                break;
        }
        return Singleton<Role>.Inst.ActivityRedPoint[(byte)iEKind - 1];
    }
}


/// <summary>
/// Rank and time state of one arena slot, read whole from a 31_006 reply. Dates are packed as
/// bytes, with the year counted from 2000.
/// </summary>
public struct SArenaRankData{
    public UInt16 m_LastRank;               // 原本名次
    public UInt16 m_NowRank;                // 現在名次
    public byte m_LastChallengeYear;        // 最後挑戰時間
    public byte m_LastChallengeMonth;       // 最後挑戰時間
    public byte m_LastChallengeDay;         // 最後挑戰時間
    public byte m_LastChallengeHour;        // 最後挑戰時間
    public byte m_LastChallengeMin;         // 最後挑戰時間
    public byte m_LastChallengeSec;         // 最後挑戰時間
    public byte m_LastResetEnemyYear;       // 最後重整時間
    public byte m_LastResetEnemyMonth;      // 最後重整時間
    public byte m_LastResetEnemyDay;        // 最後重整時間
    public byte m_LastResetEnemyHour;       // 最後重整時間
    public byte m_LastResetEnemyMin;        // 最後重整時間
    public byte m_LastResetEnemySec;        // 最後重整時間
    [myatt(9)]
    public UInt16[] m_ArenaTeam;            // 要戰鬥的編號是拿PK的鍵值
    public DateTime m_LastChallengeTime
    {
        get
        {
            // A zero year, month or day marks an unset time and yields 1 January 01:01:01 of the
            // previous local year, so elapsed-time checks see it as long past. Otherwise year 15,
            // month 1, day 1 becomes 2015-01-01.
            if (TimeException(m_LastChallengeYear, m_LastChallengeMonth, m_LastChallengeDay))
            {
                DateTime m_UtcTime = new DateTime(DateTime.Now.Year - 1, 1, 1, 1, 1, 1);
                return m_UtcTime;
            }
            DateTime m_Time = new DateTime(m_LastChallengeYear + 2000, m_LastChallengeMonth, m_LastChallengeDay, m_LastChallengeHour, m_LastChallengeMin, m_LastChallengeSec);
            return m_Time;
        }
    }
    public DateTime m_LastResetEnemyTime
    {
        get
        {
            if (TimeException(m_LastResetEnemyYear, m_LastResetEnemyMonth, m_LastResetEnemyDay))
            {
                DateTime m_UtcTime = new DateTime(DateTime.Now.Year - 1, 1, 1, 1, 1, 1);
                return m_UtcTime;
            }
            DateTime m_Time = new DateTime(m_LastResetEnemyYear + 2000, m_LastResetEnemyMonth, m_LastResetEnemyDay, m_LastResetEnemyHour, m_LastResetEnemyMin, m_LastResetEnemySec);
            return m_Time;
        }
    }
    //是否是特殊時間 20150101
    bool TimeException(byte iYear, byte iMonth, byte iDay)
    {
        if (iYear == 0)
        {
            return true;
        }
        if (iMonth == 0)
        {
            return true;
        }
        if (iDay == 0)
        {
            return true;
        }
        return false;
    }
    public TimeSpan m_DifferentNowTime(DateTime iIntoTime)
    {
        // Uses the server clock, not the device clock. The result is positive when iIntoTime is
        // earlier than server time.
        DateTime datetime = Singleton<Role>.Inst.serverDateTime;
        TimeSpan m_DiffTime = datetime - iIntoTime;
        return m_DiffTime;
    }
}

//暫時不用，可以從獎勵看出來
public class CArenaSocialData
{
    public Byte m_BuildKind;                                                 // 建設種類
    public Byte m_BuildLv;                                                   // 建設等級
    public UInt32 m_BuildExp;                                                // 目前經驗
    // 減少挑戰CD時間, 回應直, 參加PVP獎勵
    /// 建設種類
    /*
         * 1:減少挑戰CD時間
         * 2:回應直
         * 3:參加PVP獎勵
         */
}

/// <summary>
/// Reward for one arena slot, as filled by ProtocolBack_31_002; m_RewardData has m_RewardCount
/// entries.
/// </summary>
public class CArenaReward
{
    public UInt16 m_NowRank;                                        // 現在名次
    public Byte m_RewardCount;                                      // 獎勵數量
    public SArenaRewardItem[] m_RewardData;                         // 獎勵內容

    public UInt32 m_PlayerRoleID;                              // 有沒有得獎
    public struct SArenaRewardItem
    {
        public UInt16 m_ItemID;                                     // 0:銀錢 1:元寶
        public Byte m_ItemCount;                                    // 獎勵數量
    }

}
