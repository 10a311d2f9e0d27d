/*
 * Scrolling reward list for one arena mode. On load it groups the PVP reward entries by arena
 * mode. On open it takes the mode (3, 6 or 9) from the first parameter, picks that group, restores
 * the panel's recorded scroll position and hands the count to a SlideGUI that recycles nine row
 * objects. Update watches the SlideGUI's change counter and refreshes the one recycled row that
 * came into view.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UIArena_Reward : UIController {
    public GameObject m_InstObj;
    public Transform m_Panel;

    UIGrid m_ObjGrid;
    SlideGUI m_NewObj;

    List<GameObject> m_ObjList;
    int m_DataIndex;
    int m_LoadCount = 3;
    int m_ObjInstCount = 9; 
    int m_SaveLastNum;

    /// <summary>
    /// Overwritten on each open with the chosen list's count.
    /// </summary>
    byte m_DataCount = 251;

    int m_ArenaMode;
    List<ArenaRewardData> m_RewardData;
    List<ArenaRewardData> m_RewardThreeData;
    List<ArenaRewardData> m_RewardSixData;
    List<ArenaRewardData> m_RewardNineData;

    Vector2 m_Position;
    Vector2 m_Offset;
    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();
        m_ObjGrid = m_Panel.GetComponent<UIGrid>();
        CatchRewardData();
    }

    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);
        // Opening without a mode closes the window at once.
        if (paramList.Length == 0)
        {
            Click_Back();
            return;
        }
        m_ArenaMode = (int)paramList[0];
        D.Log("到時候讀表要切換" + (int)paramList[0] + "人競技模式");
        ArenaModePepole(m_ArenaMode);
        IntoUISet();
        if (m_NewObj == null){
            m_NewObj = new SlideGUI(m_ObjGrid, m_InstObj);
        }
        m_DataCount = (byte)m_RewardData.Count;
        m_NewObj.InPutObjData(m_Panel, m_LoadCount, m_ObjInstCount, m_DataCount);
        m_SaveLastNum = m_NewObj.m_SendChangeTimes();
        m_ObjList = m_NewObj.m_SendObjData();
        // Fills the first nine rows, or fewer when the list is shorter, using 1-based data
        // indexes.
        for (int Loop = 0; Loop < m_ObjInstCount && Loop < m_DataCount; Loop++)
        {
            m_DataIndex = Loop + 1;
            ObjUpData(Loop);
        }
        UIs.GetUI<UIMain_interface>().TopStatus(4);
    }

    void IntoUISet()
    {
        // The first open, before a SpringPanel exists, records the panel's position and clip
        // offset. Later opens put them back, switching the SpringPanel on and off around the
        // change.
        if (m_Panel.GetComponent<SpringPanel>() != null)
        {
            m_Panel.GetComponent<SpringPanel>().enabled = true;
            m_Panel.transform.localPosition = m_Position;
            m_Panel.GetComponent<UIPanel>().clipOffset = m_Offset;
            m_Panel.GetComponent<SpringPanel>().enabled = false;
        }
        else if (m_Panel.GetComponent<SpringPanel>() == null)
        {
            m_Position = m_Panel.transform.localPosition;
            m_Offset = m_Panel.GetComponent<UIPanel>().clipOffset;
        }
    }

    void CatchRewardData()
    {
        if (m_RewardThreeData == null)
        {
            m_RewardThreeData = new List<ArenaRewardData>();
            m_RewardSixData = new List<ArenaRewardData>();
            m_RewardNineData = new List<ArenaRewardData>();
        }
        // Reward IDs from 1 to the table count are grouped by ArenaMode 1, 2 or 3; missing IDs and
        // other modes are skipped. The lists are only appended to, so this runs once per load.
        for (UInt16 Loop = 0; Loop < Singleton<Data>.Inst.m_DPVPReward.Count; Loop++)
        {
            if (!Singleton<Data>.Inst.m_DPVPReward.ContainsKey((UInt16)(Loop + 1)))
            {
                continue;
            }
            ArenaRewardData cArenaReward = Singleton<Data>.Inst.m_DPVPReward[(UInt16)(Loop + 1)];
            byte ArenaMode = cArenaReward.ArenaMode;
            switch (ArenaMode)
            {
                // 三人競技場
                case 1:
                    m_RewardThreeData.Add(cArenaReward);
                    break;
                // 六人競技場
                case 2:
                    m_RewardSixData.Add(cArenaReward);
                    break;
                // 九人競技場
                case 3:
                    m_RewardNineData.Add(cArenaReward);
                    break;
                default:
                    break;
            }     
        }  
    }

    void ArenaModePepole(int iCount){
        // Values other than 3, 6 or 9 leave the previous list selected.
        switch (iCount)
        {
            case 3:
                m_RewardData = m_RewardThreeData;
                break;
            case 6:
                m_RewardData = m_RewardSixData;
                break;
            case 9:
                m_RewardData = m_RewardNineData;
                break;
            default:
                break;
        }
        
    }

    public void Click_Back()
    {
        UIs.GetUI<UIMain_interface>().TopStatus(3);
        UIs.CloseUI<UIArena_Reward>();
        if (m_NewObj != null)
        {
            m_NewObj.ResetData();
            m_NewObj.ResetUI();
        }
        D.Log("關起來");
    }

    void ObjUpData(int iIndex)
    {
        GameObject m_TempObj = m_ObjList[iIndex];
        // m_DataIndex is 1-based and is set by OnOpenUI or from the SlideGUI index in Update. It
        // also decides the rank icon in MArena_RewardObj.
        ArenaRewardData cRankData = m_RewardData[m_DataIndex-1];
        MArena_RewardObj m_RankData = m_TempObj.GetComponent<MArena_RewardObj>();

        m_RankData.IntoData(m_DataIndex, cRankData.SilverCount, cRankData.CashCount, cRankData.ArenaCoinCount);
        m_RankData.RankRange(cRankData.RankOn, cRankData.RankDown);
    }

    void Update()
    {
        if (m_NewObj != null)
        {
            m_NewObj.ReData();
            m_DataIndex = m_NewObj.m_SendIndex();
            // A larger change counter means scrolling forward, and the row at (counter - 1) mod 9
            // is refreshed; for example, 10 refreshes row 0. A smaller counter refreshes row
            // counter mod 9; for example, 9 refreshes row 0.
            if (m_NewObj.m_SendChangeTimes() > m_SaveLastNum)
            {
                ObjUpData((m_NewObj.m_SendChangeTimes() - 1) % m_ObjInstCount);
                m_SaveLastNum = m_NewObj.m_SendChangeTimes();
            }
            else if (m_NewObj.m_SendChangeTimes() < m_SaveLastNum)
            {
                ObjUpData(m_NewObj.m_SendChangeTimes() % m_ObjInstCount);
                m_SaveLastNum = m_NewObj.m_SendChangeTimes();
            }
        }
    }
}
