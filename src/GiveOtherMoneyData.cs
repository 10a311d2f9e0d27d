/*
 * Tracks one donation round. Init or Refresh loads the member list and the end time.
 * DonatedSuccess marks one member as donated and updates the activity panel. RedPiointTip turns
 * the state into a 0/1 badge. m_MenCount counts members whose id is above 1 and who have not
 * donated, and it is recounted after each change. m_IsCountDown is decided before the new end time
 * is stored.
 */
using UnityEngine;
public class GiveOtherMoneyData
{
	public GiveOtherMonetyMen[] m_MenData;
	public byte m_DoanteCount;
	public bool m_IsTimeUp;
	public int m_MenCount;
	public System.DateTime m_EndDataTime;
	public bool m_IsCountDown;
	public class GiveOtherMonetyMen
	{
		public byte m_ID;
		public byte m_donation;
		public GiveOtherMonetyMen(byte iID,byte idonation)
		{
			m_ID = iID;
			m_donation = idonation;
		}
	}
	public GiveOtherMoneyData()
	{
		// Starting one day before server time makes the round read as ended until a real end time
		// arrives.
		m_EndDataTime = Role.Inst.serverDateTime.AddDays(-1f);
	}
	public byte MaxDonateCount{get{return Data.Inst.organizeData[Society.Inst.m_PlayerGuildData.GuildLv].buschMaxNum;}}
	public void Init(GiveOtherMonetyMen[] iMens,byte iDonateCount,System.DateTime iTime)
	{
		// Checked against the previous m_EndDataTime, so it means the old round has ended and
		// donations are still below the guild-level cap.
		if(m_EndDataTime<Role.Inst.serverDateTime&&iDonateCount<MaxDonateCount)
		{
			m_IsCountDown = true;   
		}
		else
		{
			m_IsCountDown = false;
		}
		
		m_MenCount = 0;
		m_MenData = iMens;
		m_DoanteCount = iDonateCount;
		m_EndDataTime = iTime;
		for(int i=0;i<m_MenData.Length;i++)
		{
			if(m_MenData[i].m_ID>1&&m_MenData[i].m_donation==0)
			{
				m_MenCount++;
			}
		}
	
	}
	
	public void DonatedSuccess(byte iID,byte idonateCount)
	{
		m_DoanteCount		=	idonateCount;
		UIGuildActivity mUGuildActiviity = UIs.GetUI<UIGuildActivity>();
		// Reward rows start at index 0 while ids start at 1, so id 3 reads row 2.
		RewardData[] DonatedReward = Singleton<Data>.Inst.guildActivityRewardData[iID-1].rewardData; 
		for(int i=0;i<m_MenData.Length;i++)
		{
			// The break flips only the first undonated entry with this id, even if the id appears
			// more than once.
			if(m_MenData[i].m_ID==iID&&m_MenData[i].m_donation==0)
			{
				m_MenData[i].m_donation = 1;
				break;
			}		
		}
		m_MenCount = 0;
		for(int i=0;i<m_MenData.Length;i++)
		{
			if(m_MenData[i].m_ID>1&&m_MenData[i].m_donation==0)
			{
				m_MenCount++;
			}
		}
	
		UIs.AddCenterMessage(Text.Get(512055),false);
		for(int i=0;i<DonatedReward.Length;i++)
		{
			// Rewards whose second parameter is zero are not announced.
			if(DonatedReward[i].parameters[1]!=0)
			{
				UIGuildActivity.AddSystemChannel(DonatedReward[i]);
			}
		}
		// Effect plays only when the panel is shown, while UpdateUI below runs whenever the panel
		// exists.
		if(UIs.Visible<UIGuildActivity>())
		{
			mUGuildActiviity.PlayGiveotherMoneySuccessEffect();
		}
		if(mUGuildActiviity!=null)
		{
			mUGuildActiviity.m_ClassGiveOtherMoney.UpdateUI();
		}
	}
	public int RedPiointTip()
	{
		// No badge once the cap is reached; otherwise an ended round or any waiting member shows
		// one.
		if(MaxDonateCount-m_DoanteCount<=0)
		{
			return 0;
		}
		if(m_EndDataTime < Role.Inst.serverDateTime)
		{
			return 1;
		}
		if(m_MenCount>0)
		{
			return 1;
		}
		return 0;
	}
	public void Refresh(GiveOtherMonetyMen[] iMens,System.DateTime iEndTime)
	{
		m_MenData = iMens;
		m_EndDataTime = iEndTime;
		m_MenCount = 0;
		m_IsTimeUp = false;
		UIGuildActivity mUGuildActiviity = UIs.GetUI<UIGuildActivity>();
		// Unlike Init, this compares the stored donation count with the cap, and it uses the new
		// end time, which is already assigned.
		if(m_EndDataTime<Role.Inst.serverDateTime&&m_DoanteCount<MaxDonateCount)
		{
			m_IsCountDown = true;   
		}
		else
		{
			m_IsCountDown = false;
		}
		
		for(int i=0;i<m_MenData.Length;i++)
		{
			if(m_MenData[i].m_ID>1&&m_MenData[i].m_donation==0)
			{
				m_MenCount++;
			}
		}
		// Unlike DonatedSuccess, the panel is updated only while its object is active.
		if(mUGuildActiviity!=null&&mUGuildActiviity.gameObject.activeSelf)
		{
			mUGuildActiviity.m_ClassGiveOtherMoney.UpdateUI();
		}
	}
}
