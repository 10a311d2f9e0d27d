// Stand-in for the game server (not the real one): the treasure maps' page (UIIndiana, main 6, its subs 49-57 that the
// page and its seeking send, and the shards' 5-72): each role's shards (Bag.IndianaShardBag) sent at login and after a
// change, merging a map from its shards (IndianaMergeData), up to ten merges a day, and seeking a missing shard with
// another role's help, kept as the role's records (the hidden treasure's 6-50), and plundering it from another role that
// holds it (6-53 the holders, 6-51 one fought: the stage 6-58, its end 6-59 taking the shard on a win); no protection bought.
using System;
using System.Collections.Generic;

public static partial class GameServer
{
	static readonly bool indianaKinds = On((byte)EPacketFuncType.UI, (byte)EMFUI_INDIANA.UI_INDIANA_SHOW_INDIANA, IndianaPage)
		&& On((byte)EPacketFuncType.UI, (byte)EMFUI_INDIANA.UI_INDIANA_MERGE_ITEM, MergeMap)
		&& On(6, 56, TreasureHelpers) && On((byte)EProtocol.Plunder, (byte)EPlx.Execute, FindTreasure)
		&& On(6, 53, ShardHolders) && On(6, 51, HuntTarget) && On(6, 59, HuntResult)
		&& On(Message.MsgType.HiddenTreasure, (byte)EProtocol_ShardSub.HiddenTreasureAllRecord, TreasureRecords);

	const byte DailyMerges = 10;

	public partial class RoleState
	{
		/// <summary> The treasure maps' shards held (item id, count), and the merges of the day. </summary>
		public Dictionary<ushort, byte> shards = new Dictionary<ushort, byte>();
		public byte merges;
		public DateTime mergeDay;
		/// <summary> The shard hunted and the helpers offered for it (6-56). </summary>
		public ushort huntShard;
		public List<uint> helpers = new List<uint>();
		/// <summary> The role fought for the hunted shard (6-51), until the stage's end (6-59). </summary>
		public uint huntTarget;
		/// <summary> The role's seeks, the latest first (at most 20, as MIndianaHistory shows), and whether unread. </summary>
		public List<TreasureRecord> treasureRecords = new List<TreasureRecord>();
		public bool recordsUnread;
	}

	public class TreasureRecord
	{
		public ushort shard;
		public bool found;
		public string helper;
		public DateTime time;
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

	/// <summary> UIIndiana's opening (6-52): 1, the protection's seconds left (0), the merges left today, whether the role
	/// has records and unread ones. </summary>
	static void IndianaPage(Client client, Packet packet)
	{
		Packet reply = new Packet();
		reply.Add((byte)1);
		reply.Add(0u);
		reply.Add(MergesLeft(client.account.role));
		reply.Add((byte)(client.account.role.treasureRecords.Count > 0 ? 1 : 0));
		reply.Add((byte)(client.account.role.recordsUnread ? 1 : 0));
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

	/// <summary> MSelectFriendOrFoe.Request_ShowFriend (6-56): the shard sought; the other roles as helpers. </summary>
	static void TreasureHelpers(Client client, Packet packet)
	{
		SendPlayers(client, 56, packet.Get<ushort>(), a => true);
	}

	/// <summary> MSelectFriendOrFoe.Request_ShowFoe (6-53): the shard hunted; the other roles that hold it. </summary>
	static void ShardHolders(Client client, Packet packet)
	{
		ushort shard = packet.Get<ushort>();
		SendPlayers(client, 53, shard, a => a.role.shards.ContainsKey(shard));
	}

	/// <summary> MSelectFriendOrFoe.ReceiveProtocol_PlayerDataPacket (6-56, 6-53): 245 when the shard is held already,
	/// 254 no map has it; 1 and up to ten of the other roles offered: real player, id, name, power (0), gender, three
	/// heroes and levels. </summary>
	static void SendPlayers(Client client, byte sub, ushort shard, Predicate<Account> offered)
	{
		RoleState role = client.account.role;
		Packet reply = new Packet();
		if (role.shards.ContainsKey(shard))
			reply.Add((byte)245);
		else if (!Array.Exists(Table<IndianaMergeData>("IndianaMergeData_C", StructReader.ReadIndianaMergeDataArray), m => Array.Exists(m.materialData, s => s.materialID == shard)))
			reply.Add((byte)254);
		else
		{
			OtherRoles();
			role.huntShard = shard;
			role.helpers = new List<Account>(accounts.Values).FindAll(a => a.role != null && a.roleId != client.account.roleId && offered(a)).ConvertAll(a => a.roleId);
			role.helpers = role.helpers.GetRange(0, Math.Min(10, role.helpers.Count));
			reply.Add((byte)1);
			reply.Add((byte)role.helpers.Count);
			foreach (uint id in role.helpers)
			{
				RoleState helper = RoleOf(id);
				reply.Add((byte)EFriendOrFoePlayerType.RealPlayer);
				reply.Add(id);
				reply.Add(helper.name);
				reply.Add(0u);
				reply.Add((byte)helper.gender);
				for (int i = 0; i < 3; i++)
				{
					reply.Add(i < helper.heroes.Count ? helper.heroes[i].data.npcId : (ushort)0);
					reply.Add(i < helper.heroes.Count ? helper.heroes[i].data.level : (ushort)0);
				}
			}
		}
		client.Send(6, sub, reply);
	}

	/// <summary> The stage of a plunder (EStage.ChipPlunder): the first row of that type. </summary>
	static StageData PlunderStage()
	{
		return Array.Find(Table<StageData>("StageData_C", StructReader.ReadStageDataArray), s => s.m_StageType == (byte)EStage.ChipPlunder);
	}

	/// <summary> MSelectFriendOrFoe.SendProtocol_HuntTarget (6-51): the holder's place (from 1) and id, once (1), the
	/// team. 237 not once (ten plunders are for NPC holders, which the stand-in has none of), 249 not a holder offered
	/// or no longer holding the shard, 239 too little energy (activity 4's cost); 1, 1, then the stage (6-58): its id,
	/// the damage seeds, the holder's first three heroes (another player's, as WarriorSaveData and its bag, none where
	/// it has fewer), no relations or guild buildings. </summary>
	static void HuntTarget(Client client, Packet packet)
	{
		byte place = packet.Get<byte>();
		uint target = packet.Get<uint>();
		byte kind = packet.Get<byte>();
		RoleState role = client.account.role;
		ActivityData? row = ActivityRow(EActivityType.Indiana);
		uint cost = row == null ? 0 : row.Value.ActivityNeed.parameters[1];
		StageData stage = PlunderStage();
		Packet reply = new Packet();
		if (kind != 1)
			reply.Add((byte)237);
		else if (place == 0 || place > role.helpers.Count || role.helpers[place - 1] != target || !RoleOf(target).shards.ContainsKey(role.huntShard) || stage.m_ID == 0)
			reply.Add((byte)249);
		else if (role.data.energy < cost)
			reply.Add((byte)239);
		if (reply.Length > 0)
		{
			client.Send(6, 51, reply);
			return;
		}
		SendRoleValue(client, 60, role.data.energy -= (ushort)cost);
		role.huntTarget = target;
		role.stage = stage.m_ID;
		reply.Add((byte)1);
		reply.Add((byte)1);
		client.Send(6, 51, reply);
		List<Hero> heroes = RoleOf(target).heroes;
		Packet start = new Packet();
		start.Add(stage.m_ID);
		start.Add((ushort)random.Next(100));
		start.Add((ushort)random.Next(100));
		start.Add((byte)1);
		for (int i = 0; i < 3; i++)
		{
			start.Add(i < heroes.Count ? heroes[i].data : new WarriorSaveData { trainningValue = new uint[8], skillLv = new ushort[7], PillsUsed = new byte[15] });
			start.Add(i < heroes.Count ? heroes[i].bag : new WarriorSaveBagData { WarriorBagData = new WarriorBagData[6] });
		}
		for (int i = 0; i < 4; i++)
			start.Add((byte)0);
		client.Send(6, 58, start);
	}

	/// <summary> BattleManager_ClientVerify.SendLeaveStage for the plunder's stage: the stage, 1 won or 2 lost. Another
	/// stage 254; else 1, won, the shard taken from the holder on a win (5-72), the shard, the role's rewards (the shard
	/// when taken, 100 silver), no notice. </summary>
	static void HuntResult(Client client, Packet packet)
	{
		ushort stage = packet.Get<ushort>();
		bool won = packet.Get<byte>() == 1;
		RoleState role = client.account.role;
		Packet reply = new Packet();
		if (stage == 0 || stage != role.stage || role.huntTarget == 0)
		{
			reply.Add((byte)254);
			client.Send(6, 59, reply);
			return;
		}
		RoleState holder = RoleOf(role.huntTarget);
		role.stage = 0;
		role.huntTarget = 0;
		byte held = 0;
		bool taken = won && holder.shards.TryGetValue(role.huntShard, out held);
		if (taken && (holder.shards[role.huntShard] = (byte)(held - 1)) == 0)
			holder.shards.Remove(role.huntShard);
		List<RewardData> rewards = new List<RewardData> { new RewardData(EReward.Money, 0, 100) };
		if (taken)
			rewards.Insert(0, new RewardData(EReward.Item, role.huntShard, 1));
		rewards.ForEach(r => GiveShardOrReward(client, r));
		reply.Add((byte)1);
		reply.Add((byte)(won ? 1 : 0));
		reply.Add((byte)(taken ? 1 : 0));
		reply.Add(role.huntShard);
		reply.Add((byte)1);
		reply.Add((byte)rewards.Count);
		rewards.ForEach(r => reply.Add(r));
		reply.Add((byte)0);
		client.Send(6, 59, reply);
	}

	/// <summary> MIndianaFindTreasure.SendProtocol_FindTreasure (6-57): the helper's place (from 1) and id, once (1). 237 not
	/// once, 249 not a helper offered, 239 too little energy (activity 4's cost); 1, 1, a spare byte, the shard found or
	/// not (one in two), a spare byte, then the role's rewards (the shard when found, 200 silver) and the helper's (100
	/// silver), both given to the role (UIIndianaSingleRunReward adds them up as the role's). </summary>
	static void FindTreasure(Client client, Packet packet)
	{
		byte place = packet.Get<byte>();
		uint helper = packet.Get<uint>();
		byte kind = packet.Get<byte>();
		RoleState role = client.account.role;
		ActivityData? row = ActivityRow(EActivityType.Indiana);
		uint cost = row == null ? 0 : row.Value.ActivityNeed.parameters[1];
		Packet reply = new Packet();
		if (kind != 1)
			reply.Add((byte)237);
		else if (place == 0 || place > role.helpers.Count || role.helpers[place - 1] != helper)
			reply.Add((byte)249);
		else if (role.data.energy < cost)
			reply.Add((byte)239);
		else
		{
			SendRoleValue(client, 60, role.data.energy -= (ushort)cost);
			bool found = random.Next(2) == 0;
			List<RewardData> rewards = new List<RewardData> { new RewardData(EReward.Money, 0, 200) };
			if (found)
				rewards.Insert(0, new RewardData(EReward.Item, role.huntShard, 1));
			RewardData helperReward = new RewardData(EReward.Money, 0, 100);
			role.treasureRecords.Insert(0, new TreasureRecord { shard = role.huntShard, found = found, helper = RoleOf(helper).name, time = Now });
			role.treasureRecords = role.treasureRecords.GetRange(0, Math.Min(20, role.treasureRecords.Count));
			role.recordsUnread = true;
			rewards.ForEach(r => GiveShardOrReward(client, r));
			GiveReward(client, helperReward);
			reply.Add((byte)1);
			reply.Add((byte)1);
			reply.Add((byte)0);
			reply.Add((byte)(found ? 1 : 0));
			reply.Add((byte)0);
			reply.Add((byte)rewards.Count);
			rewards.ForEach(r => reply.Add(r));
			reply.Add((byte)1);
			reply.Add(helperReward);
		}
		client.Send((byte)EProtocol.Plunder, (byte)EPlx.Execute, reply);
	}

	/// <summary> A reward given: a shard to the role's shards (5-72), anything else as GiveReward gives it. </summary>
	static void GiveShardOrReward(Client client, RewardData reward)
	{
		ushort id = (ushort)reward.parameters[0];
		IndianaMergeData map = Array.Find(Table<IndianaMergeData>("IndianaMergeData_C", StructReader.ReadIndianaMergeDataArray), m => Array.Exists(m.materialData, s => s.materialID == id));
		if (reward.kind != EReward.Item || map.ID == 0)
		{
			GiveReward(client, reward);
			return;
		}
		byte held;
		client.account.role.shards.TryGetValue(id, out held);
		client.account.role.shards[id] = (byte)(held + reward.parameters[1]);
		Packet shards = new Packet();
		AddShards(shards, client.account.role, map);
		client.Send(5, 72, shards);
	}

	/// <summary> MIndianaHistory.SendProtocol_GetHistory (6-50): the role's seeks as ReceiveProtocol_HistoryPack reads them
	/// (a seek, done, the shard, its time, the helper, no boss shard, found or not, the role's own, the date), read. </summary>
	static void TreasureRecords(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		Packet reply = new Packet();
		reply.Add((byte)role.treasureRecords.Count);
		foreach (TreasureRecord record in role.treasureRecords)
		{
			reply.Add((byte)EIndianaType.Find);
			reply.Add((byte)1);
			reply.Add(record.shard);
			reply.Add((uint)(record.time - startTime).TotalSeconds);
			reply.Add(record.helper);
			reply.Add((ushort)0);
			reply.Add(0u);
			reply.Add((byte)(record.found ? 1 : 0));
			reply.Add((byte)1);
			foreach (int part in new[] { record.time.Year - 2000, record.time.Month, record.time.Day, record.time.Hour, record.time.Minute, record.time.Second })
				reply.Add((byte)part);
		}
		role.recordsUnread = false;
		client.Send(Message.MsgType.HiddenTreasure, (byte)EProtocol_ShardSub.HiddenTreasureAllRecord, reply);
	}
}
