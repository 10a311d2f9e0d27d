/*
 * Runs an equipment enchanting screen: the player picks one of their heroes, then one of that
 * hero's six equipped slots, then picks equipment items from the bag as materials. Each picked
 * material adds experience to m_ItemExp. Article turns that experience into a progress bar and a
 * predicted level gain, and UpdateShowData turns the gain into attribute previews. The chosen
 * hero, slot, material experience and predicted gain are shared fields that the callbacks rewrite
 * and then re-render. OnClick_Enchanting and OnClick_OneEnchanting send message 6/70, either with
 * the material list and a silver cost type, or with no materials and a cash cost type.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIEnchanting : UIController
{
	/// <summary>
	/// Hero ID of the selected hero; 0 means no hero is chosen, and most display and send paths
	/// check for it.
	/// </summary>
	public ushort m_RoleID = 0;
	/// <summary>
	/// Selected equipment slot, 1-based (the code indexes m_Equipment and the warrior bag with
	/// m_EquipmentIndex - 1); 0 means no slot is selected.
	/// </summary>
	public int m_EquipmentIndex = 0;
	public Transform m_Exp = null;
	public UILabel m_LabelEnchantingLv = null;
	/// <summary>
	/// Predicted number of enchant levels the currently picked materials would add, written by
	/// Article and read by the attribute previews and by ItemCheckCallback's cap check.
	/// </summary>
	public int m_EnchantingLvAdd = 0;
	public UILabel m_LabelEnchantingLvAdd = null;
	public Transform m_DragUI = null;
	public Transform m_RoleDragUI = null;
	public Transform m_HeroItemFrame = null;
	public Transform[] m_Equipment = null;
	public UILabel m_LabelName = null;
	public UILabel m_LabelLV = null;
	public UILabel m_LabelAtk1 = null;
	public UILabel m_LabelAtk2 = null;
    public UILabel m_LabelAurea = null;
    public UILabel m_LabelSilver = null;
    public UIScrollViewEx m_ScrollView = null;
    /// <summary>
    /// Bag items from the Equip tab; it is the data source for the material scroll view, and its
    /// indices match m_ItemFrameData and m_EnchantingData.
    /// </summary>
    private List<MyBagItem> m_ListBagTabItem = new List<MyBagItem>();
    private int m_Number = 0;
    /// <summary>
    /// Recycled cell objects filled by UIScrollViewEx through the ref argument in Init, and indexed
    /// by object index in OnDownDragUI.
    /// </summary>
    private List<c_ItemFrameData> m_DragUIData = new List<c_ItemFrameData>();
    private int m_ShowNumberX = 5;
    private int m_ShowNumberY = 2;
    public UIScrollViewEx m_RoleScrollView = null;
    private int m_RoleNumber = 0;
    private List<c_ItemFrameData> m_RoleDragUIData = new List<c_ItemFrameData>();
    private int m_RoleShowNumberX = 3;
    private int m_RoleShowNumberY = 4;
    /// <summary>
    /// Per bag item selection state (count and experience), so a cell shows the right count again
    /// after the scroll view recycles it.
    /// </summary>
    private c_ItemFrameData[] m_ItemFrameData = null;
    /// <summary>
    /// Materials to send, one slot per bag item; null entries are unpicked and are skipped when the
    /// packet list is built.
    /// </summary>
    private c_EnchantingData[] m_EnchantingData = null;
    /// <summary>
    /// Total experience of all picked materials, raised or lowered by one unit per material click
    /// and clamped at 0.
    /// </summary>
    private int m_ItemExp = 0;
    /// <summary>
    /// When true, UpdateData clears the hero and slot selection, and UpdateShowData skips the label
    /// effects and sound. OnCloseUI and UpdateData both set it back to true.
    /// </summary>
    public bool m_IsInitSet = true;
    /// <summary>
    /// 初始化設定
    /// </summary>
    public void InitSet()
    {
        
    }
    /// <summary>
    /// Builds the reusable widgets once: six slot frames, one template cell for each scroll view,
    /// and the selected-hero frame. It must run before UpdateData, which calls RsInit on the scroll
    /// views created here.
    /// </summary>
    protected override void OnLoadComplete()
    {
        GameObject obj = null;
        Warrior.Inst.UpdateMyHeroIDAy(EMyRolesState.MyRoles);
        m_RoleNumber = Warrior.Inst.warriors.Count;
        m_ListBagTabItem = Bag.Inst.GetBagTabItem(EBagTab.Equip);
        m_ItemFrameData = new c_ItemFrameData[m_ListBagTabItem.Count];
        for (int i = 0; i < m_ItemFrameData.Length; i++ )
        {
            m_ItemFrameData[i] = new c_ItemFrameData();
        }
        m_EnchantingData = new c_EnchantingData[m_ListBagTabItem.Count];
        // Six equipment slots; m_Equipment must hold at least six transforms.
        for (int i = 0; i < 6; i++ )
        {
            obj = UIs.GetUI<UIFrame>().GetItemFrameObj(false, true, true, false, false, true, true, false);
            obj.transform.parent = m_Equipment[i];
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            obj.name = "ItemFrameObj";
            obj.GetComponent<UIItemFrame>().SetFashion(CheckCallback);
            obj.AddComponent<UIPlaySound>().pitch = 2;
            obj.SetActive(true);

            // Particle start sizes are multiplied by the slot's own x scale so the effects match a
            // scaled slot. For example, a slot scale of 0.8 turns a size of 10 into 8.
            float fNow = m_Equipment[i].localScale.x;
            string[] arrayObjName = new string[5] { "Light13a", "Light13b", "Light13c", "Light13d", "Light33" };
            for (int j = 0; j < 2; j++)
            {
                for (int t = 0; t < 5; t++)
                {
                    ParticleSystem component = obj.GetComponent<UIItemFrame>().m_EquipmentIconSprite.FindChild("PARTICLE_0503" + (4 + j) + "/" + arrayObjName[t]).GetComponent<ParticleSystem>();
                    float fPS = component.startSize;
                    component.startSize = fPS * fNow;
                }

                // Both particle groups (suffix 4 and 5) get their sorting fixed after their
                // children are resized.
                obj.GetComponent<UIItemFrame>().m_EquipmentIconSprite.GetComponent<ParticleFix>("PARTICLE_0503" + (4 + j)).FixSortOrder(4);
            }
        }

        // The single frame created here is the template cell for the material scroll view.
        // m_Number is still 0 at this point, so the view starts empty until UpdateData calls
        // RsInit with the bag count.
        Transform table = m_DragUI.gameObject.FindChild("Table").transform;
        obj = UIs.GetUI<UIFrame>().GetItemFrameObj(true, false, true, false, false, false, false, true);
        obj.transform.parent = table;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        obj.name = "ItemFrameObj";
        obj.AddComponent<UIPlaySound>().pitch = 2;
        obj.SetActive(true);

        // Five columns, and two visible rows plus two spare rows, of 90x90 cells. OnDownDragUI
        // fills each cell.
        m_ScrollView = m_DragUI.gameObject.AddComponent<UIScrollViewEx>();
        m_ScrollView.Init<c_ItemFrameData>(m_ShowNumberX,
                                                                                m_ShowNumberY + 2,
                        new Vector2(90, 90),
                        table.localPosition,
                        m_Number,
                        table,
                        OnDownDragUI,
                        ref m_DragUIData,
                        UIScrollViewEx.eScrollType.Forward);

        // The first hero frame becomes the selected-hero display and the second becomes the
        // template for the hero picker list.
        table = m_RoleDragUI.gameObject.FindChild("DragUI/Table").transform;
        for (int i = 0; i < 2; i++ )
        {
            obj = UIs.GetUI<UIFrame>().GetHeroFrameObj();
            if (i == 0)
            {
                obj.transform.parent = m_HeroItemFrame;
            }
            else
            {
                obj.transform.parent = table;
                obj.AddComponent<UIPlaySound>().pitch = 2;
            }
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            obj.name = "HeroFrameObj";
            obj.SetActive(true);
        }
        // Hero picker grid: three columns, four rows plus two spare rows. OnDownRoleDragUI fills
        // each cell.
        m_RoleScrollView = m_RoleDragUI.gameObject.AddComponent<UIScrollViewEx>("DragUI");
        m_RoleScrollView.Init<c_ItemFrameData>(m_RoleShowNumberX,
                                                                                        m_RoleShowNumberY + 2,
                                new Vector2(90, 90),
                                table.localPosition,
                                m_RoleNumber,
                                table,
                                OnDownRoleDragUI,
                                ref m_RoleDragUIData,
                                UIScrollViewEx.eScrollType.Forward);
    }
    /// <summary>
    /// Data is refreshed before the base class opens the UI.
    /// </summary>
    protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
    {
        UpdateData();
        base.OnOpenUI(callByPrevius, paramList);
    }
    /// <summary>
    /// Resetting the flag makes the next UpdateData start from a cleared selection.
    /// </summary>
    protected override bool OnCloseUI(params object[] paramList)
    {
        m_IsInitSet = true;
        return base.OnCloseUI(paramList);
    }
    /// <summary>
    /// Rebuilds every list and display from current game data. Material picks are discarded because
    /// the per-item arrays are recreated and m_ItemExp is zeroed; the hero and slot are kept only
    /// when m_IsInitSet is false.
    /// </summary>
    public void UpdateData()
    {
        // The highlight is cleared on the old slot before the index is zeroed, because the index
        // is needed to find that slot.
        if (m_IsInitSet)
        {
            m_RoleID = 0;
            if (m_EquipmentIndex != 0)
            {
                m_Equipment[m_EquipmentIndex - 1].GetComponent<UIItemFrame>("ItemFrameObj").SetSelect(false);
                m_EquipmentIndex = 0;
            }
        }
        // Hides the name-label effect container that RoleParticleShow creates or re-enables.
        if (m_LabelName.FindChild("Effects") != null)
        {
            m_LabelName.FindChild("Effects").SetActive(false);
        }

        m_ItemExp = 0;
        m_EnchantingLvAdd = 0;
        
        Warrior.Inst.UpdateMyHeroIDAy(EMyRolesState.MyRoles);
        m_RoleNumber = Warrior.Inst.warriors.Count;
        
        m_ListBagTabItem = Bag.Inst.GetBagTabItem(EBagTab.Equip);
        // New arrays sized to the current Equip tab count keep the bag indices aligned with
        // m_ListBagTabItem after items were used up or gained.
        m_ItemFrameData = new c_ItemFrameData[m_ListBagTabItem.Count];
        for (int i = 0; i < m_ItemFrameData.Length; i++)
        {
            m_ItemFrameData[i] = new c_ItemFrameData();
        }
        m_EnchantingData = new c_EnchantingData[m_ListBagTabItem.Count];
        m_Number = m_ListBagTabItem.Count;
        // Both scroll views are re-initialised with the new counts, and their spring panels are
        // aimed at zero, so each list springs back to its start.
        m_ScrollView.RsInit(m_Number);
        m_RoleScrollView.RsInit(m_RoleNumber);
        if (m_DragUI.GetComponent<SpringPanel>() != null)
        {
            m_DragUI.GetComponent<SpringPanel>().target = Vector3.zero;
            m_DragUI.GetComponent<SpringPanel>().enabled = true;
        }
        if (m_RoleDragUI.GetComponent<SpringPanel>("DragUI") != null)
        {
            m_RoleDragUI.GetComponent<SpringPanel>("DragUI").target = Vector3.zero;
            m_RoleDragUI.GetComponent<SpringPanel>("DragUI").enabled = true;
        }
        // Role data is shown first because UpdateShowRoleData may auto-select a slot that
        // UpdateShowData then reads.
        UpdateShowRoleData();
        UpdateShowData();
        m_IsInitSet = true;
    }

    /// <summary>
    /// Fills the six slot frames for m_RoleID, masks the slots that cannot be enchanted, and
    /// updates the selected-hero frame.
    /// </summary>
    public void UpdateShowRoleData()
    {
        UIHeroFrame RelationHeroF = m_HeroItemFrame.GetComponent<UIHeroFrame>("HeroFrameObj");
        RelationHeroF.SetRelationHeroPic((byte)m_RoleID, true, false);
        UIItemFrame win;
        for (int i = 0; i < 6; i++)
        {
            win = m_Equipment[i].GetComponent<UIItemFrame>("ItemFrameObj");
            win.SetWarriorEquipInfo(m_RoleID, 0, i + 1, false, true, 0);
            // Only items of Purple colour or higher can be clicked; lower colours get the mask and
            // lose their collider.
            if (win.m_Color >= EItemColor.Purple)
            {
                win.m_MaskObj.SetActive(false);
                win.GetComponent<BoxCollider>().enabled = true;
                // With a hero chosen but no slot, the first enchantable slot is auto-selected. For
                // example, if slots 1 and 2 are below Purple and slot 3 is Purple,
                // m_EquipmentIndex becomes 3.
                if (m_RoleID != 0 && m_EquipmentIndex == 0)
                {
                    m_EquipmentIndex = i + 1;
                }
            }
            else
            {
                win.m_MaskObj.SetActive(true);
                win.GetComponent<BoxCollider>().enabled = false;
            }
        }
        if (m_EquipmentIndex != 0)
        {
            m_Equipment[m_EquipmentIndex - 1].GetComponent<UIItemFrame>("ItemFrameObj").SetSelect(true);
        }

        // The material panel is invisible (alpha 0) until a hero is chosen, and the add-hero
        // button shows only while none is chosen.
        UIPanel panel = m_DragUI.GetComponent<UIPanel>();
        panel.alpha = m_RoleID == 0 ? 0 : 1;
        m_HeroItemFrame.FindChild("Btn_+").SetActive(m_RoleID == 0);
    }
    /// <summary>
    /// The parameter is passed to Article as the material experience and is not a maximum; callers
    /// pass m_ItemExp or leave it at 0.
    /// </summary>
    public void UpdateShowData(int iExpMax = 0)
    {
        bool isPercentage = true;
        if (m_EquipmentIndex != 0)
        {
            // Article must run first because it sets m_EnchantingLvAdd, which the previews below
            // read.
            Article(m_Exp, iExpMax);
            WarriorBagData wData = Warrior.Inst.GetWarriorBag(Warrior.Inst.GetWarriorIndex(m_RoleID), m_EquipmentIndex - 1);
            ItemData ItemD;
            Singleton<Data>.Inst.itemData.TryGetValue((ushort)wData.Id, out ItemD);
            EnchantingData enchantingD = Singleton<Data>.Inst.m_EnchantingData[(int)ItemD.enchantValueID];
            ItemUtil.SetItemLabelName(m_LabelName, (ushort)wData.Id);
            m_LabelLV.text = "附魔等級" + wData.EnchantLv;
            // Effect[0] and Effect[2] of the first group give the attribute types, and Effect[1]
            // and Effect[3] of the group for a level give the values; a type of 0 means that line
            // is unused.
            if (enchantingD.Groups[0].Effect[0] != 0)
            {
                isPercentage = !( Extension.IsShowRate( (EAttributeEffect)enchantingD.Groups[0].Effect[0] ) );
                // isPercentage is true when IsShowRate is false; rate values are scaled by 0.01
                // and given a percent sign. At level 0 the current value is 0; otherwise it is
                // taken from Groups[EnchantLv - 1].
                m_LabelAtk1.text = "[fcfad2]" + Text.Get(enchantingD.Groups[0].Effect[0] + 5000u) + "[-]" + ((wData.EnchantLv == 0 ? 0 : enchantingD.Groups[(int)wData.EnchantLv - 1].Effect[1]) * (isPercentage ? 1 : 0.01));
                m_LabelAtk1.text += isPercentage ? string.Empty : "%";
                // Preview is the value at the predicted level minus the current value. For
                // example, at level 1 with a gain of 2, Group values of 100 (index 0) and 300
                // (index 2) show "(+200)"; as a rate this would be "(+2%)".
                m_LabelAtk1.GetComponent<UILabel>("Label").text = "(+" + (m_EnchantingLvAdd == 0 ? 0 : (enchantingD.Groups[(int)wData.EnchantLv + m_EnchantingLvAdd - 1].Effect[1] - (wData.EnchantLv == 0 ? 0 : enchantingD.Groups[(int)wData.EnchantLv - 1].Effect[1])) * (isPercentage ? 1 : 0.01)) + (isPercentage ? string.Empty : "%") + ")";
            }
            else
            {
                m_LabelAtk1.text = string.Empty;
                m_LabelAtk1.GetComponent<UILabel>("Label").text = string.Empty;
            }

            isPercentage = true;
            if (enchantingD.Groups[0].Effect[2] != 0)
            {
                isPercentage = !(Extension.IsShowRate((EAttributeEffect)enchantingD.Groups[0].Effect[2]));
                m_LabelAtk2.text = "[fcfad2]" + Text.Get(enchantingD.Groups[0].Effect[2] + 5000u) + "[-]" + ((wData.EnchantLv == 0 ? 0 : enchantingD.Groups[(int)wData.EnchantLv - 1].Effect[3]) * (isPercentage ? 1 : 0.01));
                m_LabelAtk2.text += isPercentage ? string.Empty : "%";
                m_LabelAtk2.GetComponent<UILabel>("Label").text = "(+" + (m_EnchantingLvAdd == 0 ? 0 : (enchantingD.Groups[(int)wData.EnchantLv + m_EnchantingLvAdd - 1].Effect[3] - (wData.EnchantLv == 0 ? 0 : enchantingD.Groups[(int)wData.EnchantLv - 1].Effect[3])) * (isPercentage ? 1 : 0.01)) + (isPercentage ? string.Empty : "%") + ")";
            }
            else
            {
                m_LabelAtk2.text = string.Empty;
                m_LabelAtk2.GetComponent<UILabel>("Label").text = string.Empty;
            }

            // The effects play only on non-empty attribute labels, and only on refreshes where
            // m_IsInitSet is false.
            if (!m_IsInitSet)
            {
                {
                    UILabel[] arryLabelAtk = new UILabel[2] { m_LabelAtk1, m_LabelAtk2 };
                    for( int i = 0; i < 2; ++i )
                    {
                        if (arryLabelAtk[i].text != string.Empty)
                        {
                            Effect.Play( (ushort)5133, false, 5, arryLabelAtk[i].transform, Vector3.left * 120.0f, Vector3.zero, 1f, 1f, 0f, 0f, null, 5135u, false, 0);
                        }
                    }
                }
                Audio.PlaySound(5);
            }
        }
        else
        {
            // With no slot, Article still runs so the experience and silver labels follow
            // m_ItemExp.
            Article(m_Exp, 0);
            m_LabelName.text = string.Empty;
            m_LabelLV.text = "附魔等級0";
            m_LabelAtk1.text = string.Empty;
            m_LabelAtk1.GetComponent<UILabel>("Label").text = string.Empty;
            m_LabelAtk2.text = string.Empty;
            m_LabelAtk2.GetComponent<UILabel>("Label").text = string.Empty;
        }
    }
    /// <summary>
    /// Computes the progress bar, predicted level gain and cost labels for the selected slot. Items
    /// of Purple colour or lower cap at 3 levels, higher colours cap at the number of enchanting
    /// groups.
    /// </summary>
    private void Article(Transform iTransform, int iExp)
    {
        int iExpMax = 0;
        if (m_EquipmentIndex != 0)
        {
            ItemData ItemD;
            WarriorBagData wData = Warrior.Inst.GetWarriorBag(Warrior.Inst.GetWarriorIndex(m_RoleID), m_EquipmentIndex - 1);
            Singleton<Data>.Inst.itemData.TryGetValue((ushort)wData.Id, out ItemD);
            EnchantingData enchantingD = Singleton<Data>.Inst.m_EnchantingData[(int)ItemD.enchantValueID];
            UISprite Foreground = iTransform.GetComponent<UISprite>("Progress Bar/Foreground");
            // At the cap the bar is shown full (1/1) with the alpha tween on, the gain is 0, and
            // the experience label is hidden.
            if ( ( (int)ItemD.color <= (int)EItemColor.Purple && wData.EnchantLv >= 3 ) || wData.EnchantLv == enchantingD.Groups.Length )
            {
                m_LabelEnchantingLv.text = "附魔等級" + wData.EnchantLv;
                m_EnchantingLvAdd = 0;
                m_LabelEnchantingLvAdd.text = "[ff9600]MAX";
                iTransform.GetComponent<UILabel>("Label1").SetActive(false);
                Foreground.spriteName = "Bar_00C";
                Foreground.GetComponent<TweenAlpha>().enabled = true;
                iExp = 1; iExpMax = 1;
            }
            else
            {
                iTransform.GetComponent<UILabel>("Label1").SetActive(true);
                Foreground.spriteName = "Bar_00A";
                Foreground.GetComponent<TweenAlpha>().enabled = false;
                Foreground.color = new Color32(255, 255, 255, 255);

                int sumExp = 0;
                // Walks the levels from the current one, adding each level's Exp to a running
                // total, until the owned plus material experience fits.
                for (int i = wData.EnchantLv; i < ((int)ItemD.color <= (int)EItemColor.Purple ? 3 : enchantingD.Groups.Length); i++)
                {
                    sumExp += enchantingD.Groups[i].Exp;
                    // For example, at level 0 with group Exp 100, 200, 300, EnchantExp 50 and
                    // m_ItemExp 120 (170 in total): i=0 gives a total of 100 and does not fit; i=1
                    // gives 300 and fits, so the bar shows 70/200 and the gain is +1.
                    if (wData.EnchantExp + m_ItemExp <= sumExp)
                    {
                        // Experience already inside level i is the total minus the running sum
                        // before level i.
                        iExp = (int)wData.EnchantExp + m_ItemExp - (sumExp - (int)enchantingD.Groups[i].Exp);
                        iExpMax = (int)enchantingD.Groups[i].Exp;
                        m_LabelEnchantingLv.text = "附魔等級" + wData.EnchantLv;
                        m_EnchantingLvAdd = i - wData.EnchantLv;
                        m_LabelEnchantingLvAdd.text = "+" + (i - wData.EnchantLv);
                        i = ((int)ItemD.color <= (int)EItemColor.Purple ? 3 : enchantingD.Groups.Length);
                    }
                    else if (i == ((int)ItemD.color <= (int)EItemColor.Purple ? 2 : enchantingD.Groups.Length - 1))
                    {
                        // When all experience passes the last level before the cap, the gain
                        // becomes the full distance to the cap, and the bar value can exceed its
                        // maximum.
                        iExp = (int)wData.EnchantExp + m_ItemExp - (sumExp - (int)enchantingD.Groups[i].Exp);
                        iExpMax = (int)enchantingD.Groups[i].Exp;
                        m_LabelEnchantingLv.text = "附魔等級" + wData.EnchantLv;
                        m_EnchantingLvAdd = i + 1 - wData.EnchantLv;
                        if (m_EnchantingLvAdd != 0 && wData.EnchantLv < ((int)ItemD.color <= (int)EItemColor.Purple ? 3 : enchantingD.Groups.Length))
                        {
                            m_LabelEnchantingLvAdd.text = "+" + (((int)ItemD.color <= (int)EItemColor.Purple ? 3 : enchantingD.Groups.Length) - wData.EnchantLv);
                        }
                        else
                        {
                            m_LabelEnchantingLvAdd.text = "[ff5555]MAX";
                        }
                        // Setting i to the cap ends the loop after this pass; the cap check below
                        // runs inside the same pass.
                        i = ((int)ItemD.color <= (int)EItemColor.Purple ? 3 : enchantingD.Groups.Length);
                    }
                    // Only the last-level branch can make the level plus the gain reach the cap,
                    // so the over-limit message appears only there.
                    if (i == ((int)ItemD.color <= (int)EItemColor.Purple ? 3 : enchantingD.Groups.Length))
                    {
                        if ((wData.EnchantLv + m_EnchantingLvAdd) >= ((int)ItemD.color <= (int)EItemColor.Purple ? 3 : enchantingD.Groups.Length))
                        {
                            UIs.AddCenterMessage("超過可附魔等級上限", false);
                        }
                    }
                }
            }

            // Formula 299 gets the experience still needed to finish the current level, the same
            // input OnClick_OneEnchanting uses for its cash check.
            m_LabelAurea.text = Function.GetFormulaResult(299, new int[] { (wData.EnchantLv == ((int)ItemD.color <= (int)EItemColor.Purple ? 3 : enchantingD.Groups.Length) ? 0 : enchantingD.Groups[wData.EnchantLv].Exp) - wData.EnchantExp }).ToString();
        }
        else
        {
            m_LabelEnchantingLv.text = "附魔等級";
            m_LabelEnchantingLvAdd.text = "+0";
            m_LabelAurea.text = "0";
            m_EnchantingLvAdd = 0;
            iExp = m_ItemExp;
        }
        if (iExp == 0 && m_EquipmentIndex == 0 || iExp != 0 || m_EquipmentIndex != 0 || m_RoleID == 0)
        {
            iTransform.GetComponent<UISlider>("Progress Bar").value = (float)iExp / (float)iExpMax;
            iTransform.GetComponent<UILabel>("Label1").text = "[ffb996]" + iExp + "/" + iExpMax;
        }
        // Formula 298 of the material experience is the same amount OnClick_Enchanting compares
        // with the role's money.
        m_LabelSilver.text = Function.GetFormulaResult(298, new int[] { m_ItemExp }).ToString();
    }
	/// <summary>
	/// Scroll view callback: fills recycled cell iObjIndex with bag item iDataIndex, or hides it
	/// when the index is past the item count.
	/// </summary>
	public void OnDownDragUI( int iDataIndex,int iObjIndex )
    {
        if (iDataIndex < m_Number)
        {
            c_ItemFrameData c = m_DragUIData[(int)iObjIndex].GetComponent<c_ItemFrameData>();
            UIItemFrame win = c.GetComponent<UIItemFrame>("ItemFrameObj");
            win.SetFashion(ItemCheckCallback);
            // The selection count and experience come from m_ItemFrameData, so a recycled cell
            // shows the pick made for its item and not one left from another item.
            win.m_Select_Nun = m_ItemFrameData[iDataIndex].m_Number;
            c.m_Number = m_ItemFrameData[iDataIndex].m_Number;
            c.m_Exp = m_ItemFrameData[iDataIndex].m_Exp;
            win.SetCommonInfoItem(m_ListBagTabItem[iDataIndex].item.itemId, false, (ushort)Bag.Inst.GetItemCount(m_ListBagTabItem[iDataIndex].item.itemId));
            win.m_Index = iDataIndex;

            m_DragUIData[iObjIndex].SetActive(true);
        }
        else { m_DragUIData[iObjIndex].SetActive(false); }
    }
    /// <summary>
    /// Scroll view callback for the hero picker; fills cell iObjIndex with the hero at iDataIndex
    /// of m_MyHeroIDAy.
    /// </summary>
    public void OnDownRoleDragUI(int iDataIndex, int iObjIndex)
    {
        if (iDataIndex < m_RoleNumber)
        {
            c_ItemFrameData c = m_RoleDragUIData[iObjIndex].GetComponent<c_ItemFrameData>();
            UIHeroFrame win = c.GetComponent<UIHeroFrame>("HeroFrameObj");
            win.SetFashion(RoleCheckCallback);
            win.SetRelationHeroPic((byte)Warrior.Inst.m_MyHeroIDAy[iDataIndex], true, true);
            int sum = 0;
            // Counts equipped items below Purple; a hero whose six slots are all below Purple has
            // nothing to enchant and is masked and made unclickable.
            for (int i = 0; i < 6; i++)
            {
                ItemData ItemD;
                WarriorBagData wData = Warrior.Inst.GetWarriorBag(Warrior.Inst.GetWarriorIndex(Warrior.Inst.m_MyHeroIDAy[iDataIndex]), i);
                Singleton<Data>.Inst.itemData.TryGetValue((ushort)wData.Id, out ItemD);
                if ((int)ItemD.color < (int)EItemColor.Purple)
                {
                    sum++;
                }
            }
            if (sum == 6)
            {
                win.m_MaskObj.SetActive(true);
                win.GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                win.m_MaskObj.SetActive(false);
                win.GetComponent<BoxCollider>().enabled = true;
            }

            m_RoleDragUIData[iObjIndex].SetActive(true);
        }
        else { m_RoleDragUIData[iObjIndex].SetActive(false); }
    }
    public void ReturnUI()
    {
        UIs.CloseUI<UIEnchanting>();
    }
    /// <summary>
    /// The "Btn" and "Btn_+" buttons open the hero picker and place the material panel below this
    /// panel's depth. Any other object, such as a picked hero frame, closes the picker and raises
    /// the material panel above.
    /// </summary>
    public void OnClick_SelectRole(GameObject iObg)
    {
        if (iObg.name == "Btn" || iObg.name == "Btn_+")
        {
            m_DragUI.GetComponent<UIPanel>().depth = GetComponent<UIPanel>().depth - 1;
            m_RoleScrollView.RsInit(m_RoleNumber);
            if (m_RoleDragUI.GetComponent<SpringPanel>("DragUI") != null)
            {
                m_RoleDragUI.GetComponent<SpringPanel>("DragUI").target = Vector3.zero;
                m_RoleDragUI.GetComponent<SpringPanel>("DragUI").enabled = true;
            }
            m_RoleDragUI.GetComponent<UIPanel>().alpha = 1;
        }
        else
        {
            m_DragUI.GetComponent<UIPanel>().depth = GetComponent<UIPanel>().depth + 1;
            m_RoleDragUI.GetComponent<UIPanel>().alpha = 0;
        }
    }
    /// <summary>
    /// Called when a hero is picked in the list. It clears the slot selection, stores the hero and
    /// redraws, and UpdateShowRoleData may then auto-select a slot.
    /// </summary>
    public void RoleCheckCallback(UIHeroFrame iUIHeroFrame)
    {
        if (m_EquipmentIndex != 0)
        {
            m_Equipment[m_EquipmentIndex - 1].GetComponent<UIItemFrame>("ItemFrameObj").SetSelect(false);
        }
        m_EquipmentIndex = 0;
        m_RoleID = iUIHeroFrame.m_HeroID;
        iUIHeroFrame.SetSelect(false);
        // The hero frame is named "HeroFrameObj", so OnClick_SelectRole takes its closing branch.
        OnClick_SelectRole(iUIHeroFrame.gameObject);
        UpdateShowRoleData();
        UpdateShowData();
    }
    /// <summary>
    /// Called when an equipment slot is clicked. An empty slot (item ID 0) is ignored.
    /// </summary>
    public void CheckCallback(UIItemFrame iUIItemFrame)
    {
        if (iUIItemFrame.ItemID == 0) { return; }
        if (m_EquipmentIndex != 0)
        {
            m_Equipment[m_EquipmentIndex - 1].GetComponent<UIItemFrame>("ItemFrameObj").SetSelect(false);
        }
        iUIItemFrame.SetSelect(true);
        // Later code treats this index as a 1-based slot number.
        m_EquipmentIndex = iUIItemFrame.m_Index;
        UpdateShowData();
    }
    /// <summary>
    /// Called for each plus or minus click on a material. It updates the stored count and
    /// experience for that bag item, the running m_ItemExp, and the send list, then refreshes the
    /// preview.
    /// </summary>
    public void ItemCheckCallback(UIItemFrame iUIItemFrame)
    {
        ItemData ItemD;
        Singleton<Data>.Inst.itemData.TryGetValue(iUIItemFrame.ItemID, out ItemD);
        int iExp = 0;
        c_ItemFrameData data_ = m_ItemFrameData[iUIItemFrame.m_Index];
        c_ItemFrameData data = iUIItemFrame.transform.parent.GetComponent<c_ItemFrameData>();
        // Experience per unit by colour: Green 20, Blue 140, Purple 690, Gold 2500. For example,
        // three Blue picks store 420. Other colours add nothing and leave the stored experience
        // unchanged.
        switch (ItemD.color)
        {
            case EItemColor.Green:
                data_.m_Exp = ((int)iUIItemFrame.m_Select_Nun) * 20;
                iExp = 20;
                break;
            case EItemColor.Blue:
                data_.m_Exp = ((int)iUIItemFrame.m_Select_Nun) * 140;
                iExp = 140;
                break;
            case EItemColor.Purple:
                data_.m_Exp = ((int)iUIItemFrame.m_Select_Nun) * 690;
                iExp = 690;
                break;
            case EItemColor.Gold:
                data_.m_Exp = ((int)iUIItemFrame.m_Select_Nun) * 2500;
                iExp = 2500;
                break;
        }
        data_.m_Number = iUIItemFrame.m_Select_Nun;
        data_.m_ItemID = iUIItemFrame.ItemID;
        // m_ItemExp changes by one unit per click: up for Addition and down for any other state.
        if (iUIItemFrame.m_OnClickState == EOnClickState.Addition)
        {
            m_ItemExp += iExp;
        }
        else
        {
            m_ItemExp -= iExp;
        }
        // The clamp keeps removals from dropping the total below zero.
        if (m_ItemExp <= 0)
        {
            m_ItemExp = 0;
        }
        // The same values are copied to the cell's own data so they stay with the visible cell.
        data.m_ItemID = data_.m_ItemID;
        data.m_Number = data_.m_Number;
        data.m_Exp = data_.m_Exp;

        // A count of 0 removes the item from the send list.
        if (iUIItemFrame.m_Select_Nun != 0)
        {
            m_EnchantingData[iUIItemFrame.m_Index] = new c_EnchantingData();
            m_EnchantingData[iUIItemFrame.m_Index].m_ItemID = iUIItemFrame.ItemID;
            m_EnchantingData[iUIItemFrame.m_Index].m_Number = iUIItemFrame.m_Select_Nun;
        }
        else
        {
            m_EnchantingData[iUIItemFrame.m_Index] = null;
        }

        if (m_EquipmentIndex != 0)
        {
            WarriorBagData wData = Warrior.Inst.GetWarriorBag(Warrior.Inst.GetWarriorIndex(m_RoleID), m_EquipmentIndex - 1);
            Singleton<Data>.Inst.itemData.TryGetValue((ushort)wData.Id, out ItemD);
            EnchantingData enchantingD = Singleton<Data>.Inst.m_EnchantingData[(int)ItemD.enchantValueID];
            // This cap check uses the m_EnchantingLvAdd from the previous refresh, which was
            // computed before this click's experience was added.
            if (((int)ItemD.color <= (int)EItemColor.Purple ? wData.EnchantLv + m_EnchantingLvAdd >= 3 : wData.EnchantLv + m_EnchantingLvAdd >= enchantingD.Groups.Length) && iUIItemFrame.m_OnClickState == EOnClickState.Addition)
            {
                // Issues a press and then a release on the frame's select button. In this branch
                // the preview is not refreshed here.
                iUIItemFrame.OnClick_Press(iUIItemFrame.m_Select_Button.gameObject, true);
                iUIItemFrame.OnClick_Press(iUIItemFrame.m_Select_Button.gameObject, false);
                if (((int)ItemD.color <= (int)EItemColor.Purple ? wData.EnchantLv + m_EnchantingLvAdd == 3 : wData.EnchantLv + m_EnchantingLvAdd == enchantingD.Groups.Length))
                {
                    UIs.AddCenterMessage(Text.Get(700173), false);
                }
            }
            else
            {
                UpdateShowData(m_ItemExp);
            }
        }
        else
        {
            UpdateShowData(m_ItemExp);
        }
    }
    /// <summary>
    /// Builds and sends message 6/70: a byte cost type (1 or 2, as the log shows), a byte hero ID,
    /// a byte slot number, a ushort material count, then for each material its item ID and a ushort
    /// count.
    /// </summary>
    public void SendProtocol_6_70(int iCount, ushort iRoleID, int iIndex, List<c_EnchantingData> iEnchantingData)
    {
		D.Log("------------送6_70協定--------------");
        Packet packet = new Packet();
        packet.Add((byte)iCount);
        packet.Add((byte)iRoleID);
        packet.Add((byte)iIndex);
        packet.Add((ushort)iEnchantingData.Count);
        for (int i = 0; i < iEnchantingData.Count; i++)
        {
            packet.Add(iEnchantingData[i].m_ItemID);
            packet.Add((ushort)iEnchantingData[i].m_Number);
        }
        D.Log("花費:" + (iCount == 1 ? "銀兩(1)" : "金葉(2)") + " ; 俠客ID:" + m_RoleID + " ; 物品位置:" + iIndex);
        for (int i = 0; i < iEnchantingData.Count; i++)
        {
            D.Log("選取材料 ; 物品ID:" + iEnchantingData[i].m_ItemID + " ; 數量:" + iEnchantingData[i].m_Number);
        }

        ClientSocket.Send(6, 70, packet, true, true);
    }
    /// <summary>
    /// Material enchant. It needs a hero, a slot below its level cap, at least one picked material,
    /// and enough money for formula 298 of m_ItemExp.
    /// </summary>
    public void OnClick_Enchanting()
    {
        if (m_RoleID == 0 || m_EquipmentIndex == 0)
        {
            UIs.AddCenterMessage("請選擇要附魔的裝備", false);
            return;
        }
        ItemData ItemD;
        // The hero ID is converted through GetWarriorIndex first, as in Article.
        WarriorBagData wData = Warrior.Inst.GetWarriorBag(Warrior.Inst.GetWarriorIndex(m_RoleID), m_EquipmentIndex - 1);
        Singleton<Data>.Inst.itemData.TryGetValue((ushort)wData.Id, out ItemD);
        EnchantingData enchantingD = Singleton<Data>.Inst.m_EnchantingData[(int)ItemD.enchantValueID];
        // Same cap rule as Article: 3 levels for Purple or lower, otherwise the number of
        // enchanting groups.
        if (wData.EnchantLv >= ((int)ItemD.color <= (int)EItemColor.Purple ? 3 : enchantingD.Groups.Length))
        {
            UIs.AddCenterMessage("附魔已達MAX", false);
            return;
        }
        List<c_EnchantingData> enchantingData = new List<c_EnchantingData>();
        for (int i = 0; i < m_EnchantingData.Length; i++)
        {
            if (m_EnchantingData[i] != null)
            {
                enchantingData.Add(m_EnchantingData[i]);
            }
        }
        if (enchantingData.Count <= 0)
        {
            UIs.AddCenterMessage("請選擇要合成的材料", false);
            return;
        }
        // Not enough money shows a message and opens the silver purchase UI instead of sending.
        if (Singleton<Role>.Inst.roleData.money < Function.GetFormulaResult(298, new int[] { m_ItemExp }))
        {
            UIs.AddCenterMessage("銀兩不足", false);
            UIs.OpenUI<UIBuy_interface>(EUISell.BuySilver);
            return;
        }
        SendProtocol_6_70(1, m_RoleID, m_EquipmentIndex, enchantingData);
    }
    /// <summary>
    /// One-click enchant. It checks a cash price from formula 299 (the experience still needed for
    /// the current level) and sends cost type 2 with no materials.
    /// </summary>
    public void OnClick_OneEnchanting()
    {
		if (m_RoleID == 0 || m_EquipmentIndex == 0)
		{
            UIs.AddCenterMessage("請選擇要附魔的裝備", false);
            return;
		}
        ItemData ItemD;
        WarriorBagData wData = Warrior.Inst.GetWarriorBag(Warrior.Inst.GetWarriorIndex(m_RoleID), m_EquipmentIndex - 1);
        Singleton<Data>.Inst.itemData.TryGetValue((ushort)wData.Id, out ItemD);
        EnchantingData enchantingD = Singleton<Data>.Inst.m_EnchantingData[(int)ItemD.enchantValueID];
        if (wData.EnchantLv >= ((int)ItemD.color <= (int)EItemColor.Purple ? 3 : enchantingD.Groups.Length))
        {
            UIs.AddCenterMessage("附魔已達MAX", false);
            return;
        }
        Role rData = Singleton<Role>.Inst;
		// Because the cap check above returned early, EnchantLv is below the cap here, so the
		// experience still needed is read from Groups[EnchantLv].
		if ( ! rData.CheckPrice( ECurrency.Cash, ( uint )Function.GetFormulaResult( 299, new int[] { ( wData.EnchantLv == ( ( int )ItemD.color <= ( int )EItemColor.Purple ? 3 : enchantingD.Groups.Length ) ? 0 : enchantingD.Groups[ ( int )wData.EnchantLv ].Exp ) - wData.EnchantExp } ), true ) )
        {
            return;
        }
        List<c_EnchantingData> enchantingData = new List<c_EnchantingData>();

        // The empty list makes the packet carry a material count of 0.
        SendProtocol_6_70(2, m_RoleID, m_EquipmentIndex, enchantingData);
    }
    /// <summary>
    /// Plays success effects: a name-label effect whose container is created once and re-enabled
    /// after UpdateData hides it, plus an effect on the selected slot. It needs m_EquipmentIndex to
    /// be non-zero.
    /// </summary>
    public void RoleParticleShow()
    {
        Transform t = m_LabelName.FindChild("Effects");
        if (t == null)
        {
            GameObject UIEffectPool = new GameObject();
            UIEffectPool.transform.parent = m_LabelName.transform;
            UIEffectPool.transform.localPosition = Vector3.zero;
            UIEffectPool.transform.eulerAngles = new Vector3(0, 0, 0);
            UIEffectPool.transform.localScale = Vector3.one;
            UIEffectPool.name = "Effects";
            Effect.Play((ushort)5152, UIEffectPool.transform, new Vector3(381, -185, 0), Vector3.zero, 1.0f, 1);
        }
        else
        {
            t.SetActive(true);
        }

        // The slot effect is placed on the transform of the selected slot,
        // m_Equipment[m_EquipmentIndex - 1].
        Effect.Play((ushort)5014, false, 5, m_Equipment[m_EquipmentIndex - 1], Vector3.zero, 0, true, 0);
        Audio.PlaySound(30006);
    }
    /// <summary>
    /// Opens the tutorial UI with page argument 62.
    /// </summary>
    public void OnClick_QuestionMark()
    {
        UIs.OpenUI<UITutorial>((byte)62);
    }
}
