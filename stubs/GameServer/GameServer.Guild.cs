// Game server stand-in, main kind 21 (guild): the server's guild list (21-21), joining (21-2), creating
// (21-1), the role's guild with its members (21-0), the applicants (21-22), the message board (21-34, a
// post 21-33), leaving (21-9), a member expelled by the boss (21-8), upgrading (21-13), the salary info (21-60, which the client only waits for), the teacher (21-62, learning 21-61, bought through 5-90) and the guild's activities:
// the salary (21-63), the gathering (21-52) and the donations' round (21-57), a donation sold through 5-90; the
// buildings (with 21-0, built through 5-90, 21-35), the guilds' board (19-3's board 6); the guild challenge (main
// 200: 200-102, 200-107, its attack buff 5-90 and 200-104). Two guilds
// of its own roles: Azure's (蒼雲) Blue Dragon with room, and Crane's (白鶴) White Crane, full with its
// disciples. A grown role of its own, the account "wanderer" (password 123456, level 20, past the
// tutorial and the town's lessons, 600 cash, twenty Tensha pills, its stamina spent to 4 (under a stage's 6), no guild), is there for a run from the start to log in with.
using System;
using System.Collections.Generic;

public partial class GameServer
{
	public class GuildMessage
	{
		public uint roleId;
		public string text;
		public DateTime time;
	}

	public class Guild
	{
		public uint id;
		public string name;
		public ushort level = 1;
		public uint reputation;
		public string annce = string.Empty;
		public string info = string.Empty;
		public DateTime created = DateTime.Now;
		/// <summary> Members in joining order, the first the boss. </summary>
		public List<uint> members = new List<uint>();
		public List<GuildMessage> board = new List<GuildMessage>();
		/// <summary> The members who signed the gathering (21-52) this week. </summary>
		public List<uint> signed = new List<uint>();
		/// <summary> The member teaching now (bought with cash, 5-90 BuyMasterTeachMe) until teachEnd, and who learnt. </summary>
		public uint teacher;
		public DateTime teachEnd;
		public List<uint> pupils = new List<uint>();
		/// <summary> The attack buffs bought for each member in this week's challenge. </summary>
		public Dictionary<uint, byte> buffs = new Dictionary<uint, byte>();
		/// <summary> Each building kind of Organizebuilding with its level and experience. </summary>
		public SortedDictionary<byte, uint[]> buildings = Buildings();
	}

	/// <summary> A new guild's buildings: every kind of Organizebuilding at level 1. </summary>
	static SortedDictionary<byte, uint[]> Buildings()
	{
		SortedDictionary<byte, uint[]> buildings = new SortedDictionary<byte, uint[]>();
		foreach (BuildData row in Table<BuildData>("Organizebuilding_C", DataReader.ReadBuildDataArray))
			buildings[row.Kind] = new uint[] { 1, 0 };
		return buildings;
	}

	/// <summary> A role's guild activities: today's donations and the round of heroes to donate to (21-57). </summary>
	public partial class RoleState
	{
		public byte donations;
		public DateTime donationDay;
		public byte[] donationRound = new byte[0];
		public List<byte> donatedTo = new List<byte>();
		public DateTime roundEnd;
		public byte builds;
		public DateTime buildDay;
		public DateTime taughtDay;
	}

	/// <summary> What creating a guild costs (MGuildListUI.OnClick_CreatGuild checks the same). </summary>
	public const uint GuildPrice = 500;
	public const uint WanderingId = 9003;
	public static readonly List<Guild> guilds = new List<Guild>();
	static uint lastGuildId = 100;

	static readonly bool guildKinds = On((byte)EMessage.C2G_GUILD, (byte)EGuildManager.C2G_GET_LIST, (c, p) => GuildList(c))
		&& On((byte)EMessage.C2G_GUILD, (byte)EGuildManager.C2G_APPLY_GUILD, JoinGuild)
		&& On((byte)PACKET_TYPE.GUILD_REQUEST, (byte)PACKET_GUILD_TYPE.CREAT_GUILD_REQUEST, CreateGuild)
		&& On((byte)EMessage.C2G_GUILD, (byte)EGuildManager.C2G_GET_GUILD_INFO, (c, p) => GuildInfo(c))
		&& On((byte)EMessage.C2G_GUILD, (byte)EGuildManager.C2G_APPLY_LIST, (c, p) => c.Send(21, 22, ByteReply(0)))
		&& On((byte)EMessage.C2G_GUILD, (byte)EGuildManager.C2G_GET_MESSAGE_BAORD, (c, p) => Board(c))
		&& On((byte)PACKET_TYPE.GUILD_REQUEST, (byte)PACKET_GUILD_TYPE.GET_GUILD_MESSAGE_BOARD_FAIL, Post)
		&& On((byte)EMessage.C2G_GUILD, (byte)EGuildManager.C2G_LEAVE_GUILD, (c, p) => LeaveGuild(c))
		&& On((byte)EMessage.C2G_GUILD, (byte)EGuildManager.C2G_GET_OUT_GUILD, GetOut)
		&& On((byte)EMessage.C2G_GUILD, (byte)EGuildManager.C2G_UPGRADE_GUILD, (c, p) => UpgradeGuild(c))
		&& On((byte)EMessage.C2G_GUILD, (byte)ESalaryManager.C2G_GET_SALARY_INFO, (c, p) => c.Send(21, 60))
		&& On(21, 62, (c, p) => Teacher(c)) && On(21, 61, (c, p) => Learn(c)) && On(21, 63, (c, p) => Salary(c)) && On(21, 52, Gathering) && On(21, 57, (c, p) => DonationRound(c))
		&& On(200, 102, (c, p) => Challenge(c)) && On(200, 107, (c, p) => ChallengeRank(c));

	static GuildActivityRewardData[] activityRows;

	/// <summary> GuildActivityRewardData by place (the client reads row id - 1). </summary>
	static GuildActivityRewardData ActivityRow(int index)
	{
		if (activityRows == null || activityRows.Length == 0)
			activityRows = Table<GuildActivityRewardData>("GuildActivityRewardData_C", StructReader.ReadGuildActivityRewardDataArray);
		return activityRows[index];
	}

	static Packet ByteReply(byte value)
	{
		Packet packet = new Packet();
		packet.Add(value);
		return packet;
	}

	/// <summary> Sends a reply that begins with its result at once when the result refuses (anything but 1). </summary>
	static bool Refuse(Client client, byte main, byte sub, Packet reply, byte result)
	{
		if (result != 1)
			client.Send(main, sub, reply);
		return result != 1;
	}

	/// <summary> The stand-in's guilds and its grown role, made once when a request first needs them. </summary>
	static void OtherGuilds()
	{
		OtherRoles();
		if (guilds.Count > 0)
			return;
		Guild dragon = new Guild { id = lastGuildId + 1, name = "青龍幫", level = 2, reputation = 800, info = "以武會友", members = { AzureId } };
		Guild crane = new Guild { id = lastGuildId + 2, name = "白鶴門", reputation = 300, info = "門下已滿", members = { CraneId } };
		// Made once the guild table can be read (a test may point the assets elsewhere for a while).
		int max = MaxMembers(crane);
		if (max == 0)
			return;
		for (uint i = 1; i < max; i++)
		{
			RoleState disciple = new RoleState { name = "白鶴門人" + i, gender = EGender.Girl };
			disciple.data.level = 10;
			accounts["disciple" + i] = new Account { name = "disciple" + i, password = random.Next(100000, 1000000).ToString(), roleId = 9100 + i, role = disciple };
			crane.members.Add(9100 + i);
		}
		RoleState wanderer = Grown("wanderer", WanderingId, "浪人", 20);
		wanderer.data.HandselCash = 600;
		wanderer.data.physical = 4;
		Stack(wanderer, (ushort)MTenshaDanData.m_ItmeId, 20);
		lastGuildId += 2;
		guilds.Add(dragon);
		guilds.Add(crane);
	}

	/// <summary> A guild's member cap at its level (OrganizeData's GuildMemberNum). </summary>
	static int MaxMembers(Guild guild)
	{
		foreach (OrganizeData row in Table<OrganizeData>("OrganizeData_C", StructReader.ReadOrganizeDataArray))
			if (row.GuildLv == guild.level)
				return row.GuildMemberNum;
		return 0;
	}

	public static Guild GuildOf(uint roleId)
	{
		OtherGuilds();
		return guilds.Find(g => g.members.Contains(roleId));
	}

	/// <summary> Society.SetServerGuildList: each guild under its index, the place in this list plus one. </summary>
	static void GuildList(Client client)
	{
		OtherGuilds();
		Packet packet = new Packet();
		packet.Add((ushort)guilds.Count);
		for (int i = 0; i < guilds.Count; i++)
		{
			Guild guild = guilds[i];
			packet.Add((ushort)(i + 1));
			packet.Add(guild.id);
			packet.Add(guild.name);
			packet.Add(guild.level);
			packet.Add(AccountOf(guild.members[0]).role.name);
			packet.Add((byte)guild.members.Count);
			packet.Add(guild.reputation);
			AddTime(packet, guild.created);
			packet.Add(guild.info);
		}
		client.Send(21, 21, packet);
	}

	/// <summary> Society.SendApplyGuild: index, guild id. 1 joined; 2 already in a guild; 0 no such guild or it is full (the client asks for the list again). </summary>
	static void JoinGuild(Client client, Packet packet)
	{
		packet.Get<ushort>();
		uint id = packet.Get<uint>();
		uint roleId = client.account.roleId;
		Guild guild = guilds.Find(g => g.id == id);
		byte result = GuildOf(roleId) != null ? (byte)2 : guild == null || guild.members.Count >= MaxMembers(guild) ? (byte)0 : (byte)1;
		client.Send(21, 2, ByteReply(result));
		if (result != 1)
			return;
		guild.members.Add(roleId);
		client.account.role.data.m_GuildId = guild.id;
		GuildInfo(client);
	}

	/// <summary>
	/// MGuildListUI.OnClick_OK: name, info. 1 made (the client then asks for it, 21-0); 2 already in a
	/// guild; 3 below the level; 4 too little cash; 5 the name is taken. The price is taken from the
	/// gifted cash first, then the deposited, and sent as 3-0 type 7.
	/// </summary>
	static void CreateGuild(Client client, Packet packet)
	{
		string name = packet.Get<string>();
		string info = packet.Get<string>();
		RoleState role = client.account.role;
		byte result = GuildOf(client.account.roleId) != null ? (byte)2 : role.data.level < Singleton<Society>.Inst.CREAT_LIMIT_LV ? (byte)3
			: role.data.cash < GuildPrice ? (byte)4 : guilds.Exists(g => g.name == name) ? (byte)5 : (byte)1;
		client.Send(21, 1, ByteReply(result));
		if (result != 1)
			return;
		uint gift = Math.Min(role.data.HandselCash, GuildPrice);
		role.data.HandselCash -= gift;
		role.data.DepositCash -= GuildPrice - gift;
		Packet cash = new Packet();
		cash.Add((ushort)7);
		cash.Add(role.data.DepositCash);
		cash.Add(role.data.HandselCash);
		client.Send(3, 0, cash);
		Guild guild = new Guild { id = ++lastGuildId, name = name, info = info, members = { client.account.roleId } };
		guilds.Add(guild);
		role.data.m_GuildId = guild.id;
	}

	/// <summary> Society.SetPlayerGuildInfo: 1 and the guild with its members (the first the boss) and buildings; 0 no guild. </summary>
	static void GuildInfo(Client client)
	{
		Guild guild = GuildOf(client.account.roleId);
		Packet packet = ByteReply((byte)(guild == null ? 0 : 1));
		if (guild != null)
		{
			packet.Add(guild.id);
			packet.Add(guild.name);
			packet.Add(guild.level);
			packet.Add(guild.reputation);
			packet.Add(guild.annce);
			packet.Add(guild.info);
			packet.Add((ushort)guild.members.Count);
			for (int i = 0; i < guild.members.Count; i++)
			{
				packet.Add((byte)(i + 1));
				packet.Add((byte)(i == 0 ? EGuildCareer.Boss : EGuildCareer.Normal));
				AddFriendData(packet, AccountOf(guild.members[i]));
			}
			packet.Add((byte)guild.buildings.Count);
			foreach (KeyValuePair<byte, uint[]> building in guild.buildings)
				AddBuilding(packet, building);
		}
		client.Send(21, 0, packet);
	}

	static void AddMessage(Packet packet, GuildMessage message)
	{
		packet.Add(message.roleId);
		packet.Add(AccountOf(message.roleId).role.name);
		packet.Add(message.text);
		AddTime(packet, message.time);
	}

	/// <summary> Society.SetMessageBoard: the guild's last 20 posts, oldest first. </summary>
	static void Board(Client client)
	{
		Guild guild = GuildOf(client.account.roleId);
		List<GuildMessage> board = guild == null ? new List<GuildMessage>() : guild.board;
		Packet packet = ByteReply((byte)board.Count);
		foreach (GuildMessage message in board)
			AddMessage(packet, message);
		client.Send(21, 34, packet);
	}

	/// <summary> MGuildInfoUI.OnClick_SendMessage: the text. 1 and the post; 0 without a guild. </summary>
	static void Post(Client client, Packet packet)
	{
		Guild guild = GuildOf(client.account.roleId);
		Packet reply = ByteReply((byte)(guild == null ? 0 : 1));
		if (guild != null)
		{
			GuildMessage message = new GuildMessage { roleId = client.account.roleId, text = packet.Get<string>(), time = DateTime.Now };
			guild.board.Add(message);
			if (guild.board.Count > 20)
				guild.board.RemoveAt(0);
			AddMessage(reply, message);
		}
		client.Send(21, 33, reply);
	}

	/// <summary> Society.SendUpgradeGuild: 1 and the new level, the next OrganizeData level's development spent from the
	/// guild's reputation, for its boss; 0 not. </summary>
	static void UpgradeGuild(Client client)
	{
		Guild guild = GuildOf(client.account.roleId);
		OrganizeData next = guild == null ? default(OrganizeData) : Array.Find(Table<OrganizeData>("OrganizeData_C", StructReader.ReadOrganizeDataArray), o => o.GuildLv == guild.level + 1);
		bool upgrades = next.GuildLv != 0 && guild.members[0] == client.account.roleId && guild.reputation >= next.GuildDevelope;
		Packet packet = ByteReply((byte)(upgrades ? 1 : 0));
		if (upgrades)
		{
			guild.reputation -= next.GuildDevelope;
			packet.Add((byte)++guild.level);
		}
		client.Send(21, 13, packet);
	}

	/// <summary> Society.SendLeaveGuild: 1 left (the last to leave ends the guild); 2 the boss can't leave others behind; 0 no guild. </summary>
	static void LeaveGuild(Client client)
	{
		uint roleId = client.account.roleId;
		Guild guild = GuildOf(roleId);
		byte result = guild == null ? (byte)0 : guild.members[0] == roleId && guild.members.Count > 1 ? (byte)2 : (byte)1;
		client.Send(21, 9, ByteReply(result));
		if (result != 1)
			return;
		guild.members.Remove(roleId);
		if (guild.members.Count == 0)
			guilds.Remove(guild);
		client.account.role.data.m_GuildId = 0;
	}

	/// <summary> Society.SendGetOutMyGuild (UIPaging's kick-out button): the member's place, its role. 1 expelled by the guild's boss
	/// (the guild sent again, 21-0; the member told, 21-14, when online); 0 not the boss, or no such member but the boss. </summary>
	static void GetOut(Client client, Packet packet)
	{
		packet.Get<byte>();
		uint roleId = packet.Get<uint>();
		Guild guild = GuildOf(client.account.roleId);
		bool expels = guild != null && guild.members[0] == client.account.roleId && roleId != client.account.roleId && guild.members.Contains(roleId);
		client.Send(21, 8, ByteReply((byte)(expels ? 1 : 0)));
		if (!expels)
			return;
		guild.members.Remove(roleId);
		AccountOf(roleId).role.data.m_GuildId = 0;
		Client member = Online(roleId);
		if (member != null)
			member.Send(21, 14);
		GuildInfo(client);
	}

	/// <summary> Protocol_021_062, the teacher's state: the guild's teacher (id, name, head, VIP) and the cycle's end (no
	/// year when none runs), whether the role taught today and whether it learnt in this cycle. </summary>
	static void Teacher(Client client)
	{
		Guild guild = GuildOf(client.account.roleId);
		bool teaching = guild != null && guild.teachEnd > DateTime.Now;
		RoleState teacher = teaching ? AccountOf(guild.teacher).role : null;
		Packet packet = new Packet();
		packet.Add(teaching ? guild.teacher : 0u);
		packet.Add(teaching ? teacher.name : string.Empty);
		packet.Add((byte)(teaching ? teacher.gender : 0));
		packet.Add(teaching ? teacher.data.vip : (byte)0);
		if (teaching)
			AddTime(packet, guild.teachEnd);
		else
			packet.Add(new byte[6], 0, 6);
		packet.Add((byte)(client.account.role.taughtDay == DateTime.Today ? 1 : 0));
		packet.Add((byte)(teaching && guild.pupils.Contains(client.account.roleId) ? 1 : 0));
		client.Send(21, 62, packet);
	}

	/// <summary>
	/// The teacher's cycle bought (5-90 BuyMasterTeachMe, once a day): two hours of teaching for the guild and lucky bag
	/// 639's items; 21-58 1 1, or 1 7 while another teaches. False for another sale.
	/// </summary>
	static bool Teach(Client client, EUISell id, uint total)
	{
		Guild guild = GuildOf(client.account.roleId);
		if (guild == null || id != EUISell.BuyMasterTeachMe)
			return false;
		RoleState role = client.account.role;
		UISellData sell = sellTable[id];
		byte result = role.taughtDay == DateTime.Today ? (byte)5 : total != sell.price ? (byte)9 : role.data.cash < total ? (byte)2
			: guild.teachEnd > DateTime.Now ? (byte)7 : (byte)1;
		if (result == 1)
		{
			Pay(client, true, total);
			role.taughtDay = DateTime.Today;
			guild.teacher = client.account.roleId;
			guild.teachEnd = DateTime.Now.AddHours(2);
			guild.pupils.Clear();
			GiveBag(client, 639);
		}
		SendSold(client, result == 7 ? (byte)0 : result, id, total);
		Packet reply = ByteReply(1);
		reply.Add(result);
		if (result == 1 || result == 7)
			client.Send(21, 58, reply);
		return true;
	}

	/// <summary> UIGuildActivity.OnClick_MasterTeachMe (21-61): learning from the guild's teacher, once a cycle and not from
	/// oneself: lucky bag 640's items; 21-58 2 1, or 2 0. </summary>
	static void Learn(Client client)
	{
		Guild guild = GuildOf(client.account.roleId);
		bool learns = guild != null && guild.teachEnd > DateTime.Now && guild.teacher != client.account.roleId && !guild.pupils.Contains(client.account.roleId);
		if (learns)
		{
			guild.pupils.Add(client.account.roleId);
			GiveBag(client, 640);
		}
		Packet reply = ByteReply(2);
		reply.Add((byte)(learns ? 1 : 0));
		client.Send(21, 58, reply);
	}

	static void GiveBag(Client client, ushort bagId)
	{
		LuckyBagData bag;
		LuckyBags().TryGetValue(bagId, out bag);
		foreach (RewardData reward in bag.rewards ?? new RewardData[0])
			if (reward.kind == EReward.Item)
				GiveItem(client, (ushort)reward.parameters[0], (int)reward.parameters[1]);
	}

	/// <summary>
	/// UIGuildActivity.OnClick_Salary: 1 paid (the level's band of rows 21-29 with the VIP's addition, once a day: flag
	/// 2403); 2 paid today; 3 under 200 reputation; 4 below the first band; 5 no guild.
	/// </summary>
	static void Salary(Client client)
	{
		RoleState role = client.account.role;
		GuildActivityRewardData band = default(GuildActivityRewardData);
		for (int i = 21; i < 30; i++)
			if (ActivityRow(i).condition[0] <= role.data.level && role.data.level <= ActivityRow(i).condition[1])
				band = ActivityRow(i);
		byte result = GuildOf(client.account.roleId) == null ? (byte)5 : band.rewardData == null ? (byte)4 : role.data.m_GuildReputation < 200 ? (byte)3
			: role.flags.m_FlagsByteArray.GetFlag(2403) ? (byte)2 : (byte)1;
		if (result == 1)
		{
			SetRoleFlag(client, 2403, true);
			VipData vip = Array.Find(Table<VipData>("VipData_C", StructReader.ReadVipDataArray), v => v.Id == role.data.vip);
			uint money = band.rewardData[0].parameters[1];
			AddMoney(client, money + (uint)(money * vip.GuildActivitySalaryAddtion / 100f));
		}
		client.Send(21, 63, ByteReply(result));
	}

	/// <summary>
	/// The gathering (UIGuildActivity, by its first byte): 1 signs on a Friday from five o'clock (flag 2801), 2 claims
	/// on the weekend (flag 2802) the lucky bags and money of rows 30-33 and 34-37 for the guild's signers, 3 the
	/// signers. Each answers its kind and 1 done, 0 not.
	/// </summary>
	static void Gathering(Client client, Packet packet)
	{
		byte kind = packet.Get<byte>();
		RoleState role = client.account.role;
		Guild guild = GuildOf(client.account.roleId);
		DateTime now = DateTime.Now;
		Packet reply = ByteReply(kind);
		if (kind == 3)
			reply.Add((byte)(guild == null ? 0 : guild.signed.Count));
		else if (kind == 1)
		{
			bool signs = guild != null && now.DayOfWeek == DayOfWeek.Friday && now.Hour > 4 && !role.flags.m_FlagsByteArray.GetFlag(2801);
			if (signs)
			{
				guild.signed.Add(client.account.roleId);
				SetRoleFlag(client, 2801, true);
			}
			reply.Add((byte)(signs ? 1 : 0));
		}
		else
		{
			int band = -1;
			for (int i = 30; i < 34; i++)
				if (guild != null && ActivityRow(i).condition[0] <= guild.signed.Count && guild.signed.Count <= ActivityRow(i).condition[1])
					band = i;
			bool claims = band >= 0 && (now.DayOfWeek == DayOfWeek.Saturday || now.DayOfWeek == DayOfWeek.Sunday) && now.Hour > 4
				&& !role.flags.m_FlagsByteArray.GetFlag(2802);
			if (claims)
			{
				SetRoleFlag(client, 2802, true);
				foreach (RewardData reward in new[] { ActivityRow(band).rewardData[0], ActivityRow(band + 4).rewardData[0] })
					if (reward.kind == EReward.Item)
						GiveItem(client, (ushort)reward.parameters[0], (int)reward.parameters[1]);
					else if (reward.kind == EReward.Money)
						AddMoney(client, reward.parameters[1]);
			}
			reply.Add((byte)(claims ? 1 : 0));
		}
		client.Send(21, 52, reply);
	}

	/// <summary> The donation's heroes (rows 2-11 by place), five a round of an hour, the two halves in turn; a new round
	/// when the last has ended. </summary>
	static void DonationRound(Client client)
	{
		RoleState role = client.account.role;
		if (role.roundEnd <= DateTime.Now)
		{
			byte first = role.donationRound.Length > 0 && role.donationRound[0] == 2 ? (byte)7 : (byte)2;
			role.donationRound = new byte[] { first, (byte)(first + 1), (byte)(first + 2), (byte)(first + 3), (byte)(first + 4) };
			role.donatedTo.Clear();
			role.roundEnd = DateTime.Now.AddHours(1);
		}
		Packet packet = ByteReply(2);
		packet.Add((byte)1);
		packet.Add((byte)role.donationRound.Length);
		foreach (byte id in role.donationRound)
			packet.Add(id);
		AddTime(packet, role.roundEnd);
		client.Send(21, 57, packet);
	}

	/// <summary>
	/// A donation, sold as its row's sale (5-90 with the hero as its parameter): the price paid, the guild's development
	/// (rewardData[0], also the role's reputation, 3-0 type 66) and the role's guild money (rewardData[1], 3-0 type 65);
	/// 21-57 1 1 with the hero and the day's count, 1 4 past the guild level's donations a day (OrganizeData buschMaxNum).
	/// False for a sale that is no donation.
	/// </summary>
	static bool Donation(Client client, EUISell id, uint total, Packet packet)
	{
		RoleState role = client.account.role;
		Guild guild = GuildOf(client.account.roleId);
		int index = Array.FindIndex(role.donationRound, h => (EUISell)ActivityRow(h - 1).condition[0] == id);
		if (guild == null || index < 0)
			return false;
		byte hero = (byte)packet.Get<uint>();
		if (role.donationDay != DateTime.Today)
		{
			role.donationDay = DateTime.Today;
			role.donations = 0;
		}
		OrganizeData level = Array.Find(Table<OrganizeData>("OrganizeData_C", StructReader.ReadOrganizeDataArray), o => o.GuildLv == guild.level);
		GuildActivityRewardData row = ActivityRow(hero - 1);
		byte result = role.donations >= level.buschMaxNum ? (byte)4 : Array.IndexOf(role.donationRound, hero) < 0 || role.donatedTo.Contains(hero) ? (byte)0
			: total != sellTable[id].price ? (byte)9 : role.data.money < total ? (byte)3 : (byte)1;
		if (result == 1)
		{
			Pay(client, false, total);
			role.donations++;
			role.donatedTo.Add(hero);
			guild.reputation += row.rewardData[0].parameters[1];
			SendRoleValue(client, 66, role.data.m_GuildReputation += row.rewardData[0].parameters[1]);
			SendRoleValue(client, 65, role.data.m_GuildMoney += row.rewardData[1].parameters[1]);
		}
		SendSold(client, result == 4 ? (byte)5 : result, id, total);
		Packet reply = ByteReply(1);
		reply.Add(result);
		reply.Add(hero);
		reply.Add(role.donations);
		if (result == 1 || result == 4)
			client.Send(21, 57, reply);
		return true;
	}

	static void AddBuilding(Packet packet, KeyValuePair<byte, uint[]> building)
	{
		packet.Add(building.Key);
		packet.Add((byte)building.Value[0]);
		packet.Add(building.Value[1]);
	}

	/// <summary>
	/// MGuildBuildUI's building with money or cash (5-90 BuildByMoney/BuildByCash, the building's kind as its
	/// parameter), five a day (the sale's buyLimit, told as action flag 10457): the price paid, the experience of row
	/// 40 or 41 (condition[1]) added, a level had when its Organizebuilding row's experience is reached and the guild's
	/// level allows it, the role's guild money (rewardData[0], 3-0 type 65); 21-35 1 and the building. False for
	/// another sale.
	/// </summary>
	static bool Build(Client client, EUISell id, uint total, Packet packet)
	{
		RoleState role = client.account.role;
		Guild guild = GuildOf(client.account.roleId);
		if (guild == null || id != EUISell.BuildByMoney && id != EUISell.BuildByCash)
			return false;
		byte kind = (byte)packet.Get<uint>();
		if (role.buildDay != DateTime.Today)
		{
			role.buildDay = DateTime.Today;
			role.builds = 0;
		}
		UISellData sell = sellTable[id];
		bool cash = sell.currency == ECurrency.Cash;
		byte result = !guild.buildings.ContainsKey(kind) ? (byte)0 : role.builds >= sell.buyLimit ? (byte)5 : total != sell.price ? (byte)9
			: cash && role.data.cash < total ? (byte)2 : !cash && role.data.money < total ? (byte)3 : (byte)1;
		if (result == 1)
		{
			Pay(client, cash, total);
			Packet flag = RoleData(51);
			flag.Add((ushort)10457);
			flag.Add((uint)++role.builds);
			client.Send(2, 3, flag);
			GuildActivityRewardData row = ActivityRow(id == EUISell.BuildByMoney ? 39 : 40);
			SendRoleValue(client, 65, role.data.m_GuildMoney += row.rewardData[0].parameters[1]);
			uint[] building = guild.buildings[kind];
			building[1] += row.condition[1];
			BuildData next = Array.Find(Table<BuildData>("Organizebuilding_C", DataReader.ReadBuildDataArray), b => b.Kind == kind && b.BuildLv == building[0] + 1);
			if (next.BuildLv != 0 && building[1] >= next.NeedExp && guild.level >= next.LimitLv)
			{
				building[1] -= next.NeedExp;
				building[0]++;
			}
		}
		SendSold(client, result, id, total);
		if (result != 1)
			return true;
		Packet reply = ByteReply(1);
		AddBuilding(reply, new KeyValuePair<byte, uint[]>(kind, guild.buildings[kind]));
		client.Send(21, 35, reply);
		return true;
	}

	/// <summary> When this week's guild challenge begins (an hour long); null for the stand-in's own: its first begins as
	/// it starts, then one a week. </summary>
	public static DateTime? challengeStart;
	static readonly DateTime started = DateTime.Now;

	static DateTime ChallengeStart(DateTime now)
	{
		return challengeStart ?? started.AddDays((now - started).Days / 7 * 7);
	}

	/// <summary>
	/// GuildChallengeSingleton.ReceiveGuildChallengeData: the stage (0 no guild or below level 2, 1 no other guild to
	/// meet, 2 preparing, 3 engaged, 4 over), the seconds to the start and to the end, the role's side (1), then both
	/// guilds: each member as a player (the team's leader, its heroes' fighting as its combat), the first six engaged
	/// and the rest ready (1-based places); over, the side of more combat wins.
	/// </summary>
	static void Challenge(Client client)
	{
		Guild guild = GuildOf(client.account.roleId);
		Guild other = guild == null ? null : guilds.Find(g => g != guild);
		DateTime now = DateTime.Now, start = ChallengeStart(now);
		byte stage = guild == null || guild.level < 2 ? (byte)0 : other == null ? (byte)1 : now < start ? (byte)2 : now < start.AddHours(1) ? (byte)3 : (byte)4;
		GuildChallengeTotalData data = new GuildChallengeTotalData();
		data.Init();
		Guild[] sides = { guild, other };
		for (int i = 0; i < 2; i++)
		{
			data.TeamArray[i].EngageGroup = new byte[Consts.GuildChallenge_PlayerInBattleMax];
			data.TeamArray[i].ReadyGroup = new byte[Consts.GuildChallenge_PlayerInGuildMax];
			data.TeamArray[i].DeadGroup = new byte[Consts.GuildChallenge_PlayerInGuildMax];
			if (stage < 2)
				continue;
			data.TeamArray[i].GuildID = sides[i].id;
			data.TeamArray[i].GuildName = sides[i].name;
			data.TeamArray[i].GuildLevel = sides[i].level;
			for (int j = 0; j < sides[i].members.Count; j++)
			{
				RoleState role = AccountOf(sides[i].members[j]).role;
				uint combat = Combat(role);
				data.TeamArray[i].PlayerData[j] = new GuildChallengePlayerData { PlayerID = sides[i].members[j], PlayerName = role.name, PlayerVIP = role.data.vip,
					LeaderID = (ushort)role.deploy.teamInfo[0].HeroIDAy[0], OriginCombat = combat, CurrentCombat = combat, ResurrectionChance = 1,
					AttackBuff = sides[i].buffs.TryGetValue(sides[i].members[j], out byte buffs) ? buffs : (byte)0 };
				if (j < Consts.GuildChallenge_PlayerInBattleMax)
					data.TeamArray[i].EngageGroup[j] = (byte)(j + 1);
				else
					data.TeamArray[i].ReadyGroup[j - Consts.GuildChallenge_PlayerInBattleMax] = (byte)(j + 1);
			}
		}
		long difference = stage == 4 ? (long)SideCombat(guild) - SideCombat(other) : 0;
		data.TeamArray[0].BattleResult = (byte)(stage < 4 ? EGuildChallengeResult.Engage : difference > 0 ? EGuildChallengeResult.Win : difference < 0 ? EGuildChallengeResult.Lose : EGuildChallengeResult.Draw);
		data.TeamArray[1].BattleResult = (byte)(stage < 4 || difference == 0 ? (EGuildChallengeResult)data.TeamArray[0].BattleResult : difference > 0 ? EGuildChallengeResult.Lose : EGuildChallengeResult.Win);
		Packet packet = ByteReply(stage);
		packet.Add((uint)(stage == 2 ? (start - now).TotalSeconds : 0));
		packet.Add((uint)(stage == 3 ? (start.AddHours(1) - now).TotalSeconds : 0));
		packet.Add((byte)1);
		packet.Add(data);
		client.Send(200, 102, packet);
	}

	/// <summary>
	/// UIGuildChallengePlayerList's attack buff for a member of the role's guild (5-90 GuildChallengeAttackBuff with the
	/// member's place), bought in cash while the challenge is engaged, up to ten a member: 200-104 Success, the kind, the
	/// buyer's place and the member's. False for another sale.
	/// </summary>
	static bool ChallengeBuff(Client client, EUISell id, uint total, Packet packet)
	{
		Guild guild = GuildOf(client.account.roleId);
		if (guild == null || id != EUISell.GuildChallengeAttackBuff)
			return false;
		int to = (int)packet.Get<uint>() - 1;
		DateTime now = DateTime.Now, start = ChallengeStart(now);
		uint member = to >= 0 && to < guild.members.Count ? guild.members[to] : 0;
		guild.buffs.TryGetValue(member, out byte buffs);
		byte result = member == 0 || now < start || now >= start.AddHours(1) || buffs >= 10 ? (byte)0 : total != sellTable[id].price ? (byte)9
			: client.account.role.data.cash < total ? (byte)2 : (byte)1;
		if (result == 1)
		{
			Pay(client, true, total);
			guild.buffs[member] = (byte)(buffs + 1);
		}
		SendSold(client, result, id, total);
		if (result != 1)
			return true;
		Packet bought = ByteReply((byte)EProtocolCode.Success);
		bought.Add((byte)EGuildChallengePurchaseKind.AttackBuff);
		bought.Add((byte)(guild.members.IndexOf(client.account.roleId) + 1));
		bought.Add((byte)(to + 1));
		client.Send(200, 104, bought);
		return true;
	}

	/// <summary> A role's combat: the fighting of its heroes. </summary>
	static uint Combat(RoleState role)
	{
		uint combat = 0;
		foreach (Hero hero in role.heroes)
			combat += hero.data.Fighting;
		return combat;
	}

	static uint SideCombat(Guild guild)
	{
		uint combat = 0;
		foreach (uint member in guild.members)
			combat += Combat(AccountOf(member).role);
		return combat;
	}

	/// <summary> Protocol_200_107: Success, the other guild's combat left (the boss's HP), the role's place in its guild by
	/// combat, the other guild's whole combat and the damage done (no battle is fought here, so none). </summary>
	static void ChallengeRank(Client client)
	{
		Guild guild = GuildOf(client.account.roleId);
		Guild other = guild == null ? null : guilds.Find(g => g != guild);
		uint combat = other == null ? 0 : SideCombat(other);
		uint mine = Combat(client.account.role);
		Packet packet = ByteReply((byte)EProtocolCode.Success);
		packet.Add(combat);
		packet.Add((uint)(guild == null ? 0 : 1 + guild.members.FindAll(m => Combat(AccountOf(m).role) > mine).Count));
		packet.Add(combat);
		packet.Add(0u);
		client.Send(200, 107, packet);
	}

	/// <summary> The guilds' board of Society.Send_GuildRank (19-3). </summary>
	const byte GuildBoard = 6;

	/// <summary> Protocol_019_003 for the guilds' board: the board, the role's guild's old and new place, then each guild
	/// (kind 2) by level, then reputation: name, level, boss, members, info. </summary>
	static void GuildRank(Client client)
	{
		OtherGuilds();
		List<Guild> ranked = new List<Guild>(guilds);
		ranked.Sort((a, b) => a.level != b.level ? b.level.CompareTo(a.level) : b.reputation.CompareTo(a.reputation));
		RoleState role = client.account.role;
		ushort old;
		role.ranks.TryGetValue(GuildBoard, out old);
		ushort now = (ushort)(ranked.IndexOf(GuildOf(client.account.roleId)) + 1);
		role.ranks[GuildBoard] = now;
		Packet packet = ByteReply(GuildBoard);
		packet.Add(old);
		packet.Add(now);
		packet.Add((byte)ranked.Count);
		foreach (Guild guild in ranked)
		{
			packet.Add((byte)2);
			packet.Add(guild.name);
			packet.Add(guild.level);
			packet.Add(AccountOf(guild.members[0]).role.name);
			packet.Add((ushort)guild.members.Count);
			packet.Add(guild.info);
		}
		client.Send(19, 3, packet);
	}
}
