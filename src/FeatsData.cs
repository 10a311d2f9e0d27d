/*
 * Returns, per achievement condition kind, the first condition parameter of each matching
 * achievement table row. The table is copied once into a static array. Each kind's values are
 * gathered on first request and cached in m_AllData, and every call returns a new array built from
 * that cache.
 */
using System.Collections.Generic;


public class FeatsData : Singleton<FeatsData>
{
    private static AchievementData2[] m_AchievDataAy;//成就表格数据
    /// <summary>
    ///  目前所以单次属性成就表的
    /// </summary>
    Dictionary<EAchievementkind, List<uint>> m_AllData;//目前所以单次属性成就表的

    /// <summary>
    ///  分页枚举
    /// </summary>
    public enum ETab : byte
    {
        None = 0
    ,
        Sky = 1
    ,
        Underworld = 2
    ,
        Force = 3
    ,
        Socially = 4
    ,
        LuckyChance = 5
    };
    /// <summary>
    /// 返回目标要求值
    /// </summary>
    /// <param name="iType"></param>
    /// <returns></returns>
    public uint[] GetFeatsData(EAchievementkind iType)
    {
        List<uint> mData = new List<uint>();
        if (m_AchievDataAy == null)
        {
            // Once filled, the static copy is shared by all callers and is not filled again.
            m_AchievDataAy = new AchievementData2[Singleton<Data>.Inst.achievementData2.Values.Count];
            Singleton<Data>.Inst.achievementData2.Values.CopyTo(m_AchievDataAy, 0);
        }
        if (m_AllData == null)
        {
            m_AllData = new Dictionary<EAchievementkind, List<uint>>();
        }
        if (m_AllData.ContainsKey(iType) == false)
        {
            // The empty list is stored before scanning, so a kind with no matching rows is cached
            // too and yields a zero-length array.
            m_AllData.Add(iType, mData);
            for (short i = 0; i < m_AchievDataAy.Length; ++i)
            {
                if (m_AchievDataAy[i].Condition == iType)
                {
                    m_AllData.TryGetValue(iType, out mData);
                    // Values keep the table's enumeration order; only ConditionParamete[0] of each
                    // row is used.
                    mData.Add(m_AchievDataAy[i].ConditionParamete[0]);
                    m_AllData[iType] = mData;
                }
            }
        }
        m_AllData.TryGetValue(iType, out mData);
        uint[] returnInt = new uint[mData.Count];
        // A copy is returned so callers cannot change the cached list. The int index covers
        // every entry.
        for (int i = 0; i < returnInt.Length; ++i)
        {
            returnInt[i] = mData[i];
        }
        return returnInt;
    }
}
