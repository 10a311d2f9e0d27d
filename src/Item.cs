/*
 * Keeps the client's item, VIP, equipment and gem state and exchanges the matching packets with
 * the game server. Each Send_ method writes its fields into a Packet in a fixed order and sends it
 * under a protocol pair from ProtoIndexes. The matching Protocol_ handler reads the reply in
 * order, switches on a leading result code, and then shows a center message, writes to the log, or
 * updates Role, Warrior or Bag. A few fields carry state between a request and its reply:
 * isEquipGem and isOffGem are raised before sending and lowered on success, and the UI callback
 * stored by one Send_UseItem overload is invoked when the use-item reply arrives. The old/new item
 * pair has an order: Set_NewItem only accepts an item after Set_OldItem has stored one with a
 * nonzero itemId.
 */
#define DEBUG_LEVEL_ERROR
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The Singleton base gives this class one shared instance. The code here reaches the other game
/// systems the same way, through Singleton&lt;Role&gt;, Singleton&lt;Bag&gt;,
/// Singleton&lt;Warrior&gt; and Singleton&lt;Data&gt;.
/// </summary>
public class Item : Singleton<Item>
{
    /// <summary>
    /// 物品的使用限制
    /// </summary>
    public const int Limit_Auction = 1; // 拍賣
    public const int Limit_MailItem = 2;// 寄出道具
    public const int Limit_Del = 3;     // 捨時
    public const int Limit_Sell = 4;    // 賣道具
    /// <summary>
    /// This is also the first entry of Limit_GemPositions, so changing it moves the value for gem
    /// position 0.
    /// </summary>
    public const int Limit_GemLv = 20;
    /// <summary>
    /// isEnhanceLower only counts slots once the role's level is strictly above this value, so at
    /// level 11 the check always returns false.
    /// </summary>
    public const int enhance_LimitLv = 11; //強化需要等級


    /// <summary>
    /// 會員
    /// </summary>
    public uint vipstoredValue;
    /// <summary>
    /// This is a bit-flag word filled by Protocol_RecQueryVipInfo. CheckVIPFreeBag tests it with
    /// Function.GetFlag at position vipLevel + 1.
    /// </summary>
    public uint vipfreeFlag;
    public uint vippointFlag;

    /// <summary>
    /// 背包
    /// </summary>
    public List<ItemSaveData> quickEquipList = new List<ItemSaveData>();
    public List<ItemSaveData> cashWeaponAll = new List<ItemSaveData>();
    public List<ItemSaveData> cashClothesAll = new List<ItemSaveData>();

    /// <summary>
    /// Protocol_SetUpWardrobeData lays suits out as suit * 8 + bit, which gives indexes 0..79
    /// across 10 received bytes.
    /// </summary>
    public byte[] cashWeaponData = new byte[80]; // 每一套8個Bit，10種武器總共80Bit // 是否獲取過獎勵
    public byte[] cashClothesData = new byte[80];           // 每一套8個Bit，10種衣服總共80Bit // 是否獲取過獎勵

    /// <summary>
    /// 武器
    /// </summary>
    public bool Lock;
    public byte currentGemBagIndex = 1;
    /// <summary>
    /// Zero means no lucky bag is pending. LuckBagOpenOnNoBtn sets it and Reset_PreLuckBagId clears
    /// it.
    /// </summary>
    public ushort preLuckBagId = 0;
    /// <summary>
    /// There are six values, indexed by gem position 0..5, in ascending order from Limit_GemLv (20)
    /// up to 50.
    /// </summary>
    public int[] Limit_GemPositions = new int[6] { Item.Limit_GemLv, 25, 30, 40, 45, 50 };


    /// <summary>
    /// 強化
    /// </summary>
    public List<EnhanceResult> enhanceResultList = new List<EnhanceResult>();

    // 色階帶來的增加屬性
    public static ColorUpData[] ColorUpDatas = new ColorUpData[4]{
		new ColorUpData(0,2,100),
		new ColorUpData(60,4,110),
		new ColorUpData(70,8,120),
		new ColorUpData(80,-1,130),
	};
    public struct ColorUpData
    {
        public int lv;
        public int itemNum;
        public int effect;

        public ColorUpData(int _lv, int _itemNum, int _effect)
        {
            lv = _lv;
            itemNum = _itemNum;
            effect = _effect;
        }
    }



    /// <summary>
    /// This is the baseline item that a later Set_NewItem is measured against. Its default
    /// ItemSaveData has itemId 0, which Set_NewItem treats as "no old item".
    /// </summary>
    private ItemSaveData _oldItem = new ItemSaveData();
    public ItemSaveData _newItem = new ItemSaveData();

    /// <summary>
    /// Send_EquipGem raises this before sending, and Protocol_RecEquipGem lowers it on a success
    /// reply. isOffGem pairs Send_OffGem with Protocol_RecOffGem the same way.
    /// </summary>
    private bool isEquipGem = false;
    private bool isOffGem = false;

    public ItemSaveData oldItem
    {
        get { return _oldItem; }
    }
    public ItemSaveData newItem
    {
        get { return _newItem; }
    }

    /// <summary>
    /// success is true only for result code 1. resultCode passes the server's raw byte through, so
    /// callers can tell failure causes apart.
    /// </summary>
    public delegate void UIUseItemCallback(bool success, byte resultCode);
    private UIUseItemCallback uiUseItemCallback;
    /// <summary>
    /// Set_OldItem stores this together with the old item, so it describes where that baseline came
    /// from.
    /// </summary>
    public int fromUI = 0;//1：快速增加後


    /// <summary>
    /// This starts a comparison. It replaces the baseline item and records which UI flow supplied
    /// it.
    /// </summary>
    public void Set_OldItem(ItemSaveData itemSaveData, int _fromUI)
    {
        _oldItem = itemSaveData;
        fromUI = _fromUI;
    }

    /// <summary>
    /// The last accepted new item becomes the baseline for the next Set_NewItem.
    /// </summary>
    public void Set_NewToOldItem()
    {
        _oldItem = _newItem;
    }

    /// <summary>
    /// 設置新物品信息
    /// </summary>
    /// <param name="itemSaveData"></param>
    public void Set_NewItem(ItemSaveData itemSaveData, bool isMakeSuitAgain = false)
    {
        // Both guards leave _newItem untouched. For example, if the old item has itemId 0, a valid
        // incoming item is still ignored, so Set_OldItem must run first.
        if (oldItem.itemId == 0)//未有舊物品
        {
            return;
        }
        else if (itemSaveData.itemId == 0)//傳進來未有新物品
        {
            return;
        }
        _newItem = itemSaveData;
    }



    public void Send_QueryVipInfo()
    {
        Packet packet = new Packet();
        ClientSocket.Send((byte)ProtoIndexes.S_QUERY_VIP_INFO, (byte)ProtoIndexes.I_QUERY_VIP_INFO, packet, true, true);
    }
    /// <summary>
    /// The fields are read in this order: VIP level (byte), total stored value, free flag word,
    /// point flag word. The deposit window is refreshed only when it is visible; otherwise the new
    /// values wait in the fields.
    /// </summary>
    public void Protocol_RecQueryVipInfo(Packet packet)
    {
        Singleton<Role>.Inst.roleData.vip = packet.Get<byte>((byte)0);; // 玩家當前VIP等級
        vipstoredValue = packet.Get<uint>((uint)0);// 玩家總儲值金額
        vipfreeFlag = packet.Get<uint>((uint)0);
        vippointFlag = packet.Get<uint>((uint)0);

        if (UIs.Visible<UIDeposit>())
        {
            UIs.GetUI<UIDeposit>().SetVIPGiftBtnLabel();
            UIs.GetUI<UIDeposit>().UpdateTopVIPInfo();
        }
    }
    /// <summary>
    /// On code 1 the reply also carries the level and price, and a fresh Send_QueryVipInfo follows
    /// so that vipfreeFlag and vippointFlag reflect the claimed award. Code 4 opens the bag-full
    /// prompt instead of a message. Code 5 only logs. Unknown codes show a generic text with the
    /// code appended.
    /// </summary>
    public void Protocol_RecGetVipAward(Packet packet)
    {
        byte resultCode = packet.Get<byte>((byte)0);
        switch (resultCode)
        {
            case 1:
                byte vipLv = packet.Get<byte>((byte)0);
                uint price = packet.Get<uint>((uint)0);
                Send_QueryVipInfo();
                UIs.AddCenterMessage(Text.Get(621082));
                break;
            case 2:
                UIs.AddCenterMessage(Text.Get(640076));
                break;
            case 3:
                UIs.AddCenterMessage(Text.Get(621083));
                break;
            case 4:
				Singleton<Bag>.Inst.ShowCheckBagFull(Bag.EExpandBagType.ByStageInfo);
                break;
            case 5:
                D.Log("(串檔)價格不符" + resultCode);
                break;
            case 6:
                UIs.AddCenterMessage(Text.Get(621080));
                break;
            default:
                UIs.AddCenterMessage(Text.Get(621079) + resultCode);
                break;
        }
    }
    /// <summary>
    /// 是否可領VIP免費背包
    /// </summary>
    /// <returns></returns>
    public bool CheckVIPFreeBag()
    {
        // The loop walks VIP levels 1 through the current level and stops at the first level whose
        // flag at position level + 1 is clear. For example, at VIP 3 it checks positions 2, 3 and
        // 4, and it returns true if any is unset. At VIP 0 the loop is skipped and the result is
        // false.
        bool check = false;
        if (Singleton<Role>.Inst.roleData.vip > 0)
        {
            for (int i = 1; i <= Singleton<Role>.Inst.roleData.vip; i++)
            {
                if (!Function.GetFlag(vipfreeFlag, i + 1))
                {
                    check = true;
                    break;
                }
            }
        }
        return check;
    }

    public void Compare_NewEquip(byte bagIndex, byte itemIndex, ItemSaveData itemSaveData)
    {
        if (ItemUtil.IsEquip(itemSaveData) && Singleton<Data>.Inst.itemData.ContainsKey(itemSaveData.itemId))
        {
        }
    }
    #region 幸運袋
    /// <summary>
    /// The reply is laid out as item id, result code, reward count, then that many RewardData
    /// records. A count of 0 yields an empty array.
    /// </summary>
    public void Protocol_RecLuckyBag(Packet packet)
    {
        ushort itemId = packet.Get<ushort>((ushort)0);
        byte resultCode = packet.Get<byte>((byte)0);//回傳結果代碼	1：正常，2：異常
        ushort luckyBagRewardsAmount = packet.Get<ushort>((ushort)0);
        RewardData[] rewards = new RewardData[luckyBagRewardsAmount];
        for (int i = 0; i < luckyBagRewardsAmount; i++)
        {
            rewards[i] = packet.Get<RewardData>(new RewardData());
        }
    }
    public void Reset_PreLuckBagId()
    {
        preLuckBagId = 0;
    }

    /// <summary>
    /// The method returns early when the item is not in the item table or its effects array is null
    /// or empty. Only past all three checks is Id stored in preLuckBagId, and only then is the
    /// first effect's kind read.
    /// </summary>
    public void LuckBagOpenOnNoBtn(ushort itemId, ushort Id)
    {
        if (!(Singleton<Data>.Inst.itemData.ContainsKey(itemId)))
        {
            return;
        }

        if (Singleton<Data>.Inst.itemData[itemId].effects == null)
        {
            return;
        }

        if (Singleton<Data>.Inst.itemData[itemId].effects.Length == 0)
        {
            return;
        }
        this.preLuckBagId = Id;

        ushort Kind = Singleton<Data>.Inst.itemData[itemId].effects[0].kind;
    }
    #endregion
    #region 裝備
    /// <summary>
    /// The fields are written in this order: bag slot (two bytes), item id, warrior index and id,
    /// gear kind narrowed to one byte, then the isEnd flag.
    /// </summary>
    public void Send_SetEquip(byte bagIndex, byte itemIndex, ushort id, ushort warriorIndex, ushort warriorId, EGear gearKind, bool isEnd)
    {
        Packet packet = new Packet();
        packet.Add(bagIndex);
        packet.Add(itemIndex);
        packet.Add(id);
        packet.Add(warriorIndex);
        packet.Add(warriorId);
        packet.Add((byte)gearKind);
        packet.Add(isEnd);

        ClientSocket.Send((byte)ProtoIndexes.S_SET_EQUIP, (byte)ProtoIndexes.I_SET_EQUIP, packet);
    }
    public void Send_OffEquip(ushort warriorIndex, ushort warriorId, byte gearKind, ushort itemId)
    {
        Packet packet = new Packet();
        packet.Add(warriorIndex);
        packet.Add(warriorId);
        packet.Add(gearKind);
        packet.Add(itemId);

        ClientSocket.Send((byte)ProtoIndexes.S_OFF_EQUIP, (byte)ProtoIndexes.I_OFF_EQUIP, packet);
    }
    /// <summary>
    /// On success the reply carries the bag slot, the item now in that slot, the warrior index, the
    /// gear kind, the item that was taken off, and an end flag. Of these, the bag is updated with
    /// the item for bagIndex/itemIndex. Any other result code is ignored.
    /// </summary>
    public void Protocol_SetEquip(Packet packet)
    {
        byte resultCode = packet.Get<byte>((byte)0);
        D.Log(resultCode);
        switch (resultCode)
        {
            case 1:
                byte bagIndex = packet.Get<byte>((byte)0);
                byte itemIndex = packet.Get<byte>((byte)0);
                ItemSaveData itemSaveData = packet.Get<ItemSaveData>(new ItemSaveData());

                ushort warriorIndex = packet.Get<ushort>((ushort)0);
                EGear gearKind = packet.Get<EGear>((EGear)0);
                ItemSaveData oldItemSaveData = packet.Get<ItemSaveData>(new ItemSaveData());
                byte isEnd = packet.Get<byte>((byte)0);

                Singleton<Bag>.Inst.AddBagItem(bagIndex, itemIndex, itemSaveData);
                break;
            default:

                break;
        }
    }
    public void GetCashDataAll()
    {
        cashWeaponAll.Sort(SortWardrobe);
        cashClothesAll.Sort(SortWardrobe);
    }

    private int SortWardrobe(ItemSaveData x, ItemSaveData y)
    {
        return 0;
    }
    /// <summary>
    /// The reply holds one kind byte followed by ten bytes, one per suit. Each byte is decoded low
    /// bit first into eight 0/1 values at index i * 8 + j. For example, a byte of 5 (binary 101) in
    /// suit 2 gives index 16 = 1, 17 = 0, 18 = 1, and 19 to 23 = 0.
    /// </summary>
    public void Protocol_SetUpWardrobeData(Packet packet)
    {
        byte itemKind = packet.Get<byte>((byte)0);
        for (int i = 0; i < 10; i++)
        {
            byte suitsCheck = packet.Get<byte>((byte)0);
            for (int j = 0; j < 8; j++)
            {
                int index = (i * 8) + j;
                byte rewardChecked = 0;
                if (suitsCheck % 2 == 1)
                {
                    rewardChecked = 1;
                }
                suitsCheck /= 2;
            }
        }
    }
    public bool CashSuitRewardDone(ushort index)
    {
        return false;
    }
    public int GetCashSuitCount(EGear kind)
    {
        if (cashWeaponData.Length == 0 && cashClothesData.Length == 0)
        {
            return 0;
        }

        int count = 0;
        return count;
    }
    #endregion
    #region 寶石
    /// <summary>
    /// 取強化元素的Lv
    /// </summary>
    /// <returns>The warirorColorLv.</returns>
    /// <param name="warriorIndex">Warrior index.</param>
    /// <param name="index">From 0 to 5.</param>
    public int GetWarirorColorLv(ushort warriorIndex, byte index)
    {
        return 0;
    }

    /// <summary>
    /// 寶石等級設定
    /// </summary>
    /// <param name="warriorIndex"></param>
    /// <param name="warriorId"></param>
    /// <param name="index"></param>
    /// <param name="colorLv"></param>
    public void SetWarirorColorLv(ushort warriorIndex, ushort warriorId, byte index, byte colorLv)
    {
        if (warriorIndex == 0 && warriorId == 0) 
        {
            Singleton<Role>.Inst.SetColorLv(index, colorLv);
        }
        else
        {
            Singleton<Warrior>.Inst.SetWarriorAttribute(Warrior.EWarriorAttribute.GemLv, warriorIndex, index, colorLv);
        }
    }

    // 111.裝備寶石
    public void Send_EquipGem(ushort gemIndex, ushort gemId, ushort warriorID, ushort warriorIndex, byte equipIndex)
    {
        isEquipGem = true;

        Packet packet = new Packet();
        packet.Add(gemIndex);
        packet.Add(gemId);
        packet.Add(warriorID);
        packet.Add(warriorIndex);
        packet.Add(equipIndex);

        ClientSocket.Send((byte)ProtoIndexes.S_OP_GEM, (byte)ProtoIndexes.I_OP_GEM, packet);
    }

    // 112.卸除寶石
    public void Send_OffGem(ushort warriorIndex, ushort warriorID, byte equipIndex, ushort gemIndex)
    {
        isOffGem = true;

        Packet packet = new Packet();
        packet.Add(warriorIndex);
        packet.Add(warriorID);
        packet.Add(equipIndex);
        packet.Add(gemIndex);

        ClientSocket.Send((byte)ProtoIndexes.S_OFFGEM, (byte)ProtoIndexes.I_OFFGEM, packet);
    }

    /// <summary>
    /// 色階強化 //2013-11-08改成只用道具
    /// </summary>
    /// <param name="warrorId"></param>
    /// <param name="warriorIndex"></param>
    /// <param name="index"></param>
    /// <param name="tryBagList"></param>
    public void Send_ColorUpGemPos(ushort warrorId, ushort warriorIndex, int index, List<TryItemData> tryBagList)
    {
        Packet packet = new Packet();
        packet.Add(warrorId);
        packet.Add(warriorIndex);
        packet.Add((byte)index);//0~5
        packet.Add((byte)tryBagList.Count);
        for (int i = 0; i < tryBagList.Count; i++)
        {
            packet.Add(tryBagList[i].itemId);
            packet.Add(tryBagList[i].bagIndex);
            packet.Add(tryBagList[i].itemIndex);
            packet.Add(tryBagList[i].itemNum);
        }

        ClientSocket.Send((byte)ProtoIndexes.C_GEM, (byte)ProtoIndexes.C_GEM_COLOR_UP, packet);
    }
    /// <summary>
    /// 強化
    /// </summary>
    /// <param name="gemId"></param>
    /// <param name="warrorId"></param>
    /// <param name="warriorIndex"></param>
    /// <param name="position"></param>
    /// <param name="neeMoney"></param>
    /// <param name="tryBagList"></param>
    public void Send_GemLvUp(ushort gemId, ushort warrorId, ushort warriorIndex, ushort position, uint neeMoney, List<TryItemData> tryBagList)
    {
        Packet packet = new Packet();
        packet.Add(gemId);
        packet.Add(warrorId);
        packet.Add(warriorIndex);
        packet.Add(position);
        packet.Add(neeMoney);
        packet.Add((byte)tryBagList.Count);
        for (int i = 0; i < tryBagList.Count; i++)
        {
            packet.Add(tryBagList[i].itemId);
            packet.Add(tryBagList[i].bagIndex);
            packet.Add(tryBagList[i].itemIndex);
            packet.Add(tryBagList[i].itemNum);
        }
        ClientSocket.Send((byte)ProtoIndexes.C_GEM, (byte)ProtoIndexes.C_GEM_LV_UP, packet);
    }
    /// <summary>
    /// 112.裝備寶石
    /// </summary>
    /// <param name="packet"></param>
    public void Protocol_RecEquipGem(Packet packet)
    {
        byte resultCode = packet.Get<byte>((byte)0); // byte 操作結果 1:成功 2:寶石數量不足 3:寶石等級不足
        switch (resultCode)
        {
            case 1:
                ushort warriorIndex = packet.Get<ushort>((ushort)0);
                byte equipIndex = packet.Get<byte>((byte)0);
                ushort gemIndex = packet.Get<ushort>((ushort)0);

                EGem gearKind = (EGem)(byte)(equipIndex + 10);
                ItemSaveData gemData = new ItemSaveData((ushort)(gemIndex+33000), (ushort)1);// 202.暫時運送的裝備資料
                if (isEquipGem)
                {
                    isEquipGem = false;
                }

                D.Log(string.Format("warriorIndex={0}, equipIndex={1}, gemIndex={2}", warriorIndex, equipIndex, gemIndex));
                break;
            case 2:
                D.Log("寶石數量不足");
                break;
            case 3:
                UIs.AddCenterMessage(Text.Get(968)); 
                D.Log("等級不足");
                break;
            default:
                D.Log("失敗 " + resultCode);
                break;
        }
    }
    /// <summary>
    /// 113.卸除寶石
    /// </summary>
    /// <param name="packet"></param>
    public void Protocol_RecOffGem(Packet packet)
    {
        byte resultCode = packet.Get<byte>((byte)0);// 操作結果 1:成功 2:寶石堆疊數已滿
        switch (resultCode)
        {
            case 1:
                ushort warriorIndex = packet.Get<ushort>((ushort)0);
                byte equipIndex = packet.Get<byte>((byte)0);
                ushort gemIndex = packet.Get<ushort>((ushort)0);

                EGem gearKind = (EGem)(byte)(equipIndex + 10);
                if (isOffGem)
                {
                    isOffGem = false;
                }

                D.Log(string.Format("warriorIndex={0}, equipIndex={1}, gemId={2}", warriorIndex, equipIndex, gemIndex));
                break;
            case 2:
                D.Log("寶石堆疊數已滿");
                break;
            default:
                D.Log("失敗 " + resultCode);
                break;
        }
    }
    /// <summary>
    /// 要求色階強化
    /// </summary>
    /// <param name="packet"></param>
    public void Protocol_RecGemColorUp(Packet packet)
    {
        byte resultCode = packet.Get<byte>((byte)0);
        switch (resultCode)
        {
            case 1:
                ushort warrorId = packet.Get<ushort>((ushort)0);
                ushort warriorIndex = packet.Get<ushort>((ushort)0);
                byte index = packet.Get<byte>((byte)0);
                byte colorLv = packet.Get<byte>((byte)0);
                this.SetWarirorColorLv(warriorIndex, warrorId, (byte)(index - 1), colorLv);
                D.Log(string.Format("index={0}, colorLv={1}", index, colorLv));
                break;
            case 2:
                D.Log("已達到最大等級");
                break;
            case 3:
                D.Log("自身等級未達到可以強化寶石穴位");
                break;
            case 4:
                D.Log("道具數不足");
                break;
            default:
                D.Log("失敗 " + resultCode);
                break;
        }
    }
    /// <summary>
    /// 333.把物品送到時裝櫃
    /// </summary>
    /// <param name="packet"></param>
    public void Protocol_MoveToCashPlace(Packet packet)
    {
        byte resultCode = packet.Get<byte>((byte)0);
        switch (resultCode)
        {
            case 1:
                D.Log("成功");
                break;
            case 2:
                D.Log("時裝櫃已有此物品");
                break;
            case 3:
                D.Log("刪除失敗");
                break;
        }
    }
    /// <summary>
    /// 色階強化
    /// </summary>
    /// <param name="packet"></param>
    public void Protocol_RecGemLvUp(Packet packet)
    {
        byte resultCode = packet.Get<byte>((byte)0);
        switch (resultCode)
        {
            case 1:
                ushort warrorId = packet.Get<ushort>((ushort)0);
                ushort warriorIndex = packet.Get<ushort>((ushort)0);
                ushort position = packet.Get<ushort>((ushort)0);
                ushort gemId = packet.Get<ushort>((ushort)0);
                ItemSaveData itemData;

                if (warriorIndex != 0 && warrorId == 0)
                {
                    itemData = new ItemSaveData((ushort)(position+33000), (ushort)1);
                }
                else
                {
                    EGem gemRare = (EGem)(byte)(position + 10);
                    itemData = new ItemSaveData((ushort)(gemId+33000), (ushort)1);
                }
                
                    UIs.AddCenterMessage(Text.Get(267));
                break;
            case 2:
                UIs.AddCenterMessage(Text.Get(268));
                D.Log("運氣不足");
                break;
            case 3:
                UIs.AddCenterMessage(Text.Get(268));
                D.Log("消耗物品數不足");
                break;
            case 4:
                UIs.AddCenterMessage(Text.Get(268));
                D.Log("進階失敗");
                break;
            case 5:
                UIs.AddCenterMessage(Text.Get(268));
                D.Log("金錢不足");
                break;
            default:
                UIs.AddCenterMessage(Text.Get(268));
                D.Log("失敗 " + resultCode);
                break;
        }
    }
    public bool haveCanUseGem()
    {
        bool have = false;
        return have;
    }
    #endregion
    #region Items

    /// <summary>
    /// 打造
    /// </summary>
    /// <param name="itemNum"></param>
    /// <param name="itemId"></param>
    /// <param name="bagIndex"></param>
    /// <param name="itemIndex"></param>
    /// <param name="tarItemId"></param>
    /// <param name="warriorId"></param>
    /// <param name="warriorIndex"></param>
    /// <param name="equipIndex"></param>
    /// <param name="suitId"></param>
    public void Send_MakeSuit(ushort itemNum, ushort itemId, byte bagIndex, byte itemIndex, ushort tarItemId, ushort warriorId, ushort warriorIndex, byte equipIndex, byte suitId)
    {
        Packet packet = new Packet();
        packet.Add(itemNum);
        packet.Add(itemId);
        packet.Add(bagIndex);
        packet.Add(itemIndex);
        packet.Add(tarItemId);
        packet.Add(warriorId);
        packet.Add(warriorIndex);
        packet.Add(equipIndex);
        packet.Add(suitId);
        ClientSocket.Send((byte)ProtoIndexes.C_EQUIP_ENHANCE, (byte)ProtoIndexes.C_ENHANCE_MAKE_SUIT, packet);
    }
    public void MakeSuitAgain()
    {
    }

    /// <summary>
    /// 使用物品
    /// </summary>
    /// <param name="itemNum"></param>
    /// <param name="itemId"></param>
    /// <param name="bagIndex"></param>
    /// <param name="itemIndex"></param>
    public void Send_UseItem(int itemNum, int itemId, int bagIndex, int itemIndex, UIUseItemCallback callBack = null)
    {
        uiUseItemCallback = callBack;

        Packet packet = new Packet();
        // The ints are narrowed when written. For example, an itemNum of 65536 is sent as 0 and a
        // bagIndex of 256 as 0, so callers must pass values within ushort and byte ranges.
        packet.Add((ushort)itemNum);
        packet.Add((ushort)itemId);
        packet.Add((byte)bagIndex);
        packet.Add((byte)itemIndex);

        ClientSocket.Send((byte)ProtoIndexes.S_USE_ITEM, (byte)ProtoIndexes.I_USE_ITEM, packet);
    }
    public void Send_UseItem(int itemNum, int itemId, int bagIndex, int itemIndex, int warriorId, int warriorIndex)
    {
        uiUseItemCallback = null;

        Packet packet = new Packet();
        packet.Add((ushort)itemNum);
        packet.Add((ushort)itemId);
        packet.Add((byte)bagIndex);
        packet.Add((byte)itemIndex);
        packet.Add((ushort)warriorId);
        packet.Add((ushort)warriorIndex);

        ClientSocket.Send((byte)ProtoIndexes.S_USE_ITEM, (byte)ProtoIndexes.I_USE_ITEM, packet);
    }

    /// <summary>
    /// The count and each entry's itemIndex and itemNum are written as single bytes, while each
    /// entry's itemId and bagIndex keep their declared types.
    /// </summary>
    public void Send_UseItem(int itemNum, int itemId, int bagIndex, int itemIndex, List<TryItemData> tryItemList)
    {
        uiUseItemCallback = null;

        Packet packet = new Packet();
        packet.Add((ushort)itemNum);
        packet.Add((ushort)itemId);
        packet.Add((byte)bagIndex);
        packet.Add((byte)itemIndex);
        packet.Add((byte)tryItemList.Count);
        for (int i = 0;i < tryItemList.Count;i++)
        {
            packet.Add(tryItemList[i].itemId);
            packet.Add(tryItemList[i].bagIndex);
            packet.Add((byte)tryItemList[i].itemIndex);
            packet.Add((byte)tryItemList[i].itemNum);
        }

        ClientSocket.Send((byte)ProtoIndexes.S_USE_ITEM, (byte)ProtoIndexes.I_USE_ITEM, packet);
    }

    public void Send_UseItem(int itemNum, int itemId, int bagIndex, int itemIndex, ushort stageId, byte deployIndex)
    {
        uiUseItemCallback = null;

        Packet packet = new Packet();
        packet.Add((ushort)itemNum);
        packet.Add((ushort)itemId);
        packet.Add((byte)bagIndex);
        packet.Add((byte)itemIndex);
        packet.Add(stageId);
        packet.Add(deployIndex);

        ClientSocket.Send((byte)ProtoIndexes.S_USE_ITEM, (byte)ProtoIndexes.I_USE_ITEM, packet);
    }
	
	public void Send_UseItem(int itemNum, int itemId, int bagIndex, int itemIndex, ETransportKind transportKind, uint useId)
    {
        uiUseItemCallback = null;

        Packet packet = new Packet();
        packet.Add((ushort)itemNum);
        packet.Add((ushort)itemId);
        packet.Add((byte)bagIndex);
        packet.Add((byte)itemIndex);
        // The enum is first narrowed to a byte and then widened to uint, so it is sent as a
        // four-byte field with a value of at most 255.
        packet.Add((uint)(byte)transportKind);
        packet.Add(useId);

        ClientSocket.Send((byte)ProtoIndexes.S_USE_ITEM, (byte)ProtoIndexes.I_USE_ITEM, packet);
    }
	
    /// <summary>
    /// Code 1 is the only success, and the callback receives it as true. The callback runs after
    /// the message for every result code, and it stays stored until the next Send_UseItem replaces
    /// or clears it.
    /// </summary>
    public void Protocol_RecUseItem(Packet packet)
    {
        byte resultCode = packet.Get<byte>((byte)0);
        switch (resultCode)
        {
            case 1:
                UIs.AddCenterMessage(Text.Get(972));
                break;
			case 2:
				UIs.AddCenterMessage(Text.Get(50966));
                break;
            case 3:
                D.Log("不符合需求");
                break;
            case 4:
                UIs.AddCenterMessage(Text.Get(971));
                break;
            default:
                D.Log("失敗 " + resultCode);
                break;
        }
        if (uiUseItemCallback != null)
        {
            uiUseItemCallback(resultCode == 1, resultCode);
        }
    }
    #endregion
    #region Deposit

    /// <summary>
    /// 106.要求領取VIP獎勵
    /// </summary>
    /// <param name="vipLv">VIP Lv</param>
    public void Send_GetVipAward(uint vipLv, int kind, int price)
    {
        Packet packet = new Packet();
        packet.Add((byte)vipLv);
        packet.Add((byte)kind);
        packet.Add(price);
        ClientSocket.Send((byte)ProtoIndexes.S_QUERY_INFO, (byte)ProtoIndexes.I_QUERY_GET_VIP_AWARD, packet, true, true);
    }
    #endregion
    
    #region 工具 Function
    /// <summary>
    /// The level check does not depend on i, so either all six slots are counted or none are. If
    /// none are, the result is false. Otherwise the average slot level is compared with 80% of the
    /// role level. For example, at level 20 with slot levels summing to 90, the average is 15,
    /// which is at most 16, so the result is true.
    /// </summary>
    public bool isEnhanceLower()
    {
        int allWariirorColorLevelNums = 0;
        int totalWariorColorLevels = 0;
        for (int i = 0; i < 6; i++)
        {
            if (Singleton<Role>.Inst.roleData.level > enhance_LimitLv)
            {
                totalWariorColorLevels += GetWarirorColorLv(0, (byte)i);
                allWariirorColorLevelNums++;
            }
        }
        if (allWariirorColorLevelNums <= 0)
        {
            return false;
        }

        float lvAvg = (float)totalWariorColorLevels / allWariirorColorLevelNums;
        return lvAvg <= Singleton<Role>.Inst.roleData.level * 0.8f;
    }

    // 查詢道具是否可用
    public bool CheckItemCanUse(ushort itemId)
    {
        return true;
    }
    // 查詢道具是否OK，數量多少
    public string CompareNeedString(int have, int need)
    {
        string neednumStr = string.Empty;
        if (have < need)
        {
            neednumStr = Text.DrawSubText(neednumStr, have.ToString(), Text.red, " ");
            neednumStr += "/" + need.ToString();
        }
        else
        {
            neednumStr = string.Format("{0}/{1}", have, need);
        }
        return neednumStr;
    }
    #endregion
    #region 是否通過VIP條件
    /// <summary>
    /// The method returns false whenever the role's VIP level is below vipLv. With openAdd it opens
    /// a confirmation box that hands vipLv to RightsResult; without it, it shows a short center
    /// message instead. If the level is met, no UI is opened.
    /// </summary>
    public bool CheckVipRights(byte vipLv, bool openAdd = true)
    {
        if (Singleton<Role>.Inst.roleData.vip < vipLv)
        {
            if (openAdd)
            {
                UIs.OpenUI<UICheckBox>(Text.Get(50628), string.Format(Text.Get(50629), vipLv), Text.Get(52204), Text.Get(112), string.Empty, new UICheckBox.CheckCallback(this.RightsResult), vipLv);
            }
            else
            {
                UIs.AddCenterMessage(Text.Get(50535), false);
            }
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// The confirmation box is closed first, whichever button produced the result.
    /// </summary>
    public void RightsResult(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        switch (result)
        {
            case UICheckBox.ECheckResult.SureBtn:
                break;
        }
    }
    #endregion

    public ushort GetCompositeSkillId(ushort index)
    {
        if (Singleton<Data>.Inst.mergeData == null)
        {
            return 0;
        }
        return 0;
    }
}
