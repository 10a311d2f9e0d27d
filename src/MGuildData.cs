/*
 * Backs one row in several guild lists: server guild search, members, message board, join
 * applications and rankings. Each Init method binds the child widgets of one layout under the
 * "Animation" child, and the matching Set method fills them, so Init must run first. InitApply
 * also takes one role frame and three hero frames from UIFrame and positions them. Ranking rows
 * use the labels that InitServerGuild binds, and setting m_RankNum redraws the rank badge.
 */
using UnityEngine;

public class MGuildData : MonoBehaviour 
{
	public GameObject m_Animation;
	public UILabel m_LabJob;
	public UILabel m_LabName;
	public UILabel m_LabLevel;
	public ushort m_GuildIndex = 0;
	public uint m_GuildID;
	/// <summary>
	/// The setter also redraws the badge, so m_SpriteRank and m_LabRankNum, which InitServerGuild
	/// binds, must already exist.
	/// </summary>
	public int m_RankNum
	{
		get
		{
			return RankNum;
		}
		set
		{
			RankNum = value;
			SetRankPic(RankNum);
		}
	}

	private int RankNum;
	public UILabel m_LabGuildName;
	public UILabel m_LabInfo;
	public UILabel m_LabGuildLv;
	public UILabel m_LabGuildBoss;
	public UILabel m_LabMemberCount;
	public UISprite m_SpriteRank;
	public UILabel m_LabRankNum;
	public UILabel m_LabOutLine;
	/// <summary>
	/// Channel values are divided by 255 to map the 0–255 range onto Unity's 0–1 color range.
	/// </summary>
	public Color m_OnLineColor = new Color(255/255f, 85/255f, 85/255f);
	public Color m_OffLineColor = new Color(255/255f, 255/255f, 210/255f);
	public UILabel m_LabContent;
	public UILabel m_LabDate;
	public UILabel m_LabTime;
	public UIHeroFrame m_RoleFrame;
	private EGuildCareer eCareer;
	public byte m_ApplyIndex;
	public uint m_RoleID;
	Vector3 ROLE_HEAD_SIZE = new Vector3(0.8f,0.8f,0.8f);
	Vector3 HERO_HEAD_SIZE = new Vector3(0.7f,0.7f,0.7f);
	Vector3 ROLE_HEAD_POS = new Vector3(-240,0,0);
	Vector3 HERO_HERO_POS = new Vector3(70,0,0);
	/// <summary>
	/// Matches the three slots of m_HeroFrameAry; CreatHeroIcon fills exactly that many.
	/// </summary>
	int MAX_HERO_COUNT = 3;
	public UIHeroFrame[] m_HeroFrameAry = new UIHeroFrame[3];
	
	public void InitServerGuild()
	{
		m_Animation = this.FindChild("Animation").gameObject;
		// Label_1 to Label_5 mean different fields per layout: Label_1 is the guild name here but
		// the job in InitMember and the name in the other layouts.
		m_LabGuildName = m_Animation.FindChild("Label_1").GetComponent<UILabel>();
		m_LabInfo = m_Animation.FindChild("Label_2").GetComponent<UILabel>();
		m_LabLevel = m_Animation.FindChild("Label_3").GetComponent<UILabel>();
		m_LabGuildBoss = m_Animation.FindChild("Label_4").GetComponent<UILabel>();
		m_LabMemberCount = m_Animation.FindChild("Label_5").GetComponent<UILabel>();
		m_SpriteRank = m_Animation.FindChild("Background1").GetComponent<UISprite>();
		m_LabRankNum = m_Animation.FindChild("Label").GetComponent<UILabel>();
	}

	public void InitMember()
	{
		m_Animation = this.FindChild("Animation").gameObject;
		m_LabJob = m_Animation.FindChild("Label_1").GetComponent<UILabel>();
		m_LabName = m_Animation.FindChild("Label_2").GetComponent<UILabel>();
		m_LabLevel = m_Animation.FindChild("Label_3").GetComponent<UILabel>();
		m_LabOutLine = m_Animation.FindChild("Label_4").GetComponent<UILabel>();
	}

	public void InitMessage()
	{
		m_Animation = this.FindChild("Animation").gameObject;
		m_LabName = m_Animation.FindChild("Label_1").GetComponent<UILabel>();
		m_LabContent = m_Animation.FindChild("Label_2").GetComponent<UILabel>();
		m_LabDate = m_Animation.FindChild("Label_3").GetComponent<UILabel>();
		m_LabTime = m_Animation.FindChild("Label_4").GetComponent<UILabel>();
	}

	public void InitApply()
	{
		m_Animation = this.FindChild("Animation").gameObject;
		m_LabName = m_Animation.FindChild("Label_1").GetComponent<UILabel>();
		m_LabLevel = m_Animation.FindChild("Label_2").GetComponent<UILabel>();
		CreatHeadIcon();
		CreatHeroIcon();
	}

	#region 赋值函数
	public void SetGuildData( ServerGuildData iData )
	{
		m_GuildID = iData.GuildID;
		m_LabGuildName.text = iData.GuildName;
		m_LabInfo.text = iData.ShortInfo;
		m_LabLevel.text = iData.GuildLv.ToString();
		m_LabGuildBoss.text = iData.BossName;
		// The member count is shown against a fixed cap of 45, for example 12/45.
		m_LabMemberCount.text = iData.MemberNum.ToString() + "/45";
	}

	public void SetMemberData( GuildMemberData iData )
	{
		m_RoleID = iData.FriendData.roleId;
		m_LabJob.text = SetCareerName(iData.GuildCareer);
		m_LabName.text = iData.FriendData.name;
		m_LabLevel.text = iData.FriendData.level.ToString();
		if (iData.FriendData.isOnline)
		{
			m_LabOutLine.text = "線上";
			m_LabOutLine.color = m_OnLineColor;
		}
		else
		{
			// Offline members show the offline month and day from their friend data, in the
			// offline color.
			m_LabOutLine.text = iData.FriendData.offlineMonth + "月" + iData.FriendData.offlineDay + "日";
			m_LabOutLine.color = m_OffLineColor;
		}
	}

	private string SetCareerName(EGuildCareer iCareer)
	{
		// Careers other than the three listed yield an empty string.
		string val = string.Empty;
		switch (iCareer)
		{
			case EGuildCareer.Boss:
				val = Text.Get(510065);
				break;
			case EGuildCareer.SecondBoss:
				val = Text.Get(510066);
				break;
			case EGuildCareer.Normal:
				val = Text.Get(510067);
				break;
			default:
				break;
		}
		return val;
	}

	
	private void SetOnlineData() { }
	
	public void SetMessageData( GuildMessageBoardData iData )
	{
		// The career comes from Society by the poster's role id, not from the message record.
		eCareer = Singleton<Society>.Inst.GetGuildCareer(iData.roleId);

		m_LabName.text = iData.name + "(" + SetCareerName(eCareer) + ")";
		m_LabContent.text = iData.content;
		// Date parts are joined unpadded, so minute 5 shows as 5, not 05.
		m_LabTime.text = ""+iData.MegTime.Year+"-"+iData.MegTime.Month+"-"+iData .MegTime.Day+" "+iData.MegTime.Hour+":"+iData.MegTime.Minute+":"+iData.MegTime.Second;
	}

	public void SetApplyData( GuildCheckApplyData iData )
	{
		// Relies on the frames that InitApply created.
		SetRoleFrame( iData.FriendData.level , iData.FriendData.headId );
		SetHeroFrame( iData.FriendData.LeaderHero );
		m_ApplyIndex = iData.Index;
		m_RoleID = iData.FriendData.roleId;
		m_LabName.text = iData.FriendData.name;
		m_LabLevel.text = iData.FriendData.level.ToString();
	}

	/// <summary>
	/// 赋值排名
	/// </summary>
	/// <param name="iData"></param>
	public void SetRankData(  ServerGuildRankData iData )
	{
		m_LabGuildName.text = iData.GuildName;		
		m_LabInfo.text = iData.ShortInfo;
		m_LabLevel.text = iData.GuildLv.ToString();
		m_LabGuildBoss.text = iData.BossName;
		m_LabMemberCount.text = iData.MemberCount.ToString() + "/45";
	}

	#endregion

	private void CreatHeadIcon()
	{
		UIFrame ui = UIs.GetUI<UIFrame>();
		GameObject Obj = ui.GetHeroFrameObj();
		// The frame is reparented under the row, scaled to 0.8 and placed 240 units left of
		// center.
		Obj.transform.parent = m_Animation.transform;
		Obj.transform.localScale = ROLE_HEAD_SIZE;
		Obj.transform.localPosition = ROLE_HEAD_POS;
		Obj.SetActive(true);
		m_RoleFrame = Obj.GetComponent<UIHeroFrame>();


	}

	private void CreatHeroIcon()
	{
		UIFrame ui = UIs.GetUI<UIFrame>();
		for( int i = 0; i < MAX_HERO_COUNT; ++i )
		{
			GameObject Obj = ui.GetHeroFrameObj();
			Obj.transform.parent = m_Animation.transform;
			Obj.transform.localScale = HERO_HEAD_SIZE;
			// Hero frames step 65 units right from x = 70, giving 70, 135 and 200.
			Obj.transform.localPosition = new Vector3( HERO_HERO_POS.x + i * 65 , HERO_HERO_POS.y , HERO_HERO_POS.z );
			Obj.SetActive(true);
			m_HeroFrameAry[i] = Obj.GetComponent<UIHeroFrame>();
		}

	}

	public void SetHeroFrame( LeaderHeroData[] iHeroData )
	{
		// Iterates over the incoming data, so more than three heroes would overrun the frame
		// array. Slots with hero id 0 are hidden.
		for( int i = 0; i < iHeroData.Length; ++i )
		{
			m_HeroFrameAry[i].gameObject.SetActive( iHeroData[i].HeroID != 0 );
			if( iHeroData[i].HeroID != 0 )
			{
				m_HeroFrameAry[i].SetHeroIcon( iHeroData[i].HeroLv , iHeroData[i].HeroID );
			}
		}
	}

	private void CloseHeroFrame()
	{
		for( int i = 0; i < m_HeroFrameAry.Length; ++i )
		{
			m_HeroFrameAry[i].gameObject.SetActive( false );
		}
	}

	public void SetRoleFrame( ushort iLv , byte iHeadId)
	{
		m_RoleFrame.SetFriendIcon( iLv , iHeadId , 1 );
	}

	private void SetRankPic(int iRankNum)
	{
		// Ranks 1 to 3 show only a badge sprite. Any other rank uses the default badge with its
		// number, so the label is hidden first and shown again only in the default branch.
		m_LabRankNum.gameObject.SetActive(false);
		switch (iRankNum)
		{
			case 1:
				m_SpriteRank.spriteName = "ICON_034";
				break;
			case 2:
				m_SpriteRank.spriteName = "ICON_035";
				break;
			case 3:
				m_SpriteRank.spriteName = "ICON_036";
				break;
			default:
				m_SpriteRank.spriteName = "ICON_037";
				m_LabRankNum.gameObject.SetActive(true);
				m_LabRankNum.text = iRankNum.ToString();
				break;
		}
	}
}
