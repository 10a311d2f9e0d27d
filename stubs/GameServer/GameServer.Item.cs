// Game server stand-in, main kind 5 (items): selling or decomposing (5-60: a piece also gives its colour's wash stones), selling the junk (5-59), using an item
// (5-102) or a lucky bag (5-101). The bag's changes go first, as 5-50 (a new stack) and 5-51 (a stack's
// new count, 0 = gone), then the role's values as 3-0, then the reply. Items' rules come from the tables
// under Assets/Resources/Data, read with the game's own readers.
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class GameServer
{
	static readonly bool itemKinds = On(5, 60, SellItem) && On(5, 59, SellJunk) && On(5, 102, UseItem)
		&& On(5, 101, UseLuckyBag);

	/// <summary> The items a new role starts with: id, number, each stack in its own place of the first section. </summary>
	static readonly ushort[] startingItems = { 41001, 5, 41002, 2, 41003, 1, 41004, 3, 41005, 4, 41006, 3, 42001, 200, 42004, 100, 42101, 5, 33016, 5 };

	static List<MyBagItem> StartingBag()
	{
		List<MyBagItem> bag = new List<MyBagItem>();
		for (int i = 0; i < startingItems.Length; i += 2)
			bag.Add(new MyBagItem { bagIndex = 1, itemIndex = (byte)(i / 2), item = new ItemSaveData(startingItems[i], startingItems[i + 1]) });
		return bag;
	}

	static Dictionary<ushort, ItemData> itemTable;
	static Dictionary<ushort, LuckyBagData> luckyBagTable;

	static T[] Table<T>(string name, Func<byte[], T[]> read)
	{
		TextAsset asset = Resources.Load<TextAsset>("Data/" + name);
		return asset == null ? new T[0] : read(asset.bytes);
	}

	/// <summary> A table's rows by their key, read into the cache once. </summary>
	static Dictionary<K, T> Keyed<K, T>(ref Dictionary<K, T> cache, string name, Func<byte[], T[]> read, Func<T, K> key)
	{
		if (cache == null)
		{
			cache = new Dictionary<K, T>();
			foreach (T row in Table(name, read))
				cache[key(row)] = row;
		}
		return cache;
	}

	static Dictionary<ushort, LuckyBagData> LuckyBags()
	{
		return Keyed(ref luckyBagTable, "LuckyBagData_C", StructReader.ReadLuckyBagDataArray, b => b.Id);
	}

	static ItemData ItemOf(ushort id)
	{
		ItemData data;
		return Keyed(ref itemTable, "ItemData_C", StructReader.ReadItemDataArray, i => i.Id).TryGetValue(id, out data) ? data : null;
	}

	static int CountOf(RoleState role, ushort id)
	{
		int count = 0;
		foreach (MyBagItem item in role.bag)
			if (item.item.itemId == id)
				count += item.item.stackCount;
		return count;
	}

	/// <summary> Takes num of the item out of the bag, stack by stack, telling the client of each stack (5-51). </summary>
	static void TakeItem(Client client, ushort id, int num)
	{
		foreach (MyBagItem item in client.account.role.bag.FindAll(i => i.item.itemId == id))
		{
			if (num == 0)
				break;
			int taken = Math.Min(num, (int)item.item.stackCount);
			num -= taken;
			item.item.stackCount -= (ushort)taken;
			if (item.item.stackCount == 0)
				client.account.role.bag.Remove(item);
			Send(client, 5, 51, (byte)1, item.bagIndex, item.itemIndex, item.item.stackCount);
		}
	}

	/// <summary> Puts num of the item into the bag: onto its stacks up to the stack limit (5-51), then into free places (5-50). </summary>
	static void GiveItem(Client client, ushort id, int num)
	{
		Stack(client.account.role, id, num, client);
	}

	/// <summary> GiveItem's stacking, as the client's bag stacks (the row's stackLimit); a role not logged in is told nothing. </summary>
	static void Stack(RoleState role, ushort id, int num, Client client = null)
	{
		ItemData data = ItemOf(id);
		int limit = data == null || data.stackLimit == 0 ? 1 : data.stackLimit;
		foreach (MyBagItem item in role.bag.FindAll(i => i.item.itemId == id && i.item.stackCount < limit))
		{
			int added = Math.Min(num, limit - item.item.stackCount);
			if (added == 0)
				break;
			num -= added;
			item.item.stackCount += (ushort)added;
			if (client != null)
				Send(client, 5, 51, (byte)1, item.bagIndex, item.itemIndex, item.item.stackCount);
		}
		for (byte index = 0; num > 0; index++)
		{
			if (role.bag.Exists(i => i.bagIndex == 1 && i.itemIndex == index))
				continue;
			MyBagItem item = new MyBagItem { bagIndex = 1, itemIndex = index, item = new ItemSaveData(id, (ushort)Math.Min(num, limit)) };
			num -= item.item.stackCount;
			role.bag.Add(item);
			if (client != null)
				Send(client, 5, 50, item.bagIndex, item.itemIndex, item.item);
		}
	}

	/// <summary> A value of the role as Protocol_003_000 reads it: its type, then the value. </summary>
	static void SendRoleValue<T>(Client client, ushort type, T value)
	{
		Packet packet = new Packet();
		packet.Add(type);
		packet.Add(value);
		client.Send(3, 0, packet);
	}

	static void AddMoney(Client client, long amount)
	{
		RoleData data = client.account.role.data;
		data.money = (uint)Math.Max(0, Math.Min(uint.MaxValue, data.money + amount));
		SendRoleValue(client, 5, data.money);
	}

	/// <summary> Bag.SendSellBagItem: item, number. 1 sold for the item's price (the bag first, then the money, a piece's wash stones); 2 it can't be sold. </summary>
	static void SellItem(Client client, Packet packet)
	{
		ushort id = packet.Get<ushort>();
		int num = packet.Get<int>();
		ItemData data = ItemOf(id);
		Packet reply = new Packet();
		if (data == null || data.price == 0 || num <= 0 || CountOf(client.account.role, id) < num)
		{
			reply.Add((byte)2);
			client.Send(5, 60, reply);
			return;
		}
		MyBagItem first = client.account.role.bag.Find(i => i.item.itemId == id);
		// A piece decomposed (UIBagDecomposeInfo) gives, as its panel counts, its colour's wash stones besides the silver.
		uint stones = ItemUtil.IsEquip(data.kind) ? (uint)(data.color.GetDecomposeStoneNum() * num) : 0;
		TakeItem(client, id, num);
		AddMoney(client, (long)data.price * num);
		if (stones > 0)
			GiveItem(client, WashStone, (int)stones);
		reply.Add((byte)1);
		reply.Add((uint)first.bagIndex);
		reply.Add((uint)first.itemIndex);
		reply.Add(data.price * (uint)num);
		reply.Add(stones);
		reply.Add(0u);
		client.Send(5, 60, reply);
	}

	/// <summary>
	/// Bag.SendSellJunk: the kind of item to sell, all of it. As UISellJunk prices it, a junk item whose
	/// effects[0].kind is 1 sells for its price in money, 2 for its effects[0].value in energy.
	/// 1 sold (money, energy, 0); 2 none held.
	/// </summary>
	static void SellJunk(Client client, Packet packet)
	{
		byte kind = packet.Get<byte>();
		RoleState role = client.account.role;
		uint money = 0, energy = 0;
		foreach (MyBagItem item in role.bag.ToArray())
		{
			ItemData data = ItemOf(item.item.itemId);
			if (data == null || (byte)data.kind != kind)
				continue;
			if (data.effects[0].kind == 1)
				money += data.price * item.item.stackCount;
			else if (data.effects[0].kind == 2)
				energy += (uint)data.effects[0].value * item.item.stackCount;
			TakeItem(client, item.item.itemId, item.item.stackCount);
		}
		Packet reply = new Packet();
		reply.Add((byte)(money + energy == 0 ? 2 : 1));
		if (money + energy != 0)
		{
			AddMoney(client, money);
			role.data.energy = (ushort)Math.Min(Consts.PHYSICAL_ENERGY_MAX_NUM, role.data.energy + energy);
			SendRoleValue(client, 60, role.data.energy);
			reply.Add(money);
			reply.Add(energy);
			reply.Add(0u);
			client.Send(5, 52);
		}
		client.Send(5, 59, reply);
	}

	/// <summary>
	/// Bag.SendUseBagItem: item, number, hero. A tonic adds its effects[1].value times the number to
	/// the role's physical strength or energy (effects[1].kind), a hero's pill its effects[1].value to the hero's
	/// experience (GiveHeroExp), a permanent pill counted on the hero (TakePermanentPill); any other usable item is used up.
	/// 1 used (the item, the number, what is left of it); 2 not held or not usable, a hero's pill without the hero, or a
	/// permanent pill past its limit (effects[3].kind).
	/// </summary>
	static void UseItem(Client client, Packet packet)
	{
		ushort id = (ushort)packet.Get<int>();
		int num = packet.Get<int>();
		Hero hero = FindHero(client.account.role, (ushort)packet.Get<int>());
		RoleState role = client.account.role;
		ItemData data = ItemOf(id);
		Packet reply = new Packet();
		if (data == null || num <= 0 || CountOf(role, id) < num || !ItemUtil.IsUseItem(data.kind) || data.kind == EItem.LuckyBag || (data.kind == EItem.WarriorTonic && (hero == null || (data.effects[1].kind == (ushort)EAddWarriorExpItem.Permanent && hero.data.PillsUsed[data.effects[3].value - 1] + num > data.effects[3].kind))))
		{
			reply.Add((byte)2);
			client.Send(5, 102, reply);
			return;
		}
		TakeItem(client, id, num);
		if (data.kind == EItem.WarriorTonic && data.effects[1].kind == (ushort)EAddWarriorExpItem.AddExp)
			GiveHeroExp(client, hero, data.effects[1].value * num);
		if (data.kind == EItem.WarriorTonic && data.effects[1].kind == (ushort)EAddWarriorExpItem.Permanent)
			TakePermanentPill(client, hero, data.effects[3].value - 1, num);
		if (data.kind == EItem.Tonic)
		{
			int added = data.effects[1].value * num;
			switch ((EAddItemFunction)data.effects[1].kind)
			{
			case EAddItemFunction.AddGluttonyAction:
				role.data.physical = (ushort)Math.Min(Consts.PHYSICAL_ENERGY_MAX_NUM, role.data.physical + added);
				SendRoleValue(client, 12, role.data.physical);
				break;
			case EAddItemFunction.AddEnergy:
				role.data.energy = (ushort)Math.Min(Consts.PHYSICAL_ENERGY_MAX_NUM, role.data.energy + added);
				SendRoleValue(client, 60, role.data.energy);
				break;
			}
		}
		reply.Add((byte)1);
		reply.Add((uint)id);
		reply.Add((uint)num);
		reply.Add((uint)CountOf(role, id));
		client.Send(5, 102, reply);
	}

	/// <summary>
	/// Bag.SendUseBagItem for a lucky bag: item, number. Its LuckyBagData (effects[0].kind) gives every
	/// reward at each opening (GetAll) or one of them by chance (DrawOne); items go into the bag, money
	/// to the role. 1 opened (the item, the number, 0, the openings, each with its rewards); 15 the
	/// role's level is under effects[1].kind; 2 not held.
	/// </summary>
	static void UseLuckyBag(Client client, Packet packet)
	{
		ushort id = (ushort)packet.Get<int>();
		int num = packet.Get<int>();
		RoleState role = client.account.role;
		ItemData data = ItemOf(id);
		Packet reply = new Packet();
		LuckyBagData lucky = default(LuckyBagData);
		if (data == null || data.kind != EItem.LuckyBag || num <= 0 || CountOf(role, id) < num
			|| !LuckyBags().TryGetValue(data.effects[0].kind, out lucky))
			reply.Add((byte)2);
		else if (role.data.level < data.effects[1].kind)
			reply.Add((byte)15);
		if (reply.Length > 0)
		{
			client.Send(5, 101, reply);
			return;
		}
		TakeItem(client, id, num);
		List<RewardData> rewards = new List<RewardData>(Array.FindAll(lucky.rewards, r => r.kind != EReward.None));
		reply.Add((byte)1);
		reply.Add((uint)id);
		reply.Add((uint)num);
		reply.Add(0u);
		reply.Add((uint)num);
		for (int i = 0; i < num; i++)
		{
			RewardData[] got = lucky.kind == ELuckyBag.DrawOne && rewards.Count > 0
				? new[] { rewards[random.Next(rewards.Count)] } : rewards.ToArray();
			reply.Add((byte)got.Length);
			foreach (RewardData reward in got)
			{
				reply.Add(reward);
				if (reward.kind == EReward.Item)
					GiveItem(client, (ushort)reward.parameters[0], (int)reward.parameters[1]);
				else if (reward.kind == EReward.Money)
					AddMoney(client, reward.parameters[1]);
			}
		}
		client.Send(5, 52);
		client.Send(5, 101, reply);
	}
}
