/*
 * Drives a welfare panel made of a column of up to eleven tab buttons, one content page per event
 * type, and two recycled scroll lists whose rows are claimed through server packets. m_CurrentType
 * is the shared selection state. MainPageGroup rebuilds the visible tab list from the
 * Welfare_Surprise singleton's event lists and flags, and falls back to the first visible tab when
 * the selected one disappears. It then positions the tabs and shows the matching page.
 * OnLoadComplete runs before OnOpenUI, whose UpdateUI does one-time setup on the first open and
 * refreshes labels, lists and red dots on every open, while Update handles timed red dots, the
 * daily reset and the banner clock each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;//用來使用predicate搜尋排序

public class UIWelfare_Surprise : UIController
{
    #region 常數參數

    /// <summary>
    /// Number of tab buttons in the layout, named Btn_1 through Btn_11. MainPageGroup walks indices
    /// 0 to 10 and looks up Btn_(index + 1), so index 3 is Btn_4.
    /// </summary>
    const int m_MainPageMax = 11;       // Main頁籤總數
    /// <summary>
    /// Number of content pages, found as children Tab1 to Tab8 by UIPageInit. UpDateUIPage
    /// addresses them by index 0 to 7.
    /// </summary>
    const int m_PageKindMax = 8;       // UIPage總數

    /// <summary>
    /// Tab count that fits without scrolling. With more visible tabs, MainPageResetPos enables the
    /// tab scroll view and GetScrollViewPos measures how far the extra tabs reach.
    /// </summary>
    const int m_MainPageNum = 6;        // Main可顯示頁籤數量

    const int m_SecPageMax = 3;         // 子頁籤總數
    const int m_FirstPayItemMax = 10;     // 首冲物品列表長度
    /// <summary>
    /// Stamina granted for this slot. BtnGetErengy_OnClick allows a claim only while current
    /// stamina is at most m_PhysicalMax minus this amount, which is 999 - 130 = 869 for the noon
    /// slot.
    /// </summary>
    const byte m_NoonGetphysical = 130; //中午12點領取的體力
    const byte m_NightGetphysical = 70; //晚上6點領取的體力
    const byte m_MidnightGetphysical = 70;//午夜12點領取的體力
    /// <summary>
    /// Cap used by BtnGetErengy_OnClick. The subtraction with the byte grants is done in int, so
    /// 999 - 70 = 929 is the highest stamina that still allows a night or midnight claim.
    /// </summary>
    const ushort m_PhysicalMax = 999;   //體力上限值，但保存的是(999 - 上限值數面板顯示)的數值

    /// <summary>
    /// Vertical step between tabs. MainPageResetPos puts tab i at y = -80 * i, so the sixth visible
    /// tab (i = 5) sits at y = -400.
    /// </summary>
    const float m_MainPage_X = -80f;// 頁籤位移量

    /// <summary>
    /// Row pitch of both reward lists. It is the y of the Vector2 passed to InitGetComponent, and
    /// ReSetScrollViewPos multiplies it by a row number to scroll to that row.
    /// </summary>
    public const float m_ScrollViewPOS_Y = 100;
    #endregion

    #region Public參數
    public GameObject m_SurpriseGiftUI;
    public UILabel m_Lab_SurpriseGift_Title;

    public GameObject m_MainPage;
    public UIScrollView m_MainPage_ScrollView;
    public GameObject m_MainDragUI;
    public UIPanel m_MainPanel;             // 拖拉UIPanel
    public UIButton m_Btn_Receive;          // 領取按鈕
    public UIItemFrame m_ItemFrame;
    public UIButton m_Btn_Deposit_Daily;            // 存KK幣Btn - 每日
    public UIButton m_Btn_Deposit_Total;            // 存KK幣Btn - 累計
    public GameObject m_SpriteObj;            // 圖示物件
    public GameObject m_FirstPayObj;

    public GameObject m_TotalPayObj;
    public GameObject m_DailyPayObj;

    public GameObject m_MoneyTreeObj;
    public GameObject m_GrowingUpObj;
    public GameObject m_OnlineRewardObj;
    public GameObject m_PeopleWelfareObj;
    public GameObject m_GetPhysicalObj;
    //主頁籤特效
    public ParticleSystem m_Particle_Up;
    public ParticleSystem m_Particle_Down;

    //累計BannerText
    public UILabel m_Lab_TotalBanner;       //時間Label

    //累計豪禮Label
    public GameObject m_BanTotalTitle1;     //累計大禮-條件
    public GameObject m_BanTotalTitle2;     //累計大禮-鑽石
    public GameObject m_BanTotalTitle3;     //累計大禮-奖励

    //每日豪禮Label
    public GameObject m_BanDailyTitle1;     //每日豪禮-條件
    public GameObject m_BanDailyTitle2;     //每日豪禮-鑽石
    public GameObject m_BanDailyTitle3;     //每日豪禮-奖励

    //領取體力
    public GameObject m_BanGroup;
    public GameObject m_BanDailyTime;      // 領取體力-日期時間
    public GameObject m_BanDailyPay;       // 領取體力價格

    public UIButton m_Btn_MainPhysical;     //左選單-體力Btn
    public UILabel m_Lab_Physical;          //左選單-體力Label

    public UIButton m_Btn_GetPhysical;      //體力紅點Btn

    //體力領取Lable
    public UILabel m_Lab_PhysicalMain1;
    public UILabel m_Lab_PhysicalMain2;

    /// <summary>
    /// Red-dot child of the stamina tab, looked up in the first UpdateUI. It stays null until then,
    /// and RedDot_GetPhysical and OnTime_GetPhysical toggle it afterwards.
    /// </summary>
    private GameObject m_PhysicalRedDot = null;//領取體力的紅點
    #endregion

    #region 各分頁UI
    //累計豪禮-UI
    public GameObject m_TotalPaySrcollViewObj;
    public UIScrollViewEx m_TotalScrollView;
    public GameObject m_TotalPayTmpObj;
    /// <summary>
    /// Set once the total-list slot components exist. OnSetData returns early until then, and this
    /// flag is checked before the daily one, so it also gates daily rows.
    /// </summary>
    private bool m_IsTotalPayScrollInit = false;

    //每日豪禮-UI
    public GameObject m_DailySrcollViewObj;
    public UIScrollViewEx m_DailyScrollView;
    public GameObject m_DailyTmpObj;
    /// <summary>
    /// Set after the daily slots are created and initialised. OnSetData skips daily rows until
    /// then.
    /// </summary>
    private bool m_IsDailyAllScrollInit = false;
    #endregion

    private bool m_IsFirstPay = false;
    /// <summary>
    /// Guards InitItemFrameObj so that the reward frames are cloned only once, although
    /// MainPageGroup calls it on every rebuild while the first-pay tab is visible.
    /// </summary>
    private bool m_IsFirstPayInit = false;//是否有新增的遊戲物件了(ItemFrame)
    /// <summary>
    /// Gates the one-time block in UpdateUI and turns ReSetScrollViewPos into a no-op before that
    /// block has run.
    /// </summary>
    private bool m_IsInit = false;        //是否初始化
    /// <summary>
    /// Also tested by UpDateUIPage, so the daily list can be built on demand when its page is
    /// shown.
    /// </summary>
    private bool m_IsDailyInit = false;   //是否已經做初始化(一個功能做過一次就不用做了)
    /// <summary>
    /// Also tested by UpDateUIPage, so the total list can be built on demand when its page is
    /// shown.
    /// </summary>
    private bool m_IsTotalInit = false;   //是否已經做初始化(一個功能做過一次就不用做了)

    public bool m_IsStrat = false;
    public bool m_IsBuyFund = false;

    /// <summary>
    /// Id of the row last clicked in GetRecive_Onclick. Receive_SystemMessage reads it later to
    /// list that row's rewards, so the message always describes the most recent click.
    /// </summary>
    private uint m_WelfareID;           // 領取中心編號
    /// <summary>
    /// Slot code set by BtnGetErengy_OnClick. It is 0 when no slot is open, 1 to 3 for a noon,
    /// night or midnight claim that is sent, 4 when stamina is too high, and 5 when the slot's flag
    /// check is true.
    /// </summary>
    private byte m_Timetype;
    /// <summary>
    /// Max means no page is chosen yet, and during MainPageGroup the first visible tab in loop
    /// order claims it. NowType and GetFirstMainPage treat the enum's numeric value as the Btn_
    /// suffix, for example value 4 and Btn_4.
    /// </summary>
    public EMallEventType m_CurrentType = EMallEventType.Max; // 目前頁籤種類1:首充  2:累計 3:消費

    /// <summary>
    /// 商城特惠更新值//(商城活動判斷為開啟的時候會設定為EMallEvent_SetActive.IsRight，否則就是NotRight，
    /// 這個值會一直保存，知道玩家登出遊戲才會被清空。
    /// </summary>
    private EMallEvent_SetActive m_TotalPay = EMallEvent_SetActive.NotRight;
    private EMallEvent_SetActive m_TotalSpend = EMallEvent_SetActive.NotRight;
    private EMallEvent_SetActive m_DailyPay = EMallEvent_SetActive.NotRight;
    private EMallEvent_SetActive m_DailySpend = EMallEvent_SetActive.NotRight;

    /// <summary>
    /// 推動精靈特效使用欄位
    /// </summary>
    private bool IsTotalPay = true;
    private bool IsTotalSpend = true;
    private bool IsDailyPay = true;
    private bool IsDailySpend = true;
    /// <summary>
    /// 判斷特效是否在跑流程(減少流程執行次數所作的變數)
    /// </summary>
    private bool m_IsRun = false;

    // 快速滑動
    private float m_StartPos;           //滑動欄初始位置
    /// <summary>
    /// Pixel height of the first tab's background sprite, read once. It is used as the size of one
    /// tab step in the scroll arithmetic.
    /// </summary>
    private int m_MainPageObj_Y;        //主頁籤用物件的Y座標位置
    /// <summary>
    /// Recycled row components of the total list, shared by TotalPay and TotalSpend. OnSetData
    /// chooses which data list fills them from m_CurrentType.
    /// </summary>
    private List<MWelfare_SurpriseData> m_TotalPayScrollViewList = new List<MWelfare_SurpriseData>();
    /// <summary>
    /// Recycled row components of the daily list, shared by DailyPay and DailySpend in the same
    /// way.
    /// </summary>
    private List<MWelfare_SurpriseData> m_DailyAllScrollViewList = new List<MWelfare_SurpriseData>();
    /// <summary>
    /// Visible tabs in display order, rebuilt by MainPageGroup. Index 0 decides the fallback page
    /// in GetFirstMainPage and UpdateCurrentType.
    /// </summary>
    private List<GameObject> m_MainPageList = new List<GameObject>();
    /// <summary>
    /// Red-dot children of the visible tabs. MainPageGroup appends to this list on each rebuild.
    /// </summary>
    private List<GameObject> m_MainPageTipList = new List<GameObject>();
    /// <summary>
    /// Content pages Tab1 to Tab8 in that order, filled by UIPageInit.
    /// </summary>
    private List<GameObject> m_UIPageList = new List<GameObject>();

    // 首冲頁面列表
    private List<RewardData> m_FirstPayItemList = new List<RewardData>();


    #region Drawcard_bg
    //首冲
    public UITexture m_Drawcard_FirstPay;
    //累计豪礼
    public UITexture m_Drawcard_Total;
    //每日豪禮-bg
    public UITexture m_Drawcard_Daily;
    //摇钱树
    public UITexture m_Drawcard_MoneyTree;
    //成长基金
    public UITexture m_Drawcard_GrowUp;
    //领取体力bg
    public UITexture m_Drawcard_GetPhysical;
    #endregion

    private UITexture m_TextureTip = null;
    /// <summary>
    /// Set after the first daily reset in Update and not cleared anywhere in this class, so that
    /// reset runs at most once while this component exists.
    /// </summary>
    private bool m_IsReset = false;        //是否已做過每日重置

    /// <summary>
    /// Hands the four page components to the Welfare_Surprise singleton so shared code can reach
    /// them. It then resets the selection, loads the money tree event entry and caches the content
    /// pages. The GetComponent assignments must come before the m_IsStrat copy, which reads through
    /// m_MoneyTree.
    /// </summary>
    protected override void OnLoadComplete()
    {
        // Clearing both lists keeps a repeated load from stacking duplicate pages or rewards.
        m_UIPageList.Clear();
        m_FirstPayItemList.Clear();
        //摇钱树元件
        Singleton<Welfare_Surprise>.Inst.m_MoneyTree = m_MoneyTreeObj.GetComponent<MMoneyTree>();
        //成长基金元件
        Singleton<Welfare_Surprise>.Inst.m_Growing_Fund = m_GrowingUpObj.GetComponent<MGrowing_Fund>();
        Singleton<Welfare_Surprise>.Inst.m_OnlineReward = m_OnlineRewardObj.GetComponent<MOnlineReward>();
        Singleton<Welfare_Surprise>.Inst.m_PeopleWelfare = m_PeopleWelfareObj.GetComponent<MPeopleWelfare>();

        m_IsStrat = Singleton<Welfare_Surprise>.Inst.m_MoneyTree.m_IsStrat;

        //初始化
        m_CurrentType = EMallEventType.Max;

        ReadMallEventData();
        UIPageInit();
    }

    /// <summary>
    /// UpdateUI runs before the base open. The fund jump runs last, so the level-25 page chosen in
    /// UpDateUIPage is followed by a real tab click.
    /// </summary>
    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        RenderSettingsController.SetRender(ERenderKind.UI3D, EQuality.None, eWeatherType.None);
        UpdateUI();
        base.OnOpenUI(callByPrevius, paramList);

        //24級才開啟, 因為需要25級點開福利中心才關閉頁面
        if (Singleton<Welfare_Surprise>.Inst.m_Is24Lv == true && Singleton<Role>.Inst.roleData.level == 25)
        {
            OpenFund();
        }
    }

    /// <summary>
    /// UI資料更新
    /// </summary>
    public void UpdateUI()
    {
        //資料更新(如果收到新的封包就可以做刷新的動作)
        if (Singleton<Welfare_Surprise>.Inst.m_IsHaveNewList == true)
        {
            for (int i = 0; i < Singleton<Welfare_Surprise>.Inst.m_WelfareServerList.Count; i++)
            {
                Singleton<Welfare_Surprise>.Inst.WelfareSurpriseID_OnChange(Singleton<Welfare_Surprise>.Inst.m_WelfareServerList[i]);
            }

            Singleton<Welfare_Surprise>.Inst.GetTotalBannerTime();
            Singleton<Welfare_Surprise>.Inst.m_IsHaveNewList = false;
        }

        // Must come before the one-time block, which reads m_MainPageList[0] and would fail on an
        // empty list.
        MainPageGroup();

        if (m_IsInit == false)
        {
            //累计Banner需要取得
            TextureManager.Load("BG_8006", m_Drawcard_Total);

            m_PhysicalRedDot = m_Btn_MainPhysical.FindChild("Animation/Sprite_ChatTip").gameObject;

            //主頁籤拖拉View設定
            m_StartPos = m_MainDragUI.transform.localPosition.y - m_MainPanel.clipOffset.y;
            m_MainPageObj_Y = m_MainPageList[0].FindChild("Animation/Background").GetComponent<UISprite>().height;
            // All four are reset on the first init regardless of their earlier values.
            m_TotalPay = EMallEvent_SetActive.NotRight;
            m_TotalSpend = EMallEvent_SetActive.NotRight;
            m_DailyPay = EMallEvent_SetActive.NotRight;
            m_DailySpend = EMallEvent_SetActive.NotRight;

            //體力Label
            m_Btn_MainPhysical.FindChild("Animation/Label").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 9);
            m_Lab_SurpriseGift_Title.text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 1);
            m_Lab_PhysicalMain2.text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 57);
            m_GetPhysicalObj.FindChild("Label1").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 166);
            m_GetPhysicalObj.FindChild("Label2").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 187);
            m_GetPhysicalObj.FindChild("Label3").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 169);
            m_GetPhysicalObj.FindChild("Label4").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 167);
            m_GetPhysicalObj.FindChild("Label5").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 188);
            m_GetPhysicalObj.FindChild("Label6").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 169);
            m_GetPhysicalObj.FindChild("Label7").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 168);
            m_GetPhysicalObj.FindChild("Label8").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 188);
            m_GetPhysicalObj.FindChild("Label9").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 169);
            m_GetPhysicalObj.FindChild("Label10").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 57);

            //領取體力的Label
            m_Lab_PhysicalMain1.text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 164);
            m_Lab_PhysicalMain2.text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 165);

            //第一次就做兩個ScrollView的初始化動作
            InitTotalScrollView();
            InitDailyScrollView();

            UpdateCurrentType();
            GameObject gameObject = m_MainPageList[0].gameObject;
            UpdateColor(gameObject);

            m_IsInit = true;
        }

        // Flag 1204 of the role flag byte array chooses the receive button text. FirstPay_OnClick
        // tests the same flag to choose between claiming and opening the deposit UI.
        if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 1204) == true)
        {
            m_Btn_Receive.FindChild("Animation/Label").GetComponent<UILabel>().text = Text.Get(113);
            m_Btn_Receive.FindChild("Animation/Label").GetComponent<UILabel>().color = Singleton<Welfare_Surprise>.Inst.m_ReceiveColor;
        }

        else
        {
            m_Btn_Receive.FindChild("Animation/Label").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 11);
        }

        // Re-sizes whichever list matches the current selection, then redraws its banner.
        UpdateScrollView();
        Banner_OnChanege();

        // Only the component behind the current page is refreshed. The fund handles both Growup
        // variants.
        if (m_CurrentType == EMallEventType.PeopleWelfare)
        {
            Singleton<Welfare_Surprise>.Inst.m_PeopleWelfare.FundBuyCount();
        }
        else if ((m_CurrentType == EMallEventType.Growup) || (m_CurrentType == EMallEventType.GrowupEX))
        {
            Singleton<Welfare_Surprise>.Inst.m_Growing_Fund.SetItemFrame();
        }
        else if (m_CurrentType == EMallEventType.MoneyTree)
        {
            Singleton<Welfare_Surprise>.Inst.m_MoneyTree.GetPayValue();
        }
        // Red dots come last, after m_PhysicalRedDot has been looked up and m_IsInit is set.
        RedTip_SetActive();
    }

    /// <summary>
    /// ScrollView-OnSetData
    /// </summary>
    /// <param name="iDataIndex">資料編號</param>
    /// <param name="iObjIndex">// 顯示的框框編號</param>
    public void OnSetData(int iDataIndex, int iObjIndex)
    {
        //保護機制，沒有init就不做動作
        if (m_IsTotalPayScrollInit == false)
        {
            return;
        }

        // TotalPay and TotalSpend write into the same slot components, so switching tabs only
        // changes which list they read.
        if (m_CurrentType == EMallEventType.TotalPay)
        {
            if (iDataIndex < Singleton<Welfare_Surprise>.Inst.m_MallTotalPayList.Count)
            {
                m_TotalPayScrollViewList[iObjIndex].SetData(Singleton<Welfare_Surprise>.Inst.m_MallTotalPayList[iDataIndex], iDataIndex);
                m_TotalPayScrollViewList[iObjIndex].gameObject.SetActive(true);
            }

            else
            {
                m_TotalPayScrollViewList[iObjIndex].gameObject.SetActive(false);
            }
        }

        else if (m_CurrentType == EMallEventType.TotalSpend)
        {
            if (iDataIndex < Singleton<Welfare_Surprise>.Inst.m_MallTotalSpendList.Count)
            {
                m_TotalPayScrollViewList[iObjIndex].SetData(Singleton<Welfare_Surprise>.Inst.m_MallTotalSpendList[iDataIndex], iDataIndex);
                m_TotalPayScrollViewList[iObjIndex].gameObject.SetActive(true);
            }

            else
            {
                m_TotalPayScrollViewList[iObjIndex].gameObject.SetActive(false);
            }
        }

        else
        {
            //保護機制，沒有init就不做動作
            if (m_IsDailyAllScrollInit == false)
            {
                return;
            }

            if (m_CurrentType == EMallEventType.DailyPay)
            {
                if (iDataIndex < Singleton<Welfare_Surprise>.Inst.m_MallDailyPayList.Count)
                {
                    m_DailyAllScrollViewList[iObjIndex].SetData(Singleton<Welfare_Surprise>.Inst.m_MallDailyPayList[iDataIndex], iDataIndex);
                    m_DailyAllScrollViewList[iObjIndex].gameObject.SetActive(true);
                }

                else
                {
                    m_DailyAllScrollViewList[iObjIndex].gameObject.SetActive(false);
                }
            }

            else if (m_CurrentType == EMallEventType.DailySpend)
            {
                if (iDataIndex < Singleton<Welfare_Surprise>.Inst.m_MallDailySpendList.Count)
                {
                    m_DailyAllScrollViewList[iObjIndex].SetData(Singleton<Welfare_Surprise>.Inst.m_MallDailySpendList[iDataIndex], iDataIndex);
                    m_DailyAllScrollViewList[iObjIndex].gameObject.SetActive(true);
                }

                else
                {
                    m_DailyAllScrollViewList[iObjIndex].gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// 頁籤種類判斷
    /// </summary>
    void UpdateCurrentType()
    {
        string tStr = m_MainPageList[0].gameObject.name;
        string tEStr = tStr.Substring(4, 1);
        int tEMallEventType = int.Parse(tEStr);

        if (tEMallEventType == 1)
        {
            m_CurrentType = EMallEventType.FirstPay;
        }

        else if (tEMallEventType == 2)
        {
            m_CurrentType = EMallEventType.TotalPay;
        }

        else if (tEMallEventType == 3)
        {
            m_CurrentType = EMallEventType.TotalSpend;
        }

        else if (tEMallEventType == 4)
        {
            m_CurrentType = EMallEventType.DailyPay;
        }

        else if (tEMallEventType == 5)
        {
            m_CurrentType = EMallEventType.DailySpend;
        }
        else if (tEMallEventType == 6)
        {
            m_CurrentType = EMallEventType.MoneyTree;
        }

        else if (tEMallEventType == 7)
        {
            m_CurrentType = EMallEventType.Growup;
        }
        else if (tEMallEventType == 9)
        {
            m_CurrentType = EMallEventType.OnLineReward;
        }
        else if (tEMallEventType == 10)
        {
            m_CurrentType = EMallEventType.PeopleWelfare;
        }
        else if (tEMallEventType == 11)
        {
            m_CurrentType = EMallEventType.GetPhysical;
        }

        else
        {
            return;		// 找不到該筆資料
        }
    }

    /// <summary>
    /// ScrollView - UpdateScrollView
    /// </summary>
    public void UpdateScrollView()
    {
        //累計豪禮-判斷頁籤(累計與消費頁籤共用)
        if (m_CurrentType == EMallEventType.TotalPay)
        {
            m_TotalScrollView.WelfareInit(Singleton<Welfare_Surprise>.Inst.m_MallTotalPayList.Count);
        }

        else if (m_CurrentType == EMallEventType.TotalSpend)
        {
            m_TotalScrollView.WelfareInit(Singleton<Welfare_Surprise>.Inst.m_MallTotalSpendList.Count);
        }

        //每日豪禮-判斷頁籤(每日與每日特價頁籤共用)
        else if (m_CurrentType == EMallEventType.DailyPay)
        {
            m_DailyScrollView.WelfareInit(Singleton<Welfare_Surprise>.Inst.m_MallDailyPayList.Count);
        }

        else if (m_CurrentType == EMallEventType.DailySpend)
        {
            m_DailyScrollView.WelfareInit(Singleton<Welfare_Surprise>.Inst.m_MallDailySpendList.Count);
        }
        else
        {
            m_TotalScrollView.SetActive(false);
            m_DailyScrollView.SetActive(false);
        }
    }
    /// <summary>
    /// ScrollView - 每日豪禮初始化
    /// </summary>
    private void InitDailyScrollView()
    {
        if (m_IsDailyInit == false)
        {
            m_CurrentType = EMallEventType.DailyPay;
            // The Vector2 y equals m_ScrollViewPOS_Y, which keeps the row pitch in line with the
            // row arithmetic in ReSetScrollViewPos.
            m_DailyScrollView.InitGetComponent<MWelfare_SurpriseData>(1, 7, new Vector2(0, m_ScrollViewPOS_Y), new Vector3(0, -55, 0), Singleton<Welfare_Surprise>.Inst.m_MallDailyPayList.Count, m_DailyTmpObj.transform, OnSetData,
                    ref m_DailyAllScrollViewList);

            for (int i = 0; i < m_DailyAllScrollViewList.Count; i++)
            {
                m_DailyAllScrollViewList[i].Init();
            }

            m_DailyScrollView.SetActive(false);

            // Set only after every slot is initialised, so OnSetData ignores callbacks made while
            // the slots are being created.
            m_IsDailyAllScrollInit = true;
            m_IsDailyInit = true;
        }
        m_DailyScrollView.RsInit(Singleton<Welfare_Surprise>.Inst.m_MallDailyPayList.Count);
    }
    /// <summary>
    /// ScrollView - 累計豪禮初始化
    /// </summary>
    private void InitTotalScrollView()
    {
        if (m_IsTotalInit == false)
        {
            m_CurrentType = EMallEventType.TotalPay;
            m_TotalScrollView.InitGetComponent<MWelfare_SurpriseData>(1, 7, new Vector2(0, m_ScrollViewPOS_Y), new Vector3(0, -55, 0), Singleton<Welfare_Surprise>.Inst.m_MallTotalPayList.Count, m_TotalPayTmpObj.transform, OnSetData,
                    ref m_TotalPayScrollViewList);

            for (int i = 0; i < m_TotalPayScrollViewList.Count; i++)
            {
                m_TotalPayScrollViewList[i].Init();
            }

            m_TotalScrollView.SetActive(false);

            m_IsTotalPayScrollInit = true;
            m_IsTotalInit = true;
        }
        m_DailyScrollView.RsInit(Singleton<Welfare_Surprise>.Inst.m_MallTotalPayList.Count);
    }
    /// <summary>
    /// 首冲頁面初始化
    /// </summary>

    void InitItemFrameObj()
    {
        //是否已經做初始化
        if (m_IsFirstPayInit == false)
        {
            Text_Explain();
            if (m_Drawcard_FirstPay.mainTexture == null)
            {
                TextureManager.Load("BG_8009", m_Drawcard_FirstPay);
            }

            //首充背景圖
            m_FirstPayObj.SetActive(true);

            // Claims the selection only if nothing else has.
            if (m_CurrentType == EMallEventType.Max)
            {
                m_CurrentType = EMallEventType.FirstPay;
            }

            //取得ItemFrames元件
            UIFrame uiFrame = UIs.GetUI<UIFrame>();
            GameObject go = uiFrame.GetItemFrameObj(true, false, false, false, false, false, false, false);
            go.transform.parent = m_FirstPayObj.transform;
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = new Vector3(445, 6.4f, 0);
            go.SetActive(true);

            //Init ItemFrames
            m_ItemFrame = go.GetComponent<UIItemFrame>();
            // The template stays hidden, and only its clones show rewards.
            m_ItemFrame.SetActive(false);

            //取得luckyBagData值
            LuckyBagData luckyBagData;
            // When no lucky bag entry matches, the list stays empty and no frames are created. On
            // a match exactly m_FirstPayItemMax (10) rewards are copied, so the rewards array
            // needs at least ten entries.
            if (Singleton<Data>.Inst.luckyBagData.TryGetValue(Singleton<Welfare_Surprise>.Inst.m_FirstPayData.welfaredata[0].Item_ID, out luckyBagData))
            {
                for (int i = 0; i < m_FirstPayItemMax; i++)
                {
                    //存入奖励信息
                    m_FirstPayItemList.Add(luckyBagData.rewards[i]);
                }
            }

            //道具框-實體化,設定ItemFrame的資訊
            GameObject tItemFrameObj = null;
            for (int i = 0; i < m_FirstPayItemList.Count; i++)
            {
                tItemFrameObj = UnityEngine.Object.Instantiate(m_ItemFrame.gameObject) as GameObject;
                tItemFrameObj.transform.parent = m_FirstPayObj.FindChild("Object").transform;
                tItemFrameObj.transform.localScale = new Vector3(1, 1, 1);

                // The first five frames go in the row at y 42 and the rest at y -45, with x = -175
                // + 87 × column. So i = 4 gives x 173, and i = 7 gives column 2 and x -1.
                if (i < 5)
                {
                    tItemFrameObj.transform.localPosition = new Vector3(-175f + 87 * i, 42f, 0);
                }

                else
                {
                    tItemFrameObj.transform.localPosition = new Vector3(-175f + 87 * (i - 5), -45f, 0);
                }

                tItemFrameObj.name = "ItemFrame" + i;
                tItemFrameObj.SetActive(true);

                //前10個才是顯示的物品
                m_ItemFrame = tItemFrameObj.GetComponent<UIItemFrame>();
                m_ItemFrame.SetSurprise_FisrtPay(m_FirstPayItemList[i]);
            }

            //按鈕初始化
            m_Btn_Receive.SetActive(true);
            // The button reads Text 113 when IsFirstPayFlag is true, and otherwise shows the
            // receive text from the welfare table.
            if (Singleton<Welfare_Surprise>.Inst.IsFirstPayFlag() == true)
            {
                m_Btn_Receive.FindChild("Animation/Label").GetComponent<UILabel>().text = Text.Get(113);
            }
            else
            {
                m_Btn_Receive.FindChild("Animation/Label").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 11);
            }
            m_IsFirstPayInit = true;
        }
    }
    /// <summary>
    /// 领取体力
    /// </summary>
    public void BtnGetErengy_OnClick()
    {
        m_Timetype = 0;
        if (Singleton<Welfare_Surprise>.Inst.PhysicalRedDot_Noon())
        {
            if (Singleton<Welfare_Surprise>.Inst.physicalFlag_Noon())
            {
                m_Timetype = 5;
            }

            else if (Singleton<Role>.Inst.roleData.physical <= (m_PhysicalMax - m_NoonGetphysical))
            {
                m_Timetype = 1;
            }

            else
            {
                m_Timetype = 4;
            }
        }

        else if (Singleton<Welfare_Surprise>.Inst.PhysicalRedDot_Night())
        {
            if (Singleton<Welfare_Surprise>.Inst.physicalFlag_Night())
            {
                m_Timetype = 5;
            }

            else if (Singleton<Role>.Inst.roleData.physical <= (m_PhysicalMax - m_NightGetphysical))
            {
                m_Timetype = 2;
            }

            else
            {
                m_Timetype = 4;
            }
        }

        else if (Singleton<Welfare_Surprise>.Inst.PhysicalRedDot_MidNight())
        {
            if (Singleton<Welfare_Surprise>.Inst.physicalFlag_MidNight())
            {
                m_Timetype = 5;
            }

            else if (Singleton<Role>.Inst.roleData.physical <= (m_PhysicalMax - m_MidnightGetphysical))
            {
                m_Timetype = 3;
            }

            else
            {
                m_Timetype = 4;
            }
        }

        if ((m_Timetype > 0) && (m_Timetype < 4))
        {
            Packet tPacket = Packet.GetTemp();
            // The single byte payload is the slot code 1, 2 or 3.
            tPacket.Add(m_Timetype);	// 領取時段
            ClientSocket.Send((byte)DaldetroProtocol.Surprise, (byte)Client.Surprise.GettingPhysical, tPacket);
        }

        else if (m_Timetype == 0)
        {
            UIs.AddCenterMessage(Text.Get(Text.Type.UI_WELFARE_SURPRISE, 58), false);
        }
        else if (m_Timetype == (byte)4)
        {
            UIs.AddCenterMessage(Text.Get(Text.Type.UI_WELFARE_SURPRISE, 59), false);
        }

        else if (m_Timetype == 5)
        {
            UIs.AddCenterMessage(Text.Get(Text.Type.UI_WELFARE_SURPRISE, 60), false);
        }
    }
	/// <summary>
    /// 页面初始化
    /// </summary>
    public void UIPageInit()
    {
        m_UIPageList.Clear();

        GameObject tObj = null;

        for (int i = 0; i < m_PageKindMax; i++)
        {
            tObj = m_SurpriseGiftUI.FindChild("Tab" + (i + 1)).gameObject;
            m_UIPageList.Add(tObj);
        }
    }
	/// <summary>
    /// 主页面整理
    /// </summary>
    public void MainPageGroup()
    {
        //移除目前記錄
        m_MainPageList.Clear();

        GameObject tObj = null;
        UILabel tLabel;
        DateTime tTime = Singleton<Role>.Inst.serverDateTime;
        //調整各頁的設置，方便之後檢查等級有沒有符合領取
        for (int i = 0; i < m_MainPageMax; i++)
        {
            // The first-pay tab is hidden once IsFirstPayAwardFlag is true. Otherwise it is listed
            // and its page is built by InitItemFrameObj, which does real work only once.
            if (i == 0)
            {
                tObj = m_MainDragUI.FindChild("Btn_" + (i + 1)).gameObject;
                if (Singleton<Welfare_Surprise>.Inst.IsFirstPayAwardFlag() == true)
                {
                    tObj.SetActive(false);
                }
                else
                {
                    tLabel = tObj.FindChild("Animation/Label").GetComponent<UILabel>();
                    // The label id is UI_WELFARE_SURPRISE's numeric value plus 2 plus the index,
                    // so i = 0 adds 2 and i = 4 adds 6.
                    tLabel.text = Text.Get((uint)Text.Type.UI_WELFARE_SURPRISE + 2 + (uint)i);

                    m_MainPageList.Add(tObj);
                    InitItemFrameObj();
                    tObj.SetActive(true);
                }
            }

            else if (i == 1)
            {
                tObj = m_MainDragUI.FindChild("Btn_2").gameObject;
                tLabel = tObj.FindChild("Animation/Label").GetComponent<UILabel>();
                tLabel.text = Text.Get((uint)Text.Type.UI_WELFARE_SURPRISE + 2 + (uint)i);

                //累计豪礼页籤长度大于0，表示有累计豪礼活动存在
                if (Singleton<Welfare_Surprise>.Inst.m_MallTotalPayList.Count > 0)
                {
                    if (Singleton<Welfare_Surprise>.Inst.WelfareS_IsOpen(4))
                    {
                        m_MainPageList.Add(tObj);
                        tObj.SetActive(true);
                        if (m_CurrentType == EMallEventType.Max)
                        {
                            m_CurrentType = EMallEventType.TotalPay;
                        }
                    }
                    else
                    {
                        // A tab hidden while selected moves the selection to the first tab
                        // collected so far in this rebuild.
                        if (m_CurrentType == EMallEventType.TotalPay)
                        {
                            GetFirstMainPage();
                        }
                        tObj.SetActive(false);
                    }
                }

                else
                {
                    if (m_CurrentType == EMallEventType.TotalPay)
                    {
                        GetFirstMainPage();
                    }
                    tObj.SetActive(false);
                }
            }

            else if (i == 2)
            {
                tObj = m_MainDragUI.FindChild("Btn_3").gameObject;
                tLabel = tObj.FindChild("Animation/Label").GetComponent<UILabel>();
                tLabel.text = Text.Get((uint)Text.Type.UI_WELFARE_SURPRISE + 2 + (uint)i);

                //累计消费页籤长度大于0，表示有累计消费活动存在
                if (Singleton<Welfare_Surprise>.Inst.m_MallTotalSpendList.Count > 0)
                {
                    if (Singleton<Welfare_Surprise>.Inst.WelfareS_IsOpen(5))
                    {
                        m_MainPageList.Add(tObj);
                        tObj.SetActive(true);
                        if (m_CurrentType == EMallEventType.Max)
                        {
                            m_CurrentType = EMallEventType.TotalSpend;
                        }
                    }
                    else
                    {
                        if (m_CurrentType == EMallEventType.TotalSpend)
                        {
                            GetFirstMainPage();
                        }
                        tObj.SetActive(false);
                    }
                }

                else
                {
                    if (m_CurrentType == EMallEventType.TotalSpend)
                    {
                        GetFirstMainPage();
                    }
                    tObj.SetActive(false);
                }
            }

            else if (i == 3)
            {
                tObj = m_MainDragUI.FindChild("Btn_4").gameObject;
                tLabel = tObj.FindChild("Animation/Label").GetComponent<UILabel>();
                tLabel.text = Text.Get((uint)Text.Type.UI_WELFARE_SURPRISE + 2 + (uint)i);

                if (Singleton<Welfare_Surprise>.Inst.m_MallDailyPayList.Count > 0)
                {
                    if (Singleton<Welfare_Surprise>.Inst.WelfareS_IsOpen(2))
                    {
                        m_MainPageList.Add(tObj);
                        tObj.SetActive(true);
                        if (m_CurrentType == EMallEventType.Max)
                        {
                            m_CurrentType = EMallEventType.DailyPay;
                        }
                    }
                    else
                    {
                        if (m_CurrentType == EMallEventType.DailyPay)
                        {
                            GetFirstMainPage();
                        }
                        tObj.SetActive(false);
                    }
                }

                else
                {
                    if (m_CurrentType == EMallEventType.DailyPay)
                    {
                        GetFirstMainPage();
                    }
                    tObj.SetActive(false);
                }
            }

            else if (i == 4)
            {
                tObj = m_MainDragUI.FindChild("Btn_5").gameObject;
                tLabel = tObj.FindChild("Animation/Label").GetComponent<UILabel>();
                tLabel.text = Text.Get((uint)Text.Type.UI_WELFARE_SURPRISE + 2 + (uint)i);

                if (Singleton<Welfare_Surprise>.Inst.m_MallDailySpendList.Count > 0)
                {
                    if (Singleton<Welfare_Surprise>.Inst.WelfareS_IsOpen(3))
                    {
                        m_MainPageList.Add(tObj);
                        tObj.SetActive(true);
                        if (m_CurrentType == EMallEventType.Max)
                        {
                            m_CurrentType = EMallEventType.DailySpend;
                        }
                    }
                    else
                    {
                        if (m_CurrentType == EMallEventType.DailySpend)
                        {
                            GetFirstMainPage();
                        }
                        tObj.SetActive(false);
                    }
                }

                else
                {
                    if (m_CurrentType == EMallEventType.DailySpend)
                    {
                        GetFirstMainPage();
                    }
                    tObj.SetActive(false);
                }
            }
            else if (i == 5)
            {
                tObj = m_MainDragUI.FindChild("Btn_6").gameObject;
                tLabel = tObj.FindChild("Animation/Label").GetComponent<UILabel>();
                tLabel.text = Text.Get((uint)Text.Type.UI_WELFARE_SURPRISE + 2 + (uint)i);

                if (Singleton<Welfare_Surprise>.Inst.m_IsMoneyTreeOpen == true)
                {
                    // Shown only while the server time is in [start, end), so the start instant is
                    // included and the end instant is not.
                    if (Singleton<Role>.Inst.serverDateTime >= Singleton<Welfare_Surprise>.Inst.m_MoneyTreeStartTime && Singleton<Role>.Inst.serverDateTime < Singleton<Welfare_Surprise>.Inst.m_MoneyTreeEndTime)
                    {
                        tObj.SetActive(true);
                        m_MainPageList.Add(tObj);
                        if (m_CurrentType == EMallEventType.Max)
                        {
                            // Page 3 is hidden here, and UpDateUIPage at the end of MainPageGroup
                            // shows it again for the MoneyTree selection.
                            m_UIPageList[3].SetActive(false);
                            m_CurrentType = EMallEventType.MoneyTree;
                            Singleton<Welfare_Surprise>.Inst.m_MoneyTree.SetInitMoneyTree();
                        }
                    }

                    else
                    {
                        tObj.SetActive(false);
                    }
                }

                else
                {
                    tObj.SetActive(false);
                }
            }
            else if (i == 6)
            {
                tObj = m_MainDragUI.FindChild("Btn_7").gameObject;
                tLabel = tObj.FindChild("Animation/Label").GetComponent<UILabel>();
                tLabel.text = Text.Get((uint)Text.Type.UI_WELFARE_SURPRISE + 2 + (uint)i);
                // The fund tab is always visible. When it claims the selection, the fund component
                // is told the Growup variant before its frames and UI are built.
                tObj.SetActive(true);
                m_MainPageList.Add(tObj);
                if (m_CurrentType == EMallEventType.Max)
                {
                    m_CurrentType = EMallEventType.Growup;
                    Singleton<Welfare_Surprise>.Inst.m_Growing_Fund.m_CurrentType = EMallEventType.Growup;
                    Banner_OnChanege();
                    Singleton<Welfare_Surprise>.Inst.m_Growing_Fund.SetItemFrame();
                    Singleton<Welfare_Surprise>.Inst.m_Growing_Fund.UpDateUI();
                }
            }
            else if (i == 7)
            {
                tObj = m_MainDragUI.FindChild("Btn_8").gameObject;
                // Needs both IsPrimaryDataFlag and a VIP level of 5 or higher. The label is fixed
                // text 10 rather than the index-based id.
                if (Singleton<Welfare_Surprise>.Inst.IsPrimaryDataFlag() == true && Singleton<Role>.Inst.roleData.vip >= 5)
                {
                    tObj.FindChild("Animation/Label").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 10);
                    tObj.SetActive(true);
                    m_MainPageList.Add(tObj);
                    if (m_CurrentType == EMallEventType.Max)
                    {
                        m_CurrentType = EMallEventType.GrowupEX;
                    }
                }
                else
                {
                    tObj.SetActive(false);
                }
            }
            else if (i == 8)
            {
                tObj = m_MainDragUI.FindChild("Btn_9").gameObject;
                tObj.FindChild("Animation/Label").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 152);

                // Hidden when the role's online flag is off or the list is empty. It is also
                // hidden, and the selection moves, once IsOnlineReward_End is true. It is shown
                // only when IsOnlineReward_Start is true, and hidden otherwise.
                if (Singleton<Role>.Inst.m_IsOnlineReward == false || Singleton<Welfare_Surprise>.Inst.m_OnlineWelfareList.Count == 0 || Singleton<Welfare_Surprise>.Inst.m_OnlineWelfareList == null)
                {
                    tObj.SetActive(false);
                }

                else if (Singleton<Welfare_Surprise>.Inst.IsOnlineReward_End())
                {
                    tObj.SetActive(false);
                    if (m_CurrentType == EMallEventType.OnLineReward)
                    {
                        GetFirstMainPage();
                    }
                }

                else if (Singleton<Welfare_Surprise>.Inst.IsOnlineReward_Start())
                {
                    m_MainPageList.Add(tObj);
                    tObj.SetActive(true);

                    if (m_CurrentType == EMallEventType.Max)
                    {
                        m_CurrentType = EMallEventType.OnLineReward;
                        Singleton<Welfare_Surprise>.Inst.m_OnlineReward.SetItemFrame();
                        Singleton<Welfare_Surprise>.Inst.m_OnlineReward.Check_Time();
                    }
                }

                else
                {
                    tObj.SetActive(false);
                }
            }
            else if (i == 9)
            {
                // Needs the server entry of Kind 9 with Open equal to 1, m_IsPeopleWelfare set and
                // a non-empty list. When Open is 1 but m_IsPeopleWelfare is false, the tab's
                // active state is left as it was.
                WelfareServerData data = Singleton<Welfare_Surprise>.Inst.m_WelfareServerList.Find(Item => Item.Kind == 9);
                tObj = m_MainDragUI.FindChild("Btn_10").gameObject;
                tObj.FindChild("Animation/Label").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 153);

                if (data.Open == 1)
                {
                    if (Singleton<Welfare_Surprise>.Inst.m_IsPeopleWelfare == true)
                    {
                        if (Singleton<Welfare_Surprise>.Inst.m_PeopleWelfareList.Count == 0 || Singleton<Welfare_Surprise>.Inst.m_PeopleWelfareList == null)
                        {
                            tObj.SetActive(false);
                        }

                        else
                        {
                            tObj.SetActive(true);
                            m_MainPageList.Add(tObj);
                            if (m_CurrentType == EMallEventType.Max)
                            {
                                m_CurrentType = EMallEventType.PeopleWelfare;
                                Singleton<Welfare_Surprise>.Inst.m_PeopleWelfare.SetInit();
                            }
                        }
                    }
                }

                else
                {
                    tObj.SetActive(false);
                }
            }

            else if (i == m_FirstPayItemMax)
            {
                tObj = m_MainDragUI.FindChild("Btn_11").gameObject;
                tObj.SetActive(true);
                m_MainPageList.Add(tObj);
                if (m_CurrentType == EMallEventType.Max)
                {
                    m_CurrentType = EMallEventType.GetPhysical;
                }
            }
        }

        //小紅點取得
        for (int i = 0; i < m_MainPageList.Count; i++)
        {
            GameObject obj = m_MainPageList[i].FindChild("Animation/Sprite_ChatTip").gameObject;
            m_MainPageTipList.Add(obj);
        }

        // Positions come first so NowType can highlight, then the page for the final selection is
        // shown.
        MainPageResetPos();
        UpDateUIPage();
    }
	/// <summary>
    /// 主页面位置重制
    /// </summary>
    void MainPageResetPos()
    {
        for (int i = 0; i < m_MainPageList.Count; i++)
        {
            m_MainPageList[i].transform.localPosition = new Vector3(0, m_MainPage_X * i, 0);
        }
        NowType();
        if (m_MainPageList.Count > m_MainPageNum)
        {
            m_MainPage_ScrollView.enabled = true;                   //開啓動態scrollview
            m_Particle_Down.gameObject.SetActive(true);
        }
        else
        {
            m_MainPage_ScrollView.enabled = false;                  //關閉動態scrollview
            m_Particle_Down.gameObject.SetActive(false);
        }
    }
	/// <summary>
    /// UI页面更新
    /// </summary>
    void UpDateUIPage()
    {
        for (int i = 0; i < m_UIPageList.Count; i++)
        {
            m_UIPageList[i].gameObject.SetActive(false);
        }

        //proto 41更新且玩家25级时
        if (Singleton<Welfare_Surprise>.Inst.m_Is24Lv == true && Singleton<Role>.Inst.roleData.level == 25)
        {
            m_UIPageList[4].SetActive(true);

            m_TotalScrollView.SetActive(false);
            m_DailyScrollView.SetActive(false);
            return;
        }

        //首充
        if (m_CurrentType == EMallEventType.FirstPay)
        {
            m_UIPageList[0].SetActive(true);
            m_TotalScrollView.SetActive(false);
            m_DailyScrollView.SetActive(false);
        }
        //累计豪礼
        else if (m_CurrentType == EMallEventType.TotalPay || m_CurrentType == EMallEventType.TotalSpend)
        {
            m_UIPageList[1].SetActive(true);
            if (m_IsTotalInit == false)
            {
                InitTotalScrollView();
            }
            m_TotalScrollView.SetActive(true);
        }
        //每日豪禮
        else if (m_CurrentType == EMallEventType.DailyPay || m_CurrentType == EMallEventType.DailySpend)
        {
            m_UIPageList[2].SetActive(true);
            if (m_IsDailyInit == false)
            {
                InitDailyScrollView();
            }
            m_DailyScrollView.SetActive(true);
        }
        //摇钱树
        else if (m_CurrentType == EMallEventType.MoneyTree)
        {
            m_UIPageList[3].SetActive(true);
        }
        //成长基金
        else if (m_CurrentType == EMallEventType.Growup || m_CurrentType == EMallEventType.GrowupEX)
        {
            m_UIPageList[4].SetActive(true);
            Banner_OnChanege();
            Singleton<Welfare_Surprise>.Inst.m_Growing_Fund.SetItemFrame();
            Singleton<Welfare_Surprise>.Inst.m_Growing_Fund.UpDateUI();
        }
        //領取體力
        else if (m_CurrentType == EMallEventType.GetPhysical)
        {
            m_UIPageList[5].SetActive(true);
            Banner_OnChanege();
        }
        else if (m_CurrentType == EMallEventType.OnLineReward)
        {
            m_UIPageList[6].SetActive(true);
            Singleton<Welfare_Surprise>.Inst.m_OnlineReward.SetItemFrame();
            Singleton<Welfare_Surprise>.Inst.m_OnlineReward.Check_Time();
        }
        else if (m_CurrentType == EMallEventType.PeopleWelfare)
        {
            //人人福利
            m_UIPageList[7].SetActive(true);
            Singleton<Welfare_Surprise>.Inst.m_PeopleWelfare.SetInit();
        }
        Check_Sprite();
    }

    /// <summary>
    /// Hides the stamina tab's red-dot sprite and stops its tween by disabling both components,
    /// while the game object stays active. It also hides the claim button.
    /// </summary>
    public void GetPhysical_Success()
    {
        UISprite tSprite = m_Btn_MainPhysical.FindChild("Animation/Sprite_ChatTip").GetComponent<UISprite>();
        TweenPosition tTween = m_Btn_MainPhysical.FindChild("Animation/Sprite_ChatTip").GetComponent<TweenPosition>();
        tTween.enabled = false;
        tSprite.enabled = false;
        m_Btn_GetPhysical.SetActive(false);
    }
    /// <summary>
    /// 主頁籤整理，回傳頁籤種類，給頁籤OnClick會回傳的值
    /// </summary>
    /// <param name="iObj">主頁籤選擇的頁籤</param>
    public void MainPage_OnClick(GameObject iObj)
    {
        m_TotalPayObj.SetActive(false);
        m_DailyPayObj.SetActive(false);
        m_MoneyTreeObj.SetActive(false);
        m_GrowingUpObj.SetActive(false);
        m_GetPhysicalObj.SetActive(false);
        m_OnlineRewardObj.SetActive(false);
        m_PeopleWelfareObj.SetActive(false);
        m_FirstPayObj.SetActive(false);
        switch (iObj.name)
        {
            //首充禮包
            case "Btn_1":
                m_CurrentType = EMallEventType.FirstPay;
                m_FirstPayObj.SetActive(true);
                break;

            //累计豪礼
            case "Btn_2":
                m_CurrentType = EMallEventType.TotalPay;
                Banner_OnChanege();
                m_TotalPayObj.SetActive(true);
                // Passing true refreshes this tab's red dot and scrolls the list to the row number
                // returned by WelfareS_PayAndSpend.
                RedDot_TotalPay(true);
                m_TotalPaySrcollViewObj.SetActive(true);
                m_DailySrcollViewObj.SetActive(false);
                // m_CurrentType is already set above, so OnSetData, which branches on it, fills
                // the slots from this list.
                m_TotalScrollView.WelfareInit(Singleton<Welfare_Surprise>.Inst.m_MallTotalPayList.Count);
                break;

            //累计消费
            case "Btn_3":
                m_CurrentType = EMallEventType.TotalSpend;
                Banner_OnChanege();
                m_TotalPayObj.SetActive(true);
                RedDot_TotalSpend(true);
                m_TotalPaySrcollViewObj.SetActive(true);
                m_DailySrcollViewObj.SetActive(false);
                m_TotalScrollView.WelfareInit(Singleton<Welfare_Surprise>.Inst.m_MallTotalSpendList.Count);
                break;

            //每日豪禮
            case "Btn_4":
                m_CurrentType = EMallEventType.DailyPay;
                Banner_OnChanege();
                m_DailyPayObj.SetActive(true);
                RedDot_DailyPay(true);
                m_DailySrcollViewObj.SetActive(true);
                m_TotalPaySrcollViewObj.SetActive(false);
                m_DailyScrollView.WelfareInit(Singleton<Welfare_Surprise>.Inst.m_MallDailyPayList.Count);
                break;

            //每日特价
            case "Btn_5":
                m_CurrentType = EMallEventType.DailySpend;
                Banner_OnChanege();
                m_DailyPayObj.SetActive(true);
                RedDot_DailySpend(true);
                m_DailySrcollViewObj.SetActive(true);
                m_TotalPaySrcollViewObj.SetActive(false);
                m_DailyScrollView.WelfareInit(Singleton<Welfare_Surprise>.Inst.m_MallDailySpendList.Count);
                break;

            //摇钱树
            case "Btn_6":
                m_CurrentType = EMallEventType.MoneyTree;
                m_MoneyTreeObj.SetActive(true);
                Singleton<Welfare_Surprise>.Inst.m_MoneyTree.SetInitMoneyTree();
                break;

            //成长基金
            case "Btn_7":
                m_CurrentType = EMallEventType.Growup;
                // The fund component gets its variant before SetItemFrame and UpDateUI, which run
                // for both fund tabs.
                Singleton<Welfare_Surprise>.Inst.m_Growing_Fund.m_CurrentType = EMallEventType.Growup;
                m_GrowingUpObj.SetActive(true);
                Banner_OnChanege();
                Singleton<Welfare_Surprise>.Inst.m_Growing_Fund.SetItemFrame();
                Singleton<Welfare_Surprise>.Inst.m_Growing_Fund.UpDateUI();
                break;
            //成長基金EX
            case "Btn_8":
                m_CurrentType = EMallEventType.GrowupEX;
                Singleton<Welfare_Surprise>.Inst.m_Growing_Fund.m_CurrentType = EMallEventType.GrowupEX;
                m_GrowingUpObj.SetActive(true);
                Banner_OnChanege();
                Singleton<Welfare_Surprise>.Inst.m_Growing_Fund.SetItemFrame();
                Singleton<Welfare_Surprise>.Inst.m_Growing_Fund.UpDateUI();
                break;
            //在线礼包
            case "Btn_9":
                m_CurrentType = EMallEventType.OnLineReward;
                Banner_OnChanege();
                m_OnlineRewardObj.SetActive(true);
                Singleton<Welfare_Surprise>.Inst.m_OnlineReward.SetItemFrame();
                Singleton<Welfare_Surprise>.Inst.m_OnlineReward.Check_Time();
                break;
            //人人福利
            case "Btn_10":
                m_CurrentType = EMallEventType.PeopleWelfare;
                Banner_OnChanege();
                m_PeopleWelfareObj.SetActive(true);
                Singleton<Welfare_Surprise>.Inst.m_PeopleWelfare.SetInit();
                break;
            //領取體力
            case "Btn_11":
                m_CurrentType = EMallEventType.GetPhysical;
                Banner_OnChanege();
                m_GetPhysicalObj.SetActive(true);
                break;
        }

        Check_Sprite();
        UpdateColor(iObj);
    }
    /// <summary>
    /// 檢查要出現的遊戲圖示
    /// </summary>
    void Check_Sprite()
    {
        if (m_CurrentType == EMallEventType.TotalPay || m_CurrentType == EMallEventType.TotalSpend || m_CurrentType == EMallEventType.DailyPay || m_CurrentType == EMallEventType.DailySpend)
        {
            m_SpriteObj.SetActive(false);
        }

        else if (m_CurrentType == EMallEventType.MoneyTree)
        {
            m_SpriteObj.SetActive(true);
            m_SpriteObj.FindChild("ICON_Mid").gameObject.SetActive(false);
            m_SpriteObj.FindChild("ICON_Down").gameObject.SetActive(false);
        }
        else
        {
            m_SpriteObj.SetActive(true);
            m_SpriteObj.FindChild("ICON_Mid").gameObject.SetActive(true);
            m_SpriteObj.FindChild("ICON_Down").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// OnRelease_呼叫協程
    /// </summary>
    public void ParticleSetActive_OnRelease()
    {
        if (m_IsRun == false)
        {
            StartCoroutine(OnCheckPos(0.5f));
            m_IsRun = true;
        }
    }

    /// <summary>
    /// 協程 - 等待結束時間，才作協較，透過這個確保有拖拉到底
    /// </summary>
    public IEnumerator OnCheckPos(float iTime)
    {
        yield return new WaitForSeconds(iTime);
        GetScrollViewPos();
    }
    /// <summary>
    /// 取得滑動欄位置 (主頁面)
    /// </summary>
    public void GetScrollViewPos()
    {
        //超過6個頁籤才可以動
        if (m_MainPageList.Count > m_MainPageNum)
        {
            int ScrollMax = m_MainPageList.Count - m_MainPageNum;//超過預設值的部分(預設值為6)
            float ScrollPos = m_StartPos + ScrollMax * m_MainPageObj_Y + m_MainPanel.clipOffset.y;//位置為初始位置+超過預設值的部分*每個主頁籤欄位大小 + 拖拉後位移位置

            if (m_MainDragUI.transform.localPosition.y < (ScrollPos - m_MainPageObj_Y))
            {
                m_Particle_Down.gameObject.SetActive(true);
                m_Particle_Up.gameObject.SetActive(false);
            }


            else if (m_MainDragUI.transform.localPosition.y > m_StartPos + m_MainPageObj_Y)
            {
                m_Particle_Down.gameObject.SetActive(false);
                m_Particle_Up.gameObject.SetActive(true);
            }
        }
        m_IsRun = false;
    }
    /// <summary>
    /// 商城特惠-按鈕更換
    /// </summary>
    void Btn_StoreIconOnChange()
    {
        if (m_CurrentType == EMallEventType.DailyPay)
        {
            m_Btn_Deposit_Daily.normalSprite = "button_045_N";
            m_Btn_Deposit_Daily.hoverSprite = "button_045_N";
            m_Btn_Deposit_Daily.pressedSprite = "button_045_D";
            m_Btn_Deposit_Daily.disabledSprite = "button_045_N";
        }
        else if (m_CurrentType == EMallEventType.DailySpend)
        {
            m_Btn_Deposit_Daily.normalSprite = "button_057_N";
            m_Btn_Deposit_Daily.hoverSprite = "button_057_N";
            m_Btn_Deposit_Daily.pressedSprite = "button_057_D";
            m_Btn_Deposit_Daily.disabledSprite = "button_057_N";
        }

        else if (m_CurrentType == EMallEventType.TotalPay)
        {
            m_Btn_Deposit_Total.normalSprite = "button_045_N";
            m_Btn_Deposit_Total.hoverSprite = "button_045_N";
            m_Btn_Deposit_Total.pressedSprite = "button_045_D";
            m_Btn_Deposit_Total.disabledSprite = "button_045_N";
        }

        else if (m_CurrentType == EMallEventType.TotalSpend)
        {
            m_Btn_Deposit_Total.normalSprite = "button_057_N";
            m_Btn_Deposit_Total.hoverSprite = "button_057_N";
            m_Btn_Deposit_Total.pressedSprite = "button_057_D";
            m_Btn_Deposit_Total.disabledSprite = "button_057_N";
        }
    }
    /// <summary>
    /// 更換累計或每日Banner底圖
    /// </summary>
    void Banner_OnChanege()
    {
        //累计传奇
        if (m_CurrentType == EMallEventType.TotalPay)
        {
            TextureManager.Load("BG_8006", m_Drawcard_Total);

            //Banner上的文字更新
            uint val = Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, Singleton<Welfare_Surprise>.Inst.m_TotalPayTag);

            if (Singleton<Welfare_Surprise>.Inst.m_TotalPayTag == 0)
            {
                Singleton<Welfare_Surprise>.Inst.m_TotalPayTag = Singleton<Welfare_Surprise>.Inst.m_TotalPayTag_10603;
            }

            // TotalPay and TotalSpend write the same label with text 75 or 81, filling its
            // placeholder with the flag value for the tag.
            m_TotalPayObj.FindChild("Object1/Text1/Label2").GetComponent<UILabel>().text = string.Format(Text.Get(Text.Type.UI_WELFARE_SURPRISE, 75), Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, Singleton<Welfare_Surprise>.Inst.m_TotalPayTag));

            BannerTotalText_OnChange();
            Btn_StoreIconOnChange();
        }
        else if (m_CurrentType == EMallEventType.TotalSpend)        //累計消費
        {
            TextureManager.Load("BG_8007", m_Drawcard_Total);

            //Banner上的文字更新
            uint val = Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, Singleton<Welfare_Surprise>.Inst.m_TotalSpendTag);

            if (Singleton<Welfare_Surprise>.Inst.m_TotalSpendTag == 0)
            {
                Singleton<Welfare_Surprise>.Inst.m_TotalSpendTag = Singleton<Welfare_Surprise>.Inst.m_TotalSpendTag_10604;
            }

            m_TotalPayObj.FindChild("Object1/Text1/Label2").GetComponent<UILabel>().text = string.Format(Text.Get(Text.Type.UI_WELFARE_SURPRISE, 81), Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, Singleton<Welfare_Surprise>.Inst.m_TotalSpendTag));

            BannerTotalText_OnChange();
            Btn_StoreIconOnChange();
        }
        else if (m_CurrentType == EMallEventType.DailyPay)
        {
            TextureManager.Load("BG_8006", m_Drawcard_Daily);

            uint val = Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, Singleton<Welfare_Surprise>.Inst.m_DailyPayTag);

            if (Singleton<Welfare_Surprise>.Inst.m_DailyPayTag == 0)
            {
                Singleton<Welfare_Surprise>.Inst.m_DailyPayTag = Singleton<Welfare_Surprise>.Inst.m_DailyPayTag_10453;
            }

            m_DailyPayObj.FindChild("Object1/Text/Label2").GetComponent<UILabel>().text = string.Format(Text.Get(Text.Type.UI_WELFARE_SURPRISE, 75), Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, Singleton<Welfare_Surprise>.Inst.m_DailyPayTag));

            BannerDailyText_OnChange();
            Btn_StoreIconOnChange();
        }
        else if (m_CurrentType == EMallEventType.DailySpend)
        {
            TextureManager.Load("BG_8007", m_Drawcard_Daily);

            uint val = Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, Singleton<Welfare_Surprise>.Inst.m_DailySpendTag);
            if (Singleton<Welfare_Surprise>.Inst.m_DailySpendTag == 0)
            {
                Singleton<Welfare_Surprise>.Inst.m_DailySpendTag = Singleton<Welfare_Surprise>.Inst.m_DailySpendTag_10454;
            }

            m_DailyPayObj.FindChild("Object1/Text/Label2").GetComponent<UILabel>().text = string.Format(Text.Get(Text.Type.UI_WELFARE_SURPRISE, 81), Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, Singleton<Welfare_Surprise>.Inst.m_DailySpendTag));
            BannerDailyText_OnChange();
            Btn_StoreIconOnChange();
        }
        else if (m_CurrentType == EMallEventType.Growup)
        {
            Singleton<Welfare_Surprise>.Inst.m_Growing_Fund.Change_Texture();
        }
        else if (m_CurrentType == EMallEventType.GrowupEX)
        {
            Singleton<Welfare_Surprise>.Inst.m_Growing_Fund.Change_Texture();
        }
        else if (m_CurrentType == EMallEventType.OnLineReward)
        {
            Singleton<Welfare_Surprise>.Inst.m_OnlineReward.OnLineWelfare_Texture();
        }
        else if (m_CurrentType == EMallEventType.PeopleWelfare)
        {
            Singleton<Welfare_Surprise>.Inst.m_PeopleWelfare.PeopleWelfare_Texture();
        }
        else if (m_CurrentType == EMallEventType.GetPhysical)
        {
            TextureManager.Load("BG_8010", m_Drawcard_GetPhysical);
        }
    }

    /// <summary>
    /// Re-highlights the fund tab that matches the current variant and rebuilds the fund item
    /// frames. Other selections only rebuild the frames.
    /// </summary>
    public void ReSetBuyFund()
    {
        if (m_CurrentType == EMallEventType.Growup)
        {
            GameObject item = m_MainDragUI.FindChild("Btn_7").gameObject;
            UpdateColor(item);
        }
        else if (m_CurrentType == EMallEventType.GrowupEX)
        {
            GameObject item = m_MainDragUI.FindChild("Btn_8").gameObject;
            UpdateColor(item);
        }
        Singleton<Welfare_Surprise>.Inst.m_Growing_Fund.GetComponent<MGrowing_Fund>().SetItemFrame();
    }

    /// <summary>
    /// 判斷現在是什麼頁籤，並且更新顏色
    /// </summary>
    void NowType()
    {
        int tMainType = (int)m_CurrentType;
        UpdateColor(m_MainDragUI.FindChild("Btn_" + tMainType).gameObject);
    }
    /// <summary>
    /// 更新按鈕顏色
    /// </summary>
    /// <param name="iObj"></param>
    public void UpdateColor(GameObject iObj)
    {
        for (int i = 0; i < m_MainPageList.Count; i++)
        {
            GameObject IterMallObj = m_MainPageList[i].gameObject;

            if (m_MainPageList[i].name == iObj.name)
            {
                iObj.GetComponent<UIButton>().normalSprite = "button_001_D";
                iObj.GetComponent<UIButton>().hoverSprite = "button_001_D";
            }

            else
            {
                IterMallObj.GetComponent<UIButton>().normalSprite = "button_001_N";
                IterMallObj.GetComponent<UIButton>().hoverSprite = "button_001_N";
            }
        }
    }
    /// <summary>
    /// ButtonOnClick
    /// </summary>
    /// <param name="iObj"></param>
    public void GetRecive_Onclick(GameObject iObj)
    {
        m_WelfareID = iObj.GetComponent<MWelfare_SurpriseData>().m_WelfareID;
        byte tMainKind = iObj.GetComponent<MWelfare_SurpriseData>().m_MainKind;
        if (Singleton<Welfare_Surprise>.Inst.IsGetTargetFlag(tMainKind, m_WelfareID) == true)
        {
            Packet tPacket = Packet.GetTemp();
            tPacket.Add((UInt16)m_WelfareID);  // 領取編號
            D.Log("WelfareID = " + m_WelfareID);
            ClientSocket.Send((byte)DaldetroProtocol.Surprise, (byte)(Client.Surprise.FirstSpend + tMainKind), tPacket);
        }
        else
        {
            return;
        }
    }
    /// <summary>
    /// 首冲 - 文字说明
    /// </summary>
    void Text_Explain()
    {
        m_FirstPayObj.FindChild("end/Label1").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 62);
        m_FirstPayObj.FindChild("end/Label2").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 63);
        m_FirstPayObj.FindChild("Text1/Label1").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 64);
        m_FirstPayObj.FindChild("Text1/Label2").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 65);
        m_FirstPayObj.FindChild("Text1/Label3").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 66);
        m_FirstPayObj.FindChild("Text2/Label1").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 67);
        m_FirstPayObj.FindChild("Text2/Label2").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 68);
        m_FirstPayObj.FindChild("Text2/Label3").GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 69);

        GameObject tLabel1 = m_FirstPayObj.FindChild("Text2/Label2").gameObject;
        Vector3 POS = tLabel1.transform.localPosition;

        GameObject tLabel2 = m_FirstPayObj.FindChild("Text2/Label3").gameObject;
        tLabel2.transform.localPosition = new Vector3(POS.x + tLabel1.GetComponent<UILabel>().width + 5, POS.y, 0);
    }
    /// <summary>
    /// 判斷累計Banner上面的文字是否更新
    /// </summary>
    void BannerTotalText_OnChange()
    {
        if (m_CurrentType == EMallEventType.TotalPay)
        {
            m_BanTotalTitle1.GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 83);
            m_BanTotalTitle2.GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 84);
            m_BanTotalTitle3.GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 82);
        }
        else if (m_CurrentType == EMallEventType.TotalSpend)
        {
            m_BanTotalTitle1.GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 88);
            m_BanTotalTitle2.GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 89);
            m_BanTotalTitle3.GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 87);
        }
    }
    /// <summary>
    /// 判斷每日Banner上面的文字是否更新
    /// </summary>
    void BannerDailyText_OnChange()
    {
        if (m_CurrentType == EMallEventType.DailyPay)
        {
            m_BanDailyTitle1.GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 70);
            m_BanDailyTitle2.GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 71);
            m_BanDailyTitle3.GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 72);
            m_BanDailyTime.GetComponent<UILabel>().text = string.Format(Text.Get(Text.Type.UI_WELFARE_SURPRISE, 80), Singleton<Welfare_Surprise>.Inst.m_DailyPayTime.Year, Singleton<Welfare_Surprise>.Inst.m_DailyPayTime.Month, Singleton<Welfare_Surprise>.Inst.m_DailyPayTime.Day, Singleton<Welfare_Surprise>.Inst.m_DailyPayTime.Hour + ":" + Singleton<Welfare_Surprise>.Inst.m_DailyPayTime.Minute);
        }
        else
        {
            m_BanDailyTitle1.GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 76);
            m_BanDailyTitle2.GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 77);
            m_BanDailyTitle3.GetComponent<UILabel>().text = Text.Get(Text.Type.UI_WELFARE_SURPRISE, 78);
            m_BanDailyTime.GetComponent<UILabel>().text = string.Format(Text.Get(Text.Type.UI_WELFARE_SURPRISE, 80), Singleton<Welfare_Surprise>.Inst.m_DailySpendTime.Year, Singleton<Welfare_Surprise>.Inst.m_DailySpendTime.Month, Singleton<Welfare_Surprise>.Inst.m_DailySpendTime.Day, Singleton<Welfare_Surprise>.Inst.m_DailySpendTime.Hour + ":" + Singleton<Welfare_Surprise>.Inst.m_DailySpendTime.Minute);
        }
    }
	/// <summary>
    /// 首充按鈕_OnClick
    /// </summary>
    public void FirstPay_OnClick()
    {
        if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 1204) == true)
        {
            Packet tPacket = Packet.GetTemp();
            tPacket.Add(Singleton<Welfare_Surprise>.Inst.m_FirstPayData.Id);  // 首充編號
            ClientSocket.Send((byte)DaldetroProtocol.Surprise, (byte)(Client.Surprise.Receive_First_Spend), tPacket);
        }
        else
        {
            UIs.OpenUI<UIDeposit>();
        }
    }
    /// <summary>
    /// 系統訊息 - 領取通知
    /// </summary>
    public void Receive_SystemMessage()
    {
        string tSystemMessage = string.Empty;

        if (m_CurrentType == EMallEventType.FirstPay)
        {
            for (int i = 0; i < m_FirstPayItemList.Count; i++)
            {
                tSystemMessage = string.Format(Text.Get(Text.Type.SYSTEM_HINT, 25), ItemUtil.SetItemNameAndColor(m_FirstPayItemList[i].itemId), m_FirstPayItemList[i].stackCount);
                Singleton<Chat>.Inst.Chat_SystemMsg(tSystemMessage);
            }
        }
        else
        {
            MallEventData tM;
            if (Singleton<Data>.Inst.malleventData.TryGetValue((UInt16)m_WelfareID, out tM) == true)
            {
                for (int i = 0; i < tM.welfaredata.Length; i++)
                {
                    if (tM.welfaredata[i].Item_ID > 0)
                    {
                        tSystemMessage = string.Format(Text.Get(Text.Type.SYSTEM_HINT, 25), ItemUtil.SetItemNameAndColor(tM.welfaredata[i].Item_ID), tM.welfaredata[i].Item_Count);
                        Singleton<Chat>.Inst.Chat_SystemMsg(tSystemMessage);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 午，晚，午夜只開一次
    /// </summary>
    public void OnTime_GetPhysical()
    {
        if (m_CurrentType == EMallEventType.GetPhysical)
        {
            //領取開始時間
            if ((Singleton<Role>.Inst.serverDateTime.Hour == Singleton<Welfare_Surprise>.Inst.m_NoonTime.Hour) && ((Singleton<Role>.Inst.serverDateTime.Minute) == Singleton<Welfare_Surprise>.Inst.m_NoonTime.Minute) && (Singleton<Role>.Inst.serverDateTime.Second) == 0 ||
                (Singleton<Role>.Inst.serverDateTime.Hour == Singleton<Welfare_Surprise>.Inst.m_NightTime.Hour) && ((Singleton<Role>.Inst.serverDateTime.Minute) == Singleton<Welfare_Surprise>.Inst.m_NightTime.Minute) && (Singleton<Role>.Inst.serverDateTime.Second) == 0 ||
                (Singleton<Role>.Inst.serverDateTime.Hour == Singleton<Welfare_Surprise>.Inst.m_MidNightTime.Hour) && ((Singleton<Role>.Inst.serverDateTime.Minute) == Singleton<Welfare_Surprise>.Inst.m_MidNightTime.Minute) && (Singleton<Role>.Inst.serverDateTime.Second) == 0)
            {
                m_PhysicalRedDot.SetActive(true);
                m_Btn_GetPhysical.SetActive(true);
                D.Log("有在時間上");
            }

            //領取結束時間
            else if ((Singleton<Role>.Inst.serverDateTime.Hour == Singleton<Welfare_Surprise>.Inst.m_NoonEndTime.Hour) && ((Singleton<Role>.Inst.serverDateTime.Minute) == Singleton<Welfare_Surprise>.Inst.m_NoonEndTime.Minute) && (Singleton<Role>.Inst.serverDateTime.Second) == 0 ||
                (Singleton<Role>.Inst.serverDateTime.Hour == Singleton<Welfare_Surprise>.Inst.m_NightEndTime.Hour) && ((Singleton<Role>.Inst.serverDateTime.Minute) == Singleton<Welfare_Surprise>.Inst.m_NightEndTime.Minute) && (Singleton<Role>.Inst.serverDateTime.Second) == 0 ||
                (Singleton<Role>.Inst.serverDateTime.Hour == Singleton<Welfare_Surprise>.Inst.m_MidNightEndTime.Hour) && ((Singleton<Role>.Inst.serverDateTime.Minute) == Singleton<Welfare_Surprise>.Inst.m_MidNightEndTime.Minute) && (Singleton<Role>.Inst.serverDateTime.Second) == 0)
            {
                m_PhysicalRedDot.SetActive(false);
                m_Btn_GetPhysical.SetActive(false);
                D.Log("沒在時間上");

            }
        }
    }
    /// <summary>
    /// 存KKBtn-OnClick 累積和每日共用
    /// </summary>
    public void Deposit_OnClick()
    {
        //首充、每日或是累計都打開UIDeposit
        if (m_CurrentType == EMallEventType.DailyPay || m_CurrentType == EMallEventType.TotalPay || m_CurrentType == EMallEventType.FirstPay)
        {
            UIs.OpenUI<UIDeposit>();
        }

        else
        {
            UIs.OpenUI<UIMall>();
        }
    }
    /// <summary>
    /// 关闭btn-OnClick
    /// </summary>
    public void Close_OnClick()
    {
        UIs.CloseUI<UIWelfare_Surprise>();
    }
    /// <summary>
    /// Only the two fund variants refresh a red dot here.
    /// </summary>
    public void ReSetRedDot()
    {
        if (m_CurrentType == EMallEventType.Growup)
        {
            RedDot_FundGrowing();
        }

        else if (m_CurrentType == EMallEventType.GrowupEX)
        {
            RedDot_FundGrowingEX();
        }
    }
    /// <summary>
    /// 紅點顯示總整理
    /// </summary>
    public void RedTip_SetActive()
    {
        if (m_CurrentType == EMallEventType.DailyPay)
        {
            RedDot_DailyPay(true);
            RedDot_TotalPay(false);
            RedDot_TotalSpend(false);
            RedDot_DailySpend(false);
        }

        else if (m_CurrentType == EMallEventType.DailySpend)
        {
            RedDot_DailySpend(true);
            RedDot_TotalSpend(false);
            RedDot_DailyPay(false);
            RedDot_TotalPay(false);
        }

        else if (m_CurrentType == EMallEventType.TotalPay)
        {
            RedDot_TotalPay(true);
            RedDot_DailyPay(false);
            RedDot_DailySpend(false);
            RedDot_TotalSpend(false);
        }

        else if (m_CurrentType == EMallEventType.TotalSpend)
        {
            RedDot_TotalSpend(true);
            RedDot_DailySpend(false);
            RedDot_DailyPay(false);
            RedDot_TotalPay(false);
        }

        else
        {
            RedDot_TotalSpend(false);
            RedDot_DailySpend(false);
            RedDot_DailyPay(false);
            RedDot_TotalPay(false);
        }
        RedDot_FirstPay();
        RedDot_OnlineReward();
        RedDot_PeopleWelfare();
        RedDot_FundGrowing();
        RedDot_FundGrowingEX();
        RedDot_GetPhysical();
    }
    /// <summary>
    /// 首冲紅點是否顯示
    /// </summary>
    public void RedDot_FirstPay()
    {
        if (Singleton<Welfare_Surprise>.Inst.IsFirstPayFlag() == true)
        {
            m_MainDragUI.FindChild("Btn_1/Animation/Sprite_ChatTip").gameObject.SetActive(true);
        }

        else
        {
            m_MainDragUI.FindChild("Btn_1/Animation/Sprite_ChatTip").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 累計-商城紅點是否顯示(在界面顯示的時候重新找smallshop裡的proid/tagid，再比較)
    /// </summary>
    public void RedDot_TotalPay(bool ibool)
    {
        //smallshop裡的累計(返回可領取的proid)
        int val = Singleton<Welfare_Surprise>.Inst.WelfareS_PayAndSpend(Singleton<Welfare_Surprise>.Inst.m_MallTotalPayList);

        //有可領取的需求
        if (val > 0)
        {
            m_MainDragUI.FindChild("Btn_2/Animation/Sprite_ChatTip").gameObject.SetActive(true);
        }

        else // 沒有可領取的需求
        {
            m_MainDragUI.FindChild("Btn_2/Animation/Sprite_ChatTip").gameObject.SetActive(false);
        }

        if (ibool)
        {
            ReSetScrollViewPos(val);
        }
    }
    /// <summary>
    /// 累計-消费红点是否显示
    /// </summary>
    public void RedDot_TotalSpend(bool ibool)
    {
        int val = Singleton<Welfare_Surprise>.Inst.WelfareS_PayAndSpend(Singleton<Welfare_Surprise>.Inst.m_MallTotalSpendList);

        //有可領取的需求
        if (val > 0)
        {
            m_MainDragUI.FindChild("Btn_3/Animation/Sprite_ChatTip").gameObject.SetActive(true);
        }

        else // 沒有可領取的需求
        {
            m_MainDragUI.FindChild("Btn_3/Animation/Sprite_ChatTip").gameObject.SetActive(false);
        }

        if (ibool)
        {
            ReSetScrollViewPos(val);
        }
    }
    /// <summary>
    /// 每日-商城紅點是否顯示
    /// </summary>
    public void RedDot_DailyPay(bool ibool)
    {
        int val = Singleton<Welfare_Surprise>.Inst.WelfareS_PayAndSpend(Singleton<Welfare_Surprise>.Inst.m_MallDailyPayList);

        //有可領取的需求
        if (val > 0)
        {
            m_MainDragUI.FindChild("Btn_4/Animation/Sprite_ChatTip").gameObject.SetActive(true);
        }

        else // 沒有可領取的需求
        {
            m_MainDragUI.FindChild("Btn_4/Animation/Sprite_ChatTip").gameObject.SetActive(false);
        }

        if (ibool)
        {
            ReSetScrollViewPos(val);
        }
    }
    /// <summary>
    /// 每日特慣-紅點是否顯示
    /// </summary>
    public void RedDot_DailySpend(bool ibool)
    {
        int val = Singleton<Welfare_Surprise>.Inst.WelfareS_PayAndSpend(Singleton<Welfare_Surprise>.Inst.m_MallDailySpendList);

        //有可領取的需求
        if (val > 0)
        {
            m_MainDragUI.FindChild("Btn_5/Animation/Sprite_ChatTip").gameObject.SetActive(true);
        }

        else // 沒有可領取的需求
        {
            m_MainDragUI.FindChild("Btn_5/Animation/Sprite_ChatTip").gameObject.SetActive(false);
        }

        if (ibool)
        {
            ReSetScrollViewPos(val);
        }
    }
    /// <summary>
    /// 成长基金是否要顯示紅點
    /// </summary>
    public void RedDot_FundGrowing()
    {
        if (Singleton<Welfare_Surprise>.Inst.FundGrowing_RedDot() == true)
        {
            m_MainDragUI.FindChild("Btn_7/Animation/Sprite_ChatTip").gameObject.SetActive(true);
        }

        else
        {
            m_MainDragUI.FindChild("Btn_7/Animation/Sprite_ChatTip").gameObject.SetActive(false);
        }
    }
    public void RedDot_FundGrowingEX()
    {
        if (Singleton<Welfare_Surprise>.Inst.FundGrowingEX_RedDot() == true)
        {
            m_MainDragUI.FindChild("Btn_8/Animation/Sprite_ChatTip").gameObject.SetActive(true);
        }

        else
        {
            m_MainDragUI.FindChild("Btn_8/Animation/Sprite_ChatTip").gameObject.SetActive(false);
        }
    }
    public void RedDot_OnlineReward()
    {
        if (Singleton<Welfare_Surprise>.Inst.OnlineWelfare_RedDot() == true)
        {
            m_MainDragUI.FindChild("Btn_9/Animation/Sprite_ChatTip").gameObject.SetActive(true);
        }

        else
        {
            m_MainDragUI.FindChild("Btn_9/Animation/Sprite_ChatTip").gameObject.SetActive(false);
        }
    }
    public void RedDot_PeopleWelfare()
    {
        if (Singleton<Welfare_Surprise>.Inst.PeopleWelfare_RedDot())
        {
            m_MainDragUI.FindChild("Btn_10/Animation/Sprite_ChatTip").gameObject.SetActive(true);
        }

        else
        {
            m_MainDragUI.FindChild("Btn_10/Animation/Sprite_ChatTip").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 依可領取的編號重設ScrollView位置
    /// </summary>
    /// <param name="iID">可領取的編號</param>
    private void ReSetScrollViewPos(int iID)
    {
        if (m_IsInit == false)
        {
            return;
        }

        if (iID > 0)
        {
            if (m_CurrentType == EMallEventType.DailyPay || m_CurrentType == EMallEventType.DailySpend)
            {
                float tPosY = m_ScrollViewPOS_Y * (iID - 1);
                m_DailyScrollView.transform.localPosition = new Vector3(0, tPosY, 0);
                float tOffsetY = tPosY * -1f;
                m_DailySrcollViewObj.GetComponent<UIPanel>().clipOffset = new Vector2(0, tOffsetY);
            }
            else if (m_CurrentType == EMallEventType.TotalPay || m_CurrentType == EMallEventType.TotalSpend)
            {
                float tPosY = m_ScrollViewPOS_Y * (iID - 1);
                m_TotalPaySrcollViewObj.transform.localPosition = new Vector3(0, tPosY, 0);
                float tOffsetY = tPosY * -1f;
                m_TotalPaySrcollViewObj.GetComponent<UIPanel>().clipOffset = new Vector2(0, tOffsetY);
            }
        }

        else if (m_CurrentType == EMallEventType.DailyPay || m_CurrentType == EMallEventType.DailySpend)
        {
            m_DailyScrollView.transform.localPosition = new Vector3(0, 0, 0);
            m_DailySrcollViewObj.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
        }

        else if (m_CurrentType == EMallEventType.TotalPay || m_CurrentType == EMallEventType.TotalSpend)
        {
            m_TotalPaySrcollViewObj.transform.localPosition = new Vector3(0, 0, 0);
            m_TotalPaySrcollViewObj.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
        }
    }
    /// <summary>
    /// 讀取摇钱树的商城活動資料
    /// </summary>
    private void ReadMallEventData()
    {
        if (Singleton<Data>.Inst.malleventData.TryGetValue((ushort)2, out Singleton<Welfare_Surprise>.Inst.m_MoneyTreeData))
        {
            Singleton<Welfare_Surprise>.Inst.m_MoneyTreeTag = Singleton<Welfare_Surprise>.Inst.m_FirstPayData.TagID;
        }
    }
    /// <summary>
    /// 領取體力的紅點判斷
    /// </summary>
    private void RedDot_GetPhysical()
    {
        if (Singleton<Welfare_Surprise>.Inst.PhysicalRedDot_Noon() && !Singleton<Welfare_Surprise>.Inst.physicalFlag_Noon())
        {
            m_PhysicalRedDot.SetActive(true);
            m_Btn_GetPhysical.SetActive(true);
        }
        //晚上
        else if (Singleton<Welfare_Surprise>.Inst.PhysicalRedDot_Night() && !Singleton<Welfare_Surprise>.Inst.physicalFlag_Night())
        {
            m_PhysicalRedDot.SetActive(true);
            m_Btn_GetPhysical.SetActive(true);
        }
        //午夜
        else if (Singleton<Welfare_Surprise>.Inst.PhysicalRedDot_MidNight() && !Singleton<Welfare_Surprise>.Inst.physicalFlag_MidNight())
        {
            m_PhysicalRedDot.SetActive(true);
            m_Btn_GetPhysical.SetActive(true);
        }
        else
        {
            m_PhysicalRedDot.SetActive(false);
            m_Btn_GetPhysical.SetActive(false);
        }
    }

    public void WelfareServer_OnMainPage()
    {
        int tType = 0;
        if (m_CurrentType == EMallEventType.DailyPay)
        {
            tType = 2;
        }

        else if (m_CurrentType == EMallEventType.DailySpend)
        {
            tType = 3;
        }

        else if (m_CurrentType == EMallEventType.TotalPay)
        {
            tType = 4;
        }

        else if (m_CurrentType == EMallEventType.TotalSpend)
        {
            tType = 5;
        }

        else if (m_CurrentType == EMallEventType.MoneyTree)
        {
            if (Singleton<Welfare_Surprise>.Inst.m_IsMoneyTreeOpen == false)
            {
                m_MoneyTreeObj.SetActive(false);
                GetFirstMainPage();
                UpDateUIPage();
                NowType();
                return;
            }
        }
        else if (m_CurrentType == EMallEventType.OnLineReward)
        {
            if (Singleton<Role>.Inst.m_IsOnlineReward == false)
            {
                m_OnlineRewardObj.SetActive(false);
                GetFirstMainPage();
                UpDateUIPage();
                NowType();
                return;
            }
        }
        else if (m_CurrentType == EMallEventType.PeopleWelfare)
        {
            GetFirstMainPage();
            UpDateUIPage();
            NowType();
            return;
        }


        for (int i = 0; i < Singleton<Welfare_Surprise>.Inst.m_WelfareServerList.Count; i++)
        {
            if (Singleton<Welfare_Surprise>.Inst.m_WelfareServerList[i].Kind == tType)
            {
                if (Singleton<Welfare_Surprise>.Inst.m_WelfareServerList[i].Open == (int)EMallEvent_SetActive.NotRight)
                {
                    GetFirstMainPage();
                    UpDateUIPage();
                }
            }
        }
    }
    /// <summary>
    /// 從頁籤最上方開始
    /// </summary>
    private void GetFirstMainPage()
    {
        string tStr = m_MainPageList[0].gameObject.name.Substring(4, 1);
        int num = int.Parse(tStr);

        m_CurrentType = (EMallEventType)num;
        D.Log("=======取得第一個頁籤種類=======" + m_CurrentType);
    }
    /// <summary>
    /// 取得新資料
    /// </summary>
    private void GetNewData()
    {
        switch (m_CurrentType)
        {
            case EMallEventType.DailyPay:
                if (Singleton<Welfare_Surprise>.Inst.m_MallDailyPayList.Count > 0)
                {
                    m_DailyScrollView.RsInit(Singleton<Welfare_Surprise>.Inst.m_MallDailyPayList.Count);
                    BannerDailyText_OnChange();
                }

                else
                {
                    GetFirstMainPage();
                    UpDateUIPage();
                }
                break;

            case EMallEventType.DailySpend:
                if (Singleton<Welfare_Surprise>.Inst.m_MallDailySpendList.Count > 0)
                {
                    m_DailyScrollView.RsInit(Singleton<Welfare_Surprise>.Inst.m_MallDailySpendList.Count);
                    BannerDailyText_OnChange();
                }

                else
                {
                    GetFirstMainPage();
                    UpDateUIPage();
                }
                break;

            case EMallEventType.TotalPay:
                if (Singleton<Welfare_Surprise>.Inst.m_MallTotalPayList.Count > 0)
                {
                    m_TotalScrollView.RsInit(Singleton<Welfare_Surprise>.Inst.m_MallTotalPayList.Count);
                }

                else
                {
                    GetFirstMainPage();
                    UpDateUIPage();
                }
                break;

            case EMallEventType.TotalSpend:
                if (Singleton<Welfare_Surprise>.Inst.m_MallTotalSpendList.Count > 0)
                {
                    m_TotalScrollView.RsInit(Singleton<Welfare_Surprise>.Inst.m_MallTotalSpendList.Count);
                }

                else
                {
                    GetFirstMainPage();
                    UpDateUIPage();
                }
                break;
        }
    }
    /// <summary>
    /// UIWelfare_Surprise打開基金頁
    /// </summary>
    public void OpenFund()
    {
        Singleton<Welfare_Surprise>.Inst.m_Is24Lv = false;
        GameObject item = m_MainDragUI.FindChild("Btn_7").gameObject;
        MainPage_OnClick(item);
    }

    /// <summary>
    /// 每幀更新紅點、領取體力時間、每日重置與累計Banner時間
    /// </summary>
    void Update()
    {
        RedDot_OnlineReward();
        OnTime_GetPhysical();

        // 進行累計與每日重置
        if (m_IsReset == false)
        {
            // The exact-second match can hold for several frames, and m_IsReset keeps the reset
            // from repeating within that second.
            if (Singleton<Role>.Inst.serverDateTime.Second == 0 && Singleton<Role>.Inst.serverDateTime.Minute == 0 && Singleton<Role>.Inst.serverDateTime.Hour == Consts.DAILY_REFRESH_HOUR)
            {
                Singleton<Welfare_Surprise>.Inst.ReSetData();
                GetNewData();
                MainPageGroup();
                m_IsReset = true;
            }
        }

        if (m_CurrentType == EMallEventType.TotalPay)
        {
            m_Lab_TotalBanner.text = string.Format(Text.Get(Text.Type.UI_WELFARE_SURPRISE, 80), Singleton<Welfare_Surprise>.Inst.m_TotalPayTime.Year, Singleton<Welfare_Surprise>.Inst.m_TotalPayTime.Month, Singleton<Welfare_Surprise>.Inst.m_TotalPayTime.Day, Singleton<Welfare_Surprise>.Inst.m_TotalPayTime.Hour + ":" + Singleton<Welfare_Surprise>.Inst.m_TotalPayTime.Minute);
        }

        else if (m_CurrentType == EMallEventType.TotalSpend)
        {
            m_Lab_TotalBanner.text = string.Format(Text.Get(Text.Type.UI_WELFARE_SURPRISE, 80), Singleton<Welfare_Surprise>.Inst.m_TotalSpendTime.Year, Singleton<Welfare_Surprise>.Inst.m_TotalSpendTime.Month, Singleton<Welfare_Surprise>.Inst.m_TotalSpendTime.Day, Singleton<Welfare_Surprise>.Inst.m_TotalSpendTime.Hour + ":" + Singleton<Welfare_Surprise>.Inst.m_TotalSpendTime.Minute);
        }
    }

}
