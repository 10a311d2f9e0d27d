/*
 * Confirmation dialog for selling every junk item in the bag. On open, SetUpSellInfo lists each
 * item with its count, totals the gold and energy using each item's first effect, and prints both
 * totals on one label, enabling scrolling when the text is tall. Confirm calls Bag.SendSellJunk
 * and closes, and cancel only closes. The button handlers are wired once on load.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class UISellJunk : UIController
{
    /// <summary>
    /// This is the label height threshold in pixels, compared against m_ContentLabel.height.
    /// </summary>
    const int DRAG_ENABLE_HEIGHT = 180;
    public UILabel m_ContentLabel;
    public GameObject m_CancelBtnObj;
    public GameObject m_ConfirmBtnObj;
    public UIScrollView m_ScrollViewScript;

    protected override void OnLoadComplete()
    {
        Init();
    }

    protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);
        SetUpSellInfo();
    }

    private void Init()
    {
        InitEvent();
    }

    private void InitEvent()
    {
        UIEventListener.Get(m_CancelBtnObj).onClick = OnCancelBtnClicked;
        UIEventListener.Get(m_ConfirmBtnObj).onClick = OnConfirmBtnClicked;
    }

    #region Button behaviour.
    public void OnCancelBtnClicked(GameObject iObj)
    {
        UIs.CloseUI<UISellJunk>();
    }

    public void OnConfirmBtnClicked(GameObject iObj)
    {
        Singleton<Bag>.Inst.SendSellJunk();
        UIs.CloseUI<UISellJunk>();
    }
    #endregion

    #region Advanced opration. 
    private void SetUpSellInfo()
    {
        List<MyBagItem> tLeastJunk = Singleton<Bag>.Inst.GetAllGarbageItem();
        uint tSellGold = 0;
        int tSellEnergy = 0;
        string tContent = string.Empty;
        ItemData tItemData;

        for(int i = 0; i < tLeastJunk.Count; i++)
        {
            if(Singleton<Data>.Inst.itemData.TryGetValue(tLeastJunk[i].item.itemId, out tItemData))
            {
                // Only the first effect decides the payout. For example, price 10 with a stack of
                // 3 adds 30 gold, and other kinds add nothing.
                switch(tItemData.effects[0].kind)
                {
                    case 1: //Sell to gold.
                        tSellGold += tItemData.price * tLeastJunk[i].item.stackCount;
                        break;
                    case 2: //Sell to energy.
                        tSellEnergy += tItemData.effects[0].value * tLeastJunk[i].item.stackCount;
                        break;
                }
            }
            
            // A failed TryGetValue sets tItemData to null, so the raw item ID is listed in place
            // of a name.
            tContent += (tItemData != null ? Text.Get(tItemData.name) : tLeastJunk[i].item.itemId.ToString()) + " x " + tLeastJunk[i].item.stackCount; 
            // Items are separated by "、" and the last one is followed by a newline before the
            // total line.
            if(i != tLeastJunk.Count - 1)
            {
                tContent += "、";
            }
            else
            {
                tContent += "\n";
            }
        }

        tContent += Text.Get(700055);

        //Calculate the total price.
        if(tSellGold != 0)
        {
            // [FBEF66]…[-] is an NGUI colour tag that wraps the amount and its unit text.
            tContent += "[FBEF66]" + tSellGold + Text.Get(1027) + "[-]";
        }
        if(tSellEnergy != 0)
        {
            tContent += "、" + "[FBEF66]" + tSellEnergy + Text.Get(1029) + "[-]";
        }
        m_ContentLabel.text = tContent;
        SetScrollView();
    }

    private void SetScrollView()
    {
        //if the content hight greater than 180 enable drag behaviour.
        m_ScrollViewScript.enabled = m_ContentLabel.height <= DRAG_ENABLE_HEIGHT ? false : true; 
        // This springs the scroll view back to the zero position, so reopening starts at the top
        // of the list.
        SpringPanel.Begin(m_ScrollViewScript.gameObject, Vector3.zero, 8f).strength = 13f;
    }
    #endregion
}
