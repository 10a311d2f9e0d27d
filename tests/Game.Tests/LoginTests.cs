using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

	// Frames of the given length, a pause after each, until done or the seconds pass.
	internal static void RunUntil(Func<bool> done, int seconds = 10, float frame = 0.02f, int pause = 5)
	{
		for (DateTime end = DateTime.Now.AddSeconds(seconds); !done() && DateTime.Now < end; )
		{
			FrameLoop.RunFrame(frame);
			Thread.Sleep(pause);
		}
		Assert.True(done());
	}

	// Connects to the game server stand-in; once it allows a login, Role.SendLogin sends it.
	internal static void Login(int port, ELogin kind, EAccount accountKind)
	{
		// The stand-in reads the heroes', strengthening and purify tables (a hero's power) through the game's Data, as the client has it after its load.
		Singleton<Data>.Inst.m_HeroData = System.Linq.Enumerable.ToDictionary(DataReader.ReadHeroDataArray(Resources.Load<TextAsset>("Data/HeroData_C").bytes), h => h.ID);
		Singleton<Data>.Inst.m_IntensifyData = System.Linq.Enumerable.ToDictionary(DataReader.ReadIntensifyDataArray(Resources.Load<TextAsset>("Data/intensify_C").bytes), i => i.id);
		typeof(Data).GetMethod("EndLoadPurifyData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.Invoke(Singleton<Data>.Inst, new object[] { DataReader.ReadPurifyDataArray(Resources.Load<TextAsset>("Data/purify_C").bytes) });
		Singleton<Role>.Inst.loginKind = kind;
		Singleton<Role>.Inst.accountKind = accountKind;
		ClientSocket socket = MonoSingleton<ClientSocket>.Inst;
		socket.Reset();
		socket.serverList.Add(new ServerData { address = "127.0.0.1", port = port });
		socket.Connect();
	}

	internal static int port;
	static IWebProxy patch;

	internal static T[] Table<T>(string name, Func<byte[], T[]> read)
	{
		return read(Resources.Load<TextAsset>("Data/" + name).bytes);
	}

	// Role.SendLogin first asks the patch server for the version.
	static void UsePatchServer()
	{
		if (patch == null)
		{
			string folder = Directory.CreateTempSubdirectory().FullName;
			File.WriteAllText(Path.Combine(folder, "VersionData.txt"), "[{\"Platform\":\"Android\",\"Version\":\"1.0.7\"}]");
			patch = new WebProxy("http://127.0.0.1:" + PatchServer.Start(folder));
		}
		HttpClient.DefaultProxy = patch;
	}

	// A new role on the stand-ins, as the client has it after its start: the tables that the jobs and
	// the stand-in read (the committed ones), an emptied bag and hero list, a quick login through the
	// patch server's version check, the create-role screen's request, and the role's data arrived.
	internal static GameServer.Account NewRole(string name)
	{
		Data data = Singleton<Data>.Inst;
		data.WorldDataDic = new Dictionary<ushort, WorldData>();
		data.itemData = Table("ItemData_C", StructReader.ReadItemDataArray).ToDictionary(i => i.Id);
		data.luckyBagData = Table("LuckyBagData_C", StructReader.ReadLuckyBagDataArray).ToDictionary(i => i.Id);
		data.formulaData = Table("FormulaData_C", StructReader.ReadFormulaDataArray).ToDictionary(f => f.Id);
		data.mergeData = Table("MergeData_C", StructReader.ReadMergeDataArray).ToDictionary(m => m.id);
		data.lvData = Table("LVData_C", StructReader.ReadLVDataArray).ToDictionary(l => l.m_Level);
		data.m_SkillData = Table("SkillData_C", DataReader.ReadSkillDataArray).ToDictionary(s => s.Id);
		data.m_DactivityData = Table("ActivityData_C", StructReader.ReadActivityDataArray).ToDictionary(a => a.Id);
		Singleton<Setting>.Inst.Load();
		Singleton<Bag>.Inst.Reset();
		Warrior warrior = Singleton<Warrior>.Inst;
		warrior.warriors.Clear();
		warrior.m_WarriorsBag.Clear();
		warrior.warriorsIndex.Clear();
		UsePatchServer();
		if (Camera.main == null)
			StartJobTests.MainCamera();
		port = GameServer.Start(0);
		Main.state = EScene.Login;
		Login(port, ELogin.Rigister, EAccount.Quick);
		RunUntil(() => Main.state == EScene.ToCreateRole);
		// The role's data ends with its type 0, which sets the mini-games' titles anew.
		UIStar_Activities.m_IdsCount = null;
		CreateRole(name);
		RunUntil(() => Singleton<Role>.Inst.appearanceData.name == name && UIStar_Activities.m_IdsCount != null);
		return GameServer.accounts[Singleton<Role>.Inst.loginAccount];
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
		UsePatchServer();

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
	}
}

// Tests that log roles in (LoginTests.NewRole): after each, the connection is reset and the proxy that the login set is put back.
public abstract class LoggedInTests : IDisposable
{
	readonly IWebProxy proxy = HttpClient.DefaultProxy;

	public virtual void Dispose()
	{
		MonoSingleton<ClientSocket>.Inst.Reset();
		HttpClient.DefaultProxy = proxy;
	}
}
