// Game server stand-in, main kind 5 (the shop): buying the mall's goods (5-80) with the purchase records
// (5-81), the travelling merchant's list (5-82), the interface sales: their query (5-98) and spending (5-90; silver's
// purchases listed on 5-92; the bag's expansion grows its limit, 3-0 type 20),
// the gashapon's draws (5-103) and its coupons (5-105), the VIP levels' gifts (2-41); the purchase records, the day's free draws and the
// limited sale (2-3) pushed after login. Goods, prices and draws come from the tables under
// Assets/Resources/Data (MallData, UISellData, HeroBoxData, LuckyBagData), read with the game's own readers.
using System;
using System.Collections.Generic;

public partial class GameServer
{
	static readonly bool mallKinds = On(5, 80, BuyGoods) && On(5, 82, SecretGoods) && On(5, 98, SellQuery)
		&& On(5, 90, SellConsume) && On(5, 105, UseCoupon)
		&& On((byte)ProtoIndexes.S_QUERY_INFO, (byte)ProtoIndexes.I_QUERY_GET_VIP_AWARD, VipGift);

	/// <summary> A role's purchase records: the day's counts (BuyRecord, VipBuyRecords), the merchant's bits,
	/// the interface sales bought today, and the two items each gashapon kind offers after a single draw. </summary>
	public class MallRecords
	{
		public byte[] daily = new BuyRecord().items;
		public byte[] vip = new VipBuyRecords().items;
		public byte black;
		/// <summary> The VIP levels whose free gift (vipFree) or bought gift (vipBought) was taken, bit level + 1. </summary>
		public uint vipFree, vipBought;
		public Dictionary<EUISell, byte> sold = new Dictionary<EUISell, byte>();
		public Dictionary<EGashaponKind, ushort[]> offers = new Dictionary<EGashaponKind, ushort[]>();
		/// <summary> The legend and hero boxes' draws since their last guaranteed item (UIGashapon's ACCUMULATION, 10). </summary>
		public byte[] drawn = new byte[2];

		public byte Bought(EUISell id)
		{
			byte count;
			return sold.TryGetValue(id, out count) ? count : (byte)0;
		}
	}

	static readonly Dictionary<RoleState, MallRecords> mallRecords = new Dictionary<RoleState, MallRecords>();
	static Dictionary<ushort, MallData> mallTable;
	static Dictionary<EUISell, UISellData> sellTable;
	static GashaponItemDataType[] gashaponTable;

	/// <summary> The stand-in's grown shopper, the account "shopper" (password 123456): level 26 (its limited sale
	/// on offer), past the first stage, 2000 silver, 300 gifted cash and three permanent pills (UIPermanentRed), five experience pills (UITeamHero), two blue swords (enchanting's
	/// material), two green gems and twenty wash stones; made once, before the first login. </summary>
	static void Shopper()
	{
		StageData first;
		if (accounts.ContainsKey("shopper") || !StageOf(102, out first))
			return;
		RoleState role = Grown("shopper", 9201, "阿福", 26);
		role.data.money = 2000;
		role.data.HandselCash = 300;
		Stack(role, Consts.Item_RedID[0], 3);
		Stack(role, Consts.Permanent_ExpPill_Item_Array[0], 5);
		Stack(role, 41007, 2);
		Stack(role, 41101, 2);
		Stack(role, WashStone, 20);
	}

	/// <summary> UIDeposit's gift of a VIP level: the level, 2 its free gift or 1 its gift bought, the price. Item.Protocol_RecGetVipAward
	/// reads 6 the role's VIP below it, 3 taken already, 5 not the level's price, 2 too little cash; 1: the
	/// gift (VipData freeGiftID or buyGiftID) into the bag, the price paid, then the level and the price. </summary>
	static void VipGift(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		MallRecords records = Records(role);
		byte level = packet.Get<byte>(), kind = packet.Get<byte>();
		uint price = packet.Get<uint>();
		VipData vip;
		bool bought = kind == 1;
		byte result = 1;
		if (!Singleton<Data>.Inst.vipData.TryGetValue(level, out vip) || role.data.vip < level)
			result = 6;
		else if (Function.GetFlag(bought ? records.vipBought : records.vipFree, level + 1))
			result = 3;
		else if (bought && price != vip.buyGiftPrice)
			result = 5;
		else if (bought && role.data.cash < price)
			result = 2;
		Packet reply = new Packet();
		reply.Add(result);
		if (result == 1)
		{
			if (bought)
			{
				Pay(client, true, price);
				records.vipBought |= 1u << level;
			}
			else
				records.vipFree |= 1u << level;
			GiveItem(client, bought ? vip.buyGiftID : vip.freeGiftID, 1);
			reply.Add(level);
			reply.Add(price);
		}
		client.Send((byte)ProtoIndexes.S_QUERY_INFO, (byte)ProtoIndexes.I_QUERY_GET_VIP_AWARD, reply);
	}

	static MallRecords Records(RoleState role)
	{
		return Entry(mallRecords, role, () => new MallRecords());
	}

	static void LoadShopTables()
	{
		if (sellTable != null)
			return;
		Keyed(ref mallTable, "MallData_C", StructReader.ReadMallDataArray, r => r.id);
		gashaponTable = Table<GashaponItemDataType>("HeroBoxData_C", DataReader.ReadGashaponItemDataTypeArray);
		Keyed(ref sellTable, "UISellData_C", StructReader.ReadUISellDataArray, r => (EUISell)r.Id);
	}

	/// <summary> Pushed with the role's data after login (2-3): on the role's first login the day's free gashapon
	/// draws (flags, type 51), the limited sale of its level (type 64), then its purchase records (type 29,
	/// Mall.Protocol_RecBuyRecords), which have the client query its interface sales. </summary>
	static void SendMallRecords(Client client)
	{
		if (!mallRecords.ContainsKey(client.account.role))
			foreach (int flag in Consts.FREEBOX_FLAGS)
				SetRoleFlag(client, flag, true);
		MallRecords records = Records(client.account.role);
		SendBoxTimes(client);
		SendSale(client);
		Packet packet = RoleData(29);
		packet.Add(records.black);
		packet.Add(new BuyRecord { items = records.daily });
		packet.Add((ushort)0);
		packet.Add(new VipBuyRecords { items = records.vip });
		client.Send(2, 3, packet);
	}

	/// <summary> When each box's next free draw comes (3-0 types 76-78, Role.BoxTime, which UIGashapon counts down to
	/// while the day's free draw is taken): the next day's start. </summary>
	static void SendBoxTimes(Client client)
	{
		for (int kind = 0; kind < Consts.FREEBOX_FLAGS.Length; kind++)
			SendRoleValue(client, (ushort)(76 + kind), Now.Date.AddDays(1).ToOADate());
	}

	/// <summary> A flag of the role (RDBFlagS) set or cleared, and the client told (2-3 type 51). </summary>
	static void SetRoleFlag(Client client, int flag, bool value)
	{
		Function.SetFlag(client.account.role.flags.m_FlagsByteArray, flag, value);
		Packet packet = RoleData(51);
		packet.Add((ushort)flag);
		packet.Add(value ? 1u : 0u);
		client.Send(2, 3, packet);
	}

	/// <summary> SaleManager.SetSaleData (2-3 type 64): the limited sale of the highest level the role has reached
	/// (Consts.Sale_TriggerLv) while it isn't bought, on sale for a day from the login that finds it. </summary>
	static void SendSale(Client client)
	{
		RoleState role = client.account.role;
		int sale = 0;
		for (int i = 0; i < Consts.Sale_TriggerLv.Length; i++)
			if (role.data.level >= Consts.Sale_TriggerLv[i] && !role.flags.m_FlagsByteArray.GetFlag(Consts.Sale_PurchaseFlag[i]))
				sale = i + 1;
		if (sale == 0)
			return;
		DateTime end = DateTime.Now.AddDays(1);
		Packet packet = RoleData(64);
		packet.Add((byte)sale);
		foreach (int part in new[] { end.Year - 2000, end.Month, end.Day, end.Hour, end.Minute, end.Second })
			packet.Add((byte)part);
		client.Send(2, 3, packet);
	}

	/// <summary> Takes total of a currency (cash: the deposited first, then the gifted) and tells the client (3-0 type 5 or 7). </summary>
	static void Pay(Client client, bool cash, uint total)
	{
		RoleData data = client.account.role.data;
		if (!cash)
		{
			AddMoney(client, -(long)total);
			return;
		}
		uint fromDeposit = Math.Min(total, data.DepositCash);
		data.DepositCash -= fromDeposit;
		data.HandselCash -= total - fromDeposit;
		SendCash(client);
	}

	/// <summary> The role's cash, deposited and gifted (3-0 type 7). </summary>
	static void SendCash(Client client)
	{
		Packet packet = new Packet();
		packet.Add((ushort)7);
		packet.Add(client.account.role.data.DepositCash);
		packet.Add(client.account.role.data.HandselCash);
		client.Send(3, 0, packet);
	}

	/// <summary> Mall.Send_BuyItem: store id, count, cost type, total, merchant slot. Mall.Protocol_RecBuyItem reads
	/// 1 bought (the new balance; for cash also the item, count and total), 2 not on sale, 3 over the limit, 4 the
	/// price or currency isn't the goods', 0 too little money. The records (5-81), the money (3-0) and the bag
	/// (5-50/5-51) change first. </summary>
	static void BuyGoods(Client client, Packet packet)
	{
		LoadShopTables();
		ushort storeId = packet.Get<ushort>();
		byte num = packet.Get<byte>();
		byte kind = packet.Get<byte>();
		uint total = packet.Get<uint>();
		byte slot = packet.Get<byte>();
		RoleState role = client.account.role;
		MallRecords records = Records(role);
		MallData goods = default(MallData);
		bool cash = kind == EMallCostType.DIAMOND;
		byte result = 1;
		if (num == 0 || !mallTable.TryGetValue(storeId, out goods) || goods.open == 0)
			result = 2;
		else if (kind != goods.costType || !cash && kind != EMallCostType.SILVER
			|| total != num * (goods.discountPrice != 0 ? goods.discountPrice : goods.originPrice))
			result = 4;
		else if (goods.limitedType == EMallLimitType.EVERYDAY && records.daily[goods.limitDayBuyFlag - 1] + num > goods.limitedTimes
			|| goods.limitedType == EMallLimitType.VIP && records.vip[goods.limitDayBuyFlag - 1] + num > Function.GetFormulaResult(goods.limitedTimes, role.data.vip)
			|| goods.limitedType == EMallLimitType.BLACK_SHOP && (num > 1 || records.black.GetFlag(slot))
			|| goods.limitedType == EMallLimitType.HAVE_ONE && (num > 1 || role.flags.m_FlagsByteArray.GetFlag(goods.limitDayBuyFlag)))
			result = 3;
		else if ((cash ? role.data.cash : role.data.money) < total)
			result = 0;
		Packet reply = ByteReply(result);
		if (Refuse(client, 5, 80, reply, result))
			return;

		Packet record = new Packet();
		switch (goods.limitedType)
		{
			case EMallLimitType.EVERYDAY:
				records.daily[goods.limitDayBuyFlag - 1] += num;
				record.Add((byte)2);
				record.Add(new BuyRecord { items = records.daily });
				break;
			case EMallLimitType.VIP:
				records.vip[goods.limitDayBuyFlag - 1] += num;
				record.Add((byte)4);
				record.Add(new VipBuyRecords { items = records.vip });
				break;
			case EMallLimitType.BLACK_SHOP:
				records.black |= (byte)(1 << (slot - 1));
				record.Add((byte)1);
				record.Add(records.black);
				break;
			case EMallLimitType.HAVE_ONE:
				SetRoleFlag(client, goods.limitDayBuyFlag, true);
				break;
		}
		if (record.Length > 0)
			client.Send(5, 81, record);
		Pay(client, cash, total);
		GiveItem(client, (ushort)goods.itemId, (int)(num * goods.itemNum));

		reply.Add((byte)(cash ? 1 : 2));
		if (!cash)
			reply.Add(role.data.money);
		else
		{
			reply.Add(role.data.DepositCash);
			reply.Add(role.data.HandselCash);
			reply.Add((ushort)goods.itemId);
			reply.Add((ushort)(num * goods.itemNum));
			reply.Add(total);
		}
		client.Send(5, 80, reply);
	}

	/// <summary> Mall.SendRefreshSecretShop -> Mall.Protocol_RecBlackGoods: the merchant's goods of the day (store
	/// type 3 rows, eight places) and the seconds until the list changes, at 5 o'clock. </summary>
	static void SecretGoods(Client client, Packet packet)
	{
		LoadShopTables();
		packet.Get<byte>();
		BlackGoods goods = new BlackGoods();
		int count = 0;
		foreach (MallData data in mallTable.Values)
			if (data.storeTypeStr == (byte)EMallType.Secret && data.open != 0 && count < goods.items.Length)
				goods.items[count++] = data.id;
		DateTime now = DateTime.Now, next = now.Date.AddHours(now.Hour < 5 ? 5 : 29);
		Packet reply = new Packet();
		reply.Add(goods);
		reply.Add((int)(next - now).TotalSeconds);
		client.Send(5, 82, reply);
	}

	static uint SellPrice(UISellData sell, byte bought, byte times)
	{
		uint price = 0;
		for (int i = bought + 1; i <= bought + times; i++)
			price += sell.formulaId == 0 ? (uint)sell.price : (uint)Function.GetFormulaResult(sell.formulaId, i);
		return price;
	}

	/// <summary> Mall.Send_UISellInfoQuery / Send_UIQuery -> Mall.Protocol_RecUIQuery: for each asked interface sale,
	/// 1, its currency, the price of the next one, no cool-down and how many were bought today; 0 for an unknown one. </summary>
	static void SellQuery(Client client, Packet packet)
	{
		LoadShopTables();
		MallRecords records = Records(client.account.role);
		byte size = packet.Get<byte>();
		Packet reply = new Packet();
		reply.Add(size);
		for (int i = 0; i < size; i++)
		{
			EUISell id = (EUISell)packet.Get<byte>();
			packet.Get<uint>();
			UISellData sell;
			if (!sellTable.TryGetValue(id, out sell))
			{
				reply.Add((byte)0);
				continue;
			}
			reply.Add((byte)1);
			reply.Add((ushort)id);
			reply.Add((byte)sell.currency);
			reply.Add((int)SellPrice(sell, records.Bought(id), 1));
			reply.Add(0);
			reply.Add(records.Bought(id));
		}
		client.Send(5, 98, reply);
	}

	/// <summary> Mall.Send_UIConsume and UIGashapon's free draw: sale id, currency, total, times. Mall.Protocol_RecUIConsumer
	/// reads 1 spent (the id, the total), 2 too little cash, 3 too little money, 5 the day's limit reached or the sale
	/// bought already, 9 the price isn't the server's, 0 unknown. Stamina and energy are added (3-0), a gashapon sale draws (5-103), its add-on gives
	/// the offered items, a limited sale (Consts.Sale_PurchaseID) gives its lucky bag's items. </summary>
	/// <summary> SellConsume's answer (5-90): the result, and for 1 the sale and the total paid. </summary>
	static void SendSold(Client client, byte result, EUISell id, uint total)
	{
		Packet sold = ByteReply(result);
		if (result == 1)
		{
			sold.Add((ushort)id);
			sold.Add(total);
		}
		client.Send(5, 90, sold);
	}

	/// <summary> The places that one bag expansion (EUISell.BuyBagSpace) adds, up to the role's bagLimitMax. </summary>
	const int BagSpaceStep = 8;

	static void SellConsume(Client client, Packet packet)
	{
		LoadShopTables();
		EUISell id = (EUISell)packet.Get<byte>();
		packet.Get<byte>();
		uint total = packet.Get<uint>();
		byte times = packet.Get<byte>();
		if (Donation(client, id, total, packet) || Build(client, id, total, packet) || Teach(client, id, total)
			|| Wash(client, id, total, times, packet) || ChallengeBuff(client, id, total, packet)
			|| ArenaSale(client, id, total, packet) || SilverSale(client, id, total, times))
			return;
		RoleState role = client.account.role;
		MallRecords records = Records(role);
		EGashaponKind kind = Singleton<Mall>.Inst.GetGashaponKindByConsumerID(id);
		bool adjunct = id == EUISell.GashaponVipAdjunct || id == EUISell.GashaponHeroAdjunct || id == EUISell.GashaponTaelAdjunct;
		bool free = (id == EUISell.GashaponVip || id == EUISell.GashaponHero || id == EUISell.GashaponTael)
			&& role.flags.m_FlagsByteArray.GetFlag(Consts.FREEBOX_FLAGS[(byte)kind - 1]);
		int sale = Array.IndexOf(Consts.Sale_PurchaseID, (byte)id);
		UISellData sell = default(UISellData);
		byte result = 1;
		if (times == 0 || !sellTable.TryGetValue(id, out sell) || adjunct && !records.offers.ContainsKey(kind))
			result = 0;
		else if (free ? total != 0 : total != SellPrice(sell, records.Bought(id), times))
			result = 9;
		else if (sell.buyLimit != 0 && records.Bought(id) + times > sell.buyLimit
			|| sale >= 0 && role.flags.m_FlagsByteArray.GetFlag(Consts.Sale_PurchaseFlag[sale])
			|| id == EUISell.BuyBagSpace && role.bagLimit >= role.bagLimitMax)
			result = 5;
		else if (!free && sell.currency == ECurrency.Cash && role.data.cash < total)
			result = 2;
		else if (!free && sell.currency == ECurrency.Money && role.data.money < total)
			result = 3;
		Packet reply = ByteReply(result);
		if (Refuse(client, 5, 90, reply, result))
			return;
		if (free)
			SetRoleFlag(client, Consts.FREEBOX_FLAGS[(byte)kind - 1], false);
		else
		{
			records.sold[id] = (byte)(records.Bought(id) + times);
			Pay(client, sell.currency == ECurrency.Cash, total);
		}
		if (id == EUISell.BuyPhysical || id == EUISell.BuyEnergy)
		{
			// Buy_interface.m_BuyItemCount: 60 stamina or 30 energy a purchase.
			RoleData data = role.data;
			if (id == EUISell.BuyPhysical)
				SendRoleValue(client, 12, data.physical = (ushort)Math.Min(Consts.PHYSICAL_ENERGY_MAX_NUM, data.physical + 60 * times));
			else
				SendRoleValue(client, 60, data.energy = (ushort)Math.Min(Consts.PHYSICAL_ENERGY_MAX_NUM, data.energy + 30 * times));
		}
		if (id == EUISell.BuyBagSpace)
			SendRoleValue(client, 20, role.bagLimit = (ushort)Math.Min(role.bagLimitMax, role.bagLimit + BagSpaceStep * times));
		if (sale >= 0)
		{
			SetRoleFlag(client, Consts.Sale_PurchaseFlag[sale], true);
			GiveBag(client, Consts.Sale_LuckyBagID[sale]);
		}
		if (adjunct)
		{
			foreach (ushort item in records.offers[kind])
				GiveItem(client, item, 1);
			records.offers.Remove(kind);
		}
		SendSold(client, result, id, total);
		if (kind != EGashaponKind.None && !adjunct)
			Draw(client, id, kind);
	}

	/// <summary> UIBuy_interface's silver (EUISell.BuySilver; false for another sale): times purchases in cash at the sale's
	/// formula, up to the VIP level's buyCoinCount a day; each gives buyCoinBaseValue silver a cash of its price, at
	/// buyCoinRate percent buyCoinMaxValue percent more (a crit). 1: each purchase listed first (5-92: its price, crit
	/// and silver; UIBuy_interface shows them once 5-90's re-query is answered), the silver and cash (3-0); 9 not the
	/// price, 5 the day's purchases used up, 2 too little cash. </summary>
	static bool SilverSale(Client client, EUISell id, uint total, byte times)
	{
		UISellData sell;
		if (id != EUISell.BuySilver || !sellTable.TryGetValue(id, out sell))
			return false;
		RoleData data = client.account.role.data;
		MallRecords records = Records(client.account.role);
		VipData vip = Singleton<Data>.Inst.vipData[data.vip];
		byte bought = records.Bought(id);
		byte result = times == 0 || total != SellPrice(sell, bought, times) ? (byte)9
			: bought + times > vip.buyCoinCount ? (byte)5 : data.cash < total ? (byte)2 : (byte)1;
		if (Refuse(client, 5, 90, ByteReply(result), result))
			return true;
		Packet list = new Packet();
		for (byte i = 0; i < times; i++)
		{
			uint price = SellPrice(sell, (byte)(bought + i), 1);
			bool crit = random.Next(100) < vip.buyCoinRate;
			uint silver = price * vip.buyCoinBaseValue * (100u + (crit ? vip.buyCoinMaxValue : 0u)) / 100;
			list.Add((ushort)price);
			list.Add((byte)(crit ? 1 : 0));
			list.Add(silver);
			AddMoney(client, silver);
		}
		records.sold[id] = (byte)(bought + times);
		Pay(client, true, total);
		client.Send(5, 92, list);
		SendSold(client, 1, id, total);
		return true;
	}

	/// <summary> Bag.SendUseBagItem of a gashapon coupon (a passive item, UIGashapon.COUPON_ITEM_ID): one coupon used
	/// for a single draw of its kind. Bag.RecUsePassiveItem reads 1 and the item, or 0 when it isn't a held coupon. </summary>
	static void UseCoupon(Client client, Packet packet)
	{
		uint itemId = packet.Get<uint>();
		int kind = itemId == 0 ? 0 : Array.IndexOf(UIGashapon.COUPON_ITEM_ID, itemId) + 1;
		Packet reply = new Packet();
		if (kind == 0 || CountOf(client.account.role, (ushort)itemId) == 0)
		{
			reply.Add((byte)0);
			client.Send(5, 105, reply);
			return;
		}
		TakeItem(client, (ushort)itemId, 1);
		reply.Add((byte)1);
		reply.Add(itemId);
		client.Send(5, 105, reply);
		Draw(client, kind == 1 ? EUISell.GashaponVip : EUISell.GashaponHero, (EGashaponKind)kind);
	}

	/// <summary> A draw of a gashapon kind, UIGashapon.Rcv_ObtianInfo (5-103): the sale, one or ten picks at random among
	/// the kind's rows (HeroBoxData), each as got and as it was before: a hero card (43000 + id) the role lacks is the hero (8-1)
	/// (UIGetHero shows it whole), one it has turns into the hero's token (42000 + id), the card its item before (UIGetHero
	/// shows the card become tokens); the rest go into the bag, with no item before. A single draw then offers two more
	/// of the kind's items at the add-on's price; the kind ends it. The legend and hero boxes' tenth pick since their last
	/// guarantee is one of their Ensure rows; their count since then is pushed first (3-0 types 67/68). </summary>
	static void Draw(Client client, EUISell id, EGashaponKind kind)
	{
		LoadShopTables();
		List<ushort> items = new List<ushort>(), ensured = new List<ushort>();
		foreach (GashaponItemDataType row in gashaponTable)
			if (row.Kind == (byte)kind)
			{
				items.Add(row.ItemID);
				if (row.Ensure == 1)
					ensured.Add(row.ItemID);
			}
		byte[] counts = Records(client.account.role).drawn;
		bool tenth = id == EUISell.GashaponVip10 || id == EUISell.GashaponHero10 || id == EUISell.GashaponTael10;
		Packet reply = new Packet();
		reply.Add((byte)id);
		reply.Add((byte)(tenth ? 10 : 1));
		for (int i = 0; i < (tenth ? 10 : 1); i++)
		{
			// the legend and hero boxes' tenth draw since the last gives one of their Ensure items
			bool sure = kind != EGashaponKind.TaelBox && ensured.Count > 0 && ++counts[(byte)kind - 1] >= 10;
			if (sure)
				counts[(byte)kind - 1] = 0;
			List<ushort> from = sure ? ensured : items;
			ushort drawn = from[random.Next(from.Count)], got = drawn;
			HeroData hero;
			if (drawn > 43000 && Singleton<Data>.Inst.m_HeroData.TryGetValue((byte)(drawn - 43000), out hero) && FindHero(client.account.role, hero.ID) == null)
				JoinHero(client, hero);
			else
			{
				if (drawn > 43000)
					got = (ushort)(drawn - 1000);
				GiveItem(client, got, 1);
			}
			reply.Add(got);
			reply.Add((ushort)1);
			reply.Add(got != drawn ? drawn : (ushort)0);
			reply.Add((ushort)(got != drawn ? 1 : 0));
		}
		if (!tenth)
		{
			ushort[] offer = { items[random.Next(items.Count)], items[random.Next(items.Count)] };
			Records(client.account.role).offers[kind] = offer;
			UISellData adjunct;
			sellTable.TryGetValue(id + 2, out adjunct);
			reply.Add((byte)2);
			foreach (ushort item in offer)
			{
				reply.Add(item);
				reply.Add((ushort)1);
			}
			reply.Add((uint)adjunct.price);
			reply.Add((byte)EGashaponAdjunctDiscount.None);
		}
		reply.Add((byte)kind);
		if (kind != EGashaponKind.TaelBox)
			SendRoleValue(client, (ushort)(66 + (byte)kind), counts[(byte)kind - 1]);
		client.Send(5, 103, reply);
	}
}
