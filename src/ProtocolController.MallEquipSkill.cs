/*
 * Handlers for incoming server packets covering the mall, bag items, gashapon, equipment gems,
 * strengthening, refining and enchanting, the Indiana screens, and in-battle skill, hit and status
 * events. Most methods either pass the packet whole to a singleton manager or UI, or read fields
 * from it in a fixed order and apply them to the Warrior, Stage, Mall or Data singletons and to
 * whichever UI is open. Because fields are consumed sequentially, the order of the Get calls is
 * the wire layout, and reordering them corrupts every later value. Many handlers read a leading
 * result byte in which 1 means success; other values are shown as center messages or logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ProtocolController
{
    /// <summary>
    /// Passes the packet unread to the mall, which parses the purchase result itself.
    /// </summary>
    public void Protocol_005_080(Packet packet)
    {
        Singleton<Mall>.Inst.Protocol_RecBuyItem(packet);
    }

    public void Protocol_005_081(Packet packet)
    {
        Singleton<Mall>.Inst.Protocol_RecBuyRecord(packet);
    }

    public void Protocol_005_082(Packet packet)
    {
        Singleton<Mall>.Inst.Protocol_RecBlackGoods(packet);
    }

    /// <summary>
    /// Accepts the packet and does nothing with it.
    /// </summary>
    public void Protocol_005_084(Packet packet)
    {
    }

    public void Protocol_005_090(Packet packet)
    {
        Singleton<Mall>.Inst.Protocol_RecUIConsumer(packet);
    }

    /// <summary>
    /// Rebuilds the buy panel list from fixed-size records. Each record is a ushort, a byte and a
    /// uint, 7 bytes in all, which is why the length is divided by 7.
    /// </summary>
    public void Protocol_005_092(Packet packet)
    {
        List<Buy_interface_Panel> panels = new List<Buy_interface_Panel>();
        // Integer division drops any trailing partial record. A 21-byte packet yields 3 records,
        // and a 20-byte packet yields 2.
        int count = packet.Length / 7;
        for (int i = 0; i < count; i++)
        {
            Buy_interface_Panel item = new Buy_interface_Panel();
            item.m_SpentAurea = packet.Get<ushort>(0);
            item.m_CritAmount = packet.Get<byte>(0);
            item.m_GetAmount = packet.Get<uint>(0);
            // Records with a zero spent amount are read but not kept, so the list can be shorter
            // than count.
            if (item.m_SpentAurea != 0)
            {
                panels.Add(item);
            }
        }
        // Replaces the whole list on the Buy_interface singleton instead of merging into it.
        Singleton<Buy_interface>.Inst.m_GetDataList = panels;
    }

    public void Protocol_005_098(Packet packet)
    {
        Singleton<Mall>.Inst.Protocol_RecUIQuery(packet);
    }

    /// <summary>
    /// Reads a ushort and two bytes, then leaves them unused.
    /// </summary>
    public void Protocol_005_099(Packet packet)
    {
        ushort key = packet.Get<ushort>(0);
        byte firstValue = packet.Get<byte>(0);
        byte secondValue = packet.Get<byte>(0);
    }

    public void Protocol_005_100(Packet packet)
    {
        Singleton<Mall>.Inst.Protocol_RecUIConsumerTime(packet);
    }

    public void Protocol_005_101(Packet packet)
    {
        Singleton<Bag>.Inst.RecUseLuckyBagItem(packet);
    }

    public void Protocol_005_102(Packet packet)
    {
        Singleton<Bag>.Inst.RecUseBagItem(packet);
    }

    /// <summary>
    /// The packet is handled only when the gashapon UI exists and is visible. Otherwise it is
    /// dropped unread.
    /// </summary>
    public void Protocol_005_103(Packet packet)
    {
        UIGashapon gashaponUI = UIs.GetUI<UIGashapon>();
        if (gashaponUI != null && gashaponUI.isVisible)
        {
            gashaponUI.Rcv_ObtianInfo(packet);
        }
    }

    /// <summary>
    /// Reads three consecutive blocks, one for each sell type in this array's order. Each block
    /// holds two ushort pairs, then a uint, then a byte.
    /// </summary>
    public void Protocol_005_104(Packet packet)
    {
        EUISell[] sellTypes = new EUISell[3]
        {
            EUISell.GashaponVipAdjunct,
            EUISell.GashaponHeroAdjunct,
            EUISell.GashaponTaelAdjunct
        };
        // The same two arrays are refilled for each sell type rather than reallocated. A reference
        // kept by the callee would therefore see the next block's values.
        ushort[] firstValues = new ushort[2];
        ushort[] secondValues = new ushort[2];
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                firstValues[j] = packet.Get<ushort>(0);
                secondValues[j] = packet.Get<ushort>(0);
            }
            // C# evaluates arguments left to right, so the uint is read before the byte, which
            // matches the block layout.
            Singleton<Mall>.Inst.UpdateGashaponAdjunctData(sellTypes[i], firstValues, secondValues, packet.Get<uint>(0), packet.Get<byte>(0));
        }
    }

    public void Protocol_005_105(Packet packet)
    {
        Singleton<Bag>.Inst.RecUsePassiveItem(packet);
    }

    /// <summary>
    /// Reads four ushorts, logs them, then adds the first item as intact and the second as scrap.
    /// </summary>
    public void Protocol_005_107(Packet packet)
    {
        ushort itemId = packet.Get<ushort>();
        ushort count = packet.Get<ushort>();
        ushort originalItemId = packet.Get<ushort>();
        ushort originalCount = packet.Get<ushort>();
        D.Log(string.Format("物品ID:{0} 數量:{1} 原物品ID:{2} 原物品數量:{3}", new object[4] { itemId, count, originalItemId, originalCount }));
        Singleton<GetHero>.Inst.AddHero(itemId, count, EGetHero.Intact);
        Singleton<GetHero>.Inst.AddHero(originalItemId, count, EGetHero.Scrap);
    }

    public void Protocol_006_002(Packet packet)
    {
        // Argument order fixes the read order: the weapon is read first, then the hot key data.
        Singleton<Role>.Inst.SetHotKey(packet.Get<EWeapon>(0), packet.Get(new SkillHotKey()));
    }

    /// <summary>
    /// Result of inserting a gem into equipment. On success the slot's bag data is replaced, and
    /// the gem UI refreshes if it is visible.
    /// </summary>
    public void Protocol_006_022(Packet packet)
    {
        byte result = packet.Get<byte>();
        switch (result)
        {
            case 1:
                {
                    ushort id = packet.Get<ushort>();
                    // The slot arrives 1-based, and every use subtracts 1. Slot 1 becomes index 0.
                    byte slot = packet.Get<byte>();
                    WarriorBagData bagData = packet.Get<WarriorBagData>();
                    // The packet carries a warrior id, which is converted to the index that
                    // Warrior's bag setters expect.
                    ushort warriorIndex = Singleton<Warrior>.Inst.GetWarriorIndex(id);
                    Singleton<Warrior>.Inst.SetWarriorBag(warriorIndex, slot - 1, bagData);
                    UIEquipGem equipGemUI = UIs.GetUI<UIEquipGem>();
                    if (equipGemUI != null && equipGemUI.isVisible)
                    {
                        equipGemUI.SetParticle(EParticleType.Instal);
                        equipGemUI.UpdateEquipList(id);
                        // A negative result from GetEquipEmptySlot keeps the current selection
                        // (Resident). Otherwise the UI auto-selects, presumably the empty slot
                        // that was found.
                        if (equipGemUI.GetEquipEmptySlot(slot - 1) < 0)
                        {
                            equipGemUI.ShowCurEquipData(slot - 1, ESelectSlotMod.Resident);
                        }
                        else
                        {
                            equipGemUI.ShowCurEquipData(slot - 1, ESelectSlotMod.AutoSelect);
                        }
                    }
                    break;
                }
            // Failure codes 2 to 11 each show a fixed center message. Unknown codes show nothing.
            case 2:
                UIs.AddCenterMessage("錯誤俠客資訊");
                break;
            case 3:
                UIs.AddCenterMessage("俠客品階太低");
                break;
            case 4:
                UIs.AddCenterMessage("錯誤的裝備位置");
                break;
            case 5:
                UIs.AddCenterMessage("錯誤的物品ID");
                break;
            case 6:
                UIs.AddCenterMessage("物品的種類不是寶石");
                break;
            case 7:
                UIs.AddCenterMessage("沒有對應的裝備存擋");
                break;
            case 8:
                UIs.AddCenterMessage("沒有寶石空位");
                break;
            case 9:
                UIs.AddCenterMessage("俠客位階不夠 須大於 5 階");
                break;
            case 10:
                UIs.AddCenterMessage("刪除道具失敗");
                break;
            case 11:
                UIs.AddCenterMessage("塞寶石失敗");
                break;
        }
    }

    /// <summary>
    /// Result of upgrading a gem. On success one gem id in one equipment slot is replaced, and the
    /// gem UI refreshes and closes its upgrade panel.
    /// </summary>
    public void Protocol_006_023(Packet packet)
    {
        byte result = packet.Get<byte>();
        switch (result)
        {
            case 1:
                {
                    ushort id = packet.Get<ushort>();
                    byte slot = packet.Get<byte>();
                    // Both the equipment slot and the gem slot arrive 1-based and are converted to
                    // 0-based for SetWarriorGem.
                    byte gemSlot = packet.Get<byte>();
                    ushort gemId = packet.Get<ushort>();
                    ushort warriorIndex = Singleton<Warrior>.Inst.GetWarriorIndex(id);
                    Singleton<Warrior>.Inst.SetWarriorGem(warriorIndex, slot - 1, gemSlot - 1, gemId);
                    UIEquipGem equipGemUI = UIs.GetUI<UIEquipGem>();
                    if (equipGemUI != null && equipGemUI.isVisible)
                    {
                        equipGemUI.SetParticle(EParticleType.Upgrad);
                        equipGemUI.UpdateEquipList(id);
                        if (equipGemUI.GetEquipEmptySlot(slot - 1) < 0)
                        {
                            equipGemUI.ShowCurEquipData(slot - 1, ESelectSlotMod.Resident);
                        }
                        else
                        {
                            equipGemUI.ShowCurEquipData(slot - 1, ESelectSlotMod.AutoSelect);
                        }
                        // The upgrade panel closes only after the equipment view is redrawn, and
                        // only while the gem UI is visible.
                        equipGemUI.CloseUpgradGemUI();
                    }
                    break;
                }
            // Unlike the gem insert handler, failure codes here are only logged and nothing is
            // shown to the player.
            case 2:
                D.Log("2 錯誤的裝備位置");
                break;
            case 3:
                D.Log("3 錯誤的寶石位置");
                break;
            case 4:
                D.Log("4 取裝備存檔失敗");
                break;
            case 5:
                D.Log("5 寶石位置為空值");
                break;
            case 6:
                D.Log("6 空的寶石道具資料");
                break;
            case 7:
                D.Log("7 升級滿了");
                break;
            case 8:
                D.Log("8 金錢不足");
                break;
            case 9:
                D.Log("9 材料不足");
                break;
            case 10:
                D.Log("10 合成失敗");
                break;
            case 11:
                D.Log("11 更新寶石ID失敗");
                break;
        }
    }

    public void Protocol_006_031(Packet packet)
    {
        Singleton<Item>.Inst.Protocol_RecUseItem(packet);
    }

    /// <summary>
    /// Reads one byte, the remaining combine count, and hands it to the Indiana UI through a static
    /// method.
    /// </summary>
    public void Protocol_006_049(Packet iPacket)
    {
        byte iCounts = iPacket.Get<byte>();
        UIIndiana.Static_ReceiveProtocol_SetCombineLeftTimes(iCounts);
    }

    public void Protocol_006_050(Packet iPacket)
    {
        // Fetches the Indiana UI without a null check and passes the whole packet to its history
        // sub-view.
        UIs.GetUI<UIIndiana>().m_IndianaHistoryUI.ReceiveProtocol_HistoryPack(iPacket);
    }

    /// <summary>
    /// Hunt target result. Failures show the server message looked up by protocol 6/51 and the
    /// error code, and still notify the sub-view, with select index 0.
    /// </summary>
    public void Protocol_006_051(Packet iPacket)
    {
        byte errorCode = iPacket.Get<byte>();
        if (errorCode != 1)
        {
            string content = Singleton<ProtocolErrorCodeManager>.Inst.Get_ErrorMsg(6, 51, errorCode);
            UIs.AddCenterMessage(content);
            UIIndiana indianaUI = UIs.GetUI<UIIndiana>();
            indianaUI.m_SelectFriendOrFoeUI.ReceiveProtocol_HuntTargetResult(errorCode, 0, iPacket);
        }
        else
        {
            // The select index is present only on success, so it is read only on this branch.
            byte iSelectIndex = iPacket.Get<byte>();
            UIIndiana indianaUI = UIs.GetUI<UIIndiana>();
            indianaUI.m_SelectFriendOrFoeUI.ReceiveProtocol_HuntTargetResult(errorCode, iSelectIndex, iPacket);
        }
    }

    /// <summary>
    /// The page data handler runs for both success and failure, receiving the error code so it can
    /// decide what to read.
    /// </summary>
    public void Protocol_006_052(Packet iPacket)
    {
        byte iErrorCode = iPacket.Get<byte>();
        if (iErrorCode != 1)
        {
            string content = Singleton<ProtocolErrorCodeManager>.Inst.Get_ErrorMsg(6, 52, iErrorCode);
            UIs.AddCenterMessage(content);
        }
        UIIndiana.Static_ReceiveProtocol_IndianaPageData(iErrorCode, iPacket);
    }

    /// <summary>
    /// The player data result goes to the same sub-view method as protocol 6/56. Only the error
    /// message lookup key differs.
    /// </summary>
    public void Protocol_006_053(Packet iPacket)
    {
        byte errorCode = iPacket.Get<byte>();
        if (errorCode != 1)
        {
            D.Log("Error. Error Code : " + errorCode);
            string content = Singleton<ProtocolErrorCodeManager>.Inst.Get_ErrorMsg(6, 53, errorCode);
            UIs.AddCenterMessage(content);
        }
        UIs.GetUI<UIIndiana>().m_SelectFriendOrFoeUI.ReceiveProtocol_PlayerDataPacket(errorCode, iPacket);
    }

    /// <summary>
    /// The reward UI is notified of the redo result whatever the code is. No further packet data is
    /// passed.
    /// </summary>
    public void Protocol_006_054(Packet iPacket)
    {
        byte errorCode = iPacket.Get<byte>();
        if (errorCode != 1)
        {
            D.Log("Error. Error Code : " + errorCode);
            string content = Singleton<ProtocolErrorCodeManager>.Inst.Get_ErrorMsg(6, 54, errorCode);
            UIs.AddCenterMessage(content);
        }
        UIIndianaSingleRunReward rewardUI = UIs.GetUI<UIIndianaSingleRunReward>();
        rewardUI.ReceiveProtocol_RedoResult(errorCode);
    }

    /// <summary>
    /// The combine result reaches the Indiana UI with the rest of the packet on both success and
    /// failure.
    /// </summary>
    public void Protocol_006_055(Packet iPacket)
    {
        byte iErrorCode = iPacket.Get<byte>();
        if (iErrorCode != 1)
        {
            string content = Singleton<ProtocolErrorCodeManager>.Inst.Get_ErrorMsg(6, 55, iErrorCode);
            UIs.AddCenterMessage(content);
        }
        UIIndiana indianaUI = UIs.GetUI<UIIndiana>();
        indianaUI.ReceiveProtocol_CombineResult(iErrorCode, iPacket);
    }

    public void Protocol_006_056(Packet iPacket)
    {
        byte errorCode = iPacket.Get<byte>();
        if (errorCode != 1)
        {
            D.Log("Error. Error Code : " + errorCode);
            string content = Singleton<ProtocolErrorCodeManager>.Inst.Get_ErrorMsg(6, 56, errorCode);
            UIs.AddCenterMessage(content);
        }
        UIs.GetUI<UIIndiana>().m_SelectFriendOrFoeUI.ReceiveProtocol_PlayerDataPacket(errorCode, iPacket);
    }

    /// <summary>
    /// Find treasure result. Failures are routed to the friend-or-foe view with type 0.
    /// </summary>
    public void Protocol_006_057(Packet iPacket)
    {
        byte errorCode = iPacket.Get<byte>();
        if (errorCode != 1)
        {
            string content = Singleton<ProtocolErrorCodeManager>.Inst.Get_ErrorMsg(6, 57, errorCode);
            UIs.AddCenterMessage(content);
            UIIndiana indianaUI = UIs.GetUI<UIIndiana>();
            indianaUI.m_SelectFriendOrFoeUI.ReceiveProtocol_FindTreasureResult(errorCode, 0, iPacket);
        }
        else
        {
            // On success a find type byte chooses the receiver: 1 goes to the treasure view, 2
            // goes to the friend-or-foe view, and other values are ignored.
            byte findType = iPacket.Get<byte>();
            if (findType == 1)
            {
                UIIndiana indianaUI = UIs.GetUI<UIIndiana>();
                indianaUI.m_IndianaFindTreasureUI.ReceiveProtocol_FindTreasureResult(errorCode, findType, iPacket);
            }
            if (findType == 2)
            {
                UIIndiana indianaUI = UIs.GetUI<UIIndiana>();
                indianaUI.m_SelectFriendOrFoeUI.ReceiveProtocol_FindTreasureResult(errorCode, findType, iPacket);
            }
        }
    }

    /// <summary>
    /// Starts a stage battle. If the stage key is not in the stage data table, the method returns
    /// before reading the rest of the packet.
    /// </summary>
    public void Protocol_006_058(Packet iPacket)
    {
        ushort key = iPacket.Get<ushort>();
        StageData stageData;
        if (!Singleton<Data>.Inst.stageData.TryGetValue(key, out stageData))
            return;
        // The two ushorts are read left to right and passed to SetRandomIndex. They must be read
        // before BattleManager consumes the enemy data that follows.
        DamageCalculate.SetRandomIndex(iPacket.Get<ushort>(), iPacket.Get<ushort>());
        BattleManager.SetEnemyData(iPacket);
        // The stage is switched, the game coroutine is started and the world scene is shown before
        // EnterStage, which receives the stage's leave protocol.
        Singleton<Stage>.Inst.ChangeStage(key, 0, 0);
        CoroutineMgr.StartCoroutineEx(Main.ToGame(EArenaTeamIndex.Non));
        Singleton<Stage>.Inst.ShowChangeScene(EStaticScene.World, true, true);
        ProtocolIndex leaveStageProtocol = stageData.GetLeaveStageProtocol();
        BattleManager.EnterStage(key, leaveStageProtocol, EVerifier.Client, 3);
    }

    /// <summary>
    /// Result of a hunt run. The incoming packet is copied and all reads and hand-offs use the
    /// copy.
    /// </summary>
    public void Protocol_006_059(Packet iPacket)
    {
        D.Log("Protocol_006_059 Enter.");
        Packet packet = new Packet();
        packet.Add(iPacket, iPacket.Length);
        byte errorCode = packet.Get<byte>();
        if (errorCode != 1)
        {
            D.Log("Error. Error Code : " + errorCode);
            string content = Singleton<ProtocolErrorCodeManager>.Inst.Get_ErrorMsg(6, 59, errorCode);
            UIs.AddCenterMessage(content);
        }
        // If the stage has already ended, the reward UI takes the result directly. Otherwise it
        // plays as the Indiana hunt activity-end show, carrying the copied packet.
        if (Singleton<Stage>.Inst.state == EStageState.End)
        {
            UIIndianaSingleRunReward rewardUI = UIs.GetUI<UIIndianaSingleRunReward>();
            rewardUI.ReceiveProtocol_HuntTargetResult(errorCode, packet);
        }
        else
        {
            Singleton<Stage>.Inst.PlayStageShow(EStageShow.ActivityEnd, EActivityType.Indiana, errorCode, EIndianaType.Hunt, packet);
        }
    }

    public void Protocol_006_060(Packet packet)
    {
        Singleton<Bag>.Inst.RecUpgradeEquip(packet);
    }

    public void Protocol_006_061(Packet packet)
    {
        Singleton<Bag>.Inst.RecMergeScrap(packet);
    }

    /// <summary>
    /// Strengthening result for all six equipment slots of one warrior, followed by the strengthen
    /// effect on the role info UI.
    /// </summary>
    public void Protocol_006_062(Packet packet)
    {
        byte result = packet.Get<byte>();
        switch (result)
        {
            case 1:
                {
                    byte warriorId = packet.Get<byte>();
                    int[] levels = new int[6];
                    int[] crits = new int[6];
                    // Levels and crits are interleaved in the packet, as level then crit for slot
                    // 0, then slot 1, and so on, six pairs in all.
                    for (int i = 0; i < 6; i++)
                    {
                        levels[i] = packet.Get<int>();
                        crits[i] = packet.Get<int>();
                    }
                    for (int slot = 0; slot < 6; slot++)
                    {
                        // A slot whose level is 9999 is left unchanged. The rest store the level
                        // into IntensifyVal1, truncated to ushort.
                        if (levels[slot] != 9999)
                        {
                            // The warrior byte is used directly as the bag index here, with no
                            // GetWarriorIndex conversion, and the slot is already 0-based.
                            WarriorBagData bagData = Singleton<Warrior>.Inst.GetWarriorBag(warriorId, slot);
                            bagData.IntensifyVal1 = (ushort)levels[slot];
                            Singleton<Warrior>.Inst.SetWarriorBag(warriorId, slot, bagData);
                            D.Log("俠客ID: " + warriorId + " ; 裝備位置: " + (slot + 1) + " ; LV: " + levels[slot] + " ; 爆擊: " + crits[slot]);
                        }
                    }
                    // The effect coroutine receives both arrays, including the skipped 9999
                    // entries.
                    MEquipment equipmentInfo = UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo;
                    CoroutineMgr.StartCoroutineEx(equipmentInfo.StrengthenEffects(equipmentInfo.m_EffectsPlayTime, levels, crits));
                    break;
                }
            case 2:
                D.Log("---------超過俠客等級-------");
                UIs.AddCenterMessage(Text.Get(700056u));
                break;
            // Besides the message, a shortage of money opens the silver purchase UI.
            case 3:
                D.Log("---------金錢不夠-------");
                UIs.AddCenterMessage(Text.Get(700032u));
                UIs.OpenUI<UIBuy_interface>(EUISell.BuySilver);
                break;
            case 4:
                D.Log("---------強化石不夠-------");
                UIs.AddCenterMessage(Text.Get(700031u));
                break;
            case 5:
                D.Log("---------超過俠客等級-------");
                UIs.AddCenterMessage(Text.Get(700056u));
                break;
            default:
                {
                    D.Log("其他錯誤,Server錯誤編號:" + result);
                    UIs.AddCenterMessage(Text.Get(2196u));
                    break;
                }
        }
    }

    /// <summary>
    /// Refining result. The refining UI is fetched before the switch because both success and the
    /// material-shortage code use it.
    /// </summary>
    public void Protocol_006_063(Packet packet)
    {
        byte result = packet.Get<byte>();
        UISophisticated sophisticatedUI = UIs.GetUI<UISophisticated>();
        switch (result)
        {
            case 1:
                {
                    byte warriorId = packet.Get<byte>();
                    byte slot = packet.Get<byte>();
                    // On success the scratch number is stored and the refining buttons switch from
                    // index 0 to index 2, marking the UI as past its first opening.
                    sophisticatedUI.m_ScratchNo = packet.Get<ushort>();
                    sophisticatedUI.m_BtnSophisticated[0].SetActive(false);
                    sophisticatedUI.m_BtnSophisticated[2].SetActive(true);
                    sophisticatedUI.m_IsFirstOpening = false;
                    // The server sends one or more bag snapshots. Only the last one is stored as
                    // the slot's bag data.
                    byte count = packet.Get<byte>();
                    WarriorBagData[] bagDatas = new WarriorBagData[count];
                    for (int i = 0; i < count; i++)
                    {
                        bagDatas[i] = packet.Get<WarriorBagData>();
                    }
                    Singleton<Warrior>.Inst.SetWarriorBag(warriorId, slot - 1, bagDatas[bagDatas.Length - 1]);
                    // A single snapshot redraws the base view. Several go to
                    // EspeciallySophisticated together.
                    if (count == 1)
                    {
                        sophisticatedUI.UpdateBase(sophisticatedUI.m_EquipmentIndex);
                    }
                    else
                    {
                        sophisticatedUI.EspeciallySophisticated(bagDatas);
                    }
                    break;
                }
            case 2:
                D.Log("---------錯誤的次數-------");
                UIs.AddCenterMessage("洗練過程失敗");
                break;
            case 3:
                D.Log("---------錯誤的物品種類-------");
                UIs.AddCenterMessage("洗練過程失敗");
                break;
            case 4:
                D.Log("---------錯誤的英雄ID-------");
                UIs.AddCenterMessage("洗練過程失敗");
                break;
            case 5:
                D.Log("---------未知的物品ID-------");
                UIs.AddCenterMessage("洗練過程失敗");
                break;
            case 6:
                D.Log("---------不可強化的等級-------");
                UIs.AddCenterMessage("不可強化的等級");
                break;
            case 7:
                D.Log("---------錢不夠-------");
                UIs.AddCenterMessage("錢不夠");
                break;
            // A shortage of refining stones opens a confirmation box whose callback is the
            // refining UI's mall handler, in place of a center message.
            case 8:
                D.Log("---------洗煉石不夠-------");
                UIs.OpenUI<UICheckBox>(Text.Get(700123u), Text.Get(700183u), Text.Get(111u), Text.Get(112u), string.Empty, new UICheckBox.CheckCallback(sophisticatedUI.MallCheckCallback));
                break;
            case 9:
                D.Log("---------扣錢失敗-------");
                UIs.AddCenterMessage("扣錢失敗");
                break;
            case 10:
                D.Log("---------扣物品失敗-------");
                UIs.AddCenterMessage("扣物品失敗");
                break;
            case 11:
                D.Log("---------金葉不足-------");
                UIs.AddCenterMessage("金葉不足");
                break;
            case 12:
                D.Log("---------扣點數失敗-------");
                UIs.AddCenterMessage("扣金葉失敗");
                break;
            case 13:
                D.Log("---------洗鍊失敗-------");
                UIs.AddCenterMessage("洗鍊失敗");
                break;
            case 14:
                D.Log("--------洗練已滿-------");
                UIs.AddCenterMessage("洗練已滿");
                break;
            case 15:
                D.Log("---------洗鍊串表ID錯誤-------");
                UIs.AddCenterMessage("洗鍊失敗");
                break;
        }
    }

    /// <summary>
    /// Equipment upgrade result that can update several slots of one warrior at once.
    /// </summary>
    public void Protocol_006_064(Packet packet)
    {
        byte result = packet.Get<byte>();
        switch (result)
        {
            case 1:
                {
                    // Visibility is checked once, before the loop, so every slot in this packet
                    // uses the same decision.
                    bool isRoleInfoVisible = false;
                    if (UIs.GetUI<UIRoleMoreInfo>() != null && UIs.Visible<UIRoleMoreInfo>())
                    {
                        isRoleInfoVisible = true;
                    }
                    byte warriorId = packet.Get<byte>();
                    byte count = packet.Get<byte>();
                    for (int i = 0; i < count; i++)
                    {
                        // Each entry is a 1-based slot followed by its bag data, and both are read
                        // before any check so the packet stays aligned.
                        byte slot = packet.Get<byte>();
                        WarriorBagData bagData = packet.Get<WarriorBagData>();
                        // A message naming the new item is shown only when its id is in the item
                        // table. The bag is updated either way.
                        if (Singleton<Data>.Inst.itemData.ContainsKey((ushort)bagData.Id))
                        {
                            UIs.AddCenterMessage(string.Format(Text.Get(700064u), Text.Get(Singleton<Data>.Inst.itemData[(ushort)bagData.Id].name)));
                        }
                        Singleton<Warrior>.Inst.SetWarriorBag(warriorId, slot - 1, bagData);
                        if (isRoleInfoVisible)
                        {
                            Effect.Play(5018, false, 5, UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo.m_Equipment[slot - 1]);
                        }
                    }
                    if (isRoleInfoVisible)
                    {
                        // The background effect and reset run once after all slots, not once per
                        // slot.
                        CoroutineMgr.StartCoroutineEx(PlayProtocol_006_064Particle());
                    }
                    // The sound plays on every success, even when the role info UI is hidden.
                    Audio.PlaySound(30006);
                    break;
                }
            default:
                UIs.AddCenterMessage(Text.Get(700091u));
                break;
        }
    }

    /// <summary>
    /// Plays an effect on the equipment background, waits 1.5 seconds, then resets the upgrade
    /// view. It fetches the UI again on each step rather than holding it.
    /// </summary>
    private IEnumerator PlayProtocol_006_064Particle()
    {
        Effect.Play(5128, false, 5, UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo.m_BackgroundProperties.parent);
        yield return new WaitForSeconds(1.5f);
        UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo.ResetUpgradeEquip(false);
    }

    /// <summary>
    /// Refining restore. On success the slot's bag data is replaced, and the refining UI returns to
    /// its first-opening state with zero consumption and count.
    /// </summary>
    public void Protocol_006_065(Packet packet)
    {
        byte result = packet.Get<byte>();
        switch (result)
        {
            case 1:
                {
                    D.Log("裝備洗練還原");
                    UIs.AddCenterMessage("裝備洗練還原");
                    UISophisticated sophisticatedUI = UIs.GetUI<UISophisticated>();
                    byte warriorId = packet.Get<byte>();
                    byte slot = packet.Get<byte>();
                    sophisticatedUI.m_IsFirstOpening = true;
                    WarriorBagData bagData = packet.Get<WarriorBagData>();
                    // The bag is stored before the UI fields are reset and redrawn. The effect
                    // index is taken from the same bag data.
                    Singleton<Warrior>.Inst.SetWarriorBag(warriorId, slot - 1, bagData);
                    sophisticatedUI.m_BtnSophisticated[0].SetActive(true);
                    sophisticatedUI.m_BtnSophisticated[2].SetActive(false);
                    sophisticatedUI.m_Consume = 0;
                    sophisticatedUI.m_SophisticatedNumber = 0;
                    sophisticatedUI.m_EffectIdx = bagData.EffectIdx;
                    sophisticatedUI.UpdateBase(sophisticatedUI.m_EquipmentIndex);
                    sophisticatedUI.UpdateSpend();
                    break;
                }
            default:
                D.Log("洗練還原失敗");
                UIs.AddCenterMessage("洗練還原失敗");
                break;
        }
    }

    /// <summary>
    /// Enchanting result. On success the slot's bag data is replaced, and the enchanting UI is
    /// marked not initialised before it reloads its data and plays the role particle.
    /// </summary>
    public void Protocol_006_070(Packet packet)
    {
        byte result = packet.Get<byte>();
        switch (result)
        {
            case 1:
                {
                    D.Log("成功");
                    UIEnchanting enchantingUI = UIs.GetUI<UIEnchanting>();
                    byte warriorId = packet.Get<byte>();
                    byte slot = packet.Get<byte>();
                    WarriorBagData bagData = packet.Get<WarriorBagData>();
                    Singleton<Warrior>.Inst.SetWarriorBag(warriorId, slot - 1, bagData);
                    enchantingUI.m_IsInitSet = false;
                    enchantingUI.UpdateData();
                    enchantingUI.RoleParticleShow();
                    break;
                }
            case 2:
                D.Log("取背包資訊失敗");
                UIs.AddCenterMessage("取背包資訊失敗");
                break;
            case 3:
                D.Log("取物品資訊失敗");
                UIs.AddCenterMessage("取物品資訊失敗");
                break;
            case 4:
                D.Log("需要升階");
                UIs.AddCenterMessage("需要升階");
                break;
            case 5:
                D.Log("附魔MAX");
                UIs.AddCenterMessage("附魔MAX");
                break;
            case 6:
                D.Log("未達可附魔品階");
                UIs.AddCenterMessage("未達可附魔品階");
                break;
            // Codes 7, 8 and 14 are accepted silently.
            case 7:
                break;
            case 8:
                break;
            case 9:
                D.Log("讀物品串黨失敗");
                UIs.AddCenterMessage("讀物品串黨失敗");
                break;
            case 10:
                D.Log("物品不夠");
                UIs.AddCenterMessage("物品不夠");
                break;
            case 11:
                D.Log("金錢不夠");
                UIs.AddCenterMessage("金錢不夠");
                break;
            case 12:
                D.Log("扣金前失敗");
                UIs.AddCenterMessage("扣金前失敗");
                break;
            case 13:
                D.Log("扣物品失敗");
                UIs.AddCenterMessage("扣物品失敗");
                break;
            case 14:
                break;
            case 15:
                D.Log("扣點失敗");
                UIs.AddCenterMessage("扣點失敗");
                break;
            case 16:
                D.Log("點數不足");
                UIs.AddCenterMessage("點數不足");
                break;
        }
    }

    /// <summary>
    /// Starts a skill on a stage role. Each check returns early without reading the remaining
    /// fields.
    /// </summary>
    public void Protocol_007_001(Packet iPacket)
    {
        uint key = iPacket.Get<uint>();
        if (!Singleton<Stage>.Inst.roles.ContainsKey(key))
            return;
        ushort skillId = iPacket.Get<ushort>();
        if (!Singleton<Data>.Inst.m_SkillData.ContainsKey(skillId))
            return;
        // Only index 0 is handled. Any positive value returns.
        ushort rIndex = iPacket.Get<ushort>();
        if (rIndex > 0)
            return;
        ushort level = iPacket.Get<ushort>();
        uint targetKey = iPacket.Get<uint>();
        // The position is read from the packet only when the target key is not a known role. For a
        // known target, Vector3.zero is passed and no position is consumed.
        Singleton<Stage>.Inst.roles[key].SkillStart(skillId, level, targetKey, Singleton<Stage>.Inst.roles.ContainsKey(targetKey) ? Vector3.zero : iPacket.Get<HEVector3>(HEVector3.zero).vector3);
    }

    public void Protocol_007_002(Packet packet)
    {
        uint key = packet.Get<uint>();
        if (!Singleton<Stage>.Inst.roles.ContainsKey(key))
            return;
        Singleton<Stage>.Inst.roles[key].StopAttack();
    }

    /// <summary>
    /// Reads the caster, npc and skill ids, with early returns when they are unknown, and applies
    /// nothing.
    /// </summary>
    public void Protocol_007_003(Packet packet)
    {
        uint key = packet.Get<uint>();
        if (!Singleton<Stage>.Inst.roles.ContainsKey(key))
            return;
        ushort npcId = packet.Get<ushort>();
        if (!Singleton<Data>.Inst.npcData.ContainsKey(npcId))
            return;
        ushort skillId = packet.Get<ushort>();
        if (!Singleton<Data>.Inst.m_SkillData.ContainsKey(skillId))
        {
        }
    }

    public void Protocol_007_004(Packet packet)
    {
        switch (packet.Get<byte>())
        {
            case 1:
                break;
        }
    }

    public void Protocol_007_005(Packet packet)
    {
        byte result = packet.Get<byte>();
        switch (result)
        {
            case 1:
                if ((bool)Singleton<Stage>.Inst.player)
                {
                }
                break;
        }
    }

    /// <summary>
    /// Applies skill hits. The attacker may be unknown, in which case roleController is null and
    /// hits are still applied.
    /// </summary>
    public void Protocol_007_101(Packet iPacket)
    {
        uint key = iPacket.Get<uint>();
        RoleController roleController = (Singleton<Stage>.Inst.roles.ContainsKey(key) ? Singleton<Stage>.Inst.roles[key] : null);
        ushort skillId = iPacket.Get<ushort>();
        byte enemyHitCount = 0;
        byte count = iPacket.Get<byte>();
        List<uint> hitKeys = new List<uint>();
        for (byte i = 0; i < count; i = (byte)(i + 1))
        {
            // All four fields of a hit are read before the target check. Skipping an unknown
            // target with continue therefore keeps the next hit aligned.
            uint targetKey = iPacket.Get<uint>();
            HitFlag hitFlag = iPacket.Get<HitFlag>();
            int damage = iPacket.Get<int>();
            uint gid = iPacket.Get<uint>();
            if (!Singleton<Stage>.Inst.roles.ContainsKey(targetKey))
                continue;
            // An enemy hit is counted only when the attacker exists, its force differs from the
            // target's and the damage value is negative.
            if ((bool)roleController && roleController.force != Singleton<Stage>.Inst.roles[targetKey].force && damage < 0)
            {
                enemyHitCount++;
            }
            hitKeys.Add(targetKey);
            // The hit keeps the attacker key and skill id so the target can attribute it.
            Singleton<Stage>.Inst.roles[targetKey].Hit(new RoleHitParas(ERoleHitKind.BeSkillAttack, hitFlag, damage, gid, key, skillId));
        }
        SkillData skillData;
        if (!roleController || !Singleton<Data>.Inst.m_SkillData.TryGetValue(skillId, out skillData))
        {
        }
    }

    /// <summary>
    /// Sets a skill cooldown on a role's AI. Roles without an AI are skipped before the skill id
    /// and time are read.
    /// </summary>
    public void Protocol_007_102(Packet packet)
    {
        uint key = packet.Get<uint>();
        if (!Singleton<Stage>.Inst.roles.ContainsKey(key))
            return;
        if ((UnityEngine.Object)Singleton<Stage>.Inst.roles[key].AI == (UnityEngine.Object)null) return;
        // The ushort is read before the uint because arguments evaluate left to right.
        Singleton<Stage>.Inst.roles[key].AI.SetSkillCD(packet.Get<ushort>(), packet.Get<uint>());
    }

    /// <summary>
    /// The raw uint is scaled by 0.0001 before use. A value of 5000 becomes 0.5.
    /// </summary>
    public void Protocol_007_104(Packet packet)
    {
        UIBattle battleUI = UIs.GetUI<UIBattle>();
        if (!(battleUI == null) && battleUI.isVisible)
        {
            uint value = packet.Get<uint>();
            battleUI.FriendExit((float)value * 0.0001f);
        }
    }

    /// <summary>
    /// The focus role is cleared to null when the focus key is not on the stage, and the whole
    /// message is ignored when the role itself is missing.
    /// </summary>
    public void Protocol_007_105(Packet packet)
    {
        uint key = packet.Get<uint>();
        if (Singleton<Stage>.Inst.roles.ContainsKey(key))
        {
            uint focusKey = packet.Get<uint>();
            Singleton<Stage>.Inst.roles[key].focusRole = (Singleton<Stage>.Inst.roles.ContainsKey(focusKey) ? Singleton<Stage>.Inst.roles[focusKey] : null);
        }
    }

    public void Protocol_007_106(Packet iPacket)
    {
        uint key = iPacket.Get<uint>();
        if (!Singleton<Stage>.Inst.roles.ContainsKey(key))
            return;
        Singleton<Stage>.Inst.roles[key].SetState(iPacket.Get<ERoleState>());
    }

    /// <summary>
    /// Applies status damage. The source key is read but not checked, while unknown status ids or
    /// targets return before the hit data is read.
    /// </summary>
    public void Protocol_007_108(Packet packet)
    {
        uint key = packet.Get<uint>();
        ushort statusId = packet.Get<ushort>();
        if (!Singleton<Data>.Inst.m_StatusData.ContainsKey(statusId))
            return;
        uint targetKey = packet.Get<uint>();
        if (!Singleton<Stage>.Inst.roles.ContainsKey(targetKey))
            return;
        HitFlag hitFlag = packet.Get<HitFlag>();
        int damage = packet.Get<int>();
        uint gid = packet.Get<uint>();
        Singleton<Stage>.Inst.roles[targetKey].Hit(new RoleHitParas(ERoleHitKind.Status, hitFlag, damage, gid, key, statusId));
    }
}
