/*
 * Popup for choosing how many copies of one stacked item to decompose. It shows the unit and total
 * money and stone values for that count, and sends the chosen count through Bag's sell request.
 * SetDecomposeInfo loads an item and makes the popup visible. The plus/minus buttons and the text
 * input all keep the count between 1 and the number held. Protocol_Update resets the count to 1
 * after the server changes the stack.
 */
using UnityEngine;

public class UIBagDecomposeInfo : MonoBehaviour 
{
    public UILabel      m_ItemNameLabel;
    public UILabel      m_NumLabel;
    public UIInput      m_DecomposeNumInput;
    public GameObject   m_AddOneBtnObj;
    public GameObject   m_AddTenBtnObj;
    public GameObject   m_MinusOneBtnObj;
    public GameObject   m_MinusTenBtnObj;
    public GameObject   m_DecomposeBtnObj;
    public GameObject   m_DecomposeAllBtnObj;
    public GameObject   m_CloseBtnObj;
    public GameObject   m_BGObj;

    /// <summary>
    /// Count to decompose; every handler clamps it to the range 1..m_BagItemNum.
    /// </summary>
    private int         m_DecomposeNum;
    private ushort      m_ItemID;
    private ItemData    m_ItemData;
    /// <summary>
    /// Copies of m_ItemID in the bag, read when the popup opens and on each Protocol_Update.
    /// </summary>
    private int         m_BagItemNum;
    
    public UILabel m_OnePriceMoneyLabel;
    public UILabel m_OnePriceStoneLabel;
    public UILabel m_TotalPriceMoneyLabel;
    public UILabel m_TotalPriceStoneLabel;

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
        UIEventListener.Get(m_DecomposeBtnObj).onClick = OnDecomposeBtnClicked;
        UIEventListener.Get(m_DecomposeAllBtnObj).onClick = OnDecomposeAllBtnClicked;
        UIEventListener.Get(m_CloseBtnObj).onClick = OnCloseBtnClicked;
        UIEventListener.Get(m_BGObj).onClick = OnCloseBtnClicked;
        
        EventDelegate.Add(m_DecomposeNumInput.onChange, OnInputChange);
    }
    
    public void SetDecomposeInfo(ushort iItemID)
    {
        // An item id with no data leaves the popup hidden and its previous state untouched.
        if (Singleton<Data>.Inst.itemData.TryGetValue(iItemID, out m_ItemData))
        {
            m_ItemID = iItemID;
            m_DecomposeNum = 1;
            ItemUtil.SetItemLabelName(m_ItemNameLabel, m_ItemData);
            ItemUtil.SetItemLabelColor(m_ItemNameLabel, m_ItemData, true);
            SetItemNumLabel();
            m_DecomposeNumInput.value = m_DecomposeNum.ToString();
            m_OnePriceMoneyLabel.text = m_ItemData.price.ToString();
            m_OnePriceStoneLabel.text = ItemUtil.GetDecomposeStoneNum(m_ItemData.color).ToString();
            SetTotalPrice();
            SetInputNum();

            gameObject.SetActive(true);
        }
    }

    private void SetItemNumLabel()
    {
        m_BagItemNum = Singleton<Bag>.Inst.GetItemCount(m_ItemID);
        m_NumLabel.text = string.Format(Text.Get(218u), m_BagItemNum);
    }

    private void SetTotalPrice()
    {
        // Totals are unit values times the count, e.g. 3 copies priced 50 with 2 stones each show
        // 150 and 6.
        m_TotalPriceMoneyLabel.text = (m_DecomposeNum * m_ItemData.price).ToString();
        m_TotalPriceStoneLabel.text = (m_DecomposeNum * ItemUtil.GetDecomposeStoneNum(m_ItemData.color)).ToString();

    }

    private void SetInputNum()
    {
        m_DecomposeNumInput.value = m_DecomposeNum.ToString();
    }

    public void Protocol_Update()
    {
        m_DecomposeNum = 1;
        SetItemNumLabel();
        SetTotalPrice();
        SetInputNum();
    }
    
    public void OnAddOneBtnClicked(GameObject iObj)
    {
        if (m_DecomposeNum >= m_BagItemNum)
        {
            m_DecomposeNum = m_BagItemNum;
        }
        else
        {
            m_DecomposeNum++;
        }
        SetTotalPrice();
        SetInputNum();
    }

    public void OnAddTenBtnClicked(GameObject iObj)
    {
        // Example: holding 15 with the count at 7 gives 7+10=17, which is at least 15, so the
        // count becomes 15.
        if (m_DecomposeNum + 10 >= m_BagItemNum)
        {
            m_DecomposeNum = m_BagItemNum;
        }
        else
        {
            m_DecomposeNum += 10;
        }
        SetTotalPrice();
        SetInputNum();
    }

    public void OnMinusOneBtnClicked(GameObject iObj)
    {
        if (m_DecomposeNum <= 1)
        {
            m_DecomposeNum = 1;
        }
        else
        {
            m_DecomposeNum--;
        }
        SetTotalPrice();
        SetInputNum();
    }

    public void OnMinusTenBtnClicked(GameObject iObj)
    {
        // Example: 12 becomes 2, while 11 or less becomes 1.
        if (m_DecomposeNum - 10 <= 1)
        {
            m_DecomposeNum = 1;
        }
        else
        {
            m_DecomposeNum -= 10;
        }
        SetTotalPrice();
        SetInputNum();
    }
    
    public void OnDecomposeBtnClicked(GameObject iObj)
    {
        Singleton<Bag>.Inst.SendSellBagItem(m_ItemID, m_DecomposeNum);
        gameObject.SetActive(false);
    }

    public void OnDecomposeAllBtnClicked(GameObject iObj)
    {
        // Sends the full stack count held, whatever the current input says.
        Singleton<Bag>.Inst.SendSellBagItem(m_ItemID, m_BagItemNum);
        gameObject.SetActive(false);
    }

    public void OnCloseBtnClicked(GameObject iObj)
    {
        gameObject.SetActive(false);
    }

    public void OnInputChange()
    {
        ushort value = 1;
        // Text that fails the ushort parse (empty, non-numeric, negative or above 65535) falls
        // back to 1. Parsed values are clamped to the count held, and 0 becomes 1.
        if (ushort.TryParse(m_DecomposeNumInput.value, out value))
        {
            if (value > m_BagItemNum)
            {
                value = (ushort)m_BagItemNum;
            }
            else if (value < 1)
            {
                value = 1;
            }
        }
        else
        {
            value = 1;
        }

        m_DecomposeNum = value;
        SetInputNum();
        SetTotalPrice();
    }
}
