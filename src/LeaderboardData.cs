/*
 * Leaderboard records: a player's old and new rank, one ranked entry with its leader heroes, and a
 * board definition whose period is kept as OLE Automation date doubles.
 */
using System;

public class LeaderboardPlayreData
{
	public byte RankKind;
	public ushort OldRankID;
	public ushort RankID;
}

public class LeaderboardSaveData
{
	public byte LeaderboardType;
	public uint RoleId;
	public uint parameter;
	public uint parameter2;
	public string PlayerName = string.Empty;
	public ushort PlayerLv;
	public byte PlayerSex;
	public byte PlayerIcon;
	public byte PlayerHeroCount;
	public ushort NPCID;
	public ushort CaptainLv;
	public byte CaptainSex;
	public ushort CaptainIcon;
	public byte CaptainBoxIcon;
	public LeaderHeroData[] LeaderHero;
}

public struct LeaderboardData
{
	public byte Id;
	public byte group;
	public byte RankKind;
	public uint RankName;
	public uint RankInfo;
	public uint ValueInfo;
	public double StartTime;
	public double EndTime;

	/// <summary>
	/// FromOADate reads whole days plus a fractional day, so adding 0.5 means 12 hours later.
	/// Out-of-range values throw.
	/// </summary>
	public DateTime startDate
	{
		get
		{
			return DateTime.FromOADate(this.StartTime);
		}
	}

	public DateTime endDate
	{
		get
		{
			return DateTime.FromOADate(this.EndTime);
		}
	}
}
