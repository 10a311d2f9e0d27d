/*
 * Shows a popup for a lucky bag: the bag's own icon and name, a description, a title line on how
 * its rewards are given, and a scrolling grid of reward icons. Rewards are gathered into
 * m_BagRewardList; UIScrollViewEx then calls OnSetData to fill its pooled icon frames from that
 * list. OnOpenUI sends a normal item id to SetUpInfo, or a bag id to SetSpecialLetterBag when the
 * first parameter is true. Both share the same layout steps. Update closes the popup on a short
 * tap, unless the tap landed on its own background or on an open item or equipment popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPropsFudai : UIController
{
    /// <summary>
    /// Seconds a press may last and still count as a closing tap.
    /// </summary>
    private const float PRESS_TIME = 0.5f;

    private const int ITEM_POS_X = -128;
    private const int ITEM_POS_Y = 189;
    private const int ITEM_POS_Z = -20;

    private const int SCROLL_VIEW_HEIGHT = 75;

    private const int ICON_POS_X = -140;
    private const int ICON_POS_Y = 60;
    private const int ICON_GAP_X = 70;
    private const int ICON_GAP_Y = 70;

    /// <summary>
    /// Full background height; FixScaleAndPos takes off FIRST_FIX_POS_Y and SEC_FIX_POS_Y when
    /// content is short or rewards fit in one row.
    /// </summary>
    private const int ORIGINAL_BG_HEIGHT = 486;
    private const int CONTENT_SCALE_HEIGHT = 55;

    /// <summary>
    /// Rewards at or below this count fit in one row, so the second layout group moves up.
    /// </summary>
    private const int ICON_SCALE_NUM = 5;

    private const int FIRST_FIX_POS_Y = 40;
    private const int SEC_FIX_POS_Y = 80;

    private UIItemFrame m_ItemIconScript = null;

    public GameObject m_ParentObj = null;

    public UILabel m_TitleLabel = null;
    public UILabel m_NumLabel = null;
    public UILabel m_SaleOrNotLabel = null;
    public UILabel m_ContentLabel = null;
	public UILabel m_ContentTitleLabel = null;
	public UIScrollView m_ContentScrollView = null;

    public UIScrollViewEx m_IconScrollViewEx = null;
    public UIScrollView m_IconScrollView = null;
    public GameObject m_DragParentObj = null;

	public UISprite m_BGSprite = null;

    public GameObject m_FirstFixPosObj = null;
    public GameObject m_SecFixPosObj = null;

	/// <summary>
	/// Template icon that UIScrollViewEx copies; its local position is the grid origin.
	/// </summary>
	private GameObject	m_IconBakObj			= null;

    private List<UIItemFrame> m_IconScriptList = null;
    /// <summary>
    /// Shared by SetUpInfo, SetSpecialLetterBag, FixScaleAndPos and OnSetData; holds only rewards
    /// whose kind is not None.
    /// </summary>
    private List<RewardData> m_BagRewardList = null;

	/// <summary>
	/// Chooses whether the id in paramList[2] is read as a lucky bag id or as an item id.
	/// </summary>
	private bool m_IsLetterBag = false;

    public bool m_IsPress = false;
    /// <summary>
    /// Set when the press hits an open UIPropsItem or UIPropsEquip background, so using those
    /// popups does not close this one.
    /// </summary>
    public bool m_IsPressItem = false;
    public bool m_IsPressEquip = false;
    public float m_CountPressTime = 0f;

    Ray m_Ray;
    RaycastHit[] m_RayHits;

	bool m_IsSetPos = false;
	private Vector3 m_ShowPos = Vector3.zero;

    /// <summary>
    /// Builds icons and the scroll grid once; the fill methods depend on them.
    /// </summary>
    protected override void OnLoadComplete() {
        base.OnLoadComplete();

        Init();
    }

    /// <summary>
    /// paramList layout: [0] bool lucky-bag mode, [1] tip GameObject, [2] id as int, [3] bool fixed
    /// position, [4..6] x, y, z as ints.
    /// </summary>
    protected override void OnOpenUI(bool callByPrevius, params object[] paramList) {
        m_IsPress = false;
        m_CountPressTime = 0f;

		m_IsLetterBag = false;
        GameObject iTipObj = null;
        int iItemID = 0;
		if (paramList.Length >= 1) {
			m_IsLetterBag = (bool)paramList[0];
		}
        if (paramList.Length >= 2) {
            iTipObj = (GameObject)paramList[1];
        }
        
		if (paramList.Length >= 3) {
            iItemID = (int)paramList[2];
			if (m_IsLetterBag) {
				SetSpecialLetterBag((ushort)iItemID);
			}
			else {
				SetUpInfo((ushort)iItemID);
			}
        }

		// Without a fixed position the popup is placed relative to the tip object by
		// SetPropsHintPos.
		if (paramList.Length >= 4) {
			m_IsSetPos = (bool)paramList[3];
			m_ShowPos = new Vector3((int)paramList[4], (int)paramList[5], (int)paramList[6]);
		} else {
			m_IsSetPos = false;
			m_ShowPos = Vector3.zero;
		}

		Function.SetPropsHintPos(gameObject, iTipObj, m_IsSetPos, m_ShowPos);

        base.OnOpenUI(callByPrevius, paramList);
    }

    public void Init() {
        // Created before InitScrollViewEx, which reads its count (0 at this point).
        m_BagRewardList = new List<RewardData>();

        InitItemIcon();
        InitScrollViewEx();
    }

    private void InitItemIcon() {
        UIFrame iFrameScript = UIs.GetUI<UIFrame>();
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

		// The template is the only frame asked for with the first flag set; it is scaled to 0.8
		// under the drag parent.
		m_IconBakObj									= iFrameScript.GetItemFrameObj(true, false, false, false, false, false, false, false);
		m_IconBakObj.transform.parent					= m_DragParentObj.transform;
		m_IconBakObj.transform.localScale				= new Vector3(0.8f, 0.8f, 0.8f);
		m_IconBakObj.transform.localPosition			= new Vector3(ICON_POS_X, ICON_POS_Y, ITEM_POS_Z);
    }

    private void InitScrollViewEx() {
        m_IconScriptList = new List<UIItemFrame>();

        // Builds pooled item frames from the template, spaced 70 by 70, and registers OnSetData as
        // the fill callback; the frames are returned in m_IconScriptList.
        m_IconScrollViewEx.InitGetComponent<UIItemFrame>(
            ICON_SCALE_NUM,
            7,
            new Vector2(ICON_GAP_X, ICON_GAP_Y),
            m_IconBakObj.transform.localPosition,
            m_BagRewardList.Count, 
            m_IconBakObj.transform,
            OnSetData,
            ref m_IconScriptList);
    }

    private void Update() {
        if (Input.GetMouseButtonDown(0)) {
            m_IsPress = true;
            m_IsPressItem = false;
            m_IsPressEquip = false;

            m_Ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);     
            m_RayHits = Physics.RaycastAll(m_Ray, float.PositiveInfinity);
            // The loop does not stop at the first match, so one press can both cancel tracking and
            // mark a hit on another popup.
            for (int i = 0; i < m_RayHits.Length; i++) {
                if (m_RayHits[i].collider.gameObject.GetInstanceID() == m_BGSprite.gameObject.GetInstanceID()) {
                    m_IsPress = false;
                }

                // 按到道具資訊顯示
                if (UIs.Visible<UIPropsItem>() && m_RayHits[i].collider.gameObject.GetInstanceID() == UIs.GetUI<UIPropsItem>().m_BGObj.GetInstanceID()) {
                    // Checked only while that popup is visible, since its background object is
                    // read through UIs.
                    m_IsPressItem = true;
                }

                // 按到道具資訊顯示
                if (UIs.Visible<UIPropsEquip>() && m_RayHits[i].collider.gameObject.GetInstanceID() == UIs.GetUI<UIPropsEquip>().m_BGObj.GetInstanceID()) {
                    m_IsPressEquip = true;
                }
            }
        }

        if (m_IsPress) {
            m_CountPressTime += Time.deltaTime;
            if (Input.GetMouseButtonUp(0)) {
                // Only a short press that touched neither other popup closes this one; all flags
                // reset on release either way.
                if (m_CountPressTime < PRESS_TIME && !m_IsPressItem && !m_IsPressEquip) {
                    UIs.CloseUI<UIPropsFudai>();
                }

                m_IsPress = false;
                m_IsPressItem = false;
                m_IsPressEquip = false;
                m_CountPressTime = 0f;
            }
        }
    }

    public void SetUpInfo(ushort iItemID) {
		string iContentTitle = string.Empty;

        // Cleared first so an unknown id leaves an empty grid after RsInit.
        m_BagRewardList.Clear();

        ItemData iItemData;
        if (Singleton<Data>.Inst.itemData.TryGetValue(iItemID, out iItemData)) {
            m_ItemIconScript.SetCommonInfoItem(iItemID, false, 1);
            ItemUtil.SetItemLabelName(m_TitleLabel, iItemData);
            ItemUtil.SetItemLabelColor(m_TitleLabel, iItemData, true);
            m_NumLabel.text = string.Format(Text.Get(218), Singleton<Bag>.Inst.GetItemCount(iItemID));
            m_NumLabel.SetActive(true);

            // 販売
            if (iItemData.tradeSearchType != (uint)TradeSearchType.None) {
                m_SaleOrNotLabel.gameObject.SetActive(true);
                m_SaleOrNotLabel.text = Text.Get(700000u + (uint)iItemData.tradeSearchType);
            } else {
                m_SaleOrNotLabel.gameObject.SetActive(false);
            }

            m_ContentLabel.text = Text.Get(iItemData.description);

			// ListBagReward
			if (Singleton<Data>.Inst.luckyBagData.ContainsKey(iItemData.effects[0].kind)) {
                // The bag is looked up by the kind of the item's first effect, not by the item id.
                LuckyBagData iData = Singleton<Data>.Inst.luckyBagData[iItemData.effects[0].kind];

				for (int i = 0; i < iData.rewards.Length; ++i) {
					// None rewards are skipped, so the grid shows only real entries.
					if (iData.rewards[i].kind != ERewardKind.None) {
						m_BagRewardList.Add(iData.rewards[i]);
					}
				}

				// 名前修正
				if (iItemData.effects[0].value != 0) {
					// A nonzero first-effect value is treated as an item id; that item's name and
					// the bag's name fill format text 622033, followed by a line break.
					iContentTitle += string.Format(Text.Get(622033), Text.Get(Singleton<Data>.Inst.itemData[iItemData.effects[0].value].name),
						Text.Get(iItemData.name));
					iContentTitle += "\n";
				}

				// Adds the draw-one or get-all text; any other kind adds nothing.
				switch(iData.kind) {
				case ELuckyBag.DrawOne:
					iContentTitle += Text.Get(622031);
					break;
				case ELuckyBag.GetAll:
					iContentTitle += Text.Get(622032);
					break;
				}

				// Label
				m_ContentTitleLabel.text = iContentTitle;
            }

            // These four steps run in the same order in SetSpecialLetterBag: place the
            // description, set scrolling, size colliders, then resize the background.
            SetContentLabelPos();
            
            // ScrollView 可動設定
            SetScrollView();

            // Label
            SetLabelCollider();

            // 背景大小修正
            FixScaleAndPos();      
        }

        // Runs even when the id is not found; with an empty list, OnSetData hides every pooled
        // frame.
        m_IconScrollViewEx.RsInit(m_BagRewardList.Count);
    }

	/// <summary>
	/// Fills the popup straight from a lucky bag entry, with no item behind it, so owned count and
	/// sale label are hidden.
	/// </summary>
	public void SetSpecialLetterBag(ushort iLuckyBagID) {
		string iContentTitle = string.Empty;
		
		m_BagRewardList.Clear();
		
		LuckyBagData iLuckyBagData;
		if (Singleton<Data>.Inst.luckyBagData.TryGetValue(iLuckyBagID, out iLuckyBagData)) {
			// 特殊福袋用
			m_ItemIconScript.SetSpecialLetterBag();

			m_TitleLabel.text = Text.Get(iLuckyBagData.name);
			// Fixed black text with a white outline replaces the per-item colouring used by
			// SetUpInfo.
			m_TitleLabel.color = Color.black;
			m_TitleLabel.effectStyle = UILabel.Effect.Outline;
			m_TitleLabel.effectColor = Color.white;

			m_SaleOrNotLabel.gameObject.SetActive(false);
			m_NumLabel.SetActive(false);

			for (int i = 0; i < iLuckyBagData.rewards.Length; ++i) {
				if (iLuckyBagData.rewards[i].kind != ERewardKind.None) {
					m_BagRewardList.Add(iLuckyBagData.rewards[i]);
				}
			}

			switch(iLuckyBagData.kind) {
			case ELuckyBag.DrawOne:
				iContentTitle += Text.Get(622031);
				break;
			case ELuckyBag.GetAll:
				iContentTitle += Text.Get(622032);
				break;
			}

			m_ContentTitleLabel.text = iContentTitle;
			// The description is always text 440001 in this mode.
			m_ContentLabel.text = Text.Get(440001);

			// Content
			SetContentLabelPos();

			// ScrollView 可動設定
			SetScrollView();
			
			// Label
			SetLabelCollider();
			
			// 背景大小修正
			FixScaleAndPos();      
		}
		
		m_IconScrollViewEx.RsInit(m_BagRewardList.Count);
	}

    private void SetScrollView() {
        // Scrolling is on only when description plus title exceed 75 high.
        m_ContentScrollView.enabled = m_ContentLabel.height + m_ContentTitleLabel.height > SCROLL_VIEW_HEIGHT;
        SpringPanel iSpringPanel = SpringPanel.Begin(m_ContentScrollView.gameObject, Vector3.zero, 13f);
        iSpringPanel.strength = 8;
    }

    private void SetContentLabelPos() {
        // Stacks the description right under the title: title y minus title height.
        m_ContentLabel.transform.localPosition = new Vector3(m_ContentLabel.transform.localPosition.x,
                                                            m_ContentTitleLabel.transform.localPosition.y - m_ContentTitleLabel.height,
                                                            m_ContentLabel.transform.localPosition.z);
    }

    private void SetLabelCollider() {
        // Content box center is (width / 2, -height / 2); for 200 by 50 that is (100, -25). The
        // title box is centered at x 0.
        m_ContentLabel.GetComponent<BoxCollider>().size = new Vector3(m_ContentLabel.width, m_ContentLabel.height, 0);
        m_ContentLabel.GetComponent<BoxCollider>().center = new Vector3(m_ContentLabel.width / 2, m_ContentLabel.height / 2 * -1, 0);

        m_ContentTitleLabel.GetComponent<BoxCollider>().size = new Vector3(m_ContentTitleLabel.width, m_ContentTitleLabel.height, 0);
        m_ContentTitleLabel.GetComponent<BoxCollider>().center = new Vector3(0, m_ContentTitleLabel.height / 2 * -1, 0);
    }

    private void FixScaleAndPos() {
        // Both reductions apply independently: short text (e.g. 30 + 20 < 55) and 4 rewards give
        // 486 - 40 - 80 = 366.
        int iHeight = ORIGINAL_BG_HEIGHT;
        if (m_ContentLabel.height + m_ContentTitleLabel.height < CONTENT_SCALE_HEIGHT) {
            m_FirstFixPosObj.transform.localPosition = new Vector3(0, FIRST_FIX_POS_Y, 0);
            iHeight -= FIRST_FIX_POS_Y;
        } else {
            m_FirstFixPosObj.transform.localPosition = Vector3.zero;
        }

        if (m_BagRewardList.Count <= ICON_SCALE_NUM) {
            m_SecFixPosObj.transform.localPosition = new Vector3(0, SEC_FIX_POS_Y, 0);
            iHeight -= SEC_FIX_POS_Y;
        } else {
            m_SecFixPosObj.transform.localPosition = Vector3.zero;
        }

        m_BGSprite.height = iHeight;
        // Collider is refreshed after the height change so taps match the new background.
        m_BGSprite.ResizeCollider();
    }

    public void OnSetData(int iDataIndex, int iObjIndex) {
        // The grid may ask for slots past the reward count; those frames are hidden rather than
        // filled.
        if (iDataIndex < m_BagRewardList.Count) {
            m_IconScriptList[iObjIndex].SetHintLuckBagIcon(m_BagRewardList[iDataIndex], m_IconScrollView);
            m_IconScriptList[iObjIndex].SetActive(true);
        } else {
            m_IconScriptList[iObjIndex].SetActive(false);
        }
    }
}
