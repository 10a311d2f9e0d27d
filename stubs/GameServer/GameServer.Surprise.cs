// Stand-in for the game server (not the real one): the surprise page's requests (UIWelfare_Surprise): the meals'
// stamina of main 9 (DaldetroProtocol.Surprise), claimed once a meal a day within its hours (the slots that
// Welfare_Surprise.GetTime_Physical names, flags 2407-2409), and the money tree (9-60 kind 7, open for the server's
// first week; its shakes 22-21 paid by MoneyRollData's stages from the cash deposited that day, action flag 10455).
using System;

public static partial class GameServer
{
	static readonly bool surpriseKinds = On((byte)DaldetroProtocol.Surprise, (byte)global::Client.Surprise.GettingPhysical, ClaimMeal)
		&& On(22, 21, ShakeMoneyTree);

	/// <summary> Tests move the stand-in's clock (the login's server time follows it). </summary>
	public static TimeSpan clockShift;

	static DateTime Now { get { return DateTime.Now + clockShift; } }

	/// <summary> The meals' slots (1 noon, 2 evening, 3 night): start hour and minute, length in minutes, stamina. </summary>
	static readonly int[,] meals = { { 11, 30, 150, 130 }, { 17, 30, 150, 70 }, { 22, 30, 150, 70 } };

	public partial class RoleState
	{
		/// <summary> The day (from the daily refresh hour) that the meals' flags belong to. </summary>
		public DateTime mealDay;
	}

	/// <summary> After login: the money tree's week (9-60 kind 7), and a new day's meals cleared (2-3 type 51). </summary>
	static void SendSurprise(Client client)
	{
		Packet packet = new Packet();
		packet.Add((byte)7);
		packet.Add((byte)1);
		packet.Add(startTime.Date.ToOADate());
		packet.Add(startTime.Date.AddDays(7).ToOADate());
		client.Send(9, 60, packet);
		RoleState role = client.account.role;
		DateTime today = Now.AddHours(-Consts.DAILY_REFRESH_HOUR).Date;
		if (role.mealDay == today)
			return;
		role.mealDay = today;
		for (int flag = 2407; flag <= 2409; flag++)
			SetRoleFlag(client, flag, false);
	}

	/// <summary> BtnGetErengy_OnClick: the meal's slot; Protocol_009_050 reads 1 (the stamina given first, 3-0 type
	/// 12) or 0: outside the slot's hours, taken today, or stamina past 999 less the meal's. </summary>
	static void ClaimMeal(Client client, Packet packet)
	{
		int slot = packet.Get<byte>() - 1;
		RoleData data = client.account.role.data;
		bool open = slot >= 0 && slot < 3;
		if (open)
		{
			DateTime start = Now.Date.AddHours(meals[slot, 0]).AddMinutes(meals[slot, 1]);
			if (start > Now)
				start = start.AddDays(-1);
			open = Now < start.AddMinutes(meals[slot, 2]) && !Function.GetFlag(client.account.role.flags.m_FlagsByteArray, 2407 + slot)
				&& data.physical <= 999 - meals[slot, 3];
		}
		if (open)
		{
			SetRoleFlag(client, 2407 + slot, true);
			SendRoleValue(client, 12, data.physical = (ushort)(data.physical + meals[slot, 3]));
		}
		Packet reply = new Packet();
		reply.Add((byte)(open ? 1 : 0));
		client.Send((byte)DaldetroProtocol.Surprise, (byte)global::Client.Surprise.GettingPhysical, reply);
	}

	/// <summary> MMoneyTree.EndShake: the stage shaken (from 1). Protocol_022_021 reads 3 outside the tree's week, 2 and
	/// the role's stage when it isn't the next, 4 the day's deposit below the stage's cost, 5 too little cash; 1: the
	/// cost paid, between its Basis and Total given back as gifted cash (3-0 type 7), then the gain, the stage and
	/// all gained. </summary>
	static void ShakeMoneyTree(Client client, Packet packet)
	{
		int stage = packet.Get<int>();
		RoleData data = client.account.role.data;
		MoneyRollData[] stages = Table<MoneyRollData>("MoneyRollData_C", StructReader.ReadMoneyRollDataArray);
		uint deposit = Array.Find(client.account.role.flags.m_FlagRDBFlagTmpTypeArray, f => f.m_EventID == 10455).m_EventStatus;
		Packet reply = new Packet();
		if (Now < startTime.Date || Now >= startTime.Date.AddDays(7))
			reply.Add((byte)3);
		else if (stage != data.m_MoneyTreeStage + 1 || stage > stages.Length)
		{
			reply.Add((byte)2);
			reply.Add(data.m_MoneyTreeStage);
		}
		else if (deposit < stages[stage - 1].Cost)
			reply.Add((byte)4);
		else if (data.cash < stages[stage - 1].Cost)
			reply.Add((byte)5);
		else
		{
			MoneyRollData row = stages[stage - 1];
			ushort gain = (ushort)random.Next(row.Basis, row.Total + 1);
			Pay(client, true, row.Cost);
			data.HandselCash += gain;
			SendCash(client);
			data.m_MoneyTreeStage = (byte)stage;
			data.m_MoneyTreeAmount += gain;
			reply.Add((byte)1);
			reply.Add(gain);
			reply.Add(data.m_MoneyTreeStage);
			reply.Add(data.m_MoneyTreeAmount);
		}
		client.Send(22, 21, reply);
	}
}
