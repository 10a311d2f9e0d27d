/*
 * Holds the current partner record for the teaching activity. Init copies the partner's id, name,
 * icon, frame and end time, sets both reward flags, and picks page 1 if the round has ended or
 * page 2 if it is still running. SetZendean and SetBaijin announce rewards only on a 0→1 change
 * while UIActivity exists. CheckTimeIsOver reports expiry only when a GetEndTime timer also says
 * time is up, and that timer's callback sends a request.
 */
using UnityEngine;
public class MasterTeachMeData
{
	public uint m_ZedeanID;
	public string m_ZedeanName;
	public byte m_IconIndex;
	public byte m_FrameIndex;
	public System.DateTime m_EndDataTime;
	public byte m_Zendean;
	public byte m_Baijin;
	public byte m_PageKind;//最开始1
	private GetEndTime m_endTimeforzedean;
	

	
	
	public MasterTeachMeData()
	{
		m_PageKind = 1;
		m_Baijin = 0;
		m_Zendean = 0;
		m_endTimeforzedean = new GetEndTime(10000);
		m_endTimeforzedean.m_Func = ()=>
		{
			ClientSocket.Send((byte)21,(byte)62,true,true);
		};
		// Set one day in the past so the round reads as ended before Init.
		m_EndDataTime = Role.Inst.serverDateTime.AddDays(-1f);
	}
	public void Init(uint iId,string iName,byte iIcon,byte iFrame,System.DateTime iEndTime,byte iZendean,byte ibaijin)
	{
		m_ZedeanID = iId;
		m_ZedeanName = iName;
		m_IconIndex = iIcon;
		m_FrameIndex = iFrame;
		m_EndDataTime = iEndTime;
		SetZendean(iZendean);
		SetBaijin(ibaijin);
		if(m_EndDataTime<Role.Inst.serverDateTime)
		{
			m_PageKind = 1;
		}
		else
		{
			m_PageKind = 2;
		}
	}
	public void SetZendean(byte iZendean)
	{
	

		GuildActivityRewardData mGuuildActivityRewardData = Singleton<Data>.Inst.guildActivityRewardData[0];
		// Compared against the old m_Zendean, which is overwritten only at the end, so a repeated
		// 1 announces once; reward rows 0–1 belong to this flag.
		if(UIs.GetUI<UIActivity>()!=null&&m_Zendean ==0&&iZendean ==1)
		{
			string mStr = string.Format(Text.Get(513026),Role.Inst.appearanceData.name);
			Chat.Inst.Chat_GuildMsg(mStr);		

			UIs.AddCenterMessage(Text.Get(513018),false);
			for(int i=0;i<2;i++)
			{
				if(mGuuildActivityRewardData.rewardData[i].itemId!=0)
				{
					UIGuildActivity.AddSystemChannel(mGuuildActivityRewardData.rewardData[i]);
				}
			}
			if(UIs.Visible<UIGuildActivity>())
			{
				UIs.GetUI<UIGuildActivity>().m_ClassMasterTeachMe.UpdateUI();
			}
		}
		m_Zendean = iZendean;
	}
	public void SetBaijin(byte ibaijin)
	{
		GuildActivityRewardData mGuuildActivityRewardData = Singleton<Data>.Inst.guildActivityRewardData[0];
		if(UIs.GetUI<UIActivity>()!=null&&m_Baijin==0&&ibaijin ==1)
		{
			UIs.AddCenterMessage(Text.Get(513021),false);
			// Rows 2–3 of the same reward entry belong to this flag.
			for(int i=2;i<4;i++)
			{
				if(mGuuildActivityRewardData.rewardData[i].itemId!=0)
				{
					UIGuildActivity.AddSystemChannel(mGuuildActivityRewardData.rewardData[i]);
				}
			}
		}
		
		m_Baijin = ibaijin;
	}
	public bool CheckTimeIsOver()
	{
		if(m_EndDataTime>Role.Inst.serverDateTime)
		{
			return false;
		}
		// After the end time passes, true comes only when the timer reports it is up.
		if(m_endTimeforzedean.TimeisUP())
		{

			return true;
		}
		return false;
	}
	public int RedPointTip()
	{		
		// Badge only while the round runs, this flag is still 0, and the partner is not the
		// player.
		if(m_EndDataTime>Role.Inst.serverDateTime&&m_Baijin==0&&m_ZedeanID!=Role.Inst.roleId)
		{
			return 1;
		}
		return 0;
	
	}

}
