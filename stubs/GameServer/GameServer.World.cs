// Game server stand-in, the world map's random events: pushed after login as 2-3 type 62
// (WorldMap.ReceiveProtocol_RandomEventInfo): the daily, chance and timed events in that order, each the
// WorldData id of the first row of that kind (its Type, ERandomEventType) and its end, the end of the current
// hour; 0 when WorldData holds none, or the role has won or ignored it (10-62, 10-63). Challenging one (10-61)
// enters its WorldData row's start stage.
using System;
using System.Collections.Generic;

public partial class GameServer
{
	static readonly bool worldKinds = On(10, 61, EventChallenge) && On(10, 62, EventResult) && On(10, 63, EventIgnore);

	/// <summary> The events each role has won or ignored. </summary>
	static readonly Dictionary<uint, HashSet<ushort>> eventsDone = new Dictionary<uint, HashSet<ushort>>();

	static HashSet<ushort> EventsDone(uint roleId)
	{
		return Entry(eventsDone, roleId, () => new HashSet<ushort>());
	}

	static void SendRandomEvents(Client client)
	{
		DateTime end = DateTime.Today.AddHours(DateTime.Now.Hour + 1);
		Packet packet = RoleData(62);
		foreach (ERandomEventType kind in Enum.GetValues(typeof(ERandomEventType)))
		{
			WorldData row = Array.Find(Table<WorldData>("WorldData_C", DataReader.ReadWorldDataArray), w => w.Type == (ushort)kind);
			bool open = row.ID != 0 && !EventsDone(client.account.roleId).Contains(row.ID);
			packet.Add((ushort)(open ? row.ID : 0));
			packet.Add(open ? end.ToOADate() : 0d);
		}
		client.Send(2, 3, packet);
	}

	/// <summary> An event open to the role (sent by SendRandomEvents) and its start stage. </summary>
	static bool OpenEvent(Client client, ushort id, out StageData stage)
	{
		WorldData row = Array.Find(Table<WorldData>("WorldData_C", DataReader.ReadWorldDataArray), w => w.ID == id && w.Type >= (ushort)ERandomEventType.DailyLimited);
		stage = default(StageData);
		return row.ID != 0 && !EventsDone(client.account.roleId).Contains(id) && StageOf(row.StartStage, out stage);
	}

	/// <summary>
	/// UIWorldRandomEventInfo.SendProtocol_ChallengeEvent: event, helper index, role and hero. An open event whose
	/// stage's energy the role has is entered, the energy taken: 1, no treasure, the damage seeds, the helper
	/// (the role's friend's hero of that id, as WarriorSaveData and its bag, no guild buildings; else none).
	/// Otherwise Error_Battle_ChallengeCountError.
	/// </summary>
	static void EventChallenge(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		StageData stage;
		ushort id = packet.Get<ushort>();
		packet.Get<byte>();
		RoleState helper = RoleOf(packet.Get<uint>());
		byte helperHero = packet.Get<byte>();
		Packet reply = new Packet();
		if (!OpenEvent(client, id, out stage) || role.data.physical < stage.m_Energy)
		{
			reply.Add((byte)EProtocolCode.Error_Battle_ChallengeCountError);
			client.Send(10, 61, reply);
			return;
		}
		role.data.physical -= stage.m_Energy;
		SendRoleValue(client, 12, role.data.physical);
		role.stage = stage.m_ID;
		Hero friend = helper == null ? null : helper.heroes.Find(h => h.data.npcId == helperHero);
		reply.Add((byte)1);
		reply.Add((byte)0);
		reply.Add((ushort)random.Next(100));
		reply.Add((ushort)random.Next(100));
		if (friend != null)
		{
			reply.Add(friend.data);
			reply.Add(friend.bag);
			reply.Add((byte)0);
		}
		client.Send(10, 61, reply);
	}

	/// <summary>
	/// BattleManager_ClientVerify.SendLeaveStage for an event's stage: event, 1 (won) or 2 (lost). A win of the
	/// stage being fought pays its rewards as 10-59 does and ends the event for the role (2-3 type 62 again):
	/// 1, 1, the rewards, no guild or month-card bonus; a loss 1, 0; another event 0.
	/// </summary>
	static void EventResult(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		StageData stage;
		ushort id = packet.Get<ushort>();
		bool won = packet.Get<byte>() == 1;
		Packet reply = new Packet();
		if (!OpenEvent(client, id, out stage) || stage.m_ID != role.stage)
		{
			reply.Add((byte)0);
			client.Send(10, 62, reply);
			return;
		}
		role.stage = 0;
		reply.Add((byte)1);
		reply.Add((byte)(won ? 1 : 0));
		if (won)
		{
			List<RewardData> rewards = PayStage(client, stage);
			EventsDone(client.account.roleId).Add(id);
			SendRandomEvents(client);
			AddRewards(reply, rewards);
			reply.Add((byte)0);
			reply.Add((byte)0);
		}
		client.Send(10, 62, reply);
	}

	/// <summary> UIWorldRandomEventInfo.SendProtocol_IgnoreEvent: event. An open one ends for the role (2-3 type 62 again), 1; else 0. </summary>
	static void EventIgnore(Client client, Packet packet)
	{
		StageData stage;
		ushort id = packet.Get<ushort>();
		bool open = OpenEvent(client, id, out stage);
		if (open)
		{
			EventsDone(client.account.roleId).Add(id);
			SendRandomEvents(client);
		}
		Packet reply = new Packet();
		reply.Add((byte)(open ? 1 : 0));
		client.Send(10, 63, reply);
	}
}
