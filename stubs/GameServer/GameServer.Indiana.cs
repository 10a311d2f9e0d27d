// Stand-in for the game server (not the real one): the treasure maps' page (UIIndiana, main 6, its subs 52 and 55 and
// the shards' 5-72): each role's shards (Bag.IndianaShardBag) sent at login and after a merge, and merging a map from
// its shards (IndianaMergeData), up to ten merges a day; no protection bought, no records.
using System;
using System.Collections.Generic;

public static partial class GameServer
{
	static readonly bool indianaKinds = On((byte)EPacketFuncType.UI, (byte)EMFUI_INDIANA.UI_INDIANA_SHOW_INDIANA, IndianaPage)
		&& On((byte)EPacketFuncType.UI, (byte)EMFUI_INDIANA.UI_INDIANA_MERGE_ITEM, MergeMap);

	const byte DailyMerges = 10;

	public partial class RoleState
	{
		/// <summary> The treasure maps' shards held (item id, count), and the merges of the day. </summary>
		public Dictionary<ushort, byte> shards = new Dictionary<ushort, byte>();
		public byte merges;
		public DateTime mergeDay;
	}

	/// <summary> Bag.Modify_IndianaShardData: a map's id, its shards' kinds, then the count held of each of its six. </summary>
	static void AddShards(Packet packet, RoleState role, IndianaMergeData map)
	{
		packet.Add(map.ID);
		packet.Add((byte)Array.FindAll(map.materialData, m => m.materialID != 0).Length);
		foreach (MaterialData material in map.materialData)
		{
			byte held;
			role.shards.TryGetValue(material.materialID, out held);
			packet.Add(material.materialID == 0 ? (byte)0 : held);
		}
	}

	/// <summary> Bag.Init_IndianaShardData (2-3 type 38): the maps that the role holds a shard of. </summary>
	static void AddShards(Packet packet, RoleState role)
	{
		IndianaMergeData[] maps = Array.FindAll(Table<IndianaMergeData>("IndianaMergeData_C", StructReader.ReadIndianaMergeDataArray),
			map => Array.Exists(map.materialData, m => m.materialID != 0 && role.shards.ContainsKey(m.materialID)));
		packet.Add((byte)maps.Length);
		foreach (IndianaMergeData map in maps)
			AddShards(packet, role, map);
	}

	static byte MergesLeft(RoleState role)
	{
		DateTime today = Now.AddHours(-Consts.DAILY_REFRESH_HOUR).Date;
		if (role.mergeDay != today)
		{
			role.mergeDay = today;
			role.merges = 0;
		}
		return (byte)(DailyMerges - role.merges);
	}

	/// <summary> UIIndiana's opening (6-52): 1, the protection's seconds left (0), the merges left today, no records. </summary>
	static void IndianaPage(Client client, Packet packet)
	{
		Packet reply = new Packet();
		reply.Add((byte)1);
		reply.Add(0u);
		reply.Add(MergesLeft(client.account.role));
		reply.Add((byte)0);
		reply.Add((byte)0);
		client.Send((byte)EPacketFuncType.UI, (byte)EMFUI_INDIANA.UI_INDIANA_SHOW_INDIANA, reply);
	}

	/// <summary> UIIndiana.OnClick_Combine (6-55): the map's id and how many. 254 no such map, 251 past the day's
	/// merges, 252 too few shards; 1: the shards taken (5-72), the map's item into the bag, the merges left (6-49), then
	/// the map's place, the item and the count. </summary>
	static void MergeMap(Client client, Packet packet)
	{
		ushort id = packet.Get<ushort>();
		byte count = packet.Get<byte>();
		RoleState role = client.account.role;
		IndianaMergeData[] maps = Table<IndianaMergeData>("IndianaMergeData_C", StructReader.ReadIndianaMergeDataArray);
		int index = Array.FindIndex(maps, m => m.ID == id);
		Packet reply = new Packet();
		byte held;
		if (index < 0 || count == 0)
			reply.Add((byte)254);
		else if (count > MergesLeft(role))
			reply.Add((byte)251);
		else if (Array.Exists(maps[index].materialData, m => m.materialID != 0 && (!role.shards.TryGetValue(m.materialID, out held) || held < m.num * count)))
			reply.Add((byte)252);
		else
		{
			IndianaMergeData map = maps[index];
			foreach (MaterialData material in map.materialData)
				if (material.materialID != 0 && (role.shards[material.materialID] -= (byte)(material.num * count)) == 0)
					role.shards.Remove(material.materialID);
			role.merges += count;
			Packet shards = new Packet();
			AddShards(shards, role, map);
			client.Send(5, 72, shards);
			GiveItem(client, map.ItemID, count);
			Packet left = new Packet();
			left.Add(MergesLeft(role));
			client.Send(6, 49, left);
			reply.Add((byte)1);
			reply.Add((byte)index);
			reply.Add(map.ItemID);
			reply.Add(count);
		}
		client.Send((byte)EPacketFuncType.UI, (byte)EMFUI_INDIANA.UI_INDIANA_MERGE_ITEM, reply);
	}
}
