using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shop screen with five store tabs. Cards are created once at load, and the pool is sized by the
/// largest store, so switching tabs only re-fills the cards and shows or hides them.
/// </summary>
public class UIMall : UIController 
{
    /// <summary>
    /// Six cards fit in one view; the page buttons and dragging are used only when a store lists
    /// more than this.
    /// </summary>
    private const int ITEM_PAGE_NUM = 6;
    /// <summary>
    /// Cards are laid out column by column: index i goes to column i / 2 and row i % 2. For
    /// example, card 5 sits at x = -290 + 2*265 = 240, y = 100 - 200 = -100.
    /// </summary>
    private const int ITEM_COLUMN_NUM = 2;
    private const int ITEM_START_X = -290;
    private const int ITEM_START_Y = 100;
    /// <summary>
    /// The paging maths also uses this value as the width of one column.
    /// </summary>
    private const int ITEM_GAP_X = 265;
    private const int ITEM_GAP_Y = 200;

    public UIButton[] m_TabBtnAy;
    public UILabel[] m_TabLabelAy;
    public Transform m_3DModelParent;
    public GameObject m_CloseBtnObj;
    public GameObject m_RefreshBtnObj;
    public GameObject m_GoDepositBtnObj;
    public GameObject m_PrePageBtnObj;
    public GameObject m_NextPageBtnObj;
    public GameObject m_PVPRefreshBtnObj;
    public UIPanel m_ScrollPanel;
    public UIScrollView m_ItemParent;
    public GameObject m_ItemBak;
    public UILabel m_RefreshTimeLabel;
    public UILabel m_RefreshSpendLabel;
    public UILabel m_PVPRefreshTimeLabel;

    private List<UIMallItem> m_ItemScriptList;
    private EMallType m_NowBtnType;
    private float m_CountTime = 0f;
    private List<MallData> m_NowShowMallDataList;
    public GameObject m_BannerObj;
    public GameObject m_CountTimeObj;
    public GameObject m_PVPCountTimeObj;
    public GameObject m_SecretMallRedDotObj;

    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();
        // The card pool must exist before OnOpenUI fills it, because UpdateGoods indexes
        // m_ItemScriptList.
        InitItemObj();
        InitBtnEvent();
        CoroutineMgr.StartCoroutineEx(Init3DModel());
    }

    /// <summary>
    /// paramList[0], when given, must be a boxed byte holding an EMallType; without it the Cash tab
    /// opens. A value outside the switch leaves the previous store list in place.
    /// </summary>
    protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
    {
        RenderSettingsController.SetRender(ERenderKind.UI3D);

        // 檢查商城刷新
        if (Singleton<Role>.Inst.serverDateTime > Singleton<Mall>.Inst.nextRefreshTime)
        {
            Singleton<Mall>.Inst.SendRefreshSecretShop(false);
        }

        // 檢查PVP商城刷新
        if (Singleton<Role>.Inst.serverDateTime > Singleton<Mall>.Inst.nextPVPRefreshTime)
        {
            // Same check for the arena store, sent as a raw packet rather than through Mall.
            ClientSocket.Send((byte)31, (byte)5, true, true);
        }

        // The unboxing cast needs an exact byte; a boxed int or an enum value here would throw
        // InvalidCastException.
        byte _ShowBtnType = (byte)EMallType.Cash;
        if (paramList.Length > 0)
            _ShowBtnType = (byte)paramList[0];
        m_BannerObj.SetActive(true);
        m_CountTimeObj.SetActive(true);
        m_3DModelParent.SetActive(true);

        m_NowBtnType = (EMallType)_ShowBtnType;
        switch (m_NowBtnType)
        {
            case EMallType.Cash:
                m_NowShowMallDataList = Singleton<Mall>.Inst.m_CashStore;
                break;
            case EMallType.Gold:
                m_NowShowMallDataList = Singleton<Mall>.Inst.m_GoldStore;
                break;
            case EMallType.Secret:
                m_NowShowMallDataList = Singleton<Mall>.Inst.m_SecretStore;
                break;
            // The guild store hides the banner and the 3D model, and the arena store hides only
            // the banner. Every other tab turns both back on.
            case EMallType.Society:
                m_NowShowMallDataList = Singleton<Mall>.Inst.m_SocietyStore;
                m_BannerObj.SetActive(false);
                m_3DModelParent.SetActive(false);
                break;
            case EMallType.PVP:
                m_NowShowMallDataList = Singleton<Mall>.Inst.m_PVPStore;
                m_BannerObj.SetActive(false);
                break;
        }

        // Order matters: CheckPageBtn and CheckScrollView read m_NowShowMallDataList, which the
        // switch above has just set.
        UpdateBtnBGAlpha();
        UpdateRefreshLabel();
        CheckPageBtn();
        CheckScrollView();
        UpdateGoods();
        SetUpRedDot();

        UIs.current.m_UILightController.SetUILight(m_3DModelParent, 0.75f, 0, 200f, 0.5f, Consts.UILightColor_Yellow);

        // The sell-junk prompt is skipped on the first three tabs when a beginner guide lesson
        // starts, so the two do not overlap. Guild and arena tabs always check.
        if ((int)m_NowBtnType > (int)EMallType.Secret || Singleton<RookieGuideMgr>.Inst.SearchTriggerLesson(EUILink.UIMall, 0) == false)
        {
            if (Singleton<Bag>.Inst.IsBagHasGarbage() == true)
            {
                UIs.OpenUI<UISellJunk>();
            }
        }

        base.OnOpenUI(callByPrevius, paramList);
    }

    protected override bool OnCloseUI(params object[] paramList)
    {
        return base.OnCloseUI(paramList);
    }

    private void InitItemObj()
    {
        m_ItemScriptList = new List<UIMallItem>();
        // The pool is sized once, so a store that later grows past this count shows only its first
        // cards.
        int _ItemMaxNum = Singleton<Mall>.Inst.GetMaxStoreItemNum();
        for (int i = 0; i < _ItemMaxNum; i++)
        {
            GameObject _Obj = Instantiate(m_ItemBak, Vector3.zero, Quaternion.identity) as GameObject;
            _Obj.transform.parent = m_ItemParent.transform;
            _Obj.transform.localScale = Vector3.one;
            // Column from i / ITEM_COLUMN_NUM, row from i % ITEM_COLUMN_NUM; z is kept from the
            // template.
            _Obj.transform.localPosition = new Vector3(ITEM_START_X + (i / ITEM_COLUMN_NUM) * ITEM_GAP_X, ITEM_START_Y - ((i % ITEM_COLUMN_NUM) * ITEM_GAP_Y), m_ItemBak.transform.localPosition.z);           
            UIEventListener.Get(_Obj).onClick = OnItemClicked;

            UIMallItem _Script = _Obj.GetComponent<UIMallItem>();
            _Script.Init();

            _Obj.SetActive(true);
            m_ItemScriptList.Add(_Script);
        }
    }

    private void InitBtnEvent()
    {
        UIEventListener.Get(m_CloseBtnObj).onClick = OnCloseBtnClicked;
        UIEventListener.Get(m_RefreshBtnObj).onClick = OnRefreshBtnClicked;
        UIEventListener.Get(m_PVPRefreshBtnObj).onClick = OnPVPRefreshBtnClicked;
        UIEventListener.Get(m_GoDepositBtnObj).onClick = OnGoDepositBtnClicked;
        // Only the first three tabs get handlers, so the guild and arena stores are reached only
        // through OnOpenUI parameters.
        UIEventListener.Get(m_TabBtnAy[0].gameObject).onClick = OnCashBtnClicked;
        UIEventListener.Get(m_TabBtnAy[1].gameObject).onClick = OnGoldBtnClicked;
        UIEventListener.Get(m_TabBtnAy[2].gameObject).onClick = OnSecretBtnClicked;
        UIEventListener.Get(m_PrePageBtnObj).onClick = OnPrePageBtnClicked;
        UIEventListener.Get(m_NextPageBtnObj).onClick = OnNextPageBtnClicked;
        // The page buttons update when a drag ends and also on every Update frame.
        m_ItemParent.onDragFinished = OnScrollViewDragFinished;
    }

    IEnumerator Init3DModel()
    {
        GameObject _CombineModel = null;

        // Player
        Appearance _Appearance = new Appearance(0u, EModelKind.Npc, (ushort)5002);

        string _CombinedName = CombineManager.GetCombineName(_Appearance);
        RMSUnityObject _RmsObj = new RMSUnityObject();
        // The combined model is produced asynchronously; the object is read from _RmsObj only
        // after the coroutine has finished.
        yield return CoroutineMgr.StartCoroutineEx(CombineManager.GetCombineModel(_CombinedName, _Appearance, _RmsObj)).coroutine;
        _CombineModel = (GameObject)_RmsObj.data;

        _CombineModel.name = "Npc";
        _CombineModel.transform.parent = m_3DModelParent;
        // The scale of 200 matches the UI-space units of m_3DModelParent. Layer 5 puts the model
        // on Unity's built-in UI layer.
        _CombineModel.transform.localScale = new Vector3(200f, 200f, 200f);
        _CombineModel.transform.localPosition = Vector3.zero;
        _CombineModel.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        Function.SetLayer(_CombineModel.transform, 5);
        _CombineModel.SetActive(true);
    }

    public void OnCloseBtnClicked(GameObject iObj)
    {
        UIs.CloseUI<UIMall>();
    }

    /// <summary>
    /// Decides between a free or paid refresh and a wish-stone refresh. An unknown VIP level, or a
    /// missing usage record, stops the refresh with only a log line.
    /// </summary>
    public void OnRefreshBtnClicked(GameObject iObj)
    {
        bool _IsCheckTicket = false;
        //有免費刷新機會
        VipData _VipData = new VipData();
        if (Singleton<Data>.Inst.vipData.ContainsKey((ushort)Singleton<Role>.Inst.roleData.vip))
        {
            _VipData = Singleton<Data>.Inst.vipData[(ushort)Singleton<Role>.Inst.roleData.vip];
        }
        else
        {
            D.Log("Player VIP level can't find in data");
            return;
        }

        // A VIP level with no paid refreshes can only refresh with item 33035; with no stone it
        // shows message 610026 and stops.
        if (Singleton<Data>.Inst.vipData[(ushort)Singleton<Role>.Inst.roleData.vip].refreshSecretShopCount == 0)
        {
            // 檢查是否有許願石
            if (Singleton<Bag>.Inst.GetItemCount(33035) > 0)
            {
                _IsCheckTicket = true;
            }
            else
            {
                UIs.AddCenterMessage(Text.Get(610026), false);
                return;
            }
        }
        else
        {
            if (Singleton<Mall>.Inst.uiConsumer.ContainsKey(EUISell.RefreshSecretShop))
            {
                // Once the day's VIP refresh count is used up, the stone takes over; with no stone
                // it shows message 610025.
                if (Singleton<Mall>.Inst.uiConsumer[EUISell.RefreshSecretShop].count >= Singleton<Data>.Inst.vipData[(ushort)Singleton<Role>.Inst.roleData.vip].refreshSecretShopCount)
                {
                    // 檢查是否有許願石
                    if (Singleton<Bag>.Inst.GetItemCount(33035) > 0)
                    {
                        _IsCheckTicket = true;
                    }
                    else
                    {
                        UIs.AddCenterMessage(Text.Get(610025), false);
                        return;
                    }
                }
            }
            else
            {
                D.Log("Can't find EUISell.RefreshSecretShop in data");
                return;
            }
        }
        
        //跳通用對話框
        uint _Price = Singleton<Mall>.Inst.GetUISellPrice(EUISell.RefreshSecretShop, 1);
        // The cash check runs before the ticket choice, so a player who has a stone but cannot pay
        // the cash price is still stopped here.
        if (Singleton<Role>.Inst.CheckPrice(ECurrency.Cash, _Price, true) == false)
        {
            return;
        }

        string _Msg = string.Empty;
        if (_Price == 0)
        {
            _Msg = Text.Get(610024);
        }
        else
        {
            // For any paid refresh, holding a stone switches the dialog to the stone path, so a
            // stone is used before currency whenever one is held.
            if (Singleton<Bag>.Inst.GetItemCount(33035) > 0)
            {
                _IsCheckTicket = true;
            }

            _Msg = string.Format(Text.Get(610019), _Price);
        }

        if (_IsCheckTicket == true)
        {
            UIs.OpenUI<UICheckBox>(
                Text.Get(610020),
                string.Format(Text.Get(610021), 1.ToString()),
                Text.Get(111),
                Text.Get(112),
                string.Empty,
                new UICheckBox.CheckCallback(RefreshShopByTicket)
                );
        }
        else
        {
            UIs.OpenUI<UICheckBox>(
             Text.Get(610020),
             _Msg,
             Text.Get(111),
             Text.Get(112),
             string.Empty,
             new UICheckBox.CheckCallback(RefreshShopByMoney),
             _Price);
        }
    }

    public void RefreshShopByTicket(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck)
    {
        UIs.CloseUI<UICheckBox>();

        switch (iResult)
        {
            case UICheckBox.ECheckResult.True:
                {
                    // Using the item is what asks for the refresh here; the new store arrives
                    // through RecUpdateSecretShop.
                    Singleton<Bag>.Inst.SendUseBagItem(33035, 1);
                    break;
                }
            case UICheckBox.ECheckResult.False:
                {
                    break;
                }
            case UICheckBox.ECheckResult.Cancel:
                {
                    break;
                }
        }
    }

    public void RefreshShopByMoney(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck)
    {
        UIs.CloseUI<UICheckBox>();

        switch (iResult)
        {
            case UICheckBox.ECheckResult.True:
                {
                    // iParam is the boxed uint price passed to UICheckBox, so the cast relies on
                    // OnRefreshBtnClicked passing exactly a uint.
                    Singleton<Mall>.Inst.Send_UIConsume(EUISell.RefreshSecretShop, 1, (uint)iParam);
                    break;
                }
            case UICheckBox.ECheckResult.False:
                {
                    break;
                }
            case UICheckBox.ECheckResult.Cancel:
                {
                    break;
                }
        }
    }

    public void OnPVPRefreshBtnClicked(GameObject iObj)
    {
        //跳通用對話框
        uint _Price = Singleton<Mall>.Inst.GetUISellPrice(EUISell.ArenaMallReset, 1);
        if (Singleton<Role>.Inst.CheckPrice(ECurrency.Cash, _Price, true) == false)
        {
            return;
        }

        string _Msg = string.Empty;
        if (_Price == 0)
        {
            _Msg = Text.Get(610024);
        }
        else
        {
            _Msg = string.Format(Text.Get(610019), _Price);
        }

        UIs.OpenUI<UICheckBox>(
                Text.Get(610020),
                _Msg,
                Text.Get(111),
                Text.Get(112),
                string.Empty,
                new UICheckBox.CheckCallback(PVPRefreshShop),
                _Price);
    }

    public void PVPRefreshShop(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck)
    {
        UIs.CloseUI<UICheckBox>();

        switch (iResult)
        {
            case UICheckBox.ECheckResult.True:
                {
                    // iParam comes from OnPVPRefreshBtnClicked as a boxed uint price.
                    Singleton<Mall>.Inst.Send_UIConsume(EUISell.ArenaMallReset, 1, (uint)iParam);
                    break;
                }
            case UICheckBox.ECheckResult.False:
                {
                    break;
                }
            case UICheckBox.ECheckResult.Cancel:
                {
                    break;
                }
        }
    }

    public void OnGoDepositBtnClicked(GameObject iObj)
    {
        UIs.OpenUI<UIDeposit>();
    }

    public void OnCashBtnClicked(GameObject iObj)
    {
        if (m_NowBtnType == EMallType.Cash)
            return;

        m_NowBtnType = EMallType.Cash;
        UpdateBtnBGAlpha();
        UpdateRefreshLabel();
        m_NowShowMallDataList = Singleton<Mall>.Inst.m_CashStore;
        UpdateGoods();
    }

    public void OnGoldBtnClicked(GameObject iObj)
    {
        if (m_NowBtnType == EMallType.Gold)
            return;

        m_NowBtnType = EMallType.Gold;
        UpdateBtnBGAlpha();
        UpdateRefreshLabel();
        m_NowShowMallDataList = Singleton<Mall>.Inst.m_GoldStore;
        UpdateGoods();
    }

    public void OnSecretBtnClicked(GameObject iObj)
    {
        //檢查該顯示紅點
        if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 1527) == true)
        {
            Singleton<Mall>.Inst.SendRefreshSecretShop(true);
        }
        else
        {
            // 檢查商城刷新
            if (Singleton<Role>.Inst.serverDateTime > Singleton<Mall>.Inst.nextRefreshTime)
            {
                Singleton<Mall>.Inst.SendRefreshSecretShop(true);
            }
        }
 

        // The refresh requests above run before this early return, so clicking the selected tab
        // still refreshes an expired store.
        if (m_NowBtnType == EMallType.Secret)
            return;

        m_SecretMallRedDotObj.SetActive(false);// 隱藏紅點
        m_NowBtnType = EMallType.Secret;
        UpdateBtnBGAlpha();
        UpdateRefreshLabel();
        m_NowShowMallDataList = Singleton<Mall>.Inst.m_SecretStore;
        UpdateGoods();
    }

    public void OnItemClicked(GameObject iObj)
    {        
        ushort _ClickItemID = iObj.GetComponent<UIMallItem>().m_ShopItemID;
        int _ClickSecretItemIndex = iObj.GetComponent<UIMallItem>().m_SecretItemIndex;
        bool _IsSoldOut = false;
        // The dictionary is indexed before the ContainsKey check further down, so an unknown id
        // throws here; that later check never fails.
        MallData _MallData = Singleton<Data>.Inst.mallData[_ClickItemID];

        if (Singleton<Data>.Inst.itemData.ContainsKey((ushort)_MallData.itemId) == false)
        {
            return;
        }

        ItemData _ItemData = Singleton<Data>.Inst.itemData[(ushort)_MallData.itemId];

        // 背包滿
        if (Singleton<Bag>.Inst.IsBagFull() == true)
        {
            Singleton<Bag>.Inst.ShowCheckBagFull(Bag.EExpandBagType.ByStageInfo);
            return;
        }
        else
        {
            // A purchase is blocked when the total would reach the stack limit, not only when it
            // would exceed it. For example, holding 95 of a 99 limit and buying a pack of 4 is
            // refused.
            if (Singleton<Bag>.Inst.GetItemCount((ushort)_MallData.itemId) + _MallData.itemNum >= _ItemData.stackLimit)
            {
                UIs.AddCenterMessage(Text.Get(612007), false);
                return;
            }
        }

        if (Singleton<Data>.Inst.mallData.ContainsKey(_ClickItemID))
        {
            // Limited type 3 items are tracked per secret-store slot, so the slot index is needed
            // to check stock.
            if (Singleton<Data>.Inst.mallData[_ClickItemID].limitedType == 3)
            {
                _IsSoldOut = MallUtil.IsGoodsSoldOut(Singleton<Data>.Inst.mallData[_ClickItemID], _ClickSecretItemIndex);
            }
            else
            {
                _IsSoldOut = MallUtil.IsGoodsSoldOut(Singleton<Data>.Inst.mallData[_ClickItemID], -1);
            }

            if (_IsSoldOut == false)
            {
                if (MallUtil.IsGuildLevelReach(Singleton<Data>.Inst.mallData[_ClickItemID]) == false)
                {
                    UIs.AddCenterMessage(string.Format(Text.Get(516018), Singleton<Data>.Inst.mallData[_ClickItemID].buyLimitLevel.ToString()), false);
                }
                else
                {
                    UIs.OpenUI<UIBuyFrame>(_ClickItemID, _ClickSecretItemIndex);
                }
            }
            else
            {
                UIs.AddCenterMessage(Text.Get(610017), false);
            }
        }
    }

    public void OnPrePageBtnClicked(GameObject iObj)
    {
        float _TargetX = m_ScrollPanel.clipOffset.x;
        // Steps back one view width, stopping at offset 0. The spring target is the negated clip
        // offset.
        if (_TargetX - m_ScrollPanel.GetViewSize().x <= 0)
        {
            _TargetX = 0;
        }
        else
        {
            _TargetX -= m_ScrollPanel.GetViewSize().x;
        }
       
        SpringPanel _SpringPanel = SpringPanel.Begin(m_ScrollPanel.gameObject, new Vector3(_TargetX * (-1), 0f, 0f), 13);
        _SpringPanel.strength = 8;
    }

    public void OnNextPageBtnClicked(GameObject iObj)
    {
        int _PageNumber = 0;
        float _TargetX = m_ScrollPanel.clipOffset.x;

        // The page count here is the number of columns, ceil(Count / 2). For example, 9 items give
        // 5 columns.
        if (m_NowShowMallDataList.Count % 2 == 0)
        {
            _PageNumber = m_NowShowMallDataList.Count / 2;
        }
        else
        {
            _PageNumber = m_NowShowMallDataList.Count / 2 + 1;
        }

        // Clamps so the last column lines up with the right edge. For example, 5 columns * 265 =
        // 1325, minus the view width, is the maximum offset.
        if (_TargetX + m_ScrollPanel.GetViewSize().x >= ITEM_GAP_X * _PageNumber - m_ScrollPanel.GetViewSize().x)
        {
            _TargetX = ITEM_GAP_X * _PageNumber - m_ScrollPanel.GetViewSize().x;
        }
        else
        {
            _TargetX += m_ScrollPanel.GetViewSize().x;
        }
       
        SpringPanel _SpringPanel = SpringPanel.Begin(m_ScrollPanel.gameObject, new Vector3(_TargetX * (-1), 0f, 0f), 13);
        _SpringPanel.strength = 8;
    }

    public void OnScrollViewDragFinished()
    {
        CheckPageBtn();
    }

    private void Update()
    {
        // Runs every frame because SpringPanel moves the clip offset after a button press, and no
        // drag event fires for that.
        CheckPageBtn();

        if (m_NowBtnType == EMallType.Secret)
        {
            UpdateCountTime();
        }

        if (m_NowBtnType == EMallType.PVP)
        {
            UpdatePVPCountTime();
        }
    }

    public void UpdateCountTime()
    {
        // 商城刷新
        if (Singleton<Role>.Inst.serverDateTime > Singleton<Mall>.Inst.nextRefreshTime)
        {
            m_RefreshTimeLabel.text = string.Format(Text.Get(611061), "00:00:00");
            return;
        }

        // Only Hours, Minutes and Seconds are shown, so a wait of one day or more wraps; for
        // example, 26h shows as 02:xx:xx.
        TimeSpan _TimeSpan = Singleton<Mall>.Inst.nextRefreshTime - Singleton<Role>.Inst.serverDateTime;
        m_RefreshTimeLabel.text = string.Format(Text.Get(611061), string.Format("{0:00}:{1:00}:{2:00}", _TimeSpan.Hours, _TimeSpan.Minutes, _TimeSpan.Seconds));
    }

    public void UpdatePVPCountTime()
    {
        // 商城刷新
        if (Singleton<Role>.Inst.serverDateTime > Singleton<Mall>.Inst.nextPVPRefreshTime)
        {
            m_PVPRefreshTimeLabel.text = string.Format(Text.Get(611061), "00:00:00");
            return;
        }

        TimeSpan _TimeSpan = Singleton<Mall>.Inst.nextPVPRefreshTime - Singleton<Role>.Inst.serverDateTime;
        m_PVPRefreshTimeLabel.text = string.Format(Text.Get(611061), string.Format("{0:00}:{1:00}:{2:00}", _TimeSpan.Hours, _TimeSpan.Minutes, _TimeSpan.Seconds));
    }

    private void UpdateBtnBGAlpha()
    {
        for (int i = 0; i < m_TabBtnAy.Length; i++)
        {
            // Tab index i matches EMallType value i + 1, so Cash is assumed to be 1.
            if (i == ((byte)m_NowBtnType - 1))
            {
                m_TabBtnAy[i].defaultColor = new Color(1f, 1f, 1f, 1f);
                m_TabBtnAy[i].hover = new Color(1f, 1f, 1f, 1f);
                m_TabBtnAy[i].tweenTarget.GetComponent<TweenColor>().enabled = false;
                m_TabBtnAy[i].tweenTarget.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
                m_TabLabelAy[i].color = Color.white;
            }
            else
            {
                m_TabBtnAy[i].defaultColor = new Color(1f, 1f, 1f, 0f);
                m_TabBtnAy[i].hover = new Color(1f, 1f, 1f, 0f);
                // Unselected tabs get a see-through background and brown text. The selected tab
                // turns off its TweenColor so the fade does not overwrite the white.
                m_TabLabelAy[i].color = new Color32(139, 109, 79, 255);
            }
        }
    }

    private void UpdateRefreshLabel()
    {
        m_CountTimeObj.SetActive(false);// 倒數
        m_PVPCountTimeObj.SetActive(false);// 倒數

        if (m_NowBtnType == EMallType.Secret)
        {
            m_RefreshSpendLabel.text = "x" + Singleton<Bag>.Inst.GetItemCount(33035).ToString();
            m_CountTimeObj.SetActive(true);// 倒數
        }
        else if (m_NowBtnType == EMallType.PVP)
        {
            m_PVPCountTimeObj.SetActive(true);// 倒數
        }
    }

    private void CheckPageBtn()
    {
        int _PageNumber = 0;

        // The button checks count every entry, but the grid hides entries locked by VIP level, so
        // the counts can differ.
        if (m_NowShowMallDataList.Count <= ITEM_PAGE_NUM)
        {
            m_PrePageBtnObj.SetActive(false);
            m_NextPageBtnObj.SetActive(false);
        }
        else
        {
            m_PrePageBtnObj.SetActive(true);
            m_NextPageBtnObj.SetActive(true);

            if (m_ScrollPanel.clipOffset.x <= 0)
            {
                m_PrePageBtnObj.SetActive(false);
            }

            if (m_NowShowMallDataList.Count % 2 == 0)
            {
                _PageNumber = m_NowShowMallDataList.Count / 2;
            }
            else
            {
                _PageNumber = m_NowShowMallDataList.Count / 2 + 1;
            }

            if (m_ScrollPanel.clipOffset.x >= ITEM_GAP_X * _PageNumber - m_ScrollPanel.GetViewSize().x)
            {
                m_NextPageBtnObj.SetActive(false);
            }
        }
    }

    private void CheckScrollView()
    {
        int _ItemCount = 0;

        for (int i = 0; i < m_NowShowMallDataList.Count; i++)
        {
            // buyLimitType 1 hides an entry until the player's VIP level reaches buyLimitLevel.
            if (m_NowShowMallDataList[i].buyLimitType == 1)
            {
                if (Singleton<Role>.Inst.roleData.vip < m_NowShowMallDataList[i].buyLimitLevel)
                    continue;
            }
            _ItemCount++;
        }

        // Dragging is turned on only when the visible cards are more than one view. The panel
        // always springs back to the first page.
        m_ItemParent.enabled = _ItemCount > ITEM_PAGE_NUM;
        SpringPanel _SpringPanel = SpringPanel.Begin(m_ScrollPanel.gameObject, Vector3.zero, 13);
        _SpringPanel.strength = 8;
    }

    private void UpdateGoods()
    {
        int j = 0;
        // i moves through the cards and j through the store entries. A skipped entry undoes i, so
        // visible cards stay packed with no gaps.
        for (int i = 0; i < m_ItemScriptList.Count; i++, j++)
        {
            if (j < m_NowShowMallDataList.Count)
            {
                if (m_NowShowMallDataList[j].buyLimitType == 1)
                {
                    if (Singleton<Role>.Inst.roleData.vip < m_NowShowMallDataList[j].buyLimitLevel)
                    {
                        i--;
                        continue;
                    }
                }

                if (m_NowShowMallDataList[j].limitedType == 3)
                {
                    // The secret-store slot index is 1-based, j + 1; 0 means not a per-slot item,
                    // and the click path passes it on unchanged.
                    m_ItemScriptList[i].SetItemInfo(m_NowShowMallDataList[j], j + 1);
                }
                else
                {
                    m_ItemScriptList[i].SetItemInfo(m_NowShowMallDataList[j]);
                }
                m_ItemScriptList[i].gameObject.SetActive(true);
            }
            else
            {
                m_ItemScriptList[i].gameObject.SetActive(false);
            }
        }

        // Re-runs the scroll setup so tab switches start at page one, with dragging set for the
        // new visible count.
        CheckScrollView();
    }

    public void SetUpRedDot()
    {
        if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 1527) == true)
        {
            m_SecretMallRedDotObj.SetActive(true);
        }
        else
        {
            m_SecretMallRedDotObj.SetActive(false);
        }
    }

    public void RecBuyRecordUpdate()
    {
        for (int i = 0; i < m_ItemScriptList.Count; i++)
        {
            m_ItemScriptList[i].UpdateAction();
        }
    }

    public void RecUpdateSecretShop()
    {
        // Server updates for a tab that is not showing are ignored; that tab reloads when it is
        // selected.
        if (m_NowBtnType != EMallType.Secret)
            return;

        UpdateGoods();
        UpdateRefreshLabel();

        //界面上红点
        SetUpRedDot();
    }

    public void RecUpdatePVPShop()
    {
        if (m_NowBtnType != EMallType.PVP)
            return;

        UpdateGoods();
        UpdateRefreshLabel();
    }
}
