// Game server stand-in, main kind 11 (daily missions): the role's ten missions dealt from MissionData's Mission
// rows and sent as 2-3 type 4 with their progress (cleared stages, experience), claiming a finished one (11-51)
// and the score's milestones (11-53, the Reward rows, each once under its flag).
using System.Collections.Generic;

public partial class GameServer
{
	static readonly bool missionKinds = On((byte)ECSType.Mission, 51, ClaimMission) && On((byte)ECSType.Mission, 53, ClaimMissionScore);

	public partial class RoleState
	{
		public HashSet<ushort> missionsClaimed = new HashSet<ushort>();
	}

	static Dictionary<ushort, MissionData> missionTable;

	static Dictionary<ushort, MissionData> Missions()
	{
		return Keyed(ref missionTable, "MissionData_C", StructReader.ReadMissionDataArray, r => r.Id);
	}

	static uint Progress(RoleState role, MissionData row, uint stored)
	{
		if (row.Condition == EMissionType.Experience)
			return role.data.exp;
		if (row.Condition != EMissionType.Stage)
			return stored;
		StageData stage;
		StageOf(0, out stage);
		uint cleared = 0;
		foreach (StageData each in stageTable.Values)
			if (Function.GetFlag(role.flags.m_FlagsByteArray, each.m_StageSign))
				cleared++;
		return cleared;
	}

	/// <summary> An empty or claimed slot gets the next Mission row not held or claimed, when one is left. </summary>
	static void Deal(RoleState role, int slot)
	{
		foreach (MissionData row in Missions().Values)
			if (row.Sort == EMissionSort.Mission && !role.missionsClaimed.Contains(row.Id)
				&& System.Array.FindIndex(role.dailyMissions, m => m.Id == row.Id) < 0)
			{
				role.dailyMissions[slot] = new DailyMission { Id = row.Id };
				return;
			}
	}

	/// <summary> Protocol_002_003 type 4: the special mission, the ten missions and their progress, refreshes, done, score. </summary>
	static void SendMissions(Client client)
	{
		RoleState role = client.account.role;
		Packet packet = RoleData(4);
		packet.Add(role.specialMission);
		for (int i = 0; i < role.dailyMissions.Length; i++)
		{
			if (role.dailyMissions[i].Id == 0)
				Deal(role, i);
			MissionData row;
			if (Missions().TryGetValue(role.dailyMissions[i].Id, out row))
				role.dailyMissions[i].Number = Progress(role, row, role.dailyMissions[i].Number);
			packet.Add(role.dailyMissions[i]);
		}
		packet.Add(role.missionRefreshes);
		packet.Add(role.missionsDone);
		packet.Add(role.missionScore);
		client.Send(2, 3, packet);
	}

	static void GiveReward(Client client, RewardData reward)
	{
		uint amount = reward.parameters[(int)ERewardParameter.Amount];
		if (reward.kind == EReward.Money)
			AddMoney(client, amount);
		else if (reward.kind == EReward.Exp)
			SendRoleValue(client, 3, client.account.role.data.exp += amount);
		else if (reward.kind == EReward.Item)
			GiveItem(client, (ushort)reward.parameters[0], (int)amount);
	}

	/// <summary> Rewards as RewardData(ref Packet) reads them, after their count. </summary>
	static void AddRewards(Packet packet, List<RewardData> rewards)
	{
		packet.Add((byte)rewards.Count);
		foreach (RewardData reward in rewards)
		{
			packet.Add((byte)reward.kind);
			packet.Add(reward.parameters[0]);
			packet.Add(reward.parameters[1]);
		}
	}

	static void SendRewards(Client client, byte sub, List<RewardData> rewards)
	{
		Packet reply = new Packet();
		reply.Add((byte)(rewards.Count > 0 ? 1 : 0));
		AddRewards(reply, rewards);
		client.Send((byte)ECSType.Mission, sub, reply);
	}

	/// <summary> UIMission.OnClickLinkOrReward: the mission's index (from 1); its reward when finished and not claimed. </summary>
	static void ClaimMission(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		int slot = packet.Get<byte>() - 1;
		List<RewardData> rewards = new List<RewardData>();
		MissionData row;
		if (slot >= 0 && slot < role.dailyMissions.Length && Missions().TryGetValue(role.dailyMissions[slot].Id, out row)
			&& !role.missionsClaimed.Contains(row.Id)
			&& Progress(role, row, role.dailyMissions[slot].Number) >= Singleton<Mission>.Inst.GetConditionNumber(row.Condition, row.Parametric))
		{
			role.missionsClaimed.Add(row.Id);
			role.missionsDone++;
			role.missionScore += row.Fraction;
			GiveReward(client, row.Reward);
			rewards.Add(row.Reward);
			Deal(role, slot);
			SendMissions(client);
		}
		SendRewards(client, 51, rewards);
	}

	/// <summary> UIMission.OnClickSpecialReward: every milestone the score has reached and not yet claimed. </summary>
	static void ClaimMissionScore(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		List<RewardData> rewards = new List<RewardData>();
		foreach (MissionData row in Missions().Values)
			if (row.Sort == EMissionSort.Reward && row.Fraction <= role.missionScore && !Function.GetFlag(role.flags.m_FlagsByteArray, row.FlagId))
			{
				SetRoleFlag(client, row.FlagId);
				GiveReward(client, row.Reward);
				rewards.Add(row.Reward);
			}
		SendRewards(client, 53, rewards);
	}
}
