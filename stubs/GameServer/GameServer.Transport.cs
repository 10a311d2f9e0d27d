// Game server stand-in, main kind 18 (transport, the escort): the role's transports (2-3 type 63: the
// TansportData rows open at its level and not on the road, its teams, the day's runs left), a transport
// started with a team (18-1: on the road for the row's hours and minutes, won when the team's fighting
// power reaches the row's NpcTotalFP) and a finished one's reward taken (18-2, the row's RewardDataAry).
using System;
using System.Collections.Generic;

public partial class GameServer
{
	static readonly bool transportKinds = On(18, 1, StartTransport) && On(18, 2, TransportReward);

	/// <summary> The runs a role may start a day. </summary>
	const byte TransportRuns = 3;

	public partial class RoleState
	{
		public List<TransportTeamData> transports = new List<TransportTeamData>();
		public byte transportRuns = TransportRuns;
	}

	static Dictionary<ushort, TransportData> Transports()
	{
		Dictionary<ushort, TransportData> rows = new Dictionary<ushort, TransportData>();
		foreach (TransportData row in Table<TransportData>("TansportData_C", DataReader.ReadTansportDataArray))
			if (row.available)
				rows[row.Id] = row;
		return rows;
	}

	/// <summary> Transport.GetTransportData: the open rows, the teams, the runs left. </summary>
	static void SendTransports(Client client)
	{
		RoleState role = client.account.role;
		List<ushort> open = new List<ushort>();
		foreach (TransportData row in Transports().Values)
			if (row.OpenLevel <= role.data.level && !role.transports.Exists(t => t.TransportId == row.Id && t.StateId != (byte)ETransportState.GainEnd))
				open.Add(row.Id);
		Packet packet = RoleData(63);
		packet.Add((byte)open.Count);
		foreach (ushort id in open)
			packet.Add(id);
		packet.Add((byte)role.transports.Count);
		foreach (TransportTeamData team in role.transports)
			packet.Add(team);
		packet.Add(role.transportRuns);
		client.Send(2, 3, packet);
	}

	/// <summary>
	/// Transport.Send_Request_Transport: the row, the team's four hero ids (the leader first). 1 on the road;
	/// 4 a row not open to the role, 5 no runs left, 8 a hero of the team already on the road.
	/// </summary>
	static void StartTransport(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		ushort id = packet.Get<ushort>();
		ushort[] team = new ushort[4];
		for (int i = 0; i < team.Length; i++)
			team[i] = packet.Get<ushort>();
		TransportData row;
		byte result = 1;
		if (!Transports().TryGetValue(id, out row) || row.OpenLevel > role.data.level)
			result = 4;
		else if (role.transportRuns == 0)
			result = 5;
		else if (Array.Exists(team, h => h != 0 && role.transports.Exists(t => t.StateId != (byte)ETransportState.GainEnd && Array.IndexOf(t.TeamAry, h) >= 0)))
			result = 8;
		if (result == 1)
		{
			uint power = 0;
			foreach (Hero hero in role.heroes)
				if (Array.IndexOf(team, (ushort)hero.data.npcId) >= 0)
					power += hero.data.Fighting;
			role.transportRuns--;
			role.transports.Add(new TransportTeamData
			{
				Index = (byte)(role.transports.Count + 1), TransportId = id, TeamAry = team,
				FinishTime = DateTime.Now.AddHours(row.TansportHour).AddMinutes(row.TansportMin),
				StateId = (byte)(power >= row.NpcTotalFP ? ETransportState.SuccessNotGain : ETransportState.Fail)
			});
		}
		Packet reply = new Packet();
		reply.Add(result);
		client.Send(18, 1, reply);
		SendTransports(client);
	}

	/// <summary> MTransportData.OnClick_GetReward: the team's index. 1 its row's rewards given (a won run, arrived, not yet taken), else 2. </summary>
	static void TransportReward(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		byte index = packet.Get<byte>();
		int at = role.transports.FindIndex(t => t.Index == index);
		TransportData row;
		bool paid = at >= 0 && role.transports[at].StateId == (byte)ETransportState.SuccessNotGain
			&& role.transports[at].FinishTime <= DateTime.Now && Transports().TryGetValue(role.transports[at].TransportId, out row);
		if (paid)
		{
			TransportTeamData team = role.transports[at];
			team.StateId = (byte)ETransportState.GainEnd;
			role.transports[at] = team;
			foreach (RewardData reward in Transports()[team.TransportId].RewardDataAry)
				if (reward.kind != EReward.None)
					GiveReward(client, reward);
		}
		// The runs first, so the finished list that the reply redraws shows the reward taken.
		SendTransports(client);
		Packet reply = new Packet();
		reply.Add((byte)(paid ? 1 : 2));
		client.Send(18, 2, reply);
	}
}
