// Stand-in for the game server (not the real one): the mini-games that the activity screen starts (main 20
// and 22, only their own subs): click-add-one (22-41..45), the eyesight game (20-71, 20-72) and steel
// (twenty, 22-31), and the day's record that steel and eyesight ask for (20-60). Entering costs the five energy that MActivityGUI checks, counts as the activity's times (20-59) up to the
// ActivityData row's timesLimit, and needs its requireLv; a game's result is kept on the role until it
// is claimed, and paid from the row's rewards by the score bands that the client's score bar shows.
using System;
using System.Collections.Generic;

public static partial class GameServer
{
	static readonly bool miniGameKinds = On(22, 43, EnterClickAddOne)
		&& On((byte)msg_define.MsgMain.MINIGAME_MSG, (byte)msg_define.MsgSub.MINIGAME_ACTIVEINST_QUERY, ClickAddOneRecord)
		&& On((byte)msg_define.MsgMain.MINIGAME_MSG, (byte)msg_define.MsgSub.MINIGAME_ACTIVEINST_PARTINSTR_QUERY, ClickAddOneHint)
		&& On((byte)msg_define.MsgMain.MINIGAME_MSG, (byte)msg_define.MsgSub.MINIGAME_ACTIVEINST_OVER, ClickAddOneOver)
		&& On((byte)msg_define.MsgMain.MINIGAME_MSG, (byte)msg_define.MsgSub.MINIGAME_ACTIVEINST_TAKE, ClickAddOneTake)
		&& On(20, 71, EnterEyeSight) && On(20, 72, EyeSightOver) && On((byte)ECommand.Steel, (byte)Steel.Switch, SteelSwitch)
		&& On((byte)ECommand.Activity, (byte)Activity.Sc_ChestComplete, GameRecord);

	/// <summary> The games whose screens ask for the day's record (20-60): steel's under another type than Protocol_020_060
	/// reads it under (Twenty.SendSteelTodayScore, type Back), eyesight's under its own (UIMatching.SendTodayScore, 17). </summary>
	static readonly Dictionary<byte, EActivityType> recordAsked = new Dictionary<byte, EActivityType>
		{ { (byte)EActivityType.Back, EActivityType.Steel }, { (byte)EActivityType.HeroEatHamburger, EActivityType.HeroEatHamburger } };

	/// <summary> 20-60: the game's record as Protocol_020_060 reads it: 1, the game, then for steel the times played,
	/// the best score and the resets (0), for eyesight the times left, the best score and the time left (0); 0 for
	/// another type. </summary>
	static void GameRecord(Client client, Packet packet)
	{
		EActivityType game;
		Packet reply = new Packet();
		if (!recordAsked.TryGetValue(packet.Get<byte>(), out game) || ActivityRow(game) == null)
		{
			reply.Add((byte)0);
			client.Send((byte)ECommand.Activity, (byte)Activity.Sc_ChestComplete, reply);
			return;
		}
		byte times = ArenaTimes(client.account.roleId)[(byte)game - 1];
		uint best;
		MiniGamesOf(client.account.roleId).best.TryGetValue(game, out best);
		reply.Add((byte)1);
		reply.Add((byte)game);
		reply.Add(game == EActivityType.Steel ? times : (byte)Math.Max(0, ActivityRow(game).Value.timesLimit - times));
		reply.Add(best);
		reply.Add((byte)0);
		client.Send((byte)ECommand.Activity, (byte)Activity.Sc_ChestComplete, reply);
	}

	/// <summary> A role's games: the best score and combo of each, the result not yet claimed, the game entered. </summary>
	class MiniGameRecord
	{
		public Dictionary<EActivityType, uint> best = new Dictionary<EActivityType, uint>();
		public uint bestCombo;
		public uint total;
		public EActivityType playing;
		public uint unclaimed;
		public EActivityType unclaimedGame;
	}

	static readonly Dictionary<uint, MiniGameRecord> miniGames = new Dictionary<uint, MiniGameRecord>();

	static MiniGameRecord MiniGamesOf(uint roleId)
	{
		return Entry(miniGames, roleId, () => new MiniGameRecord());
	}

	static ActivityData? ActivityRow(EActivityType type)
	{
		foreach (ActivityData row in Table<ActivityData>("ActivityData_C", StructReader.ReadActivityDataArray))
			if (row.Id == (byte)type && row.available != 0)
				return row;
		return null;
	}

	/// <summary>
	/// A game entered: Fail_Activity_NotInTime when its row isn't open, Fail_Activity_LevelNotReach below its
	/// requireLv, Error_Role_EnergyNotEnough under 5 energy, Unsuccessful_Role_PlayCountOver past timesLimit;
	/// else the energy taken (3-0 type 60), the time counted (20-59) and Success.
	/// </summary>
	static EProtocolCode EnterMiniGame(Client client, EActivityType type)
	{
		RoleState role = client.account.role;
		ActivityData? row = ActivityRow(type);
		byte[] times = ArenaTimes(client.account.roleId);
		if (row == null)
			return EProtocolCode.Fail_Activity_NotInTime;
		if (role.data.level < row.Value.requireLv)
			return EProtocolCode.Fail_Activity_LevelNotReach;
		if (role.data.energy < 5)
			return EProtocolCode.Error_Role_EnergyNotEnough;
		if (times[(byte)type - 1] >= row.Value.timesLimit)
			return EProtocolCode.Unsuccessful_Role_PlayCountOver;
		SendRoleValue(client, 60, role.data.energy -= 5);
		Packet packet = new Packet();
		packet.Add((byte)type);
		packet.Add(++times[(byte)type - 1]);
		client.Send(20, 59, packet);
		MiniGamesOf(client.account.roleId).playing = type;
		return EProtocolCode.Success;
	}

	/// <summary> The score of a game ended, kept to be claimed; false when no game was entered. </summary>
	static bool EndMiniGame(Client client, EActivityType type, uint score)
	{
		MiniGameRecord record = MiniGamesOf(client.account.roleId);
		if (record.playing != type)
			return false;
		record.playing = EActivityType.None;
		record.unclaimed = score;
		record.unclaimedGame = type;
		record.total += score;
		uint best;
		record.best.TryGetValue(type, out best);
		record.best[type] = Math.Max(best, score);
		return true;
	}

	/// <summary> The rewards of the unclaimed result: the row's first always, each next one for each band of
	/// the score bar passed (UIScores_Activities' ranges, one after another); each given to the role. </summary>
	static List<RewardData> ClaimMiniGame(Client client, EActivityType type, int[] bands)
	{
		MiniGameRecord record = MiniGamesOf(client.account.roleId);
		List<RewardData> rewards = new List<RewardData>();
		ActivityData? row = ActivityRow(type);
		if (record.unclaimedGame != type || row == null)
			return rewards;
		record.unclaimedGame = EActivityType.None;
		long passed = record.unclaimed;
		for (int i = 0; i < row.Value.rewards.Length && row.Value.rewards[i].kind != 0; i++)
		{
			if (i > 0 && (passed -= bands[i - 1]) < 0)
				break;
			rewards.Add(row.Value.rewards[i]);
			GiveReward(client, row.Value.rewards[i]);
		}
		return rewards;
	}

	/// <summary> The other role whose best of the game this score beat by the least ("" for none), and that best. </summary>
	static string Beaten(Client client, EActivityType type, uint score, out uint beatenScore)
	{
		string beaten = string.Empty;
		beatenScore = 0;
		foreach (Account account in accounts.Values)
		{
			uint best;
			if (account.role != null && account.roleId != client.account.roleId
				&& MiniGamesOf(account.roleId).best.TryGetValue(type, out best) && best < score && best >= beatenScore)
			{
				beaten = account.role.name;
				beatenScore = best;
			}
		}
		return beaten;
	}

	/// <summary> MActivityGUI.StartActivity (22-43): the result of entering. </summary>
	static void EnterClickAddOne(Client client, Packet packet)
	{
		Packet reply = new Packet();
		reply.Add((byte)EnterMiniGame(client, EActivityType.ClickAddOne));
		client.Send(22, 43, reply);
	}

	/// <summary> UIClickAddOne.OnOpenUI (22-42): Success, the role's best score and best combo. </summary>
	static void ClickAddOneRecord(Client client, Packet packet)
	{
		MiniGameRecord record = MiniGamesOf(client.account.roleId);
		uint best;
		record.best.TryGetValue(EActivityType.ClickAddOne, out best);
		Packet reply = new Packet();
		reply.Add((byte)EProtocolCode.Success);
		reply.Add(best);
		reply.Add(record.bestCombo);
		client.Send(22, 42, reply);
	}

	/// <summary> The game's introductions seen (22-41): kind 1 the titles (flag 2411), 2 the dialogue (flag 1210). </summary>
	static void ClickAddOneHint(Client client, Packet packet)
	{
		byte kind = packet.Get<byte>();
		Packet reply = new Packet();
		if (kind == 1 || kind == 2)
		{
			SetRoleFlag(client, kind == 1 ? (int)EFlagsIndex.FLAGS_2411 : 1210, true);
			reply.Add((byte)(kind == 1 ? EProtocolCode.Success_Set_Story_Hint1 : EProtocolCode.Success_Set_Story_Hint2));
		}
		else
			reply.Add((byte)EProtocolCode.Error_Unknow_kind);
		client.Send(22, 41, reply);
	}

	/// <summary>
	/// UIClickAddOne.SendScoreAndCombo (22-44): score, combo, largest number. Success, the role's total and,
	/// for the banner, the other role whose best this score beat by the least, and that best ("" and 0 for
	/// none); Error_Server when no game was entered.
	/// </summary>
	static void ClickAddOneOver(Client client, Packet packet)
	{
		uint score = packet.Get<uint>(), combo = packet.Get<uint>();
		Packet reply = new Packet();
		if (!EndMiniGame(client, EActivityType.ClickAddOne, score))
		{
			reply.Add((byte)EProtocolCode.Error_Server);
			client.Send(22, 44, reply);
			return;
		}
		MiniGameRecord record = MiniGamesOf(client.account.roleId);
		record.bestCombo = Math.Max(record.bestCombo, combo);
		uint beatenScore;
		string beaten = Beaten(client, EActivityType.ClickAddOne, score, out beatenScore);
		reply.Add((byte)EProtocolCode.Success);
		reply.Add(record.total);
		reply.Add(beatenScore);
		reply.Add(beaten);
		client.Send(22, 44, reply);
	}

	/// <summary> UIScores_Activities' claim (22-45): Success and the rewards given; Error_Activity_RunOutOf with no result to claim. </summary>
	static void ClickAddOneTake(Client client, Packet packet)
	{
		List<RewardData> rewards = ClaimMiniGame(client, EActivityType.ClickAddOne, new[] { 15000, 15000, 35000, 135000 });
		Packet reply = new Packet();
		reply.Add((byte)(rewards.Count > 0 ? EProtocolCode.Success : EProtocolCode.Error_Activity_RunOutOf));
		if (rewards.Count > 0)
		{
			AddRewards(reply, rewards);
		}
		client.Send(22, 45, reply);
	}

	/// <summary> MActivityGUI.StartActivity (20-71): 1 entered, else 0. </summary>
	static void EnterEyeSight(Client client, Packet packet)
	{
		Packet reply = new Packet();
		reply.Add((byte)(EnterMiniGame(client, EActivityType.HeroEatHamburger) == EProtocolCode.Success ? 1 : 0));
		client.Send(20, 71, reply);
	}

	/// <summary>
	/// UIMatching.SendGameFinished (20-72): the score. 1, the rewards given at once (by UIScores_Activities'
	/// eyesight bands), then 1 with the role it beat (0, its best, its name) or 0; 0 when no game was entered.
	/// </summary>
	static void EyeSightOver(Client client, Packet packet)
	{
		uint score = packet.Get<uint>();
		Packet reply = new Packet();
		if (!EndMiniGame(client, EActivityType.HeroEatHamburger, score))
		{
			reply.Add((byte)0);
			client.Send(20, 72, reply);
			return;
		}
		List<RewardData> rewards = ClaimMiniGame(client, EActivityType.HeroEatHamburger, new[] { 10000, 10000, 45000, 85000 });
		reply.Add((byte)1);
		AddRewards(reply, rewards);
		uint beatenScore;
		string beaten = Beaten(client, EActivityType.HeroEatHamburger, score, out beatenScore);
		reply.Add((byte)(beaten.Length > 0 ? 1 : 0));
		if (beaten.Length > 0)
		{
			reply.Add(0u);
			reply.Add(beatenScore);
			reply.Add(beaten);
		}
		client.Send(20, 72, reply);
	}

	/// <summary>
	/// Twenty's requests (22-31), by their first byte: 5 the entry's cost (answered 5: SUCCESS after EnterMiniGame,
	/// GET_REWARD_LIMIT past the times, HAVE_NOT_ACTIVITY when closed or below the level, ENOUGH_GOLD_LEAF
	/// without the energy), 1 the board opened (1: SUCCESS for the game entered, else FAIL), 2 the result
	/// (largest cube, score, seconds): 2 with the rewards by the score bar's steel bands, paid at once, then 4
	/// with the role's best, the role it beat and that role's best (GET_REWARD HAVE_NOT_ACTIVITY without a game).
	/// </summary>
	static void SteelSwitch(Client client, Packet packet)
	{
		byte state = packet.Get<byte>();
		Packet reply = new Packet();
		if (state == 5)
		{
			EProtocolCode entered = EnterMiniGame(client, EActivityType.Steel);
			reply.Add((byte)EProtocolKind.ADD_ATTACK_TIME);
			reply.Add((byte)(entered == EProtocolCode.Success ? EMsgKind.SUCCESS : entered == EProtocolCode.Unsuccessful_Role_PlayCountOver ? EMsgKind.GET_REWARD_LIMIT
				: entered == EProtocolCode.Error_Role_EnergyNotEnough ? EMsgKind.ENOUGH_GOLD_LEAF : EMsgKind.HAVE_NOT_ACTIVITY));
		}
		else if (state == 1)
		{
			// Opened: its introductions (the dialogue, the titles) are seen, once in a life and today (flags 1209, 2401).
			bool playing = MiniGamesOf(client.account.roleId).playing == EActivityType.Steel;
			if (playing)
			{
				SetRoleFlag(client, 1209, true);
				SetRoleFlag(client, 2401, true);
			}
			reply.Add((byte)EProtocolKind.GAME_OPEN);
			reply.Add((byte)(playing ? EMsgKind.SUCCESS : EMsgKind.FAIL));
		}
		else if (state == 2)
		{
			packet.Get<byte>();
			uint score = packet.Get<uint>();
			reply.Add((byte)EProtocolKind.GET_REWARD);
			if (!EndMiniGame(client, EActivityType.Steel, score))
				reply.Add((byte)EMsgKind.HAVE_NOT_ACTIVITY);
			else
			{
				List<RewardData> rewards = ClaimMiniGame(client, EActivityType.Steel, new[] { 500, 500, 2000, 12000 });
				reply.Add((byte)EMsgKind.SUCCESS);
				AddRewards(reply, rewards);
				client.Send((byte)ECommand.Steel, (byte)Steel.Switch, reply);
				uint beatenScore;
				string beaten = Beaten(client, EActivityType.Steel, score, out beatenScore);
				reply = new Packet();
				reply.Add((byte)EProtocolKind.ENTER_RANKING_CONDITION);
				reply.Add(MiniGamesOf(client.account.roleId).best[EActivityType.Steel]);
				reply.Add(beatenScore);
				reply.Add(beaten);
			}
		}
		else
			return;
		client.Send((byte)ECommand.Steel, (byte)Steel.Switch, reply);
	}
}
