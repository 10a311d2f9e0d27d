// Game server stand-in, the Bloody Octagon (main 33, EService.BATTLE_Bloody): the world boss of the day, the WorldData
// row of type 5 on weekdays and 6 at the weekend (EWorldMapObjType), its troops the row's StageCount stages from its
// StartStage, three a wave, each with its stage's m_TroopHealthPoints. The fight is open in the server's hour 21
// (as UIBloody_Octagon shows it); an entry hits the chosen troop of the wave with the role's level x 100, after which
// the role regroups for five minutes. The boss's state is the server's, shared by every role, new each day.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
	static readonly bool bloodyKinds = On((byte)EService.BATTLE_Bloody, (byte)EBattle_Bloody.Enter, BloodyEnter)
		&& On((byte)EService.BATTLE_Bloody, (byte)EBattle_Bloody.Other, BloodyOther)
		&& On((byte)EService.BATTLE_Bloody, (byte)EBattle_Bloody.Rank, BloodyRank);

	static readonly TimeSpan BossRegroup = TimeSpan.FromMinutes(5);

	class BossFight
	{
		public DateTime day;
		public WorldData row;
		public byte wave = 1;
		public uint[] left = new uint[3];
		public Dictionary<uint, uint> damage = new Dictionary<uint, uint>();
		public Dictionary<uint, DateTime> nextEntry = new Dictionary<uint, DateTime>();
	}

	static BossFight boss;

	/// <summary> Today's fight, begun at its first wave's full health. </summary>
	static BossFight Boss()
	{
		if (boss != null && boss.day == Now.Date)
			return boss;
		byte type = (byte)(Now.DayOfWeek == DayOfWeek.Saturday || Now.DayOfWeek == DayOfWeek.Sunday ? EWorldMapObjType.WorldBossWeekend : EWorldMapObjType.WorldBossWeekday);
		boss = new BossFight { day = Now.Date, row = Array.Find(Table<WorldData>("WorldData_C", DataReader.ReadWorldDataArray), w => w.Type == type) };
		FillWave(boss);
		return boss;
	}

	static void FillWave(BossFight fight)
	{
		for (int i = 0; i < fight.left.Length; i++)
		{
			StageData stage;
			StageOf((ushort)(fight.row.StartStage + (fight.wave - 1) * 3 + i), out stage);
			fight.left[i] = stage.m_TroopHealthPoints;
		}
	}

	/// <summary> 33-4 type 2 (MBloody_EnemyInfoSystem.ReceiveProtocol_BossData): the wave and its troops' health left. </summary>
	static void SendBossData(Client client, BossFight fight)
	{
		Packet packet = new Packet();
		packet.Add((byte)2);
		packet.Add(fight.wave);
		foreach (uint hp in fight.left)
			packet.Add(hp);
		client.Send(33, 4, packet);
	}

	/// <summary>
	/// UIBloody_Octagon's settings: 1 the battle's live view (on/off): 1, 0 (OK), then, when on, the boss's data
	/// (33-4); 2 the role's next entry: 2 and its year - 2000, month, day, hour, minute, second.
	/// </summary>
	static void BloodyOther(Client client, Packet packet)
	{
		BossFight fight = Boss();
		byte option = packet.Get<byte>();
		Packet reply = new Packet();
		reply.Add(option);
		if (option == 1)
		{
			bool live = packet.Get<byte>() == 1;
			reply.Add((byte)EResult.OK);
			client.Send(33, 3, reply);
			if (live)
				SendBossData(client, fight);
			return;
		}
		DateTime next;
		if (!fight.nextEntry.TryGetValue(client.account.roleId, out next))
			next = Now;
		foreach (int part in new[] { next.Year - 2000, next.Month, next.Day, next.Hour, next.Minute, next.Second })
			reply.Add((byte)part);
		client.Send(33, 3, reply);
	}

	/// <summary>
	/// MBloody_EnemyInfoSystem.SendProtocol_RequestEnterBattle: troop 1-3 of the wave. Outside hour 21: 4; while the
	/// role regroups: 3; a troop beaten (or none): 2. Else 0 (OK), the troop hit, the boss's data and the hit as a
	/// battle message (33-4 type 1: the role's name and its damage); the wave's last troop beaten brings the next wave.
	/// </summary>
	static void BloodyEnter(Client client, Packet packet)
	{
		BossFight fight = Boss();
		RoleState role = client.account.role;
		int troop = packet.Get<byte>() - 1;
		DateTime next;
		Packet reply = new Packet();
		if (Now.Hour != 21)
			reply.Add((byte)4);
		else if (fight.nextEntry.TryGetValue(client.account.roleId, out next) && next > Now)
			reply.Add((byte)3);
		else if (troop < 0 || troop >= fight.left.Length || fight.left[troop] == 0)
			reply.Add((byte)2);
		if (reply.Length > 0)
		{
			client.Send(33, 1, reply);
			return;
		}
		uint hit = Math.Min(fight.left[troop], (uint)role.data.level * 100);
		fight.left[troop] -= hit;
		uint total;
		fight.damage.TryGetValue(client.account.roleId, out total);
		fight.damage[client.account.roleId] = total + hit;
		fight.nextEntry[client.account.roleId] = Now + BossRegroup;
		if (fight.left.All(hp => hp == 0) && fight.wave * 3 < fight.row.StageCount)
		{
			fight.wave++;
			FillWave(fight);
		}
		reply.Add((byte)EResult.OK);
		client.Send(33, 1, reply);
		SendBossData(client, fight);
		Packet message = new Packet();
		message.Add((byte)1);
		message.Add((byte)1);
		message.Add((byte)1);
		message.Add((byte)1);
		message.Add(role.name);
		message.Add(hit);
		client.Send(33, 4, message);
	}

	/// <summary>
	/// MBloody_RankingSystem.SendProtocol_RequestRankingData: the role's place (0 if it has not fought) and damage,
	/// then the roles that have fought today, most damage first: name, damage.
	/// </summary>
	static void BloodyRank(Client client, Packet packet)
	{
		List<KeyValuePair<uint, uint>> ranks = Boss().damage.OrderByDescending(d => d.Value).ToList();
		int place = ranks.FindIndex(d => d.Key == client.account.roleId);
		Packet reply = new Packet();
		reply.Add((ushort)(place + 1));
		reply.Add(place < 0 ? 0u : ranks[place].Value);
		reply.Add((byte)ranks.Count);
		foreach (KeyValuePair<uint, uint> rank in ranks)
		{
			reply.Add(RoleOf(rank.Key).name);
			reply.Add(rank.Value);
		}
		client.Send(33, 5, reply);
	}
}
