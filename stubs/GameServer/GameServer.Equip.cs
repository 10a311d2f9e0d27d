// Game server stand-in, main kind 6 (equipment and its growth): merging scraps (6-61). The bag and the
// money change as in GameServer.Item.cs, before the reply.
using System.Collections.Generic;

public partial class GameServer
{
	static readonly bool equipKinds = On(6, 61, MergeScrap);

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
}
