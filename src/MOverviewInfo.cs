/*
 * Builds a scrolling overview of heroes grouped by sect and links it to a shared more-info panel.
 * InitSet must run first. It sorts every hero ID from the global hero table into six sect lists
 * and works out how many eight-hero rows each sect needs, in the order given by m_ShowSequence. It
 * then creates a scroll view whose row callback is OnDownDragUI. OnUIOverviewInfo and
 * OffUIOverviewInfo switch the state on m_UIRoleMoreInfo, and HeroInquire finds a hero by walking
 * the sect lists in display order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MOverviewInfo : MonoBehaviour
{
    /// <summary>
    /// Row components created by the scroll view; filled through the ref argument in InitSet and
    /// indexed by pooled object index in OnDownDragUI.
    /// </summary>
    private List<MOverviewData> m_DragUIData = new List<MOverviewData>();

    public GameObject m_Btn;
    public UIRoleMoreInfo m_UIRoleMoreInfo;
    public Transform m_DragUI;
    public UIScrollViewEx m_ScrollView;

    public HeroData[] m_HeroData;

    public UIHeroFrame m_HeroFrame;
    public bool m_IsChooseBox;
    /// <summary>
    /// Replaced in InitSet by the total row count across all sects, each row holding up to eight
    /// heroes, so the default only holds before InitSet runs.
    /// </summary>
    public int m_RoleNumber = 4;    //俠客筆數
    /// <summary>
    /// Rows visible at once; the scroll view gets two more than this as pooled objects, and
    /// OnUIOverviewInfo uses it to clamp the jump target.
    /// </summary>
    private int m_ShowNumber = 3;    //顯示筆數

    #region 6大門派
    public List<byte> m_ShingTianMenRoleID = new List<byte>();     //馔天門
    public List<byte> m_FengYunGuRoleID = new List<byte>();        //風雲谷
    public List<byte> m_WuJiYiGungRoleID = new List<byte>();       //抹機一宮
    public List<byte> m_DuLungJiauRoleID = new List<byte>();       //屠隆教
    public List<byte> m_ShiuanJianMenRoleID = new List<byte>();    //玄劍門
    public List<byte> m_OtherRoleID = new List<byte>();            //其他門派俠客
    #endregion
    /// <summary>
    /// One entry per display position, holding a text ID, an icon number and the sect in that
    /// order; OnDownDragUI reads indices 0, 1 and 2 with casts that depend on this layout.
    /// </summary>
    private List<List<object>> m_SectTextData = new List<List<object>>();  //俠客門派文字
    /// <summary>
    /// Row count per display position, in the same order as m_SectTextData; OnDownDragUI sums it
    /// into cumulative block ends.
    /// </summary>
    private List<int> m_SectDataNumber = new List<int>();
    /// <summary>
    /// Display order of the sects as numbers; InitSet casts each to ESect, while OverviewData maps
    /// 1 to 6 onto the sect lists through its own switch.
    /// </summary>
    public int[] m_ShowSequence = new int[] { 6, 5, 1, 2, 4, 3 };

    private string m_SequenceID = string.Empty;

    /// <summary>
    /// 初始化滑動頁面
    /// </summary>
    public void InitSet()
    {
        #region 俠客資訊
        {
            m_HeroData = new HeroData[Singleton<Data>.Inst.m_HeroData.Count];
            // Copies the hero table's values so the loop can walk them by index; the sect lists
            // are never cleared, so a second InitSet call would add every ID again.
            Singleton<Data>.Inst.m_HeroData.Values.CopyTo(m_HeroData, 0);
            for (int i = 0; i < m_HeroData.Length; i++)
            {
                // Heroes whose sect matches none of the six cases are left out of every list and
                // of the row count.
                ESect iSect = (ESect)m_HeroData[i].Sect;
                switch (iSect)
                {
                    case ESect.ShingTianMen: m_ShingTianMenRoleID.Add(m_HeroData[i].ID); break;   //馔天門
                    case ESect.FengYunGu: m_FengYunGuRoleID.Add(m_HeroData[i].ID); break;          //風雲谷
                    case ESect.WuJiYiGung: m_WuJiYiGungRoleID.Add(m_HeroData[i].ID); break;        //抹機一宮
                    case ESect.DuLungJiau: m_DuLungJiauRoleID.Add(m_HeroData[i].ID); break;        //屠隆教
                    case ESect.ShiuanJianMen: m_ShiuanJianMenRoleID.Add(m_HeroData[i].ID); break;  //玄劍門
                    case ESect.Other: m_OtherRoleID.Add(m_HeroData[i].ID); break;                  //其他門派
                }
            }
            // Builds per-position data in display order, so index i is a position in
            // m_ShowSequence, not a sect value.
            for (int i = 0; i < 6; i++)
            {
                m_SectTextData.Add(new List<object>());
                switch ((ESect)(byte)m_ShowSequence[i])
                {
                    case ESect.ShingTianMen:
						m_SectDataNumber.Add(Calculated(m_ShingTianMenRoleID));    m_SectTextData[i].Add(20049); m_SectTextData[i].Add(56); m_SectTextData[i].Add(ESect.ShingTianMen); break; //馔天門
                    case ESect.FengYunGu:       
						m_SectDataNumber.Add(Calculated(m_FengYunGuRoleID));    m_SectTextData[i].Add(20050); m_SectTextData[i].Add(57); m_SectTextData[i].Add(ESect.FengYunGu); break;  //風雲谷
                    case ESect.WuJiYiGung:      
						m_SectDataNumber.Add(Calculated(m_WuJiYiGungRoleID));    m_SectTextData[i].Add(20051); m_SectTextData[i].Add(58); m_SectTextData[i].Add(ESect.WuJiYiGung); break; //抹機一宮
                    case ESect.DuLungJiau:      
						m_SectDataNumber.Add(Calculated(m_DuLungJiauRoleID));    m_SectTextData[i].Add(20052); m_SectTextData[i].Add(66); m_SectTextData[i].Add(ESect.DuLungJiau); break; //屠隆教
                    case ESect.ShiuanJianMen:   
						m_SectDataNumber.Add(Calculated(m_ShiuanJianMenRoleID));    m_SectTextData[i].Add(20053); m_SectTextData[i].Add(65); m_SectTextData[i].Add(ESect.ShiuanJianMen); break;//玄劍門
                    case ESect.Other:           
						m_SectDataNumber.Add(Calculated(m_OtherRoleID));    m_SectTextData[i].Add(20054); m_SectTextData[i].Add(64); m_SectTextData[i].Add(ESect.Other); break;//其他門派
                }
            }
            // Total rows: with 10, 8, 0, 3, 17 and 1 heroes per sect this is 2+1+0+1+3+1 = 8.
            m_RoleNumber = Calculated(m_ShingTianMenRoleID) + Calculated(m_FengYunGuRoleID) + Calculated(m_WuJiYiGungRoleID) + Calculated(m_DuLungJiauRoleID) + Calculated(m_ShiuanJianMenRoleID) + Calculated(m_OtherRoleID);
        }
        #endregion
        #region 滑動選單UI
        {
            Transform iBtn = m_DragUI.gameObject.FindChild("Table").transform;
            GameObject iFrameBtn;
            // Attaches eight hero frames to slots Btn1 to Btn8 of the template row before it goes
            // to the scroll view, matching the eight heroes per row that Calculated assumes.
            for (int i = 1; i <= 8; i++)
            {
                iFrameBtn = UIs.GetUI<UIFrame>().GetHeroFrameObj();
                iFrameBtn.transform.parent = iBtn.FindChild("Btn_TabBak/Animation/Object/Btn" + i.ToString()).transform;
                iFrameBtn.transform.localScale = Vector3.one;
                iFrameBtn.transform.localPosition = Vector3.zero;
                iFrameBtn.name = "HeroFrameObj";
                iFrameBtn.SetActive(true);
                iFrameBtn.GetComponent<UIHeroFrame>().SetRelationHeroPic(0, true, false);
            }
            m_ScrollView = m_DragUI.gameObject.AddComponent<UIScrollViewEx>();
            // Five pooled row objects of 300 by 185 over m_RoleNumber data rows; whenever a row
            // object is shown for a data index, OnDownDragUI fills it.
            m_ScrollView.Init<MOverviewData>(1, m_ShowNumber + 2, new Vector2(300, 185), iBtn.localPosition, m_RoleNumber, iBtn, OnDownDragUI, ref m_DragUIData, UIScrollViewEx.eScrollType.Forward);
        }
        #endregion
    }
    #region OnButtonClicked 按鈕事件
    /// <summary>
    /// Hides the overview button and hands control to the more-info panel's own OnUIMoreInfo.
    /// </summary>
    public void OnUIMoreInfo()
    {
        m_Btn.SetActive(false);
        m_UIRoleMoreInfo.m_UIMoreInfo.OnUIMoreInfo();
    }
    #endregion

    public void OnUIOverviewInfo()
    {
        D.Log("---------角色總攬----------");
        m_UIRoleMoreInfo.SetTopLabelData(ERoleMoreInfo.UIOverviewInfo, Text.Get(20430), m_UIRoleMoreInfo.m_RoleID, true);
        m_UIRoleMoreInfo.CloseUI();
        this.gameObject.SetActive(true);
        m_Btn.SetActive(true);
        // Hides every switching button of the shared panel while the overview is shown.
        for (int i = 0; i < m_UIRoleMoreInfo.m_SwitchingBtn.Length; i++)
        {
            m_UIRoleMoreInfo.m_SwitchingBtn[i].gameObject.SetActive(false);
        }
        // Resets the scroll view to the current row count before any jump.
        m_ScrollView.RsInit(m_RoleNumber);
        if (m_UIRoleMoreInfo.m_RoleID != 0)
        {
            // Turns off any spring on the scroll view before jumping to the selected hero's row.
            if (m_ScrollView.GetComponent<SpringPanel>() != null)
            {
                m_ScrollView.GetComponent<SpringPanel>().enabled = false;
            }
            int iJumpData = m_UIRoleMoreInfo.m_DataInx;
            // Keeps the last rows filling the view: with 10 rows and 3 shown, indices 8 and 9
            // become 7, so rows 7 to 9 are visible; lower indices are used as they are.
            if (m_UIRoleMoreInfo.m_DataInx >= m_RoleNumber - (m_ShowNumber - 1))
            {
                iJumpData = m_RoleNumber - m_ShowNumber;
            }
            m_ScrollView.JumpData(iJumpData);
        }
        // Records the overview as the panel's current state; OffUIOverviewInfo resets it.
        m_UIRoleMoreInfo.m_State = ERoleMoreInfo.UIOverviewInfo;
    }

    public void OffUIOverviewInfo()
    {
        // Hides the button and sets the shared state to Zero; the overview object itself stays
        // active.
        m_Btn.SetActive(false);
        m_UIRoleMoreInfo.m_State = ERoleMoreInfo.Zero;
    }
    /// <summary>
    /// 滑動選單 文字
    /// </summary>
    /// <param name="iDataIndex">滑動資料 Index</param>
    /// <param name="iObjIndex">滑動物件 Index</param>
    public void OnDownDragUI(int iDataIndex, int iObjIndex)
    {
        // Indices past the last row only hide the pooled object.
        if (iDataIndex < m_RoleNumber)
        {
            {
                int[] iSectRoleIndex = new int[] { 0, 0, 0, 0, 0, 0 };
                {
                    // Cumulative ends of each sect's block of rows; with row counts 2, 3, 1 the
                    // ends are 2, 5, 6.
                    iSectRoleIndex[0] = m_SectDataNumber[0];
                    iSectRoleIndex[1] = m_SectDataNumber[0] + m_SectDataNumber[1];
                    iSectRoleIndex[2] = m_SectDataNumber[0] + m_SectDataNumber[1] + m_SectDataNumber[2];
                    iSectRoleIndex[3] = m_SectDataNumber[0] + m_SectDataNumber[1] + m_SectDataNumber[2] + m_SectDataNumber[3];
                    iSectRoleIndex[4] = m_SectDataNumber[0] + m_SectDataNumber[1] + m_SectDataNumber[2] + m_SectDataNumber[3] + m_SectDataNumber[4];
                    iSectRoleIndex[5] = m_SectDataNumber[0] + m_SectDataNumber[1] + m_SectDataNumber[2] + m_SectDataNumber[3] + m_SectDataNumber[4] + m_SectDataNumber[5];
                }
                // Counts down within a block to 1 at its last row: with ends 2 and 5, rows 0 and 1
                // give 2 and 1, and rows 2, 3, 4 give 3, 2, 1.
                int iDataInx = 0;
                if (iDataIndex < iSectRoleIndex[0])
                {
                    iDataInx = iSectRoleIndex[0] - iDataIndex;
                }
                else if (iDataIndex < iSectRoleIndex[1])
                {
                    iDataInx = iSectRoleIndex[1] - iDataIndex;
                }
                else if (iDataIndex < iSectRoleIndex[2])
                {
                    iDataInx = iSectRoleIndex[2] - iDataIndex;
                }
                else if (iDataIndex < iSectRoleIndex[3])
                {
                    iDataInx = iSectRoleIndex[3] - iDataIndex;
                }
                else if (iDataIndex < iSectRoleIndex[4])
                {
                    iDataInx = iSectRoleIndex[4] - iDataIndex;
                }
                else if (iDataIndex < iSectRoleIndex[5])
                {
                    iDataInx = iSectRoleIndex[5] - iDataIndex; 
                }
                m_DragUIData[iObjIndex].m_Sect = (ESect)(byte)m_SectTextData[iDataIndex][2];        //設置這個物件 Sect 是哪個門派
                m_DragUIData[iObjIndex].m_DataIndex = iDataIndex;
                m_DragUIData[iObjIndex].m_SectDataIndex = iDataInx;
                m_DragUIData[iObjIndex].m_MartialName = Text.Get((uint)(int)m_SectTextData[iDataIndex][0]);
                m_DragUIData[iObjIndex].m_MartialSpr = "ICON_0" + m_SectTextData[iDataIndex][1];
                // Init runs after the sect, indices, name and icon are set, and m_IsChooseBox is
                // set only after it.
                m_DragUIData[iObjIndex].Init();
                m_DragUIData[iObjIndex].m_IsChooseBox = true;
                m_DragUIData[iObjIndex].gameObject.SetActive(true);
            }

        }
        else
        {
            m_DragUIData[iObjIndex].gameObject.SetActive(false);
        }
    }
    #region Calculated 計算
    /// <summary>
    /// 計算滑動筆數
    /// </summary>
    /// <param name="iUshort">Sect.RoleID 數量</param>
    /// <returns></returns>
    private int Calculated(List<byte> iUshort)
    {
        // Ceiling of the ID count over eight: 0 gives 0, 8 gives 1, 9 gives 2.
        if (iUshort.Count % 8 == 0) return (iUshort.Count / 8);
        else return (iUshort.Count / 8) + 1;
    }
    #endregion
    /// <summary>
    /// Returns the live list field for the sect at display position iSect, so changes to the result
    /// change the stored IDs; a sequence value outside 1 to 6 yields a new empty list, and an iSect
    /// outside the array throws.
    /// </summary>
    public List<byte> OverviewData(int iSect)
    {
        List<byte> iOverviewData = new List<byte>();
        int iData = m_ShowSequence[iSect];
        switch (iData)
        {
            case 1: iOverviewData = m_ShingTianMenRoleID; break;   //馔天門
            case 2: iOverviewData = m_FengYunGuRoleID; break;   //風雲谷
            case 3: iOverviewData = m_WuJiYiGungRoleID; break;   //抹機一宮
            case 4: iOverviewData = m_DuLungJiauRoleID; break;   //屠隆教
            case 5: iOverviewData = m_ShiuanJianMenRoleID; break;   //玄劍門
            case 6: iOverviewData = m_OtherRoleID; break; //其他門派
        }
        return iOverviewData;
    }
    #region 送出增加俠客 SendAdd
    public void SendAddWarrior(ushort iID)
    {
        // A nonzero index from the warrior store means the hero is already held, so nothing is
        // sent.
        if (Singleton<Warrior>.Inst.GetWarriorIndex(iID) != 0)
        {
            D.Log("---------增加俠客: " + iID + " 已有-------------");
            return;
        }
        Packet iData = new Packet();
        iData.Add(iID);
        // The packet carries only the hero ID.
        ClientSocket.Send((byte)99, 31, iData);
    }
    #endregion
    #region 俠客位置 HeroInquire
    /// <summary>
    /// On a match, iIndex is the display position and iDataIndex the position inside that sect's
    /// list; with no match, both refs keep the caller's values.
    /// </summary>
    public void HeroInquire(uint iID, ref int iIndex, ref int iDataIndex)
    {
        bool isBreak = false;
        List<byte> iOverviewData;
        for (int i = 0; i < m_ShowSequence.Length; i++)
        {
            iOverviewData = OverviewData(i);
            for (int j = 0; j < iOverviewData.Count; j++)
            {
                // The lists store byte IDs, so iID is cast to byte before comparing; the first
                // match in display order wins.
                if (iOverviewData[j] == (byte)iID)
                {
                    iIndex = i;
                    iDataIndex = j;
                    isBreak = true;
                    D.Log("--------俠客: " + iID + "位置在: " + iIndex + "_" + iDataIndex + "--------");
                    return;
                }
            }
        }
        if (isBreak == false)
        {
            D.Log("--------找不到: " + iID + "--------");
        }
    }
    #endregion


    #region 按鈕事件
    /// <summary>
    /// 門派物品
    /// </summary>
    public void OnClick_ItemDetail()
    {
        // The item ID is the role ID offset by 42000, so role 15 gives 42015, truncated to ushort.
        ushort iItemID = (ushort)(42000 + m_UIRoleMoreInfo.m_RoleID);
        UIs.OpenUI<UIItemDetail>(iItemID);
    }
    #endregion
}
