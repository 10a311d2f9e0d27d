// Game server stand-in, main kind 4 (zones), the city's part: entering the city (4-1), its scene loaded (4-11),
// with the roles there shown (4-0 type 2, 4-3 to those already in), a role's moves (4-2) passed to the others, and
// leaving it (10-14, ProtocolIndex.LeaveTown: back to the town through 4-1's zone 0, 4-4 to the others), and its
// lines listed (4-9).
// The city is the stage Consts.CITY_PUZZLE_ID, in lines (分流) of its own; the stand-in's two roles stand in it.
using System.Collections.Generic;

public partial class GameServer
{
	public partial class RoleState
	{
		/// <summary> The city's line the role is in (0: not in the city), and where it stands there. </summary>
		public ushort cityLine;
		public HEVector3 position = new HEVector3(0, 0, 0);
	}

	/// <summary> The city's speed of a role, in hundredths of a unit a second. </summary>
	const ushort CityMoveSpeed = 500;

	static readonly bool cityKinds = On((byte)EPacketReceiver.StageBasic, (byte)EStageBasic.EnterNewStage, EnterCity)
		&& On(4, 11, CityLoaded) && On((byte)ProtocolIndex.PlayerMove.Main, ProtocolIndex.PlayerMove.Sub, CityMove)
		&& On(ProtocolIndex.LeaveTown.Main, ProtocolIndex.LeaveTown.Sub, LeaveCity) && On(4, 9, CityLines);

	/// <summary> The city's lines, as many as the client's line list (MBypass) counts. </summary>
	const ushort CityLineCount = 20;

	/// <summary>
	/// Role.SendToEnterCity: 2, the line asked for (0: any). 1, the city's stage, the line, no teleport; 3 for a
	/// role below the city's level.
	/// </summary>
	static void EnterCity(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		packet.Get<ushort>();
		ushort line = packet.Get<ushort>();
		StageData city;
		Packet reply = new Packet();
		if (!StageOf(Consts.CITY_PUZZLE_ID, out city) || role.data.level < city.m_LevelOfEnter)
		{
			reply.Add((byte)3);
			client.Send((byte)EPacketReceiver.StageBasic, (byte)EStageBasic.EnterNewStage, reply);
			return;
		}
		role.cityLine = line == 0 ? (ushort)1 : line;
		role.position = new HEVector3(0, 0, 0);
		reply.Add((byte)1);
		reply.Add(city.m_ID);
		reply.Add(role.cityLine);
		reply.Add((ushort)0);
		client.Send((byte)EPacketReceiver.StageBasic, (byte)EStageBasic.EnterNewStage, reply);
	}

	/// <summary> The city's scene loaded (BattleManager_ServerVerify.LoadStageFinish): the roles in its line, the role first. </summary>
	static void CityLoaded(Client client, Packet packet)
	{
		Account me = client.account;
		if (me.role.cityLine == 0)
			return;
		OtherRoles();
		List<Account> here = new List<Account> { me };
		foreach (Account account in accounts.Values)
		{
			bool stands = account.roleId == AzureId || account.roleId == CraneId;
			Client other = Online(account.roleId);
			if (account != me && (stands && me.role.cityLine == 1 || other != null && account.role.cityLine == me.role.cityLine))
				here.Add(account);
		}
		Packet roles = new Packet();
		roles.Add((byte)2);
		roles.Add((ushort)here.Count);
		foreach (Account account in here)
			AddCityRole(roles, account);
		client.Send(4, 0, roles);
		Packet phase = new Packet();
		phase.Add((byte)4);
		phase.Add((ushort)1);
		phase.Add((byte)1);
		phase.Add("");
		client.Send(4, 0, phase);
		Packet appear = new Packet();
		AddCityRole(appear, me);
		ToCity(me, 3, appear);
	}

	/// <summary> RoleAction_PlayerMove in the city: the role and where it goes, passed to the others in its line. </summary>
	static void CityMove(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		if (packet.Get<uint>() != client.account.roleId || role.cityLine == 0)
			return;
		role.position = packet.Get<HEVector3>();
		Packet move = new Packet();
		move.Add(client.account.roleId);
		move.Add(role.position);
		ToCity(client.account, 2, move);
	}

	/// <summary>
	/// BattleManager_ServerVerify.LeaveStage in the city (0, 0): 1, then zone 0 (4-1), which takes the client back to
	/// the town, and the role gone (4-4) for the others; 0 for a role not in the city.
	/// </summary>
	static void LeaveCity(Client client, Packet packet)
	{
		Account me = client.account;
		Packet reply = new Packet();
		reply.Add((byte)(me.role.cityLine == 0 ? 0 : 1));
		client.Send(ProtocolIndex.LeaveTown.Main, ProtocolIndex.LeaveTown.Sub, reply);
		if (me.role.cityLine == 0)
			return;
		Packet gone = new Packet();
		gone.Add(me.roleId);
		gone.Add((byte)EObjectDisappear.Immediate);
		ToCity(me, 4, gone);
		me.role.cityLine = 0;
		Packet town = new Packet();
		town.Add((byte)1);
		town.Add((ushort)0);
		town.Add((ushort)0);
		town.Add((ushort)0);
		client.Send((byte)EPacketReceiver.StageBasic, (byte)EStageBasic.EnterNewStage, town);
	}

	/// <summary>
	/// MBypass.SendGetBypass (4-9): the stage asked, the city's lines, and each line's light: 1 where roles stand (the
	/// stand-in's two in the first, the roles online in theirs), 0 where none does.
	/// </summary>
	static void CityLines(Client client, Packet packet)
	{
		ushort stage = packet.Get<ushort>();
		OtherRoles();
		byte[] lights = new byte[CityLineCount];
		foreach (Account account in accounts.Values)
		{
			ushort line = account.roleId == AzureId || account.roleId == CraneId ? (ushort)1 : Online(account.roleId) != null ? account.role.cityLine : (ushort)0;
			if (line >= 1 && line <= CityLineCount)
				lights[line - 1] = 1;
		}
		Packet reply = new Packet();
		reply.Add(stage);
		reply.Add(CityLineCount);
		foreach (byte light in lights)
			reply.Add(light);
		client.Send(4, 9, reply);
	}

	/// <summary> Sends to every other role online in the account's line of the city. </summary>
	static void ToCity(Account from, byte sub, Packet packet)
	{
		lock (clients)
			foreach (Client other in clients)
				if (other.account != null && other.account != from && other.account.role != null && other.account.role.cityLine == from.role.cityLine)
					other.Send(4, sub, packet);
	}

	/// <summary> Stage.DecodeRoleAppear: the role, its look (its team's leader), no statuses, where it stands, no owner. </summary>
	static void AddCityRole(Packet packet, Account account)
	{
		RoleState role = account.role;
		Hero leader = FindHero(role, (ushort)role.deploy.teamInfo[0].HeroIDAy[0]);
		packet.Add(account.roleId);
		packet.Add(new AppearanceData
		{
			name = role.name, gender = role.gender, heroID = leader == null ? (ushort)0 : leader.data.npcId, heroRank = leader == null ? (byte)0 : leader.data.star,
			level = role.data.level, moveSpeed = CityMoveSpeed, maxHp = 1, currentHp = 1,
		});
		packet.Add((byte)0);
		packet.Add(account.roleId == AzureId ? new HEVector3(300, 0, 800) : account.roleId == CraneId ? new HEVector3(-300, 0, 800) : role.position);
		packet.Add(0u);
	}
}
