using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The arena as the game asks the game server stand-in: its rank and opponents, a challenge and its result.
public class ArenaTests : IDisposable
{
	readonly float fixedDeltaTime = Time.fixedDeltaTime;
	readonly System.Collections.Generic.Dictionary<byte, ActivityData> activities = Singleton<Data>.Inst.m_DactivityData;

	public void Dispose()
	{
		MonoSingleton<ClientSocket>.Inst.Reset();
		Time.fixedDeltaTime = fixedDeltaTime;
		Singleton<Data>.Inst.m_DactivityData = activities;
	}

	static void Challenge(byte arena, byte opponent)
	{
		Packet packet = new Packet();
		packet.Add(arena);
		packet.Add(opponent);
		ClientSocket.Send(31, 1, packet, true, true);
	}

	[Fact]
	public void AWonChallengeTakesTheOpponentsRankAndTheTriesRunOut()
	{
		LoginTests.NewRole("Heron");
		Singleton<Data>.Inst.m_DactivityData = StructReader.ReadActivityDataArray(Resources.Load<TextAsset>("Data/ActivityData_C").bytes).ToDictionary(a => a.Id);
		CArenaData arena = Singleton<CArenaData>.Inst;
		arena.SendProtocol_31_006(1);
		arena.SendProtocol_31_004(1);
		LoginTests.RunUntil(() => arena.m_EnemyData != null && arena.m_EnemyData[0].m_EnemyCount == 3);
		Assert.Equal(3, arena.m_RankData[0].m_NowRank);
		// The screen's three cards: the ladder's two roles, then the computer's rank past them (an NPC, team kind 0).
		Assert.Equal(0, arena.m_EnemyData[0].m_EnemyInfo[2].m_TeamKind);
		Assert.Equal(4, arena.m_EnemyData[0].m_EnemyInfo[2].m_Rank);
		Assert.Equal(2, arena.m_EnemyData[0].m_EnemyInfo[1].m_Rank);
		// Each opponent's head is a row of HeadData (Crane's a girl's), which its card shows with her level.
		Assert.Contains(DataReader.ReadHeadIconDataTypeArray(Resources.Load<TextAsset>("Data/HeadData_C").bytes), h => h.ID == arena.m_EnemyData[0].m_EnemyInfo[1].m_RoleHeadId && h.Option == 1);
		// UIArena's ranking button (Click_Rank) asks for the ladder's board: its roles in its order, the role third.
		Singleton<Leaderboard>.Inst.Send_Leaderboard(Leaderboard.RankInfo.Arena3);
		LoginTests.RunUntil(() => Singleton<Leaderboard>.Inst.RankID == 3);
		Assert.Equal(new[] { "蒼雲", "白鶴", "Heron" }, Singleton<Leaderboard>.Inst.Top50List.Select(r => r.PlayerName).Take(3));

		// Crane, second, is challenged and beaten (the result as the battle sends it): the rank is hers.
		Challenge(1, 2);
		LoginTests.RunUntil(() => Singleton<Role>.Inst.activityTimes[(int)EActivityType.Arena3 - 1] == 1);
		Packet result = new Packet();
		result.Add((byte)1);
		result.Add((byte)1);
		ClientSocket.Send(31, 2, result);
		arena.SendProtocol_31_006(1);
		LoginTests.RunUntil(() => arena.m_RankData[0].m_NowRank == 2);
		// Rank 2's row of PVPRewardData pays its 200 silver, 20 cash and 60 arena coins to the role, as the client counts them.
		LoginTests.RunUntil(() => Singleton<Role>.Inst.roleData.money == 1200);
		LoginTests.RunUntil(() => Singleton<Role>.Inst.roleData.m_Arenacoin == 60);
		Assert.Equal(20u, Singleton<Role>.Inst.roleData.cash);

		// The second try is the last for VIP 0: a third is refused and counts nothing (Crane, beaten, now third).
		Challenge(1, 1);
		LoginTests.RunUntil(() => Singleton<Role>.Inst.activityTimes[(int)EActivityType.Arena3 - 1] == 2);
		Challenge(1, 1);
		arena.SendProtocol_31_004(1);
		LoginTests.RunUntil(() => arena.m_EnemyData[0].m_EnemyInfo[1].m_Rank == 3);
		Assert.Equal(2, Singleton<Role>.Inst.activityTimes[(int)EActivityType.Arena3 - 1]);
	}
	[Fact]
	public void ThePrizePoolShowsTheArenasFirstThreeAndTheRewardsOfTheirPlaces()
	{
		LoginTests.NewRole("Egret");
		OnScreens(typeof(UIArena_Pool), () =>
		{
			Singleton<Data>.Inst.m_DPVPReward = StructReader.ReadArenaRewardDataArray(Resources.Load<TextAsset>("Data/PVPRewardData_C").bytes).ToDictionary(r => r.ID);
			UIs.OpenUI<UIMain_interface>();
			UIs.OpenUI<UIArena_Pool>();
			LoginTests.RunUntil(() => UIs.GetUI<UIArena_Pool>() != null && UIs.GetUI<UIArena_Pool>().m_PlayerName[1].text != "");
			UIArena_Pool pool = UIs.GetUI<UIArena_Pool>();

			// The nine-hero arena (31-6 kind 1): the stand-in's two roles lead its ladder; ranks 1 to 3 pay their rows' silver.
			pool.m_PlayerName[0].text = "";
			pool.Click_KindBtn(pool.m_BtnList[2]);
			LoginTests.RunUntil(() => pool.m_PlayerName[0].text != "");
			Assert.Equal(new[] { "蒼雲", "白鶴" }, pool.m_PlayerName.Take(2).Select(l => l.text));
			Assert.Equal("LV.12", pool.m_PlayerLv[0].text);
			Assert.Equal(new[] { "250", "240", "220" }, pool.GetComponentsInChildren<UILabel>().Where(l => l.transform.parent.name == "ICON1").Select(l => l.text));
		});
	}

	[Fact]
	public void ChangingOpponentsPaysTheSilverAndAsksTheNewOpponents()
	{
		LoginTests.NewRole("Pelican");
		Singleton<Data>.Inst.m_DactivityData = StructReader.ReadActivityDataArray(Resources.Load<TextAsset>("Data/ActivityData_C").bytes).ToDictionary(a => a.Id);
		Singleton<Data>.Inst.uiSellData = StructReader.ReadUISellDataArray(Resources.Load<TextAsset>("Data/UISellData_C").bytes).ToDictionary(u => (EUISell)u.Id);
		Singleton<Mall>.Inst.Send_UISellInfoQuery();
		LoginTests.RunUntil(() => Singleton<Mall>.Inst.uiConsumer.ContainsKey(EUISell.ArenaSilverReset));
		OnScreens(typeof(UIArena), () =>
		{
			UIs.OpenUI<UIMain_interface>();
			CArenaData arena = Singleton<CArenaData>.Inst;
			arena.m_EnemyData = null;
			UIs.OpenUI<UIArena>(3, EActivityType.Arena3);
			LoginTests.RunUntil(() => UIs.GetUI<UIArena>() != null && arena.m_EnemyData != null && arena.m_EnemyData[0].m_EnemyCount > 0);
			uint money = Singleton<Role>.Inst.roleData.money;
			arena.m_EnemyData[0].m_EnemyCount = 0;

			// 5-90 pays the button's 100 silver; 31-3 has the screen ask its opponents (31-4) and its rank (31-6) again,
			// which now carries the change's time (the button's cooldown).
			UIs.GetUI<UIArena>().Click_ChangeEnemy();
			LoginTests.RunUntil(() => arena.m_EnemyData[0].m_EnemyCount > 0 && arena.m_RankData[0].m_LastResetEnemyTime.Date == DateTime.Today);
			Assert.Equal(money - 100, Singleton<Role>.Inst.roleData.money);
		});
	}

	/// <summary> Runs a test on a screens root of its own (with the light the screens' models want), then frees the screen
	/// and the top bar it opened and puts the game's root back. </summary>
	static void OnScreens(Type screen, Action test)
	{
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIRoot>();
		new GameObject("UILight").AddComponent<UILightController>().transform.parent = uiRoot.transform;
		UIs current = UIs.current;
		uiRoot.AddComponent<UIs>();
		try
		{
			RecordTests.LoadResourceList();
			test();
		}
		finally
		{
			UIs.FreeUI(screen);
			UIs.FreeUI<UIMain_interface>();
			UIs.current = current;
			UnityEngine.Object.DestroyImmediate(uiRoot);
		}
	}
}
