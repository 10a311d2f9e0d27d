using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// Stages fought against the game server: the tutorial that a new role enters, then a challenge that the
// stage's rows don't allow is refused, an open one takes its energy; a win gives the role the rewards of
// the stage's rows and its flag, which opens the next stage; a loss gives nothing.
public class StageTests : LoggedInTests
{
	// As UIStageInfo.SendChallenge sends it, with no helper friend.
	static void Challenge(ushort stage)
	{
		Packet packet = new Packet();
		packet.Add(stage);
		packet.Add((byte)0);
		packet.Add(0u);
		packet.Add((byte)0);
		ClientSocket.Send(10, 51, packet);
	}

	// As BattleManager_ClientVerify.SendLeaveStage sends a stage's end: 1 won, 2 lost.
	static void Result(ushort stage, byte result)
	{
		Packet packet = new Packet();
		packet.Add(stage);
		packet.Add(result);
		ClientSocket.Send(10, 59, packet);
	}

	[Fact]
	public void AStageIsEnteredWhenItsRowsAllowAndItsWinGivesItsRewards()
	{
		Role role = Singleton<Role>.Inst;
		GameServer.RoleState state = LoginTests.NewRole("Stager").role;
		Data data = Singleton<Data>.Inst;
		data.stageData = LoginTests.Table("StageData_C", StructReader.ReadStageDataArray).ToDictionary(s => s.m_ID);
		StageData first = data.stageData[1011];
		uint money = state.data.money;
		LoginTests.RunUntil(() => role.roleData.money == money);

		// Chapter 1's first stage wants the tutorial (102) cleared first. The new role enters the tutorial
		// with the hero of its weapon leading its team, and the tutorial's win opens the chapter.
		Challenge(1011);
		Thread.Sleep(200);
		Assert.Equal(0, state.stage);
		CoroutineMgr.StartCoroutineEx(Main.CreateRoleToGame());
		LoginTests.RunUntil(() => state.stage == 102 && Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy[0] == 1);
		Result(102, 1);
		LoginTests.RunUntil(() => Function.GetFlag(role.m_RDBFlagS.m_FlagsByteArray, first.m_PreposStageSignOne));

		// Too little energy is refused; enough is taken.
		state.data.physical = (ushort)(first.m_Energy - 1);
		Challenge(1011);
		Thread.Sleep(200);
		Assert.Equal(0, state.stage);
		state.data.physical = 100;
		Challenge(1011);
		LoginTests.RunUntil(() => role.roleData.physical == 100 - first.m_Energy);

		// A loss gives nothing, and the next stage stays shut.
		Result(1011, 2);
		Thread.Sleep(200);
		Assert.Equal(money, role.roleData.money);
		Challenge(1021);
		Thread.Sleep(200);
		Assert.Equal(0, state.stage);

		// A won challenge gives the row's money, experience and treasure, and its flag opens the next stage.
		uint exp = role.roleData.exp;
		Challenge(1011);
		LoginTests.RunUntil(() => role.roleData.physical == 100 - 2 * first.m_Energy);
		Result(1011, 1);
		LoginTests.RunUntil(() => Function.GetFlag(role.m_RDBFlagS.m_FlagsByteArray, first.m_StageSign));
		Assert.Equal(money + first.m_BonusRewardData[0].parameters[1], role.roleData.money);
		Assert.Equal(exp + first.m_BonusRewardData[1].parameters[1], role.roleData.exp);
		Assert.Equal((int)first.m_ArrayTresureInfo[0].m_Count, Singleton<Bag>.Inst.GetItemCount((ushort)first.m_ArrayTresureInfo[0].m_ID));
		Challenge(1021);
		LoginTests.RunUntil(() => state.stage == 1021);

		// The treasure in the obtained-items box, as the award opens it: its confirm button closes the box.
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIRoot>();
		try
		{
			RecordTests.LoadResourceList();
			UIs.OpenUI<UIFrame>();
			LoginTests.RunUntil(() => UIs.GetUI<UIFrame>() != null);
			// The stage's chest waits in its idle for the player's tap, then opens.
			bool opened = false;
			UIs.OpenUI<UI3DTreasureAct>(new UI3DTreasureAct.EndCallBack(() => opened = true));
			LoginTests.RunUntil(() => GameObject.Find("UI Root/UI3DTreasureAct/TreasureMask") != null);
			for (int i = 0; i < 200; i++) FrameLoop.RunFrame(0.05f);
			Assert.False(opened);
			FrameLoop.SendTo(GameObject.Find("UI Root/UI3DTreasureAct/TreasureMask"), "OnClick", null);
			LoginTests.RunUntil(() => opened);
			UIs.OpenUI<UIObtain>(new ushort[] { (ushort)first.m_ArrayTresureInfo[0].m_ID }, UIObtain.EIntent.GetReward);
			LoginTests.RunUntil(() => UIs.Visible<UIObtain>() && UIs.GetUI<UIObtain>().m_Button_Confirm.gameObject.activeSelf);
			FrameLoop.SendTo(UIs.GetUI<UIObtain>().m_Button_Confirm.gameObject, "OnClick", null);
			Assert.False(UIs.Visible<UIObtain>());
		}
		finally
		{
			UIs.FreeUI(typeof(UIObtain));
			UIs.FreeUI(typeof(UI3DTreasureAct));
			UIs.FreeUI(typeof(UIFrame));
			UnityEngine.Object.DestroyImmediate(uiRoot);
		}
	}

	// A stage with two prerequisite stages stays shut until both are cleared.
	[Fact]
	public void AStageWithTwoPrerequisitesWantsBoth()
	{
		Role role = Singleton<Role>.Inst;
		role.m_RDBFlagS = new RDBFlagS();
		role.SetRDBFlag(2, true);
		Singleton<Data>.Inst.stageData = new Dictionary<ushort, StageData> { { 1031, new StageData { m_PreposStageSignOne = 2, m_PreposStageSignTwo = 3 } } };
		Assert.False(role.CheckStageSign(1031));
		role.SetRDBFlag(3, true);
		Assert.True(role.CheckStageSign(1031));
	}

	// The game server stand-in keeps its accounts in the file that the player names, after each request; the next start
	// takes them back, so the role created before logs in again where it was (its stage flags with it).
	[Fact]
	public void TheKeptAccountsAreTakenBackByTheNextStart()
	{
		Dictionary<string, GameServer.Account> accounts = GameServer.accounts;
		string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "GameServer.json");
		try
		{
			GameServer.Keep(file);
			GameServer.Account account = LoginTests.NewRole("Keeper");
			account.role.flags.m_FlagsByteArray.SetFlag(2, true);
			LoginTests.Login(LoginTests.port, ELogin.Login, EAccount.Server);
			// The login's answer (the role's flags) is sent before its request is kept.
			LoginTests.RunUntil(() => Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 2));
			Thread.Sleep(200);

			// The stand-in writes the file under its accounts' lock; read it when no write is under way (Keep puts the
			// accounts read in place of these, which stay locked while it reads).
			lock (accounts)
				GameServer.Keep(file);
			GameServer.Account kept = GameServer.accounts[account.name];
			Assert.Equal(new object[] { account.password, account.roleId, "Keeper", true },
				new object[] { kept.password, kept.roleId, kept.role.name, Function.GetFlag(kept.role.flags.m_FlagsByteArray, 2) });
		}
		finally
		{
			GameServer.Keep(null);
			GameServer.accounts = accounts;
		}
	}
}
