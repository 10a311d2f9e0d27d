/*
 * Keeps the client-side state of the welfare activities in one shared object and decides which of
 * them should show a red dot. It decides from role flag bits, action counters and the server clock
 * in Singleton<Role>.Inst. MallEventData() sorts the entries of Singleton<Data>.Inst.malleventData
 * into per-kind lists, keeping pay and spend entries only while Open and within their dates.
 * GetTag then copies each list's first TagKind into the tag fields. WelfareSurpriseID_OnChange
 * applies server changes by removing ended entries, adding new ones and sorting by TargetNum.
 * MallEventData() appends without clearing, so Reset must come before a rebuild; ReSetData
 * rebuilds only the four pay and spend lists.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Several methods reach fields through Singleton&lt;Welfare_Surprise&gt;.Inst rather than this;
/// the two name the same object only when this instance is the one Inst returns.
/// </summary>
public class Welfare_Surprise : Singleton<Welfare_Surprise>
{
    /// <summary>
    /// Bounds the halving loop in GetFundValue, so at most this many steps are counted for one
    /// foundation value.
    /// </summary>
    public byte m_FundItemCount = 8;  // 福利-成长基金,最后一个必定是,领取所有
    /// <summary>
    /// Dictionary keys that IAGoldGetData looks up in Singleton&lt;Data&gt;.Inst.iaGoldData, for
    /// m_PrimaryData and m_AdvancedData respectively.
    /// </summary>
    public const byte m_Primary = 10;
    public const byte m_Advanced = 11;
    /// <summary>
    /// DeleteOrNewAddWelfareID allocates exactly this many welfaredata slots for each server-added
    /// entry and copies this many from welfareServerItemData, so each server item array needs at
    /// least six elements.
    /// </summary>
    public const int m_ItemMax = 6; //一条物品数据结点的道具个数

    /// <summary>
    /// FundPrimary_IsOver and FundAdvanced_IsOver treat a fund as finished once the server value
    /// reaches these limits; for example GetFundValue(255) gives 8, the number of entries in
    /// m_LevelLimit.
    /// </summary>
    public ushort m_PrimaryNum = 255;
    public ushort m_AdvancedNum = 255;


    /// <summary>
    /// Compared with each people-welfare entry's TargetNum in PeopleWelfare_RedDot, where only a
    /// strictly greater count qualifies.
    /// </summary>
    public uint m_BuyCount; //购买总数
    //　mymoneytree---每日免费领取金币的数据定义
    public MMoneyTree m_MoneyTree;
    //　growingfund --成长基金的数据定义
    public MGrowing_Fund m_Growing_Fund;
    //  OnlineReward ---在线奖励
    public MOnlineReward m_OnlineReward;

	public MPeopleWelfare m_PeopleWelfare;

    //　总充值时间
    public System.DateTime m_TotalPayTime;
    //　总消费时间
    public System.DateTime m_TotalSpendTime;
    //　每日充值时间
    public System.DateTime m_DailyPayTime;
    //　每日消费时间
    public System.DateTime m_DailySpendTime;
    //　每日充值标志
    public ushort m_DailyPayTag;
    //　每日消费标志
    public ushort m_DailySpendTag;
    //　总充值标志
    public ushort m_TotalPayTag;
    //　总消费
    public ushort m_TotalSpendTag;
    //  钱树标志
    public ushort m_MoneyTreeTag;

    /// <summary>
    /// Fixed action-flag keys that Welfare_GetTarget falls back to, by MainKind 2 to 5, when an
    /// entry has TagKind 0; the tag fields above are instead set by GetTag from the lists and used
    /// as TagKind for server-added entries.
    /// </summary>
    public ushort m_DailyPayTag_10453 = 10453;
    public ushort m_DailySpendTag_10454 = 10454;
    public ushort m_TotalPayTag_10603 = 10603;
    public ushort m_TotalSpendTag_10604 = 10604;

    /// <summary>
    /// Filled from iaGoldData by IAGoldGetData; IsPrimaryDataFlag and IsAdvancedDataFlag read their
    /// buyFlag, so that load has to happen first.
    /// </summary>
    public IAGoldData m_PrimaryData;    //小城堡数据
    public IAGoldData m_AdvancedData;   //大城堡数据

    /// <summary>
    /// MallEventData() sets this to the kind-1 table entry; with several such entries the last one
    /// enumerated wins.
    /// </summary>
    public MallEventData m_FirstPayData;        //首充数据
    public MallEventData m_MoneyTreeData;       //钱树数据
    //成长基金限制等级
    public ushort[] m_LevelLimit = new ushort[]{
        25,35,45,
        55,65,75,85,95
    };
    //　限时点券和开服基金的集合
    //DailyPay
    public List<MallEventData> m_MallDailyPayList = new List<MallEventData>();
    //DailySpend
    public List<MallEventData> m_MallDailySpendList = new List<MallEventData>();
    //TotalPay
    public List<MallEventData> m_MallTotalPayList = new List<MallEventData>();
    //TotalSpend
    public List<MallEventData> m_MallTotalSpendList = new List<MallEventData>();

    /// <summary>
    /// Filled by MallEventData() with every open kind-8 entry whatever its dates;
    /// OnlineWelfare_RedDot walks it in order.
    /// </summary>
    public List<MallEventData> m_OnlineWelfareList = new List<MallEventData>();

    /// <summary>
    /// Holds open kind-9 entries whose TagID bit was still clear at load time;
    /// UpdatePeopleWlfaredList removes ended IDs from it.
    /// </summary>
    public List<MallEventData> m_PeopleWelfareList = new List<MallEventData>();

    /// <summary>
    /// Receives every table entry, of any kind and whether open or not.
    /// </summary>
    public List<MallEventData> m_WelfareSurpriseList = new List<MallEventData>();

    /// <summary>
    /// Color32 components in 0–255 convert implicitly to Color's 0–1 range, so 108 becomes about
    /// 0.42.
    /// </summary>
    public Color m_ReceiveColor = new Color32(108, 255, 0, 255);
    public Color m_NotReceiveColor = new Color32(251, 249, 209, 255);

    /// <summary>
    /// Reset sets this and m_IsMallEventData back to false; nothing else in this class reads or
    /// writes them.
    /// </summary>
    public bool m_IsHaveNewList = false;

    //  是否在钱树活动
    public bool m_IsMoneyTreeOpen = false;
    //  钱树开始时间
    public System.DateTime m_MoneyTreeStartTime;
    //  钱树结束时间
    public System.DateTime m_MoneyTreeEndTime;

    public bool m_IsMallEventData = false;

    //　领取礼包tag提示
    public bool m_IsPeopleWelfare = false;

    //　服务器福利
    public List<WelfareServerData> m_WelfareServerList = new List<WelfareServerData>();
    //　在线奖励次数
    public int m_OnlineTagNum = 0;

    //　是不是２４级
    public bool m_Is24Lv = false;

    //体力福利的时间点
    public System.DateTime m_NoonTime;
    /// <summary>
    /// GetTime_Physical fills these; the physical red-dot checks read only their Hour and Minute,
    /// never the date.
    /// </summary>
    public System.DateTime m_NoonEndTime;
    public System.DateTime m_NightTime;
    public System.DateTime m_NightEndTime;
    public System.DateTime m_MidNightTime;
    public System.DateTime m_MidNightEndTime;

    public Welfare_Surprise()
    {

    }
    /// <summary>
    /// Clears the lists and flags that MallEventData() fills, which must happen before
    /// MallEventData() runs again because that method only appends; m_FirstPayData, the tag and
    /// time fields and m_WelfareServerList are left as they are.
    /// </summary>
    public void Reset()
    {
        m_OnlineTagNum = 0;
        m_OnlineWelfareList.Clear();
        m_PeopleWelfareList.Clear();
        m_MallDailyPayList.Clear();
        m_MallDailySpendList.Clear();
        m_MallTotalPayList.Clear();
        m_MallTotalSpendList.Clear();
        m_WelfareSurpriseList.Clear();
        m_IsMallEventData = false;
        m_IsHaveNewList = false;
		m_IsPeopleWelfare = false;
    }
    ///首冲是否可领取
    public bool IsFirstPayAwardFlag()
    {
        // True once bit 1205 of the role flag array is set; IsFirstPayFlag reads the same bit the
        // opposite way.
        if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 1205)) //　首冲已领取标志
        {
            return true;
        }
        return false;
    }
    ///首冲是否完成
    public bool IsFirstPayFlag()
    {
        // Claimable means bit 1204 set while bit 1205 is clear; once 1205 is set the result is
        // false whatever 1204 holds.
        if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 1205)) //　首冲已领取标志
        {
            return false;
        }
        else
        {
            if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 1204)) //　首冲标志
            {
                return true;
            }
            return false;
        }
    }
    //　在线奖励时间是否开始
    public bool IsOnlineReward_Start()
    {
        // The test is >= against serverDateTime, so the reward counts as started at the exact
        // start instant; when m_IsOnlineReward is false both this and IsOnlineReward_End return
        // false.
        if (Singleton<Role>.Inst.m_IsOnlineReward)
        {
            if (Singleton<Role>.Inst.serverDateTime >= Singleton<Role>.Inst.m_OnlineRewardStartTime)
                return true;
            else
                return false;
        }
        return false;
    }
    //　在线奖励时间是否结束
    public bool IsOnlineReward_End()
    {
        if (Singleton<Role>.Inst.m_IsOnlineReward)
        {
            if (Singleton<Role>.Inst.serverDateTime >= Singleton<Role>.Inst.m_OnlineRewardEndTime)
                return true;
            else
                return false;
        }
        return false;
    }

    //　获取小城堡和天将神临的数据
    public void IAGoldGetData()
    {
        // Each entry is looked up only while its cached Id is 0; on a missing key TryGetValue
        // writes the type's default into the field.
        if (m_PrimaryData.Id == 0)
        {
            Singleton<Data>.Inst.iaGoldData.TryGetValue(m_Primary, out m_PrimaryData);
        }

        if (m_AdvancedData.Id == 0)
        {
            Singleton<Data>.Inst.iaGoldData.TryGetValue(m_Advanced, out m_AdvancedData);
        }
    }
    //　列表打开后判断小城堡是否已购买
    public bool IsPrimaryDataFlag()
    {
        // Reads bit buyFlag + 1 of the role's m_DepositBuyFlag, so m_PrimaryData must already be
        // loaded by IAGoldGetData.
        if (Function.GetFlag(Singleton<Role>.Inst.m_DepositBuyFlag, m_PrimaryData.buyFlag + 1))
        {
            return true;
        }
        return false;
    }
    //  列表打开后判断天将神临是否已购买
    public bool IsAdvancedDataFlag()
    {
        if (Function.GetFlag(Singleton<Role>.Inst.m_DepositBuyFlag, m_AdvancedData.buyFlag + 1))
        {
            return true;
        }
        return false;
    }
    //　从服务器上传来的值--小城堡基金领取级别
    public ushort GetPrimaryFoundationFlag()
    {
        ushort iResult;

        // Index 0 of m_FoundationFlag serves the first fund, and index 1, read by
        // GetAdvancedFoundationFlag, serves the second.
        iResult = Singleton<Role>.Inst.m_FoundationFlag[0];

        return iResult;
    }
    //　从服务器上传来的值--天将神临基金领取级别
    public ushort GetAdvancedFoundationFlag()
    {
        ushort iResult;

        iResult = Singleton<Role>.Inst.m_FoundationFlag[1];

        return iResult;
    }
    //　等级对应的等级位置
    public ushort GetFundValue(ushort iNum)
    {
        // Counts how many times (x - 1) / 2 can be applied before reaching 1, plus one for any
        // nonzero input; the result indexes m_LevelLimit. For 7: st=3 (count 1, temp 3), then st=1
        // (count 2, stop), plus one gives 3; 255 gives 8 and 0 gives 0.
        ushort iResult = 0;
        int temp = 0;
        int st = 0;
        temp = iNum;
        for (int i = 0; i < m_FundItemCount; i++)
        {
            // Integer division truncates toward zero, so temp 0 or 1 gives st 0; neither branch
            // fires and the remaining passes repeat with the same temp. For example 5 gives st=2
            // (count 1, temp 2), then st=0 for the rest, so the result is 2.
            st = (temp - 1) / 2;
            if (st > 1)
            {
                iResult++;
                temp = st;
            }
            else if (st == 1)
            {
                iResult++;
                break;
            }
        }
        // Input 0 returns 0, which the red-dot methods treat as nothing claimed yet.
        if (iNum == 0)
        {
            return iResult;
        }
        else
        {
            iResult++;
            return iResult;
        }
    }

    //　小城堡基金领取完毕
    public bool FundPrimary_IsOver()
    {
        // Uses >=, so any server value at or above m_PrimaryNum counts as finished.
        if (GetPrimaryFoundationFlag() >= m_PrimaryNum)
            return true;
        else
            return false;
    }

    //　天将神临基金领取完毕
    public bool FundAdvanced_IsOver()
    {
        if (GetAdvancedFoundationFlag() >= m_AdvancedNum)
            return true;
        else
            return false;
    }
    //　成长基金的红点
    public bool FundGrowing_RedDot()
    {
        // A dot needs the fund bought and not finished, with the role level at or above the next
        // limit; GetFundValue of the foundation value picks the index into m_LevelLimit. For a
        // value of 7 the index is 3, so the dot shows from level 55.
        if (IsPrimaryDataFlag() == true)
        {
            if (FundPrimary_IsOver() == false)
            {
                int iResult = GetFundValue(GetPrimaryFoundationFlag());
                if (iResult == 0)
                {
                    // The loop returns on its first pass, so only m_LevelLimit[0], level 25, is
                    // tested when nothing has been claimed.
                    for (int i = 0; i < m_LevelLimit.Length; i++)
                    {
                        if (Singleton<Role>.Inst.roleData.level >= m_LevelLimit[i])
                        {
                            return true;
                        }
                        return false;
                    }
                }
                else
                {
                    if (Singleton<Role>.Inst.roleData.level >= m_LevelLimit[iResult])
                    {
                        return true;
                    }
                    return false;
                }
            }
            else
                return false;
        }
        else
            return false;
        // Reached only if the loop above runs zero times, which needs an empty m_LevelLimit.
        return false;
    }

    //　成长基金.EX,的红点
    public bool FundGrowingEX_RedDot()
    {
        // Same rules as FundGrowing_RedDot, applied to the advanced purchase and
        // m_FoundationFlag[1].
        if (IsAdvancedDataFlag() == true)
        {
            if (FundAdvanced_IsOver() == false)
            {
                int iResult = GetFundValue(GetAdvancedFoundationFlag());
                if (iResult == 0)
                {
                    for (int i = 0; i < m_LevelLimit.Length; i++)
                    {
                        if (Singleton<Role>.Inst.roleData.level >= m_LevelLimit[i])
                        {
                            return true;
                        }
                        return false;
                    }
                }
                else
                {
                    if (Singleton<Role>.Inst.roleData.level >= m_LevelLimit[iResult])
                    {
                        return true;
                    }
                    return false;
                }
            }
            else
                return false;
        }
        else
            return false;
        return false;

    }
    //　在线福利n的红点
    //m_OnlineReward角色上线时间
    public bool OnlineWelfare_RedDot()
    {
        // Returns false unless the online reward is on and serverDateTime lies within its start
        // and end times, both ends inclusive.
        if (Singleton<Role>.Inst.m_IsOnlineReward == false)
            return false;
        if (Singleton<Role>.Inst.serverDateTime < Singleton<Role>.Inst.m_OnlineRewardStartTime || Singleton<Role>.Inst.serverDateTime > Singleton<Role>.Inst.m_OnlineRewardEndTime)
            return false;
        bool iResult = false;
        // Minutes since the Role's m_OnlineReward time, compared with each entry's TargetNum.
        System.TimeSpan mTimeSpan = Singleton<Role>.Inst.serverDateTime - Singleton<Role>.Inst.m_OnlineReward;
        // Walks entries in list order and stops at the first one that is unclaimed (TagID bit
        // clear) and whose TargetNum minutes have passed. Entry 0 qualifies on that alone; any
        // later entry also needs its TagKind bit set. Example: TargetNum 10 and 30, 35 minutes
        // online, entry 0 claimed, so entry 1 gives true only if its TagKind bit is set. No
        // qualifying entry gives false.
        for (int i = 0; i < m_OnlineWelfareList.Count; i++)
        {
            if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (int)m_OnlineWelfareList[i].TagID))
            {
                iResult = false;
            }
            else if (mTimeSpan.TotalMinutes >= m_OnlineWelfareList[i].TargetNum)
            {
                if (i == 0)
                {
                    iResult = true;
                    break;
                }
                else if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (int)m_OnlineWelfareList[i].TagKind) == true)
                {
                    iResult = true;
                    break;
                }
                iResult = false;
            }
            else
            {
                iResult = false;
            }
        }
        return iResult;
    }

    /// <summary>
    /// //　人人都有份福利，红点判断
    /// </summary>
    /// <returns></returns>
    public bool PeopleWelfare_RedDot()
    {
        // True when some entry has m_BuyCount strictly above its TargetNum and its TagID bit
        // clear; with TargetNum 100 a count of 100 gives no dot and 101 does if unclaimed. An
        // empty list gives false.
        bool iResult = false;
        for (int i = 0; i < m_PeopleWelfareList.Count; i++)
        {

            if (m_BuyCount > m_PeopleWelfareList[i].TargetNum)
            {
                if (!Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (int)m_PeopleWelfareList[i].TagID))
                {
                    iResult = true;
                    break;
                }
            }
            iResult = false;
        }
        return iResult;
    }

    /// <summary>
    /// Builds today's window bounds from the server date: 11:30–14:00, 17:30–20:00 and 22:30 to
    /// 01:00. The physical red-dot checks depend on these fields, so this must run first. Before it
    /// does they hold default(DateTime) at 00:00, which makes the noon and night checks false and
    /// the midnight check true at any hour.
    /// </summary>
    public void GetTime_Physical()
    {
        System.DateTime inst = Singleton<Role>.Inst.serverDateTime;
        m_NoonTime = new System.DateTime(inst.Year, inst.Month, inst.Day, 11, 30, 0);
        m_NoonEndTime = new System.DateTime(inst.Year, inst.Month, inst.Day, 14, 0, 0);

        m_NightTime = new System.DateTime(inst.Year, inst.Month, inst.Day, 17, 30, 0);
        m_NightEndTime = new System.DateTime(inst.Year, inst.Month, inst.Day, 20, 0, 0);

        m_MidNightTime = new System.DateTime(inst.Year, inst.Month, inst.Day, 22, 30, 0);
        // The midnight end falls at 01:00 of the same calendar day, earlier than its start; only
        // its Hour is read, by the wrapping test in PhysicalRedDot_MidNight.
        m_MidNightEndTime = new System.DateTime(inst.Year, inst.Month, inst.Day, 1, 0, 0);
    }
    /// <summary>
    /// Windows are tried in order, noon, night, then midnight, and the first current window whose
    /// claim bit (2407, 2408 or 2409 respectively) is still clear returns true.
    /// </summary>
    public bool GetPhysical_RedDot()
    {
        if (PhysicalRedDot_Noon() == true && physicalFlag_Noon() == false)
        {
            return true;
        }
        if (PhysicalRedDot_Night() == true && physicalFlag_Night() == false)
        {
            return true;
        }
        if (PhysicalRedDot_MidNight() == true && physicalFlag_MidNight() == false)
        {
            return true;
        }
        return false;
    }

    public bool physicalFlag_Noon()
    {
        if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 2407))
        {
            return true;
        }
        return false;
    }
    public bool physicalFlag_Night()
    {
        if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 2408))
        {
            return true;
        }
        return false;
    }
    public bool physicalFlag_MidNight()
    {
        if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 2409))
        {
            return true;
        }
        return false;
    }
    public bool PhysicalRedDot_Noon()
    {
        bool iResult = false;
        // The start is inclusive to the minute and the end is exclusive by hour alone: 11:29 gives
        // false, 11:30 true, 13:59 true and 14:00 false. PhysicalRedDot_Night applies the same
        // test from 17:30 through 19:59.
        if (Singleton<Role>.Inst.serverDateTime.Hour >= m_NoonTime.Hour && Singleton<Role>.Inst.serverDateTime.Hour < m_NoonEndTime.Hour)
        {
            if (Singleton<Role>.Inst.serverDateTime.Hour == m_NoonTime.Hour)
            {
                if (Singleton<Role>.Inst.serverDateTime.Minute < m_NoonTime.Minute)
                {
                    iResult = false;
                }
                else
                {
                    iResult = true;
                }
            }
            else
            {
                iResult = true;
            }
        }
        return iResult;
    }

    public bool PhysicalRedDot_Night()
    {
        bool iResult = false;
        if (Singleton<Role>.Inst.serverDateTime.Hour >= m_NightTime.Hour && Singleton<Role>.Inst.serverDateTime.Hour < m_NightEndTime.Hour)
        {
            if (Singleton<Role>.Inst.serverDateTime.Hour == m_NightTime.Hour)
            {
                if (Singleton<Role>.Inst.serverDateTime.Minute < m_NightTime.Minute)
                {
                    iResult = false;
                }
                else
                {
                    iResult = true;
                }
            }
            else
            {
                iResult = true;
            }
        }
        return iResult;
    }
    public bool PhysicalRedDot_MidNight()
    {
        bool iResult = false;
        // Uses OR because the window crosses midnight: hours 22 and 23 pass, and so does hour 0,
        // being below the end hour 1. At hour 22 the minute must reach 30, so 23:10 and 00:45 give
        // true while 01:00 gives false.
        if (Singleton<Role>.Inst.serverDateTime.Hour >= m_MidNightTime.Hour || Singleton<Role>.Inst.serverDateTime.Hour < m_MidNightEndTime.Hour)
        {
            if (Singleton<Role>.Inst.serverDateTime.Hour == m_MidNightTime.Hour)
            {
                if (Singleton<Role>.Inst.serverDateTime.Minute < m_MidNightTime.Minute)
                {
                    iResult = false;
                }
                else
                {
                    iResult = true;
                }
            }
            else
            {
                iResult = true;
            }
        }
        return iResult;
    }



    //　判断范围内的福利ID
    public bool WelfareID_Check(byte iKind, uint iID)
    {
        // Bounds are exclusive, so the accepted IDs are 31–50, 71–90, 111–130 and 151–170, the
        // same ranges DeleteOrNewAddWelfareID prunes.
        if (iKind == 2 && iID > 30 && iID < 51) //DailyPay
        {
            return true;
        }
        if (iKind == 3 && iID > 70 && iID < 91) //DailySpend
        {
            return true;
        }
        if (iKind == 4 && iID > 110 && iID < 131) //TotalPay
        {
            return true;
        }
        if (iKind == 5 && iID > 150 && iID < 171) //TotalSpend
        {
            return true;
        }
        return false;
    }
    //　红点判断领取
    public bool Welfare_GetTag(MallEventData iData)
    {
        // Returns true when the entry's claim bit is set. Pay and spend IDs in their ranges map to
        // a bit by offset: MainKind 2 with Id 35 gives 2740 + 5 = 2745, and MainKind 4 with Id 111
        // gives 1540 + 1 = 1541. Any other entry uses its TagID.
        int tag = 0;
        if (iData.MainKind == 2 && iData.Id > 30 && iData.Id < 51) //DailyPay
        {
            tag = 2740 + (iData.Id - 30);
        }
        else if (iData.MainKind == 3 && iData.Id > 70 && iData.Id < 91) //DailySpend
        {
            tag = 2760 + (iData.Id - 70);
        }
        else if (iData.MainKind == 4 && iData.Id > 110 && iData.Id < 131) //TotalPay
        {
            tag = 1540 + (iData.Id - 110);
        }
        else if (iData.MainKind == 5 && iData.Id > 150 && iData.Id < 171) //TotalSpend
        {
            tag = 1560 + (iData.Id - 150);
        }
        else
        {
            tag = (int)iData.TagID;
        }

        if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (int)tag))
        {
            return true;
        }
        return false;
    }
    //　红点判断tag
    public bool Welfare_GetTarget(MallEventData iData)
    {
        // Reads a counter from m_DicActionFlag, keyed by TagKind when it is nonzero and otherwise
        // by the fixed key for MainKind 2 to 5; any other MainKind with TagKind 0 reads key 0. The
        // target is met when the counter is at least TargetNum.
        uint value = 0;
        if (iData.TagKind != 0)
        {
            value = Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, iData.TagKind);
        }
        else
        {
            ushort tag = 0;
            if (iData.MainKind == 2)
            {
                tag = Singleton<Welfare_Surprise>.Inst.m_DailyPayTag_10453;
            }
            else if (iData.MainKind == 3)
            {
                tag = Singleton<Welfare_Surprise>.Inst.m_DailySpendTag_10454;
            }
            else if (iData.MainKind == 4)
            {
                tag = Singleton<Welfare_Surprise>.Inst.m_TotalPayTag_10603;
            }
            else if (iData.MainKind == 5)
            {
                tag = Singleton<Welfare_Surprise>.Inst.m_TotalSpendTag_10604;
            }
            value = Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, tag);
        }
        if (value >= iData.TargetNum)
        {
            return true;
        }
        return false;
    }
    //　充值和消费的条件判断
    public int WelfareS_PayAndSpend(List<MallEventData> iList)
    {
        // Returns the 1-based position of the first entry that is reached but unclaimed, or 0 when
        // none is, so callers test for > 0; if only the third entry qualifies, the result is 3.
        for (int i = 1; i < iList.Count + 1; i++)
        {
            if (Welfare_GetTag(iList[i - 1]) == false && Welfare_GetTarget(iList[i - 1]) == true)  //　判断红点
            {
                return i;
            }
        }
        return 0;
    }
    ///判断福利活动的红点
    public bool WelfareS_RedDot()
    {
        WelfareServerData mWelfareServerData = new WelfareServerData();
        // List.Find returns default(WelfareServerData) when no entry has the kind.
        mWelfareServerData = Singleton<Welfare_Surprise>.Inst.m_WelfareServerList.Find((WelfareServerData Item) => Item.Kind == 4); //TotalRecharge
        // Kinds are checked in the order 4, 5, 2, 3, and the first list holding a claimable entry
        // returns true; each kind needs Open == 1 on its found entry and a true WelfareS_IsOpen
        // for its time window.
        if (mWelfareServerData.Open == 1 && Singleton<Welfare_Surprise>.Inst.WelfareS_IsOpen(4))
        {
            if (WelfareS_PayAndSpend(m_MallTotalPayList) > 0)
            {
                return true;
            }
        }

        mWelfareServerData = Singleton<Welfare_Surprise>.Inst.m_WelfareServerList.Find((WelfareServerData Item) => Item.Kind == 5); //TotalExpenditure
        if (mWelfareServerData.Open == 1 && Singleton<Welfare_Surprise>.Inst.WelfareS_IsOpen(5))
        {
            if (WelfareS_PayAndSpend(m_MallTotalSpendList) > 0)
            {
                return true;
            }
        }
        mWelfareServerData = Singleton<Welfare_Surprise>.Inst.m_WelfareServerList.Find((WelfareServerData Item) => Item.Kind == 2); //DailyPay
        if (mWelfareServerData.Open == 1 && Singleton<Welfare_Surprise>.Inst.WelfareS_IsOpen(2))
        {
            if (WelfareS_PayAndSpend(m_MallDailyPayList) > 0)
            {
                return true;
            }
        }
        mWelfareServerData = Singleton<Welfare_Surprise>.Inst.m_WelfareServerList.Find((WelfareServerData Item) => Item.Kind == 3); //DailySpend
        if (mWelfareServerData.Open == 1 && Singleton<Welfare_Surprise>.Inst.WelfareS_IsOpen(3))
        {
            if (WelfareS_PayAndSpend(m_MallDailySpendList) > 0)
            {
                return true;
            }
        }
        return false;
    }

    //　福利多个list的初始化
    public void MallEventData()
    {
        // Entries are appended in dictionary enumeration order and are not sorted here, and the
        // lists are not cleared first, so a reload needs Reset beforehand.
        foreach (System.Collections.Generic.KeyValuePair<ushort, MallEventData> item in Singleton<Data>.Inst.malleventData)
        {
            if (item.Value.MainKind == 1) //　首冲
            {
                m_FirstPayData = item.Value;
            }
            else if (item.Value.MainKind == 2) //　每日充值
            {
                // Pay and spend entries (kinds 2 to 5) are kept only if Open and strictly between
                // startDate and endDate at this moment.
                if (item.Value.Open)
                {
                    if (Singleton<Role>.Inst.serverDateTime > item.Value.startDate)
                    {
                        if (Singleton<Role>.Inst.serverDateTime < item.Value.endDate)
                        {
                            m_MallDailyPayList.Add(item.Value);
                        }
                    }
                }
            }
            else if (item.Value.MainKind == 3) //　每日消费
            {
                if (item.Value.Open)
                {
                    if (Singleton<Role>.Inst.serverDateTime > item.Value.startDate)
                    {
                        if (Singleton<Role>.Inst.serverDateTime < item.Value.endDate)
                        {
                            m_MallDailySpendList.Add(item.Value);
                        }
                    }
                }
            }
            else if (item.Value.MainKind == 4) //　总充值
            {
                if (item.Value.Open)
                {
                    if (Singleton<Role>.Inst.serverDateTime > item.Value.startDate)
                    {
                        if (Singleton<Role>.Inst.serverDateTime < item.Value.endDate)
                        {
                            m_MallTotalPayList.Add(item.Value);
                        }
                    }
                }
            }
            else if (item.Value.MainKind == 5)//　总消费
            {
                if (item.Value.Open)
                {
                    if (Singleton<Role>.Inst.serverDateTime > item.Value.startDate)
                    {
                        if (Singleton<Role>.Inst.serverDateTime < item.Value.endDate)
                        {
                            m_MallTotalSpendList.Add(item.Value);
                        }
                    }
                }
            }
            else if (item.Value.MainKind == 8) //在线奖励
            {
                // Online entries (kind 8) need only Open; timing is checked later by
                // OnlineWelfare_RedDot against the Role's start and end.
                if (item.Value.Open)
                 {
                 m_OnlineWelfareList.Add(item.Value);
                 }
             }

			else if (item.Value.MainKind == 9)//　人人有份 
			{
	            if(item.Value.Open)
				{
					// Set for any open kind-9 entry, even an already claimed one, while only
					// unclaimed entries go into m_PeopleWelfareList.
					m_IsPeopleWelfare = true;  ///在界面切换图标
					if(Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (int)item.Value.TagID) == false)
					{
	                    m_PeopleWelfareList.Add(item.Value);
					}
				}
	        }
            // Runs for every entry, including unopened ones and kinds no branch above matched.
            m_WelfareSurpriseList.Add(item.Value);
        }
        // Runs after all lists are filled, taking the TagKind of whatever entry sits first in
        // each.
        GetTag();
    }

    //　服务器修改福利数据
    public void WelfareSurpriseID_OnChange(WelfareServerData iData)
    {
        // Kinds 2 to 5 and 9 are acted on only when Open is 1; other kinds and other Open values
        // leave the lists untouched. Kind 9 also needs a nonempty EndWelfare, since only removals
        // are applied to it.
        if (iData.Kind > 1 && iData.Kind < 6) //DailyPay
        {
            if (iData.Open == 1)
            {
                DeleteOrNewAddWelfareID(iData);
            }
        }
        else if (iData.Kind == 9)
        {
            if (iData.Open == 1)
            {
                if (iData.EndWelfare.Length > 0)
                {
                    UpdatePeopleWlfaredList(iData);
                }
            }

        }
    }

    /// <summary>
    /// Edits one pay or spend list in place, because mMallEventData is set to the field's list
    /// rather than a copy. The steps run in order: remove ended IDs, add new IDs not yet present,
    /// remove any ID left in the kind's range that NewWelfare does not list, then sort by
    /// TargetNum. Example: DailyPay holds 31, 32 and 60 and NewWelfare lists 32 and 33; 33 is
    /// added, 31 is dropped as inside 31–50 but not new, and 60 stays as outside the range.
    /// </summary>
    private void DeleteOrNewAddWelfareID(WelfareServerData iData)
    {
        List<MallEventData> mMallEventData = new List<MallEventData>();
        ushort iMin = 0;
        ushort iMax = 0;
        if (iData.Kind == 2) //DailyPay
        {
            mMallEventData = m_MallDailyPayList;
            iMin = 31;
            iMax = 50;
        }
        else if (iData.Kind == 3) //DailySpend
        {
            mMallEventData = m_MallDailySpendList;
            iMin = 71;
            iMax = 90;
        }
        else if (iData.Kind == 4)//TotalRecharge
        {
            mMallEventData = m_MallTotalPayList;
            iMin = 111;
            iMax = 130;
        }
        else if (iData.Kind == 5) //TotalExpenditure
        {
            mMallEventData = m_MallTotalSpendList;
            iMin = 151;
            iMax = 170;
        }

        for (int i = 0; i < iData.EndWelfare.Length; i++)
        {
            if (mMallEventData.Exists((MallEventData Item) => Item.Id == iData.EndWelfare[i].EndWelfareID))
            {
                // FindIndex returns the first match only, so a duplicated ID loses one copy per
                // EndWelfare entry.
                int iIndex = mMallEventData.FindIndex((MallEventData Item) => Item.Id == iData.EndWelfare[i].EndWelfareID);
                mMallEventData.RemoveAt((ushort)iIndex);
            }
        }

        for (int i = 0; i < iData.NewWelfare.Length; i++)
        {
            // IDs already in the list are skipped, so a repeated NewWelfare entry is added once.
            if (mMallEventData.Exists((MallEventData Item) => Item.Id == iData.NewWelfare[i].NewWelfareID))
            {
                continue;
            }
            MallEventData mMallEventData_NEW = new MallEventData();
            if (iData.Open == 0)
            {
                mMallEventData_NEW.Open = false;
            }
            else
            {
                mMallEventData_NEW.Open = true;
            }
            mMallEventData_NEW.Id = iData.NewWelfare[i].NewWelfareID;       //   ID
            mMallEventData_NEW.MainKind = iData.Kind;                       //   福利类型
            // TagKind comes from the tag fields GetTag last set, not from the server data; any
            // kind other than 2, 3 or 4 gets m_TotalSpendTag.
            mMallEventData_NEW.TagKind = iData.Kind == 2 ? m_DailyPayTag : iData.Kind == 3 ? m_DailySpendTag : iData.Kind == 4 ? m_TotalPayTag : m_TotalSpendTag;   //   TAG
            mMallEventData_NEW.TargetNum = iData.NewWelfare[i].TargetNum;   //   TargetNum
            // Server items are copied slot by slot into a fresh array of m_ItemMax slots.
            mMallEventData_NEW.welfaredata = new WelfareData[m_ItemMax];    //   存储数据
            for (int j = 0; j < m_ItemMax; j++)
            {
                mMallEventData_NEW.welfaredata[j].Item_ID = iData.NewWelfare[i].welfareServerItemData[j].Item_ID;
                mMallEventData_NEW.welfaredata[j].Item_Count = iData.NewWelfare[i].welfareServerItemData[j].Item_Count;
            }
            mMallEventData.Add(mMallEventData_NEW);
        }

        // IDs are gathered first and removed afterwards, since removing inside the index loop
        // would skip the element after each removal.
        List<ushort> ReMoveList = new List<ushort>();
        for (int i = 0; i < mMallEventData.Count; i++)
        {
            if (mMallEventData[i].Id >= iMin && mMallEventData[i].Id <= iMax)
            {
                if (IsInNewData(mMallEventData[i].Id, iData) == false)
                {
                    ReMoveList.Add(mMallEventData[i].Id);
                }
            }
        }
        for (int i = 0; i < ReMoveList.Count; i++)
        {
            int iIndex = mMallEventData.FindIndex((MallEventData Item) => Item.Id == ReMoveList[i]);
            D.Log("***ReMoveList" + ReMoveList[i]);
            mMallEventData.RemoveAt((ushort)iIndex);
        }

        // Sorts ascending by TargetNum, which puts the lowest target at index 0 for GetTag and
        // NewTime; List.Sort does not keep the order of equal targets.
        mMallEventData.Sort(CompareWlfareList);
    }

    ////// <summary>
    ///人人都有份活动
    /// </summary>
    /// <param name="iData"></param>
    private void UpdatePeopleWlfaredList(WelfareServerData iData)
    {
		// Only removes ended IDs from m_PeopleWelfareList; NewWelfare is not read, so nothing is
		// added.
		for (int i = 0; i < iData.EndWelfare.Length; i++)
		{
            if (m_PeopleWelfareList.Exists((MallEventData Item) => Item.Id == iData.EndWelfare[i].EndWelfareID))
			{
				int iIndex = m_PeopleWelfareList.FindIndex((MallEventData Item) => Item.Id == iData.EndWelfare[i].EndWelfareID);
				m_PeopleWelfareList.RemoveAt((ushort)iIndex);
			}
		}
	}
    //　判断当前指定的ID是不是在有效的active
    private bool IsInNewData(ushort iID, WelfareServerData iData)
    {
        // Linear scan of NewWelfare, used by the pruning step to keep only IDs the server still
        // lists.
        for (int i = 0; i < iData.NewWelfare.Length; i++)
        {
            if (iID == iData.NewWelfare[i].NewWelfareID)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Orders by TargetNum ascending, returning 1, 0 or -1 as List.Sort expects.
    /// </summary>
    public int CompareWlfareList(MallEventData Item_X, MallEventData Item_Y)
    {
        if (Item_X.TargetNum > Item_Y.TargetNum)
        {
            return 1;
        }
        else if (Item_X.TargetNum == Item_Y.TargetNum)
        {
            return 0;
        }
        else
            return -1;
    }
    //　判断指定福利列表的指定MallEventData的福利ID是否已达到相对应的Tag值
    public bool IsGetTargetFlag(byte iKind, uint iID)
    {
        // Unlike Welfare_GetTarget there is no fixed-key fallback: the counter is always read by
        // the found entry's TagKind. A kind outside 2 to 5 searches an empty list.
        List<MallEventData> mMallEventData = new List<MallEventData>();
        
        if (iKind == 2) //DailyPay
        {
            mMallEventData = m_MallDailyPayList;
        }
        else if (iKind == 3) //DailySpend
        {
            mMallEventData = m_MallDailySpendList;
        }
        else if (iKind == 4) //TotalPay
        {
            mMallEventData = m_MallTotalPayList;
        }
        else if (iKind == 5) //TotalSpend
        {
            mMallEventData = m_MallTotalSpendList;
        }
        MallEventData mData = new MallEventData();
        // Find yields default(MallEventData) when no entry has the ID.
        mData = mMallEventData.Find((MallEventData Item) => Item.Id == iID);
        uint flag = Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, mData.TagKind);
        if (flag >= mData.TargetNum)
        {
            return true;
        }
        return false;
    }

    //　红点判断的时候，是取决于有效时间内的数据list的排头（排序过的）
    private void GetTag()
    {
        // Lists left empty keep the previous tag value.
        if (m_MallTotalPayList.Count > 0)
        {
            m_TotalPayTag = m_MallTotalPayList[0].TagKind; ///总充值
        }
        if (m_MallTotalSpendList.Count > 0)
        {
            m_TotalSpendTag = m_MallTotalSpendList[0].TagKind;///总消费
        }
        if (m_MallDailyPayList.Count > 0)
        {
            m_DailyPayTag = m_MallDailyPayList[0].TagKind;  /////　每日充值
        }
        if (m_MallDailySpendList.Count > 0)
        {
            m_DailySpendTag = m_MallDailySpendList[0].TagKind;   ///每日消费
        }
    }

    //　判断指定福利活动是否打开
    public bool WelfareS_IsOpen(byte iKind)
    {
        // The first entry with the matching kind and Open == 1 decides, and entries whose Open is
        // not 1 are passed over. A StartTime year after 2010 means the server window [StartTime,
        // EndTime) applies. Otherwise the table dates in the kind's list decide through
        // GetDataTime, and an empty or unknown list gives false.
        for (int i = 0; i < m_WelfareServerList.Count; i++)
        {
            if (m_WelfareServerList[i].Kind == iKind)
            {
                if (m_WelfareServerList[i].Open == 1)
                {
                    if (m_WelfareServerList[i].StartTime.Year > 2010)
                    {
                        if (Singleton<Role>.Inst.serverDateTime >= m_WelfareServerList[i].StartTime)
                        {
                            if (Singleton<Role>.Inst.serverDateTime < m_WelfareServerList[i].EndTime)
                            {
                                return true;
                            }
                        }
                        return false;
                    }
                    else
                    {
                        List<MallEventData> iList = GetMallEventDatas(iKind);
                        if (iList == null || iList.Count == 0)
                        {
                            return false;
                        }
                        bool iResult = false;
                        iResult = GetDataTime(iList);
                        return iResult;
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// True when any entry has a startDate year after 2015 and the server time lies strictly
    /// between its start and end.
    /// </summary>
    private bool GetDataTime(List<MallEventData> iList)
    {
        for (int i = 0; i < iList.Count; i++)
        {
            if (iList[i].startDate.Year > 2015)
            {
                if (Singleton<Role>.Inst.serverDateTime > iList[i].startDate)
                {
                    if (Singleton<Role>.Inst.serverDateTime < iList[i].endDate)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Only kinds 2 to 5 get an end time; other kinds are skipped.
    /// </summary>
    public void GetTotalBannerTime()
    {
        for (int i = 0; i < m_WelfareServerList.Count; i++)
        {
            if (m_WelfareServerList[i].Kind > 1)
            {
                if (m_WelfareServerList[i].Kind < 6)
                {
                    GetTime(m_WelfareServerList[i]);
                }
            }
        }
    }
    //　trainselection,福利服务器传来的类型匹配判断的时间点数据
    private void GetTime(WelfareServerData iData)
    {
        // Prefers the server EndTime when its year is after 2015, else the first list entry whose
        // endDate year is after 2015; when neither exists the field keeps its old value.
        if (iData.Kind == 2) //DailyPay
        {
            if (iData.EndTime.Year > 2015)
            {
                m_DailyPayTime = iData.EndTime;
            }
            else
            {
                for (int i = 0; i < m_MallDailyPayList.Count; i++)
                {
                    if (m_MallDailyPayList[i].endDate.Year > 2015)
                    {
                        m_DailyPayTime = m_MallDailyPayList[i].endDate;
                        break;
                    }
                }
            }
        }
        else if (iData.Kind == 3) //DailySpend
        {
            if (iData.EndTime.Year > 2015)
            {
                m_DailySpendTime = iData.EndTime;
            }
            else
            {
                for (int i = 0; i < m_MallDailySpendList.Count; i++)
                {
                    if (m_MallDailySpendList[i].endDate.Year > 2015)
                    {
                        m_DailySpendTime = m_MallDailySpendList[i].endDate;
                        break;
                    }
                }
            }
        }
        else if (iData.Kind == 4) //TotalRecharge
        {
            if (iData.EndTime.Year > 2015)
            {
                m_TotalPayTime = iData.EndTime;
            }
            else
            {
                for (int i = 0; i < m_MallTotalPayList.Count; i++)
                {
                    if (m_MallTotalPayList[i].endDate.Year > 2015)
                    {
                        m_TotalPayTime = m_MallTotalPayList[i].endDate;
                        break;
                    }
                }
            }
        }
        else if (iData.Kind == 5) //TotalExpenditure
        {
            if (iData.EndTime.Year > 2015)
            {
                m_TotalSpendTime = iData.EndTime;
            }
            else
            {
                for (int i = 0; i < m_MallTotalSpendList.Count; i++)
                {
                    if (m_MallTotalSpendList[i].endDate.Year > 2015)
                    {
                        m_TotalSpendTime = m_MallTotalSpendList[i].endDate;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the four pay and spend lists from the table alone, with the same Open and date
    /// filters as MallEventData(). Entries added only by server updates are therefore not kept, and
    /// neither GetTag nor sorting runs here.
    /// </summary>
    public void ReSetData()
    {
        Singleton<Welfare_Surprise>.Inst.m_MallDailyPayList.Clear();
        Singleton<Welfare_Surprise>.Inst.m_MallDailySpendList.Clear();
        Singleton<Welfare_Surprise>.Inst.m_MallTotalPayList.Clear();
        Singleton<Welfare_Surprise>.Inst.m_MallTotalSpendList.Clear();
        foreach (System.Collections.Generic.KeyValuePair<ushort, MallEventData> item in Singleton<Data>.Inst.malleventData)
        {
            if (item.Value.MainKind == 2) //　每日充值
            {
                if (item.Value.Open)
                {
                    if (Singleton<Role>.Inst.serverDateTime > item.Value.startDate)
                    {
                        if (Singleton<Role>.Inst.serverDateTime < item.Value.endDate)
                        {
                            Singleton<Welfare_Surprise>.Inst.m_MallDailyPayList.Add(item.Value);
                            // The continue skips the remaining kind tests for an entry already
                            // placed.
                            continue;
                        }
                    }
                 }
             }
            if (item.Value.MainKind == 3) //　每日消费
            {
                if (item.Value.Open)
                {
                    if (Singleton<Role>.Inst.serverDateTime > item.Value.startDate)
                    {
                        if (Singleton<Role>.Inst.serverDateTime < item.Value.endDate)
                        {
                            Singleton<Welfare_Surprise>.Inst.m_MallDailySpendList.Add(item.Value);
                            continue;
                        }
                    }
                }
            }
            if (item.Value.MainKind == 4) //　总充值
            {
                if (item.Value.Open)
                {
                    if (Singleton<Role>.Inst.serverDateTime > item.Value.startDate)
                    {
                        if (Singleton<Role>.Inst.serverDateTime < item.Value.endDate)
                        {
                            Singleton<Welfare_Surprise>.Inst.m_MallTotalPayList.Add(item.Value);
                            continue;
                        }
                    }
                }
            }
            if (item.Value.MainKind == 5)//　总消费
            {
                if (item.Value.Open)
                {
                    if (Singleton<Role>.Inst.serverDateTime > item.Value.startDate)
                    {
                        if (Singleton<Role>.Inst.serverDateTime < item.Value.endDate)
                        {
                            Singleton<Welfare_Surprise>.Inst.m_MallTotalSpendList.Add(item.Value);
                            continue;
                        }
                    }
                }
            }
        }
       // NewTime takes the end date of index 0 in each nonempty list; empty lists keep their old
       // times.
       NewTime();
    }
    
    
    private void NewTime()
    {
        if (Singleton<Welfare_Surprise>.Inst.m_MallDailyPayList.Count > 0)
        {
            Singleton<Welfare_Surprise>.Inst.m_DailyPayTime = Singleton<Welfare_Surprise>.Inst.m_MallDailyPayList[0].endDate;
        }
        if (Singleton<Welfare_Surprise>.Inst.m_MallDailySpendList.Count > 0)
        {
            Singleton<Welfare_Surprise>.Inst.m_DailySpendTime = Singleton<Welfare_Surprise>.Inst.m_MallDailySpendList[0].endDate;
        }
        if (Singleton<Welfare_Surprise>.Inst.m_MallTotalPayList.Count > 0)
        {
            Singleton<Welfare_Surprise>.Inst.m_TotalPayTime = Singleton<Welfare_Surprise>.Inst.m_MallTotalPayList[0].endDate;
        }
        if (Singleton<Welfare_Surprise>.Inst.m_MallTotalSpendList.Count > 0)
        {
            Singleton<Welfare_Surprise>.Inst.m_TotalSpendTime = Singleton<Welfare_Surprise>.Inst.m_MallTotalSpendList[0].endDate;
        }
    }

    /// <summary>
    /// Builds a packet of two uint values, 70 then 0, and sends it through ClientSocket.Send; the
    /// order of the Add calls fixes the payload layout.
    /// </summary>
    public void Send_MoneyTreeTime()
    {
        Packet iPacket = new Packet();
        iPacket.Add((uint)70);
        iPacket.Add((uint)0);
        ClientSocket.Send((byte)3, (byte)0, iPacket, true, true);
    }

    /// <summary>
    /// Returns the field list itself, so callers see and change the live data; null for kinds
    /// outside 2 to 5, which WelfareS_IsOpen checks.
    /// </summary>
    private List<MallEventData> GetMallEventDatas(byte iKind)
    {
        switch (iKind)
        {
            case 2: return m_MallDailyPayList;
            case 3: return m_MallDailySpendList;
            case 4: return m_MallTotalPayList;
            case 5: return m_MallTotalSpendList;
        }
        return null;
    }
}//　Welfare_Services
