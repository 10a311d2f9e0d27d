/*
 * Holds the welfare event state for the role. ReadMallEventData sorts table rows of MainKind 6
 * into lists by TargetKind, and ReadWelfareTime works out how long the server has run since its
 * start day's refresh hour. Each Is* check scans one list and returns the 1-based index of the
 * first entry that is unclaimed in the role's flag bytes, has its goal met and is within the
 * elapsed days, or 0 if none is. Reset clears the lists and counters. ReadMallEventData only
 * appends, so without a Reset in between a second read duplicates entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Welfare : Singleton<Welfare>
{
    public bool m_IsWelfareOpen = false;
    /// <summary>
    /// Guards ReadWelfareTime so m_TimeLong is computed once until Reset.
    /// </summary>
    private bool m_IsInit = false;
    public bool m_IsReadWelfareData = false;
    public DateTime m_ServerStartTime;
    public TimeSpan m_TimeLong;
    /// <summary>
    /// Highest Days value accepted so far for discount rows. ReadMallEventData uses it to filter
    /// them.
    /// </summary>
    public byte m_Days = 0;
    /// <summary>
    /// Action-flag key for the pay counter, taken from the first TargetKind 6 row with a nonzero
    /// TagKind.
    /// </summary>
    public ushort m_TagPay = 0;
    public ushort m_TagSpend = 0;
    /// <summary>
    /// Highest warrior fighting value seen. Hero_Fighting only ever raises it, so it is cleared
    /// only by Reset.
    /// </summary>
    public uint m_HeroFighting = 0;
    public bool m_IsOpen = false;
    public bool m_IsDiscountTip = false;
    public List<MallEventData> m_WelfareAllList = new List<MallEventData>();
    public List<MallEventData> m_DailyWelfareList = new List<MallEventData>();
    public List<MallEventData> m_MissionList = new List<MallEventData>();
    public List<MallEventData> m_LevelUpList = new List<MallEventData>();
    public List<MallEventData> m_FightingList = new List<MallEventData>();
    public List<MallEventData> m_ConsumeList = new List<MallEventData>();
    public List<MallEventData> m_DiscountList = new List<MallEventData>();
    public Color m_ReceiveColor = new Color32(108, 255, 0, 255);
    public Color m_NotReceiveColor = new Color32(251, 249, 209, 255);

    public void Reset()
    {
        m_WelfareAllList.Clear();
        m_DailyWelfareList.Clear();
        m_MissionList.Clear();
        m_LevelUpList.Clear();
        m_FightingList.Clear();
        m_DiscountList.Clear();
        m_ConsumeList.Clear();
        m_IsInit = false;
        m_IsReadWelfareData = false;
        m_Days = 0;
        m_TagPay = 0;
        m_TagSpend = 0;
        m_HeroFighting = 0;
    }

	public bool IsOpen()
	{
		// Reads the server list entry with Kind 6; an Open value of 1 means open. Such an entry
		// must exist.
		if (Singleton<Welfare_Surprise>.Inst.m_WelfareServerList.Find((WelfareServerData Item) => Item.Kind == 6).Open == 1)
		{
            return true;
		}
        return false;
	}

    public void ReadWelfareTime()
    {
        if(m_IsInit == false)
        {
            // Anchors the count at the daily refresh hour on the server's start date, so elapsed
            // days are counted from that hour.
            m_ServerStartTime = new DateTime(Singleton<Role>.Inst.serverStartTime.Year,
            Singleton<Role>.Inst.serverStartTime.Month,
            Singleton<Role>.Inst.serverStartTime.Day,
            (int)Consts.DAILY_REFRESH_HOUR,
            0, 0);
            // Computed once and not updated as server time moves on. If the server started on a
            // day and it is now one day and three hours past that day's refresh hour, Days is 1.
            m_TimeLong = Singleton<Role>.Inst.serverDateTime - m_ServerStartTime;
            m_IsInit = true;
        }
    }

    //紅點檢查
	
	//連續登入
    public int IsWelfare()
    {
        // Returns the first unclaimed daily entry whose day has come, or 0 when every entry is
        // claimed or still in the future.
        for(int i = 0; i < m_DailyWelfareList.Count; i++)
        {
            if (!Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, m_DailyWelfareList[i].TagID))
            {
                // Days is 1-based: an entry with Days = 1 is available on day 0, and one with Days
                // = 3 needs m_TimeLong.Days of at least 2.
                if (m_TimeLong.Days >= m_DailyWelfareList[i].Days - 1)
                {
                    return i+1;
                }
            }
        }
        return 0;
    }
	//新手任務
	public int IsMission()
	{
        for (int i = 0; i < m_MissionList.Count; i++)
        {
            if (!Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, m_MissionList[i].TagID))
            {
                StageData sd;
                // TargetNum is used as a stage ID. The entry counts only when that stage exists
                // and its sign flag is set, and missing stages are skipped.
                if (Singleton<Data>.Inst.stageData.TryGetValue((ushort)m_MissionList[i].TargetNum, out sd))
                {
                    if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (int)sd.m_StageSign))
                    {
                        if (m_TimeLong.Days >= m_MissionList[i].Days - 1)
                        {
                            return i + 1;
                        }
                    }
                }
            }
        }
		return 0;
	}
    //戰力
    public int IsFighting()
    {
        // Refreshes the best fighting value first, so the comparison below uses the current
        // warriors.
        Hero_Fighting();
        for (int i = 0; i < m_FightingList.Count; i++)
        {
            if (!Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, m_FightingList[i].TagID))
            {
                if (m_FightingList[i].TargetNum <= m_HeroFighting)
                {
                    if (m_TimeLong.Days >= m_FightingList[i].Days - 1)
                    {
                        return i + 1;
                    }
                }
            }
        }
        return 0;
    }
	//等級
    public int IsLevelUp()
    {
        for (int i = 0; i < m_LevelUpList.Count; i++)
        {
            if (!Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, m_LevelUpList[i].TagID))
            {
                if (Singleton<Role>.Inst.roleData.level >= m_LevelUpList[i].TargetNum)
                {
                    if (m_TimeLong.Days >= m_LevelUpList[i].Days - 1)
                    {
                        return i + 1;
                    }
                }
            }
        }
        return 0;
    }
    //消費
    public int IsConsume()
    {
        for (int i = 0; i < m_ConsumeList.Count; i++)
        {
            if (!Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, m_ConsumeList[i].TagID))
            {
                uint GetFlag;
                // TargetKind 6 compares the pay counter with TargetNum, and 7 compares the spend
                // counter. Both counters are read from the action flags under the tags set in
                // ReadMallEventData.
                if (m_ConsumeList[i].TargetKind == 6)
                {
                    GetFlag = Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, m_TagPay);
                    if (Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, m_TagPay) >= m_ConsumeList[i].TargetNum)
                    {
                        if (m_TimeLong.Days >= m_ConsumeList[i].Days - 1)
                        {
                            return i + 1;
                        }
                    }
                }
                else if (m_ConsumeList[i].TargetKind == 7)
                {
                    GetFlag = Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, m_TagSpend);
                    if (Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, m_TagSpend) >= m_ConsumeList[i].TargetNum)
                    {
                        if (m_TimeLong.Days >= m_ConsumeList[i].Days - 1)
                        {
                            return i + 1;
                        }
                    }
                }
            }
        }
        return 0;
    }

    public void IsDiscount()
    {
        // Matches only when server time's hour, minute and second equal the start anchor's. Since
        // the anchor has zero minutes and seconds, that is the exact moment of the refresh hour.
        // ReadWelfareTime must run first.
        if(Singleton<Role>.Inst.serverDateTime.Second == m_ServerStartTime.Second &&
            Singleton<Role>.Inst.serverDateTime.Minute == m_ServerStartTime.Minute &&
            Singleton<Role>.Inst.serverDateTime.Hour == m_ServerStartTime.Hour)
        {
            UIWelfare ui = UIs.GetUI<UIWelfare>();
            // The tip flag is set only when the discount tab is the one showing. The discount data
            // is refreshed either way.
            if(ui.m_CurrentType == EWelfareType.Discount)
            {
                m_IsDiscountTip = true;
            }
            else
            {
                m_IsDiscountTip = false;
            }
            ui.GetWelfare_Discount();
        }
    }

    //英雄戰力挑出
    public void Hero_Fighting()
    {

        // Keeps the maximum of the stored value and every warrior's fighting value.
        foreach (KeyValuePair<int, WarriorSaveData> warrior in Singleton<Warrior>.Inst.warriors)
        {
            if (warrior.Value.Fighting > m_HeroFighting)
            {
                m_HeroFighting = warrior.Value.Fighting;
            }
        }
    }

    //讀取活動表
    public void ReadMallEventData()
    {
        foreach (var pair in Singleton<Data>.Inst.malleventData)
        {
            // Only rows with MainKind 6 that are marked open go into the typed lists. Unknown
            // TargetKinds are logged.
            if (pair.Value.MainKind == 6)
            {
                if (pair.Value.Open == true)
                {
                    if(pair.Value.TargetKind == 0)
                    {
                        m_DailyWelfareList.Add(pair.Value);
                    }
                    else if (pair.Value.TargetKind == 2)
                    {
                        m_LevelUpList.Add(pair.Value);
                    }
                    else if (pair.Value.TargetKind == 3)
                    {
                        m_FightingList.Add(pair.Value);
                    }
                    else if (pair.Value.TargetKind == 4)
                    {
                        m_MissionList.Add(pair.Value);
                    }
                    else if (pair.Value.TargetKind == 5)
                    {
                        // A discount row is kept only if its Days exceeds every row kept before
                        // it. Rows met with Days 1, 3 and 2 in that order keep only 1 and 3.
                        if(pair.Value.Days > m_Days)
                        {
                            m_Days = pair.Value.Days;
                            m_DiscountList.Add(pair.Value);
                        }
                    }
                    else if (pair.Value.TargetKind == 6)
                    {
                        // Only the first nonzero TagKind is kept. Every later pay row is assumed
                        // to share that counter.
                        if (m_TagPay == 0)
                        {
                            m_TagPay = pair.Value.TagKind;
                        }
                        m_ConsumeList.Add(pair.Value);
                    }
                    else if (pair.Value.TargetKind == 7)
                    {
                        if (m_TagSpend == 0)
                        {
                            m_TagSpend = pair.Value.TagKind;
                        }
                        m_ConsumeList.Add(pair.Value);
                    }
                    else
                    {
                        D.Log("MallEvent串檔表 TargetKind 沒有這個種類 = " + pair.Value.TargetKind);
                    }
                }
            }
            // Every table row goes here, whatever its MainKind or open state.
            m_WelfareAllList.Add(pair.Value);
        }
    }
}
