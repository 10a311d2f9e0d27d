/*
 * Drives the deposit screen, which has a scrolling list of deposit offers and a VIP panel that
 * pages through VIP levels. OnLoadComplete builds the reusable parts once: particles, the filtered
 * and sorted offer list, the scroll cells, the button handlers, two gift item frames and the info
 * rows. OnOpenUI resets the per-visit state, sends queries to the server and draws the level being
 * shown. The paging buttons only change m_NowShowVIPLevel and start a short slide in Update, and
 * ChangeVIPLevelInfo redraws the panel when the slide ends. Purchases go either through a
 * confirmation box and packets or through CashFlowManage, and UpdateAction refreshes the bars, the
 * gift buttons and the list when it is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIDeposit : UIController
{
    /// <summary>
    /// Number of VIP info rows created up front. SetLabelInfo only fills rows that exist, so
    /// description lines past this count are not shown.
    /// </summary>
    public const int MAX_INFO_LABEL_NUM = 20;
    /// <summary>
    /// Seconds the VIP panel slides before Update snaps it back and redraws. Update moves the panel
    /// 15 units per frame until m_CountTime exceeds this value, so at 60 frames per second the
    /// slide lasts about six or seven frames, and the distance covered depends on the frame rate.
    /// </summary>
    public const float SCROLL_MOVE_TIME = 0.1f;
    public const int SCROLL_MOVE_DISTANCE = 15;
    /// <summary>
    /// OnItemClicked refuses an owned month card while more than this many days remain, so a repeat
    /// purchase is only allowed at 3 days or less. UIDepositGoods shows remaining days in red when
    /// fewer than this remain.
    /// </summary>
    public const int BUY_MONTHCARD_DAY = 3;

    /// <summary>
    /// Range of VIP levels the panel pages through. The previous and next buttons stop at these
    /// bounds.
    /// </summary>
    private const byte MAX_VIP_LEVEL = 15;
    private const byte MIN_VIP_LEVEL = 1;
    /// <summary>
    /// Local position of both gift item frames inside their parent objects.
    /// </summary>
    private const int VIPBAG_POS_X = -104;
    private const int VIPBAG_POS_Y = 73;
    /// <summary>
    /// Rest position of the sliding VIP panel, which Update restores once a slide ends.
    /// </summary>
    private const int DRAG_POS_X = 228;
    private const int DRAG_POS_Y = -39;
    private const int VIPINFO_SCROLL_HEIGHT_SET = 240;
    /// <summary>
    /// Info row layout: row i sits at x -145 and y = 113 - 40*i, so row 5 is at y -87.
    /// </summary>
    private const int NOW_VIPINFO_X = -145;
    private const int PRE_VIPINFO_X = -482;
    private const int NEXT_VIPINFO_X = 200;
    private const int VIPINFO_Y = 113;
    private const int VIPINFO_GAP = 40;
    /// <summary>
    /// A description with more lines than this turns on the info scroll view and the arrow hint.
    /// Six lines or fewer keep the rows fixed.
    /// </summary>
    private const int VIPINFO_SCROLL_ENALBLE_NUM = 6;

    private UIItemFrame m_VIPBagItemScript;
    public GameObject m_VIPBagParentObj;
    private UIItemFrame m_VIPBuyItemScript;
    public GameObject m_VIPBuyParentObj;
    public GameObject m_GoodsBak;
    public UIScrollViewEx m_ScrollViewEx;
    public List<UIDepositGoods> m_DepositGoodsList;
    public UIButton m_CloseBtn;
    public UILabel m_NextVIPLable;
    public UIButton m_PreVIPBtn;
    public UIButton m_NextVIPBtn;
    public UILabel m_VIPInfoNowVIPLabel;
    public UIButton m_VIPBuyBtn;
    public UIButton m_VIPAcceptBtn;
    public UILabel m_VIPAcceptBtnLabel;
    public UILabel m_VIPBuyBtnLabel;
    public UIScrollView m_VIPInfoScrollView;
    public UILabel m_VIPExpLabel;
    public UISlider m_VIPBarSlider;
    public UILabel m_BarNowVIPLabel;
    public GameObject m_VIPInfoDragObj;
    public GameObject m_ParticleObj;
    public GameObject m_ArrowObj;

    /// <summary>
    /// VIP level whose info is shown. OnOpenUI and the paging handlers keep it within 1..15, and it
    /// is the key for vipData and for the gift flags.
    /// </summary>
    private byte m_NowShowVIPLevel;
    /// <summary>
    /// Time elapsed in the current slide. It is reset to zero when the slide ends and when the UI
    /// opens.
    /// </summary>
    private float m_CountTime;
    /// <summary>
    /// Set by the paging buttons. While it is true, Update slides the panel right for Minus and
    /// left for Add.
    /// </summary>
    private bool m_IsScrollMove;
    private EAddOrMinusVIP m_AddOrMinusVIP;
    public GameObject m_VIPInfoObj;
    /// <summary>
    /// Info rows made once and reused for every level rather than recreated.
    /// </summary>
    private List<GameObject> m_NowVIPInfoObjList;
    /// <summary>
    /// Offers shown in the list: the entries of iaGoldData other than prePaidKind 3 and 4, ordered
    /// by sortOrder.
    /// </summary>
    private List<IAGoldData> m_IAGoldDataList;
    /// <summary>
    /// Gift price captured when the confirmation box opens, then sent by BuyVIPBag.
    /// </summary>
    private int m_VIPBagPrice;
    /// <summary>
    /// Set when a purchase starts from the list, so that the next UpdateAction shows the completion
    /// message once. It is cleared on each open.
    /// </summary>
    private bool m_IsDeposit;
    private enum EAddOrMinusVIP
    {
        None,
        Add,
        Minus
    }
    /// <summary>
    /// Card type chosen in OnItemClicked and read later by BuyMonthOrLifeCard and by the
    /// confirmation callback.
    /// </summary>
    private EUISell m_ClickUISellType = EUISell.None;

    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();

        // GetItemDataList must run before InitScrollView, which sizes the list from
        // m_IAGoldDataList.Count. InitVIPBag and InitVIPInfoLabel create the frames and rows that
        // ChangeVIPLevelInfo writes into.
        InitParticle();
        InitParticleShader();
        GetItemDataList();
        InitScrollView();
        InitEvent();
        InitVIPBag();
        InitVIPInfoLabel();
    }

    protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
    {
        // If the buy interface UI exists, its previous-UI link is cleared before the base open
        // logic runs.
        if (UIs.GetUI<UIBuy_interface>() != null)
        {
            UIs.GetUI<UIBuy_interface>().havePrevious = false;
        }
        base.OnOpenUI(callByPrevius, paramList);

        m_IsDeposit = false;
        // These requests are only sent here. The drawing below uses whatever role and VIP values
        // are currently held.
        ClientSocket.Send(2, 45, true, true);
        Singleton<Item>.Inst.Send_QueryVipInfo();

        // Players below VIP 1 still see level 1, because the panel has no level 0 page.
        if (Singleton<Role>.Inst.roleData.vip < 1)
        {
            m_NowShowVIPLevel = 1;
        }
        else
        {
            m_NowShowVIPLevel = Singleton<Role>.Inst.roleData.vip;
        }

        m_CountTime = 0;
        m_IsScrollMove = false;
        m_AddOrMinusVIP = EAddOrMinusVIP.None;

        ChangeVIPLevelInfo();
        UpdateTopVIPInfo();

        m_ClickUISellType = EUISell.None;
        // Rebuilds the offer list for the full item count each time the UI opens.
        m_ScrollViewEx.RsInit(m_IAGoldDataList.Count);

        Singleton<RookieGuideMgr>.Inst.SearchTriggerLesson(EUILink.UIDeposit);

        // When this screen opens over the society UI, that UI is closed and a flag is set so that
        // OnCloseBtnClicked reopens it.
        if (UIs.Visible<UISociety>())
        {
            Singleton<Society>.Inst.m_IsOpenBuyCash = true;
            UIs.CloseUI<UISociety>();
        }
    }
    #region Init
    private void InitScrollView()
    {
        m_DepositGoodsList = new List<UIDepositGoods>();
        // The scroll view receives the template transform, the item count and the OnSetData and
        // OnItemClicked callbacks. It fills m_DepositGoodsList with UIDepositGoods cells, which
        // OnSetData indexes by iObjIndex.
        m_ScrollViewEx.InitGetComponent<UIDepositGoods>(1, 7, new Vector2(0, 140), m_GoodsBak.transform.localPosition, m_IAGoldDataList.Count, m_GoodsBak.transform,
            OnSetData, ref m_DepositGoodsList, OnItemClicked);
    }

    private void InitEvent()
    {
        UIEventListener.Get(m_CloseBtn.gameObject).onClick = OnCloseBtnClicked;
        UIEventListener.Get(m_PreVIPBtn.gameObject).onClick = OnPreVIPBtnClicked;
        UIEventListener.Get(m_NextVIPBtn.gameObject).onClick = OnNExtVIPBtnClicked;
        UIEventListener.Get(m_VIPBuyBtn.gameObject).onClick = OnVIPBuyBtnClicked;
        UIEventListener.Get(m_VIPAcceptBtn.gameObject).onClick = OnVIPAcceptBtnClicked;
    }

    /// <summary>
    /// Takes two item frames from UIFrame, one for the level's free gift and one for its paid gift.
    /// ChangeVIPLevelInfo sets their items later.
    /// </summary>
    private void InitVIPBag()
    {
        UIFrame frame = UIs.GetUI<UIFrame>();
        m_VIPBagItemScript = frame.GetItemFrameObj(false, false, false, false, false, false, false, false).GetComponent<UIItemFrame>();
        m_VIPBagItemScript.transform.parent = m_VIPBagParentObj.transform;
        m_VIPBagItemScript.transform.localPosition = new Vector3(VIPBAG_POS_X, VIPBAG_POS_Y, -10);
        m_VIPBagItemScript.transform.localScale = Vector3.one;
        m_VIPBagItemScript.SetActive(true);

        m_VIPBuyItemScript = frame.GetItemFrameObj(false, false, false, false, false, false, false, false).GetComponent<UIItemFrame>();
        m_VIPBuyItemScript.transform.parent = m_VIPBuyParentObj.transform;
        m_VIPBuyItemScript.transform.localPosition = new Vector3(VIPBAG_POS_X, VIPBAG_POS_Y, -10);
        m_VIPBuyItemScript.transform.localScale = Vector3.one;
        m_VIPBuyItemScript.SetActive(true);
    }

    /// <summary>
    /// Copies the row template MAX_INFO_LABEL_NUM times under the info scroll view, stacking the
    /// copies downward from VIPINFO_Y.
    /// </summary>
    private void InitVIPInfoLabel()
    {
        m_NowVIPInfoObjList = new List<GameObject>();
        GameObject Prefab;
        for (int i = 0; i < MAX_INFO_LABEL_NUM; i++)
        {
            Prefab = Instantiate(m_VIPInfoObj, Vector3.zero, Quaternion.identity) as GameObject;

            Prefab.transform.parent = m_VIPInfoScrollView.transform;
            Prefab.transform.localScale = Vector3.one;
            Prefab.transform.localPosition = new Vector3(NOW_VIPINFO_X, VIPINFO_Y - i * VIPINFO_GAP, 0);

            m_NowVIPInfoObjList.Add(Prefab);
        }
    }

    private void InitParticle()
    {
        // Starts two UI-layer effects attached to this transform at fixed local positions.
        Effect.Play(5011, true, Consts.Unity_Layer_UI, transform, new Vector3(300, 140, 0), 0U, true, 60);
        Effect.Play(5012, true, Consts.Unity_Layer_UI, transform, new Vector3(140, 128, 0), 0U, true, 60);
    }

    /// <summary>
    /// Gives each child of m_ParticleObj its own material copy that uses the clipping shader, so
    /// the source material is left unchanged. Every child gets the same _PanelRect values.
    /// </summary>
    private void InitParticleShader()
    {
        Shader shader = Shader.Find("Custom/UIClipUnlit");

        foreach (Transform Child in m_ParticleObj.transform)
        {
            Material mat = new Material(Child.renderer.material);
            mat.shader = shader;
            mat.SetVector("_PanelRect", new Vector4(0, 0, 1, 0.8f));
            Child.renderer.material = mat;
        }
    }

    private void GetItemDataList()
    {
        // Entries of prePaidKind 3 or 4 are left out, and the rest are sorted ascending by
        // sortOrder. For example, orders 5, 1, 3 become 1, 3, 5. Entries with equal sortOrder have
        // no guaranteed order.
        m_IAGoldDataList = new List<IAGoldData>();
        foreach (KeyValuePair<byte, IAGoldData> item in Singleton<Data>.Inst.iaGoldData)
            {
                if (item.Value.prePaidKind != 3 && item.Value.prePaidKind != 4)
                {

                    m_IAGoldDataList.Add(item.Value);
                }
            }

        m_IAGoldDataList.Sort((IAGoldData x, IAGoldData y) => { return x.sortOrder.CompareTo(y.sortOrder); });
    }

	#endregion
	
    #region Event
    /// <summary>
    /// Scroll-view callback that binds data item iDataIndex to cell iObjIndex. Cells past the end
    /// of the data are hidden, for example index 9 when there are 8 items.
    /// </summary>
    public void OnSetData(int iDataIndex, int iObjIndex)
    {
        if (iDataIndex < m_IAGoldDataList.Count)
        {
            if (m_IAGoldDataList[iDataIndex].prePaidKind == 4)
            {
                m_DepositGoodsList[iObjIndex].SetMycardItemInfo(m_IAGoldDataList[iDataIndex]);
            }
            else
            {
                m_DepositGoodsList[iObjIndex].SetItemInfo(m_IAGoldDataList[iDataIndex]);
            }
            m_DepositGoodsList[iObjIndex].gameObject.SetActive(true);
        }
        else
        {
            m_DepositGoodsList[iObjIndex].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Looks up the tapped cell's deposit ID in the full iaGoldData table, and does nothing if the
    /// ID is missing. For an owned card (kind 1 or 2, flag set in m_DepositBuyFlag), a lifetime
    /// card is refused outright and a month card is refused while more than BUY_MONTHCARD_DAY days
    /// remain. For example, 5.2 days left blocks the purchase and 2.9 days allows it. Cards then go
    /// through the mall confirmation, and every other kind goes to CashFlowManage.
    /// </summary>
    public void OnItemClicked(GameObject iObj)
    {
        byte depositID = iObj.GetComponent<UIDepositGoods>().m_DepositID;
        IAGoldData depositdata;

        if (Singleton<Data>.Inst.iaGoldData.TryGetValue(depositID, out depositdata))
        {
			
            if ((depositdata.prePaidKind == 1) || (depositdata.prePaidKind == 2))
            {
                if (Function.GetFlag(Singleton<Role>.Inst.m_DepositBuyFlag, (depositdata.buyFlag + 1)))
                {
                    if (depositdata.prePaidKind == 2)
                    {
                        UIs.AddCenterMessage(Text.Get(610018), false);
                        return;
                    }
                    else if (depositdata.prePaidKind == 1)
                    {
                        if ((Singleton<Role>.Inst.m_MonthDueDate - Singleton<Role>.Inst.serverDateTime).TotalDays > BUY_MONTHCARD_DAY)
                        {
                            UIs.AddCenterMessage(Text.Get(610018), false);
                            return;
                        }
                    }
                }
            }

            // Set before the purchase starts so that UpdateAction can report it later.
            m_IsDeposit = true;

            if ((depositdata.prePaidKind == 1) || (depositdata.prePaidKind == 2))
            {
                switch (depositdata.prePaidKind)
                {
                    case 1:
                        m_ClickUISellType = EUISell.MonthCard;
                        break;
                    case 2:
                        m_ClickUISellType = EUISell.LifeCard;
                        break;
                }
                BuyMonthOrLifeCard();
            }
            else
            { 
             // The cash-flow item is chosen by position depositID - 1, which treats deposit IDs as
             // 1-based indexes into mCashFlowItem.
             CashFlowManage.BuyMobileItem( Singleton<PluginManager>.Inst.mCashFlowItem[depositID-1]);
            }
        }
    }

    public void BuyMonthOrLifeCard()
    {
        // Gets the price for the selected card type. It is passed as the box parameter, so
        // CheckCallback_BuyCard receives the same value back in iParam.
        uint PriceID = Singleton<Mall>.Inst.GetUISellPrice(m_ClickUISellType, 1);
        UIs.OpenUI<UICheckBox>(Text.Get(622039),
                               string.Format(Text.Get(621120), PriceID.ToString()),
                               Text.Get(111),
                               Text.Get(112),
                               string.Empty,
                               new UICheckBox.CheckCallback(CheckCallback_BuyCard),
                               PriceID);
    }

    /// <summary>
    /// On True, sends the consume request with the price taken from iParam and closes the box.
    /// False only closes the box, and Cancel does nothing here.
    /// </summary>
    public void CheckCallback_BuyCard(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck)
    {
        switch (iResult)
        {
            case UICheckBox.ECheckResult.True:
                Singleton<Mall>.Inst.Send_UIConsume(m_ClickUISellType, 1, (uint)iParam);
                UIs.CloseUI<UICheckBox>();
                break;
            case UICheckBox.ECheckResult.False:
                UIs.CloseUI<UICheckBox>();
                break;
            case UICheckBox.ECheckResult.Cancel:
                break;
        }
    }


    /// <summary>
    /// Confirmation callback that always closes the box and opens the system UI only on True.
    /// </summary>
    public void GoFBBind(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        switch (iResult)
        {
            case UICheckBox.ECheckResult.True:
                UIs.OpenUI<UISystem>();
                break;
            case UICheckBox.ECheckResult.False:
                break;
            case UICheckBox.ECheckResult.Cancel:
                break;
        }
    }

    public void OnCloseBtnClicked(GameObject iObj)
    {
        // Reopens the society UI only if opening this screen closed it, and clears the flag so
        // this happens once.
        if (Singleton<Society>.Inst.m_IsOpenBuyCash)
        {
            UIs.OpenUI<UISociety>();
            Singleton<Society>.Inst.m_IsOpenBuyCash = false;
        }
        UIs.CloseUI<UIDeposit>();
    }

    /// <summary>
    /// Only changes the level and starts the slide. The redraw waits until Update finishes the
    /// animation, and level 1 is the lower stop.
    /// </summary>
    public void OnPreVIPBtnClicked(GameObject iObj)
    {
        if (m_NowShowVIPLevel == MIN_VIP_LEVEL)
        {
            return;
        }

        m_NowShowVIPLevel--;
        m_AddOrMinusVIP = EAddOrMinusVIP.Minus;
        m_IsScrollMove = true;
    }

    /// <summary>
    /// Same as the previous-level handler but steps up, stopping at level 15.
    /// </summary>
    public void OnNExtVIPBtnClicked(GameObject iObj)
    {
        if (m_NowShowVIPLevel == MAX_VIP_LEVEL)
        {
            return;
        }

        m_NowShowVIPLevel++;
        m_AddOrMinusVIP = EAddOrMinusVIP.Add;
        m_IsScrollMove = true;
    }

    /// <summary>
    /// Checks several things before offering the shown level's paid gift: the level must exist in
    /// vipData, the player must have reached it, current cash must cover buyGiftPrice, and the bag
    /// must have room. Each failed check shows its message or bag prompt and stops.
    /// </summary>
    public void OnVIPBuyBtnClicked(GameObject iObj)
    {
        VipData vipData = new VipData();
        if (Singleton<Data>.Inst.vipData.ContainsKey(m_NowShowVIPLevel))
        {
            vipData = Singleton<Data>.Inst.vipData[m_NowShowVIPLevel];
        }
        else
        {
            return;
        }
        if (Singleton<Role>.Inst.roleData.vip < m_NowShowVIPLevel)
        {
            UIs.AddCenterMessage(Text.Get(621080), false);
            return;
        }
        if (Singleton<Role>.Inst.roleData.cash < vipData.buyGiftPrice)
        {
            UIs.AddCenterMessage(Text.Get(640076), false);
            return;
        }
        if (Singleton<Bag>.Inst.IsBagFull())
        {
            Singleton<Bag>.Inst.ShowCheckBagFull(Bag.EExpandBagType.ByStageInfo);
            return;
        }
        if (Singleton<Data>.Inst.vipData.ContainsKey(m_NowShowVIPLevel))
        {
            m_VIPBagPrice = Singleton<Data>.Inst.vipData[m_NowShowVIPLevel].buyGiftPrice;
            UIs.OpenUI<UICheckBox>(Text.Get(621066),
                                   string.Format(Text.Get(621084), m_VIPBagPrice, m_NowShowVIPLevel),
                                   Text.Get(111),
                                   Text.Get(112),
                                   string.Empty,
                                   new UICheckBox.CheckCallback(BuyVIPBag));
        }
    }

    /// <summary>
    /// Claims the shown level's free gift after the same level and bag checks. The packet carries
    /// the level, the byte 2 and a zero price, while BuyVIPBag sends the byte 1 and the saved price
    /// to the same message.
    /// </summary>
    public void OnVIPAcceptBtnClicked(GameObject iObj)
    {
        if (Singleton<Role>.Inst.roleData.vip < m_NowShowVIPLevel)
        {
            UIs.AddCenterMessage(Text.Get(621080), false);
            return;
        }
        if (Singleton<Bag>.Inst.IsBagFull())
        {
            Singleton<Bag>.Inst.ShowCheckBagFull(Bag.EExpandBagType.ByStageInfo);
            return;
        }
        Packet Write = new Packet();
        Write.Add(m_NowShowVIPLevel);
        Write.Add((byte)2);
        Write.Add(0u);
        ClientSocket.Send(2, 41, Write);
    }
    #endregion
    /// <summary>
    /// Animates the panel after a paging click. Each frame it shifts 15 units until m_CountTime
    /// passes SCROLL_MOVE_TIME, then snaps back to DRAG_POS_X and redraws the new level.
    /// </summary>
    private void Update()
    {
        if (m_IsScrollMove)
        {
            m_CountTime += Time.deltaTime;
            if (m_AddOrMinusVIP == EAddOrMinusVIP.Minus)
            {
                m_VIPInfoDragObj.transform.localPosition = new Vector3(m_VIPInfoDragObj.transform.localPosition.x + SCROLL_MOVE_DISTANCE, DRAG_POS_Y, 0);
            }
            else
            {
                m_VIPInfoDragObj.transform.localPosition = new Vector3(m_VIPInfoDragObj.transform.localPosition.x - SCROLL_MOVE_DISTANCE, DRAG_POS_Y, 0);
            }
            if (m_CountTime > SCROLL_MOVE_TIME)
            {
                m_CountTime = 0;
                m_IsScrollMove = false;
                m_VIPInfoDragObj.transform.localPosition = new Vector3(DRAG_POS_X, DRAG_POS_Y, 0);
                ChangeVIPLevelInfo();
            }
        }
    }

    private void ChangeVIPLevelInfo()
    {
        // All rows are reactivated first because SetLabelInfo hides the unused ones. Without this,
        // a level with more lines than the previous one would show too few rows.
        m_PreVIPBtn.gameObject.SetActive(true);
        m_NextVIPBtn.gameObject.SetActive(true);
        SetInfoLabel(m_NowVIPInfoObjList, true);

        VipData vipdata = Singleton<Data>.Inst.vipData[m_NowShowVIPLevel];
        SetLabelInfo(m_NowVIPInfoObjList, Text.Get(vipdata.description));

        m_VIPInfoNowVIPLabel.text = m_NowShowVIPLevel.ToString();
        // Shows the level's free gift item and paid gift item in the two frames made by
        // InitVIPBag.
        m_VIPBagItemScript.SetCommonInfoItem(vipdata.freeGiftID, true);
        m_VIPBuyItemScript.SetCommonInfoItem(vipdata.buyGiftID, true);
        SetVIPGiftBtnLabel();
        SetChangeVIPInfoBtn();
        ResetScrollView();
    }

    /// <summary>
    /// When the level's vipfreeFlag is set, the free-gift button shows the claimed text and is
    /// disabled. Otherwise it shows the level number and turns green if the player's VIP has
    /// reached that level. The buy button does the same with vippointFlag. Flags are read at level
    /// + 1, so level 3 reads index 4.
    /// </summary>
    public void SetVIPGiftBtnLabel()
    {
        if (Function.GetFlag(Singleton<Item>.Inst.vipfreeFlag, m_NowShowVIPLevel + 1))
        {
            m_VIPAcceptBtnLabel.text = Text.Get(511032);
            m_VIPAcceptBtnLabel.color = new Color32(251, 249, 209, 255);
        }
        else
        {
            m_VIPAcceptBtnLabel.text = string.Format(Text.Get(621063), m_NowShowVIPLevel);
            if (m_NowShowVIPLevel <= Singleton<Role>.Inst.roleData.vip)
            {
                m_VIPAcceptBtnLabel.color = Color.green;
            }
            else
            {
                m_VIPAcceptBtnLabel.color = new Color32(251, 249, 209, 255);
            }
        }
        m_VIPAcceptBtn.isEnabled = !Function.GetFlag(Singleton<Item>.Inst.vipfreeFlag, m_NowShowVIPLevel + 1);

        if (Function.GetFlag(Singleton<Item>.Inst.vippointFlag, m_NowShowVIPLevel + 1))
        {
            m_VIPBuyBtnLabel.text = Text.Get(621076);
        }
        else
        {
            m_VIPBuyBtnLabel.text = Text.Get(621064);
        }
        m_VIPBuyBtn.isEnabled = !Function.GetFlag(Singleton<Item>.Inst.vippointFlag, m_NowShowVIPLevel + 1);
    }

    private void SetLabelInfo(List<GameObject> iLabelList, string iInfo)
    {
        // Splits the description into lines and drops empty ones, so "A\n\nB" fills two rows. Rows
        // past the line count are hidden, and lines past the row count are ignored.
        string[] Info = iInfo.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

        for (int i = 0; i < iLabelList.Count; i++)
        {
            if (i < Info.Length)
            {
                if (i < iLabelList.Count)
                {
                    iLabelList[i].FindChild("Label").GetComponent<UILabel>().text = Info[i];
                }
            }
            else
            {
                iLabelList[i].SetActive(false);
            }
        }
        m_VIPInfoScrollView.enabled = Info.Length > VIPINFO_SCROLL_ENALBLE_NUM;
        m_ArrowObj.SetActive(Info.Length > VIPINFO_SCROLL_ENALBLE_NUM);
    }

    /// <summary>
    /// Sets every row in the list active or inactive together.
    /// </summary>
    private void SetInfoLabel(List<GameObject> iLabelList, bool iEnable)
    {
        for (int i = 0; i < iLabelList.Count; i++)
        {
            iLabelList[i].SetActive(iEnable);
        }
    }

    /// <summary>
    /// Shows both paging buttons, then hides the previous button at level 1 and the next button at
    /// level 15.
    /// </summary>
    private void SetChangeVIPInfoBtn()
    {
        m_PreVIPBtn.gameObject.SetActive(true);
        m_NextVIPBtn.gameObject.SetActive(true);

        if (m_NowShowVIPLevel <= MIN_VIP_LEVEL)
        {
            m_PreVIPBtn.gameObject.SetActive(false);
        }
        if (m_NowShowVIPLevel >= MAX_VIP_LEVEL)
        {
            m_NextVIPBtn.gameObject.SetActive(false);
        }
    }

    private void ResetScrollView()
    {
        // Springs the info scroll view back to its starting position, so each newly shown level
        // begins unscrolled.
        SpringPanel sp = SpringPanel.Begin(m_VIPInfoScrollView.gameObject, Vector3.zero, 13);
        sp.strength = 8;
    }
    /// <summary>
    /// The top bar shows progress toward the next level. For example, VIP 4 with a stored value of
    /// 300 and a next-level require of 1000 shows 4 and 5, "300 / 1000" and a slider of 0.3. At VIP
    /// 15 it shows 14 and 15 with a full bar, using level 15's require.
    /// </summary>
    public void UpdateTopVIPInfo()
    {
        if (Singleton<Role>.Inst.roleData.vip != MAX_VIP_LEVEL)
        {
            VipData data = Singleton<Data>.Inst.vipData[(ushort)(Singleton<Role>.Inst.roleData.vip + 1)];
            m_BarNowVIPLabel.text = Singleton<Role>.Inst.roleData.vip.ToString();
            m_NextVIPLable.text = (Singleton<Role>.Inst.roleData.vip + 1).ToString();
            m_VIPExpLabel.text = Singleton<Item>.Inst.vipstoredValue + " / " + data.require;
            m_VIPBarSlider.value = (float)Singleton<Item>.Inst.vipstoredValue / data.require;
        }
        else if (Singleton<Role>.Inst.roleData.vip == MAX_VIP_LEVEL)
        {
            VipData data = Singleton<Data>.Inst.vipData[(ushort)(Singleton<Role>.Inst.roleData.vip)];
            m_BarNowVIPLabel.text = (Singleton<Role>.Inst.roleData.vip - 1).ToString();
            m_NextVIPLable.text = (Singleton<Role>.Inst.roleData.vip).ToString();
            m_VIPExpLabel.text = data.require + " / " + data.require;
            m_VIPBarSlider.value = 1;
        }
    }

    /// <summary>
    /// On True, sends the paid-gift purchase with the shown level, the byte 1 and the price saved
    /// when the box opened. The box is closed for every result.
    /// </summary>
    public void BuyVIPBag(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck)
    {
        switch (iResult)
        {
            case UICheckBox.ECheckResult.True:
                Packet Write = new Packet();
                Write.Add(m_NowShowVIPLevel);
                Write.Add((byte)1);
                Write.Add((uint)m_VIPBagPrice);
                ClientSocket.Send(2, 41, Write);
                break;
        }
        UIs.CloseUI<UICheckBox>();
    }

    /// <summary>
    /// Re-reads VIP progress and gift flags and resets the list's data count. If a list purchase
    /// was started, it shows the completion message once.
    /// </summary>
    public void UpdateAction()
    {
        UpdateTopVIPInfo();
        SetVIPGiftBtnLabel();

        m_ScrollViewEx.ReSetDataCount(m_IAGoldDataList.Count);

        if (m_IsDeposit)
        {
            m_IsDeposit = false;
            UIs.AddCenterMessage(Text.Get(640105), false);
        }
    }
}
