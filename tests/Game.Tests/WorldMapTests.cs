using System;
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
}
