/*
 * Drives one item slot in the NGUI item and bag screens: it draws an item's icon, rarity frame,
 * scrap overlay, count, level, stars, seal, mask and VIP tag from the item table, and wires click
 * handlers. The public Set* entry points each feed an id into SetCommonInfoItem, which resolves
 * the id into m_ItemData and m_ItemID that the later drawing steps and click handlers read.
 * Clicking opens a hint popup chosen by the item's hint type. When a continuous-select panel is
 * assigned, holding the frame or its button steps a selection count up or down on a timer and
 * reports each step through m_Callback. Equipment slots also toggle named particle children under
 * m_EquipmentIconSprite by rarity and upgrade state.
 */
using UnityEngine;

//角色物件介面的物品背包框架
public class UIItemFrame : MonoBehaviour
{
    /// <summary>
    /// Receives this frame; stored by SetFashion and invoked after each continuous-selection step
    /// and by OnWarriorItemClicked.
    /// </summary>
    public delegate void CheckCallback(UIItemFrame iUIItemFrame); //UIWarrior時做為主角、鍛造互相點擊的批次選取回call

    ItemData m_ItemData;  //物品資料
    /// <summary>
    /// Set only by SetHintLuckBagIcon and never cleared here, so a reused frame keeps lucky-bag
    /// popup behaviour in OnItemClicked.
    /// </summary>
    bool m_IsFromFudai;
    /// <summary>
    /// Passed with m_HintPos to the hint popups; the three position components are truncated to int
    /// before being sent.
    /// </summary>
    public bool m_IsSetHintPos = false;
    public Vector3 m_HintPos = Vector3.zero;

    CheckCallback m_Callback;

    public UISprite m_FrameColorSprite;		//底框資料
    public UISprite m_ItemIconSprite;		//物品圖示
    public UISprite m_HeroIconSprite;		//英雄圖示
    public Transform m_EquipmentIconSprite;	//裝備物件
    public Animation m_SealAni;				//封印物件
    public UILabel m_ItemNumLabel;		    //物品數量
    public GameObject m_EquipLV;			//裝備物件星星數量
    public UILabel m_EquipStar;				//裝備星星數
    public UISprite m_BrokenSprite;         //裂痕
    public GameObject m_MaskObj;            //遮罩物件
    public GameObject m_VIPObj;             //VIP物件
    public UILabel m_VIPLabel;              //VIPo文字
    public UIDragScrollView m_DragScrollView;   //拖曳物件
    public GameObject m_SelectObj;          //選中物件
    public GameObject m_BluePrintObj;       //藍圖物件
    public UISprite m_BluePrintIconScpite;  //藍圖物件
    /// <summary>
    /// Written by SetWarriorEquipInfo together with m_Index, which is forced to 0 when the warrior
    /// id is 0.
    /// </summary>
    public ushort m_WarriorID;              //進設備物件用的角色dentity
    public int m_Index;                     //設備物件在裝備免額的位子
    public UISprite m_IndianaMask;    //夷地物品Ｉｃｏｎ
    public GameObject m_LVObj;
    public UILabel m_LVLabel;
    public UISprite m_LVBGSprite;

    /// <summary>
    /// Rarity last applied by SetFrameColor; SetWarriorEquipInfo resets it to White before
    /// redrawing.
    /// </summary>
    public EItemColor m_Color;

    /// <summary>
    /// SetLevel picks the wider background for three-digit levels; LV_MAX caps the text at three
    /// digits.
    /// </summary>
    private const int LV_BG_TWODIGITS_WIDTH = 29;
    private const int LV_BG_THREEDIGITS_WIDTH = 37;
    private const int LV_MAX = 999;

    /// <summary>
    /// 物品 Id
    /// </summary>
    public ushort ItemID
    {
        get
        {
            return m_ItemID;
        }
    }

    /// <summary>
    /// Becomes 0 whenever SetItemID cannot find the id, and OnItemClicked and OnWarriorItemClicked
    /// ignore clicks while it is 0.
    /// </summary>
    private ushort m_ItemID;

    public Vector2 BackgroundSize
    {
        // Looks up the "Sprite_BG" child on every read, so that child must exist whenever this is
        // used.
        get
        {
            Vector2 local_size = this.FindChild("Sprite_BG").GetComponent<UISprite>().localSize;
            return local_size;
        }
    }

    /// <summary> Scales the frame so its background covers the sprite that marks its place. </summary>
    public void AdjustToSize(UISprite iSprite)
    {
        // Worked example: background 100x100, target sprite 80x120 and scale (1,1,1) give scale
        // (0.8,1.2,1); the z scale is kept, and a zero background dimension would divide by zero.
        Vector2 bgSize = BackgroundSize;
        Vector2 size = iSprite.localSize;
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(scale.x * size.x / bgSize.x, scale.y * size.y / bgSize.y, scale.z);
    }

    /// <summary>
    /// MaterialData
    /// </summary>
    public MaterialData m_MaterialData
    {
        get;
        set;
    }

    /// <summary>
    /// 將所有資訊隱藏
    /// </summary>
    void ResetAllInfo()
    {
        // Hides the visual parts but leaves m_ItemID and m_ItemData as they were; the
        // unconditional lines expect those references to be assigned, while the rest are
        // null-checked.
        m_FrameColorSprite.gameObject.SetActive(false);
        m_ItemIconSprite.gameObject.SetActive(false);
        m_HeroIconSprite.gameObject.SetActive(false);
        Extension.SetActive(m_BrokenSprite, false);
        m_BluePrintObj.SetActive(false);
        Extension.SetActive(m_IndianaMask, false);
        m_LVObj.SetActive(false);
        if (m_ItemNumLabel != null)
        {
            Extension.SetActive(m_ItemNumLabel, false);
        }
        if (m_EquipmentIconSprite != null)
        {
            m_EquipmentIconSprite.gameObject.SetActive(false);
        }
        if (m_SealAni != null)
        {
            m_SealAni.gameObject.SetActive(false);
            // After this, the seal animation stays disabled until PlaySealAni re-enables it.
            m_SealAni.enabled = false;  //舊版程式遺留 : 避免某些情況下,Mask 不會被佈差在Seal 後面
        }
        if (m_EquipLV != null)
        {
            m_EquipLV.SetActive(false);
        }
        if (m_MaskObj != null)
        {
            m_MaskObj.SetActive(false);
        }
        if (m_VIPObj != null)
        {
            m_VIPObj.SetActive(false);
        }
        if (m_SelectObj != null)
        {
            m_SelectObj.SetActive(false);
        }
    }

    /// <summary>
    /// m_GoleParticle and m_PurpleParticle are filled only by InitEquipParticleObj, so
    /// EquipFrameParticleControl needs that call first.
    /// </summary>
    GameObject[] m_ParticleAry;
    GameObject m_GoleParticle;
    GameObject m_PurpleParticle;
    GameObject m_PluseParticle;
    GameObject m_UpgradParticle;

    /// <summary>
    /// Resolves the gold and purple particle children by name and rescales them; the sizes are
    /// multiplied in place, so calling twice with 0.5 leaves them at 0.25 of the original.
    /// </summary>
    public void InitEquipParticleObj(float iScail = 1.0f)
    {
        if (m_EquipmentIconSprite == null)
        {
            return;
        }
        m_ParticleAry = new GameObject[m_EquipmentIconSprite.transform.childCount];
        m_GoleParticle = m_EquipmentIconSprite.FindChild("PARTICLE_05035").gameObject;
        m_PurpleParticle = m_EquipmentIconSprite.FindChild("PARTICLE_05034").gameObject;

        SetParticleSize(m_GoleParticle, iScail);
        SetParticleSize(m_PurpleParticle, iScail);
    }

    private void SetParticleSize(GameObject iParticleObj, float iScail)
    {
        ParticleSystem tParticleSys;
        GameObject tChildPartcle;
        // Only direct children of the particle object are scaled, and each is expected to carry a
        // ParticleSystem.
        for (int i = 0; i < iParticleObj.transform.childCount; i++)
        {
            tChildPartcle = iParticleObj.transform.GetChild(i).gameObject;
            tParticleSys = tChildPartcle.GetComponent<ParticleSystem>();
            tParticleSys.startSize *= iScail;
        }
    }

    /// <summary>
    /// Known ids show the equipment icon and light at most one rarity effect; unknown ids hide the
    /// icon.
    /// </summary>
    public void EquipFrameParticleControl(ushort iItemId)
    {
        if (m_EquipmentIconSprite == null)
        {
            return;
        }

        //全部物品先MapOn裝備物件形狀,失去裝備就OFF掉
        m_GoleParticle.SetActive(false);
        m_PurpleParticle.SetActive(false);

        if (Singleton<Data>.Inst.itemData.ContainsKey(iItemId))
        {
            m_EquipmentIconSprite.SetActive(true);
            switch (Singleton<Data>.Inst.itemData[iItemId].color)
            {
                case EItemColor.Purple:
                    m_PurpleParticle.SetActive(true);
                    break;
                case EItemColor.Gold:
                // Gold and GoldOne share the gold effect.
                case EItemColor.GoldOne:
                    m_GoleParticle.SetActive(true);
                    break;
                default:
                    break;
            }
        }
        else
        {
            m_EquipmentIconSprite.SetActive(false);
        }
    }

    //設定與收尋點擊物件
    void SetClickEvent()
    {
        // A handler is added only when onClick is empty, so whichever handler is registered first
        // stays; a frame already wired to OnWarriorItemClicked will not get OnItemClicked here.
        if (UIEventListener.Get(gameObject).onClick == null)
        {
            UIEventListener.Get(gameObject).onClick += OnItemClicked;
        }
    }

    //設定連續收尋點擊物件
    void SetContinuousClickEvent()
    {
        // The frame itself and m_Select_Button share OnClick_Press; OnClick_Press tells them apart
        // by the pressed object to choose add or subtract.
        if (UIEventListener.Get(gameObject).onPress == null)
        {
            UIEventListener.Get(gameObject).onPress += OnClick_Press;
        }
        if (UIEventListener.Get(m_Select_Button.gameObject).onPress == null)
        {
            UIEventListener.Get(m_Select_Button.gameObject).onPress += OnClick_Press;
        }
    }


    //點擊顯示物件
    void OnItemClicked(GameObject iObj)
    {
        if (m_ItemID == 0)
            return;

        // Set on release after a held press produced repeating steps, so the click that ends a
        // long press is swallowed once instead of opening a hint.
        if (Is_Select_OneBool)
        {
            Is_Select_OneBool = false;
            return;
        }

        switch (ItemUtil.GetPropsType(m_ItemData))
        {
            case EPropsHintType.LuckyBag:
                if (m_IsFromFudai)
                {
                    // Each popup is closed before being reopened so it is rebuilt with this
                    // frame's object and item id.
                    UIs.CloseUI<UIPropsItem>();
                    UIs.OpenUI<UIPropsItem>(new object[] { iObj, (int)m_ItemID });
                }
                else
                {
                    UIs.CloseUI<UIPropsEquip>();
                    UIs.CloseUI<UIPropsItem>();
                    UIs.CloseUI<UIPropsFudai>();
                    // When the frame is not inside a lucky-bag popup, the equip and item popups
                    // are closed too, so only the lucky-bag popup remains; its first argument is
                    // false here.
                    UIs.OpenUI<UIPropsFudai>(new object[] { false, iObj, (int)m_ItemID, m_IsSetHintPos, (int)m_HintPos.x, (int)m_HintPos.y, (int)m_HintPos.z });
                }
                break;
            case EPropsHintType.Equip:
                // Inside a lucky-bag popup, the lucky-bag popup is left open and the equip hint
                // opens alongside it.
                if (!m_IsFromFudai)
                {
                    UIs.CloseUI<UIPropsFudai>();
                }
                UIs.CloseUI<UIPropsEquip>();
                UIs.OpenUI<UIPropsEquip>(new object[] { iObj, (int)m_ItemID, m_IsSetHintPos, (int)m_HintPos.x, (int)m_HintPos.y, (int)m_HintPos.z });
                break;
            case EPropsHintType.Item:
                if (!m_IsFromFudai)
                {
                    UIs.CloseUI<UIPropsFudai>();
                }
                UIs.CloseUI<UIPropsItem>();
                UIs.OpenUI<UIPropsItem>(new object[] { iObj, (int)m_ItemID, m_IsSetHintPos, (int)m_HintPos.x, (int)m_HintPos.y, (int)m_HintPos.z });
                break;
        }

        // When the obtain screen is showing, it is told which frame was clicked so it can mark the
        // selection.
        if (UIs.Visible<UIObtain>())//用來判斷有沒有可以收穫頁面
        {
            UIs.GetUI<UIObtain>().m_SelectItem = this;
            UIs.GetUI<UIObtain>().SelectFrameController(this);
        }
    }

    #region 連續點擊
    public void OnClick_ContinuousItemClicked(EOnClickState iEOnClickState)
    {
        // The maximum comes from the count label's text, which must hold a plain integer;
        // SetCommonInfoItem keeps the real count there when a continuous panel exists.
        int tMaxNun = int.Parse(m_ItemNumLabel.text);
        bool tIsCanCduChangeNumber = false;

        // The step counts only if the pointer is within 10 pixels on both axes of the press point:
        // a press at (100,200) with the pointer now at (108,195) passes, while (111,200) does not.
        if (Input.mousePosition.x >= m_MousPos.x - 10.0f)
            if (Input.mousePosition.x <= m_MousPos.x + 10.0f)
                if (Input.mousePosition.y >= m_MousPos.y - 10.0f)
                    if (Input.mousePosition.y <= m_MousPos.y + 10.0f)
                        tIsCanCduChangeNumber = true;

        if (!tIsCanCduChangeNumber)
            return;

        // At the maximum an add step does nothing, and the callback is not called.
        if (m_Select_Nun == tMaxNun && m_OnClickState == EOnClickState.Addition)
        {
            return;
        }

        switch (m_OnClickState)
        {
            case EOnClickState.Addition:
                // Worked example with max 5: counts 3 and 4 become 4 and 5; a subtract from 1 goes
                // to 0 and never below.
                m_Select_Nun = (m_Select_Nun >= tMaxNun) ? tMaxNun : m_Select_Nun + 1;
                break;
            case EOnClickState.Subtraction:
                m_Select_Nun = (m_Select_Nun <= 0) ? 0 : m_Select_Nun - 1;
                break;
            default:
                break;
        }

        // Reaching either end stops the repeating timer and clears the press point, so holding
        // past the limit makes no further steps.
        if (m_Select_Nun == 0 || m_Select_Nun == tMaxNun)
        {
            Is_Select_Bool = false;
            CancelInvoke("InvokeRepeatingOnClick");
            m_MousPos = Vector3.zero;
        }

        // A nonzero selection swaps the plain count for the selection panel; at 0 the count comes
        // back only for stacks larger than 1.
        if (m_Select_Nun > 0 && m_Select_Nun <= tMaxNun)
        {
            Extension.SetActive(m_ItemNumLabel, false);
            m_SelectContinuous.SetActive(true);
        }
        else
        {
            m_SelectContinuous.SetActive(false);
            if (tMaxNun > 1)
            {
                Extension.SetActive(m_ItemNumLabel, true);
            }
        }

        // Shown as "selected/total", for example "2/5".
        m_Select_NunLabel.text = m_Select_Nun + "/" + m_ItemNumLabel.text;

        if (m_Callback != null)
        {
            m_Callback(GetComponent<UIItemFrame>());
        }
    }
    #endregion

    #region 設定物件種類
    //設置成空
    public void SetEmpty()
    {
        // Turns off every direct child, then turns the "Sprite_BG" background back on, leaving an
        // empty slot; m_ItemData is not cleared.
        int tChildCount = this.transform.childCount;
        Transform tObjectTransform = this.transform;
        for (int i = 0; i < tChildCount; ++i)
            tObjectTransform.GetChild(i).gameObject.SetActive(false);
        m_ItemID = 0;
        Extension.SetActive(tObjectTransform.Find("Sprite_BG"), true);
    }

    //設定不明實物的物件
    private void SetLevel(ushort iLV)
    {
        // Levels above 999 are drawn as 999. Examples: 45 uses width 29, 120 uses 37, and 1500 is
        // clamped to 999 and uses 37.
        if (iLV > LV_MAX) iLV = LV_MAX;
        if (iLV.ToString().Length > 2)
        {
            m_LVBGSprite.width = LV_BG_THREEDIGITS_WIDTH;
        }
        else
        {
            m_LVBGSprite.width = LV_BG_TWODIGITS_WIDTH;
        }
        m_LVLabel.text = (iLV).ToString();
        m_LVObj.SetActive(true);
    }

    //設定實物角色裝甲點擊物件
    private void OnWarriorItemClicked(GameObject iObj)
    {
        // Expects m_Callback to have been supplied through SetFashion before the frame can be
        // clicked.
        if (m_ItemID == 0)
            return;

        SetSelect(true);
        m_Callback(GetComponent<UIItemFrame>());
    }

    //設定物件
    private void SetItemID(ushort iItemID)
    {
        // On a miss TryGetValue leaves m_ItemData at its default and m_ItemID is set to 0.
        if (Singleton<Data>.Inst.itemData.TryGetValue(iItemID, out m_ItemData))
        {
            m_ItemID = iItemID;
        }
        else
        {
            m_ItemID = 0;
        }
    }

    //設定底版底色
    //賦予白色的東西原來的顏色
    private void SetFrameColor()
    {
        m_FrameColorSprite.gameObject.SetActive(true);
        // White uses plain white; any other rarity indexes Consts.Unity_Rare_ColorAy by the enum's
        // byte value.
        if (m_ItemData.color == EItemColor.White)
        {
            m_FrameColorSprite.color = Color.white;
        }
        else
        {
            m_FrameColorSprite.color = Consts.Unity_Rare_ColorAy[(byte)m_ItemData.color];
        }
        m_Color = m_ItemData.color;
    }

    //設定Ｉｃｏｎ
    private void SetItemIcon()
    {
        m_ItemIconSprite.gameObject.SetActive(false);
        m_HeroIconSprite.gameObject.SetActive(false);

        m_BluePrintObj.SetActive(false);

        // Hero, hero order and hero order scrap items use the hero icon sprite; blueprints use the
        // blueprint object; everything else uses the item icon. Exactly one of the three is shown.
        if (m_ItemData.kind == EItem.HeroOrderScrap
            || m_ItemData.kind == EItem.HeroOrder
            || m_ItemData.kind == EItem.Hero)
        {
            m_HeroIconSprite.spriteName = m_ItemData.icon.ToString();
            m_HeroIconSprite.gameObject.SetActive(true);
        }
        else if (ItemUtil.IsBluePrint(m_ItemData))
        {
            m_BluePrintIconScpite.spriteName = string.Format("{0:00000}", m_ItemData.icon.ToString());
            m_BluePrintObj.SetActive(true);
        }
        else
        {
            m_ItemIconSprite.spriteName = string.Format("{0:00000}", m_ItemData.icon.ToString());
            m_ItemIconSprite.gameObject.SetActive(true);
        }
    }

    //設定信件中的禮包物件
    private void SetLetterBagItemIcon()
    {
        // Uses a fixed sprite name and does not touch m_ItemID or m_ItemData.
        m_ItemIconSprite.spriteName = string.Format("{0:00000}", 3063.ToString());
        m_ItemIconSprite.gameObject.SetActive(true);
    }

    //設定封印物件
    private void SetSeal(bool iIsShow)
    {
        if (m_SealAni == null) return;
        m_SealAni.gameObject.SetActive(iIsShow);
    }

    public void PlaySealAni()
    {
        if (m_SealAni == null) return;
        // The object is turned off, then on again with playAutomatically set, so the seal
        // animation starts over; the mask is shown with it.
        m_SealAni.gameObject.SetActive(false);
        m_SealAni.playAutomatically = true;
        m_SealAni.enabled = true;
        m_SealAni.gameObject.SetActive(true);
        SetMask(true);
    }

    //設定數量
    private void SetItemNum(uint iNum)
    {
        // Always shows the label, even for a count of 0 or 1; callers that want it hidden call
        // ColseShowNum afterwards.
        if (m_ItemNumLabel == null) return;
        m_ItemNumLabel.gameObject.SetActive(true);
        m_ItemNumLabel.text = iNum.ToString();
    }

    private void ChangeNumColor(Color iColor)
    {
        if (m_ItemNumLabel == null) return;
        m_ItemNumLabel.color = iColor;
    }

    //設置數字用X ABC,直接排列
    private void SetItemNumWithX(int iNum)
    {
        if (m_ItemNumLabel == null) return;
        m_ItemNumLabel.gameObject.SetActive(true);
        // Produces text such as "X5"; OnClick_ContinuousItemClicked parses this label, so this
        // form should not be combined with a continuous panel.
        m_ItemNumLabel.text = string.Format("X{0}", iNum.ToString());
    }

    //設定等級與星星數量
    private void SetEquipInfo(int iLV, int iEnchanting)
    {
        if (m_LVObj != null)
        {
            // A level of 0 hides the level badge and an enchant value of 0 hides the star badge;
            // each badge is skipped when its object is not assigned.
            if (iLV == 0)
            {
                m_LVObj.SetActive(false);
            }
            else
            {
                SetLevel((ushort)iLV);
            }
        }

        if (m_EquipLV != null)
        {
            if (iEnchanting == 0)
            {
                m_EquipLV.SetActive(false);
            }
            else
            {
                m_EquipLV.SetActive(true);
                m_EquipStar.text = iEnchanting.ToString();
            }
        }
    }

    //設定殘破物件
    //賦予白色的東西原來的顏色
    private void SetBrokenItem()
    {
        // The crack overlay appears only for scrap kinds and takes the same tint as the frame.
        Extension.SetActive(m_BrokenSprite, ItemUtil.IsScrap(m_ItemData.kind));
        if (m_ItemData.color == EItemColor.White)
        {
            m_BrokenSprite.color = Color.white;
        }
        else
        {
            m_BrokenSprite.color = Consts.Unity_Rare_ColorAy[(byte)m_ItemData.color];
        }
        
    }

    //設定封印物件
    private void SetMask(bool iIsMask)
    {
        if (m_MaskObj == null) return;
        m_MaskObj.SetActive(iIsMask);
    }

    //設定ＶＩＰ
    private void SetVIP(byte iVIP)
    {
        if (m_VIPObj == null) return;
        // The VIP level is inserted into the localized format string returned by Text.Get.
        m_VIPLabel.text = string.Format(Text.Get(146), iVIP);
        m_VIPObj.SetActive(true);
    }

    //設定拖曳的物件
    private void SetDragScrollView(UIScrollView iScrollView)
    {
        // Only the first scroll view sticks; later calls with a different scroll view are ignored.
        if (m_DragScrollView.scrollView == null)
        {
            m_DragScrollView.scrollView = iScrollView;
        }
    }

    //設定夷地偽裝物件
    private void SetIndianaMask(bool iIsMask)
    {
        // Only the listed rare words set a sprite name; for any other rare word the mask is shown
        // with whatever sprite it had before.
        Extension.SetActive(m_IndianaMask, iIsMask);
        if (iIsMask)
        {
			//四星
			switch (m_ItemData.rareWord)
			{
			case (byte)ERareWord.O:
				m_IndianaMask.spriteName = "3130";
				break;
			case (byte)ERareWord.P:
				m_IndianaMask.spriteName = "3131";
				break;
			//五星
			case (byte)ERareWord.A:
				m_IndianaMask.spriteName = "3132";
				break;
			case (byte)ERareWord.D:
				m_IndianaMask.spriteName = "3133";
				break;
			case (byte)ERareWord.X:
				m_IndianaMask.spriteName = "3134";
				break;
			default:
				break;
			}
        }

    }

    //設定選中物件
    public void SetSelect(bool iIsSelect)
    {
        if (m_SelectObj == null) return;
        m_SelectObj.SetActive(iIsSelect);
    }

    #endregion

    [SerializeField]
    UILabel m_Label_ID;

    public GameObject m_SelectContinuous;
    public UILabel m_Select_NunLabel;
    public UIButton m_Select_Button;
    public int m_Select_Nun = 0;
    public EOnClickState m_OnClickState;
    public Vector3 m_MousPos;
    /// <summary>
    /// True between press and release; InvokeRepeatingOnClick steps only while it is set.
    /// </summary>
    bool Is_Select_Bool = false;
    bool Is_Select_OneBool = false;     //防止物品icon點擊顯示提示框不經意加數目
    /// <summary>
    /// Set when at least one timed repeat step ran during the current press; on release this turns
    /// into Is_Select_OneBool.
    /// </summary>
    bool Is_Select_OnBool = false;     //防止物品icon點擊顯示提示框不經意加數目

    #region 通用Function
    /// <summary>
    /// 通用道具設定 - iItemNum == 0 為不會顯示
    /// </summary>
    /// <param name="iItemID"></param>
    /// <param name="iItemNum"></param>
    /// <param name="iIsShowHint"></param>
    public void SetCommonInfoItem(ushort iItemID, bool iIsShowHint = false, uint iItemNum = 1)
    {
        // Id 0 clears the frame and returns early; a nonzero id goes on to draw icon, scrap
        // overlay and frame from m_ItemData, so it is expected to exist in the item table.
        if (iItemID == 0)
        {
            SetItemID(iItemID);
            ResetAllInfo();
            return;
        }

        SetItemID(iItemID);
        SetItemIcon();
        SetBrokenItem();
        SetFrameColor();


        if (iIsShowHint)
        {
            SetClickEvent();
        }


        // Counts of 0 or 1 hide the label. With a continuous panel the real count is still written
        // so it can be parsed as the selection maximum; without one "0" is stored.
        if (iItemNum <= 1)
        {
            if (m_ItemNumLabel != null)
            {
                Extension.SetActive(m_ItemNumLabel, false);
                if (m_SelectContinuous != null)
                {
                    m_ItemNumLabel.text = iItemNum.ToString();
                }
                else
                {
                    m_ItemNumLabel.text = 0.ToString();
                }
            }
        }
        else
        {
            SetItemNum(iItemNum);
        }

        if (m_SelectContinuous != null)
        {
            // Three display states: a single item with nothing selected shows neither label, a
            // stack with nothing selected shows the count, and any selection shows the selection
            // panel.
            if (int.Parse(m_ItemNumLabel.text) <= 1 && m_Select_Nun == 0)
            {
                Extension.SetActive(m_ItemNumLabel, false);
                m_SelectContinuous.SetActive(false);
            }
            else
            {
                if (m_Select_Nun == 0)
                {
                    Extension.SetActive(m_ItemNumLabel, true);
                    m_SelectContinuous.SetActive(false);
                }
                else
                {
                    Extension.SetActive(m_ItemNumLabel, false);
                    m_SelectContinuous.SetActive(true);
                }
            }

            SetContinuousClickEvent();
        }

        //夷地偽裝物件設定
        bool IsShowIndiana = Query_IsIndianaShardItem(iItemID);
        // The mask is refreshed on every call, so capture-scrap items get it and all others lose
        // it.
        SetIndianaMask(IsShowIndiana);
    }

    //設定任務必要物品
    public void SetNeedGem(ushort iItemID, bool iIsShowHint = false, uint iItemNum = 1, bool iIsCanUpgrad = false)
    {
        if (iItemID == 0)
        {
            SetItemID(iItemID);
            ResetAllInfo();
            return;
        }

        SetItemID(iItemID);
        SetItemIcon();
        SetBrokenItem();
        SetFrameColor();

        if (iIsShowHint)
        {
            SetClickEvent();
        }

        // Unlike SetCommonInfoItem this keeps no hidden count; the count color (green when it can
        // be upgraded, red otherwise) is applied even when the label is hidden.
        if (iItemNum <= 1)
        {
            if (m_ItemNumLabel != null)
            {
                Extension.SetActive(m_ItemNumLabel, false);
            }
        }
        else
        {
            SetItemNum(iItemNum);
        }

        if (iIsCanUpgrad)
        {
            ChangeNumColor(Color.green);
        }
        else
        {
            ChangeNumColor(Color.red);
        }
    }

    //設定裝備道具 - 圖示,數量1 , 無狀態 need by 裝備拖曳
    public void SetEquipItem(ushort iItemID)
    {
        // Ids that are missing from the table or are not equipment leave the frame unchanged.
        if (Singleton<Data>.Inst.itemData.ContainsKey(iItemID))
        {
            ItemData el_TmpItemData = Singleton<Data>.Inst.itemData[iItemID];
            if (ItemUtil.IsEquip(el_TmpItemData))
            {
                SetCommonInfoItem(iItemID, false, 1);
                EquipFrameParticleControl(iItemID);
            }
        }
    }

    //有物品 提示框 限時登入 需要 vip檢查 設物品ui 登入牆系統
    public void SetLoginAwardInfo(ushort iLoginAwardID, bool iIsSeal, UIScrollView iScrollView)
    {
        // The frame is cleared first, so a reward id missing from the login table leaves an empty
        // slot.
        ResetAllInfo();
        LoginRewareData tTmpLoginAwardData;
        if (Singleton<Data>.Inst.loginRewareData.TryGetValue(iLoginAwardID, out tTmpLoginAwardData))
        {
            SetCommonInfoItem(tTmpLoginAwardData.rewardData.itemId, true);
            SetSeal(iIsSeal);
            SetMask(iIsSeal);
            // The reward's stack count replaces the count set by SetCommonInfoItem and is always
            // shown, even for 1.
            SetItemNum(tTmpLoginAwardData.rewardData.stackCount);

            if (tTmpLoginAwardData.vipLevel != 0)
            {
                SetVIP(tTmpLoginAwardData.vipLevel);
            }

            SetDragScrollView(iScrollView);
        }
    }

    /// <summary>
    /// 無任何資訊
    /// </summary>
    public void ResetLeetterItem()
    {
        // Clears the item, then shows "0" in the count label.
        SetCommonInfoItem(0, false, 1);
        SetItemNum(0);
    }

    //設定信件物品,有提示框
    public void SetLetterItemInfo(RewardData iMailItem)
    {
        ushort el_item_id = 0;
        el_item_id = iMailItem.itemId;

        SetCommonInfoItem(el_item_id, true);
        SetItemNum(iMailItem.stackCount);

        // A stack count of 0 hides the label that SetItemNum just showed.
        if (0 == iMailItem.stackCount)
        {
            ColseShowNum();
        }
    }

    //設定戰役資訊
    public void SetStageInfoItem(StageTresure iTresure)
    {
        SetCommonInfoItem((ushort)iTresure.m_ID, true);
        // The whole frame is hidden when the treasure id is 0.
        gameObject.SetActive(!(iTresure.m_ID == 0));
    }

    //修改成不讓道具隱藏的
    public void SetAwardItem(RewardData iData)
    {
        gameObject.SetActive(true);
        this.SetCommonInfoItem(iData.itemId, true, 1);
        // The count is read from the second element of parameters, not from stackCount.
        this.SetItemNum(iData.parameters[1]);
    }

    //設定背包物件 - 圖示,物品數量,帶提示框 need by背包
    public void SetBagItem(MyBagItem iBagItem, UIScrollView iScrollView)
    {
        SetCommonInfoItem(iBagItem.item.itemId, false);
        SetItemNum(iBagItem.item.stackCount);
        SetDragScrollView(iScrollView);
    }

    //設定福袋 - 圖示,私掠有效期限,帶提示框 need by福袋私掠
    public void SetHintLuckBagIcon(RewardData iData, UIScrollView iScrollView)
    {
        SetDragScrollView(iScrollView);
        SetCommonInfoItem(iData.itemId, false);
        SetItemNum(iData.stackCount);
        // Marks the frame as living inside a lucky-bag popup; see OnItemClicked for the effect.
        // The click handler is added even though SetCommonInfoItem was called without hints.
        m_IsFromFudai = true;
        SetClickEvent();
    }

    //設定商城物品 - 圖示,商品獲得數量 ,帶提示框 need by各商店檢查
    public void SetMallItemIcon(MallData iMallData)
    {
        SetCommonInfoItem((ushort)iMallData.itemId, true);
        SetItemNum(iMallData.itemNum);
    }

    /// <summary>
    /// 英雄裝備
    /// </summary>
    /// <param name="iWarriorID">英雄ＩＤ</param>
    /// <param name="iItemID">裝備內的物品ＩＤ</param>
    /// <param name="iIndex">裝備在英雄的哪個裝備位置</param>
    /// <param name="iProposal">是否提示(箭頭)</param>
    /// <param name="iClickEvent">點擊打開裝備界面</param>
    public void SetWarriorEquipInfo(ushort iWarriorID = 0, ushort iItemID = 0,
        int iIndex = 0, bool iProposal = false, bool iClickEvent = true, byte ClassEffects = 0)
    {
        // Frames without an equipment container are left unchanged.
        if (m_EquipmentIconSprite == null)
        {
            return;
        }

        if (m_LVObj != null)
        {
            m_LVObj.SetActive(false);
        }

        if (m_EquipLV != null)
        {
            m_EquipLV.SetActive(false);
        }

        m_Color = EItemColor.White;
        ItemData el_TmpItemData;

        // Runs only when the warrior exists and iIndex is nonzero; iIndex is 1-based, so slot 1
        // reads bag entry 0.
        if (Singleton<Warrior>.Inst.GetWarriorIndex(iWarriorID) != 0 && iIndex != 0)
        {
            WarriorBagData el_equipData = Singleton<Warrior>.Inst.GetWarriorBag
            (Singleton<Warrior>.Inst.GetWarriorIndex(iWarriorID), iIndex - 1);

            // An explicit item id wins for display; otherwise the slot's stored id is used, and
            // iItemID is updated so the rarity effects below use it.
            if (iItemID != 0)
            {
                this.SetCommonInfoItem(iItemID, false);
            }
            else
            {
                this.SetCommonInfoItem((ushort)el_equipData.Id, false, 1);
                iItemID = (ushort)el_equipData.Id;
            }

            m_EquipmentIconSprite.gameObject.SetActive(true);

            // With iProposal, upgrade hints replace the level and star badges: one effect when the
            // item can be upgraded now, the other when a next-level item exists and the warrior's
            // level is at least that item's modelType.
            if (iProposal)
            {
                if (Singleton<Data>.Inst.itemData.ContainsKey((ushort)el_equipData.Id))
                {
                    el_TmpItemData = Singleton<Data>.Inst.itemData[(ushort)el_equipData.Id];
                    WarriorSaveData el_TmpWarriorData = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex(iWarriorID));
                    // Both hint effects are turned off before either may be turned on, and both
                    // get the sort order from ClassEffects.
                    m_EquipmentIconSprite.FindChild("PARTICLE_05126").SetActive(false);
                    m_EquipmentIconSprite.FindChild("PARTICLE_05127").SetActive(false);
                    m_EquipmentIconSprite.FindChild("PARTICLE_05126/ICON_079").GetComponent<ParticleFix>().FixSortOrder(ClassEffects);
                    m_EquipmentIconSprite.FindChild("PARTICLE_05127/ICON_078").GetComponent<ParticleFix>().FixSortOrder(ClassEffects);

                    if (ItemUtil.IsItemCanUpgrade(el_TmpItemData))//綠色升級三角形(?)
                    {
                        m_EquipmentIconSprite.FindChild("PARTICLE_05126").SetActive(true);
                        m_EquipmentIconSprite.FindChild("PARTICLE_05127").SetActive(false);
                    }
                    else
                    {
                        if (el_TmpItemData.equipNextLevelItem != 0)//藍色升級物品顯示(?)
                        {
                            ItemData tTmpNextEquipItem = Singleton<Data>.Inst.itemData[el_TmpItemData.equipNextLevelItem];
                            if (el_TmpWarriorData.level >= tTmpNextEquipItem.modelType)
                            {
                                m_EquipmentIconSprite.FindChild("PARTICLE_05126").SetActive(false);
                                m_EquipmentIconSprite.FindChild("PARTICLE_05127").SetActive(true);
                            }
                        }
                    }
                }
            }
            else
            {
                SetEquipInfo(el_equipData.IntensifyVal1, el_equipData.EnchantLv);
            }
        }
        else
        {
            // Without a valid warrior and slot, the container, frame and icon are hidden, but the
            // rarity effects below still follow iItemID.
            m_EquipmentIconSprite.gameObject.SetActive(false);
            Extension.SetActive(m_FrameColorSprite, false);
            Extension.SetActive(m_ItemIconSprite, false);
        }

        if (Singleton<Data>.Inst.itemData.ContainsKey(iItemID))
        {
            el_TmpItemData = Singleton<Data>.Inst.itemData[iItemID];
            m_EquipmentIconSprite.FindChild("PARTICLE_05034").SetActive(false);
            m_EquipmentIconSprite.FindChild("PARTICLE_05035").SetActive(false);
            m_EquipmentIconSprite.FindChild("PARTICLE_05034").GetComponent<ParticleFix>().FixSortOrder(ClassEffects);
            m_EquipmentIconSprite.FindChild("PARTICLE_05035").GetComponent<ParticleFix>().FixSortOrder(ClassEffects);

            // Purple lights one effect and Gold and GoldOne share the other; any other rarity
            // leaves both off.
            switch (el_TmpItemData.color)
            {
                case EItemColor.Purple:
                    m_EquipmentIconSprite.FindChild("PARTICLE_05034").SetActive(true);
                    break;
                case EItemColor.Gold:
                    m_EquipmentIconSprite.FindChild("PARTICLE_05035").SetActive(true);
                    break;
                case EItemColor.GoldOne:
                    m_EquipmentIconSprite.FindChild("PARTICLE_05035").SetActive(true);
                    break;
            }
        }

        m_WarriorID = iWarriorID;//賦值英雄ＩＤ
        m_Index = iWarriorID == 0 ? 0 : iIndex;
        // The warrior click handler is added only when no onClick handler exists yet and
        // iClickEvent is true.
        if (iClickEvent && UIEventListener.Get(gameObject).onClick == null)
        {
            UIEventListener.Get(gameObject).onClick += OnWarriorItemClicked;
        }
    }

    //條般一定的物品，增加個數前面的爵號是大寫的X
    public void SetIndianaMergeListItem(ushort iItemID)
    {
        SetCommonInfoItem(iItemID, false);
        // The X-prefixed count is the number currently in the bag.
        SetItemNumWithX(Singleton<Bag>.Inst.GetItemCount(iItemID));
    }
	
	public void SetIndianaShards(ushort iRequireMaterialID, byte iRequireNum)
	{
		SetCommonInfoItem(iRequireMaterialID, false);
		
		byte el_holding_item_count = Singleton<Bag>.Inst.GetIndianaShardCount(iRequireMaterialID);
		SetItemNumWithX(el_holding_item_count);
		
		// Worked example: holding 3 of a required 5 leaves the frame masked, and holding 5 or more
		// removes the mask.
		bool el_is_unlimited_count = (el_holding_item_count >= iRequireNum);
		SetMask(!el_is_unlimited_count);
	}

    //條般一定的物品
    public void SetIndianaMergeItem(ushort iItemID)
    {
        SetCommonInfoItem(iItemID, false);
        SetClickEvent();//可以點擊，會出現詳細資料的視窗
    }

    //調整夷地的Icon圖示
    public void SetIndianaFindItem(ushort iItemID)
    {
        SetCommonInfoItem(iItemID, false);
    }

    /// <summary>
    /// Set Indiana reward item
    /// </summary>
    /// <param name="iItemID">Item id</param>
    public void SetIndianaRewardItem(ushort iItemID, ushort iItemCount)
    {
        D.Log("SetIndianaRewardItem - ItemID ID : " + iItemID);
        SetCommonInfoItem(iItemID, false);
        SetItemNum(iItemCount);
        SetClickEvent();//可以點擊，會出現詳細資料的視窗
    }

    /// <summary>
    /// 是否為夷地碎片
    /// </summary>
    /// <param name="iItemID">item id</param>
    /// <returns>true : 是碎片</returns>
    private bool Query_IsIndianaShardItem(ushort iItemID)
    {
        ItemData tItemData;
        // Only items of kind CaptureScrap count; unknown ids return false.
        if(Singleton<Data>.Inst.itemData.TryGetValue(iItemID, out tItemData)) {
            return tItemData.kind == EItem.CaptureScrap;
        }
        return false;
    }

    //設定信件特別禮包物品
    public void SetSpecialLetterBag()
    {
        // Clears the frame, then shows count 1 with the fixed gift icon; m_ItemID is left as it
        // was.
        ResetAllInfo();
        SetItemNum(1);
        SetLetterBagItemIcon();

    }

    //關閉數字
    public void ColseShowNum()
    {
        if (m_ItemNumLabel == null) return;
        m_ItemNumLabel.gameObject.SetActive(false);
    }

    //首充設定
    public void SetSurprise_FisrtPay(RewardData iData)
    {
        SetCommonInfoItem(iData.itemId, true);
        SetItemNum(iData.stackCount);
        // Re-enables the label component, which SetWelfare may have disabled; SetItemNum only
        // changes the GameObject's active state.
        m_ItemNumLabel.enabled = true;
    }

    //福利
    public void SetWelfare(ushort iItemID, ushort iNum)
    {
        SetCommonInfoItem(iItemID, true);
        SetItemNum(iNum);
        // A count of 0 keeps the label's GameObject active but disables the label component, so it
        // draws nothing.
        if (iNum > 0)
        {
            m_ItemNumLabel.enabled = true;
        }
        else
        {
            m_ItemNumLabel.enabled = false;
        }
    }

    /// <summary>
    /// 素材合成商店
    /// </summary>
    /// <param name="iMaterialData">素材資料</param>
    public void SetMaterialItem(MaterialData iMaterialData)
    {
        // Stored before drawing so that code reading m_MaterialData after this call sees the new
        // material.
        m_MaterialData = iMaterialData;
        SetCommonInfoItem(iMaterialData.materialID, true);
    }

    //成長基金
    public void SetGrowing_Fund(ushort iItemID)
    {
        SetCommonInfoItem(iItemID, true);
    }

    //點擊橫向與純量的連續收尋物件
    public void OnClick_Press(GameObject iObj, bool iBool)
    {
        if (m_SelectContinuous == null) return;

        // A press on the frame itself adds; a press on m_Select_Button subtracts.
        if (iObj == gameObject)
            m_OnClickState = EOnClickState.Addition;
        else
        {
            m_OnClickState = EOnClickState.Subtraction;
        }

        if (iBool)
        {
            D.Log("--------按下----------");
            Is_Select_OnBool = false;
            Is_Select_Bool = true;
            m_MousPos = Input.mousePosition;

            // After a 1 second hold, steps repeat every 0.25 seconds until release, until the
            // pointer leaves the 10-pixel box, or until a limit is reached.
            InvokeRepeating("InvokeRepeatingOnClick", 1.0f, 0.25f);
        }
        else
        {
            D.Log("--------放開----------");
            CancelInvoke("InvokeRepeatingOnClick");
            // The release always makes one more step, so a short tap changes the selection by one.
            OnClick_ContinuousItemClicked(m_OnClickState);
            Is_Select_Bool = false;

            // Only a press that produced timed repeats swallows the following OnItemClicked.
            if (Is_Select_OnBool)
            {
                Is_Select_OneBool = true;
            }

            m_MousPos = Vector3.zero;
        }
    }

    //用於判斷點擊粒子範圍大小
    public void InvokeRepeatingOnClick()
    {
        if (m_SelectContinuous == null)
        {
            CancelInvoke("InvokeRepeatingOnClick");
            m_MousPos = Vector3.zero;
            return;
        }
        if (Is_Select_Bool)
        {
            // The same 10-pixel box as OnClick_ContinuousItemClicked; leaving it falls through and
            // stops the timer.
            if (Input.mousePosition.x >= m_MousPos.x - 10.0f)
                if (Input.mousePosition.x <= m_MousPos.x + 10.0f)
                    if (Input.mousePosition.y >= m_MousPos.y - 10.0f)
                        if (Input.mousePosition.y <= m_MousPos.y + 10.0f)
                        {
                            Is_Select_OnBool = true;
                            OnClick_ContinuousItemClicked(m_OnClickState);
                            return;
                        }
        }
        CancelInvoke("InvokeRepeatingOnClick");
        m_MousPos = Vector3.zero;
    }


    //Mail 英雄頭像牆
    public void SetMailHeroIcon(uint iHeroId)
    {
        // The item id is a fixed base plus the hero id, so hero 12 gives 43012; the sum is cast to
        // ushort.
        ushort tUlItemID = (ushort)(43000 + iHeroId);
        SetCommonInfoItem(tUlItemID, true);
    }
    #endregion

    /// <summary>
    /// The only setter for m_Callback; the callback replaces any earlier one.
    /// </summary>
    public void SetFashion(CheckCallback iFashion)
    {
        m_Callback = iFashion;
    }
}
