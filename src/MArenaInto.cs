/*
 * Drives one arena entry panel in the lobby. UISet stores the table row, derives the required
 * roster size from the slot index, fills the name, board colour and picture, and calls m_IsOpenSW
 * to decide whether the entry is unlocked; that call also writes the lock reason. ShowRank
 * compares the last and current rank to get an index of 0, 1 or 2, which selects the arrow sprite
 * and colour from two parallel arrays and then formats the label. Click_Obj reads m_IsOpen and
 * m_ArenaKind, so it only acts after UISet has run.
 */
#pragma warning disable 1591, 0168, 0219

using System;
using UnityEngine;

/// <summary>競技場進入介面</summary>
public class MArenaInto : MonoBehaviour
{
    /// <summary>
    /// Ranks above this cap are shown as the cap followed by "+", so 10001 is shown as "10000+".
    /// </summary>
    private const ushort m_ShowMaxRank = 10000;                 // 顯示居上給分

    public UILabel m_ArenaName;                                 // 名稱(局數)
    /// <summary>
    /// The slot index passed to UISet indexes m_BoardKind directly, so only slots 0 to 2 have a
    /// colour.
    /// </summary>
    public UISprite m_ArenaBoard;                               // 稱號底(局數顏色)

    public UILabel m_ArenaRank;                                 // 排名顯示
    public UISprite m_RankPic;                                  // 升降排名或不動顯示

    public UITexture m_ArenaPic;                                // 高手頭貼(形象)

    public GameObject m_Lock;                                   // 解鎖顯示

    public UILabel m_Condition;                                 // 解鎖條件 - 隱藏

    // 存Activity ID
    private EActivityType e_SaveAvtivityKind;
    // 競技入口表格資料
    private ActivityData m_TableData;

    // 高手處使用競技場類型
    private int m_ArenaKind;

    // 是否解鎖
    private bool m_IsOpen;

    /// <summary>競技場名稱顏色(底框)</summary>
    Color32[] m_BoardKind =
    {
        new Color32(192,  145,100,  255),   // 銅
        new Color32(87,    80,147,  255),   // 銀
        new Color32(74,   132, 91,  255),   // 金
    };

    /// <summary>競技場排名顏色</summary>
    Color32[] m_Rank =
    {
        new Color32(215, 204, 89,   255),   // 不動
        new Color32(108, 252, 1,    255),   // 上升
        new Color32(252, 84, 84,    255),   // 下降
    };

    /// <summary>競技場排名圖檔</summary>
    string[] m_RankPicName =
    {
        "ICON_125",
        "ICON_126",
        "ICON_127"
    };

    /// <summary>競技場模式名稱</summary>
    uint[] m_ModeName =
    {
        //1V1
        80015,
        //2V2
        80016,
        //3V3
        80017
    };

    /// <summary>競技場索引排名</summary>
    enum ERank : int
    {
        /// <summary>
        /// ShowRank uses this same 0, 1, 2 order as plain ints to index m_Rank and m_RankPicName,
        /// so these three arrays must stay aligned.
        /// </summary>
        RankSame,   // &0
        RankUp,     // &1
        RankDowm,   // &2
    }

    /// <summary>未開啟禁用顏色(開啟返回白色)</summary>
    Color32 m_CloseState(bool iIsSW)
    {
        // Unlocked entries keep an untinted picture, and locked ones get a flat grey tint.
        if (iIsSW)
            return Color.white;

        return new Color32(100, 100, 100, 255);
    }

    /// <summary>初始資料呈現</summary>
    public void UISet(byte iKind, ActivityData iData)
    {
        // 拿取此物件表格資料
        m_TableData = iData;

        // 尋找競技場類型(1V1 = 3, 2V2 = 6, 3V3 = 9)
        m_ArenaKind = (iKind + 1) * 3;

        // 競技場名稱
        m_ArenaName.text = Text.Get(iData.name);

        // 競技場模式顏色
        m_ArenaBoard.color = m_BoardKind[iKind];

        // 競技場模式形象
        TextureManager.Load(iData.PicID, m_ArenaPic);

        // 競技ID
        e_SaveAvtivityKind = (EActivityType)iData.Id;

        // 狀態儲存
        m_IsOpen = m_IsOpenSW(iData);

        // 未開啟禁用顏色
        m_ArenaPic.color = m_CloseState(m_IsOpen);

        // 開放關閉
        m_Lock.SetActive(!m_IsOpen);

        // The condition label is shown only while the entry is locked; m_IsOpenSW set its text
        // earlier in this same call.
        m_Condition.SetActive(!m_IsOpen);
    }

    /// <summary>解鎖判斷</summary>
    bool m_IsOpenSW(ActivityData iData)
    {
        // 活動開啟
        gameObject.SetActive(true);

        // 表單開啟資料
        if (iData.available == 0)
        {
            // 開啟條件資料呈現
            m_Condition.text = Text.Get(80053);
            // The checks run in order and the first one that fails sets the condition text, so a
            // row that is not available reports that before level or roster.
            return false;

        }

        // 判斷角色等級
        if (iData.requireLv > Singleton<Role>.Inst.roleData.level)
        {
            // The required level is inserted into the localized format string.
            m_Condition.text = string.Format(Text.Get(80048), iData.requireLv);

            return false;
        }

        // 角色數量不足
        if (Singleton<Warrior>.Inst.warriors.Count < m_ArenaKind)
        {
            // 開啟條件資料呈現
            m_Condition.text = Text.Get(80052);
            // m_ArenaKind was set in UISet before this runs, so slot 1 needs at least 6 warriors.
            return false;
        }

        return true;
    }

    // 我的名次
    public void ShowRank(ushort iLastRank, ushort iNowRank)
    {
        // 0 means no change, 1 means rising and 2 means falling; a smaller number is a better
        // rank, so last 12 and now 8 gives 1.
        int _saveRank = 0;

        #region 排名箭頭判斷
        if (iLastRank == iNowRank)
            _saveRank = 0;
        else if (iLastRank > iNowRank)
            _saveRank = 1;
        else if (iLastRank < iNowRank)
            _saveRank = 2;
        #endregion

        #region 名次顯示判斷

        // 顯示名次判斷
        if (_saveRank == 0 && iNowRank == 0)
        {
            // A current rank of 0 that equals the last rank is shown as a localized text instead
            // of the digit.
            m_ArenaRank.text = Text.Get(80039);
        }
        else if (iNowRank > m_ShowMaxRank)
        {
            // For example, 12000 is shown as "10000+".
            m_ArenaRank.text = m_ShowMaxRank + "+";
        }
        else
        {
            m_ArenaRank.text = iNowRank.ToString();
        }
        #endregion

        // 名次標誌圖抽換
        m_RankPic.spriteName = m_RankPicName[_saveRank];

        // 排名顏色
        m_ArenaRank.color = m_Rank[_saveRank];

        D.LogWarning(iLastRank + " " + iNowRank);
    }

    // 選擇進入競技場
    public void Click_Obj()
    {
        // 檢查解鎖
        if (!m_IsOpen)
        {
            // Locked entries ignore clicks; the lock reason is already shown through m_Condition.
            D.Log("未開放");
            return;
        }

        // Passes the roster size and the activity id to UIArena as its open parameters.
        UIs.OpenUI<UIArena>(m_ArenaKind, e_SaveAvtivityKind);
        D.Log("進入境技" + m_ArenaKind + "人模式");
    }
}
