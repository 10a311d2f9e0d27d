/*
 * Client-side inventory for the player: keeps the bag entries the server sends, answers item
 * queries for the UI, sorts items per bag tab, and sends sell, use, merge, upgrade and bag-expand
 * requests. Incoming packets add or change entries in the shared bags list through AddBagItem and
 * ModifyBagItem; replies to requests refresh whichever UI panels are open and show centre or chat
 * messages. A separate dictionary holds shard counts and is rebuilt by Init_IndianaShardData,
 * which must run before GetItemCount can fall through to it. The comparers share scratch fields,
 * and m_IsNeedSort links adding items to a later SortBag call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Bag : Singleton<Bag> {
    
    /// <summary>
    /// Picks which confirmation dialog ShowCheckBagFull opens and so which callback handles its
    /// buttons.
    /// </summary>
    public enum EExpandBagType {
        ByBag,
        ByStageInfo
    }

    #region Member Variable

    /// <summary>
    /// Number of entries the bag can hold now; IsBagFull compares the entry count against it, and
    /// ExpandBag stops once it reaches bagLimitMax.
    /// </summary>
    public ushort                   bagLimit                            = default(ushort);
    public ushort                   bagLimitMax                         = default(ushort);

    // For Sort Variable
    private ItemData                m_ItemDataX                         = null;
    /// <summary>
    /// Scratch values written by every comparer on each comparison, so only one sort may run at a
    /// time.
    /// </summary>
    private ItemData                m_ItemDataY                         = null;
    private EItem                   m_KindX                             = default(EItem);
    private EItem                   m_KindY                             = default(EItem);
    /// <summary>
    /// Set by AddBagItem and cleared by SortBag, so the full sort runs only after new entries
    /// arrive.
    /// </summary>
    private bool                    m_IsNeedSort                        = false;

    /// <summary>
    /// Every bag entry, found by its (bagIndex, itemIndex) pair or by item ID; lookups by ID return
    /// the first match only.
    /// </summary>
    public List<MyBagItem>          bags                                = new List<MyBagItem>();

    /// <summary>
    /// Item kinds that belong to the LuckyBag tab, matched against each entry's saved kind byte.
    /// </summary>
    private byte[]                  m_LuckyBagAy                        = new byte[] { 57, 56, 55, 54, 53, 52, 51, 50, 42 };

    /// <summary>
    /// Item kinds that belong to the Enhance tab.
    /// </summary>
    private byte[]                  m_EnhanceAy                         = new byte[] { 44, 40, 60 };

    private byte[]                  m_EquipAy                           = new byte[] { 10, 11, 12, 13, 14, 20, 22, 23, 24, 43, 61 }; // Weapon, Armor, Glove, Helmet, Shoes, Earring, Necklace, Ring, Wing, Material, EquipmentFragment.

    /// <summary>
    /// Item kinds that belong to the Hero tab.
    /// </summary>
    private byte[]                  m_HeroAy                            = new byte[] { 45 };

    /// <summary>
    /// Order of kinds on the All tab: a kind listed earlier sorts earlier, and kinds not listed go
    /// after all listed ones.
    /// </summary>
    private EItem[]                 m_AllAy                             = new EItem[] { EItem.WarriorTonic, EItem.LuckyBag, EItem.Key, EItem.Normal, EItem.Tonic, EItem.Passive, EItem.PassiveHero, EItem.Expand, EItem.HeroOrder }; 

    /// <summary>
    /// Null until Init_IndianaShardData runs; holds only shards with a non-zero count, since
    /// Excute_ModifyShardNum removes zero entries.
    /// </summary>
    public Dictionary<ushort, byte> IndianaShardBag                     = null; // ItemID, Count.

    #endregion

    // ----- Customize Function(Built-in Events) -----
    public Bag() {
    }

    /// <summary>
    /// Empties the bag and zeroes both limits, which makes IsBagFull true at once; IndianaShardBag
    /// and m_IsNeedSort are left as they are.
    /// </summary>
    public void Reset() {
        bagLimit                = 0;
        bagLimitMax             = 0;
        bags.Clear();
    }

    /// <summary>
    /// Uses &gt;= so the bag also counts as full if it holds more entries than the limit, for
    /// example after a Reset that set the limit to 0.
    /// </summary>
    public bool IsBagFull() {
        return bags.Count >= bagLimit;
    }

    public bool IsBagHasItem( ushort iItemID ) {
        return bags.Exists(Item => Item.item.itemId == iItemID);
    }

    /// <summary>
    /// An item counts only if its data exists, its kind is WarriorTonic and its second effect is
    /// AddExp; the loop stops at the first such item.
    /// </summary>
    public bool IsBagHasHeroExpItem() {
        var _IsBagHasHeroExpItem = false;
        for(var i=0; i<bags.Count; ++i) {
            if(Singleton<Data>.Inst.itemData.ContainsKey(bags[i].item.itemId)) {
                if(Singleton<Data>.Inst.itemData[bags[i].item.itemId].kind == EItem.WarriorTonic) {
                    if(Singleton<Data>.Inst.itemData[bags[i].item.itemId].effects[1].kind == (ushort)EAddWarriorExpItem.AddExp) {
                        _IsBagHasHeroExpItem = true;
                        break;
                    }
                }
            }
        }
        return _IsBagHasHeroExpItem;
    }
    
    /// <summary>
    /// Items whose ID has no entry in the item data table are left out instead of throwing.
    /// </summary>
    public List<MyBagItem> GetKindAllItem( EItem iKind ) {
        var _KindItems = new List<MyBagItem>();
        for(var i=0; i<bags.Count; ++i) {
            if(Singleton<Data>.Inst.itemData.ContainsKey(bags[i].item.itemId)) {
                if(Singleton<Data>.Inst.itemData[bags[i].item.itemId].kind == iKind) {
                    _KindItems.Add(bags[i]);
                }
            }
        }

        return _KindItems;
    }

    /// <summary>
    /// Same filter as IsBagHasHeroExpItem, but it collects every WarriorTonic whose second effect
    /// is Permanent.
    /// </summary>
    public List<MyBagItem> GetPermanent() {
        var _PermanentItems = new List<MyBagItem>();
        for(var i=0; i<bags.Count; ++i) {
            if(Singleton<Data>.Inst.itemData.ContainsKey(bags[i].item.itemId)) {
                if(Singleton<Data>.Inst.itemData[bags[i].item.itemId].kind == EItem.WarriorTonic) {
                    if(Singleton<Data>.Inst.itemData[bags[i].item.itemId].effects[1].kind == (ushort)EAddWarriorExpItem.Permanent) {
                        _PermanentItems.Add(bags[i]);
                    }
                }
            }
        }

        return _PermanentItems;
    }

    /// <summary>
    /// Checks the bag first and the shard dictionary only when no bag entry has the ID; it returns
    /// the stack count of the first matching entry, not a sum over entries.
    /// </summary>
    public int GetItemCount( ushort id ) {
        var _ItemCount = 0;
        if( bags.Exists(Item => Item.item.itemId == id) ) {_ItemCount = bags.Find(Item => Item.item.itemId == id).item.stackCount;}
        else if( IndianaShardBag.ContainsKey(id) )        {_ItemCount = IndianaShardBag[id];}

        return _ItemCount;
    }

    /// <summary>
    /// True only when the first entry with this ID has a stack count of exactly 1; false when the
    /// ID is absent.
    /// </summary>
    public bool IsItemNumOnlyOne( ushort id ) {
        var _Ture = false;
        if(bags.Exists(Item => Item.item.itemId == id) && bags.Find(Item => Item.item.itemId == id).item.stackCount == 1) {
            _Ture = true;
        }

        return _Ture;
    }

    /// <summary>
    /// Unknown IDs give false; otherwise the count from GetItemCount is compared with the data
    /// table's stackLimit, so reaching the limit counts as over.
    /// </summary>
    public bool IsItemStackOver( ushort id ) {
        var _IsOver = false;
        if(Singleton<Data>.Inst.itemData.ContainsKey(id)) {
            _IsOver = Singleton<Bag>.Inst.GetItemCount(id) >= Singleton<Data>.Inst.itemData[id].stackLimit;
        }

        return _IsOver;
    }

    public int GetBagItemCount() {
        return bags.Count;
    }

    /// <summary>
    /// Both indices are cast to byte, so values above 255 wrap; 256 becomes 0.
    /// </summary>
    public ItemSaveData GetBagItem( ushort bagIndex, ushort itemIndex ) {
        return GetBagItem((byte)bagIndex, (byte)itemIndex);
    }

    /// <summary>
    /// Returns null when no entry has this (bagIndex, itemIndex) pair.
    /// </summary>
    public ItemSaveData GetBagItem( byte bagIndex, byte itemIndex ) {
        if(bags.Exists(Item => Item.bagIndex == bagIndex && Item.itemIndex == itemIndex)) {
            return bags.Find(Item => Item.bagIndex == bagIndex && Item.itemIndex == itemIndex).item;
        }

        return null;
    }

    public ItemSaveData GetBagItem( ushort iItemID ) {
        if(bags.Exists(Item => Item.item.itemId == iItemID)) {
            return bags.Find(Item => Item.item.itemId == iItemID).item;
        }

        return null;
    }

    /// <summary>
    /// Kind 42 is the same value that GetAllGarbageItem filters on and SendSellJunk sends.
    /// </summary>
    public bool IsBagHasGarbage() {
        var _Result = false;
        if(bags.Exists(Item => Item.item.kind == 42)) {
            _Result = true;
        }

        return _Result;
    }

    public List<MyBagItem> GetAllGarbageItem() {
        return bags.FindAll(Item => Item.item.kind == 42);
    }

    /// <summary>
    /// Builds the list of sources for an item: mall entries come first, then stage hints. A store
    /// type gets at most one entry even if several mall rows sell the item.
    /// </summary>
    public List<DetailItemData> GetItemWhereGet( ushort iItemID ) {
        var _DetailItemData = new List<DetailItemData>();

        {
            var _Data = default(KeyValuePair<ushort, MallData>);
            foreach(var _Item in Singleton<Data>.Inst.mallData) {
                _Data = _Item;
                // The Exists check compares the casted mall type of entries already added with
                // this row's store type, which removes duplicate stores.
                if(_Data.Value.itemId == iItemID && !_DetailItemData.Exists(Item => (int)Item.m_MallType == _Data.Value.storeTypeStr)) {// 開啟商店查詢.
                    var _DetailItemDataTmp = new DetailItemData();
                    _DetailItemDataTmp.m_IsFromMall = true;
                    _DetailItemDataTmp.m_MallType = (EMallType)_Data.Value.storeTypeStr;
                    _DetailItemData.Add(_DetailItemDataTmp); 
                }
            }
        }

        // Each ID in the item's tip array becomes a stage entry only if stageData has it; unknown
        // stage IDs are skipped without error.
        if(Singleton<Data>.Inst.itemData.ContainsKey(iItemID)) {
            // 開啟關卡提示查詢
            for(var i=0; i<Singleton<Data>.Inst.itemData[iItemID].tip.Length; ++i) {
                if(Singleton<Data>.Inst.stageData.ContainsKey(Singleton<Data>.Inst.itemData[iItemID].tip[i])) {
                    var _DetailItemDataTmp = new DetailItemData();
                    _DetailItemDataTmp.m_StageData = Singleton<Data>.Inst.stageData[Singleton<Data>.Inst.itemData[iItemID].tip[i]];
                    _DetailItemDataTmp.m_IsFromMall = false;
                    _DetailItemData.Add(_DetailItemDataTmp);
                }
            }
        }

        return _DetailItemData;
    }

    /// <summary>
    /// Returns an empty list for a tab value not handled below.
    /// </summary>
    public List<MyBagItem> GetBagTabItem( EBagTab iTabType ) {
        var _Items = new List<MyBagItem>();
        switch(iTabType) {
            case EBagTab.All: {
                // The All tab returns the bags list itself, sorted in place, so the stored order
                // changes and later edits to the result change bags; m_IsNeedSort is not cleared
                // here.
                _Items = bags;
                _Items.Sort(SortAll);
                break;
            } case EBagTab.LuckyBag: {
                // Other tabs build a new filtered list from the entry's saved kind byte, so
                // sorting it leaves bags untouched.
                _Items = bags.FindAll(Item => Array.Exists(m_LuckyBagAy, ItemAy => ItemAy == Item.item.kind));
                _Items.Sort(SortLuckyBag);
                break;
            } case EBagTab.Enhance: {
                _Items = bags.FindAll(Item => Array.Exists(m_EnhanceAy, ItemAy => ItemAy == Item.item.kind));
                _Items.Sort(SortEnhance);
                break;
            } case EBagTab.Equip: {
                _Items = bags.FindAll(Item => Array.Exists(m_EquipAy,   ItemAy => ItemAy == Item.item.kind));
                _Items.Sort(SortEquip);
                break;
            } case EBagTab.Hero:  {
                _Items = bags.FindAll(Item => Array.Exists(m_HeroAy,    ItemAy => ItemAy == Item.item.kind));
                _Items.Sort(SortHero);
                break;
            }
        }
        return _Items;
    }

    /// <summary>
    /// Does nothing unless AddBagItem has flagged new entries since the last sort.
    /// </summary>
    public void SortBag() {
        if(!m_IsNeedSort) {return;}
        bags.Sort(SortAll);
        m_IsNeedSort = false;
    }

    /// <summary>
    /// Orders by position in m_AllAy, then by BaseSort inside a kind. For example, WarriorTonic
    /// (index 0) against Key (index 2) returns -1, so WarriorTonic goes first. A listed kind always
    /// precedes an unlisted one, and two unlisted kinds fall back to BaseSort.
    /// </summary>
    private int SortAll( MyBagItem iX, MyBagItem iY ) {
        m_ItemDataX = Singleton<Data>.Inst.itemData[iX.item.itemId];
        m_ItemDataY = Singleton<Data>.Inst.itemData[iY.item.itemId];
        m_KindX = m_ItemDataX.kind;
        m_KindY = m_ItemDataY.kind;

        // When both kinds are listed and differ, a higher index returns 1 and a lower one returns
        // -1; equal kinds reach BaseSort.
        if(Array.Exists(m_AllAy, Item => Item == m_KindX) && Array.Exists(m_AllAy, Item => Item == m_KindY)) {
            if(Array.IndexOf(m_AllAy, m_KindX) > Array.IndexOf(m_AllAy, m_KindY))   {return  1;}
            if(m_KindX == m_KindY)                                                  {return BaseSort(m_ItemDataX, m_ItemDataY);}

            return -1;
        } else if(Array.Exists(m_AllAy, Item => Item == m_KindX))                   {return -1;}
        else if(Array.Exists(m_AllAy, Item => Item == m_KindY))                     {return  1;}

        // Reached only when neither kind is in m_AllAy.
        return BaseSort(m_ItemDataX, m_ItemDataY);
    }

    /// <summary>
    /// Sorts by kind in descending order: a lower kind value returns 1 and so goes after the higher
    /// one.
    /// </summary>
    private int SortLuckyBag( MyBagItem iX, MyBagItem iY ) {
        m_ItemDataX = Singleton<Data>.Inst.itemData[iX.item.itemId];
        m_ItemDataY = Singleton<Data>.Inst.itemData[iY.item.itemId];
        m_KindX = m_ItemDataX.kind;
        m_KindY = m_ItemDataY.kind;

        if(m_KindX < m_KindY)   {return  1;}
        if(m_KindX == m_KindY)  {return BaseSort(m_ItemDataX, m_ItemDataY);}

        return -1;
    }

    /// <summary>
    /// Sorts by kind in ascending order, then by BaseSort.
    /// </summary>
    private int SortEnhance( MyBagItem iX, MyBagItem iY ) {
        m_ItemDataX = Singleton<Data>.Inst.itemData[iX.item.itemId];
        m_ItemDataY = Singleton<Data>.Inst.itemData[iY.item.itemId];
        m_KindX = m_ItemDataX.kind;
        m_KindY = m_ItemDataY.kind;

        if(m_KindX > m_KindY)   {return  1;}
        if(m_KindX == m_KindY)  {return BaseSort(m_ItemDataX, m_ItemDataY);}

        return -1;
    }

    /// <summary>
    /// Sorts by kind in ascending order like SortEnhance, then by BaseSort.
    /// </summary>
    private int SortEquip( MyBagItem iX, MyBagItem iY ) {
        m_ItemDataX = Singleton<Data>.Inst.itemData[iX.item.itemId];
        m_ItemDataY = Singleton<Data>.Inst.itemData[iY.item.itemId];
        m_KindX = m_ItemDataX.kind;
        m_KindY = m_ItemDataY.kind;

        if(m_KindX > m_KindY)   {return  1;}
        if(m_KindX == m_KindY)  {return BaseSort(m_ItemDataX, m_ItemDataY);}

        return -1;
    }

    /// <summary>
    /// All Hero-tab items share one kind here, so only BaseSort decides the order; the kind fields
    /// are set only for consistency with the other comparers.
    /// </summary>
    public int SortHero( MyBagItem iX, MyBagItem iY ) {
        m_ItemDataX = Singleton<Data>.Inst.itemData[iX.item.itemId];
        m_ItemDataY = Singleton<Data>.Inst.itemData[iY.item.itemId];
        m_KindX = m_ItemDataX.kind;
        m_KindY = m_ItemDataY.kind;

        return BaseSort(m_ItemDataX, m_ItemDataY);
    }

    /// <summary>
    /// Sorts by data Id ascending; for equal Ids a higher color goes first. For example, color 3
    /// against color 1 with the same Id returns -1, so the color-3 item leads.
    /// </summary>
    private int BaseSort( ItemData iItemDataX, ItemData iItemDataY ) {
        if(iItemDataX.Id > iItemDataY.Id) {return  1;}
        else if(iItemDataX.Id == iItemDataY.Id) {
            if(iItemDataX.color < iItemDataY.color) {return  1;}
            else if(iItemDataX.color == iItemDataY.color) {return 0;}

            return -1;
        }

        return -1;
    }

    // Protocol.
    public void AddBagItem( byte bagIndex, byte itemIndex, ItemSaveData itemSaveData ) {
        // Wraps the server's save data in a new bag entry without checking for an existing entry
        // with the same indices.
        var _Item = new MyBagItem();
        _Item.bagIndex = bagIndex;
        _Item.itemIndex = itemIndex;
        _Item.item = itemSaveData;

        bags.Add(_Item);

        // Raises the flag that SortBag checks before it sorts.
        m_IsNeedSort = true;
    }
    
    // Protocol.
    public void Protocol_AddBagItem( Packet packet ) {
        // Reads must follow the packet order: bag index byte, item index byte, then the saved
        // item.
        var _BagIndex = packet.Get<byte>((byte)0);
        var _ItemIndex = packet.Get<byte>((byte)0);
        var _SaveItem = packet.Get<ItemSaveData>(new ItemSaveData());
        AddBagItem(_BagIndex, _ItemIndex, _SaveItem);
    }

    /// <summary>
    /// A new count of 0 removes the entry instead of storing an empty stack.
    /// </summary>
    public void ModifyBagItem( byte bagIndex, byte itemIndex, ushort stackCount ) {
        if( stackCount == 0) {
            DeleteBagItem(bagIndex, itemIndex);
        } else if(bags.Exists(Item => Item.bagIndex == bagIndex && Item.itemIndex == itemIndex)) {
            var _Item = bags.Find(Item => Item.bagIndex == bagIndex && Item.itemIndex == itemIndex);
            // Changes the stored save data in place, so anyone holding this entry's item sees the
            // new count.
            _Item.item.stackCount = stackCount;
            // Check Item StackOver if got Item.
            if( IsItemStackOver(_Item.item.itemId) ) {
                var _ItemName = ItemUtil.SetItemNameAndColor(_Item.item.itemId);
                UIs.AddCenterMessage(string.Format(Text.Get(700022), _ItemName), false);
                Singleton<Chat>.Inst.Chat_SystemMsg(string.Format(Text.Get(700022), _ItemName));
            }
        }
    }

    /// <summary>
    /// Does nothing when the indices match no entry.
    /// </summary>
    public void DeleteBagItem( byte bagIndex, byte itemIndex ) {
        if(bags.Exists(Item => Item.bagIndex == bagIndex && Item.itemIndex == itemIndex)) {
            var _Item = bags.Find(Item => Item.bagIndex == bagIndex && Item.itemIndex == itemIndex);
            bags.Remove(_Item);
        }
    }

    /// <summary>
    /// Change type 0 carries no further fields; type 1 carries bag index, item index and a ushort
    /// stack count; any other type is ignored and its remaining bytes are left unread.
    /// </summary>
    public void Protocol_ModifyBagItem( Packet packet ) {
        var _ChangeType = packet.Get<byte>((byte)0);
        switch(_ChangeType){
            case 0: {/*Do nothing*/break;}
            case 1: {
                var _BagIndex = packet.Get<byte>((byte)0);
                var _ItemIndex = packet.Get<byte>((byte)0);
                var _StackCount = packet.Get<ushort>((ushort)0);
                ModifyBagItem(_BagIndex, _ItemIndex, _StackCount);
                break;
            }
        }
    }

    // ----- Item Sell -----
    // Protocol.
    // if Item can't be sold, Response SellFail.
    public void Protocol_RecSellItem( Packet packet ) {
        // Result 1 means the sale succeeded and is followed by five uint fields; result 2 carries
        // no fields; other results do nothing.
        var _Result = packet.Get<byte>((byte)0);
        switch (_Result) {
            // The bag UI is told to update before the amounts are read; the amounts only drive the
            // messages below.
            case 1: {
                if (UIs.Visible<UIBag>()) {
                    var _UILobby = UIs.GetUI<UIBag>();
                    _UILobby.Protocol_SellUpdate();
                }

                // Indices are read as uint here, unlike the byte indices in the add and modify
                // packets, and are read only to move past them.
                var _BagIndex = packet.Get<uint>(0);
                var _ItemIndex = packet.Get<uint>(0);
                var _SilverNum = packet.Get<uint>(0);
                var _HonorNum = packet.Get<uint>(0);
                var _PreferenceNum = packet.Get<uint>(0);

                // Each currency gets its own message, and a zero amount shows none.
                if (_SilverNum != 0)      { UIs.AddCenterMessage(string.Format(Text.Get(700021), _SilverNum.ToString()),      false); }
                if (_HonorNum != 0)       { UIs.AddCenterMessage(string.Format(Text.Get(700050), _HonorNum.ToString()),       false); }
                if (_PreferenceNum != 0)  { UIs.AddCenterMessage(string.Format(Text.Get(700024), _PreferenceNum.ToString()),  false); }
                break;
            }
            case 2: {
                UIs.AddCenterMessage(Text.Get(700066), false);
                break;
            }
        }
    }

    // ----- SellItem -----
    public void SendSellBagItem( ushort iItemID, int iSellNum ) {
        // Returns without sending when the count is zero or the item is not in the bag.
        if( iSellNum == 0 )       {return;}
        if( !IsBagHasItem(iItemID) )  {return;}

        var _Packet = new Packet();
        _Packet.Add(iItemID);
        _Packet.Add(iSellNum);
        ClientSocket.Send((byte)5, 60, _Packet);
    }

    // ----- UseItem -----
    // iHeroID : DefaultOutOfRange. WarriorTonic and Lucky_Bag don't need it.
    public void SendUseBagItem( ushort iItemID, int iUseNum, int iHeroID = 0 ) {
        // Unknown item IDs return without sending anything; a known item can still be blocked by
        // the checks below before any packet goes out.
        ItemData _ItemData;
        if(Singleton<Data>.Inst.itemData.TryGetValue(iItemID, out _ItemData)) {
            var _Text = Text.Get(700068);
            var _IsShowMessage = false;
            if(_ItemData.kind == EItem.Tonic) {
                switch((EAddItemFunction)_ItemData.effects[1].kind) {
                    // Gluttony action tonics are refused once physical energy is already at the
                    // maximum.
                    case EAddItemFunction.AddGluttonyAction: {
                        if(Singleton<Role>.Inst.roleData.physical >= Consts.PHYSICAL_ENERGY_MAX_NUM) {
                            _IsShowMessage = true;
                        }
                        break;
                    } case EAddItemFunction.AddHP: {
                        break;
                    } case EAddItemFunction.AddStrength: {
                        break;
                    } case EAddItemFunction.AddEnergy: {
                        // Energy tonics are refused at full energy. Below the required level the
                        // refusal text is replaced by the level message, which therefore takes
                        // priority when both conditions hold.
                        if(Singleton<Role>.Inst.roleData.energy >= Consts.PHYSICAL_ENERGY_MAX_NUM) {
                            _IsShowMessage = true;
                        }
                        if(Singleton<Role>.Inst.roleData.level < Consts.USE_ENERGY_REQUIRE_LEVEL) {
                            _Text = Text.Get(700067);
                            _IsShowMessage = true;
                        }
                        break;
                    } case EAddItemFunction.AddSpirit: {
                        break;
                    }
                }
            }

            if(_ItemData.kind == EItem.WarriorTonic) {
                switch((EAddWarriorExpItem)_ItemData.effects[1].kind) {
                    case EAddWarriorExpItem.AddExp: {
                        break;
                    }
                }
            }

            // A refused tonic shows its message and sends nothing.
            if(_IsShowMessage) {
                UIs.AddCenterMessage(_Text, false);
                return;
            }

            // Opening a LuckyBag into a full bag shows the expand prompt instead of sending the
            // request.
            if(_ItemData.kind == EItem.LuckyBag && IsBagFull()) {
                ShowCheckBagFull(EExpandBagType.ByBag);
                return;
            }
        } else {
            return;
        }

        // Picks the request by item type: lucky bags send ID and count, passives send only the ID,
        // and everything else also sends iHeroID.
        if(ItemUtil.IsLuckyBag(Singleton<Data>.Inst.itemData[iItemID].kind)) {
            var _Packet = new Packet();
            _Packet.Add((int)iItemID);
            _Packet.Add(iUseNum);
            ClientSocket.Send((byte)5, (byte)101, _Packet);
        } else if(ItemUtil.IsPassive(Singleton<Data>.Inst.itemData[iItemID].kind)) {
            var _Packet = new Packet();
            _Packet.Add((int)iItemID);
            ClientSocket.Send((byte)5, (byte)105, _Packet);
        } else {
            var _Packet = new Packet();
            _Packet.Add((int)iItemID);
            _Packet.Add(iUseNum);
            _Packet.Add(iHeroID);
            ClientSocket.Send((byte)5, (byte)102, _Packet);
        }
    }

    // 開啟口用道具形態.
    public void RecUseLuckyBagItem( Packet iPacket ){
        // Result 1 is followed by four uint fields and then, for each reward group, a count byte
        // and that many RewardData records; result 15 and all other results are only logged.
        var _ResultType = iPacket.Get<byte>((byte)0);
        switch(_ResultType) {
            case 1: {
                var _ItemID = iPacket.Get<uint>(0);
                var _ItemUseNum = iPacket.Get<uint>(0);
                var _ExtraValue = iPacket.Get<uint>(0);
                var _RewardCount = iPacket.Get<uint>(0); // The number of Items

                var _BroadCastIndices = new List<ushort>();

                // The lucky bag's table entry comes from the first effect's kind of the used item;
                // both lookups throw if the data is missing.
                var _Item = Singleton<Data>.Inst.itemData[(ushort)_ItemID];
                var _LuckyBagData = Singleton<Data>.Inst.luckyBagData[_Item.effects[0].kind];

                for(var i=0; i<_LuckyBagData.rewards.Length; ++i) {_BroadCastIndices.Add(_LuckyBagData.rewards[i].itemId);}

                // Each group logs a chat line naming the bag, then reads its reward count byte, so
                // fields must be read in exactly this nested order.
                for(var i=0; i<_RewardCount; ++i) {
                    Singleton<Chat>.Inst.Chat_SystemMsg(string.Format(string.Format(Text.Get(610022), ItemUtil.SetItemNameAndColor((ushort)_ItemID))));
                    var _TimesNum = iPacket.Get<byte>((byte)0);
                    for(var j=0; j<_TimesNum; ++j) {
                        var _RewardData = iPacket.Get<RewardData>(default(RewardData));

                        Singleton<Chat>.Inst.Chat_SystemMsg(string.Format(Text.Get(622047), ItemUtil.SetItemNameAndColor(_RewardData.itemId), _RewardData.stackCount));
                        // A reward is also shown in the centre if its position in the bag's reward
                        // list is at or after broadcastIndex; FindIndex gives -1 for an unlisted
                        // item. For example, with rewards [A, B, C] and broadcastIndex 1, B and C
                        // get centre messages and A appears only in chat.
                        if(_LuckyBagData.broadcastIndex <= _BroadCastIndices.FindIndex(Item => Item == _RewardData.itemId)) {
                            UIs.AddCenterMessage(string.Format(Text.Get(622047), ItemUtil.SetItemNameAndColor(_RewardData.itemId), _RewardData.stackCount), false);
                        }
                    }
                }

                if(UIs.Visible<UIBag>()) {
                    var _UIBag = UIs.GetUI<UIBag>();
                    _UIBag.Protocol_UseItemUpdate();
                }
                break;
            } case 15: {
                D.Log("Role level is not in the range");
                break;
            } default: {
                D.Log("fail result = " + _ResultType);
                break;
            }
        }
    }

    public void RecUseBagItem( Packet iPacket ) {
        // Result 1 carries item ID, used count and remaining stack count as uints; any other
        // result shows a generic failure message.
        var _ResultType = iPacket.Get<byte>((byte)0);
        switch(_ResultType) {
            case 1: {
                var _ItemID = iPacket.Get<uint>(0);
                var _ItemUseNum = iPacket.Get<uint>(0);
                var _StackCount = iPacket.Get<uint>(0);

                if(UIs.Visible<UIBag>()) {
                    var _UIBag = UIs.GetUI<UIBag>();
                    _UIBag.Protocol_UseItemUpdate();
                }

                // When the permanent panel is open it refreshes, plays its effect and shows its
                // own message after 0.5 seconds, and the method returns so the centre message
                // below is skipped.
                if(UIs.Visible<UIPermanentRed>()) {
                    var _UIPermanentRed = UIs.GetUI<UIPermanentRed>();
                    _UIPermanentRed.DataUpdate();
                    _UIPermanentRed.RoleParticleShow();
                    CoroutineMgr.StartCoroutineEx( _UIPermanentRed.ShorwUseMessage( 0.5f ) );
                    return;
                } else if( UIs.GetUI<UIStageInfo>() != null && UIs.Visible<UIStageInfo>() ) {
                    var _UIStageInfo = UIs.GetUI<UIStageInfo>();
                    _UIStageInfo.SetNormalBtn();
                }

                // 常態性經驗藥水不要跳文字訊息...

                if(Array.IndexOf( Consts.Permanent_ExpPill_Item_Array, (ushort)_ItemID ) >= 0 ){
                    break;
                }

                // Known items show their coloured name and remaining count; an ID missing from the
                // data gets a generic text instead.
                if(Singleton<Data>.Inst.itemData.ContainsKey((ushort)_ItemID)) {
                    UIs.AddCenterMessage(string.Format(Text.Get(700023), ItemUtil.SetItemNameAndColor((ushort)_ItemID), _StackCount.ToString()), false);
                } else {
                    UIs.AddCenterMessage(Text.Get(622045), false);
                }
                break;
            } default: {
                UIs.AddCenterMessage(Text.Get(622046), false);
                break;
            }
        }
    }

    /// <summary>
    /// Result 1 carries only the item ID; the message always shows a count of 1 because passives
    /// are used one at a time.
    /// </summary>
    public void RecUsePassiveItem( Packet iPacket ) {
        var _ResultType = iPacket.Get<byte>((byte)0);
        switch(_ResultType) {
            case 1: {
                var _ItemID = iPacket.Get<uint>(0);
                UIs.AddCenterMessage(string.Format(Text.Get(700023), ItemUtil.SetItemNameAndColor((ushort)_ItemID), 1 + string.Empty), false);
                break;
            } default: {
                UIs.AddCenterMessage(Text.Get(622046), false);
                break;
            }
        }
    }

    // ----- One Key Sell Junk -----
    public void SendSellJunk() {
        // Sends kind 42, the same kind the garbage queries use, so the server sells every item of
        // that kind in one request.
        var _Packet = new Packet();
        _Packet.Add((byte)42);
        ClientSocket.Send((byte)5, 59, _Packet);
    }

    // ----- Merge Scrap -----
    public void SendMergeScrap( ushort iMergeItemID, int iMergeNum ) {
        // Item ID and count go out as ints.
        var _Packet = new Packet();
        _Packet.Add((int)iMergeItemID);
        _Packet.Add(iMergeNum);
        ClientSocket.Send((byte)6, 61, _Packet);
    }

    /// <summary>
    /// Result 1 refreshes every open merge-related panel and shows success. Results 2 and 3 are
    /// only logged, 4 shows a failure text, 6 asks for more silver and opens the silver shop, and
    /// any other value is ignored.
    /// </summary>
    public void RecMergeScrap( Packet iPacket ) {
        var _Result = iPacket.Get<byte>((byte)0);
        D.Log("result = " + _Result);
        switch(_Result) {
            case 1: {
                // Update Bag.
                if(UIs.Visible<UIBag>()) {
                    var _UIBag = UIs.GetUI<UIBag>();
                    _UIBag.Protocol_MergeUpdate();
                }
                if(UIs.Visible<UIBagMergeInfo>()) {
                    var _UIBagMergeInfo = UIs.GetUI<UIBagMergeInfo>();
                    _UIBagMergeInfo.RecActionUpdate();
                }
                // Update Equipment.
                if(UIs.GetUI<UIRoleMoreInfo>() != null && UIs.Visible<UIRoleMoreInfo>()) {
                    var _MergeInfo = UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo.m_MergeInfo;
                    _MergeInfo.RecMergeMaterialAction();
                }
                UIs.AddCenterMessage(Text.Get(700026), false);
                break;
            } case 2: {
                D.Log("no itemdata");
                break;
            } case 3: {
                D.Log("no mergedata");
                break;
            } case 4: {
                UIs.AddCenterMessage(Text.Get(700027), false);
                break;
            } case 6: {
                UIs.AddCenterMessage(Text.Get(700032), false);
                UIs.OpenUI<UIBuy_interface>(EUISell.BuySilver);
                break;
            }
        }
    }

    /// <summary>
    /// Hero ID and equipment type both go out as ints.
    /// </summary>
    public void SendUpgradeEquip( ushort iHeroID, byte iEquipType ) {
        var _Packet = new Packet();
        _Packet.Add((int)iHeroID);
        _Packet.Add((int)iEquipType);
        ClientSocket.Send((byte)6, 60, _Packet);
    }

    /// <summary>
    /// Result 1 carries an int item ID and a byte equipment type; 2 is failure; 3 opens the silver
    /// shop; other values are ignored.
    /// </summary>
    public void RecUpgradeEquip( Packet iPacket ) {
        var _Result = iPacket.Get<byte>((byte)0);
        switch( _Result ) {
            case 1: {
                var _ItemID = iPacket.Get<int>(0);
                var _EquipType = iPacket.Get<byte>((byte)0);
                // Audio and Effect.
                var _ItemName = string.Empty;
                // The item name stays empty for an unknown ID, so the message still shows but
                // without a name.
                if(Singleton<Data>.Inst.itemData.ContainsKey((ushort)_ItemID)) {
                    _ItemName = Text.Get(Singleton<Data>.Inst.itemData[(ushort)_ItemID].name);
                }
                if(UIs.GetUI<UIRoleMoreInfo>() != null && UIs.Visible<UIRoleMoreInfo>()) {
                    var _UIRoleMoreInfo = UIs.GetUI<UIRoleMoreInfo>();
                    _UIRoleMoreInfo.m_UIEquipmentInfo.ResetUpgradeEquip(true, false);
                    _UIRoleMoreInfo.m_UIEquipmentInfo.m_MergeInfo.RecUpgradeEquipAction();
                    // Equipment type is treated as 1-based when picking the effect anchor: type 1
                    // uses slot 0 of m_Equipment.
                    Effect.Play(5018, false, Consts.Unity_Layer_UI, UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo.m_Equipment[_EquipType - 1], 1.0f);
                }
                UIs.AddCenterMessage(string.Format(Text.Get(700064), _ItemName), false);
                Audio.PlaySound( 30006 );
                break;
            } case 2: {// Fail.
                UIs.AddCenterMessage(Text.Get(700027), false);
                break;
            } case 3: {// Need more Silver.
                UIs.AddCenterMessage(Text.Get(700032), false);
                UIs.OpenUI<UIBuy_interface>(EUISell.BuySilver);
                break;
            }
        }
    }

    // ----- Util -----
    public void ShowCheckBagFull( EExpandBagType iType ) {
        // The two variants pass different texts and callbacks: ByBag has an empty fifth text,
        // while ByStageInfo fills all five.
        if(iType == EExpandBagType.ByBag) {
            UIs.OpenUI<UICheckBox>( 
                Text.Get(700058),
                Text.Get(700059), 
                Text.Get(700060), 
                Text.Get(112), 
                string.Empty,
                new UICheckBox.CheckCallback(CheckCallback_ByBag) );
        } else if(iType == EExpandBagType.ByStageInfo) {
            UIs.OpenUI<UICheckBox>( 
                Text.Get(700058),
                Text.Get(700059), 
                Text.Get(700061), 
                Text.Get(700060), 
                Text.Get(112), 
                new UICheckBox.CheckCallback(CheckCallback_ByStageInfo) );
        }      
    } 

    /// <summary>
    /// The dialog is closed first, before ExpandBag may open another UICheckBox; only the True
    /// result acts.
    /// </summary>
    public void CheckCallback_ByBag(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck) {
        UIs.CloseUI<UICheckBox>();
        switch(iResult) {
            case UICheckBox.ECheckResult.True: {
                ExpandBag();
                break;
            } case UICheckBox.ECheckResult.False: {
                
                break;
            } case UICheckBox.ECheckResult.Cancel: {
                
                break;
            }
        }
    }

    /// <summary>
    /// Here True opens the bag UI and False starts expansion, the reverse of the ByBag dialog. If
    /// the society panel was open, it is closed and Society records that the bag came from it.
    /// </summary>
    public void CheckCallback_ByStageInfo(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck) {
        UIs.CloseUI<UICheckBox>();
        switch(iResult) {
            case UICheckBox.ECheckResult.True: {
                UIs.OpenUI<UIBag>();
                if(UIs.Visible<UISociety>()) {
                    Singleton<Society>.Inst.m_IsOpenBagFromGuild = true;
                    UIs.CloseUI<UISociety>(); 
                }
                break;
            } case UICheckBox.ECheckResult.False: {
                
                ExpandBag();
                break;
            } case UICheckBox.ECheckResult.Cancel: {
                break;
            }
        }
    }

    /// <summary>
    /// Refuses with a message at the maximum size. Otherwise it prefers consuming item 33040 when
    /// the bag holds one, and falls back to a cash price that must pass CheckPrice before the
    /// confirm dialog opens.
    /// </summary>
    public void ExpandBag() {
        if(bagLimit >= bagLimitMax) {
            UIs.AddCenterMessage(Text.Get(700124), false);
            return;
        }

        if(IsBagHasItem(33040)) {
            var _ItemName = Text.Get(Singleton<Data>.Inst.itemData[(ushort)33040].name);
            UIs.OpenUI<UICheckBox>(
                Text.Get(700060),
                string.Format(Text.Get(700122), _ItemName),
                Text.Get(111),
                Text.Get(112),
                string.Empty,
                new UICheckBox.CheckCallback(CheckCallback_ExpandBagByItem));         
        } else {
            var _CashPrice = Singleton<Mall>.Inst.GetUISellPrice( EUISell.BuyBagSpace );
            // When the player cannot pay, no dialog opens.
            if(!Singleton<Role>.Inst.CheckPrice(ECurrency.Cash, _CashPrice, true)) {return;}
            UIs.OpenUI<UICheckBox>(
                Text.Get(700060),
                string.Format(Text.Get(700062), _CashPrice),
                Text.Get(111),
                Text.Get(112),
                string.Empty,
                new UICheckBox.CheckCallback(CheckCallback_ExpandBag),
                _CashPrice);            
        }
    }

    /// <summary>
    /// iParam holds the price passed as the last argument when ExpandBag opened this dialog and is
    /// sent with the purchase.
    /// </summary>
    public void CheckCallback_ExpandBag( UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck ) {
        switch(iResult){
            case UICheckBox.ECheckResult.True: {
                Singleton<Mall>.Inst.Send_UIConsume(EUISell.BuyBagSpace, 1, (uint)iParam);
                UIs.CloseUI<UICheckBox>();
                break;
            } case UICheckBox.ECheckResult.False: {
                UIs.CloseUI<UICheckBox>();
                break;
            } case UICheckBox.ECheckResult.Cancel: {
                // Cancel leaves the dialog open; True and False close it.
                break;
            }
        }
    }   

    /// <summary>
    /// Goes through SendUseBagItem, so the usual item data checks apply before the request is sent.
    /// </summary>
    public void CheckCallback_ExpandBagByItem( UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck ) {
        switch(iResult){
            case UICheckBox.ECheckResult.True: {
                SendUseBagItem( 33040, 1 );
                UIs.CloseUI<UICheckBox>();
                break;
            } case UICheckBox.ECheckResult.False: {
                UIs.CloseUI<UICheckBox>();
                break;
            } case UICheckBox.ECheckResult.Cancel: {
                break;
            }
        }
    }

    // ----- Indiana Shard -----
    public void Init_IndianaShardData( Packet iPacket ) {
        // Replaces any earlier dictionary, so counts from before are dropped; the packet gives a
        // record count byte, then that many shard records.
        IndianaShardBag = new Dictionary<ushort, byte>();
        var _ShardNum = iPacket.Get<byte>((byte)0);
        D.Log("Player Have Shard Num : " + _ShardNum);

        for(var i=0; i<_ShardNum; ++i) {
            Modify_IndianaShardData( iPacket );
        }
    }

    // 分解碎片 / 刷新碎片數量.
    public void Modify_IndianaShardData( Packet iPacket ) {
        // Each record is a merge table ID, a byte, and six count bytes, one per material slot of
        // that table entry.
        var _MergeTableID = iPacket.Get<ushort>((ushort)0);

        // Find target indiana merge data.
        var _IndianaMergeData = Array.Find
            ( Singleton<Data>.Inst.indianaMergeData, x => x.ID == _MergeTableID );
        // A missing table ID logs an error and returns without reading the rest of the record,
        // which leaves the remaining bytes unread.
        if(_IndianaMergeData.ID != _MergeTableID) {
            D.LogError("Find<IndianaMergeData> Error. 找不到指定的 ID.");
            return;
        }

        var _ShardNum = iPacket.Get<byte>((byte)0);

        {
            // CostShardNum : Cost shard Num.
            // ShardID : Cost shard ItemID.
            var _CostShardNum = default(byte);
            var _ShardID = default(ushort);
            // Exactly six counts are read, and slot i's count is applied to the table's material
            // i, so the table entry must define at least six materials.
            for(var i=0; i<6; ++i) {
                _CostShardNum = iPacket.Get<byte>((byte)0);
                _ShardID = _IndianaMergeData.materialData[i].materialID;
                Excute_ModifyShardNum( _ShardID, _CostShardNum );
            }
        }
    }

    /// <summary>
    /// Counts are absolute values, not changes: a non-zero count sets the stored value, and zero
    /// removes the entry or skips adding it. For example, a shard stored at 3 that receives 0 is
    /// removed.
    /// </summary>
    private void Excute_ModifyShardNum( ushort iShardID, byte iShardCount ) {
        if(!IndianaShardBag.ContainsKey(iShardID)) {
            if(iShardCount == 0) {return;}
            IndianaShardBag.Add(iShardID, iShardCount);
        } else {
            // 碎片不再背包中.
            if(iShardCount == 0) {
                IndianaShardBag.Remove(iShardID);
                return;
            }
            IndianaShardBag[iShardID] = iShardCount;
        }
    }

    /// <summary>
    /// Returns 0 for shards that are not stored, which matches the removal of zero counts.
    /// </summary>
    public byte GetIndianaShardCount( ushort iShardID ) {
        if(!IndianaShardBag.ContainsKey(iShardID)) {return 0;}
        return IndianaShardBag[iShardID];
    }
}
