/*
 * Shows the detail panel for a lucky bag: name, icon, trade category, owned stack, a header
 * stating the guaranteed reward and draw rule, the description, and a grid of possible rewards.
 * Init builds the large icon and a smaller reward frame, then hands that frame to UIScrollViewEx.
 * UIScrollViewEx fills m_RewardScriptList and calls OnSetData to bind a data index to a frame
 * index. SetBagInfo rebuilds m_RewardDataList from luckyBagData, looked up by the item's first
 * effect kind. RsInit with the new count then rebinds the frames. Init must run before SetBagInfo,
 * because both lists and the icon script are created there.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBagLuckyInfo : MonoBehaviour
{
    /// <summary>
    /// Title plus description height above which the info scroll view is enabled.
    /// </summary>
    private const int SCROLL_ENABLE_HEIGHT = 80;
    private const int ICON_X = -128;
    private const int ICON_Y = 133;
    /// <summary>
    /// Position of the reward frame under m_RewardIconParent; InitScrollViewEX passes that position
    /// on to UIScrollViewEx.
    /// </summary>
    private const int REWARD_ICON_X = -140;
    private const int REWARD_ICON_Y = 25;
    private const int REWARD_ICON_GAP = 70;

    private UIItemFrame m_ItemIconScript = null;
    public GameObject m_InfoFrameObj = null;
    public UILabel m_ItemNameLabel = null;
    public UILabel m_ItemKindLabel = null;
    public UILabel m_HaveNumLabel = null;
    public UILabel m_ItemInfoLabel = null;
    public UILabel m_ItemInfoTitleLabel = null;
    public UIScrollView m_InfoScrollView = null;               //文字超過一定高度就能滾動

    //獎勵
    public GameObject m_RewardIconParent = null;
    /// <summary>
    /// Reward frame built in InitItemIconObj; its transform and local position are handed to
    /// UIScrollViewEx.
    /// </summary>
    private GameObject m_RewardItemBak = null;
    public UIScrollViewEx m_RewardIconScrollEX = null;
    public UIScrollView m_RewardIconScroll = null;
    /// <summary>
    /// Filled by UIScrollViewEx.InitGetComponent through its ref parameter; OnSetData indexes it by
    /// object index.
    /// </summary>
    private List<UIItemFrame> m_RewardScriptList = null;
    /// <summary>
    /// Rebuilt on every SetBagInfo; rewards of kind None are skipped, so data indices have no gaps.
    /// </summary>
    private List<RewardData> m_RewardDataList = null;

    private ushort m_ItemID = 0;

    //--------------------------------------------------------------------------------------------------------------
    public void Init()
    {
        InitItemIconObj();
        InitScrollViewEX();
    }

    private void InitItemIconObj()                  //初始化道具圖框
    {
        UIFrame UIFrameScript = UIs.GetUI<UIFrame>();

        //道具大圖初始化
        GameObject ItemObj = UIFrameScript.GetItemFrameObj();
        ItemObj.transform.parent = m_InfoFrameObj.transform;
        ItemObj.transform.localScale = Vector3.one;
        ItemObj.transform.localPosition = new Vector3(ICON_X, ICON_Y, -20);
        ItemObj.SetActive(true);
        m_ItemIconScript = ItemObj.GetComponent<UIItemFrame>();

        //獎勵小圖初始化
        m_RewardItemBak = UIFrameScript.GetItemFrameObj(true);
        m_RewardItemBak.transform.parent = m_RewardIconParent.transform;
        // Reward frames are drawn at 0.8 scale, smaller than the large icon.
        m_RewardItemBak.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        m_RewardItemBak.transform.localPosition = new Vector3(REWARD_ICON_X, REWARD_ICON_Y, -20);
        m_RewardItemBak.SetActive(true);
    }

    //--------------------------------------------------------------------------------------------------------------
    private void InitScrollViewEX()
    {
        // Both lists are created before InitGetComponent, which reads the data count (0 here) and
        // receives the script list by ref.
        m_RewardDataList = new List<RewardData>();
        m_RewardScriptList = new List<UIItemFrame>();
        // Registers OnSetData as the callback that binds reward data to each frame.
        m_RewardIconScrollEX.InitGetComponent<UIItemFrame>(5, 5, new Vector2(70, 70), m_RewardItemBak.transform.localPosition, m_RewardDataList.Count, m_RewardItemBak.transform, OnSetData, ref m_RewardScriptList);
    }

    //--------------------------------------------------------------------------------------------------------------
    public void SetBagInfo(ushort iItemID)
    {
        if (!Singleton<Data>.Inst.itemData.ContainsKey(iItemID))
        {
            return;
        }

        if (!Singleton<Bag>.Inst.bags.Exists(Item => Item.item.itemId == iItemID))
        {
            return;
        }

        string InfoStr = string.Empty;
        m_ItemID = iItemID;
        MyBagItem CurInfo = Singleton<Bag>.Inst.bags.Find(Item => Item.item.itemId == iItemID);
        ItemData CurItemData = Singleton<Data>.Inst.itemData[iItemID];

        //名字 圖片
        ItemUtil.SetItemLabelName(m_ItemNameLabel, CurItemData);
        ItemUtil.SetItemLabelColor(m_ItemNameLabel, CurItemData, true);

        m_ItemIconScript.SetCommonInfoItem(iItemID, false, 1);

        if (CurItemData.tradeSearchType != 0)
        {
            m_ItemKindLabel.text = Text.Get(700000 + CurItemData.tradeSearchType);
            m_ItemKindLabel.gameObject.SetActive(true);
        }
        else
        {
            m_ItemKindLabel.gameObject.SetActive(false);
        }
        // Unlike UIBagItemInfo, the owned count is the stack count of the first matching bag entry
        // found by List.Find, not a total over all entries.
        m_HaveNumLabel.text = string.Format(Text.Get(218), CurInfo.item.stackCount);
        // Cleared even when the bag has no lucky bag entry, so the grid then shows no rewards.
        m_RewardDataList.Clear();
        // The lucky bag table is keyed by effect 0's kind; effect 0's value, when nonzero, is the
        // item ID of a guaranteed reward.
        if (Singleton<Data>.Inst.luckyBagData.ContainsKey(CurItemData.effects[0].kind))
        {
            LuckyBagData curLuckyData = Singleton<Data>.Inst.luckyBagData[CurItemData.effects[0].kind];
            for (int i = 0; i < curLuckyData.rewards.Length; i++)
            {
                if ((ERewardKind)curLuckyData.rewards[i].kind != ERewardKind.None)
                    m_RewardDataList.Add(curLuckyData.rewards[i]);
            }
            // 必出獎勵
            if (CurItemData.effects[0].value != 0)
            {
                // Text key 622033 gets the guaranteed item's name and the bag's name; itemData is
                // indexed directly, so the guaranteed ID must exist there.
                InfoStr += string.Format(Text.Get(622033), Text.Get(Singleton<Data>.Inst.itemData[CurItemData.effects[0].value].name), Text.Get(CurItemData.name));
                InfoStr += "\n";
            }
            // Bag kinds other than DrawOne and GetAll add no rule text.
            switch (curLuckyData.kind)
            {
                case ELuckyBag.DrawOne: // 開隨機物品
                    InfoStr += Text.Get(622031);
                    break;
                case ELuckyBag.GetAll: // 獲得所有物品
                    InfoStr += Text.Get(622032);
                    break;
            }
            m_ItemInfoTitleLabel.text = InfoStr;
        }
        
        // Places the description right under the title: a title at y 40 with height 60 puts the
        // description at y -20.
        m_ItemInfoLabel.transform.localPosition = new Vector3(m_ItemInfoLabel.transform.localPosition.x, m_ItemInfoTitleLabel.transform.localPosition.y - m_ItemInfoTitleLabel.height, m_ItemInfoLabel.transform.localPosition.z);

        m_ItemInfoLabel.text = Text.Get(CurItemData.description);
        // Tells the scroll view the new reward count so it rebinds frames through OnSetData.
        m_RewardIconScrollEX.RsInit(m_RewardDataList.Count);
        SetDragBeginning();
    }

    //--------------------------------------------------------------------------------------------------------------
    private void SetDragBeginning()
    {
        // Scrolling is enabled only when description plus title height exceed 80; for example 50 +
        // 40 = 90.
        m_InfoScrollView.enabled = m_ItemInfoLabel.height + m_ItemInfoTitleLabel.height > SCROLL_ENABLE_HEIGHT;
        // Resets the info panel to its start position every time.
        SpringPanel.Begin(m_InfoScrollView.gameObject, Vector3.zero, 13.0f).strength = 8;
    }

    //--------------------------------------------------------------------------------------------------------------
    public void OnSetData(int iDataIndex, int iObjIndex)            //Widget變化之後執行
    {
        // Frames with no matching data index are hidden, for example when there are fewer rewards
        // than frames.
        if (iDataIndex < m_RewardDataList.Count)
        {
            m_RewardScriptList[iObjIndex].SetHintLuckBagIcon(m_RewardDataList[iDataIndex], m_RewardIconScroll);
            m_RewardScriptList[iObjIndex].SetActive(true);
        }
        else
        {
            m_RewardScriptList[iObjIndex].SetActive(false);
        }
    }
}
