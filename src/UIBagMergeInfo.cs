/*
 * A popup controller that merges an item, a gem or other material, into the item named by its
 * equipNextLevelItem. It shows material and product frames, owned versus required counts, a
 * quantity selector and the total cost, and sends the request through Bag. OnLoadComplete runs
 * Init, which builds both item frames and wires the buttons and the input field. OnOpenUI then
 * takes the item ID from paramList[0] and calls SetMergeInfo. SetMergeInfo finds the recipe
 * through the product's equipMergeID, works out the per-merge material count and the maximum
 * number of merges from the bag, and refreshes the labels. m_MergeNum is shared by the add, minus
 * and max buttons and the input, and each of them rewrites the input and the total cost.
 * RecActionUpdate resets everything after a merge reward arrives.
 */
using UnityEngine;

public class UIBagMergeInfo : UIController
{
    private UIItemFrame m_MaterialItemScript;
    private UIItemFrame m_ProductItemScript;
    public UILabel m_ItemNameLabel;
    public UILabel m_MergeDetailLabel;
    public UILabel m_ProductNameLabel;
    public UILabel m_TotalMoneyLabel;
    public UILabel m_UITitleLabel;
    public UILabel m_CostTitleLabel;
    public UILabel m_BtnLabel;
    public GameObject m_MaterialParentObj;
    public GameObject m_ProductParentObj;
	public GameObject m_CancelBtnObj;
	public GameObject m_BGObj;
	public GameObject m_AddBtnObj;
	public GameObject m_MinusBtnObj;
	public GameObject m_MaxBtnObj;
	public GameObject m_ConfirmBtnObj;
    public GameObject m_NotEnoughLabelObj;
    public GameObject m_TypeNumObj;
    public UIInput MergeNumInput;

    private ItemData m_ItemData;
    private MergeData m_MergeData;
    /// <summary>
    /// Chosen quantity, kept at least 1 by the minus button and the input, though add or max can
    /// set it to m_MaxMergeNum when that is 0.
    /// </summary>
    private int m_MergeNum;         //合成數量
    /// <summary>
    /// Material units used by one merge, taken from the recipe's material entry at index 1.
    /// </summary>
    private int m_EachMergeNum;     //每件合成量
    /// <summary>
    /// Owned material divided by m_EachMergeNum with integer division; owning 23 at 5 each gives 4.
    /// </summary>
    private int m_MaxMergeNum;      //最大量
    private bool m_IsCanMerge;    //可否合成

    //---------------------------------------------
    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();
        Init();
    }

    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        ushort CurItemID = 0;
        // With no parameters the method returns before base.OnOpenUI runs; paramList[0] must be a
        // boxed ushort, or the unboxing cast throws InvalidCastException.
        if(paramList.Length > 0)
        {
            CurItemID = (ushort)paramList[0];
        }
        else
        {
            return;
        }

        SetMergeInfo(CurItemID);
        // The base call comes after SetMergeInfo, so the panel already holds its content.
        base.OnOpenUI(callByPrevius, paramList);
    }
    //---------------------------------------------
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        InitItem();
        InitEvent();
    }
    //---------------------------------------------
    private void InitItem()
    {
        UIFrame UIFrameScript = UIs.GetUI<UIFrame>();
        GameObject ItemObj = UIFrameScript.GetItemFrameObj();
        ItemObj.transform.parent = m_MaterialParentObj.transform;
        ItemObj.transform.localScale = Vector3.one;
        ItemObj.transform.localPosition = Vector3.zero;
        ItemObj.SetActive(true);
        m_MaterialItemScript = ItemObj.GetComponent<UIItemFrame>();

        ItemObj = UIFrameScript.GetItemFrameObj();
        ItemObj.transform.parent = m_ProductParentObj.transform;
        ItemObj.transform.localScale = Vector3.one;
        ItemObj.transform.localPosition = Vector3.zero;
        ItemObj.SetActive(true);
        m_ProductItemScript = ItemObj.GetComponent<UIItemFrame>();
    }
    //---------------------------------------------
    private void InitEvent()
    {
        UIEventListener.Get(m_CancelBtnObj).onClick = OnCancelBtnClicked;
        UIEventListener.Get(m_BGObj).onClick = OnCancelBtnClicked;
        UIEventListener.Get(m_AddBtnObj).onClick = OnAddBtnClicked;
        UIEventListener.Get(m_MinusBtnObj).onClick = OnMinusBtnClicked;
        UIEventListener.Get(m_MaxBtnObj).onClick = OnMaxBtnClicked;
        UIEventListener.Get(m_ConfirmBtnObj).onClick = OnConfirmBtnClicked;
        EventDelegate.Add(MergeNumInput.onChange, new EventDelegate.Callback(OnInputChange));
    }
    //---------------------------------------------
    public void OnCancelBtnClicked(GameObject iObj)
    {
        UIs.CloseUI<UIBagMergeInfo>();
    }
    //---------------------------------------------
    /// <summary>
    /// +1
    /// </summary>
    public void OnAddBtnClicked(GameObject iObj)
    {
        // Clamps to the maximum; when m_MaxMergeNum is 0, a press sets the count to 0.
        if (m_MergeNum >= m_MaxMergeNum)
        {
            m_MergeNum = m_MaxMergeNum;
        }
        else
        {
            m_MergeNum++;
        }
        SetInputNum();
        SetTotalPriceLabel();
    }
    //---------------------------------------------
    /// <summary>
    /// -1
    /// </summary>
    public void OnMinusBtnClicked(GameObject iObj)
    {
        // Never goes below 1; a count of 0 left by add or max becomes 1 here.
        if (m_MergeNum <= 1)
        {
            m_MergeNum = 1;
        }
        else
        {
            m_MergeNum--;
        }
        SetInputNum();
        SetTotalPriceLabel();
    }
    //---------------------------------------------
    public void  OnMaxBtnClicked(GameObject iObj)
    {
        // Can set 0 when no merge is possible; SetTotalPriceLabel still prices one merge in that
        // case.
        m_MergeNum = m_MaxMergeNum;
        SetInputNum();
        SetTotalPriceLabel();
    }
    //---------------------------------------------
    public void OnConfirmBtnClicked(GameObject iObj)
    {
        // The request names the product item and the chosen count; nothing is sent unless
        // CheckCanMerge passes.
        if (CheckCanMerge())
        {
            Singleton<Bag>.Inst.SendMergeScrap(m_ItemData.equipNextLevelItem, m_MergeNum);
        }
    }
    //---------------------------------------------
    /// <summary>
    /// 按Input框
    /// </summary>
    public void OnInputChange()
    {
        int Num = 1;
        // Text that is not an int becomes 1; parsed values are clamped to 1 through
        // max(m_MaxMergeNum, 1), so with a maximum of 3 an input of 10 becomes 3, and with a
        // maximum of 0 an input of 5 becomes 1.
        if (int.TryParse(MergeNumInput.value, out Num))
        {
            if (Num > Mathf.Max(m_MaxMergeNum, 1))
            {
                Num = Mathf.Max(m_MaxMergeNum, 1);
            }
            else if (Num < 1)                 //至少一個
            {
                Num = 1;
            }
        }
        else
        {
            Num = 1;
        }
        m_MergeNum = Num;
        SetInputNum();
        SetTotalPriceLabel();
    }
    //---------------------------------------------
    public void SetMergeInfo(ushort iItemID)
    {
        // An unknown ID leaves the panel as it was.
        if (Singleton<Data>.Inst.itemData.TryGetValue(iItemID, out m_ItemData))
        {
            m_MergeNum = 1;
            ItemUtil.SetItemLabelName(m_ItemNameLabel, m_ItemData);
            ItemUtil.SetItemLabelColor(m_ItemNameLabel, m_ItemData, true);
            m_MaterialItemScript.SetCommonInfoItem(iItemID, false, 1);
            // The product frame and name are refreshed only when the next-level item exists in
            // item data.
            if (Singleton<Data>.Inst.itemData.ContainsKey(m_ItemData.equipNextLevelItem))
            {
                m_ProductItemScript.SetCommonInfoItem(m_ItemData.equipNextLevelItem, false, 1);
                ItemUtil.SetItemLabelName(m_ProductNameLabel, Singleton<Data>.Inst.itemData[m_ItemData.equipNextLevelItem]);
                ItemUtil.SetItemLabelColor(m_ProductNameLabel, Singleton<Data>.Inst.itemData[m_ItemData.equipNextLevelItem], true);
            }
            // SetMaxMergeNum has to run before SetDetailLabel and SetTotalPriceLabel, because they
            // read m_EachMergeNum and m_MergeData, which it assigns.
            SetLabel();
            SetMaxMergeNum();
            SetDetailLabel();
            SetInputNum();
            SetTotalPriceLabel();
            CheckScrapEnough();
        }
    }

    //gem是寶石類
    private void SetLabel()
    {
        if(ItemUtil.IsGem(m_ItemData.kind))
        {
            m_UITitleLabel.text = Text.Get(700136);
            m_CostTitleLabel.text = Text.Get(700137);
            m_BtnLabel.text = Text.Get(700135);
        }
        else
        {
            m_UITitleLabel.text = Text.Get(200);
            m_CostTitleLabel.text = Text.Get(217);
            m_BtnLabel.text = Text.Get(200);
        }
    }

    //數量部份
    private void SetMaxMergeNum()
    {
        // Without a next-level item, the recipe and both counts keep the values set for the
        // previous item.
        if (!Singleton<Data>.Inst.itemData.ContainsKey(m_ItemData.equipNextLevelItem))
        {
            return;
        }
        // On a miss, TryGetValue leaves m_MergeData at its default, while m_EachMergeNum and
        // m_MaxMergeNum keep their previous values.
        if (Singleton<Data>.Inst.mergeData.TryGetValue(Singleton<Data>.Inst.itemData[m_ItemData.equipNextLevelItem].equipMergeID, out m_MergeData))
        {
            m_EachMergeNum = m_MergeData.materialData[1].num;
            m_MaxMergeNum = Singleton<Bag>.Inst.GetItemCount(m_ItemData.Id) / m_EachMergeNum;
        }
    }

    private void SetDetailLabel()
    {
        // Shows owned over required, such as "23/5"; red when the owned count is below one merge's
        // need.
        m_MergeDetailLabel.text = Singleton<Bag>.Inst.GetItemCount(m_ItemData.Id) + "/" + m_EachMergeNum;
        if (Singleton<Bag>.Inst.GetItemCount(m_ItemData.Id) < m_EachMergeNum)
        {
            m_MergeDetailLabel.color = Color.red;
        }
        else
        {
            m_MergeDetailLabel.color = Color.white;
        }
    }

    private void SetTotalPriceLabel()
    {
        int IntNum = 1;
        // A count of 0 is priced as one merge; with compositeMoney 100 the label shows 100.
        if (m_MergeNum != 0)
        {
            IntNum = m_MergeNum;
        }
        m_TotalMoneyLabel.text = (IntNum * m_MergeData.compositeMoney).ToString();
    }

    private void SetInputNum()
    {
        MergeNumInput.value = m_MergeNum.ToString();
    }

    private void CheckScrapEnough()
    {
        // With no merge possible, the quantity controls are hidden and the shortage hint is shown;
        // its text depends on whether the item is a gem.
        m_TypeNumObj.SetActive(m_MaxMergeNum != 0);
        m_NotEnoughLabelObj.SetActive(m_MaxMergeNum == 0);

        if (ItemUtil.IsGem(m_ItemData.kind))
        {
            m_NotEnoughLabelObj.GetComponent<UILabel>().text = Text.Get(700145);
        }
        else
        {
            m_NotEnoughLabelObj.GetComponent<UILabel>().text = Text.Get(700146);
        }
        m_IsCanMerge = m_MaxMergeNum != 0;
    }

    //確認是否能合成
    private bool CheckCanMerge()
    {
        bool bResult = true;
        string strMsg = string.Empty;

        // Material shortage is checked first; the money check compares role money with count times
        // compositeMoney, such as 3 × 100 = 300, and on a shortage also opens the silver purchase
        // UI. Either failure shows one center message.
        if (m_MaxMergeNum == 0)
        {
            strMsg = Text.Get(700027);                        //合成材料不足
            bResult = false;
        }
        else if (Singleton<Role>.Inst.roleData.money < (m_MergeNum * m_MergeData.compositeMoney))//金錢不足
        {
            UIs.OpenUI<UIBuy_interface>(EUISell.BuySilver);
            strMsg = Text.Get(700032);
            bResult = false;
        }

        if (!bResult)
        {
            UIs.AddCenterMessage(strMsg, false);
        }
        return bResult;
    }

    /// <summary>
    /// 收到合成獎勵
    /// </summary>
    public void RecActionUpdate()
    {
        // Recomputes from the bag after a merge: the maximum first, then the controls and labels
        // that depend on it, and plays an effect on the product frame.
        m_MergeNum = 1;
        SetMaxMergeNum();
        CheckScrapEnough();
        SetDetailLabel();
        SetInputNum();
        SetTotalPriceLabel();
        Effect.Play((ushort)5018, false, 5, m_ProductParentObj.transform, Vector3.zero, 0, true, 90);
    }
}
