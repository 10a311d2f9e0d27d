/*
 * Runs a two-page UI around one item, id 33057. The first page spends the item within a remaining
 * use count. The second page lists received entries from MTenshaDanData in a pooled scroll view,
 * with a one-click claim that sends a thank-you message. GetPageDetail is the central refresher:
 * tab clicks, the store, the leaderboard, closing and claim results all route through it to switch
 * pages, save the message and redraw labels, buttons and red points. Two GetEndTime timers are
 * polled in Update. One refreshes the use cooldown label, and the other ticks down entries and
 * drops expired ones. OnLoadComplete must run first, since it builds the tab buttons and timer
 * callbacks the other methods use.
 */
#define DEBUG_LEVEL_WARN
#define DEBUG_LEVEL_ERROR
using UnityEngine;
using System.Collections.Generic;
using System;

public class UITenshaDan : UIController
{
    /// <summary>
    /// Cap on displayed uses: the usable count shown is min(20, m_CanUseCount). SurplusTime shows
    /// its countdown only while m_CanUseCount is below this cap.
    /// </summary>
    const int m_MaxUseDanCount = 20;

    /// <summary>
    /// Indexed by the DanPage value cast to int, so element 0 is the Tensha page and element 1 is
    /// the HelpPower page.
    /// </summary>
    public GameObject[] m_GbjPages;

    public MTenshaPlayer m_PlayerTmp;

    public ushort m_OpenCount = 0;

    public UILabel m_LabMaxUse;
    public UILabel m_LabMaxItemCount1;
    public UILabel m_LabMaxItemCount2;
    public UILabel m_LabSurplusTime;
    public UILabel m_LabBtnTwentyUse;
    public GameObject m_GbjsHaveTenShaDan;
    public GameObject m_GbjsNoTenShaDan;
    public UIButton m_BtnUse = null;
    public UIButton m_BtnUseTwenty = null;

    public UIInput m_InputThankyou;
    /// <summary>
    /// Callback assigned in OnLoadComplete; it refreshes the countdown label only on the Tensha
    /// page.
    /// </summary>
    private GetEndTime m_EndTime = new GetEndTime(500);

    public UIScrollViewEx m_Scroview;
    /// <summary>
    /// Filled by the scroll view's InitGetComponent through ref. OnDrag indexes it by pooled object
    /// index, not by data index.
    /// </summary>
    private List<MTenshaPlayer> m_ListPlayerUI = new List<MTenshaPlayer>();
    private Transform m_ScroviewTrans;

    public UIButton m_BtnOneClickReceive;
    public UILabel m_LabOneClickReceive;
    private Color m_ColorOneClickReceive = new Color(0, 1, 0);

    /// <summary>
    /// Callback assigned in OnLoadComplete; it ticks entries only on the HelpPower page.
    /// GetPageDetail also calls it directly.
    /// </summary>
    private GetEndTime m_PlayersFanDanTimes = new GetEndTime(10000);
    public UILabel m_LabReceiveInfo;

    /// <summary>
    /// Thankyou is an alias of HelpPower (value 1). Start (2) is not a page: GetPageDetail treats
    /// it as a reset to Tensha.
    /// </summary>
    public enum DanPage
    {
        Tensha = 0,
        HelpPower,
        Start,
        Thankyou = HelpPower,
    }
    public DanPage m_Page;
    public DanPage Page
    {
        get { return m_Page; }
        set { m_Page = value; }
    }

    private bool m_IsWaitServer;

    private bool m_FanDanTip;
    /// <summary>
    /// Last saved thank-you text. SaveThankYou compares against it so unchanged text is not written
    /// again.
    /// </summary>
    public string m_SettingStr = string.Empty;

    /// <summary>
    /// Sized for two tabs. OnLoadComplete creates one per child of the GUI node, so that node needs
    /// exactly two children; index 1 gets a red-point rule right after.
    /// </summary>
    private TabBtn[] m_TabBtn = new TabBtn[2];

    /// <summary>
    /// Scroll view callback that binds data row iDataIndex to pooled row iObjIndex. Indices past
    /// the list's end hide the pooled row instead.
    /// </summary>
    public void OnDrag(int iDataIndex,int iObjIndex)
    {
        if (iDataIndex < Singleton<MTenshaDanData>.Inst.m_ListReciveDanData.Count)
        {
            m_ListPlayerUI[iObjIndex].gameObject.SetActive(true);
            m_ListPlayerUI[iObjIndex].SetData(Singleton<MTenshaDanData>.Inst.m_ListReciveDanData[iDataIndex]);
        }
        else
        {
            if (m_ListPlayerUI[iObjIndex].gameObject.activeSelf)
            {
                m_ListPlayerUI[iObjIndex].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Both timers are polled every frame; what runs when they fire is set in OnLoadComplete.
    /// </summary>
    void Update()
    {
        m_EndTime.TimeisUP();
        m_PlayersFanDanTimes.TimeisUP();
    }

    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();
        Vector3 tmpPos = m_PlayerTmp.transform.localPosition;

        m_InputThankyou.defaultText = Text.Get(2356);

        // Builds the pooled rows from m_PlayerTmp, sized to the current entry count, with OnDrag
        // as the fill callback.
        m_Scroview.InitGetComponent<MTenshaPlayer>(1, 7,
            new Vector2(600, 80), new Vector3(-112, 160, 0),
            Singleton<MTenshaDanData>.Inst.m_ListReciveDanData.Count, m_PlayerTmp.transform,
            OnDrag, ref m_ListPlayerUI);

        for (int i = 0; i < m_Scroview.transform.childCount; i++)
        {
            // Every pooled row gets a click listener that requests that player's detail info.
            m_Scroview.transform.GetChild(i).AddComponent<UIEventListener>().onClick = ClickFnaDanMan;
        }

        m_EndTime.m_Func = () =>
        {
            if (Page == DanPage.Tensha)
            {
                SurplusTime();
            }
        };

        // Each entry's MinusTime runs, and entries that report true are gathered for removal. They
        // are removed in a second loop, because removing from the list during its own foreach
        // would throw. After a removal the scroll view is fully reinitialized; otherwise only its
        // data count is refreshed.
        m_PlayersFanDanTimes.m_Func = () =>
        {
            if (Page != DanPage.HelpPower)
            {
                return;
            }
            byte removeCount = 0;
            MTenshaDanData.ReceiveDanData[] tmpaa = Singleton<MTenshaDanData>.Inst.m_ListReciveDanData.ToArray();

            List<MTenshaDanData.ReceiveDanData> removeList = new List<MTenshaDanData.ReceiveDanData>();

            foreach (MTenshaDanData.ReceiveDanData i in Singleton<MTenshaDanData>.Inst.m_ListReciveDanData)
            {
                if (i.MinusTime())
                {
                    removeList.Add(i);
                    removeCount++;
                }
            }
            if (removeCount > 0)
            {
                foreach (MTenshaDanData.ReceiveDanData removeI in removeList)
                {
                    Singleton<MTenshaDanData>.Inst.m_ListReciveDanData.Remove(removeI);
                }
                m_Scroview.RsInit(Singleton<MTenshaDanData>.Inst.m_ListReciveDanData.Count);
            }
            else
            {
                m_Scroview.ReSetDataCount(Singleton<MTenshaDanData>.Inst.m_ListReciveDanData.Count);
            }
        };
        //初始化
        UILabel lab = m_GbjsHaveTenShaDan.FindChild("Object1/Lab_1").GetComponent<UILabel>();
        // Both the "have" and "have none" panels show the same item's name, rarity color and icon.
        lab.text = Text.Get(Data.Inst.itemData[33057].name);
        ItemUtil.SetItemLabelColor(lab, Data.Inst.itemData[33057], true);
        m_GbjsHaveTenShaDan.FindChild("Object1/ItemFrameObj").GetComponent<UIItemFrame>().SetCommonInfoItem((ushort)33057,
            true);

        lab = m_GbjsNoTenShaDan.FindChild("Object1/Lab_1").GetComponent<UILabel>();
        lab.text = Text.Get(Data.Inst.itemData[33057].name);
        ItemUtil.SetItemLabelColor(lab, Data.Inst.itemData[33057], true);
        m_GbjsNoTenShaDan.FindChild("Object1/ItemFrameObj").GetComponent<UIItemFrame>().SetCommonInfoItem((ushort)33057,
            true);

        Transform guiTrans = transform.Find("BackplaneObject1/Slide/Object01/GUI");
        for (int i = 0; i < guiTrans.childCount; i++)
        {
            m_TabBtn[i] = new TabBtn(guiTrans.GetChild(i).gameObject);
            guiTrans.GetChild(i).gameObject.GetComponent<UIPlayAnimation>().Play(true);
            guiTrans.GetChild(i).gameObject.GetComponent<UIPlayAnimation>().Play(false);
        }
        // Red point for the second tab: shown when fewer than 100 have been received and at least
        // one entry is waiting.
        m_TabBtn[1].m_RedFunc = () =>
        {
            if (Singleton<MTenshaDanData>.Inst.m_HaveReceivedDanCount < 100 && 
                Singleton<MTenshaDanData>.Inst.m_ListReciveDanData.Count > 0)
                return true;
            return false;
        };
        // Start resets every page and tab, then opens Tensha.
        GetPageDetail(DanPage.Start, true);
    }

    /// <summary>
    /// Requests fresh data (22/24) and brings the main UI forward with no "previous" back path. It
    /// also closes chat and friends if open, and checks guide lesson 112.
    /// </summary>
    protected override void OnOpenUI(Boolean callByPrevius, params object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);

        ClientSocket.Send(22, 24, true, true);

        UIMain tmpmain = UIs.GetUI<UIMain>();
        UIChat tmpchat = UIs.GetUI<UIChat>();

        tmpmain.havePrevious = false;
        if (!tmpmain.gameObject.activeSelf)
        {
            UIs.OpenUI<UIMain>();
        }
        if (tmpchat.m_IsUIOpen)
        {
            tmpchat.Close_OnClick();
        }
        if (UIs.Visible<UIFriends>())
        {
            UIs.CloseUI<UIFriends>();
        }
        UIs.GetUI<UIMain>().UpdataUI(true, true);
        Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(112, 0);
    }

    public void ClickFnaDanMan(GameObject iGbj)
    {
        MTenshaPlayer uiPlayer = iGbj.GetComponent<MTenshaPlayer>();

        // The pooled row's m_id selects whose detail info is requested.
        Singleton<Friends>.Inst.SendGetDetailInfo(uiPlayer.m_id, EOpeningUI.DaDoo, ETeamKind.Non); 
    }

    /// <summary>
    /// Restores the main UI's back path, resets to the first page (which also saves the message)
    /// and clears the tip before closing.
    /// </summary>
    public void OnClickCloseUI()
    {
        UIMain tmpmain = UIs.GetUI<UIMain>();
        tmpmain.havePrevious = true;
        tmpmain.UpdataUI(true, true);
        GetPageDetail(DanPage.Start, true);

        Singleton<MTenshaDanData>.Inst.GetDanTip(false);

        UIs.CloseUI<UITenshaDan>();
        m_OpenCount = 0;
    }

    /// <summary>
    /// With iGoPage true, switches the visible page and saves the message. With false, it only
    /// redraws iPage's content and leaves Page unchanged. Start becomes Tensha, so the Tensha
    /// branch below draws the reset page. Red points are refreshed at the end in every case.
    /// </summary>
    public void GetPageDetail(DanPage iPage, Boolean iGoPage = true)
    {
        //get memory mydata tenShaDanString
        m_SettingStr = Singleton<Setting>.Inst.accounts[Singleton<Setting>.Inst.accounts.Count - 1].m_TenShaDanString;
        if (m_SettingStr != string.Empty)
        {
            m_InputThankyou.value = m_SettingStr;
        }

        if (iGoPage)
        {
            if (iPage == DanPage.Start)
            {
                //init
                for (int i = 0; i < m_GbjPages.Length; i++)
                {
                    m_GbjPages[i].SetActive(false);
                    m_TabBtn[i].Play(false);
                }
                Page = DanPage.Tensha;
                iPage = DanPage.Tensha;
                m_GbjPages[(int)Page].SetActive(true);
                m_TabBtn[(int)Page].Play(true);
            }
            else
            {
                // Visuals change only when the page differs, but Page is assigned either way.
                if (Page != iPage)
                {
                    m_TabBtn[(int)Page].Play(false);
                    m_GbjPages[(int)Page].SetActive(false);
                    m_GbjPages[(int)iPage].SetActive(true);
                    m_TabBtn[(int)iPage].Play(true);
                }
                Page = iPage;
            }
            SaveThankYou();
        }

        string tmpHaveTenShaDan = string.Format(Text.Get(218), Singleton<Bag>.Inst.GetItemCount(33057));      

        if ((int)iPage == (int)DanPage.Tensha)
        {
            if (Singleton<Bag>.Inst.GetItemCount(33057) > 0)
            {
                m_GbjsNoTenShaDan.SetActive(false);
                m_GbjsHaveTenShaDan.SetActive(true);

                // Label shows min(remaining uses, owned). For example, 12 uses and 5 owned gives
                // 5, the count OnClickUseTenshadan sends for the bulk button.
                m_LabBtnTwentyUse.text = string.Format(Text.Get(520), Mathf.Min( 
                    Singleton<MTenshaDanData>.Inst.m_CanUseCount, 
                    Singleton<Bag>.Inst.GetItemCount(33057)));

                m_LabMaxItemCount1.text = tmpHaveTenShaDan;

                m_LabMaxUse.text = string.Format(Text.Get(521), Mathf.Min(m_MaxUseDanCount, 
                    Singleton<MTenshaDanData>.Inst.m_CanUseCount));

                // Both use buttons are disabled once no uses remain. When they are enabled, the
                // bag count is checked again on click.
                if(Mathf.Min(m_MaxUseDanCount, 
                    Singleton<MTenshaDanData>.Inst.m_CanUseCount) <= 0){
                    m_BtnUse.isEnabled = false;
                    m_BtnUseTwenty.isEnabled = false;
                }else{
                    m_BtnUse.isEnabled = true;
                    m_BtnUseTwenty.isEnabled = true;
                }
            }
            else
            {
                m_GbjsHaveTenShaDan.SetActive(false);
                m_GbjsNoTenShaDan.SetActive(true);

                m_LabMaxItemCount2.text = tmpHaveTenShaDan;
            }
        }
        else if (iPage == DanPage.HelpPower)
        {
            // One-click claim is enabled, with a green label, only while at least one entry is
            // listed; otherwise it is white.
            bool tmpBtnAble = false;
            if (Singleton<MTenshaDanData>.Inst.m_ListReciveDanData.Count > 0)
                tmpBtnAble = true;
            m_BtnOneClickReceive.isEnabled = tmpBtnAble;
            if (tmpBtnAble)
            {
                m_LabOneClickReceive.color = m_ColorOneClickReceive;
            }
            else
            {
                m_LabOneClickReceive.color = Color.white;
            }
            // Runs the tick callback at once so expired entries are pruned and the list count is
            // fresh when the page opens.
            m_PlayersFanDanTimes.m_Func();
            m_LabReceiveInfo.text = string.Format(Text.Get(2358), 
                Singleton<MTenshaDanData>.Inst.m_HaveReceivedDanCount);
        }
        UpdateRedPoint();
    }

    public void OnClickTenShaPage()
    {
        // The tab is re-highlighted even when already on this page, but the page reload is skipped
        // then.
        m_TabBtn[0].Play(true);
        if (Page == DanPage.Tensha)
        {
            return;
        }
        GetPageDetail(DanPage.Tensha, true);
    }

    public void OnClickHelpPage()
    {
        m_TabBtn[1].Play(true);
        if (Page == DanPage.HelpPower)
        {
            return;
        }
        GetPageDetail(DanPage.HelpPower, true);
    }

    /// <summary>
    /// Leaderboard and store both send their request, update the main UI and then return this UI to
    /// the Tensha page.
    /// </summary>
    public void OnclickLeaderboard()
    {
        Singleton<Leaderboard>.Inst.Send_Leaderboard(Leaderboard.RankInfo.TenshaDan);
        UIs.GetUI<UIMain>().UpdataUI(false, true);
        GetPageDetail(DanPage.Tensha, true);
    }

    public void OnClickStore()
    {
        UIs.OpenUI<UIMall>();
        UIs.GetUI<UIMain>().UpdataUI(false, true);
        GetPageDetail(DanPage.Tensha, true);
    }

    /// <summary>
    /// Checks in order: uses left, bag space, item owned. The last character of the clicked
    /// button's name picks the count: '1' sends 1, and '2' sends min(uses, owned), e.g. 8 uses and
    /// 3 owned gives 3. Any other character resends the previous m_UseCount. The count goes out as
    /// one byte in request 22/23.
    /// </summary>
    public void OnClickUseTenshadan()
    {
        if (Singleton<MTenshaDanData>.Inst.m_CanUseCount < 1)
        {
            D.Log("使用次數不足");        
            return;
        }

        if (Singleton<Bag>.Inst.IsBagFull())
        {
            Singleton<Bag>.Inst.ShowCheckBagFull(Bag.EExpandBagType.ByStageInfo);
            return;
        }

        if (Singleton<Bag>.Inst.GetItemCount(33057) == 0)
        {
            return;
        }
        char lastBtnStatus = UIEventTrigger.current.name[UIEventTrigger.current.name.Length-1];
        byte tmpUseCount = 0;
        switch (lastBtnStatus)
        {
            case '1':
                Singleton<MTenshaDanData>.Inst.m_UseCount = 1;
                break;
            case '2':
                Singleton<MTenshaDanData>.Inst.m_UseCount = (byte)Mathf.Min
                    (Singleton<MTenshaDanData>.Inst.m_CanUseCount,Singleton<Bag>.Inst.GetItemCount(33057));
                break;
        }
        Packet tmpP = Packet.GetTemp();
        tmpP.Add(Singleton<MTenshaDanData>.Inst.m_UseCount);
        ClientSocket.Send(22, 23, tmpP, true, true);
       
    }

    /// <summary>
    /// Sums item counts over all listed entries. If the sum reaches the daily limit, for example 3
    /// + 4 + 5 = 12 against a limit of 10, a confirm dialog opens first with the sum as its
    /// parameter. Otherwise the claim is sent directly.
    /// </summary>
    public void OnClickOneKeyGetDan()
    {
        if (Singleton<Bag>.Inst.IsBagFull())
        {
            Singleton<Bag>.Inst.ShowCheckBagFull(Bag.EExpandBagType.ByStageInfo);
            return;
        }
        if (Singleton<MTenshaDanData>.Inst.m_ListReciveDanData.Count < 1)
        {
            return;
        }

        int tmpAllReceiveCount = 0;
        for (int i = 0; i < Singleton<MTenshaDanData>.Inst.m_ListReciveDanData.Count; i++)
		{
            tmpAllReceiveCount += Singleton<MTenshaDanData>.Inst.m_ListReciveDanData[i].m_ItemCount;
		}

        if (tmpAllReceiveCount >= Singleton<MTenshaDanData>.Inst.CanReceivebyDay)
        {
            UIs.OpenUI<UICheckBox>(new object[]{Text.Get(2348),
                    string.Format(Text.Get(2363),Singleton<MTenshaDanData>.Inst.CanReceivebyDay),
                    Text.Get(111),Text.Get(112),
                    string.Empty,
                    new UICheckBox.CheckCallback(CheckDanshaDanCount),tmpAllReceiveCount});
        }
        else
        {
            protocol_22_25();
        }
    }

    public void OnClickRecoverMessage()
    {
        m_InputThankyou.value = Text.Get(2356);
    }

    /// <summary>
    /// Writes only non-empty text that differs from the cached value into the last account, then
    /// saves the settings.
    /// </summary>
    void SaveThankYou()
    {
        if (m_InputThankyou.value!= string.Empty && m_InputThankyou.value != m_SettingStr)
        {
            Singleton<Setting>.Inst.accounts[Singleton<Setting>.Inst.accounts.Count - 1].m_TenShaDanString = m_InputThankyou.value;
            Singleton<Setting>.Inst.Save();
            m_SettingStr = m_InputThankyou.value;
        }
    }

    /// <summary>
    /// Saves first, then sends the message. Empty input falls back to the default text set in
    /// OnLoadComplete.
    /// </summary>
    void protocol_22_25()
    {
        SaveThankYou();

        Packet tmpPck = Packet.GetTemp();

        string tmpThankyou = m_InputThankyou.value == string.Empty?m_InputThankyou.defaultText:m_InputThankyou.value;
        tmpPck.Add(tmpThankyou);

        ClientSocket.Send(22, 25, tmpPck, true, true);
    }

    /// <summary>
    /// Closes the dialog; only a True result sends the claim.
    /// </summary>
    public void CheckDanshaDanCount(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        int tmpCount = (int)param;
        switch (result)
        {
            case UICheckBox.ECheckResult.True:
                protocol_22_25();
                break;
            case UICheckBox.ECheckResult.False:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows a message, empties the entry list and rebuilds the scroll view from zero. It sets
    /// m_ExcessTime to one day before the local clock, then redraws the HelpPower page without
    /// switching pages.
    /// </summary>
    public void GetDanReward()
    {
        UIs.AddCenterMessage(Text.Get(2362), false);
        Singleton<MTenshaDanData>.Inst.m_ListReciveDanData.Clear();
        m_Scroview.RsInit(Singleton<MTenshaDanData>.Inst.m_ListReciveDanData.Count);
        Singleton<MTenshaDanData>.Inst.m_ExcessTime = DateTime.Now.AddDays(-1);
        GetPageDetail(DanPage.HelpPower);
    }

    /// <summary>
    /// Each tab runs its own rule. The first tab has none, so its red point stays as the TabBtn
    /// constructor set it.
    /// </summary>
    void UpdateRedPoint()
    {
        for (int i = 0; i < m_TabBtn.Length; i++)
        {
            m_TabBtn[i].Redpoint();
        }
    }

    /// <summary>
    /// Shows mm:ss until m_ServerSurplusTime while uses are under the cap. Only Minutes and Seconds
    /// are printed, so 1 h 5 min 30 s shows as 05:30. The activeSelf checks skip SetActive when the
    /// state already matches.
    /// </summary>
    public void SurplusTime()
    {
        if (Singleton<MTenshaDanData>.Inst.m_ServerSurplusTime >= Singleton<Role>.Inst.serverDateTime &&
            Singleton<MTenshaDanData>.Inst.m_CanUseCount < m_MaxUseDanCount)
        {
            if (!m_LabSurplusTime.gameObject.activeSelf)
            {
                m_LabSurplusTime.gameObject.SetActive(true);
            }
            TimeSpan Datanow = Singleton<MTenshaDanData>.Inst.m_ServerSurplusTime - Singleton<Role>.Inst.serverDateTime;

            m_LabSurplusTime.text = Text.Get(522) + string.Format("{0:00}:{1:00}", Datanow.Minutes, Datanow.Seconds);
        }
        else
        {
            if (m_LabSurplusTime.gameObject.activeSelf)
            {
                m_LabSurplusTime.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Wraps one tab: it finds its child nodes by fixed paths under "Animation" and starts with the
    /// red point hidden.
    /// </summary>
    class TabBtn
    {
        public delegate bool RedPoint();
        public RedPoint m_RedFunc = null;

        public Animation m_Ani = null;
        public UISprite m_BG = null;
        private UILabel m_Lab = null;
        private UISprite m_SpRedPoint = null;
        private UIButton m_Btn = null;
        public TabBtn(GameObject iGbj)
        {
            m_BG = iGbj.FindChild("Animation/Background").GetComponent<UISprite>();
            m_Ani = iGbj.FindChild("Animation").GetComponent<Animation>();
            m_Lab = iGbj.FindChild("Animation/Label").GetComponent<UILabel>();
            m_SpRedPoint = iGbj.FindChild("Animation/Background/Sprite_ChatTip").GetComponent<UISprite>();

            m_Btn = iGbj.GetComponent<UIButton>();
            m_SpRedPoint.gameObject.SetActive(false);
        }

        /// <summary>
        /// Without a rule, the red point keeps its current visibility.
        /// </summary>
        public void Redpoint()
        {
            if (m_RedFunc == null)
                return;
            if (m_RedFunc.Invoke())
            {
                m_SpRedPoint.gameObject.SetActive(true);
            }
            else
            {
                m_SpRedPoint.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Selected and unselected states differ in the normal sprite and the label size. The hover
        /// sprite is the same in both.
        /// </summary>
        public void Play(bool iIsPlay)
        {
            if (iIsPlay)
            {
                m_Btn.normalSprite = "Backplane_032";
                m_Btn.hoverSprite = "Backplane_032";
                m_Lab.fontSize = 25;
            }
            else
            {
                m_Btn.normalSprite = "Backplane_032_A";
                m_Btn.hoverSprite = "Backplane_032";
                m_Lab.fontSize = m_MaxUseDanCount;
            }
        }
    } 
}
