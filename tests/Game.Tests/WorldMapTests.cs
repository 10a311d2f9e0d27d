using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The world map's random events as the game server stand-in pushes them after login (2-3 type 62) and the
// world map reads them: the one event row of WorldData open as the daily event until the hour's end, the others closed.
public class WorldMapTests : IDisposable
{
	readonly float fixedDeltaTime = Time.fixedDeltaTime;
	readonly DateTime serverTime = Singleton<Role>.Inst.serverDateTime;

	// The world map's singleton reads the tables' world rows when first made (LoginTests.NewRole empties them).
	public WorldMapTests()
	{
		Singleton<Data>.Inst.WorldDataDic = Singleton<Data>.Inst.WorldDataDic ?? new System.Collections.Generic.Dictionary<ushort, WorldData>();
	}

	public void Dispose()
	{
		MonoSingleton<ClientSocket>.Inst.Reset();
		Time.fixedDeltaTime = fixedDeltaTime;
		Singleton<Role>.Inst.serverDateTime = serverTime;
	}

	[Fact]
	public void TheRandomEventOfWorldDataIsOpenAfterLoginAndTheOthersAreNot()
	{
		WorldMap map = Singleton<WorldMap>.Inst;
		map.DailyLimitedEventData = null;
		LoginTests.NewRole("Curlew");
		LoginTests.RunUntil(() => map.DailyLimitedEventData != null);
		Singleton<Role>.Inst.serverDateTime = DateTime.Now;

		WorldRandomEventData open;
		Assert.True(map.Query_HasAnyOpenEvent(out open));
		Assert.Equal(101, open.EventID);
		Assert.Equal(DateTime.Today.AddHours(DateTime.Now.Hour + 1), open.EventEndTime, TimeSpan.FromSeconds(1));
		Assert.False(map.Query_IsRandomEventOpen(ERandomEventType.ChanceTrigger));
		Assert.False(map.Query_IsRandomEventOpen(map.TimeTriggerEventData));
	}
	static void SendEvent(byte sub, params object[] fields)
	{
		Packet packet = new Packet();
		packet.Add((ushort)101);
		foreach (object field in fields)
			packet.Add(field);
		ClientSocket.Send(10, sub, packet);
	}

	[Fact]
	public void ATakenEventTakesItsStagesEnergyPaysItsWinAndEnds()
	{
		WorldMap map = Singleton<WorldMap>.Inst;
		map.DailyLimitedEventData = null;
		LoginTests.NewRole("Lapwing");
		LoginTests.RunUntil(() => map.DailyLimitedEventData != null && map.DailyLimitedEventData.EventID == 101);
		RoleData role = Singleton<Role>.Inst.roleData;
		uint money = role.money;

		// Challenged without a helper (10-61): its stage (5101) takes 6 energy; won (10-62 as the stage's end sends it),
		// its 200 silver are paid and the event is no longer open (2-3 type 62 again).
		SendEvent(61, (byte)0, 0u, (byte)0);
		LoginTests.RunUntil(() => role.physical == 94);
		SendEvent(62, (byte)1);
		LoginTests.RunUntil(() => role.money == money + 200 && map.DailyLimitedEventData.EventID == 0);

		// A second challenge of the ended event is refused: no energy taken (the six-hero arena's rank, asked after it, is answered after it).
		SendEvent(61, (byte)0, 0u, (byte)0);
		CArenaData arena = Singleton<CArenaData>.Inst;
		arena.m_RankData = null;
		arena.SendProtocol_31_006(2);
		LoginTests.RunUntil(() => arena.m_RankData != null);
		Assert.Equal(94, role.physical);
	}

	// The Bloody Octagon as the world boss's HUD opens it, in the fight's hour (21 on the stand-in's clock and so on the
	// client's): the day's troops from the boss's stages, a blow of the role's level x 100 (33-1, then 33-4's health and
	// message), and a second blow while the role regroups refused with the game's 失敗, CD中.
	[Fact]
	public void TheWorldBossIsHitOnceAndThenRegroups()
	{
		GameServer.clockShift = DateTime.Today.AddHours(21.5) - DateTime.Now;
		LoginTests.NewRole("Shrike");
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIRoot>();
		UIs current = UIs.current;
		uiRoot.AddComponent<UIs>();
		try
		{
			RecordTests.LoadResourceList();
			Data data = Singleton<Data>.Inst;
			data.stageData = StructReader.ReadStageDataArray(Resources.Load<TextAsset>("Data/StageData_C").bytes).ToDictionary(r => r.m_ID);
			WorldData[] rows = DataReader.ReadWorldDataArray(Resources.Load<TextAsset>("Data/WorldData_C").bytes);
			Singleton<WorldMap>.Inst.WorldBossWeekdayData = rows.First(w => w.Type == (byte)EWorldMapObjType.WorldBossWeekday);
			Singleton<WorldMap>.Inst.WorldBossWeekendData = rows.First(w => w.Type == (byte)EWorldMapObjType.WorldBossWeekend);
			data.textDictionary = new System.Collections.Generic.Dictionary<uint, string> { { 310711, "青龍陣" } };
			UIs.OpenUI<UIMessage>();
			UIs.OpenUI<UIBloody_Octagon>();
			LoginTests.RunUntil(() => UIs.GetUI<UIBloody_Octagon>() != null
				&& UIs.GetUI<UIBloody_Octagon>().m_EnemyInfoSystem.GetComponentsInChildren<UILabel>().Any(l => l.text == "青龍陣"));
			MBloody_EnemyInfoSystem enemies = UIs.GetUI<UIBloody_Octagon>().m_EnemyInfoSystem;
			UISlider health = enemies.GetComponentsInChildren<MBloody_EnemyInfoComponent>()[0].m_EnemyHealthBar;
			LoginTests.RunUntil(() => health.value > 0);
			float before = health.value;

			Singleton<Role>.Inst.serverDateTime = DateTime.Now + Singleton<Role>.Inst.serverTimeSpan;
			GameObject button = enemies.GetComponentsInChildren<MBloody_EnemyInfoComponent>()[0].m_BtnBattle.gameObject;
			enemies.OnClick_BattleEnemy(button);
			LoginTests.RunUntil(() => health.value < before && UIs.GetUI<UIBattleMessage>() != null
				&& UIs.GetUI<UIBattleMessage>().GetComponentsInChildren<UILabel>().Any(l => l.text == "Shrike"));
			Assert.Equal(before - 100f / 30000, health.value, 4);

			enemies.OnClick_BattleEnemy(button);
			LoginTests.RunUntil(() => UIs.GetUI<UIMessage>().GetComponentsInChildren<UILabel>().Any(l => l.text == "失敗, CD中"));
			Assert.Equal(before - 100f / 30000, health.value, 4);
		}
		finally
		{
			foreach (Type screen in new[] { typeof(UIBattleMessage), typeof(UIBloody_Octagon), typeof(UIMessage) })
				UIs.FreeUI(screen);
			UIs.current = current;
			UnityEngine.Object.DestroyImmediate(uiRoot);
			GameServer.clockShift = TimeSpan.Zero;
		}
	}
}
