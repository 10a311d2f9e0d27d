// Game server stand-in, main kind 6 (equipment and its growth): merging scraps (6-61), strengthening a
// hero's equipment (6-62). The bag and the money change as in GameServer.Item.cs, before the reply.
using System.Collections.Generic;

public partial class GameServer
{
	static readonly bool equipKinds = On(6, 61, MergeScrap) && On(6, 62, Strengthen);

	/// <summary> The strengthening stone that each level takes (MEquipment.SendStrengthen). </summary>
	const ushort StrengthenStone = 33016;

	static Dictionary<ushort, MergeData> mergeTable;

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
		if (mergeTable == null)
		{
			mergeTable = new Dictionary<ushort, MergeData>();
			foreach (MergeData merge in Table<MergeData>("MergeData_C", StructReader.ReadMergeDataArray))
				mergeTable[merge.id] = merge;
		}
		ItemData data = ItemOf(id);
		MergeData recipe = default(MergeData);
		byte result = 1;
		if (data == null || num <= 0)
			result = 2;
		else if (!mergeTable.TryGetValue(data.equipMergeID, out recipe))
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
	}
}
