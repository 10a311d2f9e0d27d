/*
 * Handles the timed quick sweep, the button states, the prices and the button actions for the two
 * activity types. A sweep runs while m_RemainSec is positive. SetASBtn then starts InverseQuick
 * once a second, which counts down and moves to the next shown stage every 15 seconds through
 * QuickASPuzzleID and a mask fade. At zero it switches to polling the server with
 * QuickRepeatingSend. Paid challenges, resets and quick finishes go through confirmation boxes
 * whose callbacks check cash before sending a mall consume request; free actions send their
 * packets directly.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public partial class UIStageInfo : UIController {

	public void SetRemainSec()
	{
		byte iIndex = (byte)(m_Type - 1);
		// Remaining sweep time comes from the role's stored end time against server time,
		// truncated to whole seconds.
		TimeSpan iTimeSpan = Singleton<Role>.Inst.m_ASDataAy[iIndex].m_EndTime - Singleton<Role>.Inst.serverDateTime;
		Singleton<Role>.Inst.m_ASDataAy[iIndex].m_RemainSec = (int)iTimeSpan.TotalSeconds;
		if (Singleton<Role>.Inst.m_ASDataAy[iIndex].m_RemainSec > 0)
		{
			int iTimeCheck = Singleton<Role>.Inst.m_ASDataAy[iIndex].m_RemainSec % 15;
			// When the seconds are not a multiple of 15, one second is added: 40 becomes 41 and 45
			// stays 45. Any positive time also marks the sweep as active.
			if ((Singleton<Role>.Inst.m_ASDataAy[iIndex].m_RemainSec % 15) > 0 && iTimeCheck < 15)
			{
				Singleton<Role>.Inst.m_ASDataAy[iIndex].m_RemainSec++;
			}
			Singleton<Role>.Inst.m_ASDataAy[iIndex].m_IsQuick = true;

			iTimeSpan = new TimeSpan(0, 0, Singleton<Role>.Inst.m_ASDataAy[iIndex].m_RemainSec);
			m_Label_AS_CountDown.text = string.Format(m_Str_Remain, Function.ToTimeString(iTimeSpan));
		}
		else
		{
			// An expired or missing end time is stored as 0 so the sweep checks elsewhere treat it
			// as over.
			Singleton<Role>.Inst.m_ASDataAy[iIndex].m_RemainSec = 0;
		}
	}

	public void SetASBtn (bool iIsFinish = false)
	{
		byte iIndex = (byte)(m_Type - 1);
		uint iCost = 0;
		// While free challenges remain, the cost group is hidden and the remaining free count is
		// shown. Otherwise the mall price is shown and the label is moved right to make room for
		// the currency icon.
		if (Singleton<Role>.Inst.m_ASDataAy[iIndex].m_AlreadyCount < m_FreeChallengeCount)
		{
			m_CostObj.SetActive(false);
			m_Label_AS_Challenge.text = Text.Get(550013);
			m_Label_AS_Challenge.LocalPostion(Vector3.zero);
			m_Label_AS_ChallengeTimes.SetActive(true);
			m_Label_AS_ChallengeTimes.text = string.Format(Text.Get(550042), (m_FreeChallengeCount - Singleton<Role>.Inst.m_ASDataAy[iIndex].m_AlreadyCount));
		}
		else
		{
			m_CostObj.SetActive(true);
			iCost = GetASAChallengCountPrice(m_Type);
			m_Label_AS_DeEnergy.text = "-" + iCost;
			m_Label_AS_Challenge.text = Text.Get(2038);
			m_Label_AS_Challenge.LocalPostion(new Vector3(43.5f, 0.0f, 0.0f));
			m_Label_AS_ChallengeTimes.SetActive(false);
		}

		if (Singleton<Role>.Inst.m_ASDataAy[iIndex].m_RemainSec > 0)
		{
			m_Btn_AS_Finish.SetActive(true);
			m_Btn_AS_Quick.SetActive(false);
			m_Label_AS_CountDown.SetActive(true);
			// Starts the one-second countdown that drives the sweep; CancelInvoke in OnCloseUI or
			// ResetASStage_Finish stops it.
			InvokeRepeating("InverseQuick", 1.0f, 1.0f);

			m_Btn_AS_Challenge.isEnabled = false;
			m_Sprite_Cash.color = Consts.Color_BtnLabel_Disabled;
			m_Label_AS_DeEnergy.color = Consts.Color_BtnLabel_Disabled;
			m_Label_AS_Challenge.color = Consts.Color_BtnLabel_Disabled;


			m_Btn_AS_Reset.isEnabled = false;
			m_Label_AS_Reset.color = Consts.Color_BtnLabel_Disabled;
		}
		else
		{
			m_Btn_AS_Finish.SetActive(false);
			m_Btn_AS_Quick.SetActive(true);
			// Quick sweep stays disabled until the player has a recorded best level
			// (m_Level_History above 0).
			if (Singleton<Role>.Inst.m_ASDataAy[iIndex].m_Level_History == 0)
			{
				m_Btn_AS_Quick.isEnabled = false;
				m_Label_AS_Quick.color = Consts.Color_BtnLabel_Disabled;
			}
			else
			{
				m_Btn_AS_Quick.isEnabled = true;
				m_Label_AS_Quick.color = Consts.Color_BtnLabel_Normal;
			}
			m_Label_AS_CountDown.SetActive(false);

			m_Btn_AS_Challenge.isEnabled = true;
			m_Sprite_Cash.color = Consts.Color_BtnLabel_Normal;
			m_Label_AS_DeEnergy.color = Consts.Color_BtnLabel_Normal;
			m_Label_AS_Challenge.color = Consts.Color_BtnLabel_Normal;

			m_Btn_AS_Reset.isEnabled = true;
			m_Label_AS_Reset.color = Consts.Color_BtnLabel_Normal;
		}

		if (Singleton<Role>.Inst.m_ASDataAy[iIndex].m_Level_Cur > (byte)(AS_PUZZLE_ENDID - AS_PUZZLE_STARTID))
		{
			m_Btn_AS_Challenge.isEnabled = false;
			m_Label_AS_Challenge.color = Consts.Color_BtnLabel_Disabled;
		}
		else
		{
			m_Btn_AS_Challenge.isEnabled = true;
			m_Label_AS_Challenge.color = Consts.Color_BtnLabel_Normal;
		}


		EUISell iSell = EUISell.None;
		byte iUISellIndex = 0;
		if (m_Type == EStageInfoType.Activity_AtkCity)
		{
			iSell = EUISell.AC_ResetCount;
			iUISellIndex = 0;
		}
		else if (m_Type == EStageInfoType.Activity_BattleWL)
		{
			iSell = EUISell.BWL_ResetCount;
			iUISellIndex = 1;
		}
		ushort iCand = NeedVipLv(iIndex);
		// The purchasable reset cap is read from the VIP row at the highest threshold (column 2)
		// for this activity's column of eventExtraCount.
		byte iMaxResetCount = Singleton<Data>.Inst.vipData[(ushort)(Reset_Need_VIPLV_Ay[iIndex, 2])].eventExtraCount[iUISellIndex];
		byte iIsResetCount = Singleton<Mall>.Inst.uiConsumer[iSell].count;

		// When the role meets its VIP threshold and has bought every reset allowed at the top
		// threshold, the reset button is disabled.
		if (Singleton<Role>.Inst.roleData.vip >= (byte)iCand 
			&& (iIsResetCount == iMaxResetCount))
		{
			m_Btn_AS_Reset.isEnabled = false;
			m_Label_AS_Reset.color = Consts.Color_BtnLabel_Disabled;
			m_Label_AS_Remain.text = Text.Get(550043);

		}



		// Free resets show how many are left; after that the label shows the price, or text 550043
		// once the purchase cap is reached.
		if (Singleton<Role>.Inst.m_ASDataAy[iIndex].m_ResetCount < m_FreeResetCount)
		{
			m_Label_AS_Remain.text = string.Format(Text.Get(550034), m_FreeResetCount - Singleton<Role>.Inst.m_ASDataAy[iIndex].m_ResetCount);
		}
		else
		{
			iCost = GetASAResetCountPrice(m_Type);
			m_Label_AS_Remain.text = string.Format(Text.Get(550004), iCost);

			if (iIsResetCount == iMaxResetCount)
			{
				m_Label_AS_Remain.text = Text.Get(550043);
			}
		}

		if (iIsFinish)
		{
			m_Btn_AS_Challenge.isEnabled = false;
			m_Label_AS_Challenge.color = Consts.Color_BtnLabel_Disabled;
		}
	}

	/// <summary>
	/// Returns the highest threshold the role's VIP level meets, or the lowest threshold if none is
	/// met. For AtkCity {3, 6, 9}: VIP 7 gives 6, VIP 1 gives 3.
	/// </summary>
	private byte NeedVipLv(byte iIndex)
	{
		for (int i = 2; i >= 0; i--)
		{
			if (Singleton<Role>.Inst.roleData.vip >= Reset_Need_VIPLV_Ay[iIndex, i])
			{
				return Reset_Need_VIPLV_Ay[iIndex, i];
			}
		}
		return Reset_Need_VIPLV_Ay[iIndex, 0];

	}

	/// <summary>
	/// Returns the first of the two lower thresholds above the role's VIP level, else the top one.
	/// For AtkCity: VIP 2 gives 3, VIP 5 gives 6, VIP 7 gives 9.
	/// </summary>
	private byte NextVipLv(byte iIndex)
	{
		for (int i = 0; i < 2; i++)
		{
			if (Singleton<Role>.Inst.roleData.vip < Reset_Need_VIPLV_Ay[iIndex, i])
			{
				return Reset_Need_VIPLV_Ay[iIndex, i];
			}
		}
		return Reset_Need_VIPLV_Ay[iIndex, 2];
	}

	private uint GetASAChallengCountPrice(EStageInfoType iType)
	{
		EUISell iSell = EUISell.AC_ChallengCount;
		switch (iType)
		{
			case EStageInfoType.Activity_AtkCity:
				iSell = EUISell.AC_ChallengCount;
				break;
			case EStageInfoType.Activity_BattleWL:
				iSell = EUISell.BWL_ChallengCount;
				break;
		}
		return Singleton<Mall>.Inst.GetUISellPrice(iSell);
	}

	private uint GetASAResetCountPrice(EStageInfoType iType)
	{
		EUISell iSell = EUISell.AC_ChallengCount;
		switch (iType)
		{
			case EStageInfoType.Activity_AtkCity:
				iSell = EUISell.AC_ResetCount;
				break;
			case EStageInfoType.Activity_BattleWL:
				iSell = EUISell.BWL_ResetCount;
				break;
		}
		return Singleton<Mall>.Inst.GetUISellPrice(iSell);
	}

	private uint GetASAQuickFinishPrice(EStageInfoType iType)
	{
		EUISell iSell = EUISell.AC_ChallengCount;
		switch (iType)
		{
			case EStageInfoType.Activity_AtkCity:
				iSell = EUISell.AC_QuickFinish;
				break;
			case EStageInfoType.Activity_BattleWL:
				iSell = EUISell.BWL_QuickFinish;
				break;
		}
		TimeSpan iTimeSpan = Singleton<Role>.Inst.m_ASDataAy[(byte)iType - 1].m_EndTime - Singleton<Role>.Inst.serverDateTime;
		// Minutes left are rounded up before being fed to the price formula; 2.1 minutes counts as
		// 3.
		int iMinutes = Mathf.CeilToInt((float)(iTimeSpan.TotalMinutes));
		uint iCost = (uint)Function.GetFormulaResult(Singleton<Data>.Inst.uiSellData[iSell].formulaId, new int[] { iMinutes });
		return iCost;
	}

	private void InverseQuick()
	{
		byte iIndex = (byte)(m_Type - 1);
		// Ticks once a second; the label is only updated while the value is not negative.
		Singleton<Role>.Inst.m_ASDataAy[iIndex].m_RemainSec--;
		if (Singleton<Role>.Inst.m_ASDataAy[iIndex].m_RemainSec >= 0)
		{
			TimeSpan iTimeSpan = new TimeSpan(0, 0, Singleton<Role>.Inst.m_ASDataAy[iIndex].m_RemainSec);
			m_Label_AS_CountDown.text = string.Format(m_Str_Remain, Function.ToTimeString(iTimeSpan));
		}

		// Every 15 seconds the current stage is recomputed from the time left; the int is
		// converted to float for the float remainder check.
		if (Singleton<Role>.Inst.m_ASDataAy[iIndex].m_RemainSec % ChangePuzzleTime == 0f)
		{
			// Fly
			// Change Stage
			// FlyIn
			QuickASPuzzleID();
			Singleton<Data>.Inst.stageData.TryGetValue(Singleton<Role>.Inst.m_CurPuzzleID, out m_StageData);
			if (Singleton<Role>.Inst.m_ASDataAy[iIndex].m_RemainSec <= 0)
			{
				Singleton<Role>.Inst.m_ASDataAy[iIndex].m_RemainSec = 0;
				CancelInvoke("InverseQuick");
				// At zero the countdown stops and the activity data is requested from the server
				// every half second until QuickFinish cancels it.
				InvokeRepeating("QuickRepeatingSend", 1.0f, 0.5f);
			}
			else
			{
				#region Fly

				// Fades the masks in over 1 second, then FlyStay holds them for 0.1 seconds and
				// FlyIn fades them out while switching the shown stage.
				HOTween.To(m_Sprite_Mask, 1.0f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 1.0f)).Ease(EaseType.Linear).
			OnComplete(FlyStay));
				HOTween.To(m_Sprite_3DMask, 1.0f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 1.0f)).Ease(EaseType.Linear));
				#endregion Fly

			}
		}
	}

	/// <summary>
	/// 剩餘時間0
	/// </summary>
	private void QuickRepeatingSend()
	{
		Singleton<Role>.Inst.Send_20_060((byte)m_Type);
	}

	public void QuickFinish()
	{
		// Stops the polling started when the countdown reached zero, then fades in over 2 seconds
		// before DelaySendEnd rebuilds the stage.
		CancelInvoke("QuickRepeatingSend");
		HOTween.To(m_Sprite_Mask, 2.0f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 1.0f)).Ease(EaseType.Linear).
			OnComplete(DelaySendEnd));
		HOTween.To(m_Sprite_3DMask, 2.0f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 1.0f)).Ease(EaseType.Linear));
		UIs.AddCenterMessage(Text.Get(550030), false); 
	}

	private void DelaySendEnd()
	{

		HOTween.To(m_Sprite_Mask, 1.0f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 0.0f)).Ease(EaseType.Linear));
		HOTween.To(m_Sprite_3DMask, 1.0f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 0.0f)).Ease(EaseType.Linear));
		ChangeASPuzzle();
		bool isFinish = false;
		// Uses >= END here, while Init and RestFlyIn_Finish count only stages past END as
		// finished.
		if (Singleton<Role>.Inst.m_CurPuzzleID >= AS_PUZZLE_ENDID)
		{
			isFinish = true;
		}
		SetASBtn(isFinish);
		m_ASLeftObj.SetActive(!isFinish);
		m_LabelFinish.SetActive(isFinish);
		m_Label_Finish.SetActive(isFinish);
	}

	private void FlyStay()
	{
		HOTween.To(m_Sprite_Mask, 0.1f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 1.0f)).Ease(EaseType.Linear).
			OnComplete(FlyIn));
	}

	private void FlyIn()
	{
		HOTween.To(m_Sprite_Mask, 1.0f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 0.0f)).Ease(EaseType.Linear));
		HOTween.To(m_Sprite_3DMask, 1.0f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 0.0f)).Ease(EaseType.Linear));

		ChangeASPuzzle();
	}

	public void RefreshUI() 
	{
		m_3DModle_Npc.InitData(MStageInfo3DModle.EType.NPC, m_StageData.m_BossTextrue, ETeamIndex.Stage);
		m_Label_IDInfo.text = Text.Get(m_StageData.m_StorySummary);
		m_Label_IDInfo.SetActive(Singleton<Role>.Inst.m_ASDataAy[((byte)m_Type) - 1].m_Level_Cur <= (byte)(AS_PUZZLE_ENDID - AS_PUZZLE_STARTID));
	}

	private void QuickASPuzzleID()
	{
		byte iIndex = (byte)(m_Type - 1);
		// Stages not yet swept = remaining seconds / 15, rounded up. With m_Level_History 10 and
		// 40 seconds left: 40 / 15 = 2 with a remainder, so 3 stages are left and the step becomes
		// 7 (puzzle START + 7).
		int iQuickSec = Singleton<Role>.Inst.m_ASDataAy[iIndex].m_RemainSec / 15;
		if (Singleton<Role>.Inst.m_ASDataAy[iIndex].m_RemainSec % 15 > 0)
		{
			iQuickSec++;
		}
		int iNowCount = Singleton<Role>.Inst.m_ASDataAy[iIndex].m_Level_History - iQuickSec;
		Singleton<Role>.Inst.m_CurPuzzleID = (ushort)(AS_PUZZLE_STARTID + iNowCount);
		Singleton<Role>.Inst.m_ASDataAy[iIndex].m_Level_Cur = (byte)(iNowCount);

	}

    #region 活動按鈕
    public void OnClick_AS_Challenge()//挑戦
	{

        // Each activity action first checks that the activity is still open, and closes the screen
        // if it is not.
        if (!Singleton<ActivityRedDot>.Inst.IsActivityOpen(Singleton<Data>.Inst.m_DactivityData[((byte)m_Type)]))
        {
            UIs.AddCenterMessage(Text.Get(550121), false);
            OnClick_Close();
            return;
        }

        byte iIndex = (byte)(m_Type - 1);
		uint iCost = 0;
		if (Singleton<Role>.Inst.m_ASDataAy[iIndex].m_RemainSec > 0)
		{
			UIs.AddCenterMessage(Text.Get(550018), false);
			D.Log("掃蕩中");
			return;
		}
		else if (Singleton<Role>.Inst.m_ASDataAy[iIndex].m_AlreadyCount < m_FreeChallengeCount)
		{
			
		}
		else
		{
			iCost = GetASAChallengCountPrice(m_Type);
			if (!Singleton<Role>.Inst.CheckPrice(ECurrency.Cash, iCost))
				return;
		}

		SetPreData();
		// Free challenges send the team at once; paid ones first send a mall consume request for
		// one challenge.
		if (iCost == 0)
		{
			Send_8_10_SetTeam();
		}
		else
		{
			EUISell iSell = (m_Type == EStageInfoType.Activity_AtkCity)?EUISell.AC_ChallengCount:EUISell.BWL_ChallengCount;
			Singleton<Mall>.Inst.Send_UIConsume(iSell, 1, iCost);
		}
	}

	public void SendASChallenge()
	{
		Send_8_10_SetTeam();
	}

	/// <summary>
	/// 設定隊伍
	/// </summary>
	private void SetTeamAy()
	{
		// Swaps the leader into slot 0. m_LeaderIndex is not reset, so a second call swaps the two
		// slots back.
		uint iID = m_CurTeamAy[0];
		uint iLeader = m_CurTeamAy[m_LeaderIndex];

		m_CurTeamAy[0] = iLeader;
		m_CurTeamAy[m_LeaderIndex] = iID;
	}

	public void Send_8_10_SetTeam()
	{
		SetTeamAy();
		// The team slot sent is type + 1, with MergeInfo fixed to 1.
		byte iIndex = (byte)((byte)m_Type + 1);
        if (m_Type == EStageInfoType.MergeInfo)
            iIndex = 1;
		Packet iTemp1 = Packet.GetTemp();
		iTemp1.Add(iIndex);
		for (byte i = 0; i < 3; i++)
		{
			iTemp1.Add(m_CurTeamAy[i]);
		}
		ClientSocket.Send((byte)8, (byte)10, iTemp1);
	}

	public void GoAStage()
	{
		m_3DRoot.SetActive(false);
		Singleton<Stage>.Inst.ChangeStage(Singleton<Role>.Inst.m_CurPuzzleID);
		CoroutineMgr.StartCoroutineEx(Main.ToGame(EArenaTeamIndex.Non));
        Singleton<Stage>.Inst.ShowChangeScene(EStaticScene.World, true, true);
		if (m_Type == EStageInfoType.Activity_AtkCity)
        {
            // AtkCity and BattleWL enter the battle with different result protocol IDs and
            // different final values (3 and 1).
            BattleManager.EnterStage(Singleton<Role>.Inst.m_CurPuzzleID, new ProtocolIndex(20, 62), EVerifier.Client, 3);
        }
		else if (m_Type == EStageInfoType.Activity_BattleWL)
        {
            BattleManager.EnterStage(Singleton<Role>.Inst.m_CurPuzzleID, new ProtocolIndex(20, 67), EVerifier.Client, 1);
        }
	}

	private void CheckASDialog(EStageInfoType iType)
	{
		int iFlagIndex = 0;
		ushort iDialogueID = 0;
		if (iType == EStageInfoType.Activity_AtkCity)
		{
			iFlagIndex = (int)EDialogueFlagIndex.AutkCity;
			iDialogueID = 30001;
		}
		else if (iType == EStageInfoType.Activity_BattleWL)
		{
			iFlagIndex = (int)EDialogueFlagIndex.BattleWL;
			iDialogueID = 30005;
		}

		// The dialog is shown only once per activity; the role flag is set as soon as it opens.
		if (!Singleton<Role>.Inst.GetRDBFlag((int)iFlagIndex))
		{
			UIs.OpenUI<UIDialog>(iDialogueID, 0u, new UIDialog.UIDialogCallback(Callback_Dialog), false);
			Singleton<Role>.Inst.SetRDBFlag(iFlagIndex, true);
			m_3DRoot.SetActive(false);
		}
	}

	private void Callback_Dialog()
	{
		m_3DRoot.SetActive(true);
	}

	/// <summary>
	/// BtnQuick
	/// </summary>
	public void OnClick_AS_Quick()
	{
        if (!Singleton<ActivityRedDot>.Inst.IsActivityOpen(Singleton<Data>.Inst.m_DactivityData[((byte)m_Type)]))
        {
            UIs.AddCenterMessage(Text.Get(550121), false);
            OnClick_Close();
            return;
        }



        byte iIndex = (byte)(m_Type - 1);
		// Quick sweep needs the current step to be below the best step reached; the request body
		// is empty.
		if (Singleton<Role>.Inst.m_ASDataAy[iIndex].m_Level_Cur >= Singleton<Role>.Inst.m_ASDataAy[iIndex].m_Level_History)
		{
			UIs.AddCenterMessage(Text.Get(550009), false);
			return;
		}
		Packet iTemp = Packet.GetTemp();
		if (m_Type == EStageInfoType.Activity_AtkCity)
		{
			ClientSocket.Send(20, 63, iTemp);
		}
		else if (m_Type == EStageInfoType.Activity_BattleWL)
		{
			ClientSocket.Send(20, 68, iTemp);
		}
	}

	public void OnClick_AS_Finish()
	{
		byte iIndex = (byte)(m_Type - 1);
		ushort iVIPLv = (ushort)NeedVipLv(iIndex);
		// Since NeedVipLv falls back to the lowest threshold, this fails only below the first VIP
		// threshold, and then the deposit prompt names that level.
		if (Singleton<Role>.Inst.roleData.vip >= (byte)iVIPLv)
		{
			uint iCost = GetASAQuickFinishPrice(m_Type);
			string iStr = string.Format(Text.Get(550031), iCost);
			object[] iParam = { Text.Get(550010), iStr, Text.Get(111), Text.Get(112), string.Empty, (UICheckBox.CheckCallback)Callback_QuickFinish, iCost };
			UIs.OpenUI<UICheckBox>(iParam);
		}
		else
		{
			object[] iParam = { Text.Get(550005), string.Format(Text.Get(550006), iVIPLv), Text.Get(139), Text.Get(112), string.Empty, (UICheckBox.CheckCallback)Callback_NeedVipLv, null, null };
			UIs.OpenUI<UICheckBox>(iParam);
		}
	}

	public void Callback_QuickFinish(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck)
	{
		UIs.CloseUI<UICheckBox>();
		switch (iResult)
		{
			case UICheckBox.ECheckResult.True:
				uint iCost = GetASAQuickFinishPrice(m_Type);
				if (!Singleton<Role>.Inst.CheckPrice(ECurrency.Cash, (uint)iCost))
					break;

				EUISell iSell = EUISell.AC_ResetCount;
				if (m_Type == EStageInfoType.Activity_AtkCity)
				{
					iSell = EUISell.AC_QuickFinish;
				}
				else if (m_Type == EStageInfoType.Activity_BattleWL)
				{
					iSell = EUISell.BWL_QuickFinish;
				}
				Singleton<Mall>.Inst.Send_UIConsume(iSell, 1, iCost);
				break;
			case UICheckBox.ECheckResult.False:
				break;
			case UICheckBox.ECheckResult.Cancel:
				break;
		}
	}


	/// <summary>
	/// BtnReset
	/// </summary>
	public void OnClick_AS_Reset()
	{
        if (!Singleton<ActivityRedDot>.Inst.IsActivityOpen(Singleton<Data>.Inst.m_DactivityData[((byte)m_Type)]))
        {
            UIs.AddCenterMessage(Text.Get(550121), false);
            OnClick_Close();
            return;
        }

        byte iIndex = (byte)(m_Type - 1);

		if (Singleton<Role>.Inst.m_CurPuzzleID == AS_PUZZLE_STARTID)
		{
			UIs.AddCenterMessage(Text.Get(550016), false);
			return;
		}

		uint iCost = GetASAResetCountPrice(m_Type);
		// Only when the free resets are exactly used up does the VIP and purchase logic apply; any
		// other count sends the reset request directly.
		if (Singleton<Role>.Inst.m_ASDataAy[iIndex].m_ResetCount == m_FreeResetCount)
		{
			ushort iVIPLv = NeedVipLv(iIndex);
			if (Singleton<Role>.Inst.roleData.vip >= (byte)iVIPLv)
			{
				string iStr = string.Format(Text.Get(550008), iCost);
				EUISell iSell = EUISell.None;
				byte iUISellIndex = 0;
				if (m_Type == EStageInfoType.Activity_AtkCity)
				{
					iSell = EUISell.AC_ResetCount;
					iUISellIndex = 0;
				}
				else if (m_Type == EStageInfoType.Activity_BattleWL)
				{
					iSell = EUISell.BWL_ResetCount;
					iUISellIndex = 1;
				}
				byte iResetCount = Singleton<Data>.Inst.vipData[(ushort)Singleton<Role>.Inst.roleData.vip].eventExtraCount[iUISellIndex];
				byte iNeedVIPLv = NextVipLv(iIndex);
				byte iNeedResetCount = Singleton<Data>.Inst.vipData[(ushort)iNeedVIPLv].eventExtraCount[iUISellIndex];
				byte iIndexReset = Singleton<Mall>.Inst.uiConsumer[iSell].count;


				// Purchases below the current VIP allowance open a paid confirmation showing how
				// many are left. Otherwise the player is asked to reach the next VIP threshold if
				// their purchase count is within what that level allows.
				if (iIndexReset < iResetCount)
				{
					string iHitStr = string.Format(Text.Get(550021), (iResetCount - iIndexReset), iResetCount);
					object[] iParam = { Text.Get(550005), iStr, Text.Get(111), Text.Get(112), string.Empty, (UICheckBox.CheckCallback)Callback_ASReset, iCost, iHitStr };
					UIs.OpenUI<UICheckBox>(iParam);
					return;
				}
				else if (iIndexReset <= iNeedResetCount)
				{
					//VIPFormula次數 > 剩餘次數
					object[] iParam = { Text.Get(550005), string.Format(Text.Get(550006), iNeedVIPLv), Text.Get(139), Text.Get(112), string.Empty, (UICheckBox.CheckCallback)Callback_NeedVipLv, null, null };
					UIs.OpenUI<UICheckBox>(iParam);
					return;
				}
			}
			else
			{
				object[] iParam = { Text.Get(550005), string.Format(Text.Get(550006), iVIPLv), Text.Get(139), Text.Get(112), string.Empty, (UICheckBox.CheckCallback)Callback_NeedVipLv, null, null };
				UIs.OpenUI<UICheckBox>(iParam);
				return;
			}

		}

		switch (m_Type)
		{
			case EStageInfoType.Activity_AtkCity:
				ClientSocket.Send(20, 64, Packet.GetTemp());
				break;
			case EStageInfoType.Activity_BattleWL:
				ClientSocket.Send(20, 69, Packet.GetTemp());
				break;
		}
	}

	public void Callback_ASReset(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck)
	{
		UIs.CloseUI<UICheckBox>();
		switch (iResult)
		{
			case UICheckBox.ECheckResult.True:
				// The price travels to this callback as the checkbox parameter, set when
				// OnClick_AS_Reset built the box.
				if (!Singleton<Role>.Inst.CheckPrice(ECurrency.Cash, (uint)iParam))
					break;

				EUISell iSell = EUISell.AC_ResetCount;
				if (m_Type == EStageInfoType.Activity_AtkCity)
				{
					iSell = EUISell.AC_ResetCount;
				}
				else if (m_Type == EStageInfoType.Activity_BattleWL)
				{
					iSell = EUISell.BWL_ResetCount;
				}
				Singleton<Mall>.Inst.Send_UIConsume(iSell, 1, (uint)iParam);
				break;
			case UICheckBox.ECheckResult.False:
				break;
			case UICheckBox.ECheckResult.Cancel:
				break;
		}
	}

	#endregion 活動按鈕
}
