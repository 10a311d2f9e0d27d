/*
 * A MonoBehaviour panel for strengthening one equipped item. UpdateBase reads the item and bag
 * data from the equipment panel's hint and fills labels for current and next-level attributes,
 * level, material and silver costs. The two strengthen buttons first store the current-level
 * attribute values through the m_Within and m_Outer setters, then send the request with mode 2 or
 * 1. A later read of either property compares the stored value with the value at the item's new
 * level. It shows the gain as a centre message. UpdateBase must run before any click, because the
 * properties index by m_BagData.IntensifyVal1.
 */
using UnityEngine;

/// <summary>
/// 法寶強化模組化
/// </summary>
public class MStrengthen : MonoBehaviour
{
    private ItemData m_ItemData;
    public UILabel m_WithinHurt;
    public UILabel m_OuterHurt;
    public UILabel m_NewWithinHurt;
    public UILabel m_NewOuterHurt;
    public UILabel m_WithinText;
    public UILabel m_OuterText;
    public UILabel m_NewWithinText;
    public UILabel m_NewOuterText;
    public UILabel m_Lv;
    public UILabel m_NewLv;
    public Transform[] m_UpgradeIcon;
    public UILabel m_StrengthenDemand;
    public UILabel m_SilverDemand;
    public UILabel m_TitleLabel;
    public UILabel m_ItemRareLabel;
    public UILabel m_SaleOrNotLabel;
    private UIItemFrame m_ItemIconScript;
    public Transform m_ItemIconParent;
    public ParticleSystem m_ParticleSystem;

    /// <summary>
    /// 介面隱藏時修改一些介面位置
    /// </summary>
    public Transform[] m_Btm;

    /// <summary>
    /// Copied from the equipment hint in UpdateBase. Its IntensifyVal1 is the strengthen level that
    /// every attribute lookup here indexes by.
    /// </summary>
    private WarriorBagData m_BagData;

    /// <summary>
    /// Attribute values at the level current when the matching setter ran, kept so the getters can
    /// report the gain.
    /// </summary>
    private int _Within;
    private int _Outer;

    /// <summary>
    /// Reading this has a side effect: it may show a centre message. The getter reads the inner
    /// attribute at the current level and subtracts _Within. Rate-type values are shown as
    /// hundredths with a percent sign: new 1500, old 1200 gives "3%". Other types show the raw
    /// difference: 250 minus 200 gives "50".
    /// </summary>
    public IntensifyData m_Within
    {
        get
        {
            int igrowValue;
            string igrowValueStr = string.Empty;
            IntensifyData igrowValueData = Singleton<Data>.Inst.m_IntensifyData[m_ItemData.inValueStrengthenID];
            EAttributeEffect igrowValueEnum = igrowValueData.valueType;
            if (igrowValueEnum.IsShowRate())
            {
                igrowValue = igrowValueData.eachLvValue[m_BagData.IntensifyVal1];
                igrowValueStr = ((igrowValue - _Within) * 0.01).ToString() + "%";
                D.Log("內攻_新值:" + ((igrowValue * 0.01).ToString()) + "%-舊值:" + _Within * 0.01 + "%= " + igrowValueStr);
            }
            else
            {
                igrowValue = igrowValueData.eachLvValue[m_BagData.IntensifyVal1];
                igrowValueStr = (igrowValue - _Within).ToString();
                D.Log("內攻_新值:" + igrowValue + "-舊值:" + _Within + "= " + igrowValueStr);
            }

            // A zero difference shows no message.
            if (igrowValue - _Within != 0)
                UIs.AddCenterMessage(igrowValueEnum.GetAttributeText() + "+" + igrowValueStr, false);
            return igrowValueData;
        }
        set
        {
            EAttributeEffect igrowValueEnum = value.valueType;
            // Only the value at the current level is kept; the data object itself is not stored.
            _Within = value.eachLvValue[m_BagData.IntensifyVal1];
        }
    }

    /// <summary>
    /// Works like m_Within, but for the outer attribute table entry, and it compares against
    /// _Outer.
    /// </summary>
    public IntensifyData m_Outer
    {
        get
        {
            int igrowValue;
            string igrowValueStr = string.Empty;
            IntensifyData igrowValueData = Singleton<Data>.Inst.m_IntensifyData[m_ItemData.outValueStrengthenID];
            EAttributeEffect igrowValueEnum = igrowValueData.valueType;
            if (igrowValueEnum.IsShowRate())
            {
                igrowValue = igrowValueData.eachLvValue[m_BagData.IntensifyVal1];
                igrowValueStr = ((igrowValue - _Outer) * 0.01).ToString() + "%";
                D.Log("外攻_新值:" + ((igrowValue * 0.01).ToString()) + "%-舊值:" + _Outer * 0.01 + "%= " + igrowValueStr);
            }
            else
            {
                igrowValue = igrowValueData.eachLvValue[m_BagData.IntensifyVal1];
                igrowValueStr = (igrowValue - _Outer).ToString();
                D.Log("外攻_新值:" + igrowValue + "-舊值:" + _Outer + "= " + igrowValueStr);
            }

            if (igrowValue - _Outer != 0)
                UIs.AddCenterMessage(igrowValueEnum.GetAttributeText() + "+" + igrowValueStr, false);
            return igrowValueData;
        }

        set
        {
            EAttributeEffect igrowValueEnum = value.valueType;
            _Outer = value.eachLvValue[m_BagData.IntensifyVal1];
        }
    }

    public void UpdateBase()
    {
        InitItemIcon();

        // m_EquipmentIndex is one-based here, hence the minus one when indexing the slot array.
        MEquipment m_Equipment = UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo;

        UIItemFrame mItemFrame = m_Equipment.m_Equipment[m_Equipment.m_EquipmentIndex - 1].GetComponent<UIItemFrame>("ItemFrameObj");

        m_BagData = m_Equipment.m_Hint.m_BagData;
        m_ItemData = m_Equipment.m_Hint.m_ItemData;

        // Hides the "Label_1" child on every equipment slot, and the hint panel and its icon,
        // while this panel is shown.
        for (int i = 0; i < m_Equipment.m_Equipment.Length; i++)
        {
            m_Equipment.m_Equipment[i].GetComponent<UILabel>("Label_1").gameObject.SetActive(false);
        }
        m_Equipment.m_WarriorHint.GetComponent<UIPanel>().alpha = 0;
        m_Equipment.m_Hint.m_ItemIconScript.m_EquipmentIconSprite.gameObject.SetActive(false);
        //一些物品屬性文字
        ItemUtil.SetItemLabelName(m_TitleLabel, (ushort)m_BagData.Id);
        ItemUtil.SetItemLabelColor(m_TitleLabel, (ushort)m_BagData.Id);
        // A nonzero trade search type selects a text entry offset from 700000; zero hides the
        // label.
        if (m_ItemData.tradeSearchType != 0)
        {
            m_SaleOrNotLabel.gameObject.SetActive(true);
            m_SaleOrNotLabel.text = Text.Get(700000u + m_ItemData.tradeSearchType);
        }
        else
            m_SaleOrNotLabel.gameObject.SetActive(false);
        ItemUtil.SetItemRareLabel(m_ItemRareLabel, (ushort)m_BagData.Id);
        ItemUtil.SetItemLabelColor(m_ItemRareLabel, (ushort)m_BagData.Id);

        m_Lv.text = "[00fffd]" + Text.Get(700039u) + "[-][fcfad2]" + m_BagData.IntensifyVal1;
        IntensifyData mIntensifyData = Singleton<Data>.Inst.m_IntensifyData[m_ItemData.outValueStrengthenID];
        // Offset 0 shows the value at the current level.
        SetEAttributeEffect(mIntensifyData, m_OuterText, m_OuterHurt, 0, "[fcfad2]", "[fbef66]");
        mIntensifyData = Singleton<Data>.Inst.m_IntensifyData[m_ItemData.inValueStrengthenID];
        SetEAttributeEffect(mIntensifyData, m_WithinText, m_WithinHurt, 0, "[fcfad2]", "[fbef66]");
        //強化後增加數值
        if (m_BagData.IntensifyVal1 >= 100/*法寶強化等級上限*/)
        {
            m_NewLv.SetActive(false);
            m_UpgradeIcon[0].SetActive(true);
        }
        else
        {
            m_NewLv.text = Text.Get(700040u) + (m_BagData.IntensifyVal1 + 1);
            m_NewLv.SetActive(true);
            m_UpgradeIcon[0].SetActive(false);
        }
        m_UpgradeIcon[1].SetActive(!m_UpgradeIcon[0].gameObject.activeSelf);
        m_UpgradeIcon[2].SetActive(!m_UpgradeIcon[0].gameObject.activeSelf);

        // Next-level values (offset 1) are read only below the cap. This keeps eachLvValue[level +
        // 1] from being read at the top level.
        if (m_UpgradeIcon[2].gameObject.activeSelf)
        {
            mIntensifyData = Singleton<Data>.Inst.m_IntensifyData[m_ItemData.outValueStrengthenID];
            SetEAttributeEffect(mIntensifyData, m_NewOuterText, m_NewOuterHurt, 1, "[fcfad2]", "[6cff00]");
            mIntensifyData = Singleton<Data>.Inst.m_IntensifyData[m_ItemData.inValueStrengthenID];
            SetEAttributeEffect(mIntensifyData, m_NewWithinText, m_NewWithinHurt, 1, "[fcfad2]", "[6cff00]");
        }

        //強化數據
        int[] curIntensifyLv = new int[1] { m_BagData.IntensifyVal1 + 1 };
        ushort[] curIntensifyParams = new ushort[2];
        // The item kind picks which pair of formula ids gives the silver cost (index 0) and the
        // item 33016 cost (index 1).
        if (m_ItemData.kind < ItemKind.LegacyWeapon)
        {
            curIntensifyParams[0] = 235;
            curIntensifyParams[1] = 236;
        }
        else
        {
            curIntensifyParams[0] = 283;
            curIntensifyParams[1] = 284;
        }
        // 篩子顏色紅綠提示
        if (Singleton<Bag>.Inst.GetItemCount(33016) >= Function.GetFormulaResult(curIntensifyParams[1], curIntensifyLv))
         {
            m_StrengthenDemand.text = Singleton<Bag>.Inst.GetItemCount(33016) + "/" + Function.GetFormulaResult(curIntensifyParams[1], curIntensifyLv);
         }
         else
         {
             m_StrengthenDemand.text = "[ff5555]" + Singleton<Bag>.Inst.GetItemCount(33016) + "/" + Function.GetFormulaResult(curIntensifyParams[1], curIntensifyLv);
         }
        m_SilverDemand.text = Function.GetFormulaResult(curIntensifyParams[0], curIntensifyLv).ToString();

        // The preview icon copies the warrior id and index from the selected slot frame. It uses
        // this panel's sorting order so it draws with the panel.
        m_ItemIconScript.SetWarriorEquipInfo(mItemFrame.m_WarriorID, 0, mItemFrame.m_Index, false, false, (byte)GetComponent<UIPanel>().sortingOrder);
        m_ParticleSystem.gameObject.SetActive(false);

        // Marks the equipment panel as being in strengthen state.
        UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo.m_State = EEquipmentState.Strengthen;

        m_Btm[0].SetActive(false); //屬性升級箭頭
        m_Btm[1].localPosition = new Vector3(0, -160, 0);
    }

    /// <summary>
    /// Creates the item frame once and reuses it on later calls. It is parented under
    /// m_ItemIconParent at unit scale with no offset.
    /// </summary>
    private void InitItemIcon()
    {
        if (m_ItemIconScript == null)
        {
            GameObject itemCell = UIs.GetUI<UIFrame>().GetItemFrameObj(false, false, true, false, false, true, true);
            m_ItemIconScript = itemCell.GetComponent<UIItemFrame>();
            m_ItemIconScript.transform.parent = m_ItemIconParent;
            m_ItemIconScript.transform.localScale = Vector3.one;
            m_ItemIconScript.transform.localPosition = Vector3.zero;
            m_ItemIconScript.SetActive(true);
        }
    }

    /// <summary>
    /// Hides this panel and clears the hint selection with a null click. It then calls
    /// OnUIEquipmentInfo(0) to return the equipment panel.
    /// </summary>
    public void OnClick_Return()
    {
        gameObject.SetActive(false);
        MEquipment m_Equipment = UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo;
        m_Equipment.m_Hint.OnWarriorBGClicked(null);
        m_Equipment.OnUIEquipmentInfo(0);
    }

    /// <summary>
    /// 一鍵強化按鈕16/17
    /// </summary>
    public void OnClick_OneKeyStrengthen()
    {
        D.Log("---------一鍵強化----------");
        // Both setters must run before the request, while IntensifyVal1 still holds the old level,
        // so the getters can measure the gain later.
        m_Within = Singleton<Data>.Inst.m_IntensifyData[m_ItemData.inValueStrengthenID];
        m_Outer = Singleton<Data>.Inst.m_IntensifyData[m_ItemData.outValueStrengthenID];
        UIRoleMoreInfo uI = UIs.GetUI<UIRoleMoreInfo>();
        // Mode 2 is sent for the one-key button. The slot index is passed as the same one-based
        // value used by UpdateBase.
        uI.m_UIEquipmentInfo.SendStrengthen((byte)uI.m_RoleID, 2, (byte)(uI.m_UIEquipmentInfo.m_EquipmentIndex));
    }

    public void OnClick_Strengthen(bool iOpenBuySilver = true)
    {
        D.Log("---------強化----------");
        m_Within = Singleton<Data>.Inst.m_IntensifyData[m_ItemData.inValueStrengthenID];
        m_Outer = Singleton<Data>.Inst.m_IntensifyData[m_ItemData.outValueStrengthenID];
        UIRoleMoreInfo uI = UIs.GetUI<UIRoleMoreInfo>();
        // Mode 1 is sent for a single strengthen. iOpenBuySilver is forwarded to SendStrengthen.
        uI.m_UIEquipmentInfo.SendStrengthen((byte)uI.m_RoleID, 1, (byte)(uI.m_UIEquipmentInfo.m_EquipmentIndex), iOpenBuySilver);
    }

    /// <summary>
    /// iLV is an offset added to the item's current level before indexing eachLvValue: 0 gives the
    /// current value, 1 the next level. _Color2 is passed twice to GetAttributeText.
    /// </summary>
    public void SetEAttributeEffect(IntensifyData iIntensifyData, UILabel iText, UILabel iValue, int iLV = 0, string _Color1 = "", string _Color2 = "")
    {
        EAttributeEffect tEAttributeEffect = iIntensifyData.valueType;
        iText.text = Function.GetAttributeText(tEAttributeEffect, _Color1, _Color2, _Color2, new int[] { iIntensifyData.eachLvValue[m_BagData.IntensifyVal1 + iLV] }).ToString();
    }
}
