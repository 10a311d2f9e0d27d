/*
 * Drives the guild challenge main screen, which shows the player's guild on the left and the
 * opponent on the right, along with survivors, results, a battle start countdown and the enter
 * scene button. When opened, it polls the server every 15 seconds through GuildChallengeSingleton,
 * and UpdateInfomation redraws the screen from the singleton's current data. A one-second
 * repeating invoke counts down the shared m_BattleStartCounting and unlocks the enter button at
 * zero. Every way of leaving the screen cancels both repeating invokes first, so no timer keeps
 * running after the screen is left.
 */
using UnityEngine;

public class UIGuildChallengeMain : UIController
{
	public UILabel		m_Label_BattleStart;
	public UILabel		m_Label_BattleStartCounting;
	public UILabel		m_Label_LeftGuildName;
	public UILabel		m_Label_LeftGuildLevel;
	public UILabel		m_Label_LeftGuildScore;
	public UILabel		m_Label_LeftGuildServerName;
	public UILabel		m_Label_LeftGuildSurvivor;
	public UILabel		m_Label_RightGuildName;
	public UILabel		m_Label_RightGuildLevel;
	public UILabel		m_Label_RightGuildScore;
	public UILabel		m_Label_RightGuildServerName;
	public UILabel		m_Label_RightGuildSurvivor;
	public UISprite		m_Sprite_LeftGuildResult;
	public UISprite		m_Sprite_RightGuildResult;
	public UISprite		m_Sprite_Draw;
	public UISprite		m_Sprite_Engage;
	public UIButton		m_Button_EnterScene;

	protected override void OnLoadComplete()
	{
		// Sets placeholders once the UI has loaded, so the labels are never blank before data
		// arrives.
		base.OnLoadComplete();
		DefaultPageSetting();
	}

	protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
	{
		base.OnOpenUI(callByPrevius, paramList);
		// Without data, the placeholders are restored and the stage text falls back to
		// SpecailState's default argument.
		if(GuildChallengeSingleton.Inst.m_IsNoData)
		{
			DefaultPageSetting();
			SpecailState();
		}
		// The enter button starts in the deny look and is switched to allow only by
		// UpdateInfomation or by the countdown reaching zero.
		m_Button_EnterScene.normalSprite			=	Consts.GuildChallenge_DenyEnterScene;
		m_Button_EnterScene.hoverSprite				=	Consts.GuildChallenge_DenyEnterScene;
		// A start delay of 0 sends the first request at once, and later requests follow every 15
		// seconds.
		InvokeRepeating("InvokeAskForDataMainUI", 0, 15);
	}

	private void DefaultPageSetting()
	{
		m_Label_LeftGuildName.text					=	Society.Inst.m_PlayerGuildData.GuildName;
		m_Label_LeftGuildLevel.text					=	string.Format(Text.Get(518010), Society.Inst.m_PlayerGuildData.GuildLv);
		m_Label_LeftGuildScore.text					=	string.Format(": {0}", "---");
		// When the login server id is not in serverData, the server name is left empty rather than
		// throwing on the lookup.
		m_Label_LeftGuildServerName.text			=	string.Format(Data.Inst.serverData.ContainsKey((int)Role.Inst.loginServerId)	?	Data.Inst.serverData[(int)Role.Inst.loginServerId].name : string.Empty);
		m_Label_LeftGuildSurvivor.text				=	string.Format(": {0}", Society.Inst.m_PlayerGuildData.GuildMemberCount);
		m_Label_RightGuildName.text					=	"---";
		m_Label_RightGuildLevel.text				=	string.Format(Text.Get(518010), "---");
		m_Label_RightGuildScore.text				=	string.Format(": {0}", "---");
		m_Label_RightGuildServerName.text			=	string.Empty;
		m_Label_RightGuildSurvivor.text				=	string.Format(": {0}", "---");
		m_Sprite_LeftGuildResult.gameObject.SetActive(false);
		m_Sprite_RightGuildResult.gameObject.SetActive(false);
		m_Sprite_Draw.gameObject.SetActive(false);
		m_Sprite_Engage.gameObject.SetActive(true);
	}

	private void InvokeAskForDataMainUI()
	{
		// The ask state is set before both requests go out, so it already reads MainUI when they
		// are sent.
		GuildChallengeSingleton.Inst.m_AskDataState	=	EGuildChallengeAskDataState.MainUI;
		GuildChallengeSingleton.Inst.SendGuildChallengeDataRequest();
		GuildChallengeSingleton.Inst.SendGuildChallengeRankDataRequest();
	}

	public void SpecailState(int iState = 0)
	{
		// Any running countdown is stopped first, because none of these stages shows a start time.
		CancelInvoke("InvokeBattleStartCounting");
		switch(iState)
		{
		case (int)EGuildChallengeStage.EnterBattleScene:
			{
				m_Label_BattleStart.gameObject.SetActive(false);
				m_Label_BattleStartCounting.text							=	"系統配對中";
				m_Sprite_LeftGuildResult.gameObject.SetActive(false);
				m_Sprite_RightGuildResult.gameObject.SetActive(false);
				m_Sprite_Draw.gameObject.SetActive(false);
				m_Sprite_Engage.gameObject.SetActive(true);
			}
			break;
		case (int)EGuildChallengeStage.NotPairing:
			{
				m_Label_BattleStart.gameObject.SetActive(false);
				m_Label_BattleStartCounting.text							=	"本週以種子隊晉級";
				// In this stage only the left guild gets the winner sprite, and no opponent result
				// is shown.
				m_Sprite_LeftGuildResult.gameObject.SetActive(true);
				m_Sprite_LeftGuildResult.spriteName							=	Consts.GuildChallenge_WinnerSprite;
				m_Sprite_RightGuildResult.gameObject.SetActive(false);
				m_Sprite_Draw.gameObject.SetActive(false);
				m_Sprite_Engage.gameObject.SetActive(false);
			}
			break;
		case (int)EGuildChallengeStage.Invisible:
			{
				m_Label_BattleStart.gameObject.SetActive(false);
				m_Label_BattleStartCounting.text							=	"待下週分配對手";
				m_Sprite_LeftGuildResult.gameObject.SetActive(false);
				m_Sprite_RightGuildResult.gameObject.SetActive(false);
				m_Sprite_Draw.gameObject.SetActive(false);
				m_Sprite_Engage.gameObject.SetActive(true);
			}
			break;
		default:
			{
				m_Label_BattleStart.gameObject.SetActive(false);
				m_Label_BattleStartCounting.text							=	"---";
				m_Sprite_LeftGuildResult.gameObject.SetActive(false);
				m_Sprite_RightGuildResult.gameObject.SetActive(false);
				m_Sprite_Draw.gameObject.SetActive(false);
				m_Sprite_Engage.gameObject.SetActive(true);
			}
			break;
		}
	}

	public void UpdateInfomation()
	{
		// Cancelling here keeps repeated data refreshes from stacking several one-second
		// countdowns when m_IsPreparing stays true.
		CancelInvoke("InvokeBattleStartCounting");
		//  左/右(1/2)
		GuildChallengeGuildData	L_LeftGuild, L_RightGuild;
		// The player's own guild is always placed on the left, whichever TeamArray slot it came
		// in.
		if(GuildChallengeSingleton.Inst.m_CurrentTotalData.TeamArray[0].GuildID == Society.Inst.m_PlayerGuildData.GuildId)
		{
			L_LeftGuild	=	GuildChallengeSingleton.Inst.m_CurrentTotalData.TeamArray[0];
			L_RightGuild=	GuildChallengeSingleton.Inst.m_CurrentTotalData.TeamArray[1];
		}
		else
		{
			L_LeftGuild	=	GuildChallengeSingleton.Inst.m_CurrentTotalData.TeamArray[1];
			L_RightGuild=	GuildChallengeSingleton.Inst.m_CurrentTotalData.TeamArray[0];
		}
		int L_LeftAlive		=	0;
		int L_RightAlive	=	0;
		m_Label_LeftGuildName.text				=	L_LeftGuild.GuildName;
		m_Label_LeftGuildLevel.text				=	string.Format(Text.Get(518010), L_LeftGuild.GuildLevel);
		m_Label_LeftGuildServerName.text		=	string.Format(Data.Inst.serverData.ContainsKey((int)L_LeftGuild.GS_ID) ? Data.Inst.serverData[(int)L_LeftGuild.GS_ID].name : string.Empty);
		// Survivors are the non-zero slots in ReadyGroup plus EngageGroup. For example, ReadyGroup
		// {3,0,5} and EngageGroup {0,2} give 3.
		for(int i = 0 ; i < L_LeftGuild.ReadyGroup.Length ; ++i)
		{
			if(L_LeftGuild.ReadyGroup[i] != 0)
			L_LeftAlive++;
		}
		for(int i = 0 ; i < L_LeftGuild.EngageGroup.Length ; ++i)
		{
			if(L_LeftGuild.EngageGroup[i] != 0)
			L_LeftAlive++;
		}
        m_Label_LeftGuildSurvivor.text			=	string.Format(": {0}", L_LeftAlive);
		// The sprite is visible only for Win or Lose. Any result other than Win selects the loser
		// sprite, but that sprite stays hidden unless the result is Lose.
		m_Sprite_LeftGuildResult.gameObject.SetActive(L_LeftGuild.BattleResult == (int)EGuildChallengeResult.Win || L_LeftGuild.BattleResult == (int)EGuildChallengeResult.Lose);
		m_Sprite_LeftGuildResult.spriteName		=	(L_LeftGuild.BattleResult == (int)EGuildChallengeResult.Win) ? Consts.GuildChallenge_WinnerSprite : Consts.GuildChallenge_LoserSprite;
		m_Label_RightGuildName.text				=	L_RightGuild.GuildName;
		m_Label_RightGuildLevel.text			=	string.Format(Text.Get(518010), L_RightGuild.GuildLevel);
		m_Label_RightGuildServerName.text		=	string.Format(Data.Inst.serverData.ContainsKey((int)L_RightGuild.GS_ID) ? Data.Inst.serverData[(int)L_RightGuild.GS_ID].name : string.Empty);
		for(int i = 0 ; i < L_RightGuild.ReadyGroup.Length ; ++i)
		{
			if(L_RightGuild.ReadyGroup[i] != 0)
			L_RightAlive++;
		}
		for(int i = 0 ; i < L_RightGuild.EngageGroup.Length ; ++i)
		{
			if(L_RightGuild.EngageGroup[i] != 0)
			L_RightAlive++;
		}
        m_Label_RightGuildSurvivor.text			=	string.Format(": {0}", L_RightAlive);
		m_Sprite_RightGuildResult.gameObject.SetActive(L_RightGuild.BattleResult == (int)EGuildChallengeResult.Win ||L_RightGuild.BattleResult == (int)EGuildChallengeResult.Lose);
		m_Sprite_RightGuildResult.spriteName	=	(L_RightGuild.BattleResult == (int)EGuildChallengeResult.Win) ? Consts.GuildChallenge_WinnerSprite : Consts.GuildChallenge_LoserSprite;
		// The draw and engage markers follow the left guild's result alone.
		m_Sprite_Draw.gameObject.SetActive(L_LeftGuild.BattleResult == (int)EGuildChallengeResult.Draw);
		m_Sprite_Engage.gameObject.SetActive(L_LeftGuild.BattleResult == (int)EGuildChallengeResult.Engage);
		if(GuildChallengeSingleton.Inst.m_IsPreparing)
		{
			m_Button_EnterScene.normalSprite											=	Consts.GuildChallenge_DenyEnterScene;
			m_Button_EnterScene.hoverSprite												=	Consts.GuildChallenge_DenyEnterScene;
			InvokeRepeating("InvokeBattleStartCounting", 0, 1);
		}
		// Game over is checked after preparing and overwrites the countdown label. Game over also
		// takes precedence over engage.
		if(GuildChallengeSingleton.Inst.m_IsGameOver)
		{
			m_Button_EnterScene.normalSprite											=	Consts.GuildChallenge_DenyEnterScene;
			m_Button_EnterScene.hoverSprite												=	Consts.GuildChallenge_DenyEnterScene;
			m_Label_BattleStart.gameObject.SetActive(false);
			m_Label_BattleStartCounting.text											=	Text.Get(518056);
		}
		else if(GuildChallengeSingleton.Inst.m_IsEngage)
		{
			m_Button_EnterScene.normalSprite											=	Consts.GuildChallenge_AllowEnterScene;
			m_Button_EnterScene.hoverSprite												=	Consts.GuildChallenge_AllowEnterScene;
			m_Label_BattleStart.gameObject.SetActive(false);
			m_Label_BattleStartCounting.text											=	Text.Get(518050);
		}
	}

	private void InvokeBattleStartCounting()
	{
		// The counter is checked before it is decremented. A value of 1 therefore displays 0
		// seconds on one tick and switches to the allow state on the next.
		if(GuildChallengeSingleton.Inst.m_BattleStartCounting <= 0)
		{
			CancelInvoke("InvokeBattleStartCounting");
			m_Label_BattleStart.gameObject.SetActive(false);
			m_Label_BattleStartCounting.text											=	Text.Get(518050);
			m_Button_EnterScene.normalSprite											=	Consts.GuildChallenge_AllowEnterScene;
			m_Button_EnterScene.hoverSprite												=	Consts.GuildChallenge_AllowEnterScene;
		}
		else
		{
			// The counter lives in the singleton, so this decrement changes the value that other
			// readers of m_BattleStartCounting see.
			GuildChallengeSingleton.Inst.m_BattleStartCounting--;
            // Hours are reduced modulo 24, since the whole days are shown separately. For
            // example, 90061 seconds gives 1 day, 1 hour, 1 minute and 1 second.
            uint L_Day											=	GuildChallengeSingleton.Inst.m_BattleStartCounting / 60 / 60 / 24;
            uint L_Hour											=	GuildChallengeSingleton.Inst.m_BattleStartCounting / 60 / 60 % 24;
            uint L_Minute										=	GuildChallengeSingleton.Inst.m_BattleStartCounting / 60 % 60;
            uint L_Second										=	GuildChallengeSingleton.Inst.m_BattleStartCounting % 60;
			m_Label_BattleStart.gameObject.SetActive(true);
			m_Label_BattleStartCounting.text									=	string.Format(Text.Get(518049), L_Day, L_Hour, L_Minute, L_Second);
		}
	}

	public void OnClick_OpenPlayerList()
	{
		// The list is refused with a center message while there is no data or no pairing.
		if(GuildChallengeSingleton.Inst.m_IsNoData || GuildChallengeSingleton.Inst.m_IsNotPairing)
		{
			UIs.AddCenterMessage(Text.Get(518047), false);
			return;
		}
		CancelInvoke("InvokeAskForDataMainUI");
		CancelInvoke("InvokeBattleStartCounting");
		UIs.OpenUI<UIGuildChallengePlayerList>(false);
	}

	public void OnClick_EnterBattleGround()
	{
		// Entry is allowed only after pairing, once the preparation countdown is over, and while
		// the game is still running.
		if(GuildChallengeSingleton.Inst.m_IsNoData || GuildChallengeSingleton.Inst.m_IsNotPairing || GuildChallengeSingleton.Inst.m_IsPreparing)
			return;
		if(GuildChallengeSingleton.Inst.m_IsGameOver)
			return;

		CancelInvoke("InvokeAskForDataMainUI");
		CancelInvoke("InvokeBattleStartCounting");
		// This handler sends a request tagged as EnterScene and opens nothing itself.
		GuildChallengeSingleton.Inst.m_AskDataState		=	EGuildChallengeAskDataState.EnterScene;
		GuildChallengeSingleton.Inst.SendGuildChallengeDataRequest();
	}

	public void OnClick_PreviousButton()
	{
		// Both timers are stopped before the screen closes, and the society window then opens on
		// its War child page.
		CancelInvoke("InvokeAskForDataMainUI");
		CancelInvoke("InvokeBattleStartCounting");
		UIs.CloseUI<UIGuildChallengeMain>();
		UIs.OpenUI<UISociety>(EGuildChildUIType.War);
	}
}
