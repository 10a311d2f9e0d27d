// Game server stand-in, main kind 19 (leaderboard): a board of LeaderboardData asked for (19-3) ranks the roles that
// the stand-in holds by the value that the board names (1 level, 2 heroes, 3 silver; 12 to 14 an arena's ladder, its
// team's power shown), the top 50 with each one's
// first three heroes, and the asking role's rank now and when it last looked.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
	static readonly bool rankKinds = On(ProtoGroup.Leaderboard, (byte)LEADERBOARD.GET_LEADERBOARD, Rank);

	public partial class RoleState
	{
		/// <summary> The role's rank on each board when it last looked. </summary>
		public Dictionary<byte, ushort> ranks = new Dictionary<byte, ushort>();
	}

	static uint RankValue(RoleState role, byte board)
	{
		switch (board)
		{
			case 1: return role.data.level;
			case 2: return (uint)role.heroes.Count;
			case 3: return role.data.money;
			case 12: case 13: case 14: return (uint)ArenaTeam(role, (byte)(board - 11)).Sum(hero => hero.data.Fighting);
			default: return 0;
		}
	}

	/// <summary> Leaderboard.Send_Proto: the board's id; the board, the role's old and new rank, then the top 50 roles. </summary>
	static void Rank(Client client, Packet packet)
	{
		byte board = packet.Get<byte>();
		if (board == GuildBoard)
		{
			GuildRank(client);
			return;
		}
		OtherRoles();
		List<Account> ranked;
		lock (accounts)
			if (board >= 12 && board <= 14)
				ranked = Ladder((byte)(board - 11), client.account.roleId).Select(AccountOf).ToList();
			else
				ranked = accounts.Values.Where(a => a.role != null).OrderByDescending(a => RankValue(a.role, board)).ThenBy(a => a.roleId).ToList();
		RoleState role = client.account.role;
		ushort old;
		role.ranks.TryGetValue(board, out old);
		ushort now = (ushort)(ranked.IndexOf(client.account) + 1);
		role.ranks[board] = now;

		Packet reply = new Packet();
		// UILeaderboard reads it back as the board shown (SetUI_OnOpen's currentSecPage, a LeaderboardData id).
		reply.Add(board);
		reply.Add(old);
		reply.Add(now);
		ranked = ranked.Take(50).ToList();
		reply.Add((byte)ranked.Count);
		foreach (Account account in ranked)
		{
			reply.Add((byte)1);
			reply.Add(account.roleId);
			reply.Add(account.role.name);
			reply.Add(RankValue(account.role, board));
			reply.Add(0u);
			reply.Add(account.role.data.level);
			reply.Add((byte)account.role.gender);
			reply.Add(Head(account.role));
			reply.Add((byte)0);
			Hero[] heroes = account.role.heroes.Take(3).ToArray();
			reply.Add((byte)heroes.Length);
			foreach (Hero hero in heroes)
			{
				reply.Add(hero.data.level);
				reply.Add((byte)hero.data.npcId);
				reply.Add(hero.data.star);
			}
		}
		client.Send(ProtoGroup.Leaderboard, (byte)LEADERBOARD.GET_LEADERBOARD, reply);
	}
}
