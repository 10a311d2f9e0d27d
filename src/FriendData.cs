/*
 * Friend and player profile records. FriendSaveData.AnalysePacket fills one friend entry from a
 * Packet, and RoleFriendData wraps one such entry together with its power exchange states. Both
 * profile types treat a zero offline month as online.
 */
using System;

public class FriendSaveData
{
	public uint roleId;
	public string name;
	public byte offlineMonth;
	public byte offlineDay;
	public ushort level;
	public byte headId;
	public byte headFrameId;
	public byte HeroCount;
	public LeaderHeroData[] LeaderHero;

	public FriendSaveData()
	{
		this.name = string.Empty;
	}

	public bool isOnline
	{
		get
		{
			return this.offlineMonth == 0;
		}
	}

	/// <summary>
	/// Reads the fields in the exact order written here, then HeroCount hero entries of level, id
	/// and grade. The count also sizes the array, so a count of 0 gives an empty array. The method
	/// always returns true.
	/// </summary>
	public static bool AnalysePacket(Packet iPacket, out FriendSaveData iData)
	{
		iData = new FriendSaveData();

		iData.roleId = iPacket.Get<uint>(0);

		iData.name = iPacket.Get<string>(string.Empty);

		iData.offlineMonth = iPacket.Get<byte>(0);

		iData.offlineDay = iPacket.Get<byte>(0);

		iData.level = iPacket.Get<ushort>(0);

		iData.headId = iPacket.Get<byte>(0);

		iData.headFrameId = iPacket.Get<byte>(0);

		iData.HeroCount = iPacket.Get<byte>(0);

		iData.LeaderHero = new LeaderHeroData[iData.HeroCount];

		for (int i = 0; i < iData.HeroCount; i++)
		{
			iData.LeaderHero[i].HeroLv = iPacket.Get<ushort>(0);

			iData.LeaderHero[i].HeroID = iPacket.Get<byte>(0);

			iData.LeaderHero[i].HeroGrade = iPacket.Get<byte>(0);
		}

		return true;
	}
}

public class RoleFriendData
{
	public byte Index;
	public FriendSaveData FriendData = new FriendSaveData();
	public byte SendPowerState;
	public byte GetPowerState;
	public byte HelpPunchCount;

	/// <summary>
	/// Casts the raw byte with no range check, so an unknown byte yields an enum value that has no
	/// named member.
	/// </summary>
	public EPowerSendState eSendState
	{
		get
		{
			return (EPowerSendState)this.SendPowerState;
		}
	}

	/// <summary>
	/// Uses the same unchecked cast as eSendState.
	/// </summary>
	public EPowerGetState eGetState
	{
		get
		{
			return (EPowerGetState)this.GetPowerState;
		}
	}
}

public class PlayerDetailInfo
{
	public uint RoleId;
	public string Name;
	public byte Sex;
	public byte HeadId;
	public byte HeadFrameId;
	public ushort Level;
	public byte VipLv;
	public uint FightPoint;
	public byte HeroCount;
	public LeaderHeroData[] LeaderHero;
	public byte OfflineMon;
	public byte OfflineDay;
	public string GuildName;

	public PlayerDetailInfo()
	{
		this.Name = string.Empty;
		this.GuildName = string.Empty;
	}

	public bool isOnline
	{
		get
		{
			return this.OfflineMon == 0;
		}
	}
}

public class EasyHeroData
{
	public ushort Id;
	public ushort Level;
}
