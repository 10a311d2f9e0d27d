/*
 * Sale popup showing SaleManager's lucky-bag rewards, price, total worth and countdown. SetUIData
 * creates eight item frames with name labels once, fills them from the rewards, resets the buy
 * button and restarts a once-per-second RemainTimeCounting invoke. That invoke updates the
 * countdown and switches the button to its bought state when the purchase flag is set. Buying goes
 * through a UICheckBox confirmation, rechecks the sale window and the bag space, and then sends a
 * consume request through Mall.
 */
using System;
using UnityEngine;

public class UISale : UIController
{
    public GameObject m_GameObject_AwardBase;
    public GameObject m_GameObject_AwardNameBase;

    public UILabel m_Label_Price;
    public UILabel m_Label_Worth;
    public UILabel m_Label_RemainTime;
    public UILabel m_Label_Buy;

    public UIButton m_Button_Buy;

    /// <summary>
    /// The eight slots are fixed. A non-null rewards array must hold at least eight entries.
    /// </summary>
    UIItemFrame[] m_ItemFrameAy = new UIItemFrame[8];
    UILabel[] m_LabelAy_AwardName = new UILabel[8];

    /// <summary>
    /// Invoke, InvokeRepeating and CancelInvoke all find the countdown method by this name.
    /// </summary>
    string Invoke_RemainTimeCounting = "RemainTimeCounting";

    protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
    {
        base.OnOpenUI( callByPrevius, paramList );

        SetUIData();
    }

    public void SetUIData()
    {
        UIFrame uiFrame = UIs.GetUI<UIFrame>();
        if( uiFrame)
        {
            // Frames and labels are created only for empty slots, so calling this again from
            // SaleManager reuses them.
            for( ushort i=0; i<8; ++i )
            {
                if (m_ItemFrameAy[i] == null)
                {
                    GameObject go = uiFrame.GetItemFrameObj();
                    go.transform.parent = m_GameObject_AwardBase.transform.parent;
                    go.transform.localScale = Vector3.one;
                    // See CalculatePosition for the four-column grid layout.
                    go.transform.localPosition = CalculatePosition(i);
                    m_ItemFrameAy[i] = go.GetComponent<UIItemFrame>();

                    //Award name
                    GameObject goAwardName = UnityEngine.Object.Instantiate(m_GameObject_AwardNameBase) as GameObject;
                    goAwardName.transform.parent = go.transform;
                    goAwardName.transform.localScale = Vector3.one;
                    // Each name label is parented to its frame and placed 50 units above the
                    // frame's centre.
                    goAwardName.transform.localPosition = new Vector3(0f, 50f, 0f);
                    m_LabelAy_AwardName[i] = goAwardName.GetComponent<UILabel>();
                }

                 // With null rewards, the frames keep whatever they showed before and only the
                 // price, worth and button below are refreshed.
                 if( Singleton<SaleManager>.Inst.m_LuckyBagData.rewards != null )
                 { 
                    m_ItemFrameAy[i].SetAwardItem(Singleton<SaleManager>.Inst.m_LuckyBagData.rewards[i]);

                    ItemData itemData;
                    if (Singleton<Data>.Inst.itemData.TryGetValue(Singleton<SaleManager>.Inst.m_LuckyBagData.rewards[i].itemId, out itemData))
                    {
                        m_LabelAy_AwardName[i].text = Text.Get(itemData.name);
                        m_LabelAy_AwardName[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        m_LabelAy_AwardName[i].gameObject.SetActive(false);
                        // An unknown item ID leaves SetUIData entirely, skipping the remaining
                        // slots, the price, the button reset and the countdown start.
                        return;
                    }                    
                 }
            }
        }

        m_Label_Price.text = string.Format( Text.Get(622265), Singleton<SaleManager>.Inst.m_SellData.price );
        m_Label_Worth.text = Singleton<SaleManager>.Inst.m_TotalWorth;

        m_Button_Buy.normalSprite = Consts.Sale_Button_Buy;
        m_Button_Buy.hoverSprite = Consts.Sale_Button_Buy;
        m_Button_Buy.defaultColor = Color.white;
        m_Button_Buy.enabled = true;
        m_Label_Buy.text = Text.Get(622039);
        // Cancelling first keeps a repeat call from stacking a second timer. The first tick runs
        // immediately, at 0 seconds.
        CancelInvoke(Invoke_RemainTimeCounting);
        InvokeRepeating(Invoke_RemainTimeCounting, 0f, 1f);
    }

    public override bool CanOpenUI(params object[] paramList)
    {
        // The popup may open only while a sale is active, the expiry is in the future and the
        // purchase flag is unset.
        if( Singleton<SaleManager>.Inst.m_SaleState != 0
            && Singleton<SaleManager>.Inst.IsAllowEnter() )
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void OnClick_Buy()
    {
        // Once the sale has been bought, the click is ignored without any message.
        if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, Consts.Sale_PurchaseFlag[Singleton<SaleManager>.Inst.m_SaleState - 1]))
        {
            return;
        }

        string tTitleText = Text.Get(622267) + Text.Get(622268);
        string tConfirmText = string.Format(Text.Get(622278), Singleton<SaleManager>.Inst.m_SellData.price, (Text.Get(622267) + Text.Get(622268)));
        UIs.OpenUI<UICheckBox>(tTitleText, tConfirmText, Text.Get(111), Text.Get(112), string.Empty, new UICheckBox.CheckCallback(OnClick_CheckBoxButton));
    }

    private void OnClick_CheckBoxButton(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        switch (iResult)
        {
            case UICheckBox.ECheckResult.eOK:
                // This is checked again because the sale can expire or be bought while the
                // confirmation dialog is open.
                if (Singleton<SaleManager>.Inst.IsAllowEnter() == false)
                {
                    UIs.AddCenterMessage(Text.Get(622266), false);
                    return;
                }

                if( Singleton<Bag>.Inst.IsBagFull() )
                {
                    Singleton<Bag>.Inst.ShowCheckBagFull(Bag.EExpandBagType.ByStageInfo);
                    return;
                }
                // Buys a quantity of 1 of the sale's sell ID. The purchase flag is then expected
                // to flip the button through RemainTimeCounting.
                Singleton<Mall>.Inst.Send_UIConsume((EUISell)Singleton<SaleManager>.Inst.m_SellID, 1, 0, null);
                break;
        }
    }

    public void OnClick_AnyPlace()
    {
        UIs.CloseUI<UISale>();
    }

    void RemainTimeCounting()
    {
        m_Label_RemainTime.text = Singleton<SaleManager>.Inst.GetRemainTime();
        // The timer stops only after a purchase. Otherwise it keeps ticking past expiry and shows
        // "00:00:00".
        if (Singleton<SaleManager>.Inst.m_SaleState != 0
            && Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, Consts.Sale_PurchaseFlag[Singleton<SaleManager>.Inst.m_SaleState - 1]))
        {
            m_Button_Buy.normalSprite = Consts.Sale_Button_AlreadyBuy;
            m_Button_Buy.hoverSprite = Consts.Sale_Button_AlreadyBuy;
            m_Button_Buy.defaultColor = Color.gray;
            m_Button_Buy.enabled = false;
            m_Label_Buy.text = Text.Get(621076);
            CancelInvoke(Invoke_RemainTimeCounting);
        }
    }

    Vector3 CalculatePosition( int i )
    {
        // This gives four columns 140 apart and rows 120 apart. For example, i = 5 gives x = -100
        // + 1·140 = 40 and y = 140 - 1·120 = 20.
        int x = -100 + (i % 4) * 140;
        int y = 140 - (i / 4) * 120;
        return new Vector3(x, y);
    }
}
