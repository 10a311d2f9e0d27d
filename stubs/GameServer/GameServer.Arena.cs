// Game server stand-in, main kind 31 (arena): a role's rank and team in each arena (31-6; kind 1, its first three), its opponents
// (31-4, three: the computer's ranks past the ladder's roles fill them up), the PVP shop (31-5), a challenge (31-1) and its result (31-2), and UIArena's purchases (5-90, answered on 31-3). Each arena (1 to 3: 3, 6 and 9
// heroes a side) is a ladder of roles: the stand-in's own roles Azure and Crane first, then each role in
// the order it first asks; a won challenge of a better-ranked role swaps the two. A challenge takes one of
// the day's tries (VipData.PVPExtraCount for the role's VIP level, counted as the activity's times, 20-59).
using System;
using System.Collections.Generic;

public partial class GameServer
{
	static readonly bool arenaKinds = On(31, 6, ArenaRank) && On(31, 4, (c, p) => SendOpponents(c, p.Get<byte>()))
		&& On(31, 5, PVPShop) && On(31, 1, ArenaChallenge) && On(31, 2, ArenaResult);

	/// <summary> The ladders of arenas 1 to 3 (index 0 unused), best rank first. </summary>
	static readonly List<uint>[] ladders = new List<uint>[4];
	/// <summary> A role's last challenge in each arena, and the opponent being fought. </summary>
	static readonly Dictionary<uint, DateTime[]> lastChallenges = new Dictionary<uint, DateTime[]>();
	static readonly Dictionary<uint, uint> fighting = new Dictionary<uint, uint>();
	/// <summary> A role's last change of opponents in each arena, and the opponents it was given. </summary>
	static readonly Dictionary<uint, DateTime[]> lastResets = new Dictionary<uint, DateTime[]>();
	static readonly Dictionary<uint, List<uint>[]> picked = new Dictionary<uint, List<uint>[]>();

	/// <summary> The stand-in's grown fighter, the account "fighter" (password 123456): level 32, past the first stage,
	/// the first three heroes (the three-hero arena and the transport open), one treasure map's three shards and one of
	/// another's two (UIIndiana), three first-tier gems in one stack (UIEquipGem: one set, two to upgrade it); made
	/// once, before the first login. </summary>
	static void Fighter()
	{
		StageData first;
		if (accounts.ContainsKey("fighter") || !StageOf(102, out first))
			return;
		RoleState role = Grown("fighter", 9202, "鐵拳", 32);
		foreach (HeroData hero in Table<HeroData>("HeroData_C", DataReader.ReadHeroDataArray))
			if (role.heroes.Count < 3 && !role.heroes.Exists(h => h.data.npcId == hero.ID))
				role.heroes.Add(NewHero(hero));
		// Its three heroes its stage team (a plunder's stage fields it, EStage.ChipPlunder).
		for (int i = 0; i < role.heroes.Count; i++)
			role.deploy.teamInfo[0].HeroIDAy[i] = role.heroes[i].data.npcId;
		foreach (ushort shard in new ushort[] { 46001, 46002, 46003, 46011 })
			role.shards[shard] = 1;
		Stack(role, 41101, 3);
	}

	static List<uint> Ladder(byte arena, uint roleId)
	{
		OtherRoles();
		List<uint> ladder = ladders[arena] ?? (ladders[arena] = new List<uint> { AzureId, CraneId });
		if (!ladder.Contains(roleId))
			ladder.Add(roleId);
		return ladder;
	}

	static RoleState RoleOf(uint roleId)
	{
		foreach (Account account in accounts.Values)
			if (account.roleId == roleId)
				return account.role;
		return null;
	}

	/// <summary> The opponents the role was last given, else the three roles ranked just above it, or just below it at the top;
	/// up to three with the computer's ranks past the ladder's roles. </summary>
	static List<uint> Opponents(byte arena, uint roleId)
	{
		List<uint> ladder = Ladder(arena, roleId);
		List<uint>[] given;
		List<uint> opponents;
		if (picked.TryGetValue(roleId, out given) && given[arena] != null)
			opponents = new List<uint>(given[arena]);
		else
		{
			int rank = ladder.IndexOf(roleId);
			opponents = ladder.GetRange(Math.Max(0, rank - 3), Math.Min(3, rank));
			for (int i = rank + 1; opponents.Count < 3 && i < ladder.Count; i++)
				opponents.Add(ladder[i]);
		}
		for (uint rank = (uint)ladder.Count + 1; opponents.Count < 3; rank++)
			opponents.Add(ComputerIds + rank);
		return opponents;
	}

	/// <summary> The ranks past the ladder's roles are the computer's, each an id of ComputerIds and its rank; CArenaData reads
	/// them as team kind 0 (an NPC, named by its rank, Function.GetArenaName). </summary>
	const uint ComputerIds = 0xC0000000;

	/// <summary> The computer's fighter: NpcData's first row that grows, at its NpcGrowData's top level (BattleManager's
	/// Arena_NPC creates it only at a level that its grow rows hold). </summary>
	static NpcData ComputerNpc(out byte level)
	{
		NpcGrowData[] grows = Table<NpcGrowData>("NpcGrowData_C", DataReader.ReadNpcGrowDataArray);
		NpcData npc = Array.Find(Table<NpcData>("NpcData_C", DataReader.ReadNpcDataArray), n => n.available && Array.Exists(grows, g => g.ID == n.grow));
		level = 0;
		foreach (NpcGrowData grow in grows)
			if (grow.ID == npc.grow)
				level = Math.Max(level, grow.Level);
		return npc;
	}

	/// <summary> The role's heroes that fight in the arena: the team it set (8-31), else its first 3, 6 or 9. </summary>
	static List<Hero> ArenaTeam(RoleState role, byte arena)
	{
		List<Hero> team;
		if (role.arenaTeams.TryGetValue(arena, out team))
			return team;
		return role.heroes.GetRange(0, Math.Min(role.heroes.Count, arena * 3));
	}

	/// <summary>
	/// CArenaData.SendProtocol_31_006: arena, kind. The client sends one packet that grows by a pair for
	/// each arena, so the last pair is the one asked. Answered as board PvpTeam: the arena, its
	/// SArenaRankData (rank, last challenge, last reset, the team's hero ids); kind 1 (UIArena_Pool) as ArenaPool.
	/// </summary>
	static void ArenaRank(Client client, Packet packet)
	{
		byte arena = 0, kind = 0;
		while (packet.Length >= 2)
		{
			arena = packet.Get<byte>();
			kind = packet.Get<byte>();
		}
		if (arena < 1 || arena > 3)
			return;
		if (kind == 1)
		{
			ArenaPool(client, arena);
			return;
		}
		uint roleId = client.account.roleId;
		ushort rank = (ushort)(Ladder(arena, roleId).IndexOf(roleId) + 1);
		Packet reply = new Packet();
		reply.Add(arena);
		reply.Add((byte)EArenaTeamIndex.PvpTeam);
		reply.Add(rank);
		reply.Add(rank);
		DateTime last = LastChallenges(roleId)[arena];
		foreach (DateTime time in new[] { last, Entry(lastResets, roleId, () => new DateTime[4])[arena] })
			foreach (int part in new[] { time.Year - 2000, time.Month, time.Day, time.Hour, time.Minute, time.Second })
				reply.Add((byte)Math.Max(0, part));
		List<Hero> team = ArenaTeam(client.account.role, arena);
		for (int i = 0; i < 9; i++)
			reply.Add((ushort)(i < team.Count ? team[i].data.npcId : 0));
		client.Send(31, 6, reply);
	}

	/// <summary> UIArena_Pool.ProtocolBack_31_006, board MainTeam: the arena's first three roles (the asking role isn't put on it), each a role (1) with its
	/// team's leading hero (id, star), its name and level. </summary>
	static void ArenaPool(Client client, byte arena)
	{
		OtherRoles();
		List<uint> ladder = ladders[arena] ?? new List<uint> { AzureId, CraneId };
		List<uint> first = ladder.GetRange(0, Math.Min(3, ladder.Count));
		Packet reply = new Packet();
		reply.Add(arena);
		reply.Add((byte)EArenaTeamIndex.MainTeam);
		reply.Add((byte)first.Count);
		foreach (uint id in first)
		{
			RoleState role = RoleOf(id);
			List<Hero> team = ArenaTeam(role, arena);
			reply.Add((byte)1);
			reply.Add((ushort)(team.Count > 0 ? team[0].data.npcId : 0));
			reply.Add((byte)(team.Count > 0 ? team[0].data.star : 0));
			reply.Add(role.name);
			reply.Add(role.data.level);
		}
		client.Send(31, 6, reply);
	}

	/// <summary> A role's head (HeadData's id, as UIHeroFrame.SetFriendIcon reads it): the one it chose, else its gender's first
	/// row of type 3 (Option 2 a boy's, 1 a girl's, as UISystem.CreateIconComponent offers them). </summary>
	static byte Head(RoleState role)
	{
		if (role.data.iconID != 0)
			return role.data.iconID;
		foreach (HeadIconDataType head in Table<HeadIconDataType>("HeadData_C", DataReader.ReadHeadIconDataTypeArray))
			if (head.Type == 3 && head.Option == (role.gender == EGender.Boy ? 2 : 1))
				return head.ID;
		return 0;
	}

	static DateTime[] LastChallenges(uint roleId)
	{
		return Entry(lastChallenges, roleId, () => new DateTime[4]);
	}

	/// <summary> CArenaData.SendProtocol_31_004: arena. Success, the arena, and each opponent: a role (1), its rank, fire, name, head, level;
	/// or the computer (0), its rank, no fire, the NPC and its head, its level. </summary>
	static void SendOpponents(Client client, byte arena)
	{
		Packet reply = new Packet();
		if (arena < 1 || arena > 3)
		{
			reply.Add((byte)EMsgKind.FAIL);
			reply.Add(arena);
			client.Send(31, 4, reply);
			return;
		}
		List<uint> ladder = Ladder(arena, client.account.roleId);
		List<uint> opponents = Opponents(arena, client.account.roleId);
		reply.Add((byte)EMsgKind.SUCCESS);
		reply.Add(arena);
		reply.Add((byte)opponents.Count);
		foreach (uint id in opponents)
		{
			if (id > ComputerIds)
			{
				byte level;
				NpcData npc = ComputerNpc(out level);
				reply.Add((byte)0);
				reply.Add((ushort)(id - ComputerIds));
				reply.Add(0u);
				reply.Add(npc.Id);
				reply.Add(npc.icon);
				reply.Add((ushort)level);
				continue;
			}
			RoleState role = RoleOf(id);
			uint fire = 0;
			foreach (Hero hero in ArenaTeam(role, arena))
				fire += hero.data.Fighting;
			reply.Add((byte)1);
			reply.Add((ushort)(ladder.IndexOf(id) + 1));
			reply.Add(fire);
			reply.Add(role.name);
			reply.Add(Head(role));
			reply.Add(role.data.level);
		}
		client.Send(31, 4, reply);
	}

	/// <summary>
	/// UIArena's purchases (5-90, false for another sale): an arena's tries refilled (ArenaKind3/6/9ResetTimes, up to the
	/// sale's buyLimit a day), its challenge cooldown cleared (ArenaResetCDTime) or its opponents changed (ArenaSilverReset:
	/// up to three other roles of its ladder at random), the last two with the arena. Answered on 5-90, then 31-3 as
	/// ProtocolController.Protocol_031_003 reads it: the kind (Success with a byte before the result, Arena_Reset_CD,
	/// Arena_Exchange_Enemy) and SUCCESS.
	/// </summary>
	static bool ArenaSale(Client client, EUISell id, uint total, Packet packet)
	{
		int refill = Array.IndexOf(new[] { EUISell.ArenaKind3ResetTimes, EUISell.ArenaKind6ResetTimes, EUISell.ArenaKind9ResetTimes }, id);
		if (refill < 0 && id != EUISell.ArenaResetCDTime && id != EUISell.ArenaSilverReset)
			return false;
		byte arena = refill >= 0 ? (byte)(refill + 1) : (byte)packet.Get<uint>();
		RoleState role = client.account.role;
		uint roleId = client.account.roleId;
		MallRecords records = Records(role);
		UISellData sell = sellTable[id];
		bool cash = sell.currency == ECurrency.Cash;
		byte result = arena < 1 || arena > 3 ? (byte)0 : total != SellPrice(sell, records.Bought(id), 1) ? (byte)9
			: sell.buyLimit != 0 && records.Bought(id) >= sell.buyLimit ? (byte)5
			: cash && role.data.cash < total ? (byte)2 : !cash && role.data.money < total ? (byte)3 : (byte)1;
		if (result == 1)
		{
			records.sold[id] = (byte)(records.Bought(id) + 1);
			Pay(client, cash, total);
		}
		SendSold(client, result, id, total);
		if (result != 1)
			return true;
		Packet reply = new Packet();
		if (refill >= 0)
		{
			ArenaTimes(roleId)[(int)EActivityType.Arena3 + refill - 1] = 0;
			reply.Add((byte)EProtocolCode.Success);
			reply.Add(arena);
		}
		else if (id == EUISell.ArenaResetCDTime)
		{
			LastChallenges(roleId)[arena] = DateTime.MinValue;
			reply.Add((byte)EProtocolCode.Arena_Reset_CD);
		}
		else
		{
			List<uint> others = Ladder(arena, roleId).FindAll(other => other != roleId);
			List<uint> given = new List<uint>();
			while (given.Count < 3 && others.Count > 0)
			{
				int pick = random.Next(others.Count);
				given.Add(others[pick]);
				others.RemoveAt(pick);
			}
			Entry(picked, roleId, () => new List<uint>[4])[arena] = given;
			Entry(lastResets, roleId, () => new DateTime[4])[arena] = DateTime.Now;
			reply.Add((byte)EProtocolCode.Arena_Exchange_Enemy);
		}
		reply.Add((byte)EMsgKind.SUCCESS);
		client.Send(31, 3, reply);
		return true;
	}

	/// <summary> Mall's PVP shop: the mall's arena-coin goods (none here) and the seconds to the next refresh. </summary>
	static void PVPShop(Client client, Packet packet)
	{
		Packet reply = new Packet();
		reply.Add((byte)0);
		reply.Add((int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds);
		client.Send(31, 5, reply);
	}

	/// <summary>
	/// MCompetitor.Click_Challenge: arena, opponent (1-based, as 31-4 listed them). With a try left the
	/// fight is granted (the damage seeds, the arena, the opponent's heroes as WarriorAttr, no guild
	/// buildings) and the try counted (20-59); else Error_Battle_ChallengeCountError, or
	/// Error_Battle_ChallengeRankError for an arena or opponent that isn't there.
	/// </summary>
	static void ArenaChallenge(Client client, Packet packet)
	{
		byte arena = packet.Get<byte>(), slot = packet.Get<byte>();
		RoleState role = client.account.role;
		byte type = (byte)(EActivityType.Arena3 + arena - 1);
		byte tries = 0;
		foreach (VipData vip in Table<VipData>("VipData_C", StructReader.ReadVipDataArray))
			if (vip.Id == role.data.vip)
				tries = vip.PVPExtraCount;
		Packet reply = new Packet();
		List<uint> opponents = arena >= 1 && arena <= 3 ? Opponents(arena, client.account.roleId) : new List<uint>();
		if (slot < 1 || slot > opponents.Count)
			reply.Add((byte)EProtocolCode.Error_Battle_ChallengeRankError);
		else if (ArenaTimes(client.account.roleId)[type - 1] >= tries)
			reply.Add((byte)EProtocolCode.Error_Battle_ChallengeCountError);
		if (reply.Length > 0)
		{
			client.Send(31, 1, reply);
			return;
		}
		uint opponent = opponents[slot - 1];
		fighting[client.account.roleId] = opponent;
		LastChallenges(client.account.roleId)[arena] = DateTime.Now;
		reply.Add((byte)EProtocolCode.Success);
		reply.Add((ushort)random.Next(100));
		reply.Add((ushort)random.Next(100));
		reply.Add(arena);
		reply.Add((byte)1);
		if (opponent > ComputerIds)
		{
			// The computer's team (BattleManager.SetArenaData's Arena_NPC): one NPC for each hero of the arena.
			byte level;
			NpcData npc = ComputerNpc(out level);
			reply.Add((byte)0);
			reply.Add((byte)(arena * 3));
			for (int i = 0; i < arena * 3; i++)
			{
				reply.Add(npc.Id);
				reply.Add((ushort)level);
			}
		}
		else
		{
			List<Hero> heroes = ArenaTeam(RoleOf(opponent), arena);
			reply.Add((byte)1);
			reply.Add((byte)heroes.Count);
			foreach (Hero hero in heroes)
				reply.Add(new WarriorAttr { Self = hero.data, Equips = hero.bag });
			reply.Add((byte)0);
		}
		client.Send(31, 1, reply);
		Packet times = new Packet();
		times.Add(type);
		times.Add(++ArenaTimes(client.account.roleId)[type - 1]);
		client.Send(20, 59, times);
	}

	static readonly Dictionary<uint, byte[]> arenaTimes = new Dictionary<uint, byte[]>();

	/// <summary> The role's times of each activity today, by activity type less one. </summary>
	static byte[] ArenaTimes(uint roleId)
	{
		return Entry(arenaTimes, roleId, () => new byte[50]);
	}

	/// <summary>
	/// BattleManager_ClientVerify.SendLeaveStage: arena, 1 won or 0 lost. A win over a better-ranked
	/// opponent takes its rank; a win is paid from PVPRewardData's row for the arena (its ArenaMode, 1 to 3) and new rank:
	/// its silver, cash and arena coins as the items that show them (RewardData.itemId), one for each of
	/// UIArena_Award's three boxes, each credited to the role (3-0: money 5, cash 7, arena coins 69). Answered with the arena, the rank, the
	/// rewards (none for a loss) and the opponent.
	/// </summary>
	static void ArenaResult(Client client, Packet packet)
	{
		byte arena = packet.Get<byte>();
		bool won = packet.Get<byte>() == 1;
		uint roleId = client.account.roleId, opponent;
		if (arena < 1 || arena > 3 || !fighting.TryGetValue(roleId, out opponent))
			return;
		fighting.Remove(roleId);
		List<uint> ladder = Ladder(arena, roleId);
		int mine = ladder.IndexOf(roleId), theirs = ladder.IndexOf(opponent);
		if (won && theirs >= 0 && theirs < mine)
		{
			ladder[theirs] = roleId;
			ladder[mine] = opponent;
		}
		ushort rank = (ushort)(ladder.IndexOf(roleId) + 1);
		List<RewardData> rewards = new List<RewardData>();
		foreach (ArenaRewardData row in Table<ArenaRewardData>("PVPRewardData_C", StructReader.ReadArenaRewardDataArray))
			if (won && row.ArenaMode == arena && rank >= row.RankOn && rank <= row.RankDown)
			{
				rewards.Add(new RewardData { kind = EReward.Money, parameters = new uint[] { 0, row.SilverCount } });
				rewards.Add(new RewardData { kind = EReward.Cash, parameters = new uint[] { 0, row.CashCount } });
				rewards.Add(new RewardData { kind = EReward.PVPMoney, parameters = new uint[] { 0, row.ArenaCoinCount } });
				AddMoney(client, row.SilverCount);
				client.account.role.data.HandselCash += row.CashCount;
				SendCash(client);
				SendRoleValue(client, 69, client.account.role.data.m_Arenacoin += row.ArenaCoinCount);
			}
		Packet reply = new Packet();
		reply.Add(arena);
		reply.Add(rank);
		reply.Add((byte)rewards.Count);
		foreach (RewardData reward in rewards)
		{
			reply.Add(reward.itemId);
			reply.Add((byte)Math.Min(255, reward.parameters[1]));
		}
		reply.Add(opponent);
		client.Send(31, 2, reply);
	}
}
