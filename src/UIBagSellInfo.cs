/*
 * A sell-quantity popup for a bag item: shows the owned count, unit price and total, lets the
 * quantity move by 1 or 10 or be typed, and sends the sale through Bag. Init wires the buttons and
 * the input; SetSellInfo loads the item data, resets the quantity to 1, picks the coin sprite and
 * unit price, and shows the panel. m_SellNum and m_BagItemNum are shared by every handler, which
 * clamp the quantity to the owned count and refresh the total and the input. Selling or closing
 * only hides the GameObject; Protocol_Update resets the quantity to 1 and rereads the owned count.
 */
using UnityEngine;

public class UIBagSellInfo : MonoBehaviour
{
    public UILabel m_ItemNameLabel = null;
    public UILabel m_NumLabel = null;
    public UIInput m_SellNumInput = null;
	public GameObject m_AddOneBtnObj = null;
	public GameObject m_AddTenBtnObj = null;
	public GameObject m_MinusOneBtnObj = null;
	public GameObject m_MinusTenBtnObj = null;
	public GameObject m_SellBtnObj = null;
	public GameObject m_SellAllBtnObj = null;
    public GameObject m_CloseBtnObj = null;
    public GameObject m_BGObj = null;
    public UILabel m_OnePriceMoneyLabel = null;             //單個物品價錢顯示
    public UILabel m_TotalPriceMoneyLabel = null;           //總價錢顯示
    public UISprite m_SingleCoinSprite = null;
    public UISprite m_TotleCoinSprite = null;

    private int m_SellNum = 0;
    private ushort m_ItemID = 0;
    private ItemData m_ItemData = null;
    /// <summary>
    /// Owned count from the last SetItemNumLabel call; upper bound for every quantity change and
    /// the amount Sell All sends.
    /// </summary>
    private int m_BagItemNum = 0;
    /// <summary>
    /// Unit price; in m_SellNum * m_ItemPrice, C# widens int times uint to long, so 999 ×
    /// 4000000000 does not wrap.
    /// </summary>
    uint m_ItemPrice = 0;

    //----------------------------------------------------------------------------------------
    public void Init()
    {
        InitBtnEvent();
    }

    private void InitBtnEvent()
    {
        UIEventListener.Get(m_AddOneBtnObj).onClick = OnAddOneBtnClicked;
        UIEventListener.Get(m_AddTenBtnObj).onClick = OnAddTenBtnClicked;
        UIEventListener.Get(m_MinusOneBtnObj).onClick = OnMinusOneBtnClicked;
        UIEventListener.Get(m_MinusTenBtnObj).onClick = OnMinusTenBtnClicked;
        UIEventListener.Get(m_SellBtnObj).onClick = OnSellBtnClicked;
        UIEventListener.Get(m_SellAllBtnObj).onClick = OnSellAllBtnClicked;
        UIEventListener.Get(m_CloseBtnObj).onClick = OnCloseBtnClicked;
        UIEventListener.Get(m_BGObj).onClick = OnCloseBtnClicked;
        EventDelegate.Add(m_SellNumInput.onChange, new EventDelegate.Callback(OnInputChange));
    }

    public void SetSellInfo(ushort iItemID)
    {
        // An unknown ID leaves the panel hidden or unchanged, because SetActive(true) is inside
        // this branch.
        if (Singleton<Data>.Inst.itemData.TryGetValue(iItemID, out m_ItemData))
        {
            m_ItemID = iItemID;
            m_SellNum = 1;
            ItemUtil.SetItemLabelName(m_ItemNameLabel, m_ItemData);
            ItemUtil.SetItemLabelColor(m_ItemNameLabel, m_ItemData, true);
            SetItemNumLabel();                              //擁有數量的設定
            m_SellNumInput.value = m_SellNum.ToString();
            // Must precede the unit price label, which reads m_ItemPrice set here.
            SetItemSinglePrice();
            m_OnePriceMoneyLabel.text = m_ItemPrice.ToString();
            SetTotalPrice();
            SetInputNum();
            gameObject.SetActive(true);
        }
    }

    private void SetItemNumLabel()
    {
        m_BagItemNum = Singleton<Bag>.Inst.GetItemCount(m_ItemID);
        m_NumLabel.text = string.Format(Text.Get(218), m_BagItemNum);;
    }
    
    private void SetItemSinglePrice()
    {
        // Same rule as UIBagItemInfo: a sell-money item whose first effect is SilverCoin is worth
        // that effect's value in silver; all other items use price.
        if ((EItem)m_ItemData.kind == EItem.SellMoney)
        {
            if (m_ItemData.effects[0].kind == (byte)EAttributeEffect.SilverCoin)                //E_ET_SilverCurrency
            {
                m_SingleCoinSprite.spriteName = "ICON_023";
                m_TotleCoinSprite.spriteName = "ICON_023";
                m_ItemPrice = m_ItemData.effects[0].value;
            }
            else
            {
                m_SingleCoinSprite.spriteName = "ICON_022";
                m_TotleCoinSprite.spriteName = "ICON_022";
                m_ItemPrice = m_ItemData.price;
            }
        }
        else
        {
            m_SingleCoinSprite.spriteName = "ICON_022";
            m_TotleCoinSprite.spriteName = "ICON_022";
            m_ItemPrice = m_ItemData.price;
        }
    }

    private void SetTotalPrice()
    {
        m_TotalPriceMoneyLabel.text = (m_SellNum * m_ItemPrice).ToString();
    }

    private void SetInputNum()
    {
        m_SellNumInput.value = m_SellNum.ToString();
    }

    //---------------------------------------------------------------------------------
    public void Protocol_Update()
    {
        m_SellNum = 1;
        SetItemNumLabel();
        SetTotalPrice();
        SetInputNum();
    }

    public void OnAddOneBtnClicked(GameObject iObj)
    {
        // Clamps to the owned count; with nothing owned, a press sets the quantity to 0.
        if(m_SellNum >= m_BagItemNum)
        {
            m_SellNum = m_BagItemNum;
        }
        else
        {
            m_SellNum++;
        }
        SetTotalPrice();
        SetInputNum();
    }

    public void OnAddTenBtnClicked(GameObject iObj)
    {
        // Jumps to the owned count when ten more would reach it: owning 15, a count of 8 becomes
        // 15 and a count of 3 becomes 13.
        if (m_SellNum + 10 >= m_BagItemNum)
        {
            m_SellNum = m_BagItemNum;
        }
        else
        {
            m_SellNum += 10;
        }
        SetTotalPrice();
        SetInputNum();
    }

    public void OnMinusOneBtnClicked(GameObject iObj)
    {
        if(m_SellNum <= 1)
        {
            m_SellNum = 1;
        }
        else
        {
            m_SellNum--;
        }
        SetTotalPrice();
        SetInputNum();
    }

    public void OnMinusTenBtnClicked(GameObject iObj)
    {
        // Stops at 1: a count of 11 becomes 1, a count of 12 becomes 2.
        if (m_SellNum - 10 <= 1)
        {
            m_SellNum = 1;
        }
        else
        {
            m_SellNum -= 10;
        }
        SetTotalPrice();
        SetInputNum();
    }

    public void OnSellBtnClicked(GameObject iObj)
    {
        // The panel hides right after sending, without waiting for a reply; Protocol_Update
        // refreshes it later.
        Singleton<Bag>.Inst.SendSellBagItem(m_ItemID, m_SellNum);
        gameObject.SetActive(false);
    }

    public void OnSellAllBtnClicked(GameObject iObj)
    {
        Singleton<Bag>.Inst.SendSellBagItem(m_ItemID, m_BagItemNum);
        gameObject.SetActive(false);
    }

    public void OnCloseBtnClicked(GameObject iObj)
    {
        gameObject.SetActive(false);
    }

    public void OnInputChange()
    {
        ushort Num = 1;
        // Text that is not a ushort, including negative numbers or values over 65535, becomes 1; a
        // valid number is capped at the owned count, so owning 5 and typing 9 gives 5.
        if(ushort.TryParse(m_SellNumInput.value, out Num))
        {
            if (Num > m_BagItemNum)
            {
                Num = (ushort)m_BagItemNum;
            }
            else if (Num < 1)
            {
                Num = 1;
            }
        }
        else
        {
            Num = 1;
        }
        m_SellNum = Num;
        SetInputNum();
        SetTotalPrice();
    }
}
