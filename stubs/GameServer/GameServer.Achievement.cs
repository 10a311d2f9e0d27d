// Game server stand-in, main kind 17 (achievements): the progress that AchievementCondition reads (17-4), with the
// achievements of AchievementData that the role now meets marked done first (their CompleteMark flag, 2-3 type 51),
// claiming a done one's rewards once (17-2, its AwardMark flag) and wearing a claimed title (17-3).
using System;
using System.Collections.Generic;

public partial class GameServer
{
	static readonly bool achievementKinds = On(17, 4, Achievements) && On(17, 2, ClaimAchievement) && On(17, 3, WearTitle);

	static AchievementData2[] AchievementRows()
	{
		return Table<AchievementData2>("AchievementData_C", StructReader.ReadAchievementDataArray2);
	}

	/// <summary> The role's count for the kinds of achievement that the stand-in keeps; others are never met. </summary>
	static uint AchievementProgress(Client client, EAchievementkind kind)
	{
		RoleState role = client.account.role;
		switch (kind)
		{
			case EAchievementkind.Leve: return role.data.level;
			case EAchievementkind.VIP: return role.data.vip;
			case EAchievementkind.SignIN_AllDay: return role.data.dailyLoginDays + 1u;
			case EAchievementkind.Heronumber: return (uint)role.heroes.Count;
			case EAchievementkind.Friends: return (uint)FriendsOf(client.account.roleId).friends.Count;
			default: return 0;
		}
	}

	/// <summary> UIFeats.OnOpenUI: 1, then the counts in AchievementCondition's order (those the role has, the rest 0). </summary>
	static void Achievements(Client client, Packet packet)
	{
		byte[] flags = client.account.role.flags.m_FlagsByteArray;
		foreach (AchievementData2 row in AchievementRows())
			if (row.Seitch != 0 && !Function.GetFlag(flags, row.CompleteMark)
				&& AchievementProgress(client, row.Condition) >= row.ConditionParamete[0])
				SetRoleFlag(client, row.CompleteMark);

		Packet reply = new Packet();
		reply.Add((byte)1);
		for (int i = 0; i < 4; i++)
			reply.Add(0u);
		reply.Add((ushort)AchievementProgress(client, EAchievementkind.Heronumber));
		for (int i = 0; i < 9; i++)
			reply.Add(0u);
		reply.Add(AchievementProgress(client, EAchievementkind.Friends));
		reply.Add(0u);
		reply.Add((ushort)0);
		reply.Add((byte)0);
		reply.Add((ushort)client.account.role.data.continueLoginDays);
		reply.Add(0u);
		reply.Add(0u);
		reply.Add((byte)0);
		for (int i = 0; i < 5; i++)
			reply.Add(0u);
		client.Send(17, 4, reply);
	}

	/// <summary>
	/// UIFeats.CompoundButton: the achievement's id; 1 with its rewards when done and not claimed, 252 claimed,
	/// 253 not done, 254 no such achievement.
	/// </summary>
	static void ClaimAchievement(Client client, Packet packet)
	{
		ushort id = packet.Get<ushort>();
		AchievementData2 row = Array.Find(AchievementRows(), r => r.Id == id && r.Seitch != 0);
		byte[] flags = client.account.role.flags.m_FlagsByteArray;
		byte result = row.Id == 0 ? (byte)254 : Function.GetFlag(flags, row.AwardMark) ? (byte)252
			: !Function.GetFlag(flags, row.CompleteMark) ? (byte)253 : (byte)1;
		Packet reply = new Packet();
		reply.Add(result);
		if (result == 1)
		{
			SetRoleFlag(client, row.AwardMark);
			List<RewardData> rewards = new List<RewardData>(Array.FindAll(row.Reward, r => r.kind != EReward.None));
			rewards.ForEach(r => GiveReward(client, r));
			AddRewards(reply, rewards);
		}
		client.Send(17, 2, reply);
	}

	/// <summary> UIFeats.CompoundButton/UnloadTitle: the title's id (0 takes it off); 1 worn, 253 not claimed, 254 not done, 249 no such title. </summary>
	static void WearTitle(Client client, Packet packet)
	{
		ushort id = packet.Get<ushort>();
		AchievementData2 row = Array.Find(AchievementRows(), r => r.Id == id && r.Seitch != 0);
		byte[] flags = client.account.role.flags.m_FlagsByteArray;
		Packet reply = new Packet();
		reply.Add(id == 0 ? (byte)1 : row.Id == 0 ? (byte)249 : !Function.GetFlag(flags, row.CompleteMark) ? (byte)254
			: !Function.GetFlag(flags, row.AwardMark) ? (byte)253 : (byte)1);
		client.Send(17, 3, reply);
	}
}
