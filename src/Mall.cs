/*
 * Runs the client side of the in-game shops and paid UI actions. CollectShop fills the cash, gold
 * and guild-currency lists from static mall data, keeping only items on sale and sorted by
 * sortOrder, then asks the server for secret shop and other shop data. Server replies fill the
 * secret and PVP lists, the purchase records and the uiConsumer table, which holds each paid UI
 * action's next price, use count and cooldown. Send_UIConsume prices a paid action from that
 * table, so for formula-priced actions the server query reply must arrive first.
 * uiConsumerCallback and uiQueryCallBack are single shared slots that each new caller overwrites.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Singleton, so every reply handler writes into the one shared instance that the shop UIs read
/// from.
/// </summary>
public class Mall : Singleton<Mall>
{
    public const int max_FreeCount = 5;

    public List<MallData> m_GoldStore;
    public List<MallData> m_CashStore;
    public List<MallData> m_SecretStore;
    public List<MallData> m_SocietyStore;
    public List<MallData> m_PVPStore;
    /// <summary>
    /// Secret shop mall IDs in the order the server sent them; SetSecretStoreList reads it by index
    /// to build m_SecretStore.
    /// </summary>
    public List<ushort> m_SecretMallIDOrder;
    
    public byte blackRecord;
    /// <summary>
    /// Raw record arrays taken as-is from the server structs and replaced wholesale on each record
    /// reply.
    /// </summary>
    public byte[] buyRecords;
    public byte[] vipBuyRecords;
    
    /// <summary>
    /// Server entries for the PVP shop, including those with no matching mall data, so it can be
    /// longer than m_PVPStore.
    /// </summary>
    public List<PVPItemData> m_PVPItemData;

    /// <summary>
    /// Set by Send_UIConsume so the check-box handlers can report which consumer action failed.
    /// </summary>
    public EUISell lastConsumerId;
    public bool isUIConsumer;

    public delegate void UIConsumerCallback(bool success, EUISell id);
    public UIConsumerCallback uiConsumerCallback;

    public delegate void UIQueryCallback(bool success, EUISell[] id);
    public UIQueryCallback uiQueryCallBack;

    private bool m_IsAlreadyAskAllInfo = false;
    public bool isQueryBlack;
    public byte BlackIsOpen;
    public bool black_RedDot = false;

    /// <summary>
    /// Absolute server-clock times, computed as server time plus the seconds remaining that a reply
    /// carries.
    /// </summary>
    public DateTime nextRefreshTime = new DateTime();
    public DateTime nextPVPRefreshTime = new DateTime();

    /// <summary>
    /// Three slots, one per gashapon box kind, indexed by box kind value minus one; a slot whose
    /// Price is zero holds no extra offer.
    /// </summary>
    public byte[] m_GashaponAccumulation = new byte[3];
    GashaponAdjunctInfo[] m_GashaponAdjunctData = new GashaponAdjunctInfo[3];

    /// <summary>
    /// Cached server state for one paid UI action; SetUIConsumerTimes creates and updates it.
    /// </summary>
    public class UIConsumerData
    {
        public EUISell consumerId;
        public ushort kind;
        public int nextPrice;
        public byte count;
        /// <summary>
        /// Absolute time when the cooldown ends, not a duration.
        /// </summary>
        public DateTime coolDownTime = new DateTime();
    }

    public Dictionary<EUISell, UIConsumerData> uiConsumer = new Dictionary<EUISell, Mall.UIConsumerData>();

    /// <summary>
    /// Creates every list before CollectShop runs, because CollectShop clears and fills them.
    /// </summary>
    protected override void Init()
    {
        m_GoldStore = new List<MallData>();
        m_CashStore = new List<MallData>();
        m_SecretStore = new List<MallData>();
        m_SocietyStore = new List<MallData>();
        m_SecretMallIDOrder = new List<ushort>();
        m_PVPStore = new List<MallData>();
        m_PVPItemData = new List<PVPItemData>();

        CollectShop();
    }

    /// <summary>
    /// Asks the server for the secret shop goods; the reply arrives in Protocol_RecBlackGoods. The
    /// bool is sent as a single byte, 1 or 0.
    /// </summary>
    public void SendRefreshSecretShop(bool iClearFlag = false)
    {
        byte clearFlag = 0;

        if (iClearFlag)
        {
            clearFlag = 1;
        }

        Packet pak = new Packet();
        pak.Add(clearFlag);
        ClientSocket.Send((byte)5, (byte)82, pak, true);
    }

    /// <summary>
    /// Rebuilds the three static-data shops and then sends the refresh requests, so it can be
    /// called again to reload the lists.
    /// </summary>
    public void CollectShop()
    {
        m_GoldStore.Clear();
        m_CashStore.Clear();
        m_SocietyStore.Clear();

        // Sale windows are checked against server time moved back five hours, not against local
        // time.
        DateTime currentTime = Singleton<Role>.Inst.serverDateTime.AddHours(-5);

        foreach (var data in Singleton<Data>.Inst.mallData)
        {
            if (MallUtil.IsInSell(data.Value, currentTime) == false)
                continue;

            // storeTypeStr values other than 1, 2 and 4 go into none of these lists; the secret
            // and PVP lists are filled only from server replies.
            switch (data.Value.storeTypeStr)
            {
                case 1://1現金
                    m_CashStore.Add(data.Value);
                    break;
                case 2://2金幣
                    m_GoldStore.Add(data.Value);
                    break;
                case 4://幫會貨幣
                    m_SocietyStore.Add(data.Value);
                    break;
            }
        }

        // Each list is ordered by ascending sortOrder.
        m_GoldStore.Sort((x, y) => { return x.sortOrder.CompareTo(y.sortOrder); });
        m_CashStore.Sort((x, y) => { return x.sortOrder.CompareTo(y.sortOrder); });
        m_SocietyStore.Sort((x, y) => { return x.sortOrder.CompareTo(y.sortOrder); });

        SendRefreshSecretShop();
        ClientSocket.Send((byte)31, (byte)5, true);

        // Lets an open mall window refresh at once from the new lists.
        if (UIs.Visible<UIMall>())
        {
            UIs.GetUI<UIMall>().RecBuyRecordUpdate();
        }
    }

    /// <summary>
    /// Returns the largest count among the gold, cash, guild and PVP lists, but never less than 8.
    /// With counts 3, 5, 0 and 2 the result is 8; with a gold count of 12 it is 12. The secret
    /// store is not counted.
    /// </summary>
    public int GetMaxStoreItemNum()
    {
        int maxNum = 0;

        if (m_GoldStore.Count > maxNum)
        {
            maxNum = m_GoldStore.Count;
        }

        if (m_CashStore.Count > maxNum)
        {
            maxNum = m_CashStore.Count;
        }

        if (8 > maxNum)
        {
            maxNum = 8;
        }

        if (m_SocietyStore.Count > maxNum)
        {
            maxNum = m_SocietyStore.Count;
        }

        if (m_PVPStore.Count > maxNum)
        {
            maxNum = m_PVPStore.Count;
        }

        return maxNum;
    }

    /// <summary>
    /// Takes the first maxNum IDs from m_SecretMallIDOrder: 6 by default, plus the extra slots of
    /// the role's VIP level when vipData has that level. With 2 extra slots, 8 IDs are read.
    /// m_SecretMallIDOrder must hold at least maxNum entries. IDs missing from mallData are
    /// skipped, so the store can end up with fewer items than maxNum.
    /// </summary>
    public void SetSecretStoreList()
    {
        int maxNum = 6;

		if( Singleton<Data>.Inst.vipData.ContainsKey((ushort)Singleton<Role>.Inst.roleData.vip) )
		{
			maxNum += Singleton<Data>.Inst.vipData[(ushort)Singleton<Role>.Inst.roleData.vip].secretShopExtraItem;
		}      

        m_SecretStore.Clear();
        for (int i = 0; i < maxNum; ++i)
        {
            if (Singleton<Data>.Inst.mallData.ContainsKey(m_SecretMallIDOrder[i]))
            {
                m_SecretStore.Add(Singleton<Data>.Inst.mallData[m_SecretMallIDOrder[i]]);
            }
        }
    }

    /// <summary>
    /// 接收黑市道具清單
    /// </summary>
    /// <param name="packet"></param>
    public void Protocol_RecBlackGoods(Packet packet)
    {
        // The ID order list is rebuilt from scratch on each reply.
        m_SecretMallIDOrder.Clear();

        BlackGoods bkGoods = packet.Get<BlackGoods>(new BlackGoods());

        for (int i = 0; i < bkGoods.items.Length; ++i)
        {
            m_SecretMallIDOrder.Add(bkGoods.items[i]);
        }

        SetSecretStoreList();

        // Must be read after the BlackGoods struct, because fields come off the packet in order. A
        // value of 3600 puts nextRefreshTime one hour after the current server time.
        int recTime = packet.Get<int>((int)0);
        nextRefreshTime = Singleton<Role>.Inst.serverDateTime.AddSeconds((double)recTime);

        if (UIs.Visible<UIMall>())
        {
            UIs.GetUI<UIMall>().RecUpdateSecretShop();
            // Any buy dialog still open could point at an item that is no longer in the new list,
            // so it is closed.
            if(UIs.Visible<UIBuyFrame>())
            {
                UIs.CloseUI<UIBuyFrame>();
            }
        }
    }


    /// <summary>
    /// Reads a one-byte count, then that many PVPItemData entries, then the seconds until the next
    /// refresh. Entries with no mall data are kept in m_PVPItemData but left out of m_PVPStore.
    /// Because m_PVPStore is sorted afterwards, index i in m_PVPStore need not match index i in
    /// m_PVPItemData.
    /// </summary>
    public void Protocol_RecPVPGoods(Packet packet)
    {
        m_PVPStore.Clear();
        m_PVPItemData.Clear();

        PVPItemData data;
        byte count = packet.Get<byte>((byte)0);
        for (int i = 0; i < count; ++i)
        {
            data = packet.Get<PVPItemData>(default(PVPItemData));

            if (Singleton<Data>.Inst.mallData.ContainsKey(data.id))
            {
                m_PVPStore.Add(Singleton<Data>.Inst.mallData[data.id]);
            }

            m_PVPItemData.Add(data);
        }

        m_PVPStore.Sort((x, y) => { return x.sortOrder.CompareTo(y.sortOrder); });

        int recTime = packet.Get<int>((int)0);
        nextPVPRefreshTime = Singleton<Role>.Inst.serverDateTime.AddSeconds((double)recTime);

        if (UIs.Visible<UIMall>())
        {
            UIs.GetUI<UIMall>().RecUpdatePVPShop();
        }
    }

    /// <summary>
    /// 購買物品
    public void Send_BuyItem(int storeId, int num, int kind, uint totalmoney, int iIndex = 0)
    {
        Packet pak = new Packet();
        pak.Add((ushort)storeId);
        pak.Add((byte)num);
        pak.Add((byte)kind);
        pak.Add((uint)totalmoney);
        pak.Add((byte)iIndex);
        ClientSocket.Send((byte)5, (byte)80, pak, true);
    }

    /// <summary>
    /// 購買物品
    public void Protocol_RecBuyItem(Packet packet)
    {
        byte result = packet.Get<byte>((byte)0);
        switch (result)
        {
            case 1://成功
                // Sent as a byte but held in a uint; only values 1 to 3 change any role data.
                uint moneyKind = packet.Get<byte>((byte)0);
                uint deposit = packet.Get<uint>((uint)0);
                switch (moneyKind)
                {
                    case 1: //幣
                        Singleton<Role>.Inst.roleData.DepositCash = deposit;
                        Singleton<Role>.Inst.roleData.HandselCash = packet.Get<uint>((uint)0);

                        ushort buyItemID = packet.Get<ushort>((ushort)0);
                        ushort buyItemCount = packet.Get<ushort>((ushort)0);
                        uint totalCost = packet.Get<uint>((uint)0);
                        // The guard prevents a division by zero. The per-unit price uses integer
                        // division, so a total of 1000 for 3 items reports 333 each.
                        if (buyItemCount > 0)
                        {
                            TalkingData.PurchaseStore(buyItemID, buyItemCount, totalCost / buyItemCount);
                        }

                        break;
                    case 2: //金
                        Singleton<Role>.Inst.roleData.money = deposit;
                        break;
                    case 3: //威望
                        Singleton<Role>.Inst.roleData.prestige = deposit;
                        ushort buyItemID2 = packet.Get<ushort>((ushort)0);
                        ushort buyItemCount2 = packet.Get<ushort>((ushort)0);

                        D.Log("ItemID = " + buyItemID2);
                        D.Log("ItemCount = " + buyItemCount2);

                        if (buyItemID2 == 33065)//猛虎小金人==
                        {
                            Singleton<Chat>.Inst.Chat_GuildMsg(string.Format(Text.Get(510177), Singleton<Role>.Inst.appearanceData.name));
                        }

                        break;
                }

                // Runs after every successful purchase, whatever the currency.
                UIWelfare ui = UIs.GetUI<UIWelfare>();
                if (ui != null && ui.isVisible)
                {
                    ui.DiscountSoldOut();
                }

                UIs.AddCenterMessage(Text.Get(621078), false);//黑貓快遞員已經把道具寄到你的家了"
                break;
            case 2://道具沒在販賣中了
                UIs.AddCenterMessage(Text.Get(700120), false);
                break;
            case 3://道具已超過可以購買的次數了
                UIs.AddCenterMessage(Text.Get(611214), false);
                break;
            case 4://價格不符合
                D.Log("價格不符合");
                break;
            case 5://幫會建築等級不足
                D.Log("幫會建築等級不足");
                break;

            default://失敗
                D.Log("失敗 result = " + result);
                break;
        }
    }

    /// <summary>
    /// 收取在商城的購買紀錄

    public void Protocol_RecBuyRecord(Packet packet)
    {
        byte result = packet.Get<byte>((byte)0);
        switch (result)
        {
            case 1: //C:12_83  黑市商店
                blackRecord = packet.Get<byte>((byte)0);
                break;
            case 2: //C:12_84  幫會商城、 玩家商城前面的標誌
                BuyRecord data = packet.Get<BuyRecord>(new BuyRecord());
                buyRecords = data.items;
                UISociety ui = UIs.GetUI<UISociety>();
                if (ui != null && ui.isVisible)
                {
                    ui.UpdateMallTabRedDot();
                }
                break;
            // Inserts or replaces each store ID's entry in oneMallItems. Unlike
            // Protocol_RecBuyRecords, this path also stores store ID 0.
            case 3: //C:12_85
                ushort size = packet.Get<ushort>((ushort)0);
                for (int i = 0; i < size; ++i)
                {
                    OneMallItem oneData;
                    oneData = new OneMallItem();
                    oneData.storeId = packet.Get<ushort>((ushort)0);
                    oneData.haved = packet.Get<byte>((byte)0);

                    if (oneMallItems.ContainsKey(oneData.storeId))
                    {
                        oneMallItems[oneData.storeId] = oneData;
                    }
                    else
                    {
                        oneMallItems.Add(oneData.storeId, oneData);
                    }
                }
                break;
            case 4: //全商城  VIP購買紀錄
                VipBuyRecords data2 = packet.Get<VipBuyRecords>(new VipBuyRecords());
                vipBuyRecords = data2.items;
                break;
        }

        if (UIs.Visible<UIMall>())
            UIs.GetUI<UIMall>().RecBuyRecordUpdate();
    }

    /// <summary>
    ///接收商店紀錄
    public void Protocol_RecBuyRecords(Packet packet) //40
    {
        //C:12_86
        blackRecord = packet.Get<byte>((byte)0);

        //C:12_84
        BuyRecord data = packet.Get<BuyRecord>(new BuyRecord());
        buyRecords = data.items;
        
        //C:12_85
        ushort size = packet.Get<ushort>((ushort)0);
        for (int i = 0; i < size; ++i)
        {
            OneMallItem oneData;
            oneData = new OneMallItem();
            oneData.storeId = packet.Get<ushort>((ushort)0);
            oneData.haved = packet.Get<byte>((byte)0);
            
            // Entries with store ID 0 are skipped, so they never reach oneMallItems.
            if (oneData.storeId != 0)
            {
                if (oneMallItems.ContainsKey(oneData.storeId))
                {
                    oneMallItems[oneData.storeId] = oneData;
                }
                else
                {
                    oneMallItems.Add(oneData.storeId, oneData);
                }
            }
        }

        //全商城  VIP購買紀錄
        VipBuyRecords data2 = packet.Get<VipBuyRecords>(new VipBuyRecords());
        vipBuyRecords = data2.items;

        Send_UISellInfoQuery();
    }

    #region 抽卡收取
    /// <summary>
    /// Maps each box's single, ten-times and adjunct consumer IDs to the same box kind; any other
    /// ID gives None.
    /// </summary>
    public EGashaponKind GetGashaponKindByConsumerID(EUISell iConsumerID)
    {
        if (iConsumerID == EUISell.GashaponVip || iConsumerID == EUISell.GashaponVip10 || iConsumerID == EUISell.GashaponVipAdjunct)
        {
            return EGashaponKind.VipBox;
        }
        else if (iConsumerID == EUISell.GashaponHero || iConsumerID == EUISell.GashaponHero10 || iConsumerID == EUISell.GashaponHeroAdjunct)
        {
            return EGashaponKind.HeroBox;
        }
        else if (iConsumerID == EUISell.GashaponTael || iConsumerID == EUISell.GashaponTael10 || iConsumerID == EUISell.GashaponTaelAdjunct)
        {
            return EGashaponKind.TaelBox;
        }

        return EGashaponKind.None;
    }

    /// <summary>
    /// Stores the extra offer for one box. The item arrays must each hold exactly two entries.
    /// Ten-times consumer IDs are ignored, and IDs that map to no box are logged and dropped. The
    /// slot index is the box kind value minus one, the same indexing every other gashapon method
    /// here uses.
    /// </summary>
    public void UpdateGashaponAdjunctData(EUISell iConsumerID, ushort[] iItemID, ushort[] iItemNum, uint iPrice, byte iDiscount)
    {
        if (iConsumerID == EUISell.GashaponVip10 || iConsumerID == EUISell.GashaponHero10 || iConsumerID == EUISell.GashaponTael10)
        {
            return;
        }

        EGashaponKind kind = GetGashaponKindByConsumerID(iConsumerID);
        if (kind <= EGashaponKind.None || kind >= EGashaponKind.Max)
        {
            D.Log("Error!!! 更新抽卡探索獎項寶箱類型錯誤!!!");
            return;
        }

        if (iItemID.Length != 2 || iItemNum.Length != 2)
        {
            D.Log("Error!!! 更新抽卡探索獎項物品數量錯誤!!!");
            return;
        }

        // The enum value is cast to byte before subtracting, so a kind value of 1 writes slot 0.
        int iIndex = (byte)kind - 1;
        // Fresh arrays are created for each update, so earlier item data is replaced, not merged.
        m_GashaponAdjunctData[iIndex].ItemID = new ushort[2];
        m_GashaponAdjunctData[iIndex].ItemNum = new ushort[2];
        for (int i = 0; i < 2; ++i)
        {
            m_GashaponAdjunctData[iIndex].ItemID[i] = iItemID[i];
            m_GashaponAdjunctData[iIndex].ItemNum[i] = iItemNum[i];
        }
        m_GashaponAdjunctData[iIndex].Price = iPrice;
        m_GashaponAdjunctData[iIndex].DisCount = (EGashaponAdjunctDiscount)iDiscount;
        m_GashaponAdjunctData[iIndex].ConsumerID = iConsumerID;
    }

    /// <summary>
    /// For out-of-range kinds it returns false with a default-constructed value. For valid kinds it
    /// returns the slot as stored, even when its Price is zero.
    /// </summary>
    public bool GetGashaponAdjunctData(EGashaponKind iBoxKind, out GashaponAdjunctInfo iAdjunct)
    {
        iAdjunct = new GashaponAdjunctInfo();
        if (iBoxKind > EGashaponKind.None && iBoxKind < EGashaponKind.Max)
        {
            iAdjunct = m_GashaponAdjunctData[(byte)iBoxKind - 1];
            return true;
        }
        return false;
    }

    /// <summary>
    /// A non-zero Price is the marker that an extra offer exists; Protocol_RecUIConsumer zeroes it
    /// after an adjunct purchase.
    /// </summary>
    public bool IsHasAdjunctItem(EGashaponKind iBoxKind)
    {
        if (iBoxKind > EGashaponKind.None && iBoxKind < EGashaponKind.Max)
        {
            return m_GashaponAdjunctData[(byte)iBoxKind - 1].Price != 0;
        }

        return false;
    }

    /// <summary>
    /// Counts slots with a non-zero Price, so the result is 0 to 3.
    /// </summary>
    public int GetAdjunctCount()
    {
        int iCount = 0;
        foreach (GashaponAdjunctInfo iAdjunctData in m_GashaponAdjunctData)
        {
            if (iAdjunctData.Price != 0) ++iCount;
        }

        return iCount;
    }
    #endregion

    // 設定 uisell

    public void SetUIConsumerTimes(EUISell consumerId, ushort kind, int nextPrice, int betweemSec, byte count, bool replace = false)
    {
        if (uiConsumer.ContainsKey(consumerId))
        {
            UIConsumerData data = uiConsumer[consumerId];
            if (replace == true)
            {
                data.kind = kind;
                data.nextPrice = nextPrice;
                // The cooldown is stored as server time plus the given seconds: 30 seconds gives a
                // time 30 seconds from now.
                data.coolDownTime = Singleton<Role>.Inst.serverDateTime.AddSeconds(betweemSec);
                data.count = count;
            }
            else
            {
                if (kind != 0)
                {
                    data.kind = kind;
                }
                if (nextPrice != 0)
                {
                    data.nextPrice = nextPrice;
                }
                if (betweemSec != 0)
                {
                    data.coolDownTime = Singleton<Role>.Inst.serverDateTime.AddSeconds(betweemSec);
                }
                if (count != 0)
                {
                    data.count = count;
                }
                
            }

            uiConsumer[data.consumerId] = data;
        }
        else
        {
            UIConsumerData data = new UIConsumerData();
            data.consumerId = consumerId;
            data.kind = kind;
            data.nextPrice = nextPrice;
            data.coolDownTime = Singleton<Role>.Inst.serverDateTime.AddSeconds(betweemSec);
            data.count = count;
           

            uiConsumer.Add(data.consumerId, data);
        }
    }

    /// <summary>
    /// These getters return 0 for the count and price of unknown IDs, and the current server time
    /// for the cooldown, which reads as no cooldown pending.
    /// </summary>
    public byte GetUIConsumerCount(EUISell uiConsumerId)
    {
        return uiConsumer.ContainsKey(uiConsumerId) ? uiConsumer[uiConsumerId].count : (byte)0;
    }

    public DateTime GetUIConsumerTime(EUISell uiConsumerId)
    {
        return uiConsumer.ContainsKey(uiConsumerId) ? uiConsumer[uiConsumerId].coolDownTime : Singleton<Role>.Inst.serverDateTime;
    }

    public int GetUIConsumerNextPrice(EUISell uiConsumerId)
    {
        return uiConsumer.ContainsKey(uiConsumerId) ? uiConsumer[uiConsumerId].nextPrice : 0;
    }


    #region UI消費

    /// <summary>
    /// UICheckBox callback for a consumption refused for lack of gold. True only closes the box.
    /// False first reports failure for lastConsumerId through uiConsumerCallback. Any other result
    /// returns and leaves the box open.
    /// </summary>
    public void CheckResult_NoMoney(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        switch (result)
        {
            case UICheckBox.ECheckResult.True:
                break;
            case UICheckBox.ECheckResult.False:
                if (uiConsumerCallback != null)
                {
                    uiConsumerCallback(false, lastConsumerId);
                }
                break;
            default:
                return;
        }

        UIs.CloseUI<UICheckBox>();
    }

    /// <summary>
    /// Same handling as CheckResult_NoMoney, used for the cash prompt.
    /// </summary>
    public void CheckResult_NoCash(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        switch (result)
        {
            case UICheckBox.ECheckResult.True:
                break;
            case UICheckBox.ECheckResult.False:

                if (uiConsumerCallback != null)
                {
                    uiConsumerCallback(false, lastConsumerId);
                }

                break;
            default:
                return;
        }
        UIs.CloseUI<UICheckBox>();
    }

    /// <summary>
    /// 消費查詢
    /// </summary>
    /// <param name="consumerIds"></param>
    void Send_UIQuery(EUISell[] consumerIds, UIQueryCallback callback = null, uint[] iParam = null)
    {
        isUIConsumer = false;
        uiQueryCallBack = callback;

        Packet pak = new Packet();
        pak.Add((byte)consumerIds.Length);
        for (int i = 0; i < consumerIds.Length; ++i)
        {
            pak.Add((byte)consumerIds[i]);
            if(iParam == null)
            {
                pak.Add((uint)0);
            }
            else
            {
                pak.Add((uint)iParam[i]);
            }
        }

        ClientSocket.Send((byte)5, (byte)98, pak, true);
    }

    /// <summary>
    /// Queries every entry in uiSellData with a zero parameter; the replies fill uiConsumer. The
    /// count is cut to a byte, while all entries are still written.
    /// </summary>
    public void Send_UISellInfoQuery()
    {
        Packet pak = new Packet();

        byte sellCount = (byte)Singleton<Data>.Inst.uiSellData.Count;
        pak.Add(sellCount);
        foreach (var iSell in Singleton<Data>.Inst.uiSellData)
        {
            pak.Add((byte)iSell.Value.Id);
            pak.Add((uint)0);
        }
        ClientSocket.Send((byte)5, (byte)98, pak, true);
    }

    /// <summary>
    /// Checks that the action is configured, works out the price if none was given, checks local
    /// cash only for currency 1, then sends the action ID, currency, total price, repeat count and
    /// optional parameter pairs. The result arrives in Protocol_RecUIConsumer.
    /// </summary>
    public void Send_UIConsume(EUISell iConsumerId, byte iTimes = 1, uint iPrice = 0, UIConsumerParams[] iUIParamAy = null)
    {
        if (!Singleton<Data>.Inst.uiSellData.ContainsKey(iConsumerId))
        {
            return;
        }

        // A formula-priced action cannot be priced until the server query has filled uiConsumer,
        // so it is dropped silently until then. A fixed-price action goes on, and GetUISellPrice
        // then returns 0 for it.
        if (!uiConsumer.ContainsKey(iConsumerId))
        {
            if (Singleton<Data>.Inst.uiSellData[iConsumerId].formulaId != 0)
            {
                return;
            }
        }

        lastConsumerId = iConsumerId;

        // A caller-supplied non-zero price is sent as is; zero means price it from cached server
        // state.
        if (iPrice == 0)
        {
            iPrice = GetUISellPrice(iConsumerId, iTimes);
            D.Log(string.Format("介面消費 {0} 次 {0} 價錢: ", iTimes, iPrice));
        }

        byte price_Kind = (byte)Singleton<Data>.Inst.uiSellData[iConsumerId].currency;

        // Only currency 1 is checked against DepositCash here; other currencies are left to the
        // server's result codes.
        if (price_Kind == 1 && Singleton<Role>.Inst.roleData.DepositCash < iPrice)
        {
            //你錢不夠，xx
            UIs.AddCenterMessage(Text.Get(621129), false);
            if (UIs.Visible<UIDeposit>() == false)
            {
                UIs.OpenUI<UIDeposit>();
            }

            D.Log("你沒錢,還敢買!!!");
            return;
        }

        Packet pak = new Packet();
        pak.Add((byte)iConsumerId);					// 消費的類型
        pak.Add(price_Kind);						// 花錢的類型		1.黃金2.銀錢3.點數
        pak.Add(iPrice);							// 總花費的錢
        pak.Add(iTimes);							// 購買次數
        // When iUIParamAy is given it must hold at least iTimes entries, one parameter pair per
        // repeat.
        for (int i = 0; i < iTimes; ++i)
        {
            if (iUIParamAy != null)
            {
                pak.Add(iUIParamAy[i].params1);
                pak.Add(iUIParamAy[i].params2);
            }
        }

        ClientSocket.Send((byte)5, (byte)90, pak, true);
        D.Log("C:5_90 <介面消費> +消費ID:" + (byte)iConsumerId + " +花錢的總類:" + price_Kind + " +總花費的錢數目:" + iPrice + " +總消費次數:" + iTimes);
    }

    /// <summary>
    /// On success, reads the action ID as 16 bits and the cost, reports the purchase when the
    /// cached kind is 1, and re-queries the ID to refresh its price, count and cooldown. It then
    /// runs UI follow-up for that action. Every result, including failures where id stays None,
    /// ends with uiConsumerCallback receiving success only when result is 1.
    /// </summary>
    public void Protocol_RecUIConsumer(Packet packet)
    {
        byte result = packet.Get<byte>((byte)0);
        EUISell id = EUISell.None;

        switch (result)
        {
            case 1://成功
                id = (EUISell)packet.Get<UInt16>((UInt16)0);
                uint cost = packet.Get<uint>((uint)0);
                isUIConsumer = false;

                UIConsumerData data;
                if (uiConsumer.TryGetValue(id, out data))
                {
                    if (data.kind == 1)
                    {
                        TalkingData.PurchaseUiSell((ushort)id, 1, cost);
                    }
                }

                // The re-query clears isUIConsumer and replaces uiQueryCallBack with null.
                Send_UIQuery(new EUISell[] { id });

                switch (id)
                {
                    case EUISell.BuyBagSpace:
                        UIs.AddCenterMessage(Text.Get(700100), false);
                        break;
                    case EUISell.BuyQuickItem:
                        UIs.AddCenterMessage(Text.Get(2153), false);
                        if (UIs.GetUI<UIStageInfo>() != null && UIs.GetUI<UIStageInfo>().gameObject.activeSelf)
                        {
                            UIs.GetUI<UIStageInfo>().SetQuickItem();
                        }
                        break;
                    case EUISell.BuyChallengCount:
                        UIs.AddCenterMessage(Text.Get(2157), false);
                        if (UIs.GetUI<UIStageInfo>() != null && UIs.GetUI<UIStageInfo>().gameObject.activeSelf)
                        {
                            UIs.GetUI<UIStageInfo>().SetNormalBtn();
                        }
                        break;
                    case EUISell.BuyPhysical:
                    case EUISell.BuyEnergy:
                        UIs.GetUI<UIBuy_interface>().ProtocolBack_5_90();
                        break;
                    case EUISell.AC_ChallengCount:
                    case EUISell.BWL_ChallengCount:
                        UIStageInfo UISA = UIs.GetUI<UIStageInfo>();
                        if (UISA != null && UISA.isVisible)
                        {
                            UISA.SendASChallenge();
                        }
                        break;
                    case EUISell.AC_ResetCount:
                    case EUISell.BWL_ResetCount:
                        UIStageInfo UISA2 = UIs.GetUI<UIStageInfo>();
                        if (UISA2 != null && UISA2.isVisible)
                        {
                            UISA2.OnClick_AS_Reset();
                        }
                        break;
                    case EUISell.AC_QuickFinish:
                    case EUISell.BWL_QuickFinish:
                        UIStageInfo UISA3 = UIs.GetUI<UIStageInfo>();
                        if (UISA3 != null && UISA3.isVisible)
                        {
                            UISA3.ResetASStage_Finish();
                        }
                        break;
                    case EUISell.WolrdChat:
                        if (UIs.GetUI<UIChat>() != null)
                        {
                            UIChat ui = UIs.GetUI<UIChat>();
                            ui.SendProto();
                        }
                        break;
                    case EUISell.GrowingFund:
                        UIWelfare_Surprise ui2 = UIs.GetUI<UIWelfare_Surprise>();
                        if (ui2 != null && ui2.isVisible)
                        {
                            ClientSocket.Send((byte)2, (byte)45, true);
                            UIs.AddCenterMessage(Text.Get(611215), false);//"購買成功"
                        }
                        break;
                    case EUISell.GrowingFundEX:
                        UIWelfare_Surprise ui3 = UIs.GetUI<UIWelfare_Surprise>();
                        if (ui3 != null && ui3.isVisible)
                        {
                            ClientSocket.Send((byte)2, (byte)45, true);
                            UIs.AddCenterMessage(Text.Get(611215), false);//"購買成功"
                        }
                        break;
                    case EUISell.GashaponVip:
                    case EUISell.GashaponVipAdjunct:
                    case EUISell.GashaponHero:
                    case EUISell.GashaponHeroAdjunct:
                    case EUISell.GashaponTael:
                    case EUISell.GashaponTaelAdjunct:
                        {
                            // Adjunct purchases consume the one extra offer, so its slot Price is
                            // zeroed and the gashapon window closes; plain box purchases only
                            // refresh the hint.
                            bool isClose = (
                                id != EUISell.GashaponVip &&
                                id != EUISell.GashaponHero &&
                                id != EUISell.GashaponTael
                                );

                            if (isClose)
                            {
                                EGashaponKind iKind = GetGashaponKindByConsumerID(id);

                                // 扣除物品
                                if (iKind > EGashaponKind.None && iKind < EGashaponKind.Max)
                                {
                                    m_GashaponAdjunctData[(byte)iKind - 1].Price = 0;
                                }
                            }

                            UIGashapon UIG_GUI = UIs.GetUI<UIGashapon>();
                            if (UIG_GUI != null && UIG_GUI.isVisible)
                            {
                                if (isClose) UIG_GUI.OnClick_CloseUI(null);
                                UIG_GUI.UpdateCouponOrAdjunctHint();
                            }

                            if (UIs.GetUI<UIMain>() != null) UIs.GetUI<UIMain>().ConfirmationMessage(EInterFaceKind.UIGashapon);
                        }
                        break;
                    case EUISell.IndianaProtectTime:
                        UIs.GetUI<UIIndiana>().Receive_BuyProtectSuccess();
                        break;
                    case EUISell.IndianaCombineTime:
                        UIs.GetUI<UIIndiana>().Receive_BuyCombineSuccess();
                        break;
                    case EUISell.ResetMysteryScroll:
                        if (UIs.Visible<UIMysteryScroll>())
                        {
                            UIs.GetUI<UIMysteryScroll>().ResetAllPageData();
                        }
                        break;
                    case EUISell.ArenaKind3ResetTimes:
                    case EUISell.ArenaResetCDTime:
                    case EUISell.ArenaKind6ResetTimes:
                    case EUISell.ArenaKind9ResetTimes:
                        if (UIs.Visible<UIArena>())
                        {
                            UIs.GetUI<UIArena>().LastTimes();
                        }
                        break;
                    case EUISell.MonthCard:
                        if (UIs.Visible<UIDeposit>())
                        {
                            UIs.GetUI<UIDeposit>().UpdateAction();
                        }

                        ClientSocket.Send((byte)2, (byte)45, true);
                        break;
                    case EUISell.LifeCard:
                        if (UIs.Visible<UIDeposit>())
                        {
                            UIs.GetUI<UIDeposit>().UpdateAction();
                        }

                        ClientSocket.Send((byte)2, (byte)45, true);
                        break;
                    // Reads the VIP table and uiConsumer directly, so both must have entries for
                    // this role's VIP level and BuyWarrior. The remaining count adds one for this
                    // purchase to the cached count: with a cap of 5 and a cached count of 1, it
                    // shows 3 of 5.
                    case EUISell.BuyWarrior:
                        byte countMax = Singleton<Data>.Inst.vipData[(ushort)Singleton<Role>.Inst.roleData.vip].eventExtraCount[5];
                        UIConsumerData consumerData = Singleton<Mall>.Inst.uiConsumer[EUISell.BuyWarrior];
                        UIs.AddCenterMessage(string.Format(Text.Get(620038), countMax - (consumerData.count + 1), countMax), false);
                        break;
                }


                D.Log("消費成功");

                // The request is only sent when the feats window is open.
                UIFeats tUI = UIs.GetUI<UIFeats>();
                if (tUI != null && tUI.isVisible)
                    ClientSocket.Send((byte)17, (byte)4, true);
                break;
            case 2://黃金不足
                UIs.AddCenterMessage(Text.Get(640076), false);
                D.Log("點數幣不足");
                break;
            case 3://銀幣不足
                UIs.AddCenterMessage(Text.Get(640078), false);
                D.Log("遊戲幣不足");
                break;
            case 4://未符合標準
                D.Log("未符合標準");
                break;
            case 5://消費已達上限
                D.Log("消費已達上限次數");
                break;
            case 6://體力已滿 無法購買
                Singleton<Role>.Inst.buyEnergyShowDetail = true;
                // Offers the role's energy purchase flow through a check box instead of a plain
                // message.
                UIs.OpenWaitUI<UICheckBox>(
                    Text.Get(478),//體力已滿？！
                    Text.Get(52257),
                    Text.Get(111),//回復
                    string.Empty,
                    string.Empty,
                    new UICheckBox.CheckCallback(Singleton<Role>.Inst.BuyEnergy)
                    );
                break;
            case 7://幫會繳錢重複
                UIs.AddCenterMessage(Text.Get(494), false);//今日已繳過了
                break;


            case 8://幫會貢獻不足
                UIs.AddCenterMessage(Text.Get(38897), false);//貢獻不足
                break;
            case 9://送過去的consTimes與Server的不一樣
                D.Log("送過去的價格與Server價格不同");
                break;
            case 10:
                UIs.AddCenterMessage(Text.Get(21053), false);
                break;
            case 11:
                D.Log("VIP串檔消費次數為0");
                break;
            case 12:
                D.Log("無法新增英雄");
                break;
            default://失敗
                D.Log("失敗" + result);
                break;
        }

        if (uiConsumerCallback != null)
        {
            uiConsumerCallback(result == 1, id);
        }
    }

    /// <summary>
    /// Each entry starts with a result byte. Only a success entry carries ID, kind, next price,
    /// cooldown seconds and count, so a failure entry adds nothing more and reading goes on with
    /// the next result byte. Successes fully replace the cached state. uiQueryCallBack runs only
    /// when isUIConsumer is true, and the flag is cleared first so the callback fires once per
    /// reply: with the IDs that succeeded, or false and an empty array when none did.
    /// </summary>
    public void Protocol_RecUIQuery(Packet packet)
    {
        List<EUISell> listSuccessEUISell = new List<EUISell>();

        byte size = packet.Get<byte>((byte)0);
        for (int i = 0; i < size; ++i)
        {
            byte result = packet.Get<byte>((byte)0);
            switch (result)
            {
                case 1://成功
                    EUISell id = (EUISell)packet.Get<UInt16>((UInt16)0);
                    byte kind = packet.Get<byte>((byte)0);
                    int nextPrice = packet.Get<int>((int)0);
                    int coolDown = packet.Get<int>((int)0);
                    byte count = packet.Get<byte>((byte)0);

                    // replace is true, so zero values from the server do overwrite the cache here,
                    // unlike the count and cooldown handlers.
                    SetUIConsumerTimes(id, kind, nextPrice, coolDown, count, true);
                    listSuccessEUISell.Add(id);

                    if (UIs.Visible<UIBuy_interface>())
                    {
                        UIs.GetUI<UIBuy_interface>().ProtocolBack_5_98();
                    }

                    UISociety ui = UIs.GetUI<UISociety>();
                    if (ui != null && ui.isVisible)
                    {
                        ui.m_GuildBuildUI.UpdateConsumeInfo();
                    }
                    break;

                default://失敗
                    D.Log("失敗" + result);
                    break;
            }
        }

        if (listSuccessEUISell.Count > 0)
        {
            EUISell[] temp = listSuccessEUISell.ToArray();
            if (isUIConsumer)
            {
                isUIConsumer = false;
                if (uiQueryCallBack != null)
                {
                    uiQueryCallBack(true, temp);
                }
            }
        }
        else
        {
            if (isUIConsumer)
            {
                isUIConsumer = false;
                if (uiQueryCallBack != null)
                {
                    uiQueryCallBack(false, new EUISell[] {});
                }
            }
        }

        listSuccessEUISell.Clear();
        listSuccessEUISell = null;
    }


    /// <summary>
    /// A count-only update; the zeros leave kind, price and cooldown as they were, and a count of 0
    /// from the server leaves the old count in place.
    /// </summary>
    public void Protocol_RecUIConsumerCount(Packet packet)
    {
        //5 97
        ushort id = packet.Get<UInt16>((UInt16)0);
        byte count = packet.Get<byte>((byte)0);

        SetUIConsumerTimes((EUISell)id, 0, 0, 0, count);
    }

    /// <summary>
    /// A cooldown-only update in seconds from now. A time of 0 leaves the old cooldown in place.
    /// </summary>
    public void Protocol_RecUIConsumerTime(Packet packet)
    {
        //5 96
        UInt16 id = packet.Get<UInt16>((UInt16)0);
        int time = packet.Get<int>((int)0);

        SetUIConsumerTimes((EUISell)id, 0, 0, time, 0);
    }

    /// <summary>
    /// One converted hero and its value, as read from the conversion reply.
    /// </summary>
    public struct warriorToCoin
    {
        public ushort warriorId;
        public ushort power;
    }
    /// <summary>
    /// Each conversion reply appends one entry; nothing shown here clears the list.
    /// </summary>
    public List<warriorToCoin> warriorCoinList = new List<warriorToCoin>();

    /// <summary>
    /// 英雄轉化
    /// </summary>
    /// <param name="packet"></param>
    public void Protocol_RecWarriorToWarriorCoin(Packet packet)
    {
        warriorToCoin warriorData;
        warriorData = new warriorToCoin();
        warriorData.warriorId = packet.Get<ushort>((ushort)0);
        warriorData.power = packet.Get<ushort>((ushort)0);

        warriorCoinList.Add(warriorData);
    }

    #endregion
    
    #region 商城檢查

    public bool Check_SoldOut(MallData mallData, int index)
    {
        //出售的商品是否被買完了
        return false;
    }

    public int Get_CanBuyLimitNum(MallData mallData, int index)
    {
        //如玩家還可以買此共 X 個
        return 0;
    }

    public int Get_CanBuyMaxNum(MallData mallData, int index)
    {
        int canBuyNum = 0;

        return canBuyNum;
    }
    #endregion

    #region 商城檢視前的訊息

    public DateTime leaveTime = new DateTime();

    /// <summary>
    /// 購買前先會收到的訊息
    public void Protocol_PreBuyItem(Packet packet)
    {
        ushort itemID = packet.Get<ushort>((ushort)0);
        ItemData iData = Singleton<Data>.Inst.itemData[itemID];
        EItem kind = iData.kind;
    }

    #endregion

    #region 商城贊助

    /// <summary>
    /// 贊助訊息
    /// </summary>
    /// <param name="packet"></param>
    public void Protocol_RecBlackInfo(Packet packet)
    {
        byte isOpen = packet.Get<byte>((byte)0);
        byte reward = packet.Get<byte>((byte)0);
        int spare = packet.Get<int>((int)0);
        int onecash = packet.Get<int>((int)0);
    }

    /// <summary>
    /// Fixed-price actions cost nextPrice times the count: 50 for 3 uses gives 150. Formula actions
    /// add the formula result for each upcoming use number. With a cached count of 2 and 3 uses, it
    /// sums the formula at 3, 4 and 5. It logs an error and returns 0 when the static config or the
    /// server state is missing.
    /// </summary>
    public uint GetUISellPrice(EUISell iKind, byte iTimes = 1)
    {
        uint price = 0;
        if (!Singleton<Data>.Inst.uiSellData.ContainsKey(iKind)) { D.LogError("[串檔查無此資料] " + iKind); return 0; }
        if (!uiConsumer.ContainsKey(iKind)) { D.LogError("[Server無此資料] " + iKind); return 0; }

        if (Singleton<Data>.Inst.uiSellData[iKind].formulaId == 0)
        {
            // 固定購買
            price = (uint)(uiConsumer[iKind].nextPrice * iTimes);
        }
        else
        {
            // 加總購買
            byte ExtraCount = uiConsumer[iKind].count;
            // Use numbers start after the count the server last reported, so the sum covers the
            // purchases still to come.
            for (int i = ExtraCount + 1; i <= ExtraCount + iTimes; ++i)
            {
                price += (uint)Function.GetFormulaResult(Singleton<Data>.Inst.uiSellData[iKind].formulaId, new int[] { i });
            }
        }
        D.Log(string.Format("[介面消費] {0} 次 = {1} 金葉", iTimes, price));
        return price;
    }

    #endregion
    /// <summary>
    /// Per-store-ID flag entries from the record replies, inserted or replaced by store ID.
    /// </summary>
    public Dictionary<ushort, OneMallItem> oneMallItems = new Dictionary<ushort, OneMallItem>();

    public struct OneMallItem
    {
        public ushort storeId;
        public byte haved;
    }
}
