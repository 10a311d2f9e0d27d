/*
 * Shows an item tooltip popup. On load, Init borrows an item icon frame from UIFrame and parents
 * it into the popup. Each opening unpacks the parameters, fills the labels for the item, then
 * places the popup either by the icon object or at an explicit position. SetUpInfo switches
 * between a compact and a full layout based on description height and resizes the colliders to
 * match. Update closes the popup on a short press that does not land on the background.
 */
using UnityEngine;

public class UIPropsItem : UIController
{
    /// <summary>
    /// A release within 0.5 s of the press counts as a tap that closes the popup; longer holds keep
    /// it open.
    /// </summary>
    private const float PRESS_TIME = 0.5f;
    private UIItemFrame m_ItemIconScript;
    public GameObject m_ParentObj;
    public UILabel m_TitleLabel;
    public UILabel m_NumLabel;
    public UILabel m_SaleOrNotLabel;
    public UILabel m_ContentLabel;
    public UIScrollView m_ContentScrollView;
    public GameObject m_BGObj;
    public GameObject m_MoveObj;
    public UISprite m_FlowerBGSprite;
    public UISprite m_BGSprite;

    private const int ITEM_POS_X = -128;
    private const int ITEM_POS_Y = 71;
    private const int ITEM_POS_Z = -20;
    private const int SCROLL_VIEW_HEIGHT = 120;
    private const int CHANGE_SIZE_CONTENT_HEIGHT = 60;
    private const int ORIGION_BG_HEIGHT = 245;
    private const float ORIGION_BGPIC_SCALE = 0.9f;
    private const int CHANGE_BG_HEIGHT = 185;
    private const float CHANGE_BGPIC_SCALE = 0.6f;
    private const int CHANGE_MOVEOBJ_HEIGHT = 60;

    private bool m_IsSetPos = false; // 是否设定位置，若有则用此
    private Vector3 m_ShowPos = Vector3.zero;

    public bool m_IsPress = false;
    public float m_CountPressTime = 0f;

    Ray m_Ray;
    RaycastHit[] m_RayHits;

    /// <summary>
    /// SetUpInfo relies on m_ItemIconScript, which Init assigns here.
    /// </summary>
    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();

        Init();
    }

    protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
    {
        // Cleared on every opening so position and press state from an earlier opening do not
        // carry over.
        m_IsSetPos = false;
        m_IsPress = false;
        m_CountPressTime = 0f;

        GameObject iIconObj = null;
        int iItemID = 0;

        // Parameter layout: [0] icon GameObject, [1] boxed int item ID, [2] bool fixed-position
        // flag, [3]-[5] boxed int x, y, z. Passing the flag requires all six entries, and the
        // unboxing casts require exact int and bool types.
        if (paramList.Length >= 1)
        {
            iIconObj = (GameObject)paramList[0];
        }

        if (paramList.Length >= 2)
        {
            iItemID = (int)paramList[1];
            SetUpInfo((ushort)iItemID);
        }

        if (paramList.Length >= 3)
        {
            m_IsSetPos = (bool)paramList[2];
            m_ShowPos = new Vector3((int)paramList[3], (int)paramList[4], (int)paramList[5]);
        }

        // Without a flag parameter, positioning uses the icon object with the default not-set flag
        // and zero position.
        Function.SetPropsHintPos(gameObject, iIconObj, m_IsSetPos, m_ShowPos);

        base.OnOpenUI(callByPrevius, paramList);
    }

    public void Init()
    {
        UIFrame uiFrame = UIs.GetUI<UIFrame>();

        // The shared item frame is moved under m_ParentObj at a fixed local position (-128, 71,
        // -20) with unit scale.
        m_ItemIconScript = uiFrame.GetItemFrameObj().GetComponent<UIItemFrame>();

        m_ItemIconScript.transform.parent = m_ParentObj.transform;
        m_ItemIconScript.transform.localScale = Vector3.one;
        m_ItemIconScript.transform.localPosition = new Vector3(ITEM_POS_X, ITEM_POS_Y, ITEM_POS_Z);

        m_ItemIconScript.SetActive(true);
    }

    void Update()
    {
        // A press is tracked only if no raycast hit from the UI camera is the background object,
        // so presses inside the popup never close it.
        if (Input.GetMouseButtonDown(0))
        {
            m_IsPress = true;

            m_Ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
            m_RayHits = Physics.RaycastAll(m_Ray, float.PositiveInfinity);

            for (int i = 0; i < m_RayHits.Length; i++)
            {
                RaycastHit iHit = m_RayHits[i];

                if (iHit.collider.gameObject.GetInstanceID() == m_BGObj.GetInstanceID())
                {
                    m_IsPress = false;
                    break;
                }
            }
        }

        // Example: a press outside held 0.3 s closes the popup on release, while 0.8 s only resets
        // the counter.
        if (m_IsPress == true)
        {
            m_CountPressTime += Time.deltaTime;

            if (Input.GetMouseButtonUp(0))
            {
                if (m_CountPressTime < PRESS_TIME)
                {
                    UIs.CloseUI<UIPropsItem>();
                }

                m_IsPress = false;
                m_CountPressTime = 0f;
            }
        }
    }

    public void SetUpInfo(ushort iItemID)
    {
        ItemData iInfo;
        // An unknown item ID leaves the previous contents untouched.
        if (Singleton<Data>.Inst.itemData.TryGetValue(iItemID, out iInfo))
        {
            m_ItemIconScript.SetCommonInfoItem(iItemID);

            ItemUtil.SetItemLabelName(m_TitleLabel, iInfo);
            ItemUtil.SetItemLabelColor(m_TitleLabel, iInfo, true);

            // ForValueUse items hide the owned-count label.
            if (iInfo.kind == EItem.ForValueUse)
            {
                m_NumLabel.SetActive(false);
            }
            else
            {
                m_NumLabel.text = string.Format(Text.Get(218), Singleton<Bag>.Inst.GetItemCount(iItemID));
                m_NumLabel.SetActive(true);
            }

            // 交易所
            if (iInfo.tradeSearchType != 0)
            {
                m_SaleOrNotLabel.gameObject.SetActive(true);
                // The trade search type is an offset into text IDs starting at 700000.
                m_SaleOrNotLabel.text = Text.Get(700000 + iInfo.tradeSearchType);
            }
            else
            {
                m_SaleOrNotLabel.gameObject.SetActive(false);
            }

            m_ContentLabel.text = Text.Get(iInfo.description);

            // A description under 60 high uses the compact layout: the move object goes to y 60,
            // the flower scales to 0.6 and the background height becomes 185. Otherwise the layout
            // is y 0, 0.9 and 245.
            if (m_ContentLabel.height < CHANGE_SIZE_CONTENT_HEIGHT)
            {
                m_MoveObj.transform.localPosition = new Vector3(m_MoveObj.transform.localPosition.x, CHANGE_MOVEOBJ_HEIGHT, m_MoveObj.transform.localPosition.z);
                m_FlowerBGSprite.transform.localScale = new Vector3(CHANGE_BGPIC_SCALE, CHANGE_BGPIC_SCALE, CHANGE_BGPIC_SCALE);

                m_BGSprite.height = CHANGE_BG_HEIGHT;
            }
            else
            {
                m_MoveObj.transform.localPosition = Vector3.zero;
                m_FlowerBGSprite.transform.localScale = new Vector3(ORIGION_BGPIC_SCALE, ORIGION_BGPIC_SCALE, ORIGION_BGPIC_SCALE);

                m_BGSprite.height = ORIGION_BG_HEIGHT;
            }

            // Colliders must follow the new sizes for the background hit test in Update. A centre
            // at minus half the height makes the collider extend downward from the origin; for
            // example, height 245 gives -122 by integer division.
            m_BGSprite.GetComponent<BoxCollider>().size = new Vector3(m_BGSprite.width, m_BGSprite.height, 0);
            m_BGSprite.GetComponent<BoxCollider>().center = new Vector3(0, m_BGSprite.height / 2 * -1, 0);

            m_ContentLabel.GetComponent<BoxCollider>().size = new Vector3(m_ContentLabel.width, m_ContentLabel.height, 0);
            m_ContentLabel.GetComponent<BoxCollider>().center = new Vector3(m_ContentLabel.width / 2, m_ContentLabel.height / 2 * -1, 0);

            SetScrollView();
        }
    }

    // 设置text大小相应
    private void SetScrollView()
    {
        // Scrolling is enabled only when the text is taller than the 120-high view. The spring
        // then moves the panel back to the origin so new content starts unscrolled, and strength 8
        // replaces the 13 passed to Begin.
        if (m_ContentLabel.height > SCROLL_VIEW_HEIGHT)
            m_ContentScrollView.enabled = true;
        else
            m_ContentScrollView.enabled = false;

        SpringPanel comp = SpringPanel.Begin(m_ContentScrollView.gameObject, Vector3.zero, 13f);
        comp.strength = 8f;
    }
}
