using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using Xunit;

// The heroes' jobs through the game server stand-in, as the screens send them: recruiting takes the hero's
// tokens and silver, and too few tokens are refused; ranking up raises the rank and the hero's attributes.
public class HeroJobTests
{
	static void RunUntil(Func<bool> done)
	{
		for (DateTime end = DateTime.Now.AddSeconds(10); !done() && DateTime.Now < end; )
		{
			FrameLoop.RunFrame(0.02f);
			Thread.Sleep(5);
		}
		Assert.True(done());
	}

	static void Connect(int port, ELogin kind, EAccount account)
	{
		Singleton<Role>.Inst.loginKind = kind;
		Singleton<Role>.Inst.accountKind = account;
		ClientSocket socket = MonoSingleton<ClientSocket>.Inst;
		socket.Reset();
		socket.serverList.Add(new ServerData { address = "127.0.0.1", port = port });
		socket.Connect();
	}

	// A new role on the stand-in, logged in again once the server holds the tokens given.
	static GameServer.RoleState NewRole(int port, ushort tokens)
	{
		Role role = Singleton<Role>.Inst;
		Main.state = EScene.Login;
		Connect(port, ELogin.Rigister, EAccount.Quick);
		RunUntil(() => Main.state == EScene.ToCreateRole);
		Packet packet = new Packet();
		packet.Add((byte)EGender.Boy);
		packet.Add((byte)0);
		packet.Add((byte)EWeapon.Sword);
		packet.Add("Hero" + port);
		ClientSocket.Send(2, 2, packet);
		RunUntil(() => role.appearanceData.name != "");
		GameServer.RoleState state = GameServer.accounts[role.loginAccount].role;
		state.bag.Add(new MyBagItem { bagIndex = 1, itemIndex = 20, item = new ItemSaveData(42004, tokens) });
		LogInAgain(port, tokens);
		return state;
	}

	static void LogInAgain(int port, ushort tokens)
	{
		Connect(port, ELogin.Login, EAccount.Server);
		RunUntil(() => Singleton<Bag>.Inst.IndianaShardBag != null && Singleton<Bag>.Inst.GetItemCount(42004) == tokens);
	}

	static void Setup()
	{
		Singleton<Data>.Inst.WorldDataDic = new Dictionary<ushort, WorldData>();
		Singleton<Setting>.Inst.Load();
		byte[,] attributes = new byte[5, 5];
		for (int i = 0; i < 5; i++)
			attributes[0, i] = (byte)(10 - i);
		Singleton<Data>.Inst.m_HeroData = new Dictionary<byte, HeroData> { { 4, new HeroData { ID = 4, IsOpen = true, LowestRank = EHeroRank.Normal, Attributes = attributes } } };
		for (int i = 0; i < 5; i++)
			attributes[1, i] = (byte)(20 - i);
		Singleton<Data>.Inst.formulaData = new Dictionary<ushort, FormulaData> { { (ushort)EHeroUpgradeType.Invite, new FormulaData { formulaNo = 2, B = 500 } },
			{ (ushort)EHeroUpgradeType.Upgrade, new FormulaData { formulaNo = 2, B = 200 } } };
		Warrior warrior = Singleton<Warrior>.Inst;
		warrior.warriors.Clear();
		warrior.m_WarriorsBag.Clear();
		warrior.warriorsIndex.Clear();
	}

	// The stand-ins started, the login's version check answered by the patch server's.
	static int StartServers()
	{
		Setup();
		string patchFolder = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllText(Path.Combine(patchFolder, "VersionData.txt"), "[{\"Platform\":\"Android\",\"Version\":\"1.0.7\"}]");
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + PatchServer.Start(patchFolder));
		return GameServer.Start(0);
	}

	[Fact]
	public void RecruitTakesTokensAndSilverAndTooFewTokensAreRefused()
	{
		IWebProxy proxy = HttpClient.DefaultProxy;
		int port = StartServers();
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		try
		{
			Warrior warrior = Singleton<Warrior>.Inst;
			GameServer.RoleState state = NewRole(port, 9);
			uint money = Singleton<Role>.Inst.roleData.money;

			// Nine tokens of the ten a hero of the lowest rank asks: refused, nothing taken.
			Console.SetOut(log);
			warrior.InviteWarriorCheckCallback(UICheckBox.ECheckResult.True, (ushort)4, false);
			RunUntil(() => log.ToString().Contains("失敗, 俠客令不足"));
			Console.SetOut(console);
			Assert.Equal(0, warrior.GetWarriorIndex(4));
			Assert.Equal(9, Singleton<Bag>.Inst.GetItemCount(42004));

			// With twelve the hero joins at its lowest rank; ten tokens and 500 silver are taken.
			lock (GameServer.accounts)
				state.bag.Find(item => item.item.itemId == 42004).item.stackCount = 12;
			LogInAgain(port, 12);
			warrior.InviteWarriorCheckCallback(UICheckBox.ECheckResult.True, (ushort)4, false);
			RunUntil(() => warrior.GetWarriorIndex(4) != 0);
			WarriorSaveData hero = warrior.GetWarrior(warrior.GetWarriorIndex(4));
			Assert.Equal(new object[] { (byte)1, (ushort)1, 40u }, new object[] { hero.star, hero.level, hero.Fighting });
			RunUntil(() => Singleton<Bag>.Inst.GetItemCount(42004) == 2);
			Assert.Equal(money - 500, Singleton<Role>.Inst.roleData.money);
			Assert.Equal(new object[] { money - 500, 1 }, new object[] { state.data.money, state.heroes.Count });
		}
		finally
		{
			Console.SetOut(console);
			MonoSingleton<ClientSocket>.Inst.Reset();
			HttpClient.DefaultProxy = proxy;
		}
	}

	[Fact]
	public void RankUpTakesTokensAndSilverAndRaisesTheAttributes()
	{
		IWebProxy proxy = HttpClient.DefaultProxy;
		int port = StartServers();
		try
		{
			Warrior warrior = Singleton<Warrior>.Inst;
			GameServer.RoleState state = NewRole(port, 40);
			warrior.InviteWarriorCheckCallback(UICheckBox.ECheckResult.True, (ushort)4, false);
			RunUntil(() => warrior.GetWarriorIndex(4) != 0 && Singleton<Bag>.Inst.GetItemCount(42004) == 30);
			uint money = Singleton<Role>.Inst.roleData.money;

			// The upgrade page's button: thirty tokens and 200 silver for the second rank.
			GameObject page = new GameObject("RoleMoreInfo");
			MUpgradeInfo upgrade = page.AddComponent<MUpgradeInfo>();
			upgrade.m_UIRoleMoreInfo = page.AddComponent<UIRoleMoreInfo>();
			upgrade.m_UIRoleMoreInfo.m_RoleID = 4;
			upgrade.OnClick_HeroUpgrade();
			RunUntil(() => warrior.GetWarrior(warrior.GetWarriorIndex(4)).star == 2 && Singleton<Bag>.Inst.GetItemCount(42004) == 0);
			// Fighting follows the attributes of the new rank, 20 + 19 + 18 + 17 + 16 at level 1.
			Assert.Equal(90u, warrior.GetWarrior(warrior.GetWarriorIndex(4)).Fighting);
			RunUntil(() => Singleton<Role>.Inst.roleData.money == money - 200);
			Assert.Equal(new object[] { (byte)2, money - 200 }, new object[] { state.heroes[0].data.star, state.data.money });
			UnityEngine.Object.DestroyImmediate(page);
		}
		finally
		{
			MonoSingleton<ClientSocket>.Inst.Reset();
			HttpClient.DefaultProxy = proxy;
		}
	}
}
