/*
 * Guild records: the player's own guild with member and building lists, wrappers for members and
 * applicants, ranked guild rows, activity rewards, message-board posts, GuildHourseCarData rows
 * and robbery history rows. Time stamps arrive as byte fields and become DateTime values, with
 * years counted from 2000.
 */
using System;
using System.Collections.Generic;

public class PlayerGuildInfo
{
	public uint GuildId;
	public string GuildName;
	public ushort GuildLv;
	public uint GuildReputation;
	public string GuildAnnce;
	public string GuildShortInfo;
	public ushort GuildMemberCount;
	public byte BuildCount;
	public List<GuildMemberData> GuildMemberList = new List<GuildMemberData>();
	public List<ServerBuildData> BuildDataList = new List<ServerBuildData>();
}

public class GuildMemberData
{
	public byte Index;
	public EGuildCareer GuildCareer;
	public FriendSaveData FriendData = new FriendSaveData();
}

public class RunAnnceData
{
	public string PlayerName;
	public uint StrNo;
	public uint Value;
}

public class ServerGuildData
{
	public uint GuildID;
	public string GuildName = string.Empty;
	public ushort GuildLv;
	public byte MemberNum;
	public string BossName = string.Empty;
	public uint Prestige;
	public string ShortInfo = string.Empty;
	public byte Year;
	public byte Mon;
	public byte Day;
	public byte Hour;
	public byte Min;
	public byte Sec;

	/// <summary>
	/// Throws if Mon or Day is 0 or any part is out of range, because the six-part constructor
	/// checks them. Year 24 gives 2024.
	/// </summary>
	public DateTime CreatTime
	{
		get
		{
			return new DateTime(2000 + Year, Mon, Day, Hour, Min, Sec);
		}
	}
}

public class GuildCheckApplyData
{
	public byte Index;
	public FriendSaveData FriendData = new FriendSaveData();
}

public struct GuildActivityRewardData
{
	public byte id;
	public byte kind;
	public byte openTime;
	public EGuildRewardConditionKind conditionKind;
	[myatt(2)]
	public uint[] condition;
	[myatt(4)]
	public RewardData[] rewardData;
	public uint icon;
	public uint rewardString;

	/// <summary>
	/// openTime is a weekday mask read at DayOfWeek plus one, from Sunday at 1 to Saturday at 7 as
	/// in WeekFlag. It is checked against the server clock in Role, read on each call.
	/// </summary>
	public bool isOpen()
	{
		return Function.GetFlag(openTime, (int)Singleton<Role>.Inst.serverDateTime.DayOfWeek + 1);
	}
}

public class GuildMessageBoardData
{
	public uint roleId;
	public string name = string.Empty;
	public string content = string.Empty;
	public byte Year;
	public byte Mon;
	public byte Day;
	public byte Hour;
	public byte Min;
	public byte Sec;

	public DateTime MegTime
	{
		// Built the same way as CreatTime, and it throws for the same zero or out-of-range parts.
		get
		{
			return new DateTime(2000 + Year, Mon, Day, Hour, Min, Sec);
		}
	}
}

public class GuildHourseCarData
{
	public byte index;
	public uint guildId;
	public string guildName;
	public ushort guildLv;
	public byte hourseCarColor;
	public bool isRob;
	public PlayerTeamInfo protectPeopleData;
}

public class RobTransportHistoryData
{
	public byte result;
	public string guildName;
	public ushort guildLv;
	public string playerName;
	public uint playerScore;
}
