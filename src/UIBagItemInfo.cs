/*
 * Fills a bag item detail panel for one item ID: name, rarity, trade category, owned count,
 * description, equipment attribute lines, and either a sell price or a cannot-sell hint. Init must
 * run first, because it takes an item frame from UIFrame, parents it under m_InfoFrameObj and
 * keeps its UIItemFrame for SetItemInfo to fill. SetItemInfo reads static item data from
 * Singleton<Data> and the owned total from Singleton<Bag>. It then places widgets using the
 * current widths and heights of their labels. Last, SetDragBeginning decides whether the text area
 * scrolls and springs it back to its start.
 */
using UnityEngine;

public class UIBagItemInfo : MonoBehaviour
{
    private const int SCROLL_BEGIN_HEIGHT = 4;
    /// <summary>
    /// Combined height of the description label and the attribute widget above which scrolling is
    /// enabled; for example 150 + 80 = 230 exceeds 200, so the scroll view is switched on.
    /// </summary>
    private const int SCROLL_ENABLE_HEIGHT = 200;
    private const int ICON_X = -128;
    /// <summary>
    /// Local position of the large icon inside m_InfoFrameObj; InitItemIconObj adds a z of -20.
    /// </summary>
    private const int ICON_Y = 133;

    /// <summary>
    /// Assigned only by InitItemIconObj and used by SetItemInfo without a null check, so Init has
    /// to run before any SetItemInfo call.
    /// </summary>
    private UIItemFrame m_ItemIconScript = null;
    public GameObject m_InfoFrameObj = null;
    public UILabel m_ItemNameLabel = null;
    public UILabel m_ItemKindLabel = null;
    public UILabel m_HaveNumLabel = null;
    public UILabel m_ItemInfoLabel = null;
    public GameObject m_SellExtraObj = null;
    public UISprite m_ExtraSprite = null;
    public UILabel m_ExtraNumLabel = null;
    public GameObject m_SellCoinObj = null;
    public UISprite m_CoinSprite = null;
    public UILabel m_CoinNumLabel = null;
    public UILabel m_ItemRareLabel = null;
    public GameObject m_CannotSellObj = null;            //物品不可出售時的提示內容
    public UIScrollView m_ScrollScript = null;          //文字超過一定高度就能滾動
    public UIWidget m_RefineObjWidget = null;
    /// <summary>
    /// Parallel arrays indexed by effect slot; SetItemInfo uses the effect loop index on both, so
    /// each must hold at least as many entries as the item's effects array.
    /// </summary>
    public GameObject[] m_RefineValueObjAy = null;
    public UILabel[] m_RefineValueLabelAy = null;

    private ushort m_ItemID = 0;

    //----------------------------------------------------------------------------------
    public void Init()
    {
        InitItemIconObj();
    }

    private void InitItemIconObj()
    {
        UIFrame UIFrameScript = UIs.GetUI<UIFrame>();
        GameObject ItemObj = UIFrameScript.GetItemFrameObj();
        ItemObj.transform.parent = m_InfoFrameObj.transform;
        ItemObj.transform.localScale = Vector3.one;
        ItemObj.transform.localPosition = new Vector3(ICON_X, ICON_Y, -20);
        ItemObj.SetActive(true);
        m_ItemIconScript = ItemObj.GetComponent<UIItemFrame>();
    }

    //----------------------------------------------------------------------------------
    public void SetItemInfo(ushort iItemID)
    {
        bool NeedDrag = false;

        // An ID missing from item data, or not held in the bag, returns at once; the panel keeps
        // showing the previous item and m_ItemID is not changed.
        if (!Singleton<Data>.Inst.itemData.ContainsKey(iItemID))
        {
            return;
        }

        if (!Singleton<Bag>.Inst.bags.Exists(Item => Item.item.itemId == iItemID))
        {
            return;
        }

        m_ItemID = iItemID;
        MyBagItem CurInfo = Singleton<Bag>.Inst.bags.Find(Item => Item.item.itemId == iItemID);
        ItemData CurItemData = Singleton<Data>.Inst.itemData[iItemID];

        ItemUtil.SetItemLabelName(m_ItemNameLabel, CurItemData);
        ItemUtil.SetItemLabelColor(m_ItemNameLabel, CurItemData, true);
        ItemUtil.SetItemRareLabel(m_ItemRareLabel, CurItemData);
        ItemUtil.SetItemLabelColor(m_ItemRareLabel, CurItemData, true);

        if (CurItemData.tradeSearchType != 0)
        {
            // The category text key is 700000 plus the search type; for example type 3 reads key
            // 700003.
            m_ItemKindLabel.text = Text.Get(700000 + CurItemData.tradeSearchType);
            m_ItemKindLabel.gameObject.SetActive(true);
        }
        else
        {
            m_ItemKindLabel.gameObject.SetActive(false);
        }
        // Text key 218 is a format string whose argument is the total count Bag.GetItemCount
        // reports for this ID.
        m_HaveNumLabel.text = string.Format(Text.Get(218), Singleton<Bag>.Inst.GetItemCount(iItemID));
        m_ItemInfoLabel.text = (Text.Get(CurItemData.description));

        // Both sections are hidden first so that a non-equipment item, or one with no stone yield
        // and no effects, shows nothing left over from the previous item.
        m_SellExtraObj.SetActive(false);
        m_RefineObjWidget.SetActive(false);
        if (ItemUtil.IsEquip(CurItemData.kind))
        {
            if (ItemUtil.GetDecomposeStoneNum(CurItemData.color) != 0)
            {
                m_SellExtraObj.SetActive(true);
                m_ExtraNumLabel.text = ItemUtil.GetDecomposeStoneNum(CurItemData.color).ToString();
                // Keeps the stone sprite just left of the number by subtracting the label width; a
                // label at x 50 with width 30 puts the sprite at x 20.
                m_ExtraSprite.transform.localPosition = new Vector3(m_ExtraNumLabel.transform.localPosition.x - m_ExtraNumLabel.width, m_ExtraSprite.transform.localPosition.y, m_ExtraSprite.transform.localPosition.z);
            }
            // A slot whose effect kind is nonzero shows a formatted attribute line; a zero kind
            // hides it. NeedDrag turns true if at least one slot is shown.
            for (int Loop = 0; Loop < CurItemData.effects.Length; Loop++)
            {
                if (CurItemData.effects[Loop].kind != 0)
                {
                    m_RefineValueObjAy[Loop].SetActive(true);
                    m_RefineValueLabelAy[Loop].text = Function.GetAttributeText((EAttributeEffect)CurItemData.effects[Loop].kind,
                                                                        "[422c1b]",
                                                                        "[23582d]",
                                                                        "[23582d]",
                                                                        CurItemData.effects[Loop].value);
                    NeedDrag = true;
                }
                else
                {
                    m_RefineValueObjAy[Loop].SetActive(false);
                }
            }
            if (NeedDrag)
            {
                // Places the attribute block right under the description: a label at y 0 with
                // height 120 moves the block to y -120.
                m_RefineObjWidget.transform.localPosition = new Vector3(m_RefineObjWidget.transform.localPosition.x, m_ItemInfoLabel.transform.localPosition.y - m_ItemInfoLabel.height, m_RefineObjWidget.transform.localPosition.z);
                m_RefineObjWidget.SetActive(true);
            }
        }

        // The price area is reset, then one branch runs: sell-money items show silver from effect
        // 0's value when that effect is SilverCoin, otherwise the price; any other item with price
        // 0 shows the cannot-sell hint; the rest show the price.
        m_SellCoinObj.SetActive(false);
        m_CannotSellObj.SetActive(false);
        if ((EItem)CurItemData.kind == EItem.SellMoney)
        {
            m_SellCoinObj.SetActive(true);
            if (CurItemData.effects[0].kind == (byte)EAttributeEffect.SilverCoin)                //E_ET_SilverCurrency
            {
                m_CoinSprite.spriteName = "ICON_023";
                m_CoinNumLabel.text = CurItemData.effects[0].value.ToString();
            }
            else
            {
                m_CoinSprite.spriteName = "ICON_022";
                m_CoinNumLabel.text = CurItemData.price.ToString();
            }
        }
        else if (CurItemData.price == 0)
        {
            m_CannotSellObj.SetActive(true);
        }
        else
        {
			m_SellCoinObj.SetActive(true);
			m_CoinSprite.spriteName = "ICON_022";
			m_CoinNumLabel.text = CurItemData.price.ToString();
        }
        // Runs in every branch, even when the coin object is hidden, to keep the sprite left of
        // the number.
        m_CoinSprite.transform.localPosition = new Vector3(m_CoinNumLabel.transform.localPosition.x - m_CoinNumLabel.width, m_CoinSprite.transform.localPosition.y, m_CoinSprite.transform.localPosition.z);
        m_ItemIconScript.SetCommonInfoItem(iItemID, false, 1);
        // Called after all labels hold their new text, because SetDragBeginning reads their
        // heights.
        SetDragBeginning();
    }

    //----------------------------------------------------------------------------------
    private void SetDragBeginning()
    {
        if (m_ItemInfoLabel.height + m_RefineObjWidget.height > SCROLL_ENABLE_HEIGHT)
        {
            m_ScrollScript.enabled = true;
        }
        else
        {
            m_ScrollScript.enabled = false;
        }
        // Springs the panel back to (0, 4, 0) whether or not scrolling is enabled; the returned
        // SpringPanel's strength is then set to 8, replacing the 13 passed in.
        SpringPanel.Begin(m_ScrollScript.gameObject, new Vector3(0, SCROLL_BEGIN_HEIGHT, 0), 13.0f).strength = 8;
    }
}
