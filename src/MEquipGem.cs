/*
 * A MonoBehaviour for one equipment entry in the gem screen. Init creates its item frame, and
 * SetData then fills the title, name, frame, gem slot visibility and gem icons from item and bag
 * data. How many gem slots show depends on the equipment's color. GetGemColor maps a gem's first
 * effect kind to an icon tint, and the SetGems helpers show or hide icons by gem id.
 */
using UnityEngine;

public class MEquipGem : MonoBehaviour
{
    #region params
    /// <summary>
    /// Zero-based, matching EquipGem.m_CurEquipIndex.
    /// </summary>
    public int m_EquipIndex;              //当前装备格子索引

    /// <summary>
    /// Created by CreatEquipIcon, so Init must run before SetData uses it.
    /// </summary>
    public UIItemFrame m_ItemFrame;

    public UILabel m_LabEquipTitle;
    public UILabel m_LabEquipName;

    /// <summary>
    /// SetGemSlotSlot only ever turns on indexes 0 and 1.
    /// </summary>
    public GameObject [] m_GemGrids;     //宝石槽
    public UISprite  [] m_GemIcons;      //宝石图标

    /// <summary>
    /// Parent transform for the item frame created in CreatEquipIcon.
    /// </summary>
    public GameObject m_Animation;

    public EEquipType m_eEquipType;      /*  0  raid[武器] 1  helm[头盔] 2  clothse[衣服]  
												        3  pants[裤子] 4  shoes[鞋子] 5  neck[项链] 
												        6  ring[戒指] 7  accessory[饰品]   */

    public ItemData m_ItemData;

    public WarriorBagData m_WarriorBagData;
    /// <summary>
    /// Shown for colors up to Blue, which get no gem slots.
    /// </summary>
    public GameObject m_BlackObj;
    #endregion

    #region view
    public void Init()
    {
        CreatEquipIcon();
    }
    /// <summary>
    /// Used both as the frame's transform scale and for its particle setup, so it must be set
    /// before Init runs.
    /// </summary>
    public float m_FrameScale = 0.7f;

    public void CreatEquipIcon()
    {
        GameObject tGameObject= UIs.GetUI<UIFrame>().GetItemFrameObj(false, false, false, false, false, true, true, false);
        // Reparented under the animation object and placed 86 units left of it in local space.
        tGameObject.transform.parent = m_Animation.transform;
        tGameObject.transform.localScale = new Vector3(m_FrameScale, m_FrameScale, m_FrameScale);
        tGameObject.transform.localPosition = new Vector3(-86, 0, 0);
        tGameObject.SetActive(true);
        m_ItemFrame = tGameObject.GetComponent<UIItemFrame>();
        m_ItemFrame.InitEquipParticleObj(m_FrameScale);
    }

    /// <summary>
    /// 设置装备数据
    /// </summary>
    /// <param name="ieEquipGear"></param>
    /// <param name="iItemData"></param>
    /// <param name="iBagData"></param>
    public void SetData(EEquipType ieEquipGear, ItemData iItemData, WarriorBagData iBagData)
    {
        // Slots are set from the item's color before anything else is filled in.
        SetGemSlotSlot(iItemData.color);
        m_eEquipType = ieEquipGear;
        m_LabEquipTitle.text = Singleton<Warrior>.Inst.GetEqupiTitle(iItemData.kind);
        ItemUtil.SetItemLabelName(m_LabEquipName,(ushort)(iBagData.Id));

        m_ItemFrame.SetEquipItem((ushort)iBagData.Id);
        // Relies on EItemColor's order: White, Green and Blue compare at or below Blue.
        if (iItemData.color <= EItemColor.Blue)
        {
            m_BlackObj.SetActive(true);
        }
        else
        {
            m_BlackObj.SetActive(false);
        }      

        // Icons come from the bag entry's GemID through Warrior.SetGemIcon, not from this class's
        // SetGems.
        Singleton<Warrior>.Inst.SetGemIcon(iBagData.GemID, m_GemIcons);
    }

    /// <summary>
    /// 根据装备品质显示镶嵌宝石数量
    /// </summary>
    /// <param name="iItemColor"></param>
    private void SetGemSlotSlot(EItemColor iItemColor)
    {
        // Every slot is hidden first, so a color not listed below leaves them all hidden; Purple
        // shows one slot, Gold and GoldOne show two.
        for(int i=0;i< m_GemGrids.Length;++i)
        {
            m_GemGrids[i].SetActive(false);
        }
        switch (iItemColor)
        {
            case EItemColor.White:
            case EItemColor.Green:
            case EItemColor.Blue:
                break;
            case EItemColor.Purple:
                m_GemGrids[0].SetActive(true);
                break;
            case EItemColor.Gold:
            case EItemColor.GoldOne:
                m_GemGrids[0].SetActive(true);
                m_GemGrids[1].SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 显示宝石
    /// </summary>
    /// <param name="iGemIDs"></param>
    private void SetGems(ushort[] iGemIDs)
    {
        // Only the icon at the id array's last index is touched, and it is hidden; the icon array
        // must be at least that long.
        for (int index = 0; index < iGemIDs.Length ; index++)
        {
            if (index == iGemIDs.Length -1)
            {
                m_GemIcons[index].SetActive(false);
            }
        }
    }
    /// <summary>
    /// 显示宝石
    /// </summary>
    /// <param name="iGemIDs"></param>
    private void SetGems(ushort [] iGemIDs, UISprite[] iGemIcons)
    {
        // A count other than 3 only logs a warning and the loop still runs.
        if (iGemIcons.Length != 3)
        {
            D.LogWarning("傳入的寶石UISprite數量異常 = " + iGemIcons.Length);
        }

        for (int index = 0; index < iGemIcons.Length  ; index++)
        {
            // The id array is indexed by icon position, so it must be at least as long as the icon
            // array.
            if (iGemIDs[index] != 0)
            {
                iGemIcons[index].SetActive(true);
                iGemIcons[index].color = GetGemColor(iGemIDs[index]);
            }
            else
            {
                iGemIcons[index].SetActive(false);
            }
        }

        // With three or more icons, the third icon's parent is hidden even if that icon was just
        // turned on.
        if (iGemIcons.Length > 2)
        {
            iGemIcons[2].parent.SetActive(false);
        }
    }

    /// <summary>
    /// Unlisted gem kinds stay black. The kind comes from the item's first effect, cast to
    /// EGemType.
    /// </summary>
    private Color GetGemColor(ushort iItemId)
    {
        Color tColor = Color.black;
        ItemData tItemData = null;
        Singleton<Data>.Inst.itemData.TryGetValue(iItemId, out tItemData);

        EGemType tECurGemType = (EGemType)tItemData.effects[0].kind;
        switch (tECurGemType)
        {
            case EGemType.Power:
                tColor = new Color(1, 0.74509803921568628f, 0, 1.0f);
                break;
            case EGemType.Agi:
                tColor = new Color(19f / 255f, 0 / 255f, 250f / 255f);
                break;
            case EGemType.Str:
                tColor = new Color(249.0f/255.0f , 192.0f / 255.0f, 137.0f / 255.0f, 1.0f);
                break;
            case EGemType.Qimai:
                tColor = new Color(253f / 255f, 1, 1);
                break;
            case EGemType.Potential:
                tColor = new Color(209.0f/255.0f , 30.0f / 255.0f, 238.0f / 255.0f, 1.0f);
                break;
            case EGemType.Dex:
                tColor = new Color(238.0f/255.0f , 30.0f / 255.0f, 69.0f / 255.0f, 1.0f);
                break;
            case EGemType.Dodge:
                tColor = new Color(30.0f/255.0f , 238.0f / 255.0f, 195.0f / 255.0f, 1.0f);
                break;
            case EGemType.Cri:
                tColor = new Color(30.0f/255.0f , 238.0f / 255.0f, 195.0f / 255.0f, 1.0f);
                break;
            case EGemType.DefCri:
                tColor = new Color(182f / 255f, 182f / 255f, 182f / 255f, 1);
                break;
            case EGemType.Speed:
                tColor = new Color(9f / 255f, 112f / 255f, 238f / 255f, 1);
                break;
            default:
                break;
        }
        return tColor;
    }

    #endregion

    private void Update()
    {
    }
}
