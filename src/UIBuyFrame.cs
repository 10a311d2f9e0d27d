/*
 * Purchase dialog for one mall entry. Opening it with a mall id loads that entry's MallData and
 * fills in the icon, name, owned count, unit price and the largest allowed quantity. The add/minus
 * buttons and the text input then keep m_BuyNum between 1 and m_MaxBuyNum and refresh the total.
 * Confirm checks the player's currency, shows a top-up route or a message if it falls short, and
 * otherwise sends the buy request and closes. SetUpInfo uses m_ItemScript, which InitItemFrame
 * creates on load, so loading must finish before an open call.
 */
using UnityEngine;

/// <summary>
/// 折扣券购买界面
/// </summary>
public class UIBuyFrame : UIController
{
	/// <summary>
	/// Local position of the item icon inside m_ItemParentObj.
	/// </summary>
	public const int ICON_X = -104;
	public const int ICON_Y = 80;
	UIItemFrame m_ItemScript;

	public GameObject m_ItemParentObj;		//道具父物体		
	public UILabel m_ItemNameLabel;			//道具名称文本
	public UILabel m_HaveNumLabel;			//拥有数量
	public UIInput m_BuyNumInput;				//购买数量
	public UILabel m_TotalPrice;              	//总价
	public UIButton m_AddNumBtn;          	//添加数量
	public UIButton m_MinusNumBtn;			//减少数量		
	public UIButton m_CancelBtn;              //取消                        
	public UIButton m_ConfirmBtn;             //购买


	MallData m_MallData;
	ushort m_BuyNum = 1;
	int m_MaxBuyNum;
	uint m_ItemPrice;
    int m_ItemIndex;

    /// <summary>
    /// Where the item hint appears; it is set on the icon both on load and again in ShowPropsHint.
    /// </summary>
    Vector3 HINT_POS = new Vector3(-200, 0, -620);
	
	// =============================
	protected override void OnLoadComplete()
	{
		base.OnLoadComplete();

		Init();
	}

	protected override void OnOpenUI(bool callByPrevius, object[] paramList)
	{
		// paramList[0] must be a boxed ushort and paramList[1], if given, a boxed int, because
		// unboxing to any other type throws InvalidCastException.
		SetUpInfo((ushort)paramList[0]);
        m_ItemIndex = 0;
        if (paramList.Length > 1)
			m_ItemIndex = (int)paramList[1];

		base.OnOpenUI(callByPrevius, paramList);
	}

	// private ----------------------------
	void Init()
	{
		InitItemFrame();
		InitEvent();
	}

	void InitItemFrame()
	{
		UIFrame uiFrameCom = UIs.GetUI<UIFrame>();
        // Reparenting comes before the scale and position are reset, so both are taken relative to
        // m_ItemParentObj.
        GameObject tpObj = uiFrameCom.GetItemFrameObj(true, false, false, false, false, false, false, false);
		tpObj.transform.parent = m_ItemParentObj.transform;
		tpObj.transform.localScale = Vector3.one;
		tpObj.transform.localPosition = new Vector3(ICON_X, ICON_Y, -20);
		tpObj.SetActive(true);
		m_ItemScript = tpObj.GetComponent<UIItemFrame>();
		m_ItemScript.m_IsSetHintPos = true;
		m_ItemScript.m_HintPos = HINT_POS;
	}

	void InitEvent()
	{

		UIEventListener.Get(m_AddNumBtn.gameObject).onClick = OnAddBtnClicked;
		UIEventListener.Get(m_MinusNumBtn.gameObject).onClick = OnMinusBtnClicked;
		UIEventListener.Get(m_CancelBtn.gameObject).onClick = OnCancelBtnClicked;
		UIEventListener.Get(m_ConfirmBtn.gameObject).onClick = OnConfirmBtnClicked;
		EventDelegate.Add(m_BuyNumInput.onChange, OnInputChange);
	}

	// fun -----------------------------

	public void OnAddBtnClicked(GameObject iObj)
	{
		// Using >= also pulls a count that is already above the maximum back down to it.
		if (m_BuyNum >= m_MaxBuyNum)
			m_BuyNum = (ushort)m_MaxBuyNum;
		else
			++m_BuyNum;

		SetTotalPrice();
		SetInputNum();
	}
	
	public void OnMinusBtnClicked(GameObject iObj)
	{
		if (m_BuyNum <= 1)
			m_BuyNum = 1;
		else
			--m_BuyNum;

		SetTotalPrice();
		SetInputNum();
	}

	public void OnCancelBtnClicked(GameObject iObj)
	{
		UIs.CloseUI<UIBuyFrame>();
	}

	public void OnConfirmBtnClicked(GameObject iObj)
	{
		// A shortage sends the player somewhere based on currency: diamonds ask before opening the
		// deposit UI, silver reopens the silver-buying UI, and guild or arena coin only show a
		// message.
		if (!MallUtil.IsMoneyEnough(m_MallData, m_BuyNum * m_ItemPrice))
		{
			switch (m_MallData.costType)
			{
				case EMallCostType.DIAMOND:
				UIs.OpenUI<UICheckBox>(Text.Get(139), Text.Get(640077), Text.Get(111), Text.Get(112), string.Empty, new UICheckBox.CheckCallback(GoDeposit));
				break;
			case EMallCostType.SILVER:
				if (UIs.Visible<UIBuy_interface>())
					UIs.CloseUI<UIBuy_interface>();
				UIs.OpenUI<UIBuy_interface>(EUISell.BuySilver);
				UIs.CloseUI<UIBuyFrame>();
				break;
			case EMallCostType.GUILD_COIN:
				UIs.AddCenterMessage(Text.Get(516014));
				break;
			case EMallCostType.ARENACOIN:                             //竞技币
				UIs.AddCenterMessage(Text.Get(80031));
				break;
			}

			return;
		}

		// A second check compares the raw balance for each currency, with its own message, after
		// the MallUtil check has passed.
		string strErro = string.Empty;
		switch (m_MallData.costType)
		{
			case EMallCostType.DIAMOND:
				if (Singleton<Role>.Inst.roleData.cash < m_BuyNum * m_ItemPrice)
				{
					strErro = Text.Get(640076);
				}
				break;
			case EMallCostType.SILVER:
				if (Singleton<Role>.Inst.roleData.money < m_BuyNum * m_ItemPrice)
				{
					strErro = Text.Get(640078);
				}
				break;
			case EMallCostType.GUILD_COIN:
				if (Singleton<Role>.Inst.roleData.m_GuildMoney < m_BuyNum * m_ItemPrice)
				{
					strErro = Text.Get(516014);
				}
				break;
			case EMallCostType.ARENACOIN:                             //竞技币
				if (Singleton<Role>.Inst.roleData.m_Arenacoin < m_BuyNum * m_ItemPrice)
				{
					strErro = Text.Get(80031);
				}
				break;
		}

		if (!strErro.IsNullOrEmpty())
		{
			UIs.AddCenterMessage(strErro);
			return;
		}

        // Black-shop purchases send the index passed on open. Weekly PVP items send their 1-based
        // position in m_PVPItemData, which is 0 if the id is not found because FindIndex returns
        // -1. Every other limit type sends 0.
        int index = 0;
        if (m_MallData.limitedType == EMallLimitType.BLACK_SHOP)
            index = m_ItemIndex;
        else if (m_MallData.limitedType == EMallLimitType.WEEK_PVP)
            index = Singleton<Mall>.Inst.m_PVPItemData.FindIndex(Item => Item.id == m_MallData.id) + 1;

        // The total is computed from ushort times uint, so it is already a uint; 3 units at 50
        // each send 150.
        Singleton<Mall>.Inst.Send_BuyItem(m_MallData.id, m_BuyNum, (int)m_MallData.costType, (uint)(m_BuyNum * m_ItemPrice), index);
		UIs.CloseUI<UIBuyFrame>();
	}

	public void OnInputChange()
	{
		ushort value = 1;
		// TryParse fails on text that is not a number or lies outside 0..65535, such as "-1" or
		// "70000", and that gives 1. A parsed 0 is raised to 1, and anything above the maximum is
		// lowered to it.
		if (ushort.TryParse(m_BuyNumInput.value, out value))
		{
			if (value > m_MaxBuyNum)
				value = (ushort)m_MaxBuyNum;
			else if (value < 1)
				value = 1;
		}
		else
		{
			value = 1;
		}

		m_BuyNum = value;
		// The clamped value is written back so the field matches m_BuyNum.
		SetInputNum();
		SetTotalPrice();
	}

	void SetUpInfo(ushort iMallID)
	{
		// If the id is missing from mallData, nothing is refreshed and m_MallData is left as
		// TryGetValue set it.
		if (Singleton<Data>.Inst.mallData.TryGetValue(iMallID, out m_MallData))
		{
			m_BuyNum = 1;
			m_ItemScript.SetMallItemIcon(m_MallData);
			ItemUtil.SetItemLabelColor(m_ItemNameLabel, (ushort)m_MallData.itemId);
			ItemUtil.SetItemLabelName(m_ItemNameLabel, (ushort)m_MallData.itemId);
			m_HaveNumLabel.text = string.Format(Text.Get(218), Singleton<Bag>.Inst.GetItemCount((ushort)m_MallData.itemId));
			SetItemPrice();
			SetMaxBuyNum();
			SetInputNum();
			SetTotalPrice();
			ShowPropsHint();
		}
	}

	void SetItemPrice()
	{
		// During a discount, the month-card price is used only if the card is active, not past
		// m_MonthDueDate, nonzero and lower than the discount price. Outside a discount, an active
		// card flag and a nonzero price are enough.
		m_ItemPrice = m_MallData.originPrice;
		if (MallUtil.IsInDiscountTime(m_MallData))
		{
			m_ItemPrice = m_MallData.discountPrice;
			//月卡打折
			if (Function.GetFlag(Singleton<Role>.Inst.m_DepositBuyFlag, (int)Role.EDepositFlag.MONTH_CARD) &&
			    Singleton<Role>.Inst.serverDateTime < Singleton<Role>.Inst.m_MonthDueDate &&
			    m_MallData.monthCardPrice != 0 &&
			    m_MallData.monthCardPrice < m_ItemPrice)
				m_ItemPrice = m_MallData.monthCardPrice;
		}
		else
		{
			if (Function.GetFlag(Singleton<Role>.Inst.m_DepositBuyFlag, (int)Role.EDepositFlag.MONTH_CARD) &&
			    m_MallData.monthCardPrice != 0)
				m_ItemPrice = m_MallData.monthCardPrice;
		}
	}

	void SetTotalPrice()
	{
		string text = string.Empty;

		// The number comes first, then a currency suffix. A cost type that matches no case leaves
		// only the number.
		text += m_ItemPrice * m_BuyNum;
		switch (m_MallData.costType)
		{
			case EMallCostType.DIAMOND:
				text += Text.Get(622040);
				break;
			case EMallCostType.SILVER:
				text += Text.Get(622041);
				break;
			case EMallCostType.GUILD_COIN:
				text += Text.Get(622042);
				break;
			case EMallCostType.ARENACOIN:
				text += Text.Get(622043);
				break;
		}

		m_TotalPrice.text = text;
	}

	void SetInputNum()
	{
		m_BuyNumInput.value = m_BuyNum.ToString();
	}

	void SetMaxBuyNum()
	{
		if (!Singleton<Data>.Inst.itemData.ContainsKey((ushort)m_MallData.itemId))
		{
			m_MaxBuyNum = 1;
			return;
		}

		ItemData item = Singleton<Data>.Inst.itemData[(ushort)(m_MallData.itemId)];
		// Room left in the stack is divided by the units per purchase and capped at 255. For
		// example, a stackLimit of 99 with 9 owned and itemNum 5 gives 90 / 5 = 18.
		long maxBuyTimes = item.stackLimit - Singleton<Bag>.Inst.GetItemCount((ushort)m_MallData.itemId);
		m_MaxBuyNum = 255;
		if (maxBuyTimes / m_MallData.itemNum < m_MaxBuyNum)
			m_MaxBuyNum = (int)(maxBuyTimes / m_MallData.itemNum);


		switch (m_MallData.limitedType)
		{
			case EMallLimitType.NONE:
				break;
			case EMallLimitType.EVERYDAY:
			{
				// The daily remaining count is limitedTimes minus the record at limitDayBuyFlag -
				// 1. If the limit is 10 and 3 are bought, the maximum becomes 7 when that is below
				// the stack cap.
				int times = m_MallData.limitedTimes - (int)Singleton<Mall>.Inst.buyRecords[m_MallData.limitDayBuyFlag - 1];
				if (times < m_MaxBuyNum)
					m_MaxBuyNum = times;
			}
				break;
			case EMallLimitType.HAVE_ONE:
				// When the flag is clear the quantity is held to 1. When it is set, the
				// stack-based maximum stays.
				if (!Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (int)(m_MallData.limitDayBuyFlag)))
					m_MaxBuyNum = 1;
				break;
			case EMallLimitType.BLACK_SHOP:
				if (!Function.GetFlag(Singleton<Mall>.Inst.blackRecord, (int)m_MallData.limitDayBuyFlag)) 
					m_MaxBuyNum = 1;
				break;
			case EMallLimitType.VIP:
				{
					// The VIP allowance comes from limitedTimes and the player's VIP level, minus
					// the VIP purchases already recorded.
					int totalCount = Function.GetFormulaResult(m_MallData.limitedTimes, Singleton<Role>.Inst.roleData.vip);
					int times = totalCount - (int)Singleton<Mall>.Inst.vipBuyRecords[m_MallData.limitDayBuyFlag - 1];
					if (times < m_MaxBuyNum)
						m_MaxBuyNum = times;
				}
				break;
			case EMallLimitType.WEEK_PVP:           //周限制竞技场
				{
					// Find must return an entry with this id, since its buyNum is read directly.
					int iBuyNum = Singleton<Mall>.Inst.m_PVPItemData.Find(Item => Item.id == m_MallData.id).buyNum;
					int times = m_MallData.limitedTimes - iBuyNum;
					if (times < m_MaxBuyNum)
						m_MaxBuyNum = times;
				}
				break;
		}
	}

	public void GoDeposit(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck)
	{
		// The dialog is closed whatever the result. Only OK goes on to the deposit UI and closes
		// this purchase frame.
		if (iResult == UICheckBox.ECheckResult.OK)
		{
			UIs.OpenUI<UIDeposit>();
			UIs.CloseUI<UIBuyFrame>();
		}
		UIs.CloseUI<UICheckBox>();
	}

	public void ShowPropsHint()
	{
		m_ItemScript.m_IsSetHintPos = true;
		m_ItemScript.m_HintPos = HINT_POS;
		// The icon's click handler is called directly, as if the icon had been clicked, so its
		// hint opens at HINT_POS as soon as the dialog is filled in.
		m_ItemScript.gameObject.GetComponent<UIEventListener>().onClick(m_ItemScript.gameObject);
	}
}
