/*
 * Shows a popup describing one equipment-type item: its icon, name, owned count, sale label,
 * description, refine stat lines and up to five heroes that use it. OnLoadComplete builds the item
 * icon and five hero frames once through UIFrame. OnOpenUI then fills them from the item and
 * places the panel next to a tip object. SetUpInfo must run after that setup, because it writes
 * into m_ItemIconScript and m_HeroScriptList. Update closes the popup on a short tap anywhere
 * except its own background.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIPropsEquip : UIController
{
    /// <summary>
    /// Seconds a press may last and still count as a tap; only a tap that did not start on the
    /// background closes the popup.
    /// </summary>
    private const float PRESS_TIME = 0.5f;
    private const int ITEM_POS_X = -128;
    private const int ITEM_POS_Y = 133;
    private const int ITEM_POS_Z = -20;

    private const int MAX_HERO_NUM = 5;

    private const int HERO_POS_X = -138;
    private const int HERO_POS_Y = -86;
    private const int HERO_POS_Z = -40;

    /// <summary>
    /// Horizontal spacing of hero icons: x = -138 + i * 68, so the fifth icon (i = 4) sits at x =
    /// 134.
    /// </summary>
    private const int HERO_GAP = 68;

    private const int SCROLL_VIEW_HEIGHT = 130;

    /// <summary>
    /// When description plus refine block is shorter than this, the compact layout (smaller
    /// background, content moved up) is used.
    /// </summary>
    private const int CHANGE_SIZE_CONTENT_HEIGHT = 60;

    private const int ORIGION_BG_HEIGHT = 325;
    private const int ORIGION_BGPIC_SCALE = 1;
    private const int ORIGION_MOVEOBJ_HEIGHT = -10;

    private const int CHANGE_BG_HEIGHT = 250;
    private const float CHANGE_BGPIC_SCALE = 0.8f;
    private const int CHANGE_MOVEOBJ_HEIGHT = 70;

    private const int REFINE_ICON_HEIGHT = 42;
    private const int REFINE_LABEL_HEIGHT = 22;

    private const string REFINE_PREFIX = "[422c1b]";
    private const string REFINE_NORMAL_COLOR = "[23582d]";

    private UIItemFrame m_ItemIconScript = null;
    private List<UIHeroFrame> m_HeroScriptList = null;

    public GameObject m_ParentObj = null;

    public UILabel m_TitleLabel = null;
    public UILabel m_NumLabel = null;
    public UILabel m_SaleOrNotLabel = null;
    public UILabel m_ContentLabel = null;

    public GameObject m_BGObj = null;

    public UIScrollView m_ContentScrollView = null;

    public GameObject m_MoveObj = null;

    public UISprite m_FlowerBGSprite = null;
    public UISprite m_BGSprite = null;

    public UIWidget m_RefineObjWidget = null;
    public GameObject[] m_RefineValueObjAy = null;
    public UILabel[] m_RefineValueLabelAy = null;
    /// <summary>
    /// Set by SetUpInfo and read by SetScrollView, so both size checks count the refine block only
    /// when at least one effect is shown.
    /// </summary>
    public bool m_HaveRefineValue = false;

    /// <summary>
    /// Press state kept across frames by Update: set on mouse down, timed while held, reset on
    /// mouse up.
    /// </summary>
    public bool m_IsPress = false;
    public float m_CountPressTime = 0f;

    Ray m_Ray;
    RaycastHit[] m_RayHits;

    bool m_IsSetPos = false;
    private Vector3 m_ShowPos = Vector3.zero;

    /// <summary>
    /// Frames are created here once per load; later openings only refill them.
    /// </summary>
    protected override void OnLoadComplete() {
        base.OnLoadComplete();

        Init();
    }

    /// <summary>
    /// paramList layout: [0] tip GameObject, [1] item id as int, [2] bool to use a fixed position,
    /// [3..5] x, y, z as ints.
    /// </summary>
    protected override void OnOpenUI(bool callByPrevius, params object[] paramList) {
        m_IsPress = false;
        m_CountPressTime = 0f;

        GameObject iTipObj = null;
        int iItemID = 0;
        if (paramList.Length >= 1) {
            iTipObj = (GameObject)paramList[0];
        }

        // The int is narrowed to ushort, the key type of the item table; an id above 65535 would
        // wrap.
        if (paramList.Length >= 2) {
            iItemID = (int)paramList[1];
            SetUpInfo((ushort)iItemID);
        }

        if (paramList.Length >= 3) {
            m_IsSetPos = (bool)paramList[2];
            m_ShowPos = new Vector3((int)paramList[3], (int)paramList[4], (int)paramList[5]);
        } else {
            m_IsSetPos = false;
            m_ShowPos = Vector3.zero;
        }

        // Runs after SetUpInfo, so the content has already been filled when the popup is
        // positioned.
        Function.SetPropsHintPos(gameObject, iTipObj, m_IsSetPos, m_ShowPos);

        base.OnOpenUI(callByPrevius, paramList);
    }

    public void Init() {
        InitItemIcon();
        InitHeroIcon();
    }

    private void InitItemIcon() {
        UIFrame iFrameScript = UIs.GetUI<UIFrame>();
        // Asks UIFrame for an item frame with every option flag off, then reparents it under
        // m_ParentObj at a fixed spot.
        m_ItemIconScript = iFrameScript.GetItemFrameObj(
            false,      
            false,      
            false,      
            false,      
            false,      
            false,      
            false,      
            false       
            ).GetComponent<UIItemFrame>();
        m_ItemIconScript.transform.parent = m_ParentObj.transform;
        m_ItemIconScript.transform.localScale = Vector3.one;
        m_ItemIconScript.transform.localPosition = new Vector3(ITEM_POS_X, ITEM_POS_Y, ITEM_POS_Z);
        m_ItemIconScript.SetActive(true);
    }

    private void InitHeroIcon() {
        m_HeroScriptList = new List<UIHeroFrame>();

        UIHeroFrame iHeroFrame;
        UIFrame iFrameScript = UIs.GetUI<UIFrame>();
        // Exactly MAX_HERO_NUM frames are built; SetUseHeroIcon only shows or hides them, so no
        // more than five heroes can ever appear.
        for (int i = 0; i < MAX_HERO_NUM; ++i) {
            iHeroFrame = iFrameScript.GetHeroFrameObj().GetComponent<UIHeroFrame>();

            iHeroFrame.transform.parent = m_MoveObj.transform;
            // Hero icons reuse the compact background scale, 0.8.
            iHeroFrame.transform.localScale = new Vector3(CHANGE_BGPIC_SCALE, CHANGE_BGPIC_SCALE, CHANGE_BGPIC_SCALE);
            iHeroFrame.transform.localPosition = new Vector3(HERO_POS_X + i * HERO_GAP, HERO_POS_Y, HERO_POS_Z);
            iHeroFrame.SetActive(true);            

            m_HeroScriptList.Add(iHeroFrame);
        }
    }

    private void Update() {
        if (Input.GetMouseButtonDown(0)) {
            m_IsPress = true;
            
            m_Ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);     
            // Every collider under the pointer is tested; if any is this popup's background, the
            // press is not tracked, so taps on the popup itself never close it.
            m_RayHits = Physics.RaycastAll(m_Ray, float.PositiveInfinity);
            for (int i = 0; i < m_RayHits.Length; i++) {
                if (m_RayHits[i].collider.gameObject.GetInstanceID() == m_BGObj.GetInstanceID()) {
                    m_IsPress = false;
                    break;
                }
            }
        }

        if (m_IsPress) {
            // Time adds up each frame from the mouse-down frame until release.
            m_CountPressTime += Time.deltaTime;
            if (Input.GetMouseButtonUp(0)) {
                // Held 0.3 s: closes; held 0.7 s: stays open. Both reset the state.
                if (m_CountPressTime < PRESS_TIME) {
                    UIs.CloseUI<UIPropsEquip>();
                }

                m_IsPress = false;
                m_CountPressTime = 0f;
            }
        }
    }

    public void SetUpInfo(ushort iItemID) {
        ItemData iItemData;
        // An id missing from the item table leaves every label and icon as it was from the
        // previous item.
        if (Singleton<Data>.Inst.itemData.TryGetValue(iItemID, out iItemData)) {
            m_ItemIconScript.SetCommonInfoItem(iItemID, false, 1);
            ItemUtil.SetItemLabelName(m_TitleLabel, iItemData);
            ItemUtil.SetItemLabelColor(m_TitleLabel, iItemData, true);
            // Text 218 is a format string that receives the number of this item currently in the
            // bag.
            m_NumLabel.text = string.Format(Text.Get(218), Singleton<Bag>.Inst.GetItemCount(iItemID));

            // 限定不可出售
            if (Function.GetFlag(iItemData.limitFlag, (int)EItemLimitFlag.Sale)) {
                m_SaleOrNotLabel.gameObject.SetActive(true); // 不可出售
            } else {
                m_SaleOrNotLabel.gameObject.SetActive(false);
            }

            m_ContentLabel.text = Text.Get(iItemData.description);

            // 鍛練
            m_RefineObjWidget.SetActive(false);
            m_HaveRefineValue = false;
            // Effect slot i drives refine row i; a None slot hides its row, and any other kind
            // marks the block as present.
            for (int i = 0; i < iItemData.effects.Length; ++i) {
                if (iItemData.effects[i].kind != EItemEffectKind.None) {
                    m_RefineValueObjAy[i].SetActive(true);
                    m_RefineValueLabelAy[i].text = Function.GetAttributeText((EAttributeEffect)iItemData.effects[i].kind, REFINE_PREFIX, REFINE_NORMAL_COLOR, REFINE_NORMAL_COLOR, new int[] { iItemData.effects[i].value });
                    m_HaveRefineValue = true;
                } else {
                    m_RefineValueObjAy[i].SetActive(false);
                }
            }

            if (m_HaveRefineValue) {
                // Places the refine block directly below the description: description y minus
                // description height.
                m_RefineObjWidget.transform.localPosition = new Vector3(m_RefineObjWidget.transform.localPosition.x,
                    m_ContentLabel.transform.localPosition.y - m_ContentLabel.height,
                    m_RefineObjWidget.transform.localPosition.z);

                // Height counts every effect slot, including hidden None slots: 3 slots give 42 +
                // 3 * 22 = 108.
                m_RefineObjWidget.height = REFINE_ICON_HEIGHT +
                    iItemData.effects.Length * REFINE_LABEL_HEIGHT;
                m_RefineObjWidget.SetActive(true);
            }

            // 販売
            if (iItemData.tradeSearchType != (uint)TradeSearchType.None) {
                m_SaleOrNotLabel.gameObject.SetActive(true);
                // The sale text id is 700000 plus the trade search type value.
                m_SaleOrNotLabel.text = Text.Get(700000u + (uint)iItemData.tradeSearchType);
            } else {
                m_SaleOrNotLabel.gameObject.SetActive(false);
            }

            // 使用者
            SetUseHeroIcon(iItemID);

            // 背景大小修正
            if (m_ContentLabel.height + (m_HaveRefineValue? m_RefineObjWidget.height: 0) < CHANGE_SIZE_CONTENT_HEIGHT) {
                // Compact case, for example 40 of description and no refine block (40 < 60):
                // content moves to y 70, flower art scales to 0.8, background becomes 250 high.
                m_MoveObj.transform.localPosition = new Vector3(m_MoveObj.transform.localPosition.x,
                    CHANGE_MOVEOBJ_HEIGHT,
                    m_MoveObj.transform.localPosition.z);

                m_FlowerBGSprite.transform.localScale = new Vector3(CHANGE_BGPIC_SCALE,
                                                                    CHANGE_BGPIC_SCALE,
                                                                    CHANGE_BGPIC_SCALE);
                m_BGSprite.height = CHANGE_BG_HEIGHT;
            } else {
                m_MoveObj.transform.localPosition = new Vector3(0,ORIGION_MOVEOBJ_HEIGHT,0);

                m_FlowerBGSprite.transform.localScale = new Vector3(ORIGION_BGPIC_SCALE,
                                                                    ORIGION_BGPIC_SCALE,
                                                                    ORIGION_BGPIC_SCALE);
                m_BGSprite.height = ORIGION_BG_HEIGHT;
            }
            // Background collider matches the sprite and hangs below its origin; integer division
            // gives center y -125 for 250 and -162 for 325.
            m_BGSprite.GetComponent<BoxCollider>().size = new Vector3(m_BGSprite.width, m_BGSprite.height, 0);
            m_BGSprite.GetComponent<BoxCollider>().center = new Vector3(0, m_BGSprite.height / 2 * -1, 0);

            // ScrollView 可動設定
            m_ContentLabel.GetComponent<BoxCollider>().size = new Vector3(m_ContentLabel.width, m_ContentLabel.height, 0);
            // Sized to the description text, so a 300 by 80 label gets center (150, -40); the
            // scroll view drags on this box.
            m_ContentLabel.GetComponent<BoxCollider>().center = new Vector3(m_ContentLabel.width/2, m_ContentLabel.height / 2 * -1, 0);

            // Called last because it reads the final description and refine heights.
            SetScrollView();
        }
    }

    /// <summary>
    /// Collects each distinct hero whose equip list contains the item, in table order, and shows
    /// one frame per hero.
    /// </summary>
    private void SetUseHeroIcon(ushort iItemID) {
        // 取得使用武將
        List<HeroEquipData> iHeroUseList = new List<HeroEquipData>();
        for (int i = 0; i < Singleton<Data>.Inst.heroEquipListData.Count; ++i) {
            // The second test drops a hero already collected, so a hero with several matching rows
            // appears once.
            if (Array.Exists(Singleton<Data>.Inst.heroEquipListData[i].useItemID, Item => Item == iItemID)
                && !iHeroUseList.Exists(Item => Item.heroID == Singleton<Data>.Inst.heroEquipListData[i].heroID)) { // 不能重複
                iHeroUseList.Add(Singleton<Data>.Inst.heroEquipListData[i]);
            }
        }

        // Hero圖示
        for (int i = 0; i < m_HeroScriptList.Count; ++i) {
            // Frames past the number of heroes found are hidden; if more than five heroes match,
            // only the first five are shown.
            if (i < iHeroUseList.Count) {
                m_HeroScriptList[i].SetPropsEquipHeroPic(iHeroUseList[i]);
                m_HeroScriptList[i].gameObject.SetActive(true);
            } else {
                m_HeroScriptList[i].gameObject.SetActive(false);
            }

        }
    }

    private void SetScrollView() {
        // Scrolling is on only when content overflows 130: a 100-high description plus a 108
        // refine block gives 208, so it scrolls.
        m_ContentScrollView.enabled = m_ContentLabel.height + (m_HaveRefineValue ? m_RefineObjWidget.height : 0) > SCROLL_VIEW_HEIGHT;
        // Springs the scroll panel back to the zero position, so a new item does not keep the
        // scroll offset of the previous one.
        SpringPanel iSpringPanel = SpringPanel.Begin(m_ContentScrollView.gameObject, Vector3.zero, 13f);
        iSpringPanel.strength = 8;
    }
}
