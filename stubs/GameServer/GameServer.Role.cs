// Game server stand-in, main kind 2 (role): the name check (2-4), creating the role (2-2), the role's
// data pushed after login (2-3), the start-up queries of the role (deposit 2-45, VIP,
// platform) and its file hash, the system screen's notification settings (2-99), the login award's daily gift
// (2-31) and streak gift (2-32), the account's password changed (2-11), and the gift-card box's serials (2-7).
using System;
using System.Collections.Generic;

public partial class GameServer
{
	static readonly bool roleKinds = On(2, 4, CheckName) && On(2, 2, CreateRole)
		&& On(2, 45, Deposit) && On((byte)ProtoIndexes.S_QUERY_VIP_INFO, (byte)ProtoIndexes.I_QUERY_VIP_INFO, Vip)
		&& On((byte)EPacketReceiver.RoleBasic, (byte)ERoleBasic.Platform, Platform)
		&& On((byte)EProtocol.Delegate, 99, NotificationSettings)
		&& On(2, 31, DailyAward) && On(2, 32, StreakAward) && On(2, 11, ChangePassword) && On(2, 7, GiftCard)
		&& On((byte)ProtocolKind.Flag, ProtocolIndex.FlagChange, FlagChange)
		// FileVerify's hash of the client's scripts, sent after login without waiting: kept with the account (and
		// logged); nothing answers it.
		&& On((byte)TCPCmdGroup.CmdGroupPlayerEx, (byte)PlayerExProtocol.EPEP_ClinetVersionMD5, FileHash);

	/// <summary> FileVerify.SendFileHashToServer: the command (C2GS_PlayerExData), the system (2: Android), the hash. </summary>
	static void FileHash(Client client, Packet packet)
	{
		packet.Get<uint>();
		packet.Get<byte>();
		client.account.fileHash = packet.Get<string>();
		D.Log("GameServer: " + client.account.name + "'s scripts' hash " + client.account.fileHash);
	}

	static bool NameTaken(string name)
	{
		foreach (Account account in accounts.Values)
			if (account.role != null && account.role.name == name)
				return true;
		return false;
	}

	/// <summary> UISystem.OnClick_EditPassword: 2 (a change), the old password, the new one, both in lower case (the client
	/// compares them ignoring case). 1: the account's name and its new password (Protocol_002_011 keeps them for the next
	/// login); 0 the old one is not the account's; 3 the new one is empty. </summary>
	static void ChangePassword(Client client, Packet packet)
	{
		packet.Get<byte>();
		string old = packet.Get<string>(), password = packet.Get<string>();
		Account account = client.account;
		byte result = account == null || string.Compare(old, account.password, true) != 0 ? (byte)0 : string.IsNullOrEmpty(password) ? (byte)3 : (byte)1;
		Packet reply = ByteReply(result);
		if (result == 1)
		{
			account.password = password;
			reply.Add(account.name);
			reply.Add(password);
		}
		client.Send(2, 11, reply);
	}

	/// <summary> A serial that the stand-in holds: its kind (UISystem's: 0 a 6-character code, 1 a 15-character card) and its reward. </summary>
	class Serial
	{
		public byte kind;
		public RewardData[] rewards;
	}

	/// <summary> The gift-card box's serials: two codes paid to the role, a card's items sent to its mailbox. </summary>
	static readonly Dictionary<string, Serial> serials = new Dictionary<string, Serial>
	{
		{ "WL1401", new Serial { kind = 0, rewards = new[] { new RewardData(EReward.Money, 0, 5000), new RewardData(EReward.Item, 1101, 2) } } },
		{ "WL1402", new Serial { kind = 0, rewards = new[] { new RewardData(EReward.Money, 0, 3000) } } },
		{ "WLGIFT000000001", new Serial { kind = 1, rewards = new[] { new RewardData(EReward.Item, 1101, 5) } } },
	};

	public partial class RoleState
	{
		/// <summary> The serials the role has redeemed (2-7). </summary>
		public List<string> redeemed = new List<string>();
	}

	/// <summary> UISystem.OnClick_GiftCardSend: the kind (its length's), the serial (upper-cased). Protocol_002_007 reads the
	/// result and where the reward went: 0 no such serial, 2 the role has used it, 4 another of its kind; 1 redeemed once,
	/// a code's reward paid to the role (0, 2130), a card's sent to its mailbox (1, 2129). </summary>
	static void GiftCard(Client client, Packet packet)
	{
		packet.Get<byte>();
		string serial = packet.Get<string>();
		RoleState role = client.account.role;
		Serial held;
		byte result = !serials.TryGetValue(serial, out held) ? (byte)0 : role.redeemed.Contains(serial) ? (byte)2
			: role.redeemed.Exists(s => serials[s].kind == held.kind) ? (byte)4 : (byte)1;
		if (result == 1)
		{
			role.redeemed.Add(serial);
			if (held.kind == 0)
				Array.ForEach(held.rewards, r => GiveReward(client, r));
			else
			{
				SendMail(client.account.roleId, "系統", "禮物卡獎勵", "少俠兌換禮物卡的獎勵。", held.rewards);
				client.Send(30, 4);
			}
		}
		Packet reply = ByteReply(result);
		reply.Add(result == 1 ? held.kind : (byte)0);
		client.Send(2, 7, reply);
	}

	/// <summary> UICreateRole.Create_OnClick: 1 the name is free, 2 it is taken. </summary>
	static void CheckName(Client client, Packet packet)
	{
		Packet reply = new Packet();
		reply.Add((byte)(NameTaken(packet.Get<string>()) ? 2 : 1));
		client.Send(2, 4, reply);
	}

	/// <summary> UICreateRole.SendCreateRole: gender, tutorial, weapon, name; 1 made, 2 name taken, 7 no role may be made. </summary>
	static void CreateRole(Client client, Packet packet)
	{
		RoleState role = new RoleState { gender = (EGender)packet.Get<byte>() };
		packet.Get<byte>();
		role.weapon = packet.Get<byte>();
		role.name = packet.Get<string>();
		role.data.createOADate = DateTime.Now.ToOADate();

		byte result = client.account == null || client.account.role != null ? (byte)7 : NameTaken(role.name) ? (byte)2 : (byte)1;
		Packet reply = new Packet();
		reply.Add(result);
		client.Send(2, 2, reply);
		if (result != 1)
			return;
		client.account.role = role;
		SendRole(client);
	}

	/// <summary> The role's data as Protocol_002_003 reads it, type by type, ending with 0 (start the game). </summary>
	static void SendRole(Client client)
	{
		RoleState role = client.account.role;
		AwardDay(role);
		Packet packet = RoleData(1);
		packet.Add(role.name);
		packet.Add((byte)role.gender);
		client.Send(2, 3, packet);

		packet = RoleData(2);
		packet.Add(role.data);
		client.Send(2, 3, packet);

		SendMissions(client);

		packet = RoleData(15);
		packet.Add((byte)role.towns.Count);
		foreach (byte town in role.towns)
			packet.Add(town);
		client.Send(2, 3, packet);

		packet = RoleData(20);
		packet.Add(role.bagLimit);
		byte sections = 0;
		foreach (MyBagItem item in role.bag)
			sections = Math.Max(sections, item.bagIndex);
		packet.Add(sections);
		for (byte section = 1; section <= sections; section++)
		{
			MyBagItem[] items = role.bag.FindAll(item => item.bagIndex == section).ToArray();
			packet.Add((byte)items.Length);
			foreach (MyBagItem item in items)
			{
				packet.Add(item.itemIndex);
				packet.Add(item.item);
			}
		}
		packet.Add(role.bagLimitMax);
		client.Send(2, 3, packet);

		packet = RoleData(22);
		packet.Add((ushort)role.heroes.Count);
		foreach (Hero hero in role.heroes)
		{
			packet.Add(hero.data);
			packet.Add(hero.bag);
		}
		client.Send(2, 3, packet);

		packet = RoleData(23);
		packet.Add((ushort)role.heroCoins.Count);
		foreach (var coin in role.heroCoins)
		{
			packet.Add(coin.Key);
			packet.Add(coin.Value);
		}
		client.Send(2, 3, packet);

		packet = RoleData(24);
		packet.Add(role.deploy);
		client.Send(2, 3, packet);

		// The treasure maps' shards (Bag.IndianaShardBag, which counting an item not in the bag reads).
		packet = RoleData(38);
		AddShards(packet, role);
		client.Send(2, 3, packet);

		packet = RoleData(50);
		packet.Add(role.flags);
		client.Send(2, 3, packet);

		SendMallRecords(client);
		SendScroll(client);
		SendTransports(client);
		SendWelfareOpen(client);
		SendSurprise(client);
		SendRandomEvents(client);
		SendPillCounts(client);
		SendHelpers(client);
		client.Send(2, 3, RoleData(0));
	}

	static Packet RoleData(byte type)
	{
		Packet packet = new Packet();
		packet.Add(type);
		return packet;
	}

	/// <summary> RookieGuideMgr.SendLessonFlagToServer: a finished lesson's flag, kept and echoed as 2-3 type 51. </summary>
	static void FlagChange(Client client, Packet packet)
	{
		SetRoleFlag(client, packet.Get<ushort>());
	}

	/// <summary> A flag of the role set and sent as 2-3 type 51. </summary>
	static void SetRoleFlag(Client client, ushort flag)
	{
		Function.SetFlag(client.account.role.flags.m_FlagsByteArray, flag, true);
		Packet reply = RoleData(51);
		reply.Add(flag);
		reply.Add(1u);
		client.Send(2, 3, reply);
	}

	/// <summary> Protocol_002_045: deposit flags, the three funds, the month card's due date; none bought. </summary>
	static void Deposit(Client client, Packet packet)
	{
		Packet reply = new Packet();
		reply.Add(0u);
		for (int i = 0; i < 3; i++)
			reply.Add((ushort)0);
		reply.Add(0d);
		client.Send(2, 45, reply);
	}

	/// <summary>
	/// Item.Protocol_RecQueryVipInfo: the VIP level (the highest of VipData whose need the role's deposits meet), all
	/// deposited, then the gifts taken (MallRecords).
	/// </summary>
	static void Vip(Client client, Packet packet)
	{
		RoleData data = client.account.role.data;
		foreach (VipData row in Table<VipData>("VipData_C", StructReader.ReadVipDataArray))
			if (row.require <= data.totalDepositCash && row.Id > data.vip)
				data.vip = row.Id;
		Packet reply = new Packet();
		reply.Add(client.account.role.data.vip);
		reply.Add(client.account.role.data.totalDepositCash);
		reply.Add(Records(client.account.role).vipFree);
		reply.Add(Records(client.account.role).vipBought);
		client.Send((byte)ProtoIndexes.S_QUERY_VIP_INFO, (byte)ProtoIndexes.I_QUERY_VIP_INFO, reply);
	}

	/// <summary> Role.SendPlatform: the role's platform (ERolePlatform), kept; Protocol_002_100 reads the result, 1. </summary>
	static void Platform(Client client, Packet packet)
	{
		client.account.role.platform = packet.Get<byte>();
		Packet reply = new Packet();
		reply.Add((byte)1);
		client.Send((byte)EPacketReceiver.RoleBasic, (byte)ERoleBasic.Platform, reply);
	}

	/// <summary> UISystem.OnClick_ConfirmNotifications: the shake and the battle-rank notices (0 on, 1 off), kept with
	/// the role; Protocol_002_099 reads 1 (kept, the screen takes them) or 0 (a value that is neither). </summary>
	static void NotificationSettings(Client client, Packet packet)
	{
		byte shake = packet.Get<byte>(), battleRank = packet.Get<byte>();
		bool kept = shake <= 1 && battleRank <= 1;
		if (kept)
		{
			client.account.role.shakeOff = shake;
			client.account.role.battleRankOff = battleRank;
		}
		client.Send((byte)EProtocol.Delegate, 99, ByteReply((byte)(kept ? 1 : 0)));
	}

	public partial class RoleState
	{
		/// <summary> The notification settings of 2-99: 1 where the shake or the battle-rank notice is off. </summary>
		public byte shakeOff, battleRankOff;
		/// <summary> The day (from the daily refresh hour) that the award flags belong to. </summary>
		public DateTime awardDay;
	}

	/// <summary> A new day clears the award flags and counts a login day, in a row when it follows the last. </summary>
	static void AwardDay(RoleState role)
	{
		DateTime today = DateTime.Now.AddHours(-Consts.DAILY_REFRESH_HOUR).Date;
		if (role.awardDay == today)
			return;
		if (role.awardDay != default(DateTime))
		{
			role.data.dailyLoginDays++;
			role.data.continueLoginDays = role.awardDay == today.AddDays(-1) ? (byte)(role.data.continueLoginDays + 1) : (byte)0;
		}
		role.data.dailyAwardFlag = 0;
		role.awardDay = today;
	}

	static void SendAward(Client client, byte sub, byte result, RewardData reward, params byte[] kinds)
	{
		Packet reply = new Packet();
		reply.Add(result);
		if (result == 1)
		{
			GiveReward(client, reward);
			reply.Add(client.account.role.data.dailyAwardFlag);
			foreach (byte kind in kinds)
				reply.Add(kind);
			reply.Add(reward);
		}
		client.Send(2, sub, reply);
	}

	/// <summary>
	/// LoginAward.SendDailyLoginAction: today's row of DailyLoginReward (as LoginAward.CollactionAward counts the
	/// days); 1 its gift (flag 1), again from its VIP level (flag 2, doubled), 4 below that level, 3 when taken.
	/// </summary>
	static void DailyAward(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		AwardDay(role);
		int days = role.data.dailyLoginDays / 30 * 30 + role.data.dailyLoginDays % 30 + 1;
		LoginRewareData row = Array.Find(Table<LoginRewareData>("DailyLoginReward_C", StructReader.ReadLoginRewareDataArray),
			r => r.kind == ELoginreward.DailyLogin && r.days == days);
		if (row.kind != ELoginreward.DailyLogin)
			SendAward(client, 31, 2, row.rewardData);
		else if (!Function.GetFlag(role.data.dailyAwardFlag, 1))
		{
			role.data.dailyAwardFlag |= 1;
			SendAward(client, 31, 1, row.rewardData, 0, 1);
		}
		else if (row.vipLevel == 0 || Function.GetFlag(role.data.dailyAwardFlag, 2))
			SendAward(client, 31, 3, row.rewardData);
		else if (role.data.vip < row.vipLevel)
			SendAward(client, 31, 4, row.rewardData);
		else
		{
			role.data.dailyAwardFlag |= 2;
			SendAward(client, 31, 1, row.rewardData, 1, 0);
		}
	}

	/// <summary> LoginAward.SendContinueLoginAction: id, kind; the streak's row for the days in a row, once a day (flag 3). </summary>
	static void StreakAward(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		AwardDay(role);
		ushort id = packet.Get<ushort>();
		LoginRewareData row = Array.Find(Table<LoginRewareData>("DailyLoginReward_C", StructReader.ReadLoginRewareDataArray), r => r.Id == id);
		if (Function.GetFlag(role.data.dailyAwardFlag, 3))
			SendAward(client, 32, 3, row.rewardData);
		else if (row.kind != ELoginreward.ContinueLogin || packet.Get<byte>() != (byte)row.kind || row.days != role.data.continueLoginDays + 1
			|| DateTime.Now < row.startDate || DateTime.Now > row.endDate)
			SendAward(client, 32, 0, row.rewardData);
		else
		{
			role.data.dailyAwardFlag |= 4;
			SendAward(client, 32, 1, row.rewardData, 1);
		}
	}
}
