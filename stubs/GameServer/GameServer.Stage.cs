// Game server stand-in, main kind 10 (stage): entering a stage (10-1), challenging one (10-51, with the helper chosen
// of those that 15-50 offered, its hero sent to fight beside the team) and its result (10-59), checked against the
// stage's rows and answered with their rewards.
using System.Collections.Generic;

public partial class GameServer
{
	static readonly bool stageKinds = On((byte)KindOfClient.STAGE, (byte)ProtoIndexOfStage.ENTERSTAGE, EnterStage)
		&& On(10, 51, Challenge) && On(10, 59, StageResult);

	static Dictionary<ushort, StageData> stageTable;

	static bool StageOf(ushort id, out StageData stage)
	{
		return Keyed(ref stageTable, "StageData_C", StructReader.ReadStageDataArray, s => s.m_ID).TryGetValue(id, out stage);
	}

	/// <summary> A grown role of the stand-in's own, a boy with a sword, under its account (password 123456): past the first
	/// stage (102) and the town's lessons up to the arena's (RookieGuideMgr's lesson 103, whose flag the Tensha drum's town
	/// button waits for; the record's, 64). </summary>
	static RoleState Grown(string account, uint roleId, string name, ushort level)
	{
		RoleState role = new RoleState { name = name, gender = EGender.Boy, weapon = (byte)EWeapon.Sword };
		role.data.level = level;
		accounts[account] = new Account { name = account, password = "123456", roleId = roleId, role = role };
		StageData first;
		StageOf(102, out first);
		role.flags.m_FlagsByteArray.SetFlag(first.m_StageSign, true);
		foreach (RookieGuideDataType lesson in Table<RookieGuideDataType>("RookieGuideData_C", DataReader.ReadRookieGuideDataTypeArray))
			if (lesson.LessonID == (ushort)RookieGuideMgr.ESpecailLessonID.IntoDaDou_01_FindDoor
				|| lesson.LessonID == (ushort)RookieGuideMgr.ESpecailLessonID.Record_01_FindNpc)
				role.flags.m_FlagsByteArray.SetFlag(lesson.LessonFlagID, true);
		return role;
	}

	/// <summary>
	/// Main.CreateRoleToGame: stage id, 0, 0; 1 lets a role in, 0 refuses a connection without one. A role
	/// that hasn't cleared the first stage (102) is then granted its challenge (10-51), which the client
	/// fights as Role.m_CurPuzzleID and ends with 10-59; a role without heroes first gets the hero of the
	/// weapon it chose (8-1), to lead its first team (8-11).
	/// </summary>
	static void EnterStage(Client client, Packet packet)
	{
		bool role = client.account != null && client.account.role != null;
		Packet reply = new Packet();
		reply.Add((byte)(role ? 1 : 0));
		client.Send((byte)KindOfClient.STAGE, (byte)ProtoIndexOfStage.ENTERSTAGE, reply);
		StageData stage;
		if (!role || !StageOf(packet.Get<ushort>(), out stage) || stage.m_ID != Consts.FIRST_PUZZLE_ID
			|| Function.GetFlag(client.account.role.flags.m_FlagsByteArray, stage.m_StageSign))
			return;
		RoleState state = client.account.role;
		foreach (HeroData hero in Table<HeroData>("HeroData_C", DataReader.ReadHeroDataArray))
			if (state.heroes.Count == 0 && hero.IsOpen && (byte)hero.Weapon == state.weapon)
			{
				state.deploy.teamInfo[0].HeroIDAy[0] = JoinHero(client, hero).data.npcId;
				Packet team = new Packet();
				team.Add((byte)1);
				foreach (uint id in state.deploy.teamInfo[0].HeroIDAy)
					team.Add(id);
				client.Send(8, 11, team);
			}
		client.Send(10, 51, Enter(state, stage));
	}

	/// <summary> 10-51's grant, and a world event's (10-61) before its helper: the stage is being fought; 1, the treasure count, the two damage variances. </summary>
	static Packet Enter(RoleState role, StageData stage)
	{
		role.stage = stage.m_ID;
		Packet reply = new Packet();
		reply.Add((byte)1);
		reply.Add((byte)0);
		reply.Add((ushort)random.Next(100));
		reply.Add((ushort)random.Next(100));
		return reply;
	}

	/// <summary>
	/// UIStageInfo.SendChallenge: stage, helper index, helper role, helper hero. A known stage whose level,
	/// earlier stages and energy the role meets, with no helper or the one offered (ChosenHelper), is entered, its energy
	/// taken (3-0 type 12), the helper's hero sent after the grant; otherwise 0.
	/// </summary>
	static void Challenge(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		StageData stage;
		bool known = StageOf(packet.Get<ushort>(), out stage), refused;
		Hero helper = ChosenHelper(client, packet.Get<byte>(), packet.Get<uint>(), packet.Get<byte>(), out refused);
		bool open = known && !refused && role.data.level >= stage.m_LevelOfEnter && role.data.physical >= stage.m_Energy
			&& (stage.m_PreposStageSignOne == 0 || Function.GetFlag(role.flags.m_FlagsByteArray, stage.m_PreposStageSignOne))
			&& (stage.m_PreposStageSignTwo == 0 || Function.GetFlag(role.flags.m_FlagsByteArray, stage.m_PreposStageSignTwo));
		if (!open)
		{
			Packet reply = new Packet();
			reply.Add((byte)0);
			client.Send(10, 51, reply);
			return;
		}
		role.data.physical -= stage.m_Energy;
		SendRoleValue(client, 12, role.data.physical);
		Packet granted = Enter(role, stage);
		if (helper != null)
		{
			// BattleManager.SetFriendData: the helper's hero, its equipment, its guild's buildings (none).
			granted.Add(helper.data);
			granted.Add(helper.bag);
			granted.Add((byte)0);
		}
		client.Send(10, 51, granted);
	}

	/// <summary>
	/// BattleManager_ClientVerify.SendLeaveStage: the stage and 1 (won) or 2 (lost). A win of the stage
	/// being fought gives its bonus rewards and treasures (money and experience as 3-0, items into the bag)
	/// and sets its flag (2-3 type 51); the answer is 1, then 1, the rewards, three empty lists and no
	/// chests, or 0 when nothing was given (a loss, or the first stage). Any other stage is answered 0.
	/// </summary>
	static void StageResult(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		StageData stage;
		bool known = StageOf(packet.Get<ushort>(), out stage);
		bool won = packet.Get<byte>() == 1;
		Packet reply = new Packet();
		if (!known || stage.m_ID != role.stage)
		{
			reply.Add((byte)0);
			client.Send(10, 59, reply);
			return;
		}
		role.stage = 0;
		List<RewardData> rewards = won ? PayStage(client, stage) : new List<RewardData>();
		if (won)
		{
			Function.SetFlag(role.flags.m_FlagsByteArray, stage.m_StageSign, true);
			Packet flag = RoleData(51);
			flag.Add(stage.m_StageSign);
			flag.Add(1u);
			client.Send(2, 3, flag);
			SendMissions(client);
		}
		reply.Add((byte)1);
		reply.Add((byte)(rewards.Count > 0 ? 1 : 0));
		if (rewards.Count > 0)
		{
			AddRewards(reply, rewards);
			for (int i = 0; i < 4; i++)
				reply.Add((byte)0);
		}
		client.Send(10, 59, reply);
		SendHelpers(client);
	}

	/// <summary> A won stage's bonus rewards and treasures, given to the role (money and experience as 3-0, items into the bag). </summary>
	static List<RewardData> PayStage(Client client, StageData stage)
	{
		List<RewardData> rewards = new List<RewardData>();
		foreach (RewardData bonus in stage.m_BonusRewardData)
			if (bonus.kind != EReward.None)
				rewards.Add(bonus);
		foreach (StageTresure treasure in stage.m_ArrayTresureInfo)
			if (treasure.m_ID != 0)
				rewards.Add(new RewardData(EReward.Item, treasure.m_ID, treasure.m_Count));
		foreach (RewardData reward in rewards)
			GiveReward(client, reward);
		return rewards;
	}
}
