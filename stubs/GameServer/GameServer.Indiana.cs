// Stand-in for the game server (not the real one): the treasure maps' page (UIIndiana, main 6, its subs 49-57 that the
// page and its seeking send, and the shards' 5-72): each role's shards (Bag.IndianaShardBag) sent at login and after a
// change, merging a map from its shards (IndianaMergeData), up to ten merges a day, and seeking a missing shard with
// another role's help, kept as the role's records (the hidden treasure's 6-50), and plundering it from another role that
// holds it (6-53 the holders, 6-51 one fought: the stage 6-58, its end 6-59 taking the shard on a win by the shard's
// chance, 6-54 the holder fought again after a win that took nothing), or ten times at once (6-51, 6-57 kind 2: VIP 2,
// against a computer holder or a helper); no protection bought.
using System;
using System.Collections.Generic;

public static partial class GameServer
{
	static readonly bool indianaKinds = On((byte)EPacketFuncType.UI, (byte)EMFUI_INDIANA.UI_INDIANA_SHOW_INDIANA, IndianaPage)
		&& On((byte)EPacketFuncType.UI, (byte)EMFUI_INDIANA.UI_INDIANA_MERGE_ITEM, MergeMap)
		&& On(6, 56, TreasureHelpers) && On((byte)EProtocol.Plunder, (byte)EPlx.Execute, FindTreasure)
		&& On(6, 53, ShardHolders) && On(6, 51, HuntTarget) && On(6, 59, HuntResult) && On((byte)ProtoID.Indiana, (byte)IndianaProID.ReFightReq, Refight)
		&& On(Message.MsgType.HiddenTreasure, (byte)EProtocol_ShardSub.HiddenTreasureAllRecord, TreasureRecords);

	const byte DailyMerges = 10;
	/// <summary> MSelectFriendOrFoe's Foe_Push_Num: the holders offered (6-51 refuses a place past it, 253), computer ones
	/// (EFriendOrFoePlayerType.NPC, id 0, any shard, the role's own team) after the roles; its
	/// Indiana_PlayTenTimes_VipLvRequire, the VIP level of ten at once. </summary>
	const int FoePlaces = 4, TenTimesVip = 2;

	public partial class RoleState
	{
		/// <summary> The treasure maps' shards held (item id, count), and the merges of the day. </summary>
		public Dictionary<ushort, byte> shards = new Dictionary<ushort, byte>();
		public byte merges;
		public DateTime mergeDay;
		/// <summary> The shard hunted and the helpers offered for it (6-56). </summary>
		public ushort huntShard;
		public List<uint> helpers = new List<uint>();
		/// <summary> The place (from 1) of the holder fought for the hunted shard (6-51) until the stage's end (6-59), and
		/// kept while it may be fought again (6-54: its last fight won, the shard not taken). </summary>
		public byte huntPlace;
		public bool refight;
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
		SendPlayers(client, 56, packet.Get<ushort>(), a => true, 10);
	}

	/// <summary> MSelectFriendOrFoe.Request_ShowFoe (6-53): the shard hunted; the other roles that hold it. </summary>
	static void ShardHolders(Client client, Packet packet)
	{
		ushort shard = packet.Get<ushort>();
		SendPlayers(client, 53, shard, a => a.role.shards.ContainsKey(shard), FoePlaces);
	}

	/// <summary> MSelectFriendOrFoe.ReceiveProtocol_PlayerDataPacket (6-56, 6-53): 245 when as many of the shard are held as
	/// its map needs (UIIndiana.OnClick_ShardObj offers the seek and the plunder below it), 251 no map has it; 1 and up to
	/// that many of the other roles offered, the holders filled up with computer ones: real player or NPC, id, name (the
	/// client names an NPC), power (0), gender, three heroes and levels. </summary>
	static void SendPlayers(Client client, byte sub, ushort shard, Predicate<Account> offered, int places)
	{
		RoleState role = client.account.role;
		Packet reply = new Packet();
		byte held;
		int need = ShardNeed(shard);
		if (role.shards.TryGetValue(shard, out held) && held >= need)
			reply.Add((byte)245);
		else if (need == 0)
			reply.Add((byte)251);
		else
		{
			OtherRoles();
			role.huntShard = shard;
			role.helpers = new List<Account>(accounts.Values).FindAll(a => a.role != null && a.roleId != client.account.roleId && offered(a)).ConvertAll(a => a.roleId);
			role.helpers = role.helpers.GetRange(0, Math.Min(places, role.helpers.Count));
			while (sub == 53 && role.helpers.Count < places)
				role.helpers.Add(0);
			reply.Add((byte)1);
			reply.Add((byte)role.helpers.Count);
			foreach (uint id in role.helpers)
			{
				RoleState helper = id == 0 ? role : RoleOf(id);
				reply.Add((byte)(id == 0 ? EFriendOrFoePlayerType.NPC : EFriendOrFoePlayerType.RealPlayer));
				reply.Add(id);
				reply.Add(id == 0 ? "" : helper.name);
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

	/// <summary> How many of the shard its map needs (IndianaMergeData's materialData), 0 when no map has it. </summary>
	static int ShardNeed(ushort shard)
	{
		foreach (IndianaMergeData map in Table<IndianaMergeData>("IndianaMergeData_C", StructReader.ReadIndianaMergeDataArray))
			foreach (MaterialData material in map.materialData)
				if (material.materialID == shard)
					return material.num;
		return 0;
	}

	/// <summary> A plunder's or seek's energy: activity 4's cost (MSelectFriendOrFoe.Indiana_PlayOnce_EnergyCost). </summary>
	static uint IndianaCost()
	{
		ActivityData? row = ActivityRow(EActivityType.Indiana);
		return row == null ? 0 : row.Value.ActivityNeed.parameters[1];
	}

	/// <summary> The stage of a plunder (EStage.ChipPlunder): the first row of that type. </summary>
	static StageData PlunderStage()
	{
		return Array.Find(Table<StageData>("StageData_C", StructReader.ReadStageDataArray), s => s.m_StageType == (byte)EStage.ChipPlunder);
	}

	/// <summary> The shard's chance in percent (its item's effects: 2 a plunder's, 3 a seek's; kind against a computer
	/// holder, value against a role), as MSelectFriendOrFoe.Query_ChanceValue shows it. </summary>
	static bool Rolled(ushort shard, int effect, uint holder)
	{
		ItemData item = ItemOf(shard);
		return item != null && random.Next(100) < (holder == 0 ? item.effects[effect].kind : item.effects[effect].value);
	}

	/// <summary> A plunder's or seek's rewards given: the silver, and the hunted shard before it when got. </summary>
	static List<RewardData> ShardRewards(Client client, uint silver, bool got)
	{
		List<RewardData> rewards = new List<RewardData> { new RewardData(EReward.Money, 0, silver) };
		if (got)
			rewards.Insert(0, new RewardData(EReward.Item, client.account.role.huntShard, 1));
		rewards.ForEach(r => GiveShardOrReward(client, r));
		return rewards;
	}

	/// <summary> Ten at once (kind 2), as MIndianaReward.ReceiveProtocol_DisplayReward reads it after 1, 2: up to ten
	/// rounds, each for one's energy, until the shard is got or the energy spent; whether got (the count and the flag),
	/// then each round's rewards. </summary>
	static void TenRounds(Client client, Packet reply, uint cost, Func<bool> roll, uint silver)
	{
		RoleState role = client.account.role;
		List<List<RewardData>> rounds = new List<List<RewardData>>();
		bool got = false;
		while (rounds.Count < 10 && !got && role.data.energy >= cost)
		{
			role.data.energy -= (ushort)cost;
			rounds.Add(ShardRewards(client, silver, got = roll()));
		}
		SendRoleValue(client, 60, role.data.energy);
		reply.Add((byte)1);
		reply.Add((byte)2);
		reply.Add((byte)(got ? 1 : 0));
		reply.Add((byte)(got ? 1 : 0));
		reply.Add((byte)rounds.Count);
		foreach (List<RewardData> rewards in rounds)
		{
			reply.Add((byte)rewards.Count);
			rewards.ForEach(r => reply.Add(r));
		}
	}

	/// <summary> MSelectFriendOrFoe.SendProtocol_HuntTarget (6-51): the holder's place (from 1) and id, once (1) or ten
	/// times (2), the team. 231 another kind, 254/253 no such place, 247 not the id offered there, 232 ten below VIP 2,
	/// 233 ten against a role, 237 a role's last shard (or none), 236 too little energy (activity 4's cost); ten: the
	/// rounds against the computer holder, 100 silver each; once: 1, 1, then the stage (6-58): its id, the damage
	/// seeds, the holder's first three heroes (another player's, as WarriorSaveData and its bag, none where it has fewer;
	/// a computer holder's the role's own), no relations or guild buildings. </summary>
	static void HuntTarget(Client client, Packet packet)
	{
		byte place = packet.Get<byte>();
		uint target = packet.Get<uint>();
		byte kind = packet.Get<byte>();
		RoleState role = client.account.role;
		uint cost = IndianaCost();
		StageData stage = PlunderStage();
		byte held = 0;
		Packet reply = new Packet();
		if (kind != 1 && kind != 2)
			reply.Add((byte)231);
		else if (place == 0)
			reply.Add((byte)254);
		else if (place > role.helpers.Count)
			reply.Add((byte)253);
		else if (role.helpers[place - 1] != target)
			reply.Add((byte)247);
		else if (kind == 2 && role.data.vip < TenTimesVip)
			reply.Add((byte)232);
		else if (kind == 2 && target != 0)
			reply.Add((byte)233);
		else if (target != 0 && (!RoleOf(target).shards.TryGetValue(role.huntShard, out held) || held < 2))
			reply.Add((byte)237);
		else if (role.data.energy < cost)
			reply.Add((byte)236);
		else if (stage.m_ID == 0)
			reply.Add((byte)228);
		else if (kind == 2)
			TenRounds(client, reply, cost, () => Rolled(role.huntShard, 2, 0), 100);
		if (reply.Length > 0)
		{
			client.Send(6, 51, reply);
			return;
		}
		SendRoleValue(client, 60, role.data.energy -= (ushort)cost);
		role.huntPlace = place;
		role.refight = false;
		role.stage = stage.m_ID;
		reply.Add((byte)1);
		reply.Add((byte)1);
		client.Send(6, 51, reply);
		List<Hero> heroes = (target == 0 ? role : RoleOf(target)).heroes;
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
	/// stage, or none paid for, 240. </summary>
	static void HuntResult(Client client, Packet packet)
	{
		ushort stage = packet.Get<ushort>();
		bool won = packet.Get<byte>() == 1;
		RoleState role = client.account.role;
		if (stage == 0 || stage != role.stage || role.huntPlace == 0)
		{
			Packet reply = new Packet();
			reply.Add((byte)240);
			client.Send(6, 59, reply);
			return;
		}
		role.stage = 0;
		Plundered(client, won);
	}

	/// <summary> UIIndianaSingleRunReward.SendProtocol_ReHunt (6-54, nothing more): the holder of the last fight fought
	/// again, without a stage. 251 its last fight not won or the shard taken, 250 too little energy; 1, then the result
	/// (6-59): the team just beaten, unchanged, beaten again. </summary>
	static void Refight(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		uint cost = IndianaCost();
		bool again = role.refight && role.huntPlace > 0 && role.huntPlace <= role.helpers.Count && role.data.energy >= cost;
		Packet reply = new Packet();
		reply.Add((byte)(again ? 1 : role.refight ? 250 : 251));
		if (again)
			SendRoleValue(client, 60, role.data.energy -= (ushort)cost);
		client.Send((byte)ProtoID.Indiana, (byte)IndianaProID.ReFightReq, reply);
		if (again)
			Plundered(client, true);
	}

	/// <summary> A plunder's result (6-59) as UIIndianaSingleRunReward.ReceiveProtocol_HuntTargetResult reads it: 1, won,
	/// the shard taken or not (on a win, by its chance, never a role's last), the shard, the role's rewards (the shard
	/// when taken, 100 silver), whether it may fight again (1; 2 the holder has no shard to spare, 4 taken). </summary>
	static void Plundered(Client client, bool won)
	{
		RoleState role = client.account.role;
		uint target = role.helpers[role.huntPlace - 1];
		RoleState holder = target == 0 ? null : RoleOf(target);
		byte held = 0;
		bool spare = holder == null || holder.shards.TryGetValue(role.huntShard, out held) && held > 1;
		bool taken = won && spare && Rolled(role.huntShard, 2, target);
		if (taken && holder != null)
			holder.shards[role.huntShard] = (byte)(held - 1);
		List<RewardData> rewards = ShardRewards(client, 100, taken);
		role.refight = won && !taken;
		if (!role.refight)
			role.huntPlace = 0;
		Packet reply = new Packet();
		reply.Add((byte)1);
		reply.Add((byte)(won ? 1 : 0));
		reply.Add((byte)(taken ? 1 : 0));
		reply.Add(role.huntShard);
		reply.Add((byte)1);
		reply.Add((byte)rewards.Count);
		rewards.ForEach(r => reply.Add(r));
		reply.Add((byte)(taken ? 4 : holder != null && held < 2 ? 2 : 1));
		client.Send(6, 59, reply);
	}

	/// <summary> MIndianaFindTreasure.SendProtocol_FindTreasure (6-57): the helper's place (from 1) and id, once (1) or ten
	/// times (2). 237 another kind, 255/254 no such place, 249 not the helper offered, 238 ten below VIP 2, 239 too little
	/// energy (activity 4's cost); once: 1, 1, a spare byte, the shard found or not (its chance), a spare byte, then the
	/// role's rewards (the shard when found, 200 silver) and the helper's (100 silver), both given to the role
	/// (UIIndianaSingleRunReward adds them up as the role's); ten: the rounds, 200 silver each. Each seek is recorded. </summary>
	static void FindTreasure(Client client, Packet packet)
	{
		byte place = packet.Get<byte>();
		uint helper = packet.Get<uint>();
		byte kind = packet.Get<byte>();
		RoleState role = client.account.role;
		uint cost = IndianaCost();
		Func<bool> seek = () =>
		{
			bool found = Rolled(role.huntShard, 3, helper);
			role.treasureRecords.Insert(0, new TreasureRecord { shard = role.huntShard, found = found, helper = RoleOf(helper).name, time = Now });
			role.treasureRecords = role.treasureRecords.GetRange(0, Math.Min(20, role.treasureRecords.Count));
			role.recordsUnread = true;
			return found;
		};
		Packet reply = new Packet();
		if (kind != 1 && kind != 2)
			reply.Add((byte)237);
		else if (place == 0)
			reply.Add((byte)255);
		else if (place > role.helpers.Count)
			reply.Add((byte)254);
		else if (role.helpers[place - 1] != helper)
			reply.Add((byte)249);
		else if (kind == 2 && role.data.vip < TenTimesVip)
			reply.Add((byte)238);
		else if (role.data.energy < cost)
			reply.Add((byte)239);
		else if (kind == 2)
			TenRounds(client, reply, cost, seek, 200);
		else
		{
			SendRoleValue(client, 60, role.data.energy -= (ushort)cost);
			bool found = seek();
			List<RewardData> rewards = ShardRewards(client, 200, found);
			RewardData helperReward = new RewardData(EReward.Money, 0, 100);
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
