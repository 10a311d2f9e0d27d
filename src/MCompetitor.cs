/*
 * Shows one arena opponent card and sends the challenge request when it is tapped. UIArena fills
 * each card by calling SetEnemyData and then SetArenaIndex, and both must have run before
 * Click_Challenge. Click_Challenge checks, in order: the activity's open hours against server
 * time, a valid opponent slot, a full team, and UIArena's cooldown and remaining-attempt state.
 * Only then does it store the opponent in CArenaData and send message 31/1 with the arena index
 * and the 1-based opponent slot. The open hours are read from the activity table once and cached
 * as minutes since midnight.
 */
using UnityEngine;

public class MCompetitor : MonoBehaviour
{
    const byte m_ArenaMemberCount = 3;

    public GameObject m_PicObj;
    public UILabel m_EnemyName;
    public UILabel m_EnemyFire;
    public UILabel m_EnemyRank;

    GameObject m_SaveHeadPic;

    // 保存競技場索引
    byte m_ArenaIndex;

    // 保存這場競技場表格資料
    ActivityData m_TableData;

    /// <summary>
    /// -1 means no opponent has been assigned to this card; Click_Challenge refuses to send while
    /// it stays negative.
    /// </summary>
    int m_EnemyIndex = -1;

    /// <summary>
    /// Minutes since midnight, worked out on first use by SetActivityTime. A value of 0 or less
    /// means not yet computed, so 20:30 becomes 1230.
    /// </summary>
    int StartTime = 0;
    int StopTime = 0;

    void SetEnemyIndex(byte iIndex)
    {
       m_EnemyIndex =  iIndex;
    }

    public void SetArenaIndex(byte iIndex)
    {
        m_ArenaIndex = iIndex;
        // The table is indexed from zero while the arena index starts at one, hence the minus one.
        m_TableData = Singleton<CArenaData>.Inst.CatchTableData(m_ArenaIndex - 1);
    }

    void SetActivityTime()
    {
        // An Id of 0 is treated as table data not yet loaded, so the row is fetched again.
        if (m_TableData.Id == 0)
            m_TableData = Singleton<CArenaData>.Inst.CatchTableData(m_ArenaIndex - 1);

        if (StartTime <= 0)
            StartTime = m_TableData.startHour * 60 + m_TableData.startMinute;
        if (StopTime <= 0)
            StopTime = m_TableData.endHour * 60 + m_TableData.endMinute;
    }

    public void SetEnemyData(byte iIndex, SArenaPlayerData iEnemyData)
    {        
        SetEnemyIndex(iIndex);
        m_EnemyName.text = iEnemyData.m_PlayerName;
        m_EnemyFire.text = iEnemyData.m_TotalFire.ToString();
        m_EnemyRank.text = iEnemyData.m_Rank.ToString();

        //Icon
        ushort lv = iEnemyData.m_RoleLv;
        byte icon = iEnemyData.m_RoleHeadId;
        ushort npcIcon = iEnemyData.m_NPCRoleHeadId;
        SetHaedPic(m_PicObj, ref m_SaveHeadPic, icon, npcIcon, lv);
    }

    void SetHaedPic(GameObject iObj, ref GameObject iSavePicObj, byte iICONID, ushort iNPCICON, ushort iLV = 0)
    {
        // The head frame is taken from UIFrame on the first call and reused by the ref field on
        // later calls.
        if (iSavePicObj == null)
        {
            iSavePicObj = UIs.GetUI<UIFrame>().GetHeroFrameObj();
        }

        iSavePicObj.transform.parent = iObj.transform.parent;
        iSavePicObj.transform.localScale = Vector3.one;
        iSavePicObj.transform.localPosition = iObj.transform.localPosition;
        iSavePicObj.GetComponent<BoxCollider>().enabled = false;

        UIHeroFrame uiHeroFrame = iSavePicObj.GetComponent<UIHeroFrame>();

        // A player head ID wins over an NPC head. The NPC head number is used directly as the
        // sprite name, and when both are 0 the icon sprite is hidden.
        if (iICONID > 0)
        {
            uiHeroFrame.SetFriendIcon(iLV, iICONID, 1);
        }
        else if (iNPCICON > 0)
        {
            uiHeroFrame.m_LVLabel.text = iLV.ToString();
            uiHeroFrame.m_LVObj.SetActive(iLV > 0);
            uiHeroFrame.m_IconSprite.spriteName = iNPCICON.ToString();
        }
        uiHeroFrame.m_IconSprite.SetActive(iICONID > 0 || iNPCICON > 0);

        iSavePicObj.SetActive(true);
        // The placeholder is hidden and the frame sits at its position instead.
        iObj.SetActive(false);
    }

    // 確定隊伍人數是否足夠
    bool IsMemberEnough()
    {
        if (m_ArenaIndex <= 0)
            D.LogError("競技場索引錯誤");

        // The number of slots checked grows with the arena index: index 1 checks 3 slots, index 2
        // checks 6. Any slot holding 0 counts as empty.
        int iArenaMemberCount = m_ArenaMemberCount * m_ArenaIndex;
        ushort[] TeamMemberArray = Singleton<CArenaData>.Inst.m_RankData[m_ArenaIndex - 1].m_ArenaTeam;
        for (byte i = 0; i < iArenaMemberCount; i++)
        {
            if (TeamMemberArray[i] == 0)
                return false;
        }
        return true;
    }

    void TeamCheckBox(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        switch (result)
        {
            case UICheckBox.ECheckResult.True:
                // Confirming opens UIArena's team editor so the player can fill the team.
                UIs.GetUI<UIArena>().Click_PVP_Team();
                D.Log("確定");
                break;
            case UICheckBox.ECheckResult.False:
                D.Log("取消");
                break;
            default:
                break;
        }
    }

    // 點挑戰
    public void Click_Challenge()
    {
        // The checks run from cheapest to the ones that open dialogs, and each one stops the
        // challenge on failure.
        if (IsOpenTime() == false)
        {
            UIs.AddCenterMessage(Text.Get(80008),false);
            return;
        }

        if (m_EnemyIndex < 0)
        {
            D.Log("索引不正確 : " + m_EnemyIndex);
            return;
        }

        if (IsMemberEnough() == false)
        {
            UIs.OpenUI<UICheckBox>(Text.Get(80003), Text.Get(80004), Text.Get(640005), Text.Get(640014), string.Empty, new UICheckBox.CheckCallback(TeamCheckBox));
            D.Log("隊伍人數不足");
            return;
        }

        // During the cooldown, or with no attempts left, it opens UIArena's purchase dialog
        // instead of challenging.
        if (UIs.GetUI<UIArena>().IsCheckChallengeCD() || UIs.GetUI<UIArena>().m_CheckLastTimes <= 0)
        {
            D.Log("挑戰CD中");
            UIs.GetUI<UIArena>().Click_AddTime();
            return;
        }
        
        Singleton<CArenaData>.Inst.m_LastEnemyInfo = Singleton<CArenaData>.Inst.m_EnemyData[m_ArenaIndex-1].m_EnemyInfo[m_EnemyIndex];
        D.Log("挑戰");
        Packet packet = new Packet();
        packet.Add(m_ArenaIndex);
        // The server receives the opponent slot 1-based, so card 0 is sent as 1.
        packet.Add((byte)(m_EnemyIndex + 1));
        ClientSocket.Send((byte)31, (byte)1, packet, true, true);
        
     }

    bool IsOpenTime ()
    {
        SetActivityTime();
        // Server time, not device time, is compared against the open window.
        int NowTime = Singleton<Role>.Inst.serverDateTime.Hour * 60 + Singleton<Role>.Inst.serverDateTime.Minute;
        
        // The OR accepts a window that wraps past midnight, for example 22:00 to 02:00. For a
        // window inside a single day the time must be at or after the start and before the stop.
        if (StartTime < StopTime ? (NowTime >= StartTime && NowTime < StopTime) : (NowTime >= StartTime || NowTime < StopTime))
            return true;
        else
        
        return false;
    }

}
