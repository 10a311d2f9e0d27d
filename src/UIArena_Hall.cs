/*
 * Runs the arena lobby. On load it reads the arena rows from CArenaData and clones one entry panel
 * per row, 300 units apart. Opening with an arenastore link goes straight to the arena shop view;
 * otherwise it requests rank data. Each rank reply lowers a pending counter, and once the counter
 * reaches zero EveryOpenUp fills each entry with its table row and rank. Click_Back and OnCloseUI
 * restore the lobby widgets that the shop view hid.
 */
#pragma warning disable 1591, 0168

using System;
using System.Collections.Generic;
using UnityEngine;

// 競技場大廳
public class UIArena_Hall : UIController
{
    private const ushort m_ObjXDistance = 300;                                      // 物件间距
    /// <summary>
    /// Read from the table on every use; m_IntoObjArray is sized from the same table on load, so
    /// the two counts agree.
    /// </summary>
    byte m_ObjCount { get { return (byte)Singleton<CArenaData>.Inst.CatchTableData().Count; } }       // 物件數量

    public GameObject m_IntoObj;                    // 入口面板                                
    private GameObject[] m_IntoObjArray;

    public GameObject m_MallBak;
    public UILabel m_Title;

    public GameObject m_PoolBtnObj;
    public GameObject m_MallBtnObj;

    public BoxCollider m_Collection;


    private SArenaRankData[] m_RankData;                    // 競技場排名

    private List<ActivityData> m_TableData;                 // 競技場表格資料
    /// <summary>
    /// Rank requests still waiting for a reply; zero means every reply has arrived.
    /// </summary>
    private byte m_SaveSendProtocolCount;                   // 計算發送的競技場排名資訊封包量

    #region 與 UIMain連結用參數

    private UIMain m_UImain;
    private UIPanel m_MainPanel;

    #endregion

    private EUILink e_StoreKind;

    /// <summary>Load完成</summary>
    protected override void OnLoadComplete()
    {
        m_UImain = UIs.GetUI<UIMain>();
        m_MainPanel = m_UImain.GetComponent<UIPanel>();

        // 初始化
        m_TableData = Singleton<CArenaData>.Inst.CatchTableData();
        m_IntoObjArray = new GameObject[m_TableData.Count];

        // 介面物件複製
        Objins(m_IntoObj, m_ObjCount);
        base.OnLoadComplete();
    }

    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        // The value is tested as EUILink but unboxed through byte, which works only while the
        // enum's underlying type is byte.
        if (paramList != null && paramList.Length > 0 && paramList[0] is EUILink)
        {
            e_StoreKind = (EUILink)(byte)paramList[0];
            if (e_StoreKind != EUILink.arenastore)
                Click_Back();
            // Opened from an arenastore link, the lobby shows the shop view at once.
            Click_Arena_Mall();
        }
        else
        {
            // Only the plain lobby path requests rank data; the entries are filled when the
            // replies arrive.
            Singleton<CArenaData>.Inst.SendProtocol_31_006(0); //查詢資料
            e_StoreKind = EUILink.None;
            m_Title.text = Text.Get(80040);            //競技場
        }

        // 初始化起始登入的場景編號(離開競技場回到大廳用)
        Singleton<CArenaData>.Inst.m_ScenesID = Singleton<Stage>.Inst.stageId;

        UIs.GetUI<UIMain_interface>().TopStatus(4);

        base.OnOpenUI(callByPrevius, paramList);

        Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.IntoDaDou_03_MoveToNPC);
        Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.IntoDaDou_07_Confrim);
    }

    protected override bool OnCloseUI(object[] paramList)
    {
        m_Title.text = Text.Get(80040);            //競技場

        // Restores the widgets the shop view hid, so the next open starts from the lobby layout.
        m_MallBak.SetActive(false);
        m_Collection.enabled = true;
        m_PoolBtnObj.SetActive(true);
        m_MallBtnObj.SetActive(true);

        return base.OnCloseUI(paramList);
    }

    /// <summary>取得競技場列表資訊</summary>
    void CatchTableData()
    {
        #region 取得競技場表格資料

        for (byte _i = 1; _i <= Singleton<Data>.Inst.m_DactivityData.Count; _i++)
        {
            if (!Singleton<Data>.Inst.m_DactivityData.ContainsKey(_i))
                return;

            ActivityData _savedata = Singleton<Data>.Inst.m_DactivityData[_i];

            if (Singleton<Data>.Inst.m_DactivityData[_i].activityKind == EActivityTag.Arena)
                m_TableData.Add(_savedata);
        }
        #endregion
    }

    /// <summary>物件複製成多個出來</summary>
    void Objins(GameObject iObj, byte iCount)
    {
        // The template stays hidden; only its clones are used as entries.
        iObj.SetActive(false);

        // 生成數量(0, 1, 2...)
        for (byte _i = 0; _i < iCount; _i++)
        {
            m_IntoObjArray[_i] = NGUITools.AddChild(iObj.transform.parent.gameObject, iObj);
            // Entry i sits 300 times i to the right of the template, so the third entry is at
            // +600.
            m_IntoObjArray[_i].transform.localPosition = new Vector2(iObj.transform.localPosition.x + m_ObjXDistance * _i, iObj.transform.localPosition.y);
        }
    }

    /// <summary>競技場入口設定及解鎖判定</summary>
    public void EveryOpenUp()
    {
        // 入口物件複製判定
        for (byte _i = 0; _i < m_IntoObjArray.Length; _i++)
        {
            // Each entry is hidden first and is shown again by UISet through m_IsOpenSW. The loop
            // stops at the first slot that has no table row or no rank data, leaving that slot and
            // any later ones hidden.
            m_IntoObjArray[_i].SetActive(false);
            
            // 競技場模式總數檢查(1V1、2V2、3V3)
            if (m_TableData.Count < _i + 1)
                return;

            // 排名資料數量檢查(1V1 / 2V2/ 3V3)
            m_RankData = Singleton<CArenaData>.Inst.m_RankData;
            if (m_RankData == null || m_RankData.Length < _i + 1)
                return;

            // 競技場模式資料設定及解鎖判定
            m_IntoObjArray[_i].GetComponent<MArenaInto>().UISet(_i, m_TableData[_i]);

            // 排名資料
            m_IntoObjArray[_i].GetComponent<MArenaInto>().ShowRank(m_RankData[_i].m_LastRank, m_RankData[_i].m_NowRank);
        }
    }

    // 發送Protocol查詢排名(31行篇)
    void SendProtocol_31_006()
    {
        Packet iPacket = new Packet();

        // 發送協定數量
        for (byte _i = 0; _i < m_ObjCount; _i++)
        {
            iPacket.Add((byte)(_i + 1));    // 1V1 / 2V2/ 3V3
            iPacket.Add((byte)2);           // 競技場
            ClientSocket.Send(31, 6, iPacket);
            D.Log("C:31_6 <競技場-取得資訊> +競技索引:" + (_i + 1) + " +kind: 2");

            // 計算發送次數
            m_SaveSendProtocolCount++;
        }
    }

    // 計算回傳排名資料
    public void ProtocolBack_31_006()
    {
        // 檢查數量判定式開啟
        if (m_SaveSendProtocolCount > 0)
            m_SaveSendProtocolCount--;

        // 等於所有封包數量
        if (m_SaveSendProtocolCount > 0)
            return;

        // Reached only when the counter is zero; with three requests sent, only the third reply
        // refreshes the entries.
        m_RankData = Singleton<CArenaData>.Inst.m_RankData;

        // 設定所有欄位資料
        EveryOpenUp();
    }

    public void Click_Back()
    {
        //点右上角叉叉的时候 

        UisStack();

        // Closing a shop that was opened from inside the lobby only returns to the lobby.
        if (UIs.GetUI<UIMall>() != null && UIs.Visible<UIMall>() && e_StoreKind != EUILink.arenastore)
        {
            UIs.CloseUI<UIMall>();
            m_Title.text = Text.Get(80040);            //競技場
            m_MallBak.SetActive(false);
            m_Collection.enabled = true;
            m_PoolBtnObj.SetActive(true);
            m_MallBtnObj.SetActive(true);
            return;
        }
        else if (e_StoreKind == EUILink.arenastore)
        {
            // When the lobby was opened for the arena store, back closes the shop and then the
            // lobby as well.
            UIs.CloseUI<UIMall>();
            m_Title.text = Text.Get(80040);            //競技場
            m_MallBak.SetActive(false);
            m_Collection.enabled = true;
            m_PoolBtnObj.SetActive(true);
            m_MallBtnObj.SetActive(true);
        }

        UIs.GetUI<UIMain_interface>().TopStatus(3);
        // 發送封包計數器歸零(關閉)
        m_SaveSendProtocolCount = 0;
        // The counter was cleared just before this, so a reply that arrives late finds it at zero
        // and refreshes straight away.
        UIs.CloseUI<UIArena_Hall>();
        D.Log("關起來");
    }

    /// <summary>
    /// Rebuilds the stack entries so UIArena_Hall is pushed before the visible UIMall.
    /// </summary>
    void UisStack()
    {
        //判断UIstack里是否有UIMall
        if (UIs.GetUI<UIMall>() != null && UIs.Visible<UIMall>())
        {
            UIs.ClearUIStack(typeof(UIMall));
            UIs.AddUIStack(typeof(UIArena_Hall));
            UIs.AddUIStack(typeof(UIMall));
        }

    }

    public void Click_Arena_Pool()
    {
        UIs.OpenUI<UIArena_Pool>();
        D.Log("競技獎池");
    }

    public void Click_Arena_Mall()
    {
        // Ignored while the shop is already visible, so the widgets are not toggled twice.
        if (UIs.GetUI<UIMall>() != null && UIs.Visible<UIMall>())//判断使用是否正在打开商城界面
            return;

        UIs.ClearUIStack(name);
        m_Title.text = Text.Get(80014);
        m_MallBak.SetActive(true);

        m_Collection.enabled = false;
        m_PoolBtnObj.SetActive(false);
        m_MallBtnObj.SetActive(false);
        UIs.OpenUI<UIMall>((byte)5);

        D.Log("競技商城");
    }

    public void RookieGuide_Into3PVP()
    {
        // Clicks the first entry panel, which does nothing unless that entry is unlocked.
        m_IntoObjArray[0].GetComponent<MArenaInto>().Click_Obj();
    }
}
