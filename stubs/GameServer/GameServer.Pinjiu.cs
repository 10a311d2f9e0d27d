// Stand-in for the game server (not the real one): the drinking contest (activity 3) that the activity screen's
// events tab starts (main 22, its subs 15-19 only). Entering is EnterMiniGame's (energy, times, level); the
// role's best score and best combo are kept, and the result is paid from the row's rewards by quarters of the
// score bar's 50000 (UIScores_Activities fills it linearly for this game).
using System;
using System.Collections.Generic;

public static partial class GameServer
{
	static readonly bool pinjiuKinds = On((byte)CommandID.ACTIVITY, (byte)ActivityCommand.DrunkardWine, EnterPinjiu)
		&& On(22, 16, PinjiuRecord)
		&& On((byte)ECmdSP.ECMD_SP_ACTIVITY, (byte)SP_ActivityCMD.ECMD_SP_ACTIVITY_PAY_dialog_ctrl, PinjiuDialog)
		&& On((byte)ECmdSP.ECMD_SP_ACTIVITY, (byte)SP_ActivityCMD.ECMD_SP_ACTIVITY_PAY_result, PinjiuOver)
		&& On((byte)ECmdSP.ECMD_SP_ACTIVITY, (byte)SP_ActivityCMD.ECMD_SP_ACTIVITY_PAY_reprice, PinjiuTake);

	/// <summary> Each role's best combo of the contest. </summary>
	static readonly Dictionary<uint, uint> pinjiuCombos = new Dictionary<uint, uint>();

	/// <summary> MActivityGUI.StartActivity and UILink (22-17): 1 entered, 250 past the day's times, else 255 (nothing opens). </summary>
	static void EnterPinjiu(Client client, Packet packet)
	{
		EProtocolCode entered = EnterMiniGame(client, EActivityType.PinJiu);
		Packet reply = new Packet();
		reply.Add((byte)(entered == EProtocolCode.Success ? 1 : entered == EProtocolCode.Unsuccessful_Role_PlayCountOver ? 250 : 255));
		client.Send(22, 17, reply);
	}

	/// <summary> UIActivity_DrinkWineData.GetPinJinData (22-16): the activity's id; 1, the role's best score and best combo. </summary>
	static void PinjiuRecord(Client client, Packet packet)
	{
		uint best, combo;
		MiniGamesOf(client.account.roleId).best.TryGetValue(EActivityType.PinJiu, out best);
		pinjiuCombos.TryGetValue(client.account.roleId, out combo);
		Packet reply = new Packet();
		reply.Add((byte)1);
		reply.Add(best);
		reply.Add(combo);
		client.Send(22, 16, reply);
	}

	/// <summary> UIActivity_Pinjiu's introductions (22-15): kind 2 the dialogue (flag 1208), kind 1 the titles
	/// (FlagIndex.PinJiuMessage), each seen and answered with its kind; 254 for another kind. </summary>
	static void PinjiuDialog(Client client, Packet packet)
	{
		byte kind = packet.Get<byte>();
		if (kind == 1 || kind == 2)
			SetRoleFlag(client, kind == 2 ? 1208 : (int)FlagIndex.PinJiuMessage, true);
		Packet reply = new Packet();
		reply.Add((byte)(kind == 1 || kind == 2 ? kind : 254));
		client.Send(22, 15, reply);
	}

	/// <summary> The contest's end (22-18): score and best combo. 1, the score and, when it isn't 0, the best of the
	/// other role that it beat by the least and that role's name (0 and ""); 0 when no contest was entered. </summary>
	static void PinjiuOver(Client client, Packet packet)
	{
		uint score = packet.Get<uint>(), combo = packet.Get<uint>();
		Packet reply = new Packet();
		if (!EndMiniGame(client, EActivityType.PinJiu, score))
		{
			reply.Add((byte)0);
			client.Send(22, 18, reply);
			return;
		}
		uint best;
		pinjiuCombos.TryGetValue(client.account.roleId, out best);
		pinjiuCombos[client.account.roleId] = Math.Max(best, combo);
		reply.Add((byte)1);
		reply.Add(score);
		if (score != 0)
		{
			uint beatenScore;
			string beaten = Beaten(client, EActivityType.PinJiu, score, out beatenScore);
			reply.Add(beatenScore);
			reply.Add(beaten);
		}
		client.Send(22, 18, reply);
	}

	/// <summary> UIActivity_Pinjiu.GetReward (22-19): the activity's id; 1 and the rewards given, 0 with no result to claim. </summary>
	static void PinjiuTake(Client client, Packet packet)
	{
		List<RewardData> rewards = ClaimMiniGame(client, EActivityType.PinJiu, new[] { 12500, 12500, 12500 });
		Packet reply = new Packet();
		reply.Add((byte)(rewards.Count > 0 ? 1 : 0));
		if (rewards.Count > 0)
		{
			AddRewards(reply, rewards);
		}
		client.Send(22, 19, reply);
	}
}
