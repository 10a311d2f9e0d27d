using System;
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
}
