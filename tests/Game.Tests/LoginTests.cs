using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using Xunit;

// The login reply: a fresh login starts the role over, a reconnect keeps it; the account is saved
// for the next start only when the reply carries it.
public class LoginTests
{
	static Packet Reply(uint roleId, ushort serverId, string account, string password, DateTime serverNow)
	{
		Packet packet = new Packet();
		packet.Add((byte)1);
		packet.Add(roleId);
		packet.Add((ushort)1);
		packet.Add((ushort)2);
		packet.Add(serverId);
		packet.Add(1234u);
		packet.Add(account);
		packet.Add(password);
		packet.Add(new byte[] { 1, 0, 1, 0 }, 0, 4);
		packet.Add(serverNow.ToOADate());
		packet.Add(serverNow.AddDays(-30).ToOADate());
		return packet;
	}

	[Fact]
	public void FreshLoginResetsTheRoleAndSavesTheAccount()
	{
		Singleton<Data>.Inst.WorldDataDic = new System.Collections.Generic.Dictionary<ushort, WorldData>();
		Singleton<Setting>.Inst.Load();
		Role role = Singleton<Role>.Inst;
		role.loginKind = ELogin.Login;
		role.roleData.level = 30;
		ProtocolController protocol = new ProtocolController();

		protocol.Protocol_001_001(Reply(501, 7, "hero@fb", "pw", DateTime.Now.AddMinutes(10)));
		Assert.Equal(501u, role.roleId);
		Assert.Equal(0, role.roleData.level);
		Assert.Equal(ELogin.Reconnect, role.loginKind);
		Assert.InRange(role.serverTimeSpan.TotalMinutes, 9.9, 10.1);
		AccountData saved = Singleton<Setting>.Inst.accounts[Singleton<Setting>.Inst.accounts.Count - 1];
		Assert.Equal(new object[] { "hero@fb", EAccount.FB, (ushort)7 }, new object[] { saved.account, saved.kind, saved.serverList[0] });

		// A reconnect keeps the role, and a reply without the account leaves the saved one.
		role.roleData.level = 30;
		protocol.Protocol_001_001(Reply(501, 8, "", "", DateTime.Now));
		Assert.Equal(30, role.roleData.level);
		Assert.Equal("hero@fb", role.loginAccount);
		Assert.Equal((ushort)7, Singleton<Setting>.Inst.accounts[Singleton<Setting>.Inst.accounts.Count - 1].serverList[0]);
	}

	internal static void RunUntil(Func<bool> done)
	{
		for (DateTime end = DateTime.Now.AddSeconds(10); !done() && DateTime.Now < end; )
		{
			FrameLoop.RunFrame(0.02f);
			Thread.Sleep(5);
		}
		Assert.True(done());
	}

	// Connects to the game server stand-in; once it allows a login, Role.SendLogin sends it.
	internal static void Login(int port, ELogin kind, EAccount accountKind)
	{
		// The stand-in reads the heroes' table through the game's Data, as the client has it after its load.
		Singleton<Data>.Inst.m_HeroData = System.Linq.Enumerable.ToDictionary(DataReader.ReadHeroDataArray(Resources.Load<TextAsset>("Data/HeroData_C").bytes), h => h.ID);
		Singleton<Role>.Inst.loginKind = kind;
		Singleton<Role>.Inst.accountKind = accountKind;
		ClientSocket socket = MonoSingleton<ClientSocket>.Inst;
		socket.Reset();
		socket.serverList.Add(new ServerData { address = "127.0.0.1", port = port });
		socket.Connect();
	}

	internal static void CreateRole(string name)
	{
		Packet packet = new Packet();
		packet.Add((byte)EGender.Girl);
		packet.Add((byte)0);
		packet.Add((byte)EWeapon.Sword);
		packet.Add(name);
		ClientSocket.Send(2, 2, packet);
	}

	[Fact]
	public void QuickLoginCreatesARoleThatTheNextLoginReaches()
	{
		Singleton<Data>.Inst.WorldDataDic = new System.Collections.Generic.Dictionary<ushort, WorldData>();
		Singleton<Setting>.Inst.Load();
		Role role = Singleton<Role>.Inst;
		int port = GameServer.Start(0);
		// SendLogin first asks the patch server for the version.
		string patchFolder = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllText(Path.Combine(patchFolder, "VersionData.txt"), "[{\"Platform\":\"Android\",\"Version\":\"1.0.7\"}]");
		IWebProxy proxy = HttpClient.DefaultProxy;
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + PatchServer.Start(patchFolder));

		// Someone else takes the name first.
		Main.state = EScene.Login;
		Login(port, ELogin.Rigister, EAccount.Quick);
		RunUntil(() => Main.state == EScene.ToCreateRole);
		CreateRole("Taken");
		RunUntil(() => role.appearanceData.name == "Taken");

		// A quick login makes a new account and opens the create-role screen; the taken name is
		// refused, the next one makes the role and its data arrives.
		Main.state = EScene.Login;
		Login(port, ELogin.Rigister, EAccount.Quick);
		RunUntil(() => Main.state == EScene.ToCreateRole);
		string account = role.loginAccount;
		Assert.Equal(account, Singleton<Setting>.Inst.accounts[Singleton<Setting>.Inst.accounts.Count - 1].account);
		CreateRole("Taken");
		CreateRole("Moon");
		RunUntil(() => role.appearanceData.name != "");
		Assert.Equal("Moon", role.appearanceData.name);
		Assert.Equal(GameServer.accounts[account].role.data.money, role.roleData.money);

		// Logging in again with the account's name and password reaches the same role, as the server holds it.
		GameServer.accounts[account].role.data.money += 250;
		AppearanceData before = role.appearanceData;
		Login(port, ELogin.Login, EAccount.Server);
		RunUntil(() => role.appearanceData != before && role.appearanceData.name != "");
		Assert.Equal(new object[] { "Moon", GameServer.accounts[account].role.data.money, GameServer.accounts[account].roleId },
			new object[] { role.appearanceData.name, role.roleData.money, role.roleId });
		MonoSingleton<ClientSocket>.Inst.Reset();
		HttpClient.DefaultProxy = proxy;
	}
}
