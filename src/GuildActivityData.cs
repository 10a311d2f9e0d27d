/*
 * Keeps guild activity figures set from outside. The signed-in member count selects reward tiers
 * from guildActivityRewardData rows 30–33 and 34–37. Up to five task entries are read from a
 * packet. GetSingMenCount only sends a request, and m_SingMenCount changes only through Init.
 */
using UnityEngine;
using System;
public class GuildActivityGatherGroundOfPeopleData
{
	public byte m_SingMenCount;
	public GuildActivityGatherGroundOfPeopleData()
	{
		
	}
	public void Init(byte iMenCount)
	{
		m_SingMenCount=iMenCount;
	}
	public int GetLuckyBagCount()
	{
		if(!Singleton<Society>.Inst.m_IsHaveGuild)
		{
			return 0;
		}
		// Below the first tier's lower bound nothing is given, and above the last tier's upper
		// bound the last tier's amount applies. For example, if row 30 starts at 10 and row 33
		// ends at 40, a count of 5 gives 0 and a count of 45 gives row 33's amount.
		if(m_SingMenCount<Singleton<Data>.Inst.guildActivityRewardData[30].condition[0])
		{
			return 0;
		}
		if(m_SingMenCount>Singleton<Data>.Inst.guildActivityRewardData[33].condition[1])
		{
			return (int)(Singleton<Data>.Inst.guildActivityRewardData[33].rewardData[0].parameters[1]);
		}
		// The first row whose inclusive range contains the count wins; a count falling in a gap
		// between ranges returns 0.
		for(int i = 30;i<34;i++)
		{
			if(m_SingMenCount>=Singleton<Data>.Inst.guildActivityRewardData[i].condition[0]&&m_SingMenCount<=Singleton<Data>.Inst.guildActivityRewardData[i].condition[1])
			{
				return (int)Singleton<Data>.Inst.guildActivityRewardData[i].rewardData[0].parameters[1];
			}
		}
		return 0;
	}
	public int RedPointTip()
	{
		int index=0;
		// Hour > 4 means from 05:00 server time. On Friday the badge shows until flag 2801 is set.
		// On weekends it also needs enough members for the first tier and flag 2802 unset.
		if(GUtil.In(Role.Inst.serverDateTime.DayOfWeek,DayOfWeek.Friday)&&Role.Inst.serverDateTime.Hour>4)
		{
			index = 2801;
			return Function.GetFlag(Role.Inst.m_RDBFlagS.m_FlagsByteArray,index)?0:1;
		}
		else if(GUtil.In(Role.Inst.serverDateTime.DayOfWeek,DayOfWeek.Saturday,DayOfWeek.Sunday)&&Role.Inst.serverDateTime.Hour>4)
		{
			index = 2802;
			if(m_SingMenCount>=Singleton<Data>.Inst.guildActivityRewardData[30].condition[0]&&!Function.GetFlag(Role.Inst.m_RDBFlagS.m_FlagsByteArray,index))
			{
				return 1;
			}
			return 0;
		}
		
		return 0;
	}
	public void GetSingMenCount()
	{
		if(!Singleton<Society>.Inst.m_IsHaveGuild)
		{
			return;
		}
		Packet temp = Packet.GetTemp();
		temp.Add((System.Byte)3);
		ClientSocket.Send((byte)21,(byte)52,temp,true,true);
	}
	public int GetExpMoneyAddition()
	{
		
		// Same tier lookup as GetLuckyBagCount over rows 34–37, but with no guild check.
		if(m_SingMenCount<Singleton<Data>.Inst.guildActivityRewardData[34].condition[0])
		{
			return 0;
		}
		if(m_SingMenCount>Singleton<Data>.Inst.guildActivityRewardData[37].condition[1])
		{
			return (int)(Singleton<Data>.Inst.guildActivityRewardData[37].rewardData[0].parameters[1]);
		}
		for(int i = 34;i<38;i++)
		{
			if(m_SingMenCount>=Singleton<Data>.Inst.guildActivityRewardData[i].condition[0]&&m_SingMenCount<=Singleton<Data>.Inst.guildActivityRewardData[i].condition[1])
			{
				return (int)Singleton<Data>.Inst.guildActivityRewardData[i].rewardData[0].parameters[1];
			}
		}
		return 0;
		
	}
	
}

public class GuildActivityMessionData
{
	/// <summary>
	/// Fixed at five slots, so InitData's count must not exceed five.
	/// </summary>
	public MessionData[] m_ArrayMessionData = new MessionData[5];
	public byte m_MessionCount;
	public byte m_ComplishedCount;
	public class MessionData
	{
		public uint m_ItemId;
		public byte m_StarCount;
		public MessionData(uint iItemID,byte iStar)
		{
			m_ItemId = iItemID;	
			m_StarCount = iStar;
		}
		public void Init(uint iItemID,byte iStar)
		{
			m_ItemId = iItemID;	
			m_StarCount = iStar;
		}
	}
	public GuildActivityMessionData()
	{
		
	}
	public void InitData(byte iMessionCount,Packet iPacket)
	{
		m_MessionCount = iMessionCount;
		for(int i = 0;i<m_MessionCount;i++)
		{
			// Existing entries are reused in place, and slots beyond the new count keep values
			// from an earlier call.
			if(m_ArrayMessionData[i]==null)
			{
				// Each entry is read as a uint id and then a star byte, since C# evaluates the
				// arguments left to right.
				m_ArrayMessionData[i] = new MessionData(iPacket.Get<uint>(),iPacket.Get<byte>());
			}else
			{
				m_ArrayMessionData[i].Init(iPacket.Get<uint>(),iPacket.Get<byte>());
			}
		}
	}
}
