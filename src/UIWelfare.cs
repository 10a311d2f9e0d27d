/*
 * Drives a six-tab rewards panel. Five tabs (Daily, Mission, FightUp, Levelup, Consume) share one
 * pooled scroll view, the Discount tab has its own, and m_CurrentType decides which Welfare list
 * OnSetData reads when either view asks for a row to be filled. OnLoadComplete has to run before
 * anything else, because MainPageGroup builds the tab and red-tip lists that UpdateUI,
 * MainPage_OnClick and the GetWelfare_ methods index by position. Clicking a reward checks a day
 * gate and a flag bit, then either sends the claim over the socket or opens UIBuyFrame. Update
 * rewrites the banner countdowns every frame, measured from the server start time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Panel controller. Tab order is fixed across the class: index 0 Daily, 1 Mission, 2 FightUp, 3
/// Levelup, 4 Consume, 5 Discount. This order matches Btn_1..Btn_6 and the positions in
/// m_MainPageList and m_MainPageTipList.
/// </summary>
public class UIWelfare : UIController
{
    public GameObject m_OpenServerUI;
    public GameObject m_BannerObj;
    public UILabel m_Lab_OpenServer;

    public GameObject m_FreeObj;
    public UIScrollViewEx m_FreeScrollView;
    public GameObject m_FreeTmpObj;
    public UIPanel m_FreeScrollViewPanel;
    /// <summary>
    /// Vertical step of the free list. It is passed as row spacing to InitGetComponent and reused
    /// as the per-row scroll offset in ReSetScrollViewPos, so changing it moves both together.
    /// </summary>
    public float m_FreeScrObj_Y = 127f;
    private const int m_ItemMax = 5;
    private const int m_MallDataItemMax = 6;
    /// <summary>
    /// Pooled row components for the five free tabs, filled by InitGetComponent and indexed by the
    /// object index in OnSetData.
    /// </summary>
    private List<MWelfare_Data> m_FreeScrollViewList = new List<MWelfare_Data>();

    public GameObject m_SpecialObj;
    public UIScrollViewEx m_SpecialScrollView;
    public GameObject m_SpecialTmpObj;
    private List<MWelfare_Data> m_SpecialScrollViewList = new List<MWelfare_Data>();
    /// <summary>
    /// Number passed to the special InitGetComponent. DiscountSoldOut indexes
    /// m_SpecialScrollViewList up to this bound, so it relies on the list holding at least this
    /// many rows.
    /// </summary>
    private int m_SpecialTmpCount = 15;
    public float m_SpecialScrObj_Y = 190f;
    /// <summary>
    /// Set once the first-run block of UpdateUI has completed; ReSetScrollViewPos does nothing
    /// until then.
    /// </summary>
    private bool m_IsInit = false;
    public bool m_IsTipOpen = false;
    /// <summary>
    /// Gate checked first in OnSetData for every tab, including Discount. It is still false while
    /// the free rows are being created, so any fill request at that point returns before the rows
    /// have had FreeInit.
    /// </summary>
    public bool m_IsFreeScrollView = false;
    private bool m_IsSpecialInit = false;
    /// <summary>
    /// Second gate for Discount rows. InitSpecialObj keeps it false while the special rows are
    /// created and sets it true afterwards.
    /// </summary>
    public bool m_IsSpecialScrollView = false;
    /// <summary>
    /// Id of the last claim actually sent by Send_Proto. Receive_SystemMessage matches events
    /// against it.
    /// </summary>
    private ushort m_CurrentWelfareID = 0;
    /// <summary>
    /// Id of the last clicked reward, from either WelfareReceive_OnClick or Discount_OnClick.
    /// DiscountSoldOut searches for it.
    /// </summary>
    private ushort m_WelfareID = 0;
    /// <summary>
    /// Server start date at the daily refresh hour; assigned in UpdateUI.
    /// </summary>
    private DateTime m_RefreshTime;

    /// <summary>
    /// Number of tab buttons MainPageGroup looks up, named Btn_1 to Btn_6.
    /// </summary>
    private const int m_MainPageMax = 6; 
    public GameObject m_MainPage;
    public List<GameObject> m_MainPageList = new List<GameObject>();
    public List<GameObject> m_MainPageTipList = new List<GameObject>();
    public EWelfareType m_CurrentType = EWelfareType.Daily;
    public UITexture m_Drawcard_Welfare;

    protected override void OnLoadComplete()
    {
        // Must run before UpdateUI, which reads m_MainPageList[0] and the tip lists this builds.
        MainPageGroup();
        BannerDaily_OnChange();
    }

    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        // The background texture is loaded only when none is assigned, so reopening the panel does
        // not load it again.
        if (m_Drawcard_Welfare.mainTexture == null)
        {
            TextureManager.Load("BG_8008", m_Drawcard_Welfare);
        }

        // Refreshes contents before the base class finishes opening.
        UpdateUI();
        base.OnOpenUI(callByPrevius, paramList);
    }

    public void UpdateUI()
    {
        // First-run setup: create both pooled scroll views, select the Daily tab and mark the
        // panel initialised.
        if (!m_IsInit)
        {
            m_CurrentType = EWelfareType.Daily;
            m_Lab_OpenServer.text = Text.Get(611021);
            DateTime serverStartTime = Singleton<Role>.Inst.serverStartTime;
            // Keeps the start date but replaces the time with the refresh hour. For example, a
            // start at 14:30 with a refresh hour of 5 gives 05:00 on that same day.
            m_RefreshTime = new DateTime(serverStartTime.Year, serverStartTime.Month, serverStartTime.Day, (int)Consts.DAILY_REFRESH_HOUR, 0, 0);

            // Creates the free-list rows from m_FreeTmpObj into m_FreeScrollViewList and registers
            // OnSetData as the fill callback. The loop below then runs FreeInit on every row it
            // produced.
            m_FreeScrollView.InitGetComponent(1, 7, new Vector2(0f, m_FreeScrObj_Y), new Vector3(0f, -25f, 0f), Singleton<Welfare>.Inst.m_DailyWelfareList.Count, m_FreeTmpObj.transform, OnSetData, ref m_FreeScrollViewList, null);
            for (int i = 0; i < m_FreeScrollViewList.Count; i++)
            {
                m_FreeScrollViewList[i].FreeInit();
            }

            m_FreeObj.SetActive(true);
            m_FreeScrollView.SetActive(true);

            // InitSpecialObj switches m_CurrentType to Discount while it builds its rows, which is
            // why the type is set back to Daily right after.
            InitSpecialObj();

            // Highlights the Daily button as the initial selection.
            GameObject obj = m_MainPageList[0].gameObject;
            UpdateColor(obj);

            m_CurrentType = EWelfareType.Daily;
            // Opens the gate so OnSetData now fills free rows.
            m_IsFreeScrollView = true;
            if (m_CurrentType != EWelfareType.Discount)
            {
                m_FreeScrollView.WelfareInit(Singleton<Welfare>.Inst.m_DailyWelfareList.Count);
            }
            else
            {
                m_SpecialScrollView.WelfareInit(Singleton<Welfare>.Inst.m_DiscountList.Count);
            }
            m_IsInit = true;
        }

        // Shows only the object and scroll view pair that belongs to the current tab. Runs on
        // every open, not just the first.
        if (m_CurrentType != EWelfareType.Discount)
        {
            m_FreeObj.SetActive(true);
            m_FreeScrollView.SetActive(true);
            m_SpecialObj.SetActive(false);
            m_SpecialScrollView.SetActive(false);
        }
        else
        {
            m_FreeObj.SetActive(false);
            m_FreeScrollView.SetActive(false);
            m_SpecialObj.SetActive(true);
            m_SpecialScrollView.SetActive(true);
        }

        // Order matters here. The scroll view is reset to the current list's length first, then
        // RedTip_SetActive runs last, so its call into ReSetScrollViewPos places the view after
        // WelfareInit has run.
        ReSetScrollOpenUI();
        Update_Money();
        RedTip_SetActive();
    }

    /// <summary>
    /// Fill callback shared by both scroll views. iDataIndex indexes the Welfare list chosen by
    /// m_CurrentType, and iObjIndex indexes the pooled rows. A row is filled and shown when data
    /// exists and hidden otherwise; for example, with 4 Daily entries a request for data index 5
    /// hides its row.
    /// </summary>
    private void OnSetData(int iDataIndex, int iObjIndex)
    {
        if (!m_IsFreeScrollView)
        {
            return;
        }

        if (m_CurrentType == EWelfareType.Daily)
        {
            if(iDataIndex < Singleton<Welfare>.Inst.m_DailyWelfareList.Count)
            {
                m_FreeScrollViewList[iObjIndex].SetData(Singleton<Welfare>.Inst.m_DailyWelfareList[iDataIndex], iDataIndex);
                m_FreeScrollViewList[iObjIndex].gameObject.SetActive(true);
            }
            else
            {
                m_FreeScrollViewList[iObjIndex].gameObject.SetActive(false);
            }
        }
        else if (m_CurrentType == EWelfareType.Mission)
        {
            if (iDataIndex < Singleton<Welfare>.Inst.m_MissionList.Count)
            {
                m_FreeScrollViewList[iObjIndex].SetData(Singleton<Welfare>.Inst.m_MissionList[iDataIndex], iDataIndex);
                m_FreeScrollViewList[iObjIndex].gameObject.SetActive(true);
            }
            else
            {
                m_FreeScrollViewList[iObjIndex].gameObject.SetActive(false);
            }
        }
        else if (m_CurrentType == EWelfareType.Levelup)
        {
            if (iDataIndex < Singleton<Welfare>.Inst.m_LevelUpList.Count)
            {
                m_FreeScrollViewList[iObjIndex].SetData(Singleton<Welfare>.Inst.m_LevelUpList[iDataIndex], iDataIndex);
                m_FreeScrollViewList[iObjIndex].gameObject.SetActive(true);
            }
            else
            {
                m_FreeScrollViewList[iObjIndex].gameObject.SetActive(false);
            }
        }
        else if (m_CurrentType == EWelfareType.FightUp)
        {
            if(iDataIndex < Singleton<Welfare>.Inst.m_FightingList.Count)
            {
                m_FreeScrollViewList[iObjIndex].SetData(Singleton<Welfare>.Inst.m_FightingList[iDataIndex], iDataIndex);
                m_FreeScrollViewList[iObjIndex].gameObject.SetActive(true);
            }
            else
            {
                m_FreeScrollViewList[iObjIndex].gameObject.SetActive(false);
            }
        }
        else if (m_CurrentType == EWelfareType.Consume)
        {
            if (iDataIndex < Singleton<Welfare>.Inst.m_ConsumeList.Count)
            {
                m_FreeScrollViewList[iObjIndex].SetData(Singleton<Welfare>.Inst.m_ConsumeList[iDataIndex], iDataIndex);
                m_FreeScrollViewList[iObjIndex].gameObject.SetActive(true);
            }
            else
            {
                m_FreeScrollViewList[iObjIndex].gameObject.SetActive(false);
            }
        }
        else if (m_CurrentType == EWelfareType.Discount)
        {
            // Discount rows need the special gate as well as the free gate checked above.
            if(!m_IsSpecialScrollView)
            {
                return;
            }

            if (iDataIndex < Singleton<Welfare>.Inst.m_DiscountList.Count)
            {
                m_SpecialScrollViewList[iObjIndex].SetData(Singleton<Welfare>.Inst.m_DiscountList[iDataIndex], iDataIndex);
                m_SpecialScrollViewList[iObjIndex].gameObject.SetActive(true);
            }
            else
            {
                m_SpecialScrollViewList[iObjIndex].gameObject.SetActive(false);
            }
        }
        else
        {
            D.Log(" 超出Enum for m_CurrentType ");
        }
    }

    /// <summary>
    /// Resizes the active scroll view to the element count of the list for m_CurrentType. Discount
    /// uses the special view; every other tab uses the free view.
    /// </summary>
    private void ReSetScrollOpenUI()
    {
        if (m_CurrentType == EWelfareType.Daily)
        {
            m_FreeScrollView.WelfareInit(Singleton<Welfare>.Inst.m_DailyWelfareList.Count);
        }
        else if (m_CurrentType == EWelfareType.Mission)
        {
            m_FreeScrollView.WelfareInit(Singleton<Welfare>.Inst.m_MissionList.Count);
        }
        else if (m_CurrentType == EWelfareType.Levelup)
        {
            m_FreeScrollView.WelfareInit(Singleton<Welfare>.Inst.m_LevelUpList.Count);
        }
        else if (m_CurrentType == EWelfareType.FightUp)
        {
            m_FreeScrollView.WelfareInit(Singleton<Welfare>.Inst.m_FightingList.Count);
        }
        else if (m_CurrentType == EWelfareType.Levelup)
        {
            m_FreeScrollView.WelfareInit(Singleton<Welfare>.Inst.m_LevelUpList.Count);
        }
        else if (m_CurrentType == EWelfareType.Consume)
        {
            m_FreeScrollView.WelfareInit(Singleton<Welfare>.Inst.m_ConsumeList.Count);
        }
        else if (m_CurrentType == EWelfareType.Discount)
        {
            m_SpecialScrollView.WelfareInit(Singleton<Welfare>.Inst.m_DiscountList.Count);
        }
    }
    
    /// <summary>
    /// Claim handler for free-tab rows. Claiming is allowed from the start of day Days-1 after the
    /// welfare server start. For example, with Days = 3 the claim opens at start plus two days;
    /// earlier clicks only show message 611058.
    /// </summary>
    public void WelfareReceive_OnClick(GameObject iObj)
    {
        m_WelfareID = iObj.GetComponent<MWelfare_Data>().m_WelfareID;
        MallEventData _data;
        Singleton<Data>.Inst.malleventData.TryGetValue(m_WelfareID, out _data);
        if(Singleton<Role>.Inst.serverDateTime >= Singleton<Welfare>.Inst.m_ServerStartTime.AddDays(_data.Days - 1))
        {
            Send_Proto(m_WelfareID);
        }
        else
        {
            UIs.AddCenterMessage(Text.Get(611058), false); ;
        }
    }

    /// <summary>
    /// Looks up the event by id in m_WelfareAllList. If the flag bit at its TagID is already set in
    /// the role's flag bytes, it shows 611060 and sends nothing.
    /// </summary>
    private void Send_Proto(ushort iID)
    {
        MallEventData mallEventData = Singleton<Welfare>.Inst.m_WelfareAllList.Find(delegate (MallEventData Item) { return Item.Id == iID; });
        if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (int)mallEventData.TagID))
        {
            UIs.AddCenterMessage(Text.Get(611060), false);
            return;
        }
        // Remembered before sending so Receive_SystemMessage can tell which event's rewards to
        // announce.
        m_CurrentWelfareID = iID;
        Packet iPacket = Packet.GetTemp();
        iPacket.Add(iID);
        // Packet holds just the ushort id.
        ClientSocket.Send(9, 56, iPacket, true, true);
    }

    #region 主畫面／＞切換位置 & 判斷主畫面項目
    /// <summary>
    /// For i = 0..5, finds Btn_(i+1), labels it with text 611022+i (Btn_1 gets 611022, Btn_6 gets
    /// 611027), hides its red tip and appends the button and tip. The appended position is the tab
    /// index used everywhere else.
    /// </summary>
    private void MainPageGroup()
    {
        for (int i = 0; i < m_MainPageMax; i++)
        {
            GameObject _Btn = Extension.FindChild(m_MainPage, "Btn_" + (i + 1)).gameObject;
            Extension.FindChild(_Btn, "Animation/Label").GetComponent<UILabel>().text = Text.Get((uint)(611022 + i));
            m_MainPageList.Add(_Btn);
            GameObject _Tip = Extension.FindChild(_Btn, "Animation/Sprite_ChatTip").gameObject;
            _Tip.SetActive(false);
            m_MainPageTipList.Add(_Tip);
        }
    }

    /// <summary>
    /// Tab switch by button name. Each case sets the type, resets the matching scroll view to its
    /// list length and refreshes that tab's tip with scrolling enabled. A name that matches no case
    /// keeps the previous type but still reruns the visibility and colour updates.
    /// </summary>
    public void MainPage_OnClick(GameObject iObj)
    {
        switch (iObj.name)
        {
            case "Btn_1":
                m_CurrentType = EWelfareType.Daily;
                m_FreeScrollView.RsInit(Singleton<Welfare>.Inst.m_DailyWelfareList.Count);
                GetWelfare_Daily(true);
                break;
            case "Btn_2":
                m_CurrentType = EWelfareType.Mission;
                m_FreeScrollView.RsInit(Singleton<Welfare>.Inst.m_MissionList.Count);
                GetWelfare_Mission(true);
                break;

            case "Btn_3":
                m_CurrentType = EWelfareType.FightUp;
                // Runs before the fighting list's count is read, so the reset uses whatever this
                // leaves in the list.
                Singleton<Welfare>.Inst.Hero_Fighting();
                m_FreeScrollView.RsInit(Singleton<Welfare>.Inst.m_FightingList.Count);
                GetWelfare_FightUp(true);
                break;
            case "Btn_4":
                m_CurrentType = EWelfareType.Levelup;
                m_FreeScrollView.RsInit(Singleton<Welfare>.Inst.m_LevelUpList.Count);
                GetWelfare_LevelUp(true);
                break;
            case "Btn_5":
                m_CurrentType = EWelfareType.Consume;
                m_FreeScrollView.RsInit(Singleton<Welfare>.Inst.m_ConsumeList.Count);
                GetWelfare_Consume(true);
                break;
            case "Btn_6":
                m_CurrentType = EWelfareType.Discount;

                // Setting the flag before GetWelfare_Discount is what makes the Discount tip
                // disappear on the first visit; later visits skip both steps.
                if (!Singleton<Welfare>.Inst.m_IsDiscountTip)
                {
                    Singleton<Welfare>.Inst.m_IsDiscountTip = true;
                    GetWelfare_Discount();
                }
                m_SpecialScrollView.RsInit(Singleton<Welfare>.Inst.m_DiscountList.Count);
                break;
        }

        if (m_CurrentType != EWelfareType.Discount)
        {
            m_SpecialObj.SetActive(false);
            m_SpecialScrollView.SetActive(false);
            m_FreeObj.SetActive(true);
            m_FreeScrollView.SetActive(true);
        }
        else
        {
            m_FreeObj.SetActive(false);
            m_FreeScrollView.SetActive(false);
            m_SpecialObj.SetActive(true);
            m_SpecialScrollView.SetActive(true);
        }

        UpdateColor(iObj);
    }

    /// <summary>
    /// Marks the selected tab, matched by name, with the "_D" sprite for normal and hover, and sets
    /// every other tab to "_N".
    /// </summary>
    private void UpdateColor(GameObject iObj)
    {
        for (int i = 0; i < m_MainPageList.Count; i++)
        {
            GameObject trans = m_MainPageList[i].gameObject;

            if (m_MainPageList[i].name == iObj.name)
            {
                iObj.GetComponent<UIButton>().normalSprite = "button_001_D";
                iObj.GetComponent<UIButton>().hoverSprite = "button_001_D";
            }
            else
            {
                trans.GetComponent<UIButton>().normalSprite = "button_001_N";
                trans.GetComponent<UIButton>().hoverSprite = "button_001_N";
            }
        }
    }
    #endregion

    #region SpecialScrollView
    private void InitSpecialObj()
    {
        // Cleared first so OnSetData ignores Discount fill requests while the special rows are
        // being created.
        m_IsSpecialScrollView = false;
        if (!m_IsSpecialInit)
        {
            m_CurrentType = EWelfareType.Discount;
            // Builds m_SpecialTmpCount rows from m_SpecialTmpObj into m_SpecialScrollViewList with
            // OnSetData as the callback. Each row is then given SpecialInit, and the view stays
            // hidden until the Discount tab is shown.
            m_SpecialScrollView.InitGetComponent(1, m_SpecialTmpCount, new Vector2(0f, m_SpecialScrObj_Y), new Vector3(0f, -25f, 0f),
                Singleton<Welfare>.Inst.m_DiscountList.Count, m_SpecialTmpObj.transform, OnSetData, ref m_SpecialScrollViewList, null);
            for (int i = 0; i < m_SpecialScrollViewList.Count; i++)
            {
                m_SpecialScrollViewList[i].SpecialInit();
            }
            m_SpecialScrollView.SetActive(false);
            m_IsSpecialScrollView = true;
            m_IsSpecialInit = true;
        }
    }
    #endregion

    /// <summary>
    /// Fills the banner's fixed labels, then the two amount labels that Update_Money also
    /// refreshes. The amounts come from the role's action flags keyed by Welfare's pay and spend
    /// tags.
    /// </summary>
    private void BannerDaily_OnChange()
    {
        Extension.FindChild(m_BannerObj, "end/Label1").GetComponent<UILabel>().text = Text.Get(611112);
        Extension.FindChild(m_BannerObj, "end/Label2").GetComponent<UILabel>().text = Text.Get(611113);
        Extension.FindChild(m_BannerObj, "end/Label3").GetComponent<UILabel>().text = Text.Get(611114);
        Extension.FindChild(m_BannerObj, "end/Label4").GetComponent<UILabel>().text = Text.Get(611115);
        Extension.FindChild(m_BannerObj, "Text/Label1").GetComponent<UILabel>().text = Text.Get(611116);

        Extension.FindChild(m_BannerObj, "Text/Label4").GetComponent<UILabel>().text = string.Format(Text.Get(611075),
            Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, Singleton<Welfare>.Inst.m_TagPay));
        Extension.FindChild(m_BannerObj, "Text/Label5").GetComponent<UILabel>().text = string.Format(Text.Get(611081),
            Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, Singleton<Welfare>.Inst.m_TagSpend));
    }

    private void Update_Money()
    {
        Extension.FindChild(m_BannerObj, "Text/Label4").GetComponent<UILabel>().text = string.Format(Text.Get(611075),
            Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, Singleton<Welfare>.Inst.m_TagPay));
        Extension.FindChild(m_BannerObj, "Text/Label5").GetComponent<UILabel>().text = string.Format(Text.Get(611081),
            Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, Singleton<Welfare>.Inst.m_TagSpend));
    }

    /// <summary>
    /// Runs every frame. On the Discount tab the spend amount is re-read continuously, so purchases
    /// show up without reopening the panel.
    /// </summary>
    private void Update()
    {
        if(m_CurrentType == EWelfareType.Discount)
        {
            Extension.FindChild(m_BannerObj, "Text/Label5").GetComponent<UILabel>().text = string.Format(Text.Get(611081),
            Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, Singleton<Welfare>.Inst.m_TagSpend));
        }
       

        // Both spans are measured from the welfare server start: 15 days for the first countdown
        // and 22 days for the discount countdown.
        TimeSpan _Difference = Singleton<Welfare>.Inst.m_ServerStartTime.AddDays(15) - Singleton<Role>.Inst.serverDateTime;
        TimeSpan _Discount = Singleton<Welfare>.Inst.m_ServerStartTime.AddDays(22) - Singleton<Role>.Inst.serverDateTime;
        // Up to day 15, Label2 shows the remaining days, hours and minutes. For example, at start
        // plus 12d 5h 30m it formats 2, 18, 30. Between day 15 and day 22 it shows the fixed text
        // 611147, and after day 22 Label2 is left as it was.
        if (Singleton<Role>.Inst.serverDateTime <= Singleton<Welfare>.Inst.m_ServerStartTime.AddDays(15))
        {
            Extension.FindChild(m_BannerObj, "Text/Label2").GetComponent<UILabel>().text = string.Format(Text.Get(611117), _Difference.Days,
            _Difference.Hours, _Difference.Minutes);
        } 
        else if(Singleton<Role>.Inst.serverDateTime <= Singleton<Welfare>.Inst.m_ServerStartTime.AddDays(22))
        {
            Extension.FindChild(m_BannerObj, "Text/Label2").GetComponent<UILabel>().text = Text.Get(611147);
        }
       
        // Label3 is rewritten every frame from the 22-day span, whatever the period.
        Extension.FindChild(m_BannerObj, "Text/Label3").GetComponent<UILabel>().text = string.Format(Text.Get(611118), _Discount.Days,
            _Discount.Hours, _Discount.Minutes);

        Singleton<Welfare>.Inst.IsDiscount();
    }

    /// <summary>
    /// Posts one chat line for each reward entry with a positive Item_ID, in the event whose Id
    /// equals m_CurrentWelfareID. Entries with no item are skipped, and nothing is posted if no
    /// event in the list matches.
    /// </summary>
    public void Receive_SystemMessage(List<MallEventData> _MallEventList)
    {
        for (int i = 0; i < _MallEventList.Count; i++)
        {
            if (_MallEventList[i].Id == m_CurrentWelfareID)
            {
                int _Index = 0;
                for (int j = 0; j < _MallEventList[i].welfaredata.Length; j++)
                {
                    string m_Message = string.Empty;
                    if ((int)_MallEventList[i].welfaredata[j].Item_ID > 0)
                    {
                        m_Message = string.Format(Text.Get(550025), ItemUtil.SetItemNameAndColor(_MallEventList[i].welfaredata[j].Item_ID), _MallEventList[i].welfaredata[j].Item_Count);
                        Singleton<Chat>.Inst.Chat_SystemMsg(m_Message);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Chooses the list for the current tab. m_CurrentWelfareID is written only by Send_Proto, so
    /// on the Discount tab the match still uses the last id sent by Send_Proto.
    /// </summary>
    public void CurrentType_SystemMessage()
    {
        switch (m_CurrentType)
        {
            case EWelfareType.Daily:
                Receive_SystemMessage(Singleton<Welfare>.Inst.m_DailyWelfareList);
                break;
            case EWelfareType.Mission:
                Receive_SystemMessage(Singleton<Welfare>.Inst.m_MissionList);
                break;
            case EWelfareType.FightUp:
                Receive_SystemMessage(Singleton<Welfare>.Inst.m_FightingList);
                break;
            case EWelfareType.Levelup:
                Receive_SystemMessage(Singleton<Welfare>.Inst.m_LevelUpList);
                break;
            case EWelfareType.Consume:
                Receive_SystemMessage(Singleton<Welfare>.Inst.m_ConsumeList);
                break;
            case EWelfareType.Discount:
                Receive_SystemMessage(Singleton<Welfare>.Inst.m_DiscountList);
                break;
        }
    }

    /// <summary>
    /// Purchase handler for Discount items. It first refuses items whose flag bit is already set
    /// (611148). It then applies the day gate on whole elapsed days: with Days = 3 it needs 2 full
    /// days, so 1d 23h elapsed still shows 611058. Otherwise it opens UIBuyFrame with the item's
    /// welfare id.
    /// </summary>
    public void Discount_OnClick(GameObject iObj)
    {
        m_WelfareID = iObj.GetComponent<UIMallItem>().m_MallEventID;

        MallEventData _data;
        Singleton<Data>.Inst.malleventData.TryGetValue(m_WelfareID, out _data);
        if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (int)_data.TagID))
        {
            UIs.AddCenterMessage(Text.Get(611148), false);
            return;
        }

        TimeSpan _WelfareNum = Singleton<Role>.Inst.serverDateTime - Singleton<Welfare>.Inst.m_ServerStartTime;
        if (_WelfareNum.Days >= _data.Days - 1)
        {
            uint _ID = iObj.GetComponent<UIMallItem>().m_WelfareID;
            UIs.OpenUI<UIBuyFrame>((ushort)_ID);
        }
        else
        {
            UIs.AddCenterMessage(Text.Get(611058), false); ;
        }
    }

    public void Close_OnClick()
    {
        UIs.CloseUI<UIWelfare>();
    }

    #region MainPage RedTip
    /// <summary>
    /// Refreshes all six tips, scrolling the free view to the Daily position.
    /// </summary>
    private void GetMainTip_SetActive()
    {
        GetWelfare_Daily(true);
        GetWelfare_Mission(false);
        GetWelfare_FightUp(false);
        GetWelfare_LevelUp(false);
        GetWelfare_Consume(false);
        GetWelfare_Discount();
    }

    /// <summary>
    /// The tab's red tip is shown when IsWelfare returns a positive value. When iBool is true, that
    /// same value is also used as a 1-based row to scroll to. The Mission, FightUp, LevelUp and
    /// Consume variants below follow the same pattern with their own tip index.
    /// </summary>
    public void GetWelfare_Daily(bool iBool)
    {
        int i = Singleton<Welfare>.Inst.IsWelfare();
        if (i > 0)
        {
            m_MainPageTipList[0].SetActive(true);
        }
        else
        {
            m_MainPageTipList[0].SetActive(false);
        }

        if (iBool)
        {
            ReSetScrollViewPos(i);
        }
    }

    public void GetWelfare_Mission(bool iBool)
    {
        int i = Singleton<Welfare>.Inst.IsMission();
        if (i > 0)
        {
            m_MainPageTipList[1].SetActive(true);
        }
        else
        {
            m_MainPageTipList[1].SetActive(false);
        }

        if (iBool)
        {
            ReSetScrollViewPos(i);
        }
    }

    public void GetWelfare_FightUp(bool iBool)
    {
        int i = Singleton<Welfare>.Inst.IsFighting();
        if (i > 0)
        {
            m_MainPageTipList[2].SetActive(true);
        }
        else
        {
            m_MainPageTipList[2].SetActive(false);
        }

        if (iBool)
        {
            ReSetScrollViewPos(i);
        }
    }

    public void GetWelfare_LevelUp(bool iBool)
    {
        int i = Singleton<Welfare>.Inst.IsLevelUp();
        if (i > 0)
        {
            m_MainPageTipList[3].SetActive(true);
        }
        else
        {
            m_MainPageTipList[3].SetActive(false);
        }

        if (iBool)
        {
            ReSetScrollViewPos(i);
        }
    }

    public void GetWelfare_Consume(bool iBool)
    {
        int i = Singleton<Welfare>.Inst.IsConsume();
        if (i > 0)
        {
            m_MainPageTipList[4].SetActive(true);
        }
        else
        {
            m_MainPageTipList[4].SetActive(false);
        }

        if (iBool)
        {
            ReSetScrollViewPos(i);
        }
    }

    /// <summary>
    /// The Discount tip depends only on whether the tab has been visited; it never moves a scroll
    /// view.
    /// </summary>
    public void GetWelfare_Discount()
    {
        if (!Singleton<Welfare>.Inst.m_IsDiscountTip)
        {
            m_MainPageTipList[5].SetActive(true);
        }
        else
        {
            m_MainPageTipList[5].SetActive(false);
        }
    }

    /// <summary>
    /// Scrolls the free view so that row iID (1-based) is at the top. For example, iID = 3 with a
    /// step of 127 gives y = 254 and clipOffset -254. The transform and the clip offset move by
    /// opposite amounts so the clipped area stays over the same screen region. A value of zero or
    /// less returns the view to the top.
    /// </summary>
    private void ReSetScrollViewPos(int iID)
    {
        if(!m_IsInit)
        {
            return;
        }

        if (iID > 0)
        {
            float _Y = m_FreeScrObj_Y * (iID - 1);
            m_FreeScrollView.transform.localPosition = new Vector3(0f, _Y, 0f);

            float _P = _Y * -1;
            m_FreeScrollViewPanel.clipOffset = new Vector2(0f, _P);
        }
        else
        {
            m_FreeScrollView.transform.localPosition = new Vector3(0f, 0f, 0f);
            m_FreeScrollViewPanel.clipOffset = new Vector2(0f, 0f);
        }
    }
    #endregion

    /// <summary>
    /// Refreshes all six tips, but only the current tab's method is called with true. This means
    /// only that tab can move the free view; on Discount none of them do.
    /// </summary>
    public void RedTip_SetActive()
    {
        if (m_CurrentType == EWelfareType.Daily)
        {
            GetWelfare_Daily(true);
            GetWelfare_Mission(false);
            GetWelfare_FightUp(false);
            GetWelfare_LevelUp(false);
            GetWelfare_Consume(false);
            GetWelfare_Discount();
        }
        else if (m_CurrentType == EWelfareType.Mission)
        {
            GetWelfare_Mission(true);
            GetWelfare_Daily(false);
            GetWelfare_FightUp(false);
            GetWelfare_LevelUp(false);
            GetWelfare_Consume(false);
            GetWelfare_Discount();
        }
        else if (m_CurrentType == EWelfareType.FightUp)
        {
            GetWelfare_FightUp(true);
            GetWelfare_Daily(false);
            GetWelfare_Mission(false);
            GetWelfare_LevelUp(false);
            GetWelfare_Consume(false);
            GetWelfare_Discount();
        }
        else if (m_CurrentType == EWelfareType.Levelup)
        {
            GetWelfare_LevelUp(true);
            GetWelfare_FightUp(false);
            GetWelfare_Daily(false);
            GetWelfare_Mission(false);
            GetWelfare_Consume(false);
            GetWelfare_Discount();
        }
        else if (m_CurrentType == EWelfareType.Consume)
        {
            GetWelfare_Consume(true);
            GetWelfare_FightUp(false);
            GetWelfare_Mission(false);
            GetWelfare_LevelUp(false);
            GetWelfare_Daily(false);
            GetWelfare_Discount();
        }
        else if (m_CurrentType == EWelfareType.Discount)
        {
            GetWelfare_Discount();
            GetWelfare_FightUp(false);
            GetWelfare_LevelUp(false);
            GetWelfare_Consume(false);
            GetWelfare_Daily(false);
            GetWelfare_Mission(false);
        }
    }

    /// <summary>
    /// Finds the clicked Discount item by m_WelfareID in the two slots of each special row. The
    /// first match gets the sold-out tag sprite and a remaining count of 0, and the search stops
    /// there. If nothing matches, nothing changes.
    /// </summary>
    public void DiscountSoldOut()
    {
        MallEventData _data;
        Singleton<Data>.Inst.malleventData.TryGetValue(m_WelfareID, out _data);
        for (int i = 0; i < m_SpecialTmpCount; i++)
        {
            UIMallItem smallitem = Extension.FindChild(m_SpecialScrollViewList[i], "Animation/Object1").GetComponent<UIMallItem>();
            if (smallitem.m_MallEventID == m_WelfareID)
            {
                smallitem.m_TagSprite.SetActive(true);
                smallitem.m_ItemRemainNumLabel.text = string.Format(Text.Get(610016), 0);
                smallitem.m_TagSprite.spriteName = "ICON_054A";
                return;
            }

            smallitem = Extension.FindChild(m_SpecialScrollViewList[i], "Animation/Object2").GetComponent<UIMallItem>();
            if (smallitem.m_MallEventID == m_WelfareID)
            {
                smallitem.m_TagSprite.SetActive(true);
                smallitem.m_ItemRemainNumLabel.text = string.Format(Text.Get(610016), 0);
                smallitem.m_TagSprite.spriteName = "ICON_054A";
                return;
            }
        }
    }
}
