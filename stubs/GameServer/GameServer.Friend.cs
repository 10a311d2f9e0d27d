// Game server stand-in, main kind 15 (friends): the friend, request and black lists (15-5, 15-8, 15-6),
// a request (15-2), accepting (15-3), refusing (15-11), removing (15-4), the black list (15-16, 15-17),
// a search by name (15-7), recommendations (15-9), a role's details (15-33), and energy sent and
// collected (15-31, 15-32), and the helpers offered for a stage (15-50, pushed after login and after each stage;
// the helper chosen fights beside the role, GameServer.Stage.cs). Two roles of its own stand in for other players: Azure (蒼雲) takes
// every request at once and sends energy back to whoever sends it some; Crane (白鶴) asks every role once.
using System;
using System.Collections.Generic;

public partial class GameServer
{
	/// <summary> A role's friends, requests to it (by sender), black list, and today's energy. </summary>
	public class FriendState
	{
		public List<uint> friends = new List<uint>();
		public List<uint> requests = new List<uint>();
		public List<uint> black = new List<uint>();
		public HashSet<uint> sentTo = new HashSet<uint>();
		public HashSet<uint> received = new HashSet<uint>();
		public HashSet<uint> collected = new HashSet<uint>();
		/// <summary> The helpers last offered (15-50), friends first, as F_TEAMData.m_PlayerData holds them; each friend's helps
		/// given on helpDay. </summary>
		public List<uint> helpers = new List<uint>();
		public Dictionary<uint, byte> helped = new Dictionary<uint, byte>();
		public DateTime helpDay;
	}

	/// <summary> The helps a friend gives a day (F_TEAMData.FilterData offers no friend with none left). </summary>
	const byte FriendHelps = 3;
	/// <summary> The most helpers of each kind offered: UIF_TEAM lists 15 (F_TEAMData.m_MostHelpMan). </summary>
	const int HelpersMax = 15;

	/// <summary> The most friends a role has (Friends.GetMaxFriendCount above the level cap). </summary>
	const int FriendsMax = 40;
	public const uint AzureId = 9001, CraneId = 9002;
	static readonly Dictionary<uint, FriendState> friendStates = new Dictionary<uint, FriendState>();

	static readonly bool friendKinds = On((byte)ECmd.Friend, (byte)EFriendFunc.C2SApply, Apply) && On((byte)ECmd.Friend, (byte)EFriendFunc.C2SAccept, Accept)
		&& On((byte)ECmd.Friend, (byte)EFriendFunc.C2SDany, Deny) && On((byte)ECmd.Friend, (byte)EFriendFunc.C2SRemove, RemoveFriend)
		&& On((byte)ECmd.Friend, (byte)EFriendFunc.C2SAddBlack, (c, p) => Black(c, p.Get<uint>(), true))
		&& On((byte)ECmd.Friend, (byte)EFriendFunc.C2SRemoveBlack, (c, p) => { p.Get<byte>(); Black(c, p.Get<uint>(), false); })
		&& On((byte)ECmd.Friend, (byte)EFriendFunc.C2SEasyGetRoleData, Search) && On((byte)ECmd.Friend, (byte)EFriendFunc.C2SGetRoleAllData, Detail)
		&& On(15, 5, (c, p) => SendFriendList(c)) && On(15, 6, (c, p) => SendBlackList(c)) && On(15, 8, (c, p) => SendRequestList(c))
		&& On(15, 9, Recommend) && On(15, 31, SendEnergy) && On(15, 32, CollectEnergy);

	/// <summary> Adds the stand-in's own roles to the accounts once, when a request first needs them. </summary>
	static void OtherRoles()
	{
		if (accounts.ContainsKey("azure"))
			return;
		foreach (object[] other in new[] { new object[] { "azure", AzureId, "蒼雲", (ushort)12, EGender.Boy }, new object[] { "crane", CraneId, "白鶴", (ushort)8, EGender.Girl } })
		{
			RoleState role = new RoleState { name = (string)other[2], gender = (EGender)other[4] };
			role.data.level = (ushort)other[3];
			// Azure holds two of the gem map's right half (UIIndiana's plunder, 6-53; a role's last is never taken).
			if ((uint)other[1] == AzureId)
				role.shards[46012] = 2;
			accounts[(string)other[0]] = new Account { name = (string)other[0], password = random.Next(100000, 1000000).ToString(), roleId = (uint)other[1], role = role };
		}
	}

	static FriendState FriendsOf(uint roleId)
	{
		OtherRoles();
		FriendState state;
		if (!friendStates.TryGetValue(roleId, out state))
		{
			friendStates[roleId] = state = new FriendState();
			// Crane asks each role once.
			if (roleId != CraneId && roleId != AzureId)
				state.requests.Add(CraneId);
		}
		return state;
	}

	static Account AccountOf(uint roleId)
	{
		OtherRoles();
		foreach (Account account in accounts.Values)
			if (account.roleId == roleId && account.role != null)
				return account;
		return null;
	}

	static Client Online(uint roleId)
	{
		lock (clients)
			return clients.Find(c => c.account != null && c.account.roleId == roleId);
	}

	/// <summary> FriendSaveData as AnalysePacket reads it: online roles show month 0; the stand-in's own roles are online; the
	/// leading hero (level, id, rank) for a helper. </summary>
	static void AddFriendData(Packet packet, Account account, bool leaderHero = false)
	{
		bool online = account.roleId == AzureId || account.roleId == CraneId || Online(account.roleId) != null;
		packet.Add(account.roleId);
		packet.Add(account.role.name);
		packet.Add((byte)(online ? 0 : DateTime.Now.Month));
		packet.Add((byte)(online ? 0 : DateTime.Now.Day));
		packet.Add(account.role.data.level);
		packet.Add((byte)account.role.gender);
		packet.Add(account.role.data.vip);
		Hero leader = leaderHero ? Leader(account.role) : null;
		packet.Add((byte)(leader == null ? 0 : 1));
		if (leader != null)
		{
			packet.Add(leader.data.level);
			packet.Add((byte)leader.data.npcId);
			packet.Add(leader.data.star);
		}
	}

	/// <summary> The hero that leads a role's first team (the helper that it lends), else its first hero. </summary>
	static Hero Leader(RoleState role)
	{
		return role.heroes.Find(h => h.data.npcId == role.deploy.teamInfo[0].HeroIDAy[0]) ?? (role.heroes.Count > 0 ? role.heroes[0] : null);
	}

	/// <summary> The role's friend state with its helps counted from today (the daily refresh hour). </summary>
	static FriendState HelpDay(uint roleId)
	{
		FriendState state = FriendsOf(roleId);
		DateTime today = DateTime.Now.AddHours(-Consts.DAILY_REFRESH_HOUR).Date;
		if (state.helpDay != today)
		{
			state.helped.Clear();
			state.helpDay = today;
		}
		return state;
	}

	static byte HelpsLeft(FriendState state, uint friend)
	{
		byte helped;
		return (byte)(FriendHelps - (state.helped.TryGetValue(friend, out helped) ? helped : 0));
	}

	/// <summary> Protocol_015_050: the friends that have a hero to lend, each with its helps left today, then the other roles
	/// (not on the black list), each FriendSaveData with its leading hero. </summary>
	static void SendHelpers(Client client)
	{
		uint me = client.account.roleId;
		FriendState state = HelpDay(me);
		Predicate<Account> lends = a => a != null && a.role != null && a.roleId != me && Leader(a.role) != null;
		List<uint> friends = state.friends.FindAll(id => lends(AccountOf(id)));
		List<uint> others = new List<Account>(accounts.Values).FindAll(a => lends(a) && !state.friends.Contains(a.roleId) && !state.black.Contains(a.roleId))
			.ConvertAll(a => a.roleId);
		friends = friends.GetRange(0, Math.Min(HelpersMax, friends.Count));
		others = others.GetRange(0, Math.Min(HelpersMax, others.Count));
		state.helpers = new List<uint>(friends);
		state.helpers.AddRange(others);
		Packet packet = new Packet();
		packet.Add((byte)friends.Count);
		foreach (uint id in friends)
		{
			AddFriendData(packet, AccountOf(id), true);
			packet.Add(HelpsLeft(state, id));
		}
		packet.Add((byte)others.Count);
		foreach (uint id in others)
			AddFriendData(packet, AccountOf(id), true);
		client.Send(15, 50, packet);
	}

	/// <summary> UIStageInfo.SendChallenge's helper: its place in the last 15-50 (from 1), its role and hero. The hero that it
	/// lends, a friend's help counted; null when none was chosen, and when the helper isn't the one offered there, is
	/// a friend with no help left, or doesn't lend that hero. </summary>
	static Hero ChosenHelper(Client client, byte place, uint roleId, byte heroId, out bool refused)
	{
		FriendState state = HelpDay(client.account.roleId);
		Account account = AccountOf(roleId);
		Hero hero = account == null ? null : Leader(account.role);
		bool friend = state.friends.Contains(roleId);
		refused = roleId != 0 && (place == 0 || place > state.helpers.Count || state.helpers[place - 1] != roleId
			|| friend && HelpsLeft(state, roleId) == 0 || hero == null || (byte)hero.data.npcId != heroId);
		if (roleId == 0 || refused)
			return null;
		if (friend)
			state.helped[roleId] = (byte)(FriendHelps - HelpsLeft(state, roleId) + 1);
		return hero;
	}

	static void SendFriendList(Client client)
	{
		FriendState state = FriendsOf(client.account.roleId);
		Packet packet = new Packet();
		packet.Add((byte)state.friends.Count);
		for (int i = 0; i < state.friends.Count; i++)
		{
			uint id = state.friends[i];
			packet.Add((byte)(i + 1));
			AddFriendData(packet, AccountOf(id));
			packet.Add((byte)(state.sentTo.Contains(id) ? 1 : 0));
			packet.Add((byte)(state.collected.Contains(id) ? 2 : state.received.Contains(id) ? 1 : 0));
			packet.Add((byte)0);
		}
		client.Send(15, 5, packet);
	}

	static void SendList(Client client, byte sub, List<uint> ids)
	{
		Packet packet = new Packet();
		packet.Add((byte)ids.Count);
		for (int i = 0; i < ids.Count; i++)
		{
			packet.Add((byte)(i + 1));
			AddFriendData(packet, AccountOf(ids[i]));
		}
		client.Send(15, sub, packet);
	}

	static void SendRequestList(Client client) { SendList(client, 8, FriendsOf(client.account.roleId).requests); }

	static void SendBlackList(Client client) { SendList(client, 6, FriendsOf(client.account.roleId).black); }

	static void Reply(Client client, byte main, byte sub, byte result)
	{
		Packet packet = new Packet();
		packet.Add(result);
		client.Send(main, sub, packet);
	}

	/// <summary> Makes two roles friends, and tells each that is online; Azure sends energy to a new friend. </summary>
	static void MakeFriends(uint a, uint b)
	{
		foreach (uint[] pair in new[] { new[] { a, b }, new[] { b, a } })
		{
			FriendState state = FriendsOf(pair[0]);
			state.requests.Remove(pair[1]);
			if (!state.friends.Contains(pair[1]))
				state.friends.Add(pair[1]);
		}
		if (a == AzureId || b == AzureId)
			FriendsOf(a == AzureId ? b : a).received.Add(AzureId);
		foreach (uint id in new[] { a, b })
		{
			Client online = Online(id);
			if (online != null)
			{
				SendFriendList(online);
				SendRequestList(online);
			}
		}
	}

	/// <summary> Friends.SendApplyFriend: 0 already friends; 1 asked (Azure takes it at once). </summary>
	static void Apply(Client client, Packet packet)
	{
		uint me = client.account.roleId, id = packet.Get<uint>();
		Account other = AccountOf(id);
		if (other == null || id == me || FriendsOf(me).friends.Contains(id))
		{
			Reply(client, 15, 2, 0);
			return;
		}
		Reply(client, 15, 2, 1);
		if (id == AzureId)
			MakeFriends(me, id);
		else if (!FriendsOf(id).requests.Contains(me) && id != CraneId)
		{
			FriendsOf(id).requests.Add(me);
			Client online = Online(id);
			if (online != null)
				SendRequestList(online);
		}
	}

	/// <summary> Friends.SendAccept (its place + 1, the role): 0 friends; 1 no such request; 2 their list full; 3 own list full. </summary>
	static void Accept(Client client, Packet packet)
	{
		packet.Get<byte>();
		uint me = client.account.roleId, id = packet.Get<uint>();
		byte result = !FriendsOf(me).requests.Contains(id) ? (byte)1 : FriendsOf(id).friends.Count >= FriendsMax ? (byte)2
			: FriendsOf(me).friends.Count >= FriendsMax ? (byte)3 : (byte)0;
		Reply(client, 15, 3, result);
		if (result == 0)
			MakeFriends(me, id);
	}

	/// <summary> Friends.SendDany: 1 the request is dropped, 0 there was none. </summary>
	static void Deny(Client client, Packet packet)
	{
		packet.Get<byte>();
		bool had = FriendsOf(client.account.roleId).requests.Remove(packet.Get<uint>());
		Reply(client, 15, 11, (byte)(had ? 1 : 0));
		SendRequestList(client);
	}

	/// <summary> Friends.SendRemoveFriend: 0 to the one who removed, 1 to the friend removed if online; 2 not a friend. </summary>
	static void RemoveFriend(Client client, Packet packet)
	{
		packet.Get<byte>();
		uint me = client.account.roleId, id = packet.Get<uint>();
		if (!FriendsOf(me).friends.Remove(id))
		{
			Reply(client, 15, 4, 2);
			return;
		}
		FriendsOf(id).friends.Remove(me);
		Reply(client, 15, 4, 0);
		SendFriendList(client);
		Client online = Online(id);
		if (online != null)
		{
			Reply(online, 15, 4, 1);
			SendFriendList(online);
		}
	}

	/// <summary> Friends.SendAddOrRemoveToBlack: 1 done, 0 not (already there, or not there to remove). </summary>
	static void Black(Client client, uint id, bool add)
	{
		List<uint> black = FriendsOf(client.account.roleId).black;
		bool done = add ? AccountOf(id) != null && !black.Contains(id) : black.Remove(id);
		if (done && add)
			black.Add(id);
		Reply(client, 15, (byte)(add ? 16 : 17), (byte)(done ? 1 : 0));
		SendBlackList(client);
	}

	/// <summary> Friends.SendThisGuyEasyData (a name): 1 and the role, 0 no such role. </summary>
	static void Search(Client client, Packet packet)
	{
		string name = packet.Get<string>();
		OtherRoles();
		foreach (Account account in accounts.Values)
			if (account.role != null && account.role.name == name)
			{
				Packet reply = new Packet();
				reply.Add((byte)1);
				AddFriendData(reply, account);
				client.Send(15, 7, reply);
				return;
			}
		Reply(client, 15, 7, 0);
	}

	/// <summary> UIFriends.OnClick_Change: type 1, the roles that are neither this one, its friends nor its black list. </summary>
	static void Recommend(Client client, Packet packet)
	{
		FriendState state = FriendsOf(client.account.roleId);
		List<Account> roles = new List<Account>();
		foreach (Account account in accounts.Values)
			if (account.role != null && account.roleId != client.account.roleId && !state.friends.Contains(account.roleId) && !state.black.Contains(account.roleId))
				roles.Add(account);
		Packet reply = new Packet();
		reply.Add((byte)1);
		reply.Add((byte)roles.Count);
		foreach (Account account in roles)
			AddFriendData(reply, account);
		client.Send(15, 9, reply);
	}

	/// <summary> Friends.SendGetDetailInfo (role, team kind): 1 and the role's details (Protocol_015_033), 2 no such role. </summary>
	static void Detail(Client client, Packet packet)
	{
		Account account = AccountOf(packet.Get<uint>());
		if (account == null)
		{
			Reply(client, 15, 33, 2);
			return;
		}
		bool online = account.roleId == AzureId || account.roleId == CraneId || Online(account.roleId) != null;
		Packet reply = new Packet();
		reply.Add((byte)1);
		reply.Add(account.roleId);
		reply.Add(account.role.name);
		reply.Add((byte)account.role.gender);
		reply.Add((byte)account.role.gender);
		reply.Add(account.role.data.vip);
		reply.Add(account.role.data.level);
		reply.Add(string.Empty);
		reply.Add(account.role.data.vip);
		reply.Add(0u);
		reply.Add((byte)0);
		reply.Add((byte)(online ? 0 : DateTime.Now.Month));
		reply.Add((byte)(online ? 0 : DateTime.Now.Day));
		client.Send(15, 33, reply);
	}

	/// <summary> UIFriends.OnClick_SendPower (a friend): 0 and the friend; 1 not a friend; 2 sent already today; 4 on the black list. Azure sends back. </summary>
	static void SendEnergy(Client client, Packet packet)
	{
		uint me = client.account.roleId, id = packet.Get<uint>();
		FriendState state = FriendsOf(me);
		byte result = !state.friends.Contains(id) ? (byte)1 : state.sentTo.Contains(id) ? (byte)2 : state.black.Contains(id) ? (byte)4 : (byte)0;
		Packet reply = new Packet();
		reply.Add(result);
		if (result == 0)
		{
			reply.Add(id);
			state.sentTo.Add(id);
			FriendsOf(id).received.Add(me);
			if (id == AzureId)
				state.received.Add(id);
		}
		client.Send(15, 31, reply);
		if (result == 0)
			SendFriendList(client);
	}

	/// <summary> The energy that one friend's gift gives when it is collected (up to Consts.PHYSICAL_ENERGY_MAX_NUM). </summary>
	const int FriendEnergy = 2;

	/// <summary> UIFriends.OnClick_GetPower (a friend): 0 and the friend, its gift's energy added (3-0 type 60); 1 not a friend; 2 nothing sent;
	/// 3 collected already; 5 on the black list. </summary>
	static void CollectEnergy(Client client, Packet packet)
	{
		uint id = packet.Get<uint>();
		FriendState state = FriendsOf(client.account.roleId);
		byte result = !state.friends.Contains(id) ? (byte)1 : !state.received.Contains(id) ? (byte)2 : state.collected.Contains(id) ? (byte)3
			: state.black.Contains(id) ? (byte)5 : (byte)0;
		Packet reply = new Packet();
		reply.Add(result);
		if (result == 0)
		{
			reply.Add(id);
			state.collected.Add(id);
			RoleData data = client.account.role.data;
			SendRoleValue(client, 60, data.energy = (ushort)Math.Min(Consts.PHYSICAL_ENERGY_MAX_NUM, data.energy + FriendEnergy));
		}
		client.Send(15, 32, reply);
		if (result == 0)
			SendFriendList(client);
	}
}
