/*
 * Drives one gem slot or gem list entry in the gem UI. It holds the slot's state and item id,
 * shows the name, effect and lock text, and forwards clicks to the EquipGem singleton. SlotOnLock,
 * SlotOnEmpty and SetGemData(ItemData) move the slot between the Lock, Empty and ImIn states that
 * EquipGem checks before inserting. The item frame comes from CreatGemIcon and must exist before
 * the methods that use it are called.
 */
using UnityEngine;

public class MGem : MonoBehaviour
{
    #region params
    /// <summary>
    /// Set by SlotOnLock, SlotOnEmpty and SetGemData(ItemData).
    /// </summary>
    public ESlotState m_eSlotState;   //标志对应的宝石插槽格子状态

    public EGemUseState m_eGemUseState;

    /// <summary>
    /// SlotOnLock picks its message by whether this is 0.
    /// </summary>
    public int m_SlotIndex;      //当前slot格子索引

    public int m_DataIndex;      //当前slot格子对应的数据索引

    /// <summary>
    /// Passed to EquipGem by both click handlers; 0 makes insertion and upgrade show a no-gem
    /// message.
    /// </summary>
    public ushort m_ItemId;

    public GameObject m_Animation;

    /*******   槽常规状态下相关     *************/
    public UISprite m_LockIcon;             //锁定图标
    public UISprite m_GemIcon;               //插槽中的宝石预览

    public UISprite m_TargetIcon;             //宝石预览 图标
    public UILabel m_LabGemName;             //宝石预览 名称
    public UILabel m_LabEffectInfo;          //宝石预览 效果
    public UILabel m_LabCenterInfo;          //槽中文字信息

    /// <summary>
    /// Created by CreatGemIcon.
    /// </summary>
    public UIItemFrame m_ItemFrame;

    /******    升级宝石 ***************/
    public UILabel m_LabBtnWord;
    public UISprite m_SpriteBtnBk;
    public UIButton m_BtnInser;
    public GameObject m_BtnObj;

    private bool m_IsCanClick;
    #endregion

    #region Function 
    public void SetGemData(ItemSaveData iItemSaveData)
    {
        ItemData tItemData = null;
        // Uses the saved item's id and fills only the name and description labels; the frame is
        // left unchanged.
        Singleton<Data>.Inst.itemData.TryGetValue(iItemSaveData.itemId, out tItemData);     
        m_LabGemName.text = Text.Get(tItemData.name);
        m_LabEffectInfo.text = Text.Get(tItemData.description);   
    }

    public void SetGemData(MyBagItem iBagItem, UIScrollView ScrollParent)
    {
        ItemData tItemData = null;
        Singleton<Data>.Inst.itemData.TryGetValue(iBagItem.item.itemId, out tItemData);
        m_LabGemName.text = Text.Get(tItemData.name);
        // Effect text is built from the first effect's kind and value, using fixed color tags.
        m_LabEffectInfo.text = Function.GetAttributeText((EAttributeEffect)(byte)tItemData.effects[0].kind, "[FCFAD2]", "[53FF53]", "[53FF53]", new int[] { tItemData.effects[0].value } );

        m_ItemFrame.SetBagItem(iBagItem, ScrollParent);
        // Stored so that the click handlers act on this bag gem.
        m_ItemId = iBagItem.item.itemId;
    }

    public void OnClick_Btn()
    {
        Singleton<EquipGem>.Inst.InserEven(m_ItemId);
    }

    /// <summary>
    /// Registers this entry with the panel before UpgradEven opens the upgrade view for its item.
    /// </summary>
    public void OnClick_Upgrad()
    {
        UIs.GetUI<UIEquipGem>().SetClickEquipGemData(this);
        Singleton<EquipGem>.Inst.UpgradEven(m_ItemId);
    }

    public void CreatGemIcon(Vector3 iPos, float iScale)
    {
        GameObject tGameObject = UIs.GetUI<UIFrame>().GetItemFrameObj(true, false, true, false, false, false, false, false);
        tGameObject.transform.parent = m_Animation.transform;
        tGameObject.transform.localScale = new Vector3(iScale, iScale, iScale);
        tGameObject.transform.localPosition = iPos;
        tGameObject.SetActive(true);
        m_ItemFrame = tGameObject.GetComponent<UIItemFrame>();
        // The frame's collider is turned off so that clicks are not taken by the frame.
        m_ItemFrame.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// 设置宝石数据
    /// </summary>
    /// <param name="iIcon"></param>
    /// <param name="iNameId"></param>
    /// <param name="iInfoId"></param>
    public void SetGemData(ushort iIcon, uint iNameId, uint iInfoId)
    {
        // Shows the icon id with a count of 1 and fills both labels from text ids.
        m_ItemFrame.SetCommonInfoItem(iIcon, false, 1u);
        m_LabGemName.text = Text.Get(iNameId);
        m_LabEffectInfo.text = Text.Get(iInfoId);       
    }

    //3.0.1 更新新款装备插槽方式
    public void SetGemDataVer3(EItemColor iEquipColor, ItemData iGemData)
    {
        //隐藏文字
        m_LabGemName.SetActive(false);
        // Hides the name and effect labels and clears all three texts.
        m_LabEffectInfo.SetActive(false);

        m_LabGemName.text = string.Empty;
        m_LabEffectInfo.text = string.Empty;
        m_LabCenterInfo.text = string.Empty;
    }

    public void SetGemData(ItemData iGemData)
    {
        // Marks the slot ImIn and stores the gem id so EquipGem's checks can compare against it.
        m_eSlotState = ESlotState.ImIn;
        m_ItemId = iGemData.Id;
        m_LockIcon.SetActive(false);
        m_LabCenterInfo.SetActive(false);
        m_LabGemName.SetActive(true);
        m_LabEffectInfo.SetActive(true);
        m_LabGemName.text = Text.Get(iGemData.name);
        m_LabEffectInfo.text = Function.GetAttributeText((EAttributeEffect)(byte)iGemData.effects[0].kind, "[FCFAD2]", "[53FF53]", "[53FF53]", new int[] { iGemData.effects[0].value });
        m_ItemFrame.SetCommonInfoItem(iGemData.Id, false, 1u);
    }
    /// <summary>
    /// 设置插槽上锁状态
    /// </summary>
    public void SlotOnLock()
    {
        // Marks the slot Lock, which InserEven rejects, and clears the frame.
        m_eSlotState = ESlotState.Lock;
        m_LockIcon.SetActive(true);
        m_LabGemName.SetActive(false);
        m_LabEffectInfo.SetActive(false);
        m_LabCenterInfo.SetActive(true);
        m_ItemFrame.SetEmpty();
        if (m_SlotIndex == 0)
        {
            // Slot 0 gets one locked message, and every other slot index gets another.
            m_LabCenterInfo.text = Text.Get(700130);
        }
        else
        {
            m_LabCenterInfo.text = Text.Get(700131);
        }
    }
    /// <summary>
    /// 设置插槽为空
    /// </summary>
    public void SlotOnEmpty()
    {
        // Marks the slot Empty; InserEven sends at once for this state when no check fails.
        m_eSlotState = ESlotState.Empty;
        m_LockIcon.SetActive(false);
        m_LabGemName.SetActive(false);
        m_LabEffectInfo.SetActive(false);
        m_LabCenterInfo.SetActive(true);
        m_ItemFrame.SetEmpty();
        m_LabCenterInfo.text = Text.Get(700129);
    }
    #endregion
}
