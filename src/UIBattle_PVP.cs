/*
 * Drives the in-battle arena screen for two sides: team 0 is the local player's arena lineup, read
 * from CArenaData, and team 1 is the opponent, read from BattleManager. OnOpenUI clears the
 * on-field role table, builds the team widgets once in Init and stores the arena mode. SetAll must
 * then run to reset the timer and title and to fill the buttons and formation frames through
 * Setmember. During battle, ChangeHero, the HP updaters and CameraTargetUpdate keep the three
 * field buttons in step with Stage roles, while Update counts the time limit down. Each team's
 * IconData and INDEX_HERO hold nine entries: three field buttons followed by six reserve frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIBattle_PVP : UIController
{
	/// <summary>
	/// Widgets and roster state of one side. INDEX_HERO maps a display position to an IconData
	/// slot, so ChangeHero can reorder heroes without moving the icon data itself.
	/// </summary>
	private class UI_PVPTeam
	{
		public UIGrid FormationRoot;
		public MBtnRole[] BtnRoleAy;
		public UIHeroFrame[] FormationUnit;
		/// <summary>
		/// Counts heroes sent onto the field through ChangeHero; SetAll resets it to zero.
		/// </summary>
		public byte m_countGOBattle;
		public WarriorIconData[] IconData;
		public byte[] INDEX_HERO;
	}

	private const int m_TeamCount = 2;

	private const int m_MaxFormation = 6;

	private const int m_MaxBtnRole = 3;

	[SerializeField]
	private GameObject[] m_TeamObj = new GameObject[2];

	private UIBattle_PVP.UI_PVPTeam[] m_Team;

	[SerializeField]
	private UILabel m_Lablel_LeaderADD;

	[SerializeField]
	private UILabel m_Lablel_StageTitle;

	/// <summary>
	/// Stage role IDs shown on each team's three field buttons; a 0 marks an empty button, which
	/// ChangeHero fills first.
	/// </summary>
	private uint[,] m_NowMembersRoleID = new uint[2, 3];

	private EArenaTeamIndex m_PVPmode;

	private float m_TimeCounterDown_S;

	[SerializeField]
	private UILabel m_Label_Time;

	private int _m_ShowTime;

	[SerializeField]
	private Animation m_Ani_Join;

	[SerializeField]
	private UILabel m_Label_Join;

	[SerializeField]
	private UISprite m_Sprite_JoinBG;

	[SerializeField]
	private UISprite m_Sprite_JoinCloud;

	/// <summary>
	/// Indexed by the stage's m_HardLevel; a 0 entry adds no suffix, so levels 0 and 1 show only
	/// the stage name.
	/// </summary>
	private uint[] StageLeveWords = new uint[]
	{
		0u,
		0u,
		31155u,
		31156u
	};

	/// <summary>
	/// Color tags matched to StageLeveWords by hard level; each title is closed with "[-]".
	/// </summary>
	private string[] StageLevelColor = new string[]
	{
		string.Empty,
		"[ffffff]",
		"[6cff00]",
		"[5fb4ff]"
	};

	/// <summary>
	/// Write-only; splits seconds into minutes and seconds, so 125 shows as 02：05. The label is
	/// rewritten only when the whole-second value changes, so the per-frame Update reformats the
	/// text about once a second.
	/// </summary>
	private int m_showTime
	{
		set
		{
			if (value != this._m_ShowTime)
			{
				this._m_ShowTime = value;
				int num = this._m_ShowTime / 60;
				int num2 = this._m_ShowTime % 60;
				this.m_Label_Time.text = string.Format("{0:00}：{1:00}", num, num2);
			}
		}
	}

	private void Start()
	{
	}

	protected override void OnOpenUI(bool callByPrevius, object[] paramList)
	{
		// Clears role IDs left from the previous battle so ChangeHero treats all three buttons as
		// empty.
		Array.Clear(this.m_NowMembersRoleID, 0, this.m_NowMembersRoleID.Length);
		base.OnOpenUI(callByPrevius, paramList);
		this.Init();
		// The mode is stored after Init; Setmember and ChangeHero read it, so SetAll has to run
		// after the UI is opened.
		this.m_PVPmode = (EArenaTeamIndex)(int)paramList[0];
	}

	private void SetStageTitle(StageData i_SData)
	{
		if (i_SData.m_StageType == 2)
		{
			string text = string.Empty;
			if (this.StageLeveWords[(int)i_SData.m_HardLevel] != 0u)
			{
				text = Text.Get(this.StageLeveWords[(int)i_SData.m_HardLevel]);
			}
			this.m_Lablel_StageTitle.text = this.StageLevelColor[(int)i_SData.m_HardLevel] + Text.Get(i_SData.m_Name) + text + "[-]";
		}
	}

	private void Init()
	{
		// Widgets are built on the first open only and reused afterwards, since the hero frames
		// stay as children of the formation grid.
		if (this.m_Team == null)
		{
			this.m_Team = new UIBattle_PVP.UI_PVPTeam[2];
			for (int i = 0; i < 2; i++)
			{
				this.m_Team[i] = new UIBattle_PVP.UI_PVPTeam();
				this.m_Team[i].FormationUnit = new UIHeroFrame[6];
				this.m_Team[i].BtnRoleAy = new MBtnRole[3];
				this.m_Team[i].BtnRoleAy[0] = this.m_TeamObj[i].FindChild("Btn_Trash1").GetComponent<MBtnRole>();
				this.m_Team[i].BtnRoleAy[1] = this.m_TeamObj[i].FindChild("Btn_Trash2").GetComponent<MBtnRole>();
				this.m_Team[i].BtnRoleAy[2] = this.m_TeamObj[i].FindChild("Btn_Trash3").GetComponent<MBtnRole>();
				this.m_Team[i].FormationRoot = this.m_TeamObj[i].FindChild("formation").GetComponent<UIGrid>();
				for (int j = 0; j < 6; j++)
				{
					GameObject heroFrameObj = UIs.GetUI<UIFrame>().GetHeroFrameObj();
					heroFrameObj.name = "Role" + j.ToString();
					this.m_Team[i].FormationRoot.AddChild(heroFrameObj);
					this.m_Team[i].FormationUnit[j] = heroFrameObj.GetComponent<UIHeroFrame>();
					// Frames are stacked downward 100 units apart, so frame 3 sits at y = -300.
					heroFrameObj.LocalPostion(new Vector3(0f, (float)(-j * 100), 0f));
					heroFrameObj.LocalScale(Vector3.one);
				}
				// Nine slots: indices 0–2 for the field buttons and 3–8 for the six formation
				// frames.
				this.m_Team[i].IconData = new WarriorIconData[9];
				this.m_Team[i].INDEX_HERO = new byte[9];
			}
		}
	}

	public void SetAll(StageData istagedata)
	{
		// Forces automatic attack-and-skill mode on the player's AI.
		Singleton<Setting>.Inst.AutoBattle = EBattle_Auto.AtkAndSkill;
		Singleton<Stage>.Inst.player.AI.AutoBattle = Singleton<Setting>.Inst.AutoBattle;
		this.m_Team[0].m_countGOBattle = 0;
		this.m_Team[1].m_countGOBattle = 0;
		this.m_Ani_Join.gameObject.SetActive(false);
		this.m_TimeCounterDown_S = istagedata.m_LimitTime;
		// The limit is floored for display, so 90.7 seconds shows as 01：30.
		this.m_showTime = Mathf.FloorToInt(this.m_TimeCounterDown_S);
		// Only stages of type 12 get a colored title with the hard-level suffix; any other type
		// clears it.
		if (istagedata.m_StageType == 12)
		{
			string text = string.Empty;
			if (this.StageLeveWords[(int)istagedata.m_HardLevel] != 0u)
			{
				text = Text.Get(this.StageLeveWords[(int)istagedata.m_HardLevel]);
			}
			this.m_Lablel_StageTitle.text = this.StageLevelColor[(int)istagedata.m_HardLevel] + Text.Get(istagedata.m_Name) + text + "[-]";
		}
		else
		{
			this.m_Lablel_StageTitle.text = string.Empty;
		}
		this.Setmember();
	}

	private void Setmember()
	{
		// Renames grid children in their current order, so the names run Role0 to Role5 by
		// position.
		for (int i = 0; i < 2; i++)
		{
			UIFrame[] componentsInChildren = this.m_Team[i].FormationRoot.GetComponentsInChildren<UIFrame>();
			for (int j = 0; j < componentsInChildren.Length; j++)
			{
				if (componentsInChildren[j] != null)
				{
					componentsInChildren[j].gameObject.name = "Role" + j.ToString();
				}
			}
		}
		bool active = false;
		int num = 0;
		int num2 = 0;
		// Picks the CArenaData rank entry that supplies the player's lineup: Arena3 uses 0, Arena6
		// uses 1 and Arena9 uses 2. num2 selects the team and is 0 here, for the player.
		switch (this.m_PVPmode)
		{
		case EArenaTeamIndex.Arena3:
			num = 0;
			break;
		case EArenaTeamIndex.Arena6:
			num = 1;
			break;
		case EArenaTeamIndex.Arena9:
			num = 2;
			break;
		}
		for (int k = 0; k < this.m_Team[num2].BtnRoleAy.Length; k++)
		{
			// Arena team entries 0–2 fill the field buttons; when no HeroData exists for the npc
			// ID, that button is left untouched.
			WarriorSaveData warriorByID = Singleton<Warrior>.Inst.GetWarriorByID(Singleton<CArenaData>.Inst.m_RankData[num].m_ArenaTeam[k]);
			WarriorIconData warriorIconData = new WarriorIconData();
			HeroData heroData;
			Singleton<Data>.Inst.m_HeroData.TryGetValue((byte)warriorByID.npcId, out heroData);
			if (heroData != null)
			{
				warriorIconData.Icon = heroData.IconIndex;
				warriorIconData.Level = warriorByID.level;
				warriorIconData.Rank = warriorByID.star;
				warriorIconData.Death = false;
				this.m_Team[num2].IconData[k] = warriorIconData;
				this.m_Team[num2].INDEX_HERO[k] = (byte)k;
				this.m_Team[num2].BtnRoleAy[k].initBtn_PVP(0u, warriorIconData);
			}
		}
		// Visible reserve frames per mode: none for Arena3, the first three for Arena6 and all six
		// for Arena9. Frame l shows arena team entry l + 3.
		for (int l = 0; l < 6; l++)
		{
			switch (this.m_PVPmode)
			{
			case EArenaTeamIndex.Arena3:
				active = false;
				break;
			case EArenaTeamIndex.Arena6:
				if (l > 2)
				{
					active = false;
				}
				if (l <= 2)
				{
					active = true;
				}
				break;
			case EArenaTeamIndex.Arena9:
				active = true;
				break;
			}
			if (active)
			{
				// An empty reserve slot or a missing hero entry hides the frame.
				WarriorSaveData warriorByID2 = Singleton<Warrior>.Inst.GetWarriorByID(Singleton<CArenaData>.Inst.m_RankData[num].m_ArenaTeam[l + 3]);
				WarriorIconData warriorIconData2 = new WarriorIconData();
				HeroData heroData2;
				Singleton<Data>.Inst.m_HeroData.TryGetValue((byte)warriorByID2.npcId, out heroData2);
				if (heroData2 != null)
				{
					warriorIconData2.Icon = heroData2.IconIndex;
					warriorIconData2.Level = warriorByID2.level;
					warriorIconData2.Rank = warriorByID2.star;
					warriorIconData2.Death = false;
					this.m_Team[num2].IconData[l + 3] = warriorIconData2;
					this.m_Team[num2].INDEX_HERO[l + 3] = (byte)(l + 3);
					this.m_Team[num2].FormationUnit[l].SetPVPHeadBTN(warriorIconData2);
				}
				else
				{
					active = false;
				}
			}
			this.m_Team[num2].FormationUnit[l].SetActive(active);
		}
		// Opponent side: its icon data comes from BattleManager instead of CArenaData.
		num2 = 1;
		for (int m = 0; m < this.m_Team[num2].BtnRoleAy.Length; m++)
		{
			this.m_Team[num2].IconData[m] = BattleManager.GetArenaEnemyIconData(m);
			// An Icon of 0 means no opponent hero in that slot, so the button is closed.
			if (this.m_Team[num2].IconData[m].Icon != 0)
			{
				this.m_Team[num2].BtnRoleAy[m].initBtn_PVP(0u, this.m_Team[num2].IconData[m]);
				this.m_Team[num2].INDEX_HERO[m] = (byte)m;
			}
			else
			{
				this.m_Team[num2].BtnRoleAy[m].CloseBtn();
			}
		}
		// Same mode rule as for the player, but every visible frame is filled without checking the
		// icon.
		for (int n = 0; n < 6; n++)
		{
			switch (this.m_PVPmode)
			{
			case EArenaTeamIndex.Arena3:
				active = false;
				break;
			case EArenaTeamIndex.Arena6:
				if (n > 2)
				{
					active = false;
				}
				if (n <= 2)
				{
					active = true;
				}
				break;
			case EArenaTeamIndex.Arena9:
				active = true;
				break;
			}
			if (active)
			{
				this.m_Team[num2].IconData[n + 3] = BattleManager.GetArenaEnemyIconData(n + 3);
				this.m_Team[num2].INDEX_HERO[n + 3] = (byte)(n + 3);
				this.m_Team[num2].FormationUnit[n].SetPVPHeadBTN(this.m_Team[num2].IconData[n + 3]);
			}
			this.m_Team[num2].FormationUnit[n].SetActive(active);
		}
		// The leader bonus text is computed from the first hero of the chosen arena team.
		this.m_Lablel_LeaderADD.text = Singleton<Warrior>.Inst.GETLeaderADD(Singleton<CArenaData>.Inst.m_RankData[num].m_ArenaTeam[0]) + Text.Get(429u);
	}

	/// <summary>
	/// Each button receives the role and decides on its own whether the update applies to it.
	/// </summary>
	public void UpdateRoleheadHP(RoleController iRoleCon)
	{
		for (int i = 0; i < this.m_Team[0].BtnRoleAy.Length; i++)
		{
			this.m_Team[0].BtnRoleAy[i].UpdateHP(iRoleCon);
		}
	}

	public void UpdateRoleheadHP_opponent(RoleController iRoleCon)
	{
		for (int i = 0; i < this.m_Team[1].BtnRoleAy.Length; i++)
		{
			this.m_Team[1].BtnRoleAy[i].UpdateHP(iRoleCon);
		}
	}

	public void ChangeHero(byte iTeamIndex, uint iNewRoleID)
	{
		// Only team indices 0 and 1 exist; any other index is ignored.
		if (iTeamIndex >= 2)
		{
			return;
		}
		// Acts only on the first button that is empty or whose role is missing from Stage roles or
		// dead. If all three are live, nothing changes and the count stays the same.
		for (int i = 0; i < 3; i++)
		{
			if (this.m_NowMembersRoleID[(int)iTeamIndex, i] == 0u)
			{
				this.m_NowMembersRoleID[(int)iTeamIndex, i] = iNewRoleID;
				this.m_Team[(int)iTeamIndex].m_countGOBattle += 1;
				this.m_Team[(int)iTeamIndex].BtnRoleAy[i].initBtn_PVP(iNewRoleID, default(WarriorIconData));
				break;
			}
			if (!Singleton<Stage>.Inst.roles.ContainsKey(this.m_NowMembersRoleID[(int)iTeamIndex, i]) || Singleton<Stage>.Inst.roles[this.m_NowMembersRoleID[(int)iTeamIndex, i]].isDead)
			{
				// Marks the dead hero's icon and moves its INDEX_HERO entry to the last used
				// position, (int)m_PVPmode * 3 - 1, shifting later entries left. If that position
				// is 5 and i is 1, [0,1,2,3,4,5] becomes [0,2,3,4,5,1].
				byte b = this.m_Team[(int)iTeamIndex].INDEX_HERO[i];
				this.m_Team[(int)iTeamIndex].IconData[(int)b].Death = true;
				for (int j = i; j < (int)this.m_PVPmode * 3 - 1; j++)
				{
					this.m_Team[(int)iTeamIndex].INDEX_HERO[j] = this.m_Team[(int)iTeamIndex].INDEX_HERO[j + 1];
				}
				this.m_Team[(int)iTeamIndex].INDEX_HERO[(int)this.m_PVPmode * 3 - 1] = b;
				// Shifts the remaining field role IDs left, so the newcomer always takes button 2;
				// each button is redrawn from the reordered INDEX_HERO.
				for (int k = i; k + 1 < 3; k++)
				{
					this.m_NowMembersRoleID[(int)iTeamIndex, k] = this.m_NowMembersRoleID[(int)iTeamIndex, k + 1];
					this.m_Team[(int)iTeamIndex].BtnRoleAy[k].initBtn_PVP(this.m_NowMembersRoleID[(int)iTeamIndex, k], this.m_Team[(int)iTeamIndex].IconData[(int)this.m_Team[(int)iTeamIndex].INDEX_HERO[k]]);
				}
				this.m_NowMembersRoleID[(int)iTeamIndex, 2] = iNewRoleID;
				this.m_Team[(int)iTeamIndex].m_countGOBattle += 1;
				this.m_Team[(int)iTeamIndex].BtnRoleAy[2].initBtn_PVP(iNewRoleID, this.m_Team[(int)iTeamIndex].IconData[(int)this.m_Team[(int)iTeamIndex].INDEX_HERO[2]]);
				// Redraws the visible reserve frames from INDEX_HERO positions 3 onward, so the
				// hero who moved up leaves the reserve row. Frames hidden by the mode are left as
				// they are.
				for (int l = 0; l < 6; l++)
				{
					bool flag = false;
					switch (this.m_PVPmode)
					{
					case EArenaTeamIndex.Arena3:
						flag = false;
						break;
					case EArenaTeamIndex.Arena6:
						if (l > 2)
						{
							flag = false;
						}
						if (l <= 2)
						{
							flag = true;
						}
						break;
					case EArenaTeamIndex.Arena9:
						flag = true;
						break;
					}
					if (flag)
					{
						this.m_Team[(int)iTeamIndex].FormationUnit[l].SetPVPHeadBTN(this.m_Team[(int)iTeamIndex].IconData[(int)this.m_Team[(int)iTeamIndex].INDEX_HERO[l + 3]]);
						this.m_Team[(int)iTeamIndex].FormationUnit[l].SetActive(flag);
					}
				}
				break;
			}
		}
	}

	public void CameraTargetUpdate()
	{
		// Camera follow runs only while the stage is in the normal state.
		if (Singleton<Stage>.Inst.state != EStageState.Normal)
		{
			return;
		}
		// The search ends at the first button whose setCamera returns true.
		for (int i = 0; i < this.m_Team[0].BtnRoleAy.Length; i++)
		{
			if (this.m_Team[0].BtnRoleAy[i].setCamera())
			{
				return;
			}
		}
		// If no button took the camera but some player icon is not marked dead, AllDead calls this
		// again after one second. This repeats until a button takes the camera, every icon is dead
		// or the stage leaves the normal state.
		bool flag = false;
		for (int j = 0; j < this.m_Team[0].IconData.Length; j++)
		{
			if (!this.m_Team[0].IconData[j].Death)
			{
				flag = true;
				break;
			}
		}
		if (flag)
		{
			CoroutineMgr.StartCoroutineEx(this.AllDead());
		}
	}

	private IEnumerator AllDead()
	{
		yield return new WaitForSeconds(1f);
		this.CameraTargetUpdate();
	}

	public void StartRoar()
	{
		// The sound depends on the gender of the hero on the first player button; any other gender
		// passes 0.
		ushort sounds = 0;
		switch (this.m_Team[0].BtnRoleAy[0].GetHeroGender())
		{
		case EGender.Boy:
			sounds = 8060;
			break;
		case EGender.Girl:
			sounds = 8057;
			break;
		}
		Audio.PlaySound(sounds, null, 0f);
	}

	public void ShowMSG()
	{
		UIs.AddCenterMessage(Text.Get(80069u), false);
	}

	public void ShowJoin(string i_Heroname, int i_Force)
	{
		if (i_Heroname == string.Empty || i_Heroname == null)
		{
			return;
		}
		// A force of 0 is treated as 2, which also selects its color set and the left-side
		// animation.
		if (i_Force == 0)
		{
			i_Force = 2;
		}
		this.m_Label_Join.text = i_Heroname + "參上";
		this.m_Sprite_JoinBG.color = Consts.m_SkillColorAy[i_Force].Color_BG;
		this.m_Sprite_JoinCloud.color = Consts.m_SkillColorAy[i_Force].Color_Cloud;
		this.m_Label_Join.gradientTop = Consts.m_SkillColorAy[i_Force].Color_LabelTop;
		this.m_Label_Join.effectColor = Consts.m_SkillColorAy[i_Force].Color_LabelSide;
		// Rewinding before activation makes a repeated call restart the banner from its first
		// frame.
		this.m_Ani_Join.Rewind();
		this.m_Ani_Join.gameObject.SetActive(true);
		if (i_Force == 2)
		{
			this.m_Ani_Join.Play("Great Jedi");
		}
		else
		{
			this.m_Ani_Join.animation.Play("Great_Jedi_right");
		}
	}

	private void Update()
	{
		// The countdown pauses outside the normal state and stops once the time has run out.
		if (Singleton<Stage>.Inst.state == EStageState.Normal && this.m_TimeCounterDown_S > 0f)
		{
			this.m_TimeCounterDown_S -= Time.deltaTime;
			if (this.m_TimeCounterDown_S > 0f)
			{
				this.m_showTime = Mathf.FloorToInt(this.m_TimeCounterDown_S);
			}
			else
			{
				// Reached once: after the counter drops to zero or below, the outer condition
				// fails on later frames, so LeaveStage is not called again.
				BattleManager.Inst.LeaveStage(false);
			}
		}
	}
}
