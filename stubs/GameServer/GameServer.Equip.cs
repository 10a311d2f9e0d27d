// Game server stand-in, main kind 6 (equipment and its growth): merging scraps (6-61), strengthening a
// hero's equipment (6-62), forging it a level up (6-64), enchanting it (6-70), setting a gem in it (6-22) and upgrading that gem (6-23),
// washing it (bought as the interface sales of 5-90, answered by 6-63) and taking the last wash back (6-65). The bag and the money change as in GameServer.Item.cs, before the reply.
using System;
using System.Collections.Generic;

public partial class GameServer
{
	static readonly bool equipKinds = On(6, 61, MergeScrap) && On(6, 62, Strengthen) && On(6, 64, Forge) && On(6, 70, Enchant)
		&& On(6, 22, InsertGem) && On(6, 23, UpgradeGem) && On(6, 65, Unwash);

	/// <summary> The wash stone that a wash in silver takes (formula 271 of the piece's colour, UISophisticated.UpdateSpend). </summary>
	const ushort WashStone = 33015;

	/// <summary> The last wash: its number, the hero, the slot and the piece's values before it, until it is taken back. </summary>
	public partial class RoleState
	{
		public ushort washNo;
		public byte washHero, washSlot;
		public ushort[] washBefore;
	}

	/// <summary> The strengthening stone that each level takes (MEquipment.SendStrengthen). </summary>
	const ushort StrengthenStone = 33016;

	static Dictionary<ushort, MergeData> mergeTable;

	static bool RecipeOf(ushort id, out MergeData recipe)
	{
		return Keyed(ref mergeTable, "MergeData_C", StructReader.ReadMergeDataArray, m => m.id).TryGetValue(id, out recipe);
	}

	/// <summary>
	/// Bag.SendMergeScrap: the product, the number. The product's equipMergeID names its MergeData:
	/// each material's num and the compositeMoney, times the number. 1 made; 2 no such item; 3 no
	/// recipe; 4 too few materials; 6 too little money.
	/// </summary>
	static void MergeScrap(Client client, Packet packet)
	{
		ushort id = (ushort)packet.Get<int>();
		int num = packet.Get<int>();
		RoleState role = client.account.role;
		ItemData data = ItemOf(id);
		MergeData recipe = default(MergeData);
		byte result = 1;
		if (data == null || num <= 0)
			result = 2;
		else if (!RecipeOf(data.equipMergeID, out recipe))
			result = 3;
		else if (System.Array.Exists(recipe.materialData, m => m.materialID != 0 && CountOf(role, m.materialID) < m.num * num))
			result = 4;
		else if (role.data.money < recipe.compositeMoney * (uint)num)
			result = 6;
		if (result == 1)
		{
			foreach (MaterialData material in recipe.materialData)
				if (material.materialID != 0)
					TakeItem(client, material.materialID, material.num * num);
			AddMoney(client, -(long)recipe.compositeMoney * num);
			GiveItem(client, id, num);
			client.Send(5, 52);
		}
		Packet reply = new Packet();
		reply.Add(result);
		client.Send(6, 61, reply);
	}

	/// <summary>
	/// MEquipment.SendStrengthen: hero, type, slot (1-6). Type 1 strengthens the slot one level, 2 as many
	/// levels as the role can pay for, 3 every slot so. A level costs the formulas of
	/// MEquipment (235/236 for weapons, 283/284 otherwise, of the next level) in money and stones, and
	/// can't pass the hero's level. 1: the hero, each slot's level and crit (9999: not strengthened);
	/// else, for the first level that couldn't be had: 2 at the hero's level, 3 too little money, 4 too
	/// few stones (and 2 for a slot with nothing on it).
	/// </summary>
	static void Strengthen(Client client, Packet packet)
	{
		byte heroId = packet.Get<byte>();
		byte type = packet.Get<byte>();
		byte slot = packet.Get<byte>();
		RoleState role = client.account.role;
		Hero hero = FindHero(role, heroId);
		int[] levels = { 9999, 9999, 9999, 9999, 9999, 9999 };
		byte result = 2;
		bool done = false;
		for (int i = type == 3 ? 0 : slot - 1; hero != null && i >= 0 && i < 6 && (type == 3 || i == slot - 1); i++)
		{
			WarriorBagData equip = hero.bag.WarriorBagData[i];
			ItemData data = ItemOf((ushort)equip.Id);
			while (data != null)
			{
				int next = equip.IntensifyVal1 + 1;
				int money = Function.GetFormulaResult((ushort)((byte)data.kind < 20 ? 235 : 283), next);
				int stones = Function.GetFormulaResult((ushort)((byte)data.kind < 20 ? 236 : 284), next);
				result = equip.IntensifyVal1 >= hero.data.level ? (byte)2 : role.data.money < money ? (byte)3 : CountOf(role, StrengthenStone) < stones ? (byte)4 : (byte)1;
				if (result != 1)
					break;
				AddMoney(client, -money);
				TakeItem(client, StrengthenStone, stones);
				equip.IntensifyVal1++;
				hero.bag.WarriorBagData[i] = equip;
				levels[i] = equip.IntensifyVal1;
				done = true;
				if (type == 1)
					break;
			}
		}
		Packet reply = new Packet();
		reply.Add(done ? (byte)1 : result);
		if (done)
		{
			reply.Add(heroId);
			foreach (int level in levels)
			{
				reply.Add(level);
				reply.Add(0);
			}
		}
		client.Send(6, 62, reply);
		if (done)
			RecountPower(client, hero);
	}

	/// <summary>
	/// MEquipment.OnClick_Foundry: the hero. Each piece whose equipNextLevelItem the hero's level allows (its modelType)
	/// becomes that item, for the materials of the item's MergeData after the first (the piece itself) and its
	/// compositeMoney, while the bag and the money allow. 1: the hero, the number of pieces and each one's slot and new
	/// record; 2 nothing forged.
	/// </summary>
	static void Forge(Client client, Packet packet)
	{
		byte heroId = packet.Get<byte>();
		RoleState role = client.account.role;
		Hero hero = FindHero(role, heroId);
		Packet forged = new Packet();
		byte count = 0;
		for (int i = 0; hero != null && i < 6; i++)
		{
			ItemData data = ItemOf((ushort)hero.bag.WarriorBagData[i].Id), next = data == null ? null : ItemOf(data.equipNextLevelItem);
			MergeData recipe;
			if (next == null || hero.data.level < next.modelType || !RecipeOf(next.equipMergeID, out recipe) || role.data.money < recipe.compositeMoney
				|| Array.Exists(recipe.materialData, m => m.materialID != 0 && m.materialID != data.Id && CountOf(role, m.materialID) < m.num))
				continue;
			foreach (MaterialData material in recipe.materialData)
				if (material.materialID != 0 && material.materialID != data.Id)
					TakeItem(client, material.materialID, material.num);
			AddMoney(client, -(long)recipe.compositeMoney);
			hero.bag.WarriorBagData[i].Id = next.Id;
			forged.Add((byte)(i + 1));
			forged.Add(hero.bag.WarriorBagData[i]);
			count++;
		}
		Packet reply = new Packet();
		reply.Add(count > 0 ? (byte)1 : (byte)2);
		if (count > 0)
		{
			reply.Add(heroId);
			reply.Add(count);
			reply.Add(forged, forged.Length);
		}
		client.Send(6, 64, reply);
		if (count > 0)
			RecountPower(client, hero);
	}

	/// <summary>
	/// UIEnchanting.SendProtocol_6_70: currency (1 silver, 2 gold), hero, slot (1-6), then the number of
	/// materials and each item and number. Silver: the materials' experience as UIEnchanting counts it
	/// (by colour), priced by formula 298, the materials taken; gold: the experience to the next level,
	/// priced by formula 299. The experience raises EnchantLv through the levels of the item's
	/// EnchantingData (up to 3 for purple and under). 1: hero, slot, the equipment's new record; 2 no
	/// such hero or slot, 3 nothing on it or no enchanting, 5 enchanted to the top, 10 too few
	/// materials, 11 too little money.
	/// </summary>
	static void Enchant(Client client, Packet packet)
	{
		byte currency = packet.Get<byte>();
		byte heroId = packet.Get<byte>();
		byte slot = packet.Get<byte>();
		ushort count = packet.Get<ushort>();
		Dictionary<ushort, int> materials = new Dictionary<ushort, int>();
		for (int i = 0; i < count; i++)
		{
			ushort id = packet.Get<ushort>();
			materials[id] = (materials.ContainsKey(id) ? materials[id] : 0) + packet.Get<ushort>();
		}
		RoleState role = client.account.role;
		Hero hero = FindHero(role, heroId);
		byte result = 1;
		WarriorBagData equip = default(WarriorBagData);
		ItemData data = null;
		EnchantingData table = null;
		int top = 0, exp = 0, price = 0;
		if (hero == null || slot < 1 || slot > 6)
			result = 2;
		else if ((data = ItemOf((ushort)(equip = hero.bag.WarriorBagData[slot - 1]).Id)) == null
			|| !Singleton<Data>.Inst.m_EnchantingData.TryGetValue(data.enchantValueID, out table))
			result = 3;
		else if (equip.EnchantLv >= (top = data.color <= EItemColor.Purple ? 3 : table.Groups.Length))
			result = 5;
		else if (currency == 2)
		{
			exp = (int)(table.Groups[equip.EnchantLv].Exp - equip.EnchantExp);
			price = Function.GetFormulaResult(299, exp);
			if (role.data.cash < price)
				result = 11;
		}
		else
		{
			foreach (KeyValuePair<ushort, int> material in materials)
			{
				ItemData materialData = ItemOf(material.Key);
				if (materialData == null || CountOf(role, material.Key) < material.Value)
					result = 10;
				else
					exp += material.Value * (materialData.color == EItemColor.Green ? 20 : materialData.color == EItemColor.Blue ? 140
						: materialData.color == EItemColor.Purple ? 690 : materialData.color == EItemColor.Gold ? 2500 : 0);
			}
			price = Function.GetFormulaResult(298, exp);
			if (result == 1 && (materials.Count == 0 || role.data.money < price))
				result = materials.Count == 0 ? (byte)10 : (byte)11;
		}
		if (result == 1)
		{
			if (currency == 2)
			{
				// The gift gold goes first, then the bought; Protocol_003_000 type 7 reads both.
				uint gift = (uint)Math.Min(role.data.HandselCash, price);
				role.data.HandselCash -= gift;
				role.data.DepositCash -= (uint)price - gift;
				Packet gold = new Packet();
				gold.Add((ushort)7);
				gold.Add(role.data.DepositCash);
				gold.Add(role.data.HandselCash);
				client.Send(3, 0, gold);
			}
			else
			{
				foreach (KeyValuePair<ushort, int> material in materials)
					TakeItem(client, material.Key, material.Value);
				AddMoney(client, -price);
			}
			int total = equip.EnchantExp + exp;
			while (equip.EnchantLv < top && total >= table.Groups[equip.EnchantLv].Exp)
				total -= table.Groups[equip.EnchantLv++].Exp;
			equip.EnchantExp = (ushort)total;
			hero.bag.WarriorBagData[slot - 1] = equip;
		}
		SendEquipment(client, 70, result, heroId, slot, equip);
		if (result == 1)
			RecountPower(client, hero);
	}

	/// <summary>
	/// EquipGem.Send_006_022_EquipGem: hero, equipment slot (1-6), gem, gem slot (1-based). Purple gear
	/// has one gem slot, gold two (as MEquipGem shows them); a gem already there is covered, gone (the client's
	/// box asks before it: 裝備後於裝備上的寶石將被覆蓋).
	/// 1: hero, slot, the equipment's new record; 2 no such hero, 4 no such slot, 5 no such item, 6 not
	/// a gem, 7 nothing on the slot, 8 no such gem slot, 10 the gem not in the bag.
	/// </summary>
	static void InsertGem(Client client, Packet packet)
	{
		ushort heroId = packet.Get<ushort>();
		byte slot = packet.Get<byte>();
		ushort gem = packet.Get<ushort>();
		byte gemSlot = packet.Get<byte>();
		RoleState role = client.account.role;
		Hero hero = FindHero(role, heroId);
		ItemData gemData = ItemOf(gem), equipData = null;
		byte result = 1;
		if (hero == null)
			result = 2;
		else if (slot < 1 || slot > 6)
			result = 4;
		else if (gemData == null)
			result = 5;
		else if (gemData.kind != EItem.Gem)
			result = 6;
		else if ((equipData = ItemOf((ushort)hero.bag.WarriorBagData[slot - 1].Id)) == null)
			result = 7;
		else if (gemSlot < 1 || gemSlot > (equipData.color >= EItemColor.Gold ? 2 : equipData.color == EItemColor.Purple ? 1 : 0))
			result = 8;
		else if (CountOf(role, gem) < 1)
			result = 10;
		WarriorBagData equip = result == 1 ? hero.bag.WarriorBagData[slot - 1] : default(WarriorBagData);
		if (result == 1)
		{
			TakeItem(client, gem, 1);
			equip.GemID[gemSlot - 1] = gem;
		}
		SendEquipment(client, 22, result, heroId, slot, equip);
		if (result == 1)
			RecountPower(client, hero);
	}

	/// <summary> The reply of 6-70 and 6-22: the result, and when it is 1 the hero (as the request sent it), the slot
	/// and the equipment's new record. </summary>
	static void SendEquipment(Client client, byte sub, byte result, object heroId, byte slot, WarriorBagData equip)
	{
		Packet reply = new Packet();
		reply.Add(result);
		if (result == 1)
		{
			reply.Add(heroId);
			reply.Add(slot);
			reply.Add(equip);
		}
		client.Send(6, sub, reply);
	}

	/// <summary>
	/// UIEquipGem.Send_006_023: hero, equipment slot, gem slot (1-based). The gem there and the materials
	/// of its equipNextLevelItem's MergeData from the bag (two more of it, as EquipGem.UpgradEven counts
	/// them: 3/3) make that item, for the recipe's compositeMoney (as UIEquipGem prices it). 1: hero, slot,
	/// gem slot, the new gem; 2 no such slot (or hero), 3 no such gem slot, 5 no gem there, 7 at the top,
	/// 8 too little money, 9 too few materials in the bag.
	/// </summary>
	static void UpgradeGem(Client client, Packet packet)
	{
		ushort heroId = packet.Get<ushort>();
		byte slot = packet.Get<byte>();
		byte gemSlot = packet.Get<byte>();
		RoleState role = client.account.role;
		Hero hero = FindHero(role, heroId);
		ItemData gem = null, next = null;
		MergeData recipe = default(MergeData);
		uint money = 0;
		byte result = 1;
		if (hero == null || slot < 1 || slot > 6)
			result = 2;
		else if (gemSlot < 1 || gemSlot > hero.bag.WarriorBagData[slot - 1].GemID.Length)
			result = 3;
		else if ((gem = ItemOf(hero.bag.WarriorBagData[slot - 1].GemID[gemSlot - 1])) == null)
			result = 5;
		else if ((next = ItemOf(gem.equipNextLevelItem)) == null)
			result = 7;
		else if (role.data.money < (money = RecipeOf(next.equipMergeID, out recipe) ? recipe.compositeMoney : 1))
			result = 8;
		else if (Array.Exists(recipe.materialData ?? new MaterialData[0], m => m.materialID != 0 && CountOf(role, m.materialID) < m.num))
			result = 9;
		Packet reply = new Packet();
		reply.Add(result);
		if (result == 1)
		{
			foreach (MaterialData material in recipe.materialData ?? new MaterialData[0])
				if (material.materialID != 0)
					TakeItem(client, material.materialID, material.num);
			AddMoney(client, -(long)money);
			hero.bag.WarriorBagData[slot - 1].GemID[gemSlot - 1] = next.Id;
			reply.Add(heroId);
			reply.Add(slot);
			reply.Add(gemSlot);
			reply.Add(next.Id);
		}
		client.Send(6, 23, reply);
		if (result == 1)
			RecountPower(client, hero);
	}

	/// <summary>
	/// UISophisticated.EquipmentSophisticated through Mall.Send_UIConsume (5-90): EUISell.SOPHISTICATED_FREE in silver,
	/// formula 270 of the piece's colour a wash and formula 271's wash stones, or SOPHISTICATED in gold, formula 281 for
	/// the one or ten; currency, total, times, then each time the hero and the piece's item kind. Each wash draws, for each
	/// of the piece's effects with a purify row, an index into that row's weighted pool (Data.m_PurifyValue); the last is
	/// kept. 5-90 as SellConsume answers (4: a wash refused), then for a wash 6-63: 1, the hero,
	/// the slot, the wash's number (6-65 takes it back), the count and each wash's record; 2 a count other than 1 or 10,
	/// 3 no such piece, 4 no such hero, 5 nothing on it to wash, 8 too few wash stones.
	/// </summary>
	static bool Wash(Client client, EUISell id, uint total, byte times, Packet packet)
	{
		if (id != EUISell.SOPHISTICATED_FREE && id != EUISell.SOPHISTICATED)
			return false;
		byte heroId = 0, kind = 0;
		for (int i = 0; i < times; i++)
		{
			heroId = (byte)packet.Get<uint>();
			kind = (byte)packet.Get<uint>();
		}
		RoleState role = client.account.role;
		Hero hero = FindHero(role, heroId);
		int slot = hero == null ? -1 : Array.FindIndex(hero.bag.WarriorBagData, e => ItemOf((ushort)e.Id) is ItemData d && (byte)d.kind == kind);
		ItemData data = slot < 0 ? null : ItemOf((ushort)hero.bag.WarriorBagData[slot].Id);
		bool silver = id == EUISell.SOPHISTICATED_FREE;
		byte washed = times != 1 && times != 10 ? (byte)2 : hero == null ? (byte)4 : data == null ? (byte)3
			: !Array.Exists(data.effects, e => Singleton<Data>.Inst.m_PurifyValue.ContainsKey(e.refinedID)) ? (byte)5 : (byte)1;
		int stones = washed == 1 && silver ? Function.GetFormulaResult(271, (byte)data.color) * times : 0;
		// Too few wash stones: 6-63 code 8, the client's box that points to the mall.
		if (washed == 1 && CountOf(role, WashStone) < stones)
			washed = 8;
		byte result = washed != 1 ? (byte)4
			: total != (silver ? Function.GetFormulaResult(270, (byte)data.color) * times : Function.GetFormulaResult(281, (byte)data.color)) ? (byte)9
			: !silver && role.data.cash < total ? (byte)2 : silver && role.data.money < total ? (byte)3 : (byte)1;
		if (result == 1)
		{
			TakeItem(client, WashStone, stones);
			Pay(client, !silver, total);
		}
		SendSold(client, result, id, total);
		if (washed != 1)
			client.Send(6, 63, ByteReply(washed));
		if (result != 1)
			return true;
		WarriorBagData equip = hero.bag.WarriorBagData[slot];
		role.washNo++;
		role.washHero = heroId;
		role.washSlot = (byte)(slot + 1);
		role.washBefore = (ushort[])equip.EffectIdx.Clone();
		Packet reply = ByteReply(1);
		reply.Add(heroId);
		reply.Add(role.washSlot);
		reply.Add(role.washNo);
		reply.Add(times);
		for (int i = 0; i < times; i++)
		{
			equip.EffectIdx = (ushort[])equip.EffectIdx.Clone();
			for (int e = 0; e < data.effects.Length; e++)
				if (Singleton<Data>.Inst.m_PurifyValue.TryGetValue(data.effects[e].refinedID, out PurifyValue purify))
					equip.EffectIdx[e] = (ushort)random.Next(purify.Value.Length);
			reply.Add(equip);
		}
		hero.bag.WarriorBagData[slot] = equip;
		client.Send(6, 63, reply);
		RecountPower(client, hero);
		return true;
	}

	/// <summary>
	/// UISophisticated.OnClickCancel: hero, the piece's item kind, the wash's number. The last wash, when it is that one
	/// and of that piece, is taken back (what it cost is not). 1: the hero, the slot, the piece's record; 0 otherwise.
	/// </summary>
	static void Unwash(Client client, Packet packet)
	{
		byte heroId = packet.Get<byte>(), kind = packet.Get<byte>();
		ushort no = packet.Get<ushort>();
		RoleState role = client.account.role;
		Hero hero = FindHero(role, heroId);
		if (hero == null || role.washBefore == null || no != role.washNo || heroId != role.washHero
			|| !(ItemOf((ushort)hero.bag.WarriorBagData[role.washSlot - 1].Id) is ItemData data) || (byte)data.kind != kind)
		{
			client.Send(6, 65, ByteReply(0));
			return;
		}
		hero.bag.WarriorBagData[role.washSlot - 1].EffectIdx = role.washBefore;
		role.washBefore = null;
		SendEquipment(client, 65, 1, heroId, role.washSlot, hero.bag.WarriorBagData[role.washSlot - 1]);
		RecountPower(client, hero);
	}
}
