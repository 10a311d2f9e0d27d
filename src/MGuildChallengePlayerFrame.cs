/*
 * Fills one row of the guild challenge player list from a GuildChallengePlayerData and keeps that
 * row's status icon, label and dead mask in step with the player's state. SetPlayerData must run
 * first, because it stores the data that the FrameStateChange methods and both click handlers
 * read. The click handlers only check the stored data and the shared GuildChallengeSingleton
 * flags, then pass the confirmation to the UIGuildChallengePlayerList window. The row shows the
 * combat value with the guild PvP building bonus and the attack buff already applied.
 */
using UnityEngine;

public class MGuildChallengePlayerFrame : MonoBehaviour
{
	public Transform	m_Transform_HeroFrame;
	public UIHeroFrame	m_HeroFrame;
	public UILabel		m_Label_PlayerName;
	public UILabel		m_Label_PlayerCombat;
	public UILabel		m_Label_PlayerVIP;
	public UILabel		m_Label_AttackBuff;
	public UILabel		m_Label_DefenseBuff;
	public UILabel		m_Label_NowState;
	public UISprite		m_Sprite_NowState;
	public UISprite		m_Sprite_Frame;
	public Transform	m_Transform_DeadMask;

	[HideInInspector]
	public GuildChallengePlayerData	m_PlayerData;

	public void SetPlayerData(EGuildChallengePlayerListState iPlayerListState, GuildChallengePlayerData iPlayerData)
	{
		// Kept for later state changes and clicks, which read this object instead of taking the
		// data as an argument.
		m_PlayerData	=	iPlayerData;
		// The hero frame is built lazily, so only the first call creates one and later calls reuse
		// it.
		if(m_HeroFrame == null)
		{
			GameObject	m_Object	=	UIs.GetUI<UIFrame>().GetHeroFrameObj();
			// The new frame takes the placeholder's parent and local position, and the placeholder
			// is then hidden so only the live frame is drawn.
			m_Object.transform.parent			=	m_Transform_HeroFrame.parent;
			m_Object.transform.localScale		=	Vector3.one;
			m_Object.transform.localPosition	=	m_Transform_HeroFrame.localPosition;
			m_HeroFrame		=	m_Object.GetComponent<UIHeroFrame>();
			m_Transform_HeroFrame.SetActive(false);
		}

		HeroData	L_Hero;
		Data.Inst.m_HeroData.TryGetValue((byte)m_PlayerData.LeaderID, out L_Hero);
		m_HeroFrame.SetGuildChallengeLeaderIcon(L_Hero.IconIndex);
		m_Label_PlayerName.text		=	m_PlayerData.PlayerName;
		m_Label_PlayerVIP.text		=	string.Format("VIP {0}", m_PlayerData.PlayerVIP);
		// The VIP label's parent object is hidden when PlayerVIP is 0 or less.
		m_Label_PlayerVIP.transform.parent.gameObject.SetActive(m_PlayerData.PlayerVIP > 0);
		m_Sprite_Frame.spriteName	=	(m_PlayerData.PlayerID == Role.Inst.roleId)	?	Consts.GuildChallenge_PlayerSelfFrame :	Consts.GuildChallenge_OtherPlayerFrame;
		// The bonus adds to a base of 100 before the division by 100: the building value divided
		// by 100, plus three per attack buff stack. For example, OriginCombat 1000, building value
		// 500 (giving 5) and AttackBuff 2 (giving 6) yield 1000 * 111 / 100 = 1110.
		int	L_Buff		=	(int)(m_PlayerData.OriginCombat * (100 + Society.Inst.GetCurBuildVaule(EBuildKind.GuildPvp) / 100 + m_PlayerData.AttackBuff * 3) / 100);
		m_Label_PlayerCombat.text	=	L_Buff.ToString();

		GuildChallengeGuildData L_GuildMyData	=	GuildChallengeSingleton.Inst.m_MyGuildData;
		switch(iPlayerListState)
		{
		case EGuildChallengePlayerListState.Main_Engage:
		case EGuildChallengePlayerListState.Battle_Engage:
			// Both indicators start hidden, so a player who is not found in the engage group shows
			// no status.
			m_Sprite_NowState.gameObject.SetActive(false);
			m_Transform_DeadMask.gameObject.SetActive(false);
			if(GuildChallengeSingleton.Inst.m_IsEngage)
			{
				for(int i = 0 ; i < L_GuildMyData.EngageGroup.Length ; ++i)
				{
					// EngageGroup holds 1-based indexes into PlayerData, with 0 marking an empty
					// slot, so 1 is subtracted before the lookup.
					if(L_GuildMyData.EngageGroup[i] != 0)
					if(m_PlayerData.PlayerID == L_GuildMyData.PlayerData[L_GuildMyData.EngageGroup[i]-1].PlayerID)
					{
						m_Sprite_NowState.gameObject.SetActive(true);
						m_Sprite_NowState.color			=	Consts.GuildChallenge_RedIcon;
						m_Label_NowState.text			=	Text.Get(518021);
						break;
					}
				}
			}
			break;
		case EGuildChallengePlayerListState.Main_Resurrection:
		case EGuildChallengePlayerListState.Battle_Resurrection:
			if(m_PlayerData.ResurrectionChance > 0)
			{
				m_Sprite_NowState.gameObject.SetActive(true);
				m_Transform_DeadMask.gameObject.SetActive(false);
				SetResurrectionCounting(m_PlayerData);
			}
			else
			{
				m_Sprite_NowState.gameObject.SetActive(false);
				m_Transform_DeadMask.gameObject.SetActive(true);
			}
			break;
		// States without a case, such as Main, leave the status sprite and dead mask as they were.
		case EGuildChallengePlayerListState.Main_Dead:
			m_Sprite_NowState.gameObject.SetActive(false);
			m_Transform_DeadMask.gameObject.SetActive(true);
			break;
		}

		if(iPlayerListState == EGuildChallengePlayerListState.Main ||
		   iPlayerListState == EGuildChallengePlayerListState.Main_Resurrection ||
		   iPlayerListState == EGuildChallengePlayerListState.Main_Dead)
		{
			// The shown value uses the same three-per-stack factor as the combat formula above, so
			// AttackBuff 4 displays 12.
			m_Label_AttackBuff.text	=	string.Format(Text.Get(518052), m_PlayerData.AttackBuff * 3);
		}
	}

	public void SetResurrectionCounting(GuildChallengePlayerData iPlayerData)
	{
		// A countdown of zero or less means resurrection is available, shown in blue. Otherwise
		// the remaining count is shown in red.
		if(iPlayerData.ResurrectionCounting <= 0)
		{
			m_Label_NowState.text		=	Text.Get(518023);
			m_Sprite_NowState.color		=	Consts.GuildChallenge_BlueIcon;
		}
		else
		{
			m_Label_NowState.text		=	string.Format(Text.Get(518022), iPlayerData.ResurrectionCounting);
			m_Sprite_NowState.color		=	Consts.GuildChallenge_RedIcon;
		}
	}

	public void FrameStateChange_Dead()
	{
		if(m_PlayerData.ResurrectionChance > 0)
		{
			m_Sprite_NowState.gameObject.SetActive(true);
			m_Transform_DeadMask.gameObject.SetActive(false);
			// The countdown is shown at a fixed 60 here rather than read from the player data.
			m_Label_NowState.text		=	string.Format(Text.Get(518022), (byte)60);
			m_Sprite_NowState.color		=	Consts.GuildChallenge_RedIcon;
		}
		else
		{
			m_Sprite_NowState.gameObject.SetActive(false);
			m_Transform_DeadMask.gameObject.SetActive(true);
		}
	}

	public void FrameStateChange_Engage()
	{
		m_Sprite_NowState.gameObject.SetActive(true);
		m_Sprite_NowState.color			=	Consts.GuildChallenge_RedIcon;
		m_Label_NowState.text			=	Text.Get(518021);
		m_Transform_DeadMask.gameObject.SetActive(false);
	}

	public void FrameStateChange_Resurrection()
	{
		m_Sprite_NowState.gameObject.SetActive(false);
		m_Transform_DeadMask.gameObject.SetActive(false);
	}

	public void OnClick_AttackBuff()
	{
		// A buff is offered only while the game is running, the player still has combat, and fewer
		// than 10 buff stacks have been applied.
		if(!GuildChallengeSingleton.Inst.m_IsGameOver)
		if(m_PlayerData.CurrentCombat > 0)
		if(m_PlayerData.AttackBuff < 10)
		{
			UIs.GetUI<UIGuildChallengePlayerList>().CheckBox_AttackBuff(m_PlayerData);
		}
	}

	public void OnClick_DefenseBuff()
	{
	}

	public void OnClick_Resurrection()
	{
		if(!GuildChallengeSingleton.Inst.m_IsGameOver)
		if(m_PlayerData.CurrentCombat == 0)
		if(m_PlayerData.ResurrectionChance > 0)
		if(m_PlayerData.ResurrectionCounting <= 0)
		{
			UIs.GetUI<UIGuildChallengePlayerList>().CheckBox_Resurrection(m_PlayerData);
		}
	}
}
