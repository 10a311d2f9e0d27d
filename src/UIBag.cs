/*
 * Drives the inventory window. It shows the items of the chosen tab in a recycled scroll grid
 * padded with empty slots up to the bag limit. It opens an info panel for the selected item and
 * sets up the action buttons for it. OnOpenUI and OnTabClicked reset the selection and refill the
 * list from Bag. OnItemClicked picks an action type that both SetItemInfoBtn and the button
 * handlers read. The Protocol_* methods are called back after server replies so the grid and the
 * selection can be rebuilt.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIBag : UIController
{
    enum EBagInfoBtnType
    {
        None = 0,
        Equip,
        Scrap,
        UseItem,
        Other,
        FromChat
    }

    /// <summary>
    /// Grid origin for the template cell placed by InitItemBak; the scroll view lays out the other
    /// cells from that position.
    /// </summary>
    const int ITEM_START_X = -137;
    const int ITEM_START_Y = 158;
    const int ITEM_GAP_X = 91;
    const int ITEM_GAP_Y = 91;
    const int SCROLL_TOP_POS = 24;
    const int ITEM_PAGE_NUM = 16;
    
    public List<GameObject>         m_TabObjList;
    public GameObject               m_CloseObj;
    public GameObject               m_ExpandBagObj;
    public UILabel                  m_BagLimitLabel;
    public UIBagItemInfo            m_ItemInfo;
    public UIBagLuckyInfo           m_LuckyInfo;

    public GameObject				m_DragObj;
	public UIScrollView				m_ScrollParent;
	private GameObject				m_ItemBakObj;
	public UIScrollViewEx			m_ScrollViewExScript;
	private List<UIItemFrame>	    m_ItemScriptList;

    /// <summary>
    /// Index of the current tab. EBagTab values are used directly as indices into m_TabObjList, and
    /// Max means that no tab has been shown yet.
    /// </summary>
    private EBagTab                 m_NowBagState;
    /// <summary>
    /// Set from the first open parameter. When true, only the centre (send to chat) button is shown
    /// for a selected item.
    /// </summary>
    private bool                    m_IsFromChat;
    private List<MyBagItem>         m_NowBagItemList  = new List<MyBagItem>();
    /// <summary>
    /// Item id of the current selection, where 0 means nothing is selected. It is cleared whenever
    /// the tab changes or the item leaves the bag.
    /// </summary>
    private ushort                  m_NowSelectItemID;

    public GameObject               m_LeftBtnObj;
    public UILabel                  m_LeftBtnLabel;
    public GameObject               m_CenterBtnObj;
    public GameObject               m_RightBtnObj;
    public UILabel                  m_RightBtnLabel;

    /// <summary>
    /// Chosen by FindItemBtnType. It decides both which buttons are visible with which labels and
    /// what the left and right buttons do when pressed.
    /// </summary>
    private EBagInfoBtnType         m_ItemBtnType;

    public UIBagDecomposeInfo       m_DecomposeScript;
    public UIBagSellInfo			m_SellScript;

    /// <summary>
    /// Makes OnTabClicked rebuild the list even when the same tab is clicked again. It is used
    /// after a reopen finds the selected item gone.
    /// </summary>
    private bool m_IsOpenFromOtherUIAndNoItem;

    /// <summary>
    /// Set back to true on close, so the next OnOpenUI resets the selection and shows the requested
    /// tab.
    /// </summary>
    public bool                     m_IsNeedInit = true;
    
    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();  
        
        InitItemBak();

        m_ItemInfo.Init();

        m_LuckyInfo.Init();

        m_DecomposeScript.Init();
        m_SellScript.Init();

        InitEvent();
        InitScrollView();
    }

    protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
    {
        // Open parameters are optional: [0] is the from-chat flag and [1] is the tab index
        // (default 0). A reopen with no parameters keeps the previous chat flag as false.
        int curBagTabIndex = 0;
        if (paramList.Length > 0)
        {
            m_IsFromChat = (bool)paramList[0];
        }
        else
        {
            m_IsFromChat = false;
        }
        if (paramList.Length > 1)
        {
            curBagTabIndex = (int)paramList[1];
        }
        if (m_IsNeedInit)
        {
            m_NowSelectItemID = 0;
            m_ItemInfo.SetActive(false);
            m_LuckyInfo.SetActive(false);
            // Max cannot equal any tab index, so the OnTabClicked below never takes its same-tab
            // early return.
            m_NowBagState = EBagTab.Max;
            OnTabClicked(m_TabObjList[curBagTabIndex]);
            m_IsNeedInit = false;
        }

        // A parameterless open is a return from another window. The item that was selected may
        // have been used or sold there, so the code checks whether it still exists before keeping
        // it.
        if (paramList.Length == 0)
        {
            if (Singleton<Bag>.Inst.IsBagHasItem(m_NowSelectItemID))
            {
                UpdateScrollView();
            }
            else
            {
                m_NowSelectItemID = 0;
                // The flag lets OnTabClicked rebuild the tab that is already current instead of
                // returning early.
                m_IsOpenFromOtherUIAndNoItem = true;
                OnTabClicked(m_TabObjList[(byte)m_NowBagState]);
                m_ItemInfo.SetActive(false);
                m_LuckyInfo.SetActive(false);
            }
        }

        // Offers to sell junk only when the item-use tutorial lesson is not in progress, so the
        // popup does not cover the guided step.
        if (!Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.UseExpPill_01_OpenBag))
        {
            if (Singleton<Bag>.Inst.IsBagHasGarbage())
            {
                UIs.OpenUI<UISellJunk>();
            }
        }
        
        base.OnOpenUI(callByPrevius, paramList);
    }

    private void InitEvent()
    {
        InitTabEvent();
        InitCloseEvent();
        InitExpandBagEvent();
        InitItemInfoBtnEvent();
    }

    private void InitTabEvent()
    {
        // Hooks exactly the first five tabs, so m_TabObjList must hold at least five entries.
        for(int i = 0; i < 5; ++i)
        {
            UIEventListener.Get(m_TabObjList[i]).onClick = OnTabClicked;
        }
    }

    private void InitCloseEvent()
    {
        UIEventListener.Get(m_CloseObj).onClick = OnCloseBtnClicked;
    }

    private void InitExpandBagEvent()
    {
        UIEventListener.Get(m_ExpandBagObj).onClick = OnExpandBagBtnClicked;
    }

    private void InitItemInfoBtnEvent()
    {
        UIEventListener.Get(m_LeftBtnObj).onClick = OnLeftBtnClicked;
        UIEventListener.Get(m_CenterBtnObj).onClick = OnCenterBtnClicked;
        UIEventListener.Get(m_RightBtnObj).onClick = OnRightBtnClicked;
    }

    private void InitItemBak()
    {
        // Builds the template cell from an item frame supplied by UIFrame. It is parented under
        // the drag object at the grid origin, and the scroll view clones and positions cells from
        // it.
        UIFrame uiFrame = UIs.GetUI<UIFrame>();
        GameObject itemObj = uiFrame.GetItemFrameObj(true, false, true);
        itemObj.transform.parent = m_DragObj.transform;
        itemObj.transform.localScale = Vector3.one;
        itemObj.transform.localPosition = new Vector3(ITEM_START_X, ITEM_START_Y, -20.0f);
        m_ItemBakObj = itemObj;
    }

	private void InitScrollView()
	{
		m_ItemScriptList = new List<UIItemFrame>();
		// The cell size 91x91 matches ITEM_GAP_X/Y. At load the item list is still empty, so the
		// real count is supplied later through RsInit in UpdateScrollView.
		m_ScrollViewExScript.InitGetComponent<UIItemFrame>(4, 9, new Vector2(91, 91), m_ItemBakObj.transform.localPosition,
		                                       m_NowBagItemList.Count, m_ItemBakObj.transform, OnItemSetData, 
		                                       ref m_ItemScriptList, OnItemClicked);
	}

    public void OnTabClicked(GameObject iObj)
    {
        // Maps the clicked object to its position in the tab list by instance id. That position is
        // then cast straight to EBagTab, so the tab order must match the enum order.
        int endIndex = m_TabObjList.FindIndex((Item) => {return Item.GetInstanceID() == iObj.GetInstanceID();});
        if (m_NowBagState == (EBagTab)endIndex && !m_IsOpenFromOtherUIAndNoItem)
        {
            return;
        }
        else
        {
            m_IsOpenFromOtherUIAndNoItem = false;
        }

        // Switching tabs drops the selection, hides both info panels and hides every action button
        // through the None type.
        m_NowSelectItemID = 0;
        m_NowBagState = (EBagTab)endIndex;
        m_ItemInfo.gameObject.SetActive(false);
        m_LuckyInfo.gameObject.SetActive(false);
        m_ItemBtnType = EBagInfoBtnType.None;
        SetItemInfoBtn();
        
        UpdateTabBanner(iObj);
        UpdateScrollView();
    }

    public void OnCloseBtnClicked(GameObject iObj)
    {
        m_IsNeedInit = true;
        UIs.CloseUI<UIBag>();

        if (Singleton<Society>.Inst.m_IsOpenBagFromGuild)
        {
            UIs.OpenUI<UISociety>(EGuildChildUIType.Store);
            Singleton<Society>.Inst.m_IsOpenBagFromGuild = false;
        }
    }

    public void OnExpandBagBtnClicked(GameObject iObj)
    {
        Singleton<Bag>.Inst.ExpandBag();
    }

    /// <summary>
    /// Fill callback for the recycled grid: a data index is mapped to a pooled cell. For example,
    /// with 30 items and bagLimit 40, indices 0–29 show items, 30–39 show empty slots, and any
    /// higher index is hidden.
    /// </summary>
    public void OnItemSetData(int iDataIndex, int iObjIndex)
    {
        if (iDataIndex < m_NowBagItemList.Count)
        {
			m_ItemScriptList[iObjIndex].SetBagItem(m_NowBagItemList[iDataIndex], m_ScrollParent);
            m_ItemScriptList[iObjIndex].gameObject.SetActive(true);
            // Cells are reused while scrolling, so the highlight is recomputed for each fill
            // instead of staying on whatever cell held the item before.
            if (m_NowSelectItemID != 0)
            {
				m_ItemScriptList[iObjIndex].SetSelect(m_NowSelectItemID == m_NowBagItemList[iDataIndex].item.itemId);
            }
            else
            {
                m_ItemScriptList[iObjIndex].SetSelect(false);
            }
        }
        else
        {
            if (iDataIndex < Singleton<Bag>.Inst.bagLimit)
            {
                m_ItemScriptList[iObjIndex].gameObject.SetActive(true);
                m_ItemScriptList[iObjIndex].SetEmpty();
                m_ItemScriptList[iObjIndex].SetSelect(false);
            }
            else
            {
                m_ItemScriptList[iObjIndex].gameObject.SetActive(false);
            }
        }
    }

    public void OnItemClicked(GameObject iObj)
    {
		// Empty slots carry ItemID 0 and clicks on them are ignored. Clicking the item that is
		// already selected is also a no-op.
		if (iObj.GetComponent<UIItemFrame>().ItemID == 0)
        {
            return;
        }
		if (m_NowSelectItemID == iObj.GetComponent<UIItemFrame>().ItemID)
        {
            return;
        }
        // The previously selected item may have scrolled out of the pooled cells. The Exists check
        // skips unhighlighting in that case.
        if (m_NowSelectItemID != 0 && m_ItemScriptList.Exists((Item) => {return Item.ItemID == m_NowSelectItemID;}))
        {
            m_ItemScriptList.Find((Item) => {return Item.ItemID == m_NowSelectItemID;}).SetSelect(false);
        }		
        m_NowSelectItemID = iObj.GetComponent<UIItemFrame>().ItemID;
        iObj.GetComponent<UIItemFrame>().SetSelect(true);

        // Lucky bags use their own info panel. Only one of the two panels is visible at a time,
        // and the one shown is filled with the new item.
        if (ItemUtil.IsLuckyBag(Singleton<Data>.Inst.itemData[m_NowSelectItemID].kind))
        {
            m_ItemInfo.SetActive(false);

            if (!m_LuckyInfo.gameObject.activeSelf)
            {
                m_LuckyInfo.SetActive(true);
            }
            m_LuckyInfo.SetBagInfo(m_NowSelectItemID);
        }
        else
        {
            m_LuckyInfo.SetActive(false);
                
            if (!m_ItemInfo.gameObject.activeSelf)
            {
                m_ItemInfo.SetActive(true);
            }
            m_ItemInfo.SetItemInfo(m_NowSelectItemID);
        }
                
        FindItemBtnType(m_NowSelectItemID);
        SetItemInfoBtn();
    }

    public void OnLeftBtnClicked(GameObject iObj)
    {
        switch ((EBagInfoBtnType)m_ItemBtnType)
        {
        case EBagInfoBtnType.Equip:
            // Equip branch: when the bag is full, the action is refused unless item 33015 is
            // already in the bag. A single copy is sold at once, while several copies open the
            // decompose panel to pick a count.
            if (Singleton<Bag>.Inst.IsBagFull() && !Singleton<Bag>.Inst.IsBagHasItem(33015))
            {
                Singleton<Bag>.Inst.ShowCheckBagFull(Bag.EExpandBagType.ByBag);
            }
            else
            {
                if (Singleton<Bag>.Inst.IsItemNumOnlyOne(m_NowSelectItemID))
                {
                    Singleton<Bag>.Inst.SendSellBagItem(m_NowSelectItemID, 1);
                }
                else
                {
                    m_DecomposeScript.SetDecomposeInfo(m_NowSelectItemID);
                }
            }
            break;
        case EBagInfoBtnType.Other:
            if (Singleton<Bag>.Inst.IsItemNumOnlyOne(m_NowSelectItemID))
            {
                Singleton<Bag>.Inst.SendSellBagItem(m_NowSelectItemID, 1);
            }
            else
            {
                 m_SellScript.SetSellInfo(m_NowSelectItemID);
            }
            break;
        case EBagInfoBtnType.Scrap:
            // Scrap branch: it needs a next-level item that has a merge recipe in mergeData before
            // UIBagMergeInfo opens. A missing next level or missing item data gives message
            // 700099, and a missing recipe gives message 700106.
            ushort nextLevelItemID = 0;
            if (Singleton<Data>.Inst.itemData.ContainsKey(m_NowSelectItemID))
            {
                nextLevelItemID = Singleton<Data>.Inst.itemData[m_NowSelectItemID].equipNextLevelItem;
            }
            if (nextLevelItemID != 0)
            {
                // A full bag blocks the merge only when the resulting item is not already in the
                // bag.
                if (Singleton<Bag>.Inst.IsBagFull() && !Singleton<Bag>.Inst.IsBagHasItem(nextLevelItemID))
                {
                    Singleton<Bag>.Inst.ShowCheckBagFull(Bag.EExpandBagType.ByBag);
                }
                else
                {
                    if (Singleton<Data>.Inst.itemData.ContainsKey(nextLevelItemID))
                    {
                        if (Singleton<Data>.Inst.mergeData.ContainsKey(Singleton<Data>.Inst.itemData[nextLevelItemID].equipMergeID))
                        {
                            UIs.OpenUI<UIBagMergeInfo>(m_NowSelectItemID);
                        }
                        else
                        {
                            UIs.AddCenterMessage(Text.Get(700106u));
                        }
                    }
                    else
                    {
                        UIs.AddCenterMessage(Text.Get(700099u));
                    }
                }
            }
            else
            {
                UIs.AddCenterMessage(Text.Get(700099u));
            }
            break;
        case EBagInfoBtnType.UseItem:
            // The per-kind checks below only decide canUseItem. The routing to a window or a
            // direct use happens afterwards and applies to every kind that passes.
            bool canUseItem = true;
            ItemData useItemData = Singleton<Data>.Inst.itemData[m_NowSelectItemID];
            switch (useItemData.kind)
            {
            case EItem.LuckyBag:
                // Lucky bag: effects[1].kind is compared with the role level as a minimum. When
                // the bag is not full, a nonzero effects[0].value must also be an item present in
                // the bag. A full bag always refuses.
                if (Singleton<Role>.Inst.roleData.level < useItemData.effects[1].kind)
                {
                    UIs.AddCenterMessage(Text.Get(700182u));
                    canUseItem = false;
                }
                else if (!Singleton<Bag>.Inst.IsBagFull())
                {
                    if (useItemData.effects[0].value != 0 && !Singleton<Bag>.Inst.IsBagHasItem(useItemData.effects[0].value))
                    {
                        UIs.AddCenterMessage(Text.Get(622035u));
                        canUseItem = false;
                    }
                }
                else
                {
                    Singleton<Bag>.Inst.ShowCheckBagFull(Bag.EExpandBagType.ByBag);
                    canUseItem = false;
                }
                break;
            case EItem.Passive:
                UIs.AddCenterMessage(Text.Get(700094u));
                canUseItem = false;
                break;
            case EItem.SkillBook:
                // A skill book is refused unless the hero in effects[0].kind is owned; the message
                // names that hero.
                if (!Singleton<Warrior>.Inst.warriors.ContainsKey((int)useItemData.effects[0].kind))
                {
                    string heroName = Function.GetHeroName(useItemData.effects[0].kind, false, true);
                    UIs.AddCenterMessage(string.Format(Text.Get(700175u), heroName));
                    canUseItem = false;
                }
                break;
            }
            if (canUseItem)
            {
                // Warrior tonics with effect kind 9 or 10, and skill books, open their own
                // windows. Any other usable item is used directly when there is one copy, or opens
                // UIUseFrame to pick a count.
                if (useItemData.kind == EItem.WarriorTonic && useItemData.effects[1].kind == 9)
                {
                    UIs.OpenUI<UITeamHero>(useItemData.Id);
                }
                else if (useItemData.kind == EItem.WarriorTonic && useItemData.effects[1].kind == 10)
                {
                    UIs.OpenUI<UIPermanentRed>();
                }
                else if (useItemData.kind == EItem.SkillBook)
                {
                    UIs.OpenUI<UIRoleMoreInfo>(false, ERoleMoreInfo.UISkillInfo, (int)useItemData.effects[0].kind, 0, false, (int)useItemData.effects[1].kind);
                }
                else
                {
                    if (Singleton<Bag>.Inst.IsItemNumOnlyOne(m_NowSelectItemID))
                    {
                        Singleton<Bag>.Inst.SendUseBagItem(m_NowSelectItemID, 1, 0);
                    }
                    else
                    {
                        UIs.OpenUI<UIUseFrame>(m_NowSelectItemID);
                    }
                }
            }
            break;
        }
    }

    public void OnCenterBtnClicked(GameObject iObj)
    {
        // Reached only when the window was opened from chat. It posts the selected bag item to
        // chat, then closes the bag and returns to the guild window if the bag was opened from
        // there.
        UIChat uiChat = UIs.GetUI<UIChat>();
        uiChat.Chat_ItemInfo(Singleton<Bag>.Inst.GetBagItem(m_NowSelectItemID));
        m_IsNeedInit = true;
        UIs.CloseUI<UIBag>();
        if (Singleton<Society>.Inst.m_IsOpenBagFromGuild)
        {
            UIs.OpenUI<UISociety>();
            Singleton<Society>.Inst.m_IsOpenBagFromGuild = false;
        }
    }

    public void OnRightBtnClicked(GameObject iObj)
    {
        // Equip, Other and UseItem open the detail view. For Scrap this button sells, either one
        // copy directly or through the sell panel when several are held.
        switch ((EBagInfoBtnType)m_ItemBtnType)
        {
        case EBagInfoBtnType.Equip:
            UIs.OpenUI<UIItemDetail>(m_NowSelectItemID);
            break;
        case EBagInfoBtnType.Other:
            UIs.OpenUI<UIItemDetail>(m_NowSelectItemID);
            break;
        case EBagInfoBtnType.Scrap:
            if (Singleton<Bag>.Inst.IsItemNumOnlyOne(m_NowSelectItemID))
            {
                Singleton<Bag>.Inst.SendSellBagItem(m_NowSelectItemID, 1);
            }
            else
            {
                m_SellScript.SetSellInfo(m_NowSelectItemID);
            }
            break;
        case EBagInfoBtnType.UseItem:
            UIs.OpenUI<UIItemDetail>(m_NowSelectItemID);
            break;
        }
    }

    private void UpdateTabBanner(GameObject iObj)
    {
        // Gives the clicked tab the selected sprites and every other tab the normal sprites.
        for(int index = 0; index < m_TabObjList.Count; ++index)
        {
            UIButton tabBtn = m_TabObjList[index].GetComponent<UIButton>();

            if (m_TabObjList[index].GetInstanceID() == iObj.GetInstanceID())
            {
                iObj.GetComponent<UIButton>().normalSprite = "button_001_D";
                iObj.GetComponent<UIButton>().hoverSprite = "button_001_D";
            }
            else
            {
                tabBtn.normalSprite = "button_001_N";
                tabBtn.hoverSprite = "button_001_N";
            }
        }
    }

    private void UpdateBagLimit()
    {
        // The count/limit label appears only on the tab whose value is 0, e.g. "<label>30/40". It
        // turns red once Bag reports the bag full.
        if (m_NowBagState == 0)
        {
            m_BagLimitLabel.text = Text.Get(154u) + Singleton<Bag>.Inst.GetBagItemCount() + "/" + Singleton<Bag>.Inst.bagLimit;
            m_BagLimitLabel.gameObject.SetActive(true);
            if (Singleton<Bag>.Inst.IsBagFull())
            {
                m_BagLimitLabel.color = Color.red;
            }
            else
            {
                m_BagLimitLabel.color = Color.white;
            }
        }
        else
        {
            m_BagLimitLabel.gameObject.SetActive(false);
        }
    }

	public void UpdateScrollView()
	{
		int totalCount = 0;
        // Requests the current tab's list from Bag again.
        m_NowBagItemList = Singleton<Bag>.Inst.GetBagTabItem(m_NowBagState);
        // The grid size is the larger of the item count and the bag limit. With 12 items and limit
        // 40 it has 40 cells (28 empty slots), and with 45 items and limit 40 it has 45 cells, so
        // every item is still listed.
        if (m_NowBagItemList.Count >= Singleton<Bag>.Inst.bagLimit)
		{
            totalCount = m_NowBagItemList.Count;
        }
        else
        {
            totalCount = (int)Singleton<Bag>.Inst.bagLimit;
        }
		m_ScrollViewExScript.RsInit(totalCount);
	    UpdateBagLimit();
	}

    private void SetItemInfoBtn()
    {
        // None hides all three buttons. Any other type, FromChat included, shows only the centre
        // button when opened from chat, or else the left and right buttons with labels that match
        // the action handlers.
        if (m_ItemBtnType == EBagInfoBtnType.None)
        {
            m_LeftBtnObj.SetActive(false);
            m_CenterBtnObj.SetActive(false);
            m_RightBtnObj.SetActive(false);
        }
        else
        {
            m_LeftBtnObj.SetActive(!m_IsFromChat);
            m_CenterBtnObj.SetActive(m_IsFromChat);
            m_RightBtnObj.SetActive(!m_IsFromChat);

            if(!m_IsFromChat)
            {
                switch(m_ItemBtnType)
                {
                case EBagInfoBtnType.Equip:  
                    m_LeftBtnLabel.text = Text.Get(118u);
                    m_RightBtnLabel.text = Text.Get(127u);
                    break;
                case EBagInfoBtnType.Other:
                    m_LeftBtnLabel.text = Text.Get(199u);
                    m_RightBtnLabel.text = Text.Get(127u);
                    break;
                case EBagInfoBtnType.Scrap:
                    // Scraps and gems share a type, but gems get a different left-button label.
                    string scrapOrDecompose = Text.Get(200u);
                    if (Singleton<Data>.Inst.itemData.ContainsKey(m_NowSelectItemID))
                    {
                        if (ItemUtil.IsGem(Singleton<Data>.Inst.itemData[m_NowSelectItemID].kind))
                        {
                            scrapOrDecompose = Text.Get(700135u);
                        }
                    }
                    m_LeftBtnLabel.text = scrapOrDecompose;
                    m_RightBtnLabel.text = Text.Get(199u);
                    break;
                case EBagInfoBtnType.UseItem:
                    m_LeftBtnLabel.text = Text.Get(201u);
                    m_RightBtnLabel.text = Text.Get(127u);
                    break;
                }
            }
        }
    }

    private void FindItemBtnType(ushort iItemID)
    {
        // Rules are checked in order: chat mode overrides everything. Equipment that yields no
        // decompose stones for its colour is treated as Other (sell) instead of Equip (decompose).
        // Scraps and gems map to Scrap. Usable items map to UseItem only when their price is 0. An
        // id missing from item data gives None, which hides the buttons.
        ItemData itemData;
        if (Singleton<Data>.Inst.itemData.TryGetValue(iItemID, out itemData))
        {
            if (m_IsFromChat)
            {
                m_ItemBtnType = EBagInfoBtnType.FromChat;
            }
            else if (ItemUtil.IsEquip(itemData.kind))
            {
                if (ItemUtil.GetDecomposeStoneNum(itemData.color) == 0)
                {
                    m_ItemBtnType = EBagInfoBtnType.Other;
                }
                else
                {
                    m_ItemBtnType = EBagInfoBtnType.Equip;
                }
            }
            else if (ItemUtil.IsScrap(itemData.kind) || ItemUtil.IsGem(itemData.kind))
            {
                m_ItemBtnType = EBagInfoBtnType.Scrap;
            }
            else if (ItemUtil.IsUseItem(itemData.kind))
            {
                if (itemData.price == 0)
                {
                    m_ItemBtnType = EBagInfoBtnType.UseItem;
                }
                else
                {
                    m_ItemBtnType = EBagInfoBtnType.Other;
                }
            }
            else
            {
                m_ItemBtnType = EBagInfoBtnType.Other;
            }
        }
        else
        {
            m_ItemBtnType = EBagInfoBtnType.None;
        }
    }

    public void Protocol_SellUpdate()
    {
        // Called after a sell or decompose reply. If copies remain, the open count panel and the
        // item info are refreshed. Otherwise the selection, both count panels and the buttons are
        // cleared, and the grid is rebuilt in either case.
        if (Singleton<Bag>.Inst.IsBagHasItem(m_NowSelectItemID))
        {
            if (m_SellScript.gameObject.activeSelf)
            {
                 m_SellScript.Protocol_Update();
            }
            else if (m_DecomposeScript.gameObject.activeSelf)
            {
                m_DecomposeScript.Protocol_Update();
            }
            m_ItemInfo.SetItemInfo(m_NowSelectItemID);
        }
        else
        {
            m_NowSelectItemID = 0;
            m_ItemInfo.SetActive(false);
            m_SellScript.SetActive(false);
            m_DecomposeScript.SetActive(false);
            m_ItemBtnType = EBagInfoBtnType.None;
            SetItemInfoBtn();
        }
        UpdateScrollView();
    }

    public void Protocol_UseItemUpdate()
    {
        // Called after a use reply. When the last copy is gone, the selection and lucky panel are
        // cleared and the count picker is closed.
        if (Singleton<Bag>.Inst.IsBagHasItem(m_NowSelectItemID))
        {
            m_LuckyInfo.SetBagInfo(m_NowSelectItemID);
        }
        else
        {
            m_NowSelectItemID = 0;
            m_LuckyInfo.SetActive(false);
            m_ItemBtnType = EBagInfoBtnType.None;
            SetItemInfoBtn();
            UIs.CloseUI<UIUseFrame>();
        }
        UpdateScrollView();
    }

    public void Protocol_MergeUpdate()
    {
        // Called after a merge reply. It clears the selection only when the merged item no longer
        // exists.
        if (!Singleton<Bag>.Inst.IsBagHasItem(m_NowSelectItemID))
        {
            m_NowSelectItemID = 0;
            m_ItemInfo.SetActive(false);
            m_ItemBtnType = EBagInfoBtnType.None;
            SetItemInfoBtn();
        }
        UpdateScrollView();
    }

    public void RookieGuide_SelectItem()
    {
        // Simulates a click on the first pooled cell for the tutorial. Nothing happens if that
        // cell is an empty slot.
        OnItemClicked(m_ItemScriptList[0].gameObject);
    }
}
