/*
 * Runs the login reward panel. It builds a grid of 30 reward frames and one tab per reward kind,
 * then reads the role's login counters and claim flags on each open to mark frames, select a tab
 * and write the claim hint. Update shows a countdown to the next daily reset. While an
 * auto-receive flag is set, it sends the daily or continuous claim once after a one-second delay.
 * ActionUpdateUI and ActionChangeBool advance or clear those flags after a claim, chaining the
 * continuous claim after the daily one. Close, tab and receive clicks are held back while a claim
 * is pending, and a click after 20 seconds rearms the send.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class UILoginAward : UIController
{
    const byte MAX_AWARD_NUM = 30;
    const byte MAX_TAB_NUM = 4;

    /// <summary>
    /// Used both as the x of the first grid column and, in OnLoadComplete, as the panel's z
    /// position.
    /// </summary>
    const float AWARD_START_X = -250f;
    const int AWARD_START_Y = 153;
    const int AWARD_GAP_X = 100;
    const int AWARD_GAP_Y = 90;
    const int AWARD_ROW_NUM = 6;
    /// <summary>
    /// More than 24 entries (four rows of 6) enables scrolling. A current index past 24 scrolls the
    /// list to SCROLL_DOWN_POS.
    /// </summary>
    const int AWARD_PAGE_NUM = 24;
    /// <summary>
    /// dailyLoginDays is taken modulo 30 to get today's frame, so the day count wraps every 30.
    /// </summary>
    const int RECYCLE_DAYS = 30;
    const int MOD_NUM = 31;

    const int SCROLL_UP_POS = -5;
    const int SCROLL_DOWN_POS = 95;

    const int TAB_START_X = 0;
    const int TAB_START_Y = 0;
    const int TAB_GAP_Y = 81;

    const float ANIMATION_TIME = 1f;
    /// <summary>
    /// Seconds of waiting after which a click can rearm a pending claim.
    /// </summary>
    const int WAIT_PROTOCOL_TIME = 20;

    public UILabel m_MeLingLabel = null;
    public UILabel m_CountTimeLabel = null;
    public UILabel m_dailyLoginLabel = null;

    public GameObject m_BGObj = null;
    public GameObject m_GetVIPBonusObj = null;
    public GameObject m_TabBakObj = null;
    public GameObject m_TabParent = null;
    public UIScrollView m_AwardParent = null;
    public GameObject m_VIPObj = null;
    public Transform m_3DModelParent = null;

    List<GameObject> m_AwardItemObjList = null;
    List<GameObject> m_TabObjList = null;

    /// <summary>
    /// The selected tab, whose int value equals the tab's list position plus one; None means no tab
    /// is selected yet.
    /// </summary>
    public ELoginreward m_NowAwardState = ELoginreward.None;
    public DateTime m_ResetTime;
    /// <summary>
    /// While set, Update counts time and sends that claim once, and clicks go through
    /// CheckIfNeedToSendActionAgain.
    /// </summary>
    public bool m_IsAutoReceiveDaily = false;
    public bool m_IsAutoReceiveContinue = false;
    /// <summary>
    /// Shared by both auto-receive flags and reset before each new automatic claim, so the
    /// one-second delay starts over.
    /// </summary>
    public float m_CountTime = 0f;
    /// <summary>
    /// Zero-based frame index of today's daily reward, 0 to 29.
    /// </summary>
    public int m_NowDaysIndex = 0;
    /// <summary>
    /// Continuous login count plus one, compared against each continuous reward's days.
    /// </summary>
    public int m_ContinueDays = 0;
    public GameObject m_BackBtnObj = null;

    public ModelController m_ModelController = null;
    /// <summary>
    /// The gender the current model was built for; OnOpenUI rebuilds the model only when it
    /// differs.
    /// </summary>
    EGender m_NowModelGender = EGender.None;

    /// <summary>
    /// Guards Update so each automatic claim is sent once; it is cleared to allow a resend.
    /// </summary>
    public bool m_IsSendAction = false;
    /// <summary>
    /// Seconds since an automatic claim was armed, advanced only in Update while an auto flag is
    /// set.
    /// </summary>
    float m_WaitProtocolTime = 0f;

    protected override void OnLoadComplete()
    {
        gameObject.transform.localPosition = new Vector3(0, 0, AWARD_START_X);
        InitEvent();
        InitAwardItem();
        // OnOpenUI and CheckTabOpen index m_TabObjList[0] and [1], which exist only after InitTab.
        InitTab();
        CoroutineMgr.StartCoroutineEx(Get3DModel());        
    }
    protected override void OnOpenUI(bool iCallByPrevius, object[] iParamList)
    {
        RenderSettingsController.SetRender( ERenderKind.UI3D, EQuality.None, eWeatherType.None );
        m_NowAwardState = ELoginreward.None;
		// 37 login days gives frame 7, and a continuous count of 2 gives m_ContinueDays 3.
		m_NowDaysIndex = Singleton<Role>.Inst.roleData.dailyLoginDays % RECYCLE_DAYS;
		m_ContinueDays = Singleton<Role>.Inst.roleData.continueLoginDays + 1;
        m_CountTime = 0f;
        // If an auto flag is still set from an earlier open, this zeroed timer makes the
        // OnTabClick below return early.
        m_WaitProtocolTime = 0f;
        SetCountTime();
        // The reward id lists must be collected before CheckTabOpen and the award refresh read
        // them.
        Singleton< LoginAward >.Inst.CollactionAward();
        CheckTabOpen();
        RenderSettingsController.SetRender( ERenderKind.UI3D, EQuality.None, eWeatherType.None );
        UIs.current.m_UILightController.SetUILight( m_3DModelParent, 0.75f, 0, 200, 0.5f, Consts.UILightColor_Yellow );
        // This works because the state was reset to None above; OnTabClick returns early when the
        // clicked tab is already the current state.
        OnTabClick( m_TabObjList[ 0 ] );
        // Flag 1 is read as the daily claim state; while it is unset, Update claims the daily
        // reward after one second.
        if (false == Function.GetFlag(Singleton<Role>.Inst.roleData.dailyAwardFlag, 1))
        {
            m_IsAutoReceiveDaily = true;
        }

        if (m_NowModelGender != Singleton<Role>.Inst.appearanceData.gender)
        {
            CoroutineMgr.StartCoroutineEx(Get3DModel());
        }
        m_IsSendAction = false;

		base.OnOpenUI( iCallByPrevius, iParamList );
    }
    protected override bool OnCloseUI( object[] iParamList )
    {
		// 為了讓鐵面的邀請函可以確實跳出來
		Singleton<MTenshaDanData>.Inst.GetDanTip(true);
		return base.OnCloseUI( iParamList );
    }
    IEnumerator Get3DModel()
    {
        GameObject lCombineModel = null;
        ushort lModelID = 0;
        // Gender picks one of two NPC model ids, and the gender is stored so later opens can skip
        // the rebuild.
        if (Singleton<Role>.Inst.appearanceData.gender == EGender.Boy)
        {
            lModelID = 5011;
        }
        else
        {
            lModelID = 5020;
        }
        m_NowModelGender = Singleton<Role>.Inst.appearanceData.gender;

        Appearance lAppearance = new Appearance(0, EModelKind.Npc, lModelID);
        yield return CoroutineMgr.StartCoroutineEx(m_ModelController.UpdateBody(m_ModelController.transform, lAppearance, EModelUseKind.User2D, EModelMotionKind.Idle, 1.0f)).coroutine;
    }
    void InitEvent()
    {
        // The background and the back button both close through OnBGClick.
        UIEventListener.Get(m_BGObj).onClick = OnBGClick;
        UIEventListener.Get(m_GetVIPBonusObj).onClick = OnReceiveClick;
        UIEventListener.Get(m_BackBtnObj).onClick = OnBGClick;
    }
    void InitAwardItem()
    {
        m_AwardItemObjList = new List<GameObject>();
        UIFrame l_MainUI = UIs.GetUI<UIFrame>();
        {
            GameObject l_Obj;
            for (int iI = 0; iI < RECYCLE_DAYS; iI++)
            {
                l_Obj = (GameObject)l_MainUI.GetItemFrameObj(true, true, false, true, true, false, false, false);
                l_Obj.transform.parent = m_AwardParent.transform;
                l_Obj.transform.localScale = Vector3.one;
                // Frame i sits at x = -250 + (i % 6) × 100, y = 153 − (i / 6) × 90, so frame 7 is
                // at (-150, 63) and 30 frames fill five rows.
                l_Obj.transform.localPosition = new Vector3(AWARD_START_X + (iI % AWARD_ROW_NUM) * AWARD_GAP_X, AWARD_START_Y - ((iI / AWARD_ROW_NUM) * AWARD_GAP_Y), 0);
                m_AwardItemObjList.Add(l_Obj);
            }
        }
    }
    void InitTab()
    {
        m_TabObjList = new List<GameObject>();
        {
            GameObject l_Obj;
            // One tab per ELoginreward name except the first, so tab position k maps to enum value
            // k + 1, as OnTabClick computes.
            for (int iI = 1; iI < Enum.GetNames(typeof(ELoginreward)).Length; iI++)
            {
                l_Obj = (GameObject)Instantiate(m_TabBakObj, Vector3.zero, Quaternion.identity);
                l_Obj.transform.parent = m_TabParent.transform;
                l_Obj.transform.localScale = Vector3.one;
                UIEventListener.Get(l_Obj).onClick = OnTabClick;
                m_TabObjList.Add(l_Obj);
            }

        }        
    }
    void SetCountTime()
    {
        DateTime lResetTime = Singleton<Role>.Inst.serverDateTime;
        // The reset is at DAILY_REFRESH_HOUR:00 today if that hour is still ahead, otherwise at
        // the same hour tomorrow. At exactly the refresh hour, the next reset is 24 hours away.
        if (Singleton<Role>.Inst.serverDateTime.Hour >= Consts.DAILY_REFRESH_HOUR)
        {
            lResetTime = lResetTime.Add(new TimeSpan(1, 0, 0, 0));
        }
        
        m_ResetTime = new DateTime(lResetTime.Year, lResetTime.Month, lResetTime.Day, (int)Consts.DAILY_REFRESH_HOUR, 0, 0);
    }
    void CheckTabOpen()
    {
        LoginRewareData lData;
        // Counts visible tabs so they stack downward 81 apart with no gap; an empty daily list
        // moves the continuous tab up to y = 0.
        int iPosIndex = 0;
        if (Singleton<LoginAward>.Inst.m_DailyAwardIDList.Count > 0)
        {
            if (Singleton<Data>.Inst.loginRewareData.TryGetValue(Singleton<LoginAward>.Inst.m_DailyAwardIDList[0], out lData))
            {
                // The tab caption comes from the first reward's activityTab text, or is blank if
                // its data row is missing.
                m_TabObjList[0].FindChild("Animation/Label").GetComponent<UILabel>().text = Text.Get(lData.activityTab);
            }
            else
            {
                m_TabObjList[0].FindChild("Animation/Label").GetComponent<UILabel>().text = string.Empty;
            }
            m_TabObjList[0].transform.localPosition = new Vector3(TAB_START_X, TAB_START_Y - (iPosIndex * TAB_GAP_Y), m_TabBakObj.transform.localPosition.z);
            m_TabObjList[0].SetActive(true);
            iPosIndex++;
        }
        else
        {
            m_TabObjList[0].SetActive(false);
        }

        if (Singleton<LoginAward>.Inst.m_ContinueAwardIDList.Count > 0)
        {
            if (Singleton<Data>.Inst.loginRewareData.TryGetValue(Singleton<LoginAward>.Inst.m_ContinueAwardIDList[0], out lData))
            {
                m_TabObjList[1].FindChild("Animation/Label").GetComponent<UILabel>().text = Text.Get(lData.activityTab);
            }
            else
            {
                m_TabObjList[1].FindChild("Animation/Label").GetComponent<UILabel>().text = string.Empty;
            }
            m_TabObjList[1].transform.localPosition = new Vector3(TAB_START_X, TAB_START_Y - (iPosIndex * TAB_GAP_Y), m_TabBakObj.transform.localPosition.z);
            m_TabObjList[1].SetActive(true);
            iPosIndex++;
        }
        else
        {
            m_TabObjList[1].SetActive(false);
        }
    }

    void Update()
    {
        // The countdown label refreshes every frame, whether or not a claim is pending.
        UpdateCountTime();
        if (m_IsAutoReceiveDaily)
        {
            m_CountTime += Time.deltaTime;
            m_WaitProtocolTime += Time.deltaTime;
            // Sent once m_CountTime passes one second; m_IsSendAction stops later frames from
            // sending again.
            if (m_CountTime > ANIMATION_TIME && m_IsSendAction == false)
            {
                m_IsSendAction = true;
                Singleton<LoginAward>.Inst.SendDailyLoginAction();
            }
        }

        if (m_IsAutoReceiveContinue)
        {
            m_CountTime += Time.deltaTime;
            m_WaitProtocolTime += Time.deltaTime;
            if (m_CountTime > ANIMATION_TIME && m_IsSendAction == false)
            {
                m_IsSendAction = true;
                // Switches to the continuous tab by setting the state directly, not through
                // OnTabClick, so the pending-claim check cannot block it.
                UpdateTabBanner(m_TabObjList[1]);
                m_NowAwardState = ELoginreward.ContinueLogin;
                UpdateAward(ELoginreward.ContinueLogin);
                UpdateReceiveHint();
                UpdateScrollViewInfo();
                Singleton<LoginAward>.Inst.SendContinueLoginAction();
            }
        }
    }
    private void UpdateTabBanner(GameObject iObj)
    {
        for (int iI = 0; iI < m_TabObjList.Count; iI++)
        {
            UIButton lButton = m_TabObjList[iI].GetComponent<UIButton>();
            // Tabs are matched by instance id; the selected tab gets the button_001_D sprites and
            // every other tab gets button_001_N.
            if (m_TabObjList[iI].GetInstanceID() == iObj.GetInstanceID())
            {
                iObj.GetComponent<UIButton>().normalSprite = "button_001_D";
                iObj.GetComponent<UIButton>().hoverSprite = "button_001_D";
            }
            else
            {
                lButton.normalSprite = "button_001_N";
                lButton.hoverSprite = "button_001_N";
            }
        }
    }
    private void UpdateCountTime()
    {
        TimeSpan lSpan = m_ResetTime - Singleton<Role>.Inst.serverDateTime;
        // Only hours, minutes and seconds are shown, filled into the three placeholders of text
        // 148.
        m_CountTimeLabel.text = string.Format(Text.Get(148), lSpan.Hours, lSpan.Minutes, lSpan.Seconds);
    }
    private void UpdateAward(ELoginreward iType)
    {
        switch (iType)
        {
            case ELoginreward.DailyLogin:
                UpdateDailyLoginAward();
                break;
            case ELoginreward.ContinueLogin:
                UpdateContinueLoginAward();
                break;
        }
    }
    private void UpdateDailyLoginAward()
    {
        {
            UIItemFrame lItemFrame;
            LoginRewareData lData;
            for (int iI = 0; iI < m_AwardItemObjList.Count; iI++)
            {
                if (iI < Singleton<LoginAward>.Inst.m_DailyAwardIDList.Count)
                {
                    lItemFrame = m_AwardItemObjList[iI].GetComponent<UIItemFrame>();
                    // Frames before today get true, today's frame follows flag 1, and later frames
                    // get false; at index 7, frames 0–6 get true and frames 8 onward get false.
                    if (iI < m_NowDaysIndex)
                    {
                        lItemFrame.SetLoginAwardInfo(Singleton<LoginAward>.Inst.m_DailyAwardIDList[iI], true, m_AwardParent);
                    }
                    else if (iI == m_NowDaysIndex)
                    {
                        if (Function.GetFlag(Singleton<Role>.Inst.roleData.dailyAwardFlag, 1))
                        {                           
                            lItemFrame.SetLoginAwardInfo(Singleton<LoginAward>.Inst.m_DailyAwardIDList[iI], true, m_AwardParent);
                        }
                        else
                        {
                            lItemFrame.SetLoginAwardInfo(Singleton<LoginAward>.Inst.m_DailyAwardIDList[iI], false, m_AwardParent);
                        }

                        // The hint label takes today's activityHint text.
                        if (Singleton<Data>.Inst.loginRewareData.TryGetValue(Singleton<LoginAward>.Inst.m_DailyAwardIDList[iI], out lData))
                        {
                            m_dailyLoginLabel.text = Text.Get(lData.activityHint);
                        }
                    }
                    else
                    {
                        lItemFrame.SetLoginAwardInfo(Singleton<LoginAward>.Inst.m_DailyAwardIDList[iI], false, m_AwardParent);
                    }
                    m_AwardItemObjList[iI].SetActive(true);
                }
                else
                {
                    m_AwardItemObjList[iI].SetActive(false);
                }
            }
        }
    }
    private void UpdateContinueLoginAward()
    {
        {
            UIItemFrame lItemFrame;
            LoginRewareData lData;
            for (int iI = 0; iI < m_AwardItemObjList.Count; iI++)
            {
                if (iI < Singleton<LoginAward>.Inst.m_ContinueAwardIDList.Count)
                {
                    lItemFrame = m_AwardItemObjList[iI].GetComponent<UIItemFrame>();
                    // An entry without a data row is still shown, and its frame content is left as
                    // it was.
                    if (Singleton<Data>.Inst.loginRewareData.TryGetValue(Singleton<LoginAward>.Inst.m_ContinueAwardIDList[iI], out lData))
                    {
                        // Entries below m_ContinueDays get true, and the entry equal to it gets
                        // true only once flag 3 is set. With continueLoginDays 2, days 1 and 2 get
                        // true and day 3 depends on flag 3.
                        if (lData.days < m_ContinueDays)
                        {
                            lItemFrame.SetLoginAwardInfo(Singleton<LoginAward>.Inst.m_ContinueAwardIDList[iI], true, m_AwardParent);
                        }
                        else
                        {
                            lItemFrame.SetLoginAwardInfo(Singleton<LoginAward>.Inst.m_ContinueAwardIDList[iI], false, m_AwardParent);
                        }

                        if (lData.days == m_ContinueDays)
                        {
                            if (Function.GetFlag(Singleton<Role>.Inst.roleData.dailyAwardFlag, 3))
                            {
                                lItemFrame.SetLoginAwardInfo(Singleton<LoginAward>.Inst.m_ContinueAwardIDList[iI], true, m_AwardParent);
                            }
                        }
                    }
                    m_AwardItemObjList[iI].SetActive(true);
                }
                else
                {
                    m_AwardItemObjList[iI].SetActive(false);
                }
            }
        }
    }
    private void UpdateReceiveHint()
    {
        LoginRewareData lData = new LoginRewareData();
        int lTypeNum = 0;
        string lItemName = string.Empty;
        m_VIPObj.gameObject.SetActive(false);
        // Picks today's daily entry, or the continuous entry at m_ContinueDays − 1 (the raw
        // continueLoginDays). Both lookups use indexers, so a missing list slot or data row
        // throws. With no tab selected, lTypeNum stays 0 and lData is the empty default.
        switch (m_NowAwardState)
        {
            case ELoginreward.DailyLogin:
                lTypeNum = 1;
                lData = Singleton<Data>.Inst.loginRewareData[Singleton<LoginAward>.Inst.m_DailyAwardIDList[m_NowDaysIndex]];
                break;
            case ELoginreward.ContinueLogin:
                lTypeNum = 3;
                lData = Singleton<Data>.Inst.loginRewareData[Singleton<LoginAward>.Inst.m_ContinueAwardIDList[m_ContinueDays - 1]];
                break;
        }

        // While the selected kind is unclaimed, text 153 shows its item name and stack count; an
        // item id absent from itemData leaves the name blank.
        if (Function.GetFlag(Singleton<Role>.Inst.roleData.dailyAwardFlag, lTypeNum) == false)
        {
            if (Singleton<Data>.Inst.itemData.ContainsKey(lData.rewardData.itemId))
            {
                lItemName = Text.Get(Singleton<Data>.Inst.itemData[lData.rewardData.itemId].name);
            }
            m_MeLingLabel.text = string.Format(Text.Get(153), lItemName, lData.rewardData.stackCount);
            m_VIPObj.gameObject.SetActive(false);
        }
        else
        {
            // Once the selected kind is claimed, the hint falls back to today's daily entry. An
            // unclaimed daily repeats the message, and a claimed daily with a nonzero vipLevel and
            // flag 2 unset also shows the VIP object. In other cases the label keeps its previous
            // text.
            lData = Singleton<Data>.Inst.loginRewareData[Singleton<LoginAward>.Inst.m_DailyAwardIDList[m_NowDaysIndex]];
            if (Singleton<Data>.Inst.itemData.ContainsKey(lData.rewardData.itemId))
            {
                lItemName = Text.Get(Singleton<Data>.Inst.itemData[lData.rewardData.itemId].name);
            }

            if (Function.GetFlag(Singleton<Role>.Inst.roleData.dailyAwardFlag, 1) == false)
            {
                m_MeLingLabel.text = string.Format(Text.Get(153), lItemName, lData.rewardData.stackCount);
                m_VIPObj.gameObject.SetActive(false);
            }
            else if (lData.vipLevel != 0)
            {
                if (Function.GetFlag(Singleton<Role>.Inst.roleData.dailyAwardFlag, 2) == false)
                {
                    m_MeLingLabel.text = string.Format(Text.Get(153), lItemName, lData.rewardData.stackCount);
                    m_VIPObj.gameObject.SetActive(true);
                }
            }
        }
    }
    private void UpdateScrollViewInfo()
    {
        int lDataNum = 0;
        int lNowIndex = 0;
        int l_Scroll = SCROLL_UP_POS;
        switch (m_NowAwardState)
        {
            case ELoginreward.DailyLogin:
                lDataNum = Singleton<LoginAward>.Inst.m_DailyAwardIDList.Count;
                // For daily rewards the index is m_NowDaysIndex, already 0 to 29; for continuous
                // rewards it is m_ContinueDays.
                lNowIndex = m_NowDaysIndex % MOD_NUM;
                break;
            case ELoginreward.ContinueLogin:
                lDataNum = Singleton<LoginAward>.Inst.m_ContinueAwardIDList.Count;
                lNowIndex = m_ContinueDays;
                break;
        }

        if (lDataNum <= AWARD_PAGE_NUM)
        {
            m_AwardParent.enabled = false;
        }
        else
        {
            m_AwardParent.enabled = true;
        }

        // Indices up to 24 rest at the top (-5), and later ones move to 95; daily index 26 moves
        // down.
        if (lNowIndex <= AWARD_PAGE_NUM)
        {
            l_Scroll = SCROLL_UP_POS;
        }
        else
        {
            l_Scroll = SCROLL_DOWN_POS;
        }

        // SpringPanel.Begin starts the glide with strength 13, which the next line replaces with
        // 8.
        SpringPanel l_Panel = SpringPanel.Begin(m_AwardParent.gameObject, new Vector3(0, l_Scroll, 0), 13);
        l_Panel.strength = 8;
    }
    public void ActionUpdateUI()
    {
        UpdateReceiveHint();
        // The seal animation plays on today's daily frame.
        m_AwardItemObjList[m_NowDaysIndex].GetComponent<UIItemFrame>().PlaySealAni();

        if (m_NowAwardState == ELoginreward.DailyLogin)
        {
            // After a daily claim, the continuous claim is armed when that list exists and flag 3
            // is unset. The counters restart, so Update waits another second and sends once.
            if (Singleton<LoginAward>.Inst.m_ContinueAwardIDList.Count != 0 && Function.GetFlag(Singleton<Role>.Inst.roleData.dailyAwardFlag, 3) == false)
            {
                m_CountTime = 0f;
                m_WaitProtocolTime = 0f;
                m_IsSendAction = false;
                m_IsAutoReceiveContinue = true;
            }
        }
        else if (m_NowAwardState == ELoginreward.ContinueLogin)
        {
            // After a continuous claim, the automatic chain stops.
            m_CountTime = 0f;
            m_WaitProtocolTime = 0f;
            m_IsAutoReceiveContinue = false;
        }
    }

    public void ActionChangeBool(ELoginreward iType)
    {
        switch (iType)
        {
            case ELoginreward.DailyLogin:
                m_IsAutoReceiveDaily = false;
                break;
            case ELoginreward.ContinueLogin:
                m_IsAutoReceiveContinue = false;
                break;
        }
    }

    public void CrossDayActionUpdateUI()
    {
        // Repeats the refresh from OnOpenUI after the day rolls over, without the render, light
        // and model work; the wait timer is not reset here.
        m_NowDaysIndex = Singleton<Role>.Inst.roleData.dailyLoginDays % RECYCLE_DAYS;
        m_ContinueDays = Singleton<Role>.Inst.roleData.continueLoginDays + 1;
        m_CountTime = 0f;
        SetCountTime();
        Singleton<LoginAward>.Inst.CollactionAward();
        CheckTabOpen();
        // Cleared so that OnTabClick re-selects the first tab instead of returning early.
        m_NowAwardState = ELoginreward.None;
        OnTabClick(m_TabObjList[0]);

        if (Function.GetFlag(Singleton<Role>.Inst.roleData.dailyAwardFlag, 1) == false)
        {
            m_IsAutoReceiveDaily = true;
        }
    }

    public void OnBGClick( GameObject iObj )
    {
        // While an automatic claim is pending, a true result swallows the click and keeps the
        // panel open.
        if (m_IsAutoReceiveDaily || m_IsAutoReceiveContinue)
        {
            if (CheckIfNeedToSendActionAgain())
            {
                return;
            }
        }
        UIs.CloseUI<UILoginAward> (); 
    }

    public void OnTabClick(GameObject iObj)
    {
        if (m_IsAutoReceiveDaily || m_IsAutoReceiveContinue)
        {
            if (CheckIfNeedToSendActionAgain())
            {
                return;
            }
        }
        // FindIndex gives the tab's position, and one is added to get its enum value; an unknown
        // object gives −1 + 1 = 0.
        int iIndex = m_TabObjList.FindIndex(
                (GameObject Item) =>
                {
                    return Item.GetInstanceID() == iObj.GetInstanceID();
                }
            ) + 1;

        if ((int)m_NowAwardState == iIndex)
        {
            return;
        }

        UpdateTabBanner(iObj);
        m_NowAwardState = (ELoginreward)(int)iIndex;
        UpdateAward((ELoginreward)(int)iIndex);
        UpdateReceiveHint();
        UpdateScrollViewInfo();
    }

    public void OnReceiveClick(GameObject iObj)
    {
        if (m_IsAutoReceiveDaily || m_IsAutoReceiveContinue)
        {
            if (CheckIfNeedToSendActionAgain())
            {
                return;
            }
        }
        LoginRewareData lData = new LoginRewareData();
        // Claims only when today's reward needs a VIP level at or below the role's; otherwise the
        // deposit panel opens. A missing data row does nothing, and an out-of-range index throws.
        if (Singleton<Data>.Inst.loginRewareData.TryGetValue(Singleton<LoginAward>.Inst.m_DailyAwardIDList[m_NowDaysIndex], out lData))
        {
            if (lData.vipLevel <= Singleton<Role>.Inst.roleData.vip)
            {
                Singleton<LoginAward>.Inst.SendDailyLoginAction();
            }
            else
            {
                UIs.OpenUI<UIDeposit>();
            }
        }
    }

    /// <summary>
    /// Returns true when the caller should drop the click. Within the first 20 seconds it is always
    /// true. After that, it returns true and clears the send guard and timer so Update sends again,
    /// if the selected kind is still unclaimed. If the daily is claimed but a continuous claim is
    /// pending, it arms that claim instead. Otherwise false lets the click through.
    /// </summary>
    private bool CheckIfNeedToSendActionAgain()
    {
        bool lCanClose = false;

        if (m_WaitProtocolTime > WAIT_PROTOCOL_TIME)
        {
            if (m_NowAwardState == ELoginreward.DailyLogin && Function.GetFlag(Singleton<Role>.Inst.roleData.dailyAwardFlag, 1 ) == false)
            {
                lCanClose = true;
            }
            else if (m_NowAwardState == ELoginreward.DailyLogin && Function.GetFlag(Singleton<Role>.Inst.roleData.dailyAwardFlag, 1) == true)
            {
                if (Singleton<LoginAward>.Inst.m_ContinueAwardIDList.Count != 0 && Function.GetFlag( Singleton<Role>.Inst.roleData.dailyAwardFlag, 3 ) == false )
                {
                    lCanClose = true;
                    m_CountTime = 0f;
                    m_WaitProtocolTime = 0f;
                    m_IsSendAction = false;
                    m_IsAutoReceiveContinue = true;
                }
            }
            else if (m_NowAwardState == ELoginreward.ContinueLogin && Function.GetFlag(Singleton<Role>.Inst.roleData.dailyAwardFlag, 3) == false)
            {
                lCanClose = true;
            }

            if (lCanClose)
            {
                m_WaitProtocolTime = 0f;
                m_IsSendAction = false;
            }
        }
        else
        {
            lCanClose = true;
        }

        return lCanClose;
    }
}
