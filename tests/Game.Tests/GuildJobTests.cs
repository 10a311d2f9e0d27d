using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using Xunit;

// The guild's jobs as the game sends them to the game server stand-in and reads its replies: find and
// join, create, members, board and leaving.
public class GuildJobTests
{
	static GameServer.Account NewRole(string name)
	{
		GameServer.Account account = LoginTests.NewRole(name);
		Singleton<Data>.Inst.m_BuildData = System.Linq.Enumerable.ToDictionary(DataReader.ReadBuildDataArray(Resources.Load<TextAsset>("Data/Organizebuilding_C").bytes), b => b.Id);
		Singleton<Society>.Inst.m_PlayerGuildData = new PlayerGuildInfo();
		Singleton<Society>.Inst.SendGetServerGuildList();
		LoginTests.RunUntil(() => Singleton<Society>.Inst.m_ServerGuilds.Count >= 2);
		return account;
	}

	static ushort IndexOf(string guild)
	{
		foreach (var pair in Singleton<Society>.Inst.m_ServerGuilds)
			if (pair.Value.GuildName == guild)
				return pair.Key;
		return 0;
	}

	[Fact]
	public void AFullGuildRefusesAndOneWithRoomTakesTheRole()
	{
		GameServer.Account account = NewRole("Oriole");
		Society society = Singleton<Society>.Inst;
		ushort full = IndexOf("白鶴門"), room = IndexOf("青龍幫");
		society.SendApplyGuild(full, society.m_ServerGuilds[full].GuildID);
		society.SendApplyGuild(room, society.m_ServerGuilds[room].GuildID);
		LoginTests.RunUntil(() => society.m_IsHaveGuild);
		Assert.Equal("青龍幫", society.m_PlayerGuildData.GuildName);
		Assert.Equal(new uint[] { GameServer.AzureId, account.roleId }, society.m_PlayerGuildData.GuildMemberList.ConvertAll(m => m.FriendData.roleId));
		Assert.Equal(EGuildCareer.Normal, society.GetGuildCareer(account.roleId));
		Assert.DoesNotContain(account.roleId, GameServer.guilds.Find(g => g.name == "白鶴門").members);
	}

	[Fact]
	public void ATakenNameIsRefusedAndANewGuildCostsItsPrice()
	{
		GameServer.Account account = NewRole("Kestrel");
		account.role.data.level = 20;
		account.role.data.HandselCash = 600;
		MGuildListUI list = new GameObject("GuildList").AddComponent<MGuildListUI>();
		list.m_InputName = new GameObject("Name").AddComponent<UIInput>();
		list.m_InputInfo = new GameObject("Info").AddComponent<UIInput>();
		list.m_FrameObj = new GameObject("Frame");
		Text.illegalNames = new System.Collections.Generic.List<string>();
		list.m_InputName.value = "青龍幫";
		list.OnClick_OK();
		list.m_InputName.value = "鷺鷥會";
		list.OnClick_OK();
		LoginTests.RunUntil(() => Singleton<Society>.Inst.m_PlayerGuildData.GuildName == "鷺鷥會");
		Assert.Single(GameServer.guilds.FindAll(g => g.name == "青龍幫"));
		Assert.Equal(100u, Singleton<Role>.Inst.roleData.cash);
		Assert.Equal(EGuildCareer.Boss, Singleton<Society>.Inst.GetGuildCareer(account.roleId));

		// With the next level's development its boss upgrades it, the development spent.
		GameServer.Guild guild = GameServer.GuildOf(account.roleId);
		guild.reputation = 1200;
		Singleton<Society>.Inst.m_PlayerGuildData.GuildReputation = 1200;
		Singleton<Data>.Inst.organizeData = System.Linq.Enumerable.ToDictionary(StructReader.ReadOrganizeDataArray(Resources.Load<TextAsset>("Data/OrganizeData_C").bytes), o => (ushort)o.GuildLv);
		Singleton<Society>.Inst.SendUpgradeGuild();
		LoginTests.RunUntil(() => Singleton<Society>.Inst.m_PlayerGuildData.GuildLv == 2);
		Assert.Equal(200u, guild.reputation);

		// With a guild, a second one is refused by the server too.
		list.m_InputName.value = "白鷺堂";
		list.OnClick_OK();
		LoginTests.RunUntil(() => !UIs.Visible<UIWaiting>());
		Assert.Null(GameServer.guilds.Find(g => g.name == "白鷺堂"));
	}

	// Joining the Blue Dragon, which has room, as MGuildListUI's apply button sends it.
	static void JoinBlueDragon()
	{
		Society society = Singleton<Society>.Inst;
		ushort room = IndexOf("青龍幫");
		society.SendApplyGuild(room, society.m_ServerGuilds[room].GuildID);
		LoginTests.RunUntil(() => society.m_IsHaveGuild);
	}

	[Fact]
	public void PostsAreReadBackNewestFirstTheGuildsAreRankedAndLeavingEndsTheMembership()
	{
		GameServer.Account account = NewRole("Plover");
		Society society = Singleton<Society>.Inst;
		JoinBlueDragon();

		MGuildInfoUI info = new GameObject("GuildInfo").AddComponent<MGuildInfoUI>();
		info.m_InputContent = new GameObject("Content").AddComponent<UIInput>();
		info.m_InputContent.value = "first";
		info.OnClick_SendMessage();
		info.m_InputContent.value = "second";
		info.OnClick_SendMessage();
		society.SendGetMessageBoard();
		LoginTests.RunUntil(() => society.m_MessageList.Count >= 2 && society.m_MessageList[0].content == "second");
		Assert.Equal("first", society.m_MessageList[1].content);

		// The guilds' board ranks the role's level-2 guild above the full level-1 one.
		society.Send_GuildRank();
		LoginTests.RunUntil(() => society.m_GuildRankList.Count == GameServer.guilds.Count);
		List<string> names = society.m_GuildRankList.ConvertAll(g => g.GuildName);
		Assert.True(names.IndexOf("青龍幫") < names.IndexOf("白鶴門"));

		society.SendLeaveGuild();
		LoginTests.RunUntil(() => !society.m_IsHaveGuild);
		Assert.Null(GameServer.GuildOf(account.roleId));
	}
	// Expelling (UIPaging's kick-out button, 21-8): a member's request is refused; the boss's takes the member out.
	[Fact]
	public void OnlyTheBossExpelsAMember()
	{
		GameServer.Account account = NewRole("Avocet");
		Society society = Singleton<Society>.Inst;
		JoinBlueDragon();
		GameServer.Guild guild = GameServer.GuildOf(account.roleId);
		try
		{
			society.SendGetOutMyGuild(GameServer.AzureId);
			LoginTests.RunUntil(() => !UIs.Visible<UIWaiting>());
			Assert.Contains(GameServer.AzureId, guild.members);
			// Azure hands the guild over; the new boss expels him and is sent the guild without him.
			guild.members.Reverse();
			society.SendGetOutMyGuild(GameServer.AzureId);
			LoginTests.RunUntil(() => society.m_PlayerGuildData.GuildMemberList.Count == 1);
			Assert.Null(GameServer.GuildOf(GameServer.AzureId));
		}
		finally
		{
			guild.members.Clear();
			guild.members.Add(GameServer.AzureId);
		}
	}

	// The activities (UIGuildActivity's requests and the build page): donations to the round's heroes raise the role's
	// reputation until the salary of its level is paid, once a day; the guild level allows two donations a day, the
	// build page five builds.
	[Fact]
	public void DonationsRaiseTheReputationThatTheSalaryWantsAndBuildsRaiseAHallWithinTheirDailyCaps()
	{
		GameServer.Account account = NewRole("Bittern");
		Data data = Singleton<Data>.Inst;
		data.guildActivityRewardData = StructReader.ReadGuildActivityRewardDataArray(Resources.Load<TextAsset>("Data/GuildActivityRewardData_C").bytes);
		data.organizeData = System.Linq.Enumerable.ToDictionary(StructReader.ReadOrganizeDataArray(Resources.Load<TextAsset>("Data/OrganizeData_C").bytes), o => (ushort)o.GuildLv);
		data.uiSellData = System.Linq.Enumerable.ToDictionary(StructReader.ReadUISellDataArray(Resources.Load<TextAsset>("Data/UISellData_C").bytes), u => (EUISell)u.Id);
		Singleton<Mall>.Inst.Send_UISellInfoQuery();
		Society society = Singleton<Society>.Inst;
		society.m_GiveOtherMoney = new GiveOtherMoneyData();
		JoinBlueDragon();
		account.role.data.level = 12;

		// Under 200 reputation no salary; the round's five heroes.
		uint money = account.role.data.money;
		ClientSocket.Send(21, 63);
		Packet round = new Packet();
		round.Add((byte)1);
		ClientSocket.Send(21, 57, round);
		GiveOtherMoneyData donations = society.m_GiveOtherMoney;
		LoginTests.RunUntil(() => donations.m_MenData != null && donations.m_MenData.Length == 5);
		Assert.Equal(money, account.role.data.money);

		// Three donations as the confirm box sends them: two are had, the third is past the day's two.
		uint price = 0;
		for (int i = 0; i < 3; i++)
		{
			byte hero = donations.m_MenData[i].m_ID;
			EUISell sale = (EUISell)data.guildActivityRewardData[hero - 1].condition[0];
			price += i < 2 ? (uint)data.uiSellData[sale].price : 0;
			Singleton<Mall>.Inst.Send_UIConsume(sale, 1, 0, new UIConsumerParams[] { new UIConsumerParams(hero, 0) });
			LoginTests.RunUntil(() => !UIs.Visible<UIWaiting>());
		}
		LoginTests.RunUntil(() => donations.m_DoanteCount == 2 && Singleton<Role>.Inst.roleData.m_GuildReputation == 200);
		Assert.Equal(money - price, account.role.data.money);

		// With 200 the salary of levels 10-19 is paid, and once a day.
		ClientSocket.Send(21, 63);
		ClientSocket.Send(21, 63);
		LoginTests.RunUntil(() => Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 2403));
		LoginTests.RunUntil(() => Singleton<Role>.Inst.roleData.money == account.role.data.money);
		Assert.InRange(account.role.data.money - (money - price), 1000u, 1999u);

		// The attack hall built with money as MGuildBuildUI sends it: five builds of 20 reach level 2; a sixth is
		// past the day's five.
		society.RecordUpgradTypeId = 40;
		for (int i = 0; i < 6; i++)
		{
			Singleton<Mall>.Inst.Send_UIConsume(EUISell.BuildByMoney, 1, 0, new UIConsumerParams[] { new UIConsumerParams((uint)EBuildKind.Power_Atk, 0) });
			LoginTests.RunUntil(() => !UIs.Visible<UIWaiting>());
		}
		LoginTests.RunUntil(() => society.GetBuildLv((byte)EBuildKind.Power_Atk) == 2);
		Assert.Equal(5u, Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, (ushort)10457));
		Assert.Equal(new uint[] { 2, 0 }, GameServer.GuildOf(account.roleId).buildings[(byte)EBuildKind.Power_Atk]);

		// The gathering: a claim with too few of the guild's signers for a lucky bag is refused whatever the day; the
		// signers (none) follow it.
		society.m_GatherGroundOfPeople.Init(9);
		foreach (byte kind in new byte[] { 2, 3 })
		{
			Packet gathering = new Packet();
			gathering.Add(kind);
			ClientSocket.Send(21, 52, gathering);
		}
		LoginTests.RunUntil(() => society.m_GatherGroundOfPeople.m_SingMenCount == 0);
		Assert.False(account.role.flags.m_FlagsByteArray.GetFlag(2802));
		GameServer.GuildOf(account.roleId).members.Remove(account.roleId);
	}
	// The guild challenge (main 200 as GuildChallengeSingleton asks it): none without a guild; the role's guild meets the
	// other, engaged within its hour with every member a player, shown on the challenge's screen; over, the side of
	// less combat has lost.
	[Fact]
	public void TheChallengeMeetsTheOtherGuildAndIsLostToMoreCombat()
	{
		GameServer.Account account = NewRole("Crake");
		GuildChallengeSingleton challenge = GuildChallengeSingleton.Inst;
		challenge.m_AskDataState = EGuildChallengeAskDataState.MainUI;
		challenge.m_IsNoData = false;
		challenge.SendGuildChallengeDataRequest();
		LoginTests.RunUntil(() => challenge.m_IsNoData);

		JoinBlueDragon();
		var servers = Singleton<Data>.Inst.serverData;
		try
		{
			GameServer.challengeStart = System.DateTime.Now.AddMinutes(-10);
			challenge.SendGuildChallengeDataRequest();
			LoginTests.RunUntil(() => challenge.m_IsEngage);
			Assert.Equal(new object[] { "青龍幫", "白鶴門", 20 }, new object[] { challenge.m_MyGuildData.GuildName, challenge.m_CurrentTotalData.TeamArray[1].GuildName, challenge.m_RemainPlayerAmount[1] });
			Assert.Contains(challenge.m_MyGuildData.PlayerData, p => p.PlayerID == account.roleId && p.CurrentCombat > 0);
			Singleton<Data>.Inst.serverData = new System.Collections.Generic.Dictionary<int, ServerData>();
			GameObject screen = Object.Instantiate((GameObject)Resources.Load("UI/UI_GuildChallengeMain"));
			screen.SetActive(true);
			screen.GetComponent<UIGuildChallengeMain>().UpdateInfomation();
			Assert.Equal(new[] { "青龍幫", "白鶴門", ": 20" }, new[] { "Left/Label_GuildName", "Right/Label_GuildName", "Right/Label_GuildSurvivor" }.Select(l => screen.transform.Find(l).GetComponent<UILabel>().text));

			GameServer.challengeStart = System.DateTime.Now.AddHours(-2);
			challenge.SendGuildChallengeDataRequest();
			challenge.SendGuildChallengeRankDataRequest();
			LoginTests.RunUntil(() => challenge.m_IsGameOver && challenge.m_BossCurrentHP > 0);
			Assert.Equal((byte)EGuildChallengeResult.Lose, challenge.m_MyGuildData.BattleResult);
		}
		finally
		{
			Singleton<Data>.Inst.serverData = servers;
			GameServer.challengeStart = null;
			GameServer.GuildOf(account.roleId).members.Remove(account.roleId);
		}
	}
	// The challenge's player list (UIGuildChallengePlayerList, from UIGuildChallengeMain) shows the guild's members
	// engaged; the battle entered opens the battle's list, where an attack buff (5-90, for cash) is bought for the role
	// within the challenge's hour (200-104, shown) and kept; after the hour it is refused.
	[Fact]
	public void TheChallengesListShowsTheMembersAndABuffIsBoughtOnlyWhileEngaged()
	{
		GameServer.Account account = NewRole("Moorhen");
		JoinBlueDragon();
		Singleton<Data>.Inst.uiSellData = StructReader.ReadUISellDataArray(Resources.Load<TextAsset>("Data/UISellData_C").bytes).ToDictionary(u => (EUISell)u.Id);
		Singleton<Data>.Inst.m_HeroData = DataReader.ReadHeroDataArray(Resources.Load<TextAsset>("Data/HeroData_C").bytes).ToDictionary(h => h.ID);
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIRoot>();
		RecordTests.LoadResourceList();
		GameServer.Guild guild = GameServer.GuildOf(account.roleId);
		var servers = Singleton<Data>.Inst.serverData;
		try
		{
			Singleton<Data>.Inst.serverData = new Dictionary<int, ServerData>();
			GameServer.challengeStart = System.DateTime.Now.AddMinutes(-10);
			UIs.OpenUI<UIFrame>();
			UIs.OpenUI<UIGuildChallengeMain>();
			LoginTests.RunUntil(() => GuildChallengeSingleton.Inst.m_IsEngage && UIs.Visible<UIGuildChallengeMain>());
			UIs.GetUI<UIGuildChallengeMain>().OnClick_OpenPlayerList();
			Transform list = null;
			LoginTests.RunUntil(() => (list = UIs.GetUI<UIGuildChallengePlayerList>()?.transform.Find("MainList/Panel")) != null
				&& list.GetComponentsInChildren<MGuildChallengePlayerFrame>().Length == guild.members.Count);
			Assert.Equal(new[] { "蒼雲", "Moorhen" }, list.GetComponentsInChildren<MGuildChallengePlayerFrame>().Select(f => f.m_Label_PlayerName.text));

			UIs.GetUI<UIGuildChallengePlayerList>().OnClick_PreviousButton_MainUI();
			UIs.GetUI<UIGuildChallengeMain>().OnClick_EnterBattleGround();
			LoginTests.RunUntil(() => UIs.Visible<UIGuildChallengePlayerList>() && GuildChallengeSingleton.Inst.m_AskDataState == EGuildChallengeAskDataState.BattleScene
				&& UIs.GetUI<UIGuildChallengePlayerList>().m_Label_BattleEndCounting.text != "");
			account.role.data.DepositCash = Singleton<Role>.Inst.roleData.DepositCash = 30;
			UIGuildChallengePlayerList battle = UIs.GetUI<UIGuildChallengePlayerList>();
			for (int minutes = 10; minutes <= 120; minutes += 110)
			{
				GameServer.challengeStart = System.DateTime.Now.AddMinutes(-minutes);
				// As the list's check box confirms it (UIGuildChallengePlayerList.Confirm_AttackBuff): the role's place.
				Singleton<Mall>.Inst.Send_UIConsume(EUISell.GuildChallengeAttackBuff, 1, 10, new[] { new UIConsumerParams((uint)guild.members.IndexOf(account.roleId) + 1, 0) });
				LoginTests.RunUntil(() => account.role.data.DepositCash == 20 && battle.m_Label_AttackBuff.text == string.Format(global::Text.Get(518052), 3));
			}
			GuildChallengeSingleton.Inst.SendGuildChallengeDataRequest();
			LoginTests.RunUntil(() => GuildChallengeSingleton.Inst.m_IsGameOver);
			Assert.Equal(new object[] { 20u, (byte)1 }, new object[] { account.role.data.DepositCash,
				GuildChallengeSingleton.Inst.m_MyGuildData.PlayerData.First(p => p.PlayerID == account.roleId).AttackBuff });
		}
		finally
		{
			foreach (System.Type screen in new[] { typeof(UIGuildChallengePlayerList), typeof(UIGuildChallengeMain), typeof(UIFrame) })
				UIs.FreeUI(screen);
			UIs.FreeUI("UIWaiting");
			Object.DestroyImmediate(uiRoot);
			Singleton<Data>.Inst.serverData = servers;
			GameServer.challengeStart = null;
			guild.members.Remove(account.roleId);
			guild.buffs.Clear();
		}
	}
	// The teacher (UIGuildActivity's fourth panel): while Azure teaches, buying a cycle is refused and the role learns once;
	// once it ends the role buys its own for cash.
	[Fact]
	public void ARoleLearnsOnceFromTheTeacherAndTeachesWhenNoneDoes()
	{
		GameServer.Account account = NewRole("Ibis");
		Data data = Singleton<Data>.Inst;
		data.guildActivityRewardData = StructReader.ReadGuildActivityRewardDataArray(Resources.Load<TextAsset>("Data/GuildActivityRewardData_C").bytes);
		data.uiSellData = System.Linq.Enumerable.ToDictionary(StructReader.ReadUISellDataArray(Resources.Load<TextAsset>("Data/UISellData_C").bytes), u => (EUISell)u.Id);
		Singleton<Mall>.Inst.Send_UISellInfoQuery();
		Society society = Singleton<Society>.Inst;
		JoinBlueDragon();
		GameServer.Guild guild = GameServer.GuildOf(account.roleId);
		guild.teacher = GameServer.AzureId;
		guild.teachEnd = System.DateTime.Now.AddHours(1);
		account.role.data.DepositCash = Singleton<Role>.Inst.roleData.DepositCash = 200;
		try
		{
			ClientSocket.Send(21, 62);
			LoginTests.RunUntil(() => society.m_MasterTeachMe.m_ZedeanName == "蒼雲" && society.m_MasterTeachMe.m_PageKind == 2);
			Singleton<Mall>.Inst.Send_UIConsume(EUISell.BuyMasterTeachMe);
			LoginTests.RunUntil(() => !UIs.Visible<UIWaiting>());
			ClientSocket.Send(21, 61, false);
			ClientSocket.Send(21, 61, false);
			LoginTests.RunUntil(() => society.m_MasterTeachMe.m_Baijin == 1);
			ClientSocket.Send(21, 62);
			LoginTests.RunUntil(() => Singleton<Role>.Inst.roleData.DepositCash == 200 && !UIs.Visible<UIWaiting>());
			Assert.Equal(new uint[] { account.roleId }, guild.pupils);

			guild.teachEnd = System.DateTime.Now.AddSeconds(-1);
			Singleton<Mall>.Inst.Send_UIConsume(EUISell.BuyMasterTeachMe);
			LoginTests.RunUntil(() => society.m_MasterTeachMe.m_Zendean == 1 && Singleton<Role>.Inst.roleData.DepositCash == 100);
			Assert.Equal(account.roleId, guild.teacher);
		}
		finally
		{
			guild.members.Remove(account.roleId);
		}
	}
}
