/*
 * Quantity dialog for using a bag item. It shows the item's icon, name and owned count, lets the
 * amount be chosen between 1 and a limit, and sends the use request to the bag. OnOpenUI expects
 * the item ID as a ushort in the first parameter and fills the view before the base open runs. The
 * owned count is read before the limit, because the limit for non-lucky-bag items equals that
 * count. UpdateRecUseAction refreshes the counts after a use and closes the dialog once nothing
 * more can be used.
 */
using UnityEngine;

public class UIUseFrame : UIController {

    /// <summary>
    /// Upper bound on lucky bags used in one request.
    /// </summary>
    private const int MAX_LUCKYBAG_USE_NUM	= 100;

    public const int ICON_X = -104;
    public const int ICON_Y = 80;

    private UIItemFrame	m_ItemScript;

    public GameObject		m_ItemParentObj;
    public UILabel			m_ItemNameLabel;
    public UILabel			m_HaveNumLabel;
    public UIInput			m_UseNumInput;
    public UIButton			m_AddNumBtn;
    public UIButton			m_MinusNumBtn;
    public UIButton			m_UseBtn;
    public UIButton			m_UseAllBtn;
    public GameObject		m_CloseBGObj;
    public UILabel			m_UseTotalLabel;

    private int				m_UseNum;
    private int				m_HaveNum;
    private int				m_UseLimitNum;

    private ItemData		m_ItemData;

    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();

        Init();
    }

    protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
    {
        SetUpInfo((ushort)paramList[0]);

        base.OnOpenUI(callByPrevius, paramList);
    }

    private void Init()
    {
        InitItemFrame();

        InitEvent();
    }

    private void InitItemFrame()
    {
        UIFrame uiFrame = UIs.GetUI<UIFrame>();
        // An item frame obtained from UIFrame is reparented under m_ItemParentObj at the icon
        // position, at z -20.
        GameObject frameObj = uiFrame.GetItemFrameObj(false, false, false, false, false, false, false, false);
        
        frameObj.transform.parent = m_ItemParentObj.transform;
        frameObj.transform.localScale = Vector3.one;
        frameObj.transform.localPosition = new Vector3(ICON_X, ICON_Y, -20f);
        frameObj.SetActive(true);

        m_ItemScript = frameObj.GetComponent<UIItemFrame>();
    }

    private void InitEvent()
    {
        UIEventListener.Get(m_AddNumBtn.gameObject).onClick = OnAddBtnClicked;

        UIEventListener.Get(m_MinusNumBtn.gameObject).onClick = OnMinusBtnClicked;

        UIEventListener.Get(m_UseBtn.gameObject).onClick = OnUseBtnClicked;

        UIEventListener.Get(m_UseAllBtn.gameObject).onClick = OnUseAllBtnClicked;

        UIEventListener.Get(m_CloseBGObj).onClick = OnBGClicked;

        EventDelegate.Add(m_UseNumInput.onChange, OnInputChange);
    }

    public void OnAddBtnClicked(GameObject iObj)
    {
        // Add and minus keep the amount between 1 and m_UseLimitNum, and both write the result
        // back to the input.
        if (m_UseNum >= m_UseLimitNum)
        {
            m_UseNum = m_UseLimitNum;
        }
        else
        {
            m_UseNum ++;
        }

        SetInputNum();
    }

    public void OnMinusBtnClicked(GameObject iObj)
    {
        if (m_UseNum <= 1)
        {
            m_UseNum = 1;
        }
        else
        {
            m_UseNum --;
        }

        SetInputNum();
    }

    public void OnUseBtnClicked(GameObject iObj)
    {
        // Sends a count of 1 whatever amount is chosen. The chosen amount is sent only by the
        // use-all button.
        Bag.Inst.SendUseBagItem(m_ItemData.Id, 1, 0);

        UIs.CloseUI<UIUseFrame>();
    }

    public void OnUseAllBtnClicked(GameObject iObj)
    {
        Bag.Inst.SendUseBagItem(m_ItemData.Id, m_UseNum, 0);

        UIs.CloseUI<UIUseFrame>();
    }

    public void OnBGClicked(GameObject iObj)
    {
        UIs.CloseUI<UIUseFrame>();
    }

    public void OnInputChange()
    {
        int tNum = 1;

        // Text that doesn't parse becomes 1, and numbers are clamped to the range 1 to the limit,
        // so typing 500 with a limit of 30 shows 30.
        if (int.TryParse(m_UseNumInput.value, out tNum))
        {
            if (tNum >= m_UseLimitNum)
            {
                tNum = m_UseLimitNum;
            }
            else if (tNum < 1)
            {
                tNum = 1;
            }
        }
        else
        {
            tNum = 1;
        }

        m_UseNum = tNum;

        SetInputNum();
    }

    private void SetUpInfo(ushort iItemID)
    {
        // An unknown ID leaves the previous item's view in place.
        if (Data.Inst.itemData.TryGetValue(iItemID, out m_ItemData))
        {
            m_ItemScript.SetCommonInfoItem(iItemID, false, 1u);

            ItemUtil.SetItemLabelColor(m_ItemNameLabel, m_ItemData, true);
            ItemUtil.SetItemLabelName(m_ItemNameLabel, m_ItemData);

            // The total label text depends on whether the item's kind counts as a lucky bag.
            if (ItemUtil.IsLuckyBag(m_ItemData.kind))
            {
                m_UseTotalLabel.text = Text.Get(622026);
            }
            else
            {
                m_UseTotalLabel.text = Text.Get(622030);
            }

            UpdateHaveNumLabel();

            // Runs after UpdateHaveNumLabel because the limit for non-lucky-bag items copies
            // m_HaveNum. The amount then starts at the full limit.
            SetUseLimitNum();

            m_UseNum = m_UseLimitNum;

            SetInputNum();
        }
    }

    private void SetUseLimitNum()
    {
        // A lucky bag's limit is the smallest of 100, the number of bags owned and, when the first
        // effect names an item, the count of that item. Owning 250 bags and 30 of that item gives
        // a limit of 30.
        if (m_ItemData.kind == EItem.LuckyBag)
        {
            m_UseLimitNum = MAX_LUCKYBAG_USE_NUM;

            if (Bag.Inst.GetItemCount(m_ItemData.Id) < MAX_LUCKYBAG_USE_NUM)
            {
                m_UseLimitNum = Bag.Inst.GetItemCount(m_ItemData.Id);
            }

            if (m_ItemData.effects[0].value != 0)
            {
                int tNum = Bag.Inst.GetItemCount(m_ItemData.effects[0].value);

                if (tNum < m_UseLimitNum)
                {
                    m_UseLimitNum = tNum;
                }
            }
        }
        else
        {
            // Other items can be used up to the owned count.
            m_UseLimitNum = m_HaveNum;
        }
    }

    private void SetInputNum()
    {
        m_UseNumInput.value = m_UseNum.ToString();
    }

    public void UpdateRecUseAction()
    {
        UpdateHaveNumLabel();

        SetUseLimitNum();

        // A limit of 0 means nothing can be used, so the dialog closes. Otherwise the amount
        // resets to 1.
        if (m_UseLimitNum == 0)
        {
            UIs.CloseUI<UIUseFrame>();
        }
        else
        {
            UpdateHaveNumLabel();

            m_UseNum = 1;

            SetInputNum();
        }
    }

    private void UpdateHaveNumLabel()
    {
        // Also stores the count in m_HaveNum for SetUseLimitNum.
        m_HaveNum = Bag.Inst.GetItemCount(m_ItemData.Id);

        m_HaveNumLabel.text = string.Format(Text.Get(218), m_HaveNum);
    }
}
