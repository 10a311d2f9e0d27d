
/// <summary>
/// Holds the player's current gem-socketing selection (role, equipment index, gem slot, that slot's
/// state and gem) as singleton state that UI components fill in before calling InserEven or
/// UpgradEven. InserEven checks the chosen gem against the slot state. When a socketed gem would be
/// replaced it asks for confirmation through a UICheckBox; otherwise it sends the equip request
/// straight to the server. UpgradEven looks up the gem, fills ItemUtil's shared material list,
/// works out a merge cost and opens the upgrade panel on UIEquipGem. Gems count as the same kind
/// when the kind of their first effect matches.
/// </summary>
public class EquipGem : Singleton<EquipGem>
{
    #region params
    public ushort m_CurRoleId;                        //当前角色ID

    public ESlotState m_eCurClickSlotState;           //当前点击的slot格子状态

    /// <summary>
    /// A negative value means no gem slot is picked, and InserEven and IsCanInser reject it; the
    /// packet sends this value plus one.
    /// </summary>
    public int m_CurClickSlotIndex;                   //当前点击的slot格子索引

    /// <summary>
    /// Written by UpgradEven. InserEven compares the new gem against it, and 0 makes
    /// IsGemSameKindWithEquipGem return false.
    /// </summary>
    public ushort m_CurClickInEquipGemId = 0;        //当前点击的装备格子中的装备的ID

    /// <summary>
    /// Zero-based on the client; the send step adds one.
    /// </summary>
    public int m_CurEquipIndex;                      //当前装备格子索引

    /// <summary>
    /// Kept as a field so that the confirmation callback sends the same gem that InserEven checked.
    /// </summary>
    public ushort m_CurInserGemId = 0;               //准备嵌入的宝石ID

    #endregion

    #region Public interface
    /// <summary>
    /// Returns false if either id is missing from the item table, otherwise compares the kind of
    /// each item's first effect, so both items need at least one effect.
    /// </summary>
    public bool IsSameKindGem(ushort iEquipGemId,  ushort iOtherGemId)
    {
        ItemData tItemData1 = null;
        if (Singleton<Data>.Inst.itemData.TryGetValue(iEquipGemId, out tItemData1) == false) return false;

        ItemData tItemData2 = null;
        if (Singleton<Data>.Inst.itemData.TryGetValue(iOtherGemId,out tItemData2) == false) return false;

        return tItemData1.effects[0].kind == tItemData2.effects[0].kind;
    }

    /// <summary>
    /// Same comparison as IsSameKindGem, with the clicked socketed gem as the first item.
    /// </summary>
    public bool IsSameKindCurGem(ushort iOtherGemId)
    {
        ItemData tItemData1 = null;
        if (Singleton<Data>.Inst.itemData.TryGetValue(m_CurClickInEquipGemId, out tItemData1) == false) return false;

        ItemData tItemData2 = null;
        if (Singleton<Data>.Inst.itemData.TryGetValue(iOtherGemId, out tItemData2) == false) return false;

        return tItemData1.effects[0].kind == tItemData2.effects[0].kind;
    }

    /// <summary>
    /// 宝石装备事件
    /// </summary>
    /// <param name="iInserGemId"></param>
    public void InserEven(ushort iInserGemId)
    {
        // Stored before any check, so even a rejected attempt replaces the pending gem id.
        m_CurInserGemId = iInserGemId;

        if (iInserGemId == 0)
        {
            //提示 未选择宝石
            UIs.AddCenterMessage("未選擇寶石", false);
            return;
        }

        if (m_CurClickSlotIndex < 0)
        {
            UIs.AddCenterMessage(Text.Get(700156), false);
            return;
        }
        if (m_eCurClickSlotState == ESlotState.Lock)   //该格子已锁定
        {
            //提示 未选取宝石洞
            UIs.AddCenterMessage("未選取寶石洞", false);
            return;
        }
        else if (m_eCurClickSlotState == 0)  //该格子宝石
        {
            // For state 0 only Warrior's other-equipment check applies; a false result rejects the
            // gem.
            if (!Singleton<Warrior>.Inst.IsHaveSameGemInOtherEquip(m_CurRoleId, iInserGemId, m_CurEquipIndex, m_CurClickSlotIndex))
            {
                //提示提示不可装备相同类型的宝石
                UIs.AddCenterMessage(Text.Get(700158), false);
                return;
            }
        }
        // This is not an else branch. For ImIn, three checks run in order: same id as the socketed
        // gem, Warrior's other-equipment check, then whether the new gem ranks above the socketed
        // one.
        if (m_eCurClickSlotState == ESlotState.ImIn)  //该格子有装备
        {
            if (iInserGemId == m_CurClickInEquipGemId)
            {
                //提示 一样的宝石
                UIs.AddCenterMessage(Text.Get(700159), false);
                return;
            }
            else if (!Singleton<Warrior>.Inst.IsHaveSameGemInOtherEquip(m_CurRoleId, iInserGemId, m_CurEquipIndex, m_CurClickSlotIndex))
            {
                //提示提示不可装备相同类型的宝石
                UIs.AddCenterMessage(Text.Get(700158), false);
                return;
            }
            else if (!Singleton<Warrior>.Inst.IsGemBiggrInEquipGem(iInserGemId, m_CurClickInEquipGemId))
            {
                //提示 无法覆盖低等级宝石
                UIs.AddCenterMessage(Text.Get(700181), false);
                return;
            }

            // Replacing needs confirmation, so nothing is sent here; CheckEquipCallback sends the
            // request only on a True result.
            UIs.OpenUI<UICheckBox>(new object[] { "裝備寶石", "裝備後於裝備上的寶石將被覆蓋 確定覆蓋?", "確定", "取消", string.Empty, (UICheckBox.CheckCallback)CheckEquipCallback });
            return;
        }
        // Reached by any slot state that passed the checks above and is not ImIn, and sends at
        // once.
        Send_006_022_EquipGem();
    }

    /// <summary>
    /// Runs the same checks as InserEven but stores nothing and sends nothing, showing literal
    /// messages instead of Text ids. For ImIn the rank check comes before the other-equipment
    /// check, the reverse of InserEven's order.
    /// </summary>
    public bool IsCanInser(ushort iInserGemId)
    {
        // Never changed, so any path that reaches the end returns true.
        bool tIsCanInser = true;
        if (iInserGemId == 0)
        {
            //提示 未选择宝石
            UIs.AddCenterMessage("未選擇寶石", false);
            return false;
        }
        if (m_CurClickSlotIndex < 0) 
        {
            //提示 未选取宝石洞
            UIs.AddCenterMessage("未選取寶石洞", false);          
            return false;
        }

        if (m_eCurClickSlotState == ESlotState.Lock)    //该格子已锁定
        {
            //提示 未选取宝石洞
            UIs.AddCenterMessage("未選取寶石洞", false);          
            return false;
        }
        else if (m_eCurClickSlotState == 0)  //该格子宝石
        {
            if (!Singleton<Warrior>.Inst.IsHaveSameGemInOtherEquip(m_CurRoleId, iInserGemId, m_CurEquipIndex, m_CurClickSlotIndex))
            {
                //提示提示不可装备相同类型的宝石
                UIs.AddCenterMessage("已裝備相同類型寶石", false);
                return false;
            }
        }
        if (m_eCurClickSlotState == ESlotState.ImIn)  //该格子有装备
        {
            if (iInserGemId == m_CurClickInEquipGemId)
            {
                //提示 一样的宝石
                UIs.AddCenterMessage("一樣的寶石", false);                 
                return false;
            }
            else if (!Singleton<Warrior>.Inst.IsGemBiggrInEquipGem(iInserGemId, m_CurClickInEquipGemId))
            {
                //提示 无法覆盖低等级宝石
                UIs.AddCenterMessage("不可覆蓋", false);                
                return false;
            }
            else if (!Singleton<Warrior>.Inst.IsHaveSameGemInOtherEquip(m_CurRoleId, iInserGemId, m_CurEquipIndex, m_CurClickSlotIndex))
            {
                //提示提示不可装备相同类型的宝石
                UIs.AddCenterMessage("已裝備相同類型寶石", false);
                return false;
            }
        }
        return tIsCanInser;
    }
     
    /// <summary>
    /// 宝石强化事件
    /// </summary>
    /// <param name="iUpgradGemId"></param>
    public void UpgradEven(ushort iUpgradGemId)
    {
        // Unlike InserEven, this stores the id as the clicked socketed gem, which later same-kind
        // checks compare against.
        m_CurClickInEquipGemId = iUpgradGemId;

        UIEquipGem tUIEquipGem = UIs.GetUI<UIEquipGem>();
        // A zero id stops here, before any item table lookup.
        if (iUpgradGemId == 0)
        {
            UIs.AddCenterMessage(Text.Get(700154), false);          
            return;
        }
        int  tGemCount = 0;
        uint tUseMoney = 0;
        tGemCount = Singleton<Bag>.Inst.GetItemCount(iUpgradGemId);
        ItemData tItemData = null;
        Singleton<Data>.Inst.itemData.TryGetValue(iUpgradGemId, out tItemData);

        ItemData tItemDataNext = null;
        // The next-level item matters only for its equipMergeID, which keys the merge cost in
        // GetGemMergeMoney.
        Singleton<Data>.Inst.itemData.TryGetValue(tItemData.equipNextLevelItem, out tItemDataNext);

        // refinedID 1 needs two copies already in the bag. The cost is ItemUtil.ConculateMoney for
        // two copies plus the merge fee; with fewer copies the panel opens disabled and shows a
        // cost of 0.
        if (tItemData.effects[0].refinedID == 1)  //若为白色宝石 2合1
        {
            if (tGemCount >= 2)   //宝石合成
            {
                ItemUtil.m_MaterialInfoList.Clear();
                ItemUtil.MaterialInfo tMaterialInfo = new ItemUtil.MaterialInfo();
                tMaterialInfo.m_Id = tItemData.Id;
                tMaterialInfo.m_Count = 2;
                ItemUtil.m_MaterialInfoList.Add(tMaterialInfo);

                tUseMoney = ItemUtil.ConculateMoney(tItemData, 2) + GetGemMergeMoney(tItemDataNext.equipMergeID);
                tUIEquipGem.OpenUpgradGemUIver2(true, tUseMoney);
            }
            else     //合成所需材料不足
            {
                tUIEquipGem.OpenUpgradGemUIver2(false, tUseMoney);         
            }
            return;
        }
        // Checked only after the refinedID 1 branch has returned; refinedID 8 opens no panel.
        if (tItemData.effects[0].refinedID == 8)  //若为最高阶红宝石
        {
            UIs.AddCenterMessage("寶石已達最高階級", false);  
            return;
        }
        // With two or more in the bag, the material list holds two of this gem and the cost is
        // only the merge fee.
        if (tGemCount >= 2)   //宝石合成
        {
            ItemUtil.m_MaterialInfoList.Clear();
            ItemUtil.MaterialInfo tMaterialInfo = new ItemUtil.MaterialInfo();
            tMaterialInfo.m_Id = tItemData.Id;
            tMaterialInfo.m_Count = 2;
            ItemUtil.m_MaterialInfoList.Add(tMaterialInfo);
            tUseMoney =  GetGemMergeMoney(tItemDataNext.equipMergeID);
            tUIEquipGem.OpenUpgradGemUIver2(true, tUseMoney);
        }
        else  //合成宝石
        {
            // With fewer than two, the list records what the bag holds (the count narrowed to
            // byte). The shortfall 2 - count is then checked and priced; for example, count 1
            // gives one listed gem, a shortfall of 1, and a cost of ConculateMoney(item, 1) plus
            // the merge fee.
            if (tGemCount != 0)  //若材料不足2个,但不为0个
            {
                ItemUtil.m_MaterialInfoList.Clear();
                ItemUtil.MaterialInfo tOneMaterialInfo = new ItemUtil.MaterialInfo();
                tOneMaterialInfo.m_Id = tItemData.Id;
                tOneMaterialInfo.m_Count =(byte)tGemCount;
                ItemUtil.m_MaterialInfoList.Add(tOneMaterialInfo);
            }
            else   //若拥有0个材料
            {
                ItemUtil.m_MaterialInfoList.Clear();
            }

            // Both branches compute the same cost; only the enable flag passed to the panel
            // differs.
            if (ItemUtil.IsItemHaveMaterial(tItemData, 2 - tGemCount))   //背包拥有足够的材料
            {               
                tUseMoney = ItemUtil.ConculateMoney(tItemData, 2 - tGemCount) + GetGemMergeMoney(tItemDataNext.equipMergeID);
                tUIEquipGem.OpenUpgradGemUIver2(true, tUseMoney);
            }
            else  //背包不足材料
            {
                tUseMoney = ItemUtil.ConculateMoney(tItemData, 2 - tGemCount) + GetGemMergeMoney(tItemDataNext.equipMergeID);
                tUIEquipGem.OpenUpgradGemUIver2(false, tUseMoney);          
            }
        }
    }

    //获取宝石合成费用
    public uint GetGemMergeMoney(ushort iequipMergeId)
    {
        // Defaults to 1 when the merge id is not in the merge table, otherwise returns that
        // entry's compositeMoney.
        uint tempMoneyPrice = 1;
        MergeData tMergeData;
        if (Singleton<Data>.Inst.mergeData.TryGetValue(iequipMergeId, out tMergeData))
        {
            tempMoneyPrice = tMergeData.compositeMoney;         
        }
        return tempMoneyPrice;
    }
    #endregion

    /// <summary>
    /// Handles the dialog opened by InserEven: True sends the request using the stored fields,
    /// False does nothing, and the dialog is closed after either result.
    /// </summary>
    private void CheckEquipCallback(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        switch (result)
        {
            case UICheckBox.ECheckResult.True:
                Send_006_022_EquipGem();
                break;
            case UICheckBox.ECheckResult.False:
                break;
        }
        UIs.CloseUI<UICheckBox>();
    }

    public bool IsGemSameKindWithEquipGem(ushort iGemId)
    {
        // With no clicked socketed gem, nothing can match.
        if(m_CurClickInEquipGemId == 0)
        {
            return false;
        }

        ItemData EquipedGemData = null;
        if (Singleton<Data>.Inst.itemData.TryGetValue(m_CurClickInEquipGemId, out EquipedGemData) == false) { }

        ItemData tGemData = null;
        if (Singleton<Data>.Inst.itemData.TryGetValue(iGemId, out tGemData) == false) { }

        return EquipedGemData.effects[0].kind == tGemData.effects[0].kind;
    }

    /// <summary>
    /// Field order is role id, equipment index, gem id, slot index, under message type 6, subtype
    /// 22. Both indexes are narrowed to byte after the shift.
    /// </summary>
    private void Send_006_022_EquipGem()
    {
        Packet Send_Packet = new Packet();
        Send_Packet.Add(m_CurRoleId);
        Send_Packet.Add((byte)(m_CurEquipIndex + 1));    //服务器 1~8  客户端 0~7
        Send_Packet.Add(m_CurInserGemId);
        Send_Packet.Add((byte)(m_CurClickSlotIndex + 1));  //服务器 1~8  客户端 0~7
        ClientSocket.Send((byte)6, (byte)22, Send_Packet, true, true);
    }
}
