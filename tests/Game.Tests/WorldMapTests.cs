using System;
using UnityEngine;
using Xunit;

// The world map's random events as the game server stand-in pushes them after login (2-3 type 62) and the
// world map reads them: the one event row of WorldData open as the daily event until the hour's end, the others closed.
public class WorldMapTests : IDisposable
{
	readonly float fixedDeltaTime = Time.fixedDeltaTime;
	readonly DateTime serverTime = Singleton<Role>.Inst.serverDateTime;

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
}
