/*
 * Builds the activity stage layout and its five-NPC progress row, and runs the mask fades for
 * resets. GetASPuzzleID splits the player's activity step (m_Level_Cur in the role's per-activity
 * data) into the start ID of a five-stage group and a step inside that group. InitASInfo,
 * ChangeASPuzzle and SetNpcShow take those two values. The reset sequences chain HOTween
 * OnComplete callbacks, so the screen is rebuilt while the mask is opaque and then revealed.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public partial class UIStageInfo : UIController {

	/// <summary>
	/// 活動
	/// </summary>
	/// <param name="iType"></param>
	/// <param name="iCurStep"></param>
	/// <param name="iStartPuzzleID"></param>
	/// <param name="iIsFinish"></param>
	private void InitASInfo(EStageInfoType iType, byte iCurStep, ushort iStartPuzzleID, bool iIsFinish = false) 
	{
		UIs.CloseUI<UIChat>();
		UIs.current.m_UILightController.SetUILight(m_Light, 0.5f, 0.0f, 200.0f, 0.35f, new Color32(144, 105, 64, 255));



		m_Type = iType;
		// Activity types start at 1, so type minus 1 indexes the background list and the role's
		// activity data.
		byte iIndex = (byte)(m_Type - 1);

		m_ASObj.SetActive(true);

		RenderSettingsController.SetRender(ERenderKind.ModelShow, EQuality.None, eWeatherType.None);
		
#region hide

		m_3DRoot.SetActive(true);
		m_3DRoot.camera.enabled = true;
		TextureManager.Load(m_ActivityBGAy[iIndex], m_TextureBG);
#endregion hide
		m_WLCostGroup.SetActive(false);
		SetRemainSec();
		SetNpcShow(iCurStep, iStartPuzzleID);
		byte iBossIndex = 0;
		// AtkCity always shows the treasure over the last NPC slot. BattleWL shows the boss marker
		// over slot 0 until the last step, then the treasure.
		if (m_Type == EStageInfoType.Activity_AtkCity)
		{
			iBossIndex = (byte)(MAX_SHOWNPC_COUNT - 1);
			m_Sprite_Boss.SetActive(false);
			m_Sprite_Terasure.SetActive(true);
		}
		else if (m_Type == EStageInfoType.Activity_BattleWL)
		{
			iBossIndex = 0;
			if (iCurStep == (MAX_SHOWNPC_COUNT - 1))
			{
				m_Sprite_Boss.SetActive(false);
				m_Sprite_Terasure.SetActive(true);

			}
			else
			{
				m_Sprite_Boss.SetActive(true);
				m_Sprite_Terasure.SetActive(false);
				m_Sprite_Boss.LocalPostion(m_ShowNPCAy[iBossIndex].transform.localPosition + new Vector3(-27, 0, 0));
			}
		}
		// The treasure bobs between this position and 10 units above it, following the chosen
		// slot.
		Vector3 iPos = m_ShowNPCAy[iBossIndex].transform.localPosition + new Vector3(-40.0f, 49.0f, 0.0f);
		m_Sprite_Terasure.LocalPostion(iPos);
		m_Sprite_Terasure.from = iPos;
		m_Sprite_Terasure.to = iPos + new Vector3(0.0f, 10.0f, 0.0f);

		m_Label_TitleInfo.SetActive(false);
		// The stage summary is hidden once the step passes END minus START, that is when the
		// activity is finished.
		m_Label_IDInfo.SetActive(Singleton<Role>.Inst.m_ASDataAy[(byte)m_Type - 1].m_Level_Cur <= (byte)(AS_PUZZLE_ENDID - AS_PUZZLE_STARTID));
		
		m_Label_IDInfo.text = Text.Get(m_StageData.m_StorySummary);

		// Model
		m_3DModle_Player.InitData(MStageInfo3DModle.EType.Player, 0, (ETeamIndex)m_Type);
		m_3DModle_Npc.InitData(MStageInfo3DModle.EType.NPC, m_StageData.m_BossTextrue, ETeamIndex.Stage);

		//戰鬥隊伍陣容
		m_LeaderIndex = 0;
		// Activity teams come from the deploy slot equal to the type value. Fire IDs are cleared,
		// so the team's fire marks come from SetASFireHero's sect lists instead.
		m_CurTeamAy = Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[(int)m_Type].HeroIDAy;
		for (int i = 0; i < 3; i++)
		{
			m_FireAy[i] = 0;
		}
		// BattleWL shows only the leader slot.
		SetTeamHero(true, m_Type == EStageInfoType.Activity_BattleWL);
		SetASFireHero();
		SetTeamLeaderSkillInfo();
		if (m_Type == EStageInfoType.Activity_AtkCity)
		{
			m_FriendHero.Init(0, null, false, false, null, true, true);
			m_RedDot_EditTeam.SetActive(false);
		}
		else if (m_Type == EStageInfoType.Activity_BattleWL)
		{
			m_FriendHero.Init(0, null, false, false, null, true, true);
			m_RedDot_EditTeam.SetActive(false);
		}
		SetASBtn(iIsFinish);
		m_ASLeftObj.SetActive(!iIsFinish);
		m_LabelFinish.SetActive(iIsFinish);
		m_Label_Finish.SetActive(iIsFinish);
#region hide
		// The 3D model area is hidden on the finished screen.
		m_3DRoot.SetActive(!iIsFinish);
#endregion hide
		// May open a first-time dialog, which hides the 3D root again until the dialog closes.
		CheckASDialog((EStageInfoType)iType);


		m_Btn_Question.SetActive(false);
	}



	public void ResetASStage()
	{
		// Fades both masks to opaque over 2 seconds; ResetFlyStay rebuilds the screen behind the
		// mask.
		HOTween.To(m_Sprite_Mask, 2.0f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 1.0f)).Ease(EaseType.Linear).
			OnComplete(ResetFlyStay));

		HOTween.To(m_Sprite_3DMask, 2.0f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 1.0f)).Ease(EaseType.Linear));
	}

	public void ResetFlyStay()
	{
		// Tweens to the colour the mask already has for 0.2 seconds, which holds it opaque before
		// RestFlyIn fades it out.
		HOTween.To(m_Sprite_Mask, 0.2f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 1.0f)).Ease(EaseType.Linear).
			OnComplete(RestFlyIn));

		Singleton<Role>.Inst.m_CurPuzzleID = AS_PUZZLE_STARTID;
		m_StageData = Singleton<Data>.Inst.stageData[Singleton<Role>.Inst.m_CurPuzzleID];
		ushort iPuzzleID;
		byte iValue;
		// The step passed to InitASInfo still comes from the role's m_Level_Cur, not from the
		// START ID set above.
		GetASPuzzleID(out iPuzzleID, out iValue);
		InitASInfo(m_Type, iValue, iPuzzleID, false);
	}

	private void RestFlyIn()
	{
		HOTween.To(m_Sprite_Mask, 1.0f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 0.0f)).Ease(EaseType.Linear));
		HOTween.To(m_Sprite_3DMask, 1.0f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 0.0f)).Ease(EaseType.Linear));
	}

	public void ResetASStage_Finish()
	{
		Singleton<Role>.Inst.Send_20_060((byte)m_Type);
		HOTween.To(m_Sprite_Mask, 2.0f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 1.0f)).Ease(EaseType.Linear).
			OnComplete(RestFlyIn_Finish));

		HOTween.To(m_Sprite_3DMask, 2.0f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 1.0f)).Ease(EaseType.Linear));

		// Stops the repeating sweep countdown and server polling before the rebuild.
		CancelInvoke();
	}

	private void RestFlyIn_Finish()
	{
		ushort iPuzzleID;
		byte iValue;
		bool isFinish = false;
		GetASPuzzleID(out iPuzzleID, out iValue);
		// Past the last stage the current stage is clamped to END so the stage lookup still lands on
		// a real stage, and the screen is shown as finished.
		if (iPuzzleID + iValue > AS_PUZZLE_ENDID)
		{
			isFinish = true;
			iPuzzleID = AS_PUZZLE_ENDID;
			iValue = 0;
		}
		Singleton<Role>.Inst.m_CurPuzzleID = (ushort)(iPuzzleID + iValue);
		m_StageData = Singleton<Data>.Inst.stageData[Singleton<Role>.Inst.m_CurPuzzleID];
		InitASInfo(m_Type, iValue, iPuzzleID, isFinish);
	
		HOTween.To(m_Sprite_Mask, 1.0f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 0.0f)).Ease(EaseType.Linear));
		HOTween.To(m_Sprite_3DMask, 1.0f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 0.0f)).Ease(EaseType.Linear));

	}

	public void ChangeASPuzzle()
	{
		ushort iPuzzleID;
		byte iValue;
		GetASPuzzleID(out iPuzzleID, out iValue);
		// Makes the role's current puzzle match the recomputed step before the NPC row and model
		// are refreshed.
		Singleton<Role>.Inst.m_CurPuzzleID = (ushort)(iPuzzleID + iValue);
		SetNpcShow(iValue, iPuzzleID);
		if (Singleton<Data>.Inst.stageData.TryGetValue((ushort)(iPuzzleID + iValue), out m_StageData))
		{
			RefreshUI();
		}
	}

	/// <summary>
	/// m_Level_Cur / 5 picks the five-stage group and m_Level_Cur % 5 the step in it. With
	/// m_Level_Cur 7 the group start is START + 5 and the step is 2, so the current stage is START
	/// + 7.
	/// </summary>
	private void GetASPuzzleID (out ushort iID, out byte iValue)
	{
		byte iIndex = (byte)(m_Type - 1);
		ushort iNowStartPuzzleID = 0;
		byte iNowValue = 0;

		iNowValue = (byte) (Singleton<Role>.Inst.m_ASDataAy[iIndex].m_Level_Cur / 5);
		iNowStartPuzzleID = (ushort)(iNowValue * 5 + AS_PUZZLE_STARTID);
		iNowValue = (byte)(Singleton<Role>.Inst.m_ASDataAy[iIndex].m_Level_Cur % 5);
		iID = iNowStartPuzzleID;
		iValue = iNowValue;
	}
	public void SetNpcShow(byte iCurValue, ushort iStartPuzzleID)
	{
		// Past the last step the NPC row is replaced by the finish label.
		if (Singleton<Role>.Inst.m_ASDataAy[((byte)m_Type) - 1].m_Level_Cur > (byte)(AS_PUZZLE_ENDID - AS_PUZZLE_STARTID))
		{
			m_NpcsObj.SetActive(false);
			m_Label_Finish.SetActive(true);
			return;
		}
		m_NpcsObj.SetActive(true);
		m_Label_Finish.SetActive(false);
		byte iIndex = (byte)(m_Type - 1);
		bool isBreak = false;
		if (m_Type == EStageInfoType.Activity_AtkCity)
		{
			for (int i = 0; i < MAX_SHOWNPC_COUNT; i++)
			{
				if (Singleton<Data>.Inst.stageData.ContainsKey(iStartPuzzleID))
				{
					// Slots before the current step are marked as defeated. At step 2, slots 0 and
					// 1 get the break label.
					if (i < iCurValue)
					{
						isBreak = true;
					}
					else if (i >= iCurValue)
					{
						isBreak = false;
					}
					// Every slot shows the boss of its own stage ID, because iStartPuzzleID goes
					// up by one per slot; IDs missing from the stage table give an empty slot.
					m_ShowNPCAy[i].Init(Singleton<Data>.Inst.stageData[iStartPuzzleID].m_BossTextrue, null, false, isBreak, null, true, true);
					m_ShowNPCAy[i].SetBreakLabel(isBreak);
					m_ShowNPCAy[i].SetActive(true);
				}
				else
				{
					m_ShowNPCAy[i].Init(0, null, false, false, null, true, true);
					m_ShowNPCAy[i].SetBreakLabel(false);
					m_ShowNPCAy[i].SetActive(true);
				}
				iStartPuzzleID++;
			}
			m_SelectObj.SetActive(true);
			// The step is always below 5 (it is a remainder of 5), so the marker index stays
			// inside the array.
			m_SelectObj.LocalPostion(m_ShowNPCAy[iCurValue].transform.localPosition);
		}
		else if (m_Type == EStageInfoType.Activity_BattleWL)
		{
			ushort[] iShowIDAy = new ushort[5];
			int iIndex1 = 0;
			// The IDs are filled in reverse, current stage first. Step 2 gives [start+2, start+1,
			// start, 0, 0]. Entries past END and the unused tail are 0 and show empty.
			for (int i = iCurValue; i >= 0; i--)
			{
				iShowIDAy[iIndex1] = (ushort)(iStartPuzzleID + i);
				if (iShowIDAy[iIndex1] > AS_PUZZLE_ENDID)
					iShowIDAy[iIndex1] = 0;
				
				iIndex1++;
			}

			for (int i = 0; i < MAX_SHOWNPC_COUNT; i++) 
			{
				if (Singleton<Data>.Inst.stageData.ContainsKey(iShowIDAy[i]))
				{
					if (iShowIDAy[i] > 0)
					{
						m_ShowNPCAy[i].Init(Singleton<Data>.Inst.stageData[iShowIDAy[i]].m_BossTextrue, null, false, false, null, true, true);
						// Slot 0 is the current opponent; the earlier stages behind it are marked
						// defeated.
						m_ShowNPCAy[i].SetBreakLabel((i == 0) ? false : true);
					}
					else
					{
						m_ShowNPCAy[i].Init(0, null, false, false, null, true, true);
						m_ShowNPCAy[i].SetBreakLabel(false);
					}
				}
				else
				{
					m_ShowNPCAy[i].Init(0, null, false, false, null, true, true);
					m_ShowNPCAy[i].SetBreakLabel(false);
				}
			}
			m_SelectObj.SetActive(false);
		}
	}
}
