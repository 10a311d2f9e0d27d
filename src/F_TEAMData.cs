/*
 * Builds and caches the list of helper players offered for a stage, and hands the chosen one to
 * callers. Raw candidates sit in m_PlayerData with friends first: the first m_Friend entries are
 * friends, and their help counts are in m_FriendHelpTimes. m_GetPlayerDataV2 filters these once
 * into m_HelpData, drops rows without a leader hero, and sorts friends, then others, by leader
 * hero level. CheckHelp reports the top row through a callback, while UIF_TEAM draws m_HelpData
 * and writes the pick back into m_MarkPlayerData, m_SelectIndex and m_SaveSelect. Init empties the
 * cache so the next query rebuilds it.
 */
using System.Collections.Generic;

/// <summary>
/// 助战数据
/// </summary>
public class F_TEAMData : Singleton<F_TEAMData>
{
    /// <summary>
    /// Index is the chosen player's position in m_PlayerData plus one, so 0 means no helper;
    /// IsJoinFriend tells whether a friend request may still be sent to that player.
    /// </summary>
    public delegate void CheckHelpCallback(FriendSaveData Friend, byte Index = 0, bool IsJoinFriend = false);

    /// <summary>
    /// One offered helper row: the player, the remaining help count (set for friends only), its
    /// index in m_PlayerData, whether a friend request was already sent from the list, and whether
    /// the player is a friend.
    /// </summary>
    public class S_HelperClass
    {
        public FriendSaveData m_SelectPlayerData;
        public byte m_HelpTimesData;
        public byte m_HelpIndex;
        public bool m_IsApplyBtn;
        public bool m_IsFriend;
    }

    /// <summary>
    /// Entries of m_PlayerData below this index are treated as friends, the rest as strangers.
    /// </summary>
    public byte m_Friend;
    public byte m_NotFriend;
    /// <summary>
    /// After HeroException the friend rows occupy slots 0 to this count minus one, which LvSort
    /// relies on.
    /// </summary>
    public byte m_HelpFriendcount;
    public FriendSaveData[] m_SelectPlayerData;
    public byte[] m_HelpTimesData;
    public byte[] m_HelpIndex;
    /// <summary>
    /// Index in m_PlayerData of the row picked in the list, plus one; 0 means none.
    /// </summary>
    public byte m_SelectIndex;
    /// <summary>
    /// Slot in m_HelpData of the last picked row, used to reselect it and restore the scroll
    /// position on reopen.
    /// </summary>
    public byte m_SaveSelect;
    public FriendSaveData m_MarkPlayerData;
    public bool m_IsSelectPlayerFriedn;
    /// <summary>
    /// Null means not built yet; once built it holds m_MostHelpMan slots, with nulls after the last
    /// valid row.
    /// </summary>
    public S_HelperClass[] m_HelpData;
    private bool m_IsJoinFriend;
    private byte m_Index;
    /// <summary>
    /// Top helper from the first query after Init, kept so CheckHelp does not rebuild the list on
    /// every call.
    /// </summary>
    private FriendSaveData m_FirstPlayerData;
    public List<byte> m_FriendHelpTimes = new List<byte>();
    public List<FriendSaveData> m_PlayerData = new List<FriendSaveData>();
    public byte m_MostHelpMan = 15;
    public string m_SelectPlayerName = string.Empty;

    /// <summary>
    /// Reports the top helper's name, index and join-friend flag through iCallBack. It also resets
    /// m_SaveSelect to 0, so the list next opens on the first row.
    /// </summary>
    public void CheckHelp(CheckHelpCallback iCallBack)
    {
        if (m_FirstPlayerData == null)
        {
            m_FirstPlayerData = m_GetPlayerDataV2();
        }
        m_SaveSelect = 0;
        if (m_FirstPlayerData != null)
        {
            m_SelectPlayerName = m_FirstPlayerData.name;
        }
        else
        {
            m_SelectPlayerName = string.Empty;
        }
        if (m_Index > 0)
        {
            m_IsSelectPlayerFriedn = m_HelpData[0].m_IsFriend;
        }
        // The list is still built here, but the caller gets no helper; clearing the cached player
        // also makes the next CheckHelp run the query again.
        if (Singleton<Role>.Inst.roleData.level < Consts.USE_HELPPLAYER_REQUIRE_LEVEL)
        {
            m_FirstPlayerData = null;
        }
        iCallBack(m_FirstPlayerData, m_Index, m_IsJoinFriend);
    }

    /// <summary>
    /// Runs three build steps in order: filter, drop rows without a leader hero, then sort. It
    /// returns the first row's player, or null when no row survived. FilterData only fills an empty
    /// cache, so later calls reuse the rows and only recompact and resort them.
    /// </summary>
    public FriendSaveData m_GetPlayerDataV2()
    {
        FilterData();
        HeroException();
        LvSort();
        if (m_HelpData == null)
        {
            return null;
        }
        if (m_HelpData[0] != null)
        {
            m_IsJoinFriend = m_IsJoinF(m_HelpData[0].m_SelectPlayerData);
            // Plus one so that 0 can mean no helper; a player at m_PlayerData index 4 gives 5.
            m_Index = (byte)(m_HelpData[0].m_HelpIndex + 1);
            return m_HelpData[0].m_SelectPlayerData;
        }
        return null;
    }

    /// <summary>
    /// True only for a non-null player who is not yet a friend while the friend list still has
    /// room. For example, 49 of 50 friends gives true and 50 of 50 gives false.
    /// </summary>
    bool m_IsJoinF(FriendSaveData iPlayerData)
    {
        if (iPlayerData != null && !Singleton<Friends>.Inst.IsFriend(iPlayerData.roleId) && Singleton<Friends>.Inst.GetCurFriendCount() < Singleton<Friends>.Inst.GetMaxFriendCount())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 去掉没有队长英雄的数据
    /// </summary>
    void HeroException()
    {
        // Compacts m_HelpData in order: kept rows move to the front, the array keeps its length,
        // and the tail fills with nulls. FilterData placed friend rows first, so they stay first,
        // and the friend count is recounted over the kept rows only.
        byte count = 0;
        m_HelpFriendcount = 0;
        S_HelperClass[] validData = new S_HelperClass[m_HelpData.Length];
        for (byte i = 0; i < m_HelpData.Length; i++)
        {
            // Later steps read LeaderHero[0], so rows with an empty leader list must go.
            if (m_HelpData[i] == null || m_HelpData[i].m_SelectPlayerData.LeaderHero.Length == 0)
            {
                continue;
            }
            validData[count] = m_HelpData[i];
            if (m_HelpData[i].m_IsFriend)
            {
                m_HelpFriendcount++;
            }
            count++;
        }
        m_HelpData = validData;
    }

    /// <summary>
    /// Builds m_HelpData only when it is null. The first pass walks m_PlayerData in order. It takes
    /// friends with helps left until 10 rows exist, then strangers within 10 levels of the role. A
    /// second pass fills free slots with strangers more than 10 levels below the role. Example with
    /// role level 30: a friend with 2 helps left is taken, a level 25 stranger in pass one, a level
    /// 15 stranger in pass two, and a level 45 stranger in neither.
    /// </summary>
    void FilterData()
    {
        if (m_HelpData == null)
        {
            byte count = 0;
            m_HelpData = new S_HelperClass[m_MostHelpMan];
            for (byte i = 0; i < m_PlayerData.Count; i++)
            {
                if (count >= m_MostHelpMan)
                {
                    break;
                }
                // While i < m_Friend only friends have been added, so count 10 means 10 friend
                // rows; setting i to m_Friend - 1 lets the loop increment land on the first
                // stranger.
                if (count >= 10 && i < m_Friend)
                {
                    i = (byte)(m_Friend - 1);
                }
                else if (i < m_Friend)
                {
                    // Help counts are bytes, so this skips friends with no helps left.
                    if (m_FriendHelpTimes[i] <= 0)
                    {
                        continue;
                    }
                    m_HelpData[count] = new S_HelperClass();
                    m_HelpData[count].m_HelpTimesData = m_FriendHelpTimes[i];
                    m_HelpData[count].m_SelectPlayerData = m_PlayerData[i];
                    m_HelpData[count].m_HelpIndex = i;
                    m_HelpData[count].m_IsFriend = true;
                    count++;
                    m_HelpFriendcount++;
                }
                else if (i >= m_Friend)
                {
                    if (System.Math.Abs(m_PlayerData[i].level - Singleton<Role>.Inst.roleData.level) > 10)
                    {
                        continue;
                    }
                    m_HelpData[count] = new S_HelperClass();
                    m_HelpData[count].m_SelectPlayerData = m_PlayerData[i];
                    m_HelpData[count].m_HelpIndex = i;
                    m_HelpData[count].m_IsFriend = false;
                    count++;
                }
            }
            // The first pass never takes a stranger more than 10 levels below the role, so these
            // rows cannot duplicate earlier ones.
            if (count < m_HelpData.Length)
            {
                for (byte i = m_Friend; i < m_PlayerData.Count; i++)
                {
                    if (count >= m_MostHelpMan)
                    {
                        break;
                    }
                    if (m_PlayerData[i].level + 10 >= Singleton<Role>.Inst.roleData.level || m_PlayerData[i].level > Singleton<Role>.Inst.roleData.level)
                    {
                        continue;
                    }
                    m_HelpData[count] = new S_HelperClass();
                    m_HelpData[count].m_SelectPlayerData = m_PlayerData[i];
                    m_HelpData[count].m_HelpIndex = i;
                    count++;
                }
            }
        }
    }

    /// <summary>
    /// 按队长英雄等级排序，好友在前
    /// </summary>
    void LvSort()
    {
        // Sorts descending by LeaderHero[0].HeroLv in two separate ranges, friend rows first and
        // then the rest, so friends stay on top. For example, stranger levels 20, 40, 30 become
        // 40, 30, 20.
        S_HelperClass temp;
        if (m_HelpFriendcount > 1)
        {
            for (byte i = 0; i < m_HelpFriendcount - 1; i++)
            {
                for (int j = i + 1; j < m_HelpFriendcount; j++)
                {
                    if (m_HelpData[i].m_SelectPlayerData.LeaderHero[0].HeroLv < m_HelpData[j].m_SelectPlayerData.LeaderHero[0].HeroLv)
                    {
                        temp = m_HelpData[i];
                        m_HelpData[i] = m_HelpData[j];
                        m_HelpData[j] = temp;
                    }
                }
            }
        }
        // The inner loop stops at the first null, which HeroException has moved to the tail.
        for (byte i = m_HelpFriendcount; i < m_HelpData.Length - 1; i++)
        {
            for (int j = i + 1; j < m_HelpData.Length; j++)
            {
                if (m_HelpData[i] == null || m_HelpData[j] == null)
                {
                    break;
                }
                if (m_HelpData[i].m_SelectPlayerData.LeaderHero[0].HeroLv < m_HelpData[j].m_SelectPlayerData.LeaderHero[0].HeroLv)
                {
                    temp = m_HelpData[i];
                    m_HelpData[i] = m_HelpData[j];
                    m_HelpData[j] = temp;
                }
            }
        }
    }

    /// <summary>
    /// Drops the built list and the cached selection so the next query rebuilds m_HelpData from
    /// whatever the lists then hold. m_Friend, m_NotFriend, m_MarkPlayerData, m_SelectIndex and
    /// m_SelectPlayerName are left as they are.
    /// </summary>
    public void Init()
    {
        m_PlayerData.Clear();
        m_FriendHelpTimes.Clear();
        m_SelectPlayerData = null;
        m_HelpTimesData = null;
        m_HelpIndex = null;
        m_HelpData = null;
        m_FirstPlayerData = null;
        m_Index = 0;
        m_SaveSelect = 0;
        m_IsJoinFriend = false;
        m_HelpFriendcount = 0;
    }
}
