/*
 * Guild and message-board packets are built field by field in the order the Society parsers read
 * them, then the parsed, sorted lists are checked. Favourite friends are checked through their
 * PlayerPrefs keys, numbered slots 1 to 5, which the test clears first.
 */
using UnityEngine;
using Xunit;

// Guild and friend data as the server's packets fill it, and the favourite friends kept on the device.
public class SocialTests
{
	/// <summary>
	/// One player record; the ushort 40 comes back as the leading hero's level, as the guild test
	/// checks.
	/// </summary>
	static void AddPlayer(Packet packet, uint roleId, byte offlineMonth, ushort level)
	{
		packet.Add(roleId);
		packet.Add("P" + roleId);
		packet.Add(offlineMonth);
		packet.Add((byte)1);
		packet.Add(level);
		packet.Add((byte)0);
		packet.Add((byte)0);
		packet.Add((byte)1);
		packet.Add((ushort)40);
		packet.Add((byte)3);
		packet.Add((byte)2);
	}

	[Fact]
	public void GuildMembersSortByPostThenOnlineThenLevel()
	{
		Packet packet = new Packet();
		packet.Add(77u);
		packet.Add("竹林幫");
		packet.Add((ushort)3);
		packet.Add(500u);
		packet.Add("公告");
		packet.Add("簡介");
		packet.Add((ushort)5);
		// Rows of post, roleId, offline months, level. Expected order: post 1 (role 5), post 2
		// (role 4), then the post-3 members online by level descending (role 2 at 50, role 1 at
		// 30), then role 3, offline, despite its level 90.
		object[][] members = { new object[] { 3, 1u, 0, 30 }, new object[] { 3, 2u, 0, 50 }, new object[] { 3, 3u, 4, 90 }, new object[] { 2, 4u, 4, 10 }, new object[] { 1, 5u, 0, 20 } };
		for (byte i = 0; i < members.Length; i++)
		{
			packet.Add(i);
			packet.Add((byte)(int)members[i][0]);
			AddPlayer(packet, (uint)members[i][1], (byte)(int)members[i][2], (ushort)(int)members[i][3]);
		}
		packet.Add((byte)0);

		Singleton<Role>.Inst.serverDateTime = System.DateTime.Now;
		Society society = Singleton<Society>.Inst;
		society.SetPlayerGuildInfo(packet);

		Assert.Equal(new uint[] { 5, 4, 2, 1, 3 }, society.m_PlayerGuildData.GuildMemberList.ConvertAll(m => m.FriendData.roleId));
		Assert.Equal(40, society.m_PlayerGuildData.GuildMemberList[0].FriendData.LeaderHero[0].HeroLv);
		// Role 4 holds post 2 and passes; role 2, with post 3, does not.
		Singleton<Role>.Inst.roleId = 4;
		Assert.True(society.IsBossOrSecBoss());
		Singleton<Role>.Inst.roleId = 2;
		Assert.False(society.IsBossOrSecBoss());
	}

	static Packet Message(uint roleId)
	{
		Packet packet = new Packet();
		packet.Add(roleId);
		packet.Add("P" + roleId);
		packet.Add("hi");
		packet.Add(new byte[] { 24, 3, 15, 12, 0, 0 }, 0, 6);
		return packet;
	}

	[Fact]
	public void MessageBoardKeepsTheNewestTwentyFirst()
	{
		Singleton<Role>.Inst.serverDateTime = System.DateTime.Now;
		Society society = Singleton<Society>.Inst;
		Packet board = new Packet();
		board.Add((byte)20);
		for (uint id = 1; id <= 20; id++)
			board.Add(Message(id), Message(id).Length);
		society.SetMessageBoard(board);
		Assert.Equal(20u, society.m_MessageList[0].roleId);

		// The board stays at 20: message 21 goes first and role 1's, the oldest, drops off the
		// end.
		society.ReciveSendMessaggeSucess(Message(21));
		Assert.Equal(20, society.m_MessageList.Count);
		Assert.Equal(21u, society.m_MessageList[0].roleId);
		Assert.Equal(2u, society.m_MessageList[19].roleId);
	}

	[Fact]
	public void FiveFavouriteFriendsAreKeptFillingTheLowestFreeSlot()
	{
		Friends friends = Singleton<Friends>.Inst;
		for (int i = 1; i <= 5; i++)
			PlayerPrefs.DeleteKey(friends.BEST_FRIEND + i);
		// Six adds into five slots: the sixth, 16, is refused.
		for (uint id = 11; id <= 16; id++)
			friends.AddBestFriend(id);
		Assert.Equal(5, friends.SearchBestCount());
		Assert.False(friends.IsBestFriend(16));

		// Removing 12 frees slot 2, the lowest free one, which 16 then fills.
		friends.RemoveBestFriendKey(12);
		friends.AddBestFriend(16);
		Assert.Equal(16, PlayerPrefs.GetInt(friends.BEST_FRIEND + 2));
		Assert.True(friends.IsBestFriend(16));
		Assert.False(friends.IsBestFriend(12));
	}
}
