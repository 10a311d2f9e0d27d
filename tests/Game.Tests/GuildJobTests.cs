using System.IO;
using UnityEngine;
using Xunit;

// The guild's jobs as the game sends them to the game server stand-in and reads its replies: find and
// join, create, members, board and leaving.
public class GuildJobTests
{
	static GameServer.Account NewRole(string name)
	{
		GameServer.Account account = LoginTests.NewRole(name);
		Singleton<Society>.Inst.m_PlayerGuildData = new PlayerGuildInfo();
		Singleton<Society>.Inst.SendGetServerGuildList();
		LoginTests.RunUntil(() => Singleton<Society>.Inst.m_ServerGuilds.Count >= 2);
		return account;
	}

	static ushort IndexOf(string guild)
	{
		foreach (var pair in Singleton<Society>.Inst.m_ServerGuilds)
			if (pair.Value.GuildName == guild)
				return pair.Key;
		return 0;
	}

	[Fact]
	public void AFullGuildRefusesAndOneWithRoomTakesTheRole()
	{
		GameServer.Account account = NewRole("Oriole");
		Society society = Singleton<Society>.Inst;
		ushort full = IndexOf("白鶴門"), room = IndexOf("青龍幫");
		society.SendApplyGuild(full, society.m_ServerGuilds[full].GuildID);
		society.SendApplyGuild(room, society.m_ServerGuilds[room].GuildID);
		LoginTests.RunUntil(() => society.m_IsHaveGuild);
		Assert.Equal("青龍幫", society.m_PlayerGuildData.GuildName);
		Assert.Equal(new uint[] { GameServer.AzureId, account.roleId }, society.m_PlayerGuildData.GuildMemberList.ConvertAll(m => m.FriendData.roleId));
		Assert.Equal(EGuildCareer.Normal, society.GetGuildCareer(account.roleId));
		Assert.DoesNotContain(account.roleId, GameServer.guilds.Find(g => g.name == "白鶴門").members);
	}

	[Fact]
	public void ATakenNameIsRefusedAndANewGuildCostsItsPrice()
	{
		GameServer.Account account = NewRole("Kestrel");
		account.role.data.level = 20;
		account.role.data.HandselCash = 600;
		MGuildListUI list = new GameObject("GuildList").AddComponent<MGuildListUI>();
		list.m_InputName = new GameObject("Name").AddComponent<UIInput>();
		list.m_InputInfo = new GameObject("Info").AddComponent<UIInput>();
		list.m_FrameObj = new GameObject("Frame");
		Text.illegalNames = new System.Collections.Generic.List<string>();
		list.m_InputName.value = "青龍幫";
		list.OnClick_OK();
		list.m_InputName.value = "鷺鷥會";
		list.OnClick_OK();
		LoginTests.RunUntil(() => Singleton<Society>.Inst.m_PlayerGuildData.GuildName == "鷺鷥會");
		Assert.Single(GameServer.guilds.FindAll(g => g.name == "青龍幫"));
		Assert.Equal(100u, Singleton<Role>.Inst.roleData.cash);
		Assert.Equal(EGuildCareer.Boss, Singleton<Society>.Inst.GetGuildCareer(account.roleId));

		// With a guild, a second one is refused by the server too.
		list.m_InputName.value = "白鷺堂";
		list.OnClick_OK();
		LoginTests.RunUntil(() => !UIs.Visible<UIWaiting>());
		Assert.Null(GameServer.guilds.Find(g => g.name == "白鷺堂"));
	}

	[Fact]
	public void PostsAreReadBackNewestFirstAndLeavingEndsTheMembership()
	{
		GameServer.Account account = NewRole("Plover");
		Society society = Singleton<Society>.Inst;
		ushort room = IndexOf("青龍幫");
		society.SendApplyGuild(room, society.m_ServerGuilds[room].GuildID);
		LoginTests.RunUntil(() => society.m_IsHaveGuild);

		MGuildInfoUI info = new GameObject("GuildInfo").AddComponent<MGuildInfoUI>();
		info.m_InputContent = new GameObject("Content").AddComponent<UIInput>();
		info.m_InputContent.value = "first";
		info.OnClick_SendMessage();
		info.m_InputContent.value = "second";
		info.OnClick_SendMessage();
		society.SendGetMessageBoard();
		LoginTests.RunUntil(() => society.m_MessageList.Count >= 2 && society.m_MessageList[0].content == "second");
		Assert.Equal("first", society.m_MessageList[1].content);

		society.SendLeaveGuild();
		LoginTests.RunUntil(() => !society.m_IsHaveGuild);
		Assert.Null(GameServer.GuildOf(account.roleId));
	}
}
