using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Transport (the escort) as the game asks the game server stand-in: the runs open at the role's level, a run
// started with a team, a hero already on the road, a reward asked for before the run has arrived.
public class TransportTests : IDisposable
{
	readonly float fixedDeltaTime = Time.fixedDeltaTime;

	public void Dispose()
	{
		MonoSingleton<ClientSocket>.Inst.Reset();
		Time.fixedDeltaTime = fixedDeltaTime;
	}

	// Sends a request and waits for the runs pushed after it (2-3 type 63), which set the runs left again.
	static void Ask(Action send)
	{
		Transport transport = Singleton<Transport>.Inst;
		transport.m_TransportCount = 255;
		send();
		LoginTests.RunUntil(() => transport.m_TransportCount != 255);
	}

	[Fact]
	public void ARunNeedsItsLevelTakesATryAndItsHeroesAndPaysNothingBeforeItArrives()
	{
		GameServer.Account account = LoginTests.NewRole("Swift");
		Transport transport = Singleton<Transport>.Inst;
		transport.m_CurTransportTeam = new ushort[] { 1, 0, 0, 0 };

		// At level 1 no run is open, and one asked for is refused.
		Ask(() => transport.Send_Request_Transport(1, transport.m_CurTransportTeam));
		Assert.Empty(transport.m_MissionIdList);
		Assert.Empty(transport.m_TransportTeamList);
		Assert.Equal(3, transport.m_TransportCount);

		// At level 32 the two runs of level 30 are open; the first, started with the lone hero (below its
		// enemies' fighting power), is on the road and will fail; it takes a try and leaves the list.
		account.role.data.level = 32;
		Ask(() => transport.Send_Request_Transport(1, transport.m_CurTransportTeam));
		Assert.Equal(new ushort[] { 2 }, transport.m_MissionIdList);
		TransportTeamData team = Assert.Single(transport.m_TransportTeamList);
		Assert.Equal(ETransportState.Fail, team.eState);
		Assert.False(team.IsFinish);
		Assert.Equal(2, transport.m_TransportCount);

		// The same hero can't go on a second run, and the first pays nothing.
		Ask(() => transport.Send_Request_Transport(2, transport.m_CurTransportTeam));
		Ask(() => transport.Send_GetReward(team.Index));
		Assert.Single(transport.m_TransportTeamList);
		Assert.Equal(2, transport.m_TransportCount);
		Assert.Equal(1000u, account.role.data.money);
	}

	// The run's point hero, far above its run's most fighting power, leading alone: no enemies met.
	[Fact]
	public void APointHeroFarAboveItsRunMeetsNoEnemies()
	{
		Warrior warrior = Singleton<Warrior>.Inst;
		warrior.warriorsIndex[1] = 1;
		warrior.warriors[1] = new WarriorSaveData { npcId = 1, Fighting = 200 };
		TransportData run = new TransportData { PointHeroId = 1, PointSuggestFP = 40, PointMaxFP = 80 };
		Assert.Equal(0, Singleton<Transport>.Inst.CalculateEnemyRate(new ushort[] { 1, 0, 0, 0 }, run));
	}

	// A finished run's team and one still on the road, each asked for by its run.
	[Fact]
	public void ATeamIsFoundAsFinishedOrOnTheRoad()
	{
		Singleton<Role>.Inst.serverDateTime = DateTime.Now;
		Transport transport = Singleton<Transport>.Inst;
		transport.m_TransportTeamList = new System.Collections.Generic.List<TransportTeamData>
		{
			new TransportTeamData { TransportId = 1, FinishTime = DateTime.Now.AddMinutes(-1) },
			new TransportTeamData { TransportId = 2, FinishTime = DateTime.Now.AddMinutes(1) },
		};
		Assert.Equal(new ushort[] { 1, 2 }, new[] { transport.GetTransportTeamOnFinish(1).TransportId, transport.GetTransportTeamOnING(2).TransportId });
	}

	// Two runs on the road, the one arriving later listed first: the road's list shows the sooner one first.
	[Fact]
	public void TheRunsOnTheRoadAreListedSoonestFirst()
	{
		Singleton<Role>.Inst.serverDateTime = DateTime.Now;
		Transport transport = Singleton<Transport>.Inst;
		transport.m_TransportTeamList = new System.Collections.Generic.List<TransportTeamData>
		{
			new TransportTeamData { TransportId = 1, FinishTime = DateTime.Now.AddMinutes(2) },
			new TransportTeamData { TransportId = 2, FinishTime = DateTime.Now.AddMinutes(1) },
		};
		Assert.Equal(new ushort[] { 2, 1 }, transport.GetTransportTeamList(false).Select(team => team.TransportId));
	}
}
