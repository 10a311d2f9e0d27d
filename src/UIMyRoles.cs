/*
 * Lists the player's heroes in a recycling scroll view, in one of three modes: roster, blacksmith
 * or gem. The mode comes from the first open parameter. OnLoadComplete adds six equipment frames
 * to the template Table, then creates a UIScrollViewEx with m_ShowNumber + 2 pooled rows. The
 * scroll view calls OnDownDragUI to bind a hero data index to each pooled row. OnOpenUI sets the
 * mode and title, rebuilds the hero ID list and count through UpdateMyHeroIDAy, then resets the
 * view. m_State must be set first because the badges, colliders and click routing all read it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 調兵介面。
/// </summary>

public class UIMyRoles : UIController
{
	/// <summary>
	/// Must contain a child named Table whose Role/Object/Sprite_1 to Sprite_6 children receive the
	/// equipment frames.
	/// </summary>
	public Transform m_DragUI;          // 排序的Table

	public EMyRolesState m_State;       // 狀態

	/// <summary>
	/// Filled by m_ScrollView.Init through ref. It is indexed by pooled row (object index), not by
	/// hero data index.
	/// </summary>
	private List<MNewRoleManager> m_DragUIData = new List<MNewRoleManager>(); // 武將資料

	public UILabel m_Title;             // 主介面的Title
	public UIScrollViewEx m_ScrollView; // ScrollView
	public UIButton m_BtnFragmentOverview;      //碎片展示
	public Transform m_BtnQuestionMark;

	/// <summary>
	/// UpdateMyHeroIDAy overwrites this with the warrior count, so 10 only holds until that first
	/// call.
	/// </summary>
	public int m_RoleNumber = 10; //武將數量
	private int m_ShowNumber = 5; //顯示數量

	/// <summary>
	/// Holds the Effects1 and Effects2 transforms of the row being bound. OnDownDragUI resets both
	/// slots on every call.
	/// </summary>
	private Transform[] m_ConnectionEffects = new Transform[2];

	//布陣撿查

	public Dictionary<Byte, Byte> m_IsConnectionEffects = new Dictionary<Byte, Byte>();

	private string m_SequenceID = string.Empty;

	/// <summary>
	/// 初始設置。
	/// </summary>
	public void InitSet()
	{
		// Destroys the Effects1 and Effects2 children under each of the first m_ShowNumber + 2
		// pooled rows, so the next bind recreates and replays them. An empty pool returns early;
		// any other pool is assumed to hold at least seven rows.
		if (m_DragUIData.Count == 0) { return; }
		for (int i = 0; i < m_ShowNumber + 2; i++)
		{

			for (int j = 1; j < 3; j++)
			{
				if (m_DragUIData[i].m_RoleTraf != null)
				{
					Transform trfram = m_DragUIData[i].m_RoleTraf.FindChild("Effects" + j);
					if (trfram != null)
					{
						Destroy(trfram.gameObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// 讀取完成的時候。
	/// </summary>
	protected override void OnLoadComplete()
	{
		// 從 Dragui 拖進來的 Table
		Transform t_Trf = m_DragUI.gameObject.FindChild("Table").transform;

		UpdateMyHeroIDAy();

		// Adds one frame per equipment slot. OnDownDragUI finds them by the name ItemFrameObj set
		// below, so that name must stay in step.
		int t_Cnt = 6;
		for (int i = 0; i < t_Cnt; i++)
		{
			GameObject t_Obj = UIs.GetUI<UIFrame>().GetItemFrameObj(false, false, false, false, false, true, true);
			t_Obj.transform.parent = t_Trf.FindChild("Role/Object/Sprite_" + (i + 1)).transform;
			t_Obj.transform.localScale = Vector3.one;
			t_Obj.transform.localPosition = Vector3.zero;
			t_Obj.name = "ItemFrameObj";

			t_Obj.GetComponent<BoxCollider>().enabled = false;
			t_Obj.SetActive(true);

			// The slot's x scale resizes the particles to fit the slot. For example, a scale of
			// 0.8 turns a startSize of 2 into 1.6.
			float tOld_Scale = t_Trf.FindChild("Role/Object/Sprite_" + (i + 1)).transform.localScale.x;
			
			string[] t_DB = new string[] { "Light13a", "Light13b", "Light13c", "Light13d", "Light33" };

			// For j = 0 and 1 the root name is built by concatenation as PARTICLE_05034 and
			// PARTICLE_05035. Each root must hold all five systems named in t_DB.
			for (int j = 0; j < 2; j++)
			{
				for (int z = 0; z < 5; z++)
				{
					ParticleSystem particle = t_Obj.GetComponent<UIItemFrame>().m_EquipmentIconSprite.FindChild("PARTICLE_0503" + (3 + (j + 1)) + "/" + t_DB[z]).GetComponent<ParticleSystem>();
				
					float t_Old = particle.startSize;
					particle.startSize = t_Old * tOld_Scale;
				}

				// The sort order on each particle root is fixed only after its five systems have
				// been resized.
				t_Obj.GetComponent<UIItemFrame>().m_EquipmentIconSprite.GetComponent<ParticleFix>("PARTICLE_0503" + (3 + (j + 1))).FixSortOrder();
			}
		}

		m_ScrollView = m_DragUI.gameObject.AddComponent<UIScrollViewEx>();
		// Sets up 7 rows in 1 column, with cells 220 by 100, starting at the Table's local
		// position and sized for m_RoleNumber items. It fills m_DragUIData and registers
		// OnDownDragUI as the per-row bind callback.
		m_ScrollView.Init<MNewRoleManager>(m_ShowNumber + 2, 1, new Vector2(220, 100), new Vector3(t_Trf.localPosition.x, t_Trf.localPosition.y, t_Trf.localPosition.z), m_RoleNumber, t_Trf, OnDownDragUI, ref m_DragUIData);
	}

	protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
	{

		RenderSettingsController.SetRender(ERenderKind.UI3D);

		// paramList[0] must be a boxed EMyRolesState. It is read with no length check.
		EMyRolesState t_State = (EMyRolesState)paramList[0];

		switch (t_State)
		{
			case EMyRolesState.MyRoles:
				// The question-mark button is shown only in the blacksmith and gem modes, which
				// matches the tutorials opened in OnClick_QuestionMark.
				m_BtnQuestionMark.SetActive(false);
				m_Title.text = Text.Get(243);
				break;
			case EMyRolesState.Blacksmith:
				m_BtnQuestionMark.SetActive(true);
				m_Title.text = Text.Get(700110);
				break;
			case EMyRolesState.Gem:
				m_BtnQuestionMark.SetActive(true);
				m_Title.text = Text.Get(700126);
				break;
		}

		// Stored before UpdateMyHeroIDAy and RsInit so that the rebuilt list and every rebound row
		// use the new mode.
		m_State = t_State;

		//布陣撿查
		m_IsConnectionEffects = new Dictionary<Byte, Byte>();

		UIs.current.m_UILightController.SetUILight(this.transform, 0.75f, 0f, 200, 0.3f, Consts.UILightColor_Yellow);

		UpdateMyHeroIDAy();

		if (m_DragUI.GetComponent<SpringPanel>() != null)
		{
			m_DragUI.GetComponent<SpringPanel>().enabled = false;
		}

		// Rebinds the pooled rows against the count refreshed just above.
		m_ScrollView.RsInit(m_RoleNumber);

		base.OnOpenUI(callByPrevius, paramList);

		Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(58);
        Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(72); //瀏覽武將
		Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(88);
		Singleton<RookieGuideMgr>.Inst.SearchTriggerLesson(EUILink.UIMyRoles, (byte)t_State);
	}

	protected override bool OnCloseUI(params object[] paramList)
	{

		// Undoes the UI3D render mode set on open.
		RenderSettingsController.SetRender(ERenderKind.None);
		return base.OnCloseUI(paramList);
	}
	/// <summary>
	/// 關閉UI並回到前介面。
	/// </summary>
	public void ReturnUI()
	{
		UIs.CloseUI<UIMyRoles>();
	}

	/// <summary>
	/// 在我的武將中點下人物後的反應。
	/// </summary>

	public void OnClickNPC(Transform iTraf)
	{
		// Roster mode opens the info panel. Blacksmith mode opens UISophisticated only when
		// FirstEquipment is non-zero. Gem mode shows a message when no equipment index is found,
		// which is a negative result.
		if (m_State == EMyRolesState.MyRoles)
		{
			UIs.OpenUI<UIRoleMoreInfo>(false,
									   ERoleMoreInfo.UIMoreInfo,
									   iTraf.GetComponent<MNewRoleManager>().m_RoleID,
									   iTraf.GetComponent<MNewRoleManager>().m_RoleDataInx);
		}
		else if (m_State == EMyRolesState.Blacksmith)
		{
			if (Function.FirstEquipment((UInt16)iTraf.GetComponent<MNewRoleManager>().m_RoleID) != 0)
			{
				UIs.OpenUI<UISophisticated>((UInt16)iTraf.GetComponent<MNewRoleManager>().m_RoleID);
			}
		}
		else if (m_State == EMyRolesState.Gem)
		{
            D.Log("阿明開寶石介面~~");

            UInt16 t_HeroID = (UInt16)iTraf.GetComponent<MNewRoleManager>().m_RoleID;
            int t_Index = Function.GetAboveBuleEquipIndex(t_HeroID);

            if (t_Index < 0)
            {
                UIs.AddCenterMessage(Text.Get(700128));
            }
            else
            {
                UIs.OpenUI<UIEquipGem>(t_HeroID,t_Index);
            }
			
		}
	}

	/// <summary>
	/// 拉武將格子結束。
	/// </summary>
	/// <param name="iDataIndex"></param>
	/// <param name="iObjIndex"></param>
	public void OnDownDragUI(int iDataIndex, int iObjIndex)
	{
		// Cleared so that a row without a role transform never reuses the previous row's effects.
		m_ConnectionEffects[0] = null;
		m_ConnectionEffects[1] = null;

		// Rows past the data count are hidden. For example, with 3 heroes and 7 rows, data indices
		// 3 to 6 turn their rows off.
		if (iDataIndex < m_RoleNumber)
		{
			MNewRoleManager t_Obj = m_DragUIData[iObjIndex].GetComponent<MNewRoleManager>();
			// The save data is found by going from hero ID to warrior index to warrior record.
			WarriorSaveData T_NPC = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex(Singleton<Warrior>.Inst.m_MyHeroIDAy[iDataIndex]));
			if (t_Obj.m_Role != null)
			{
				// Hides the previous hero model before Init builds the model for this hero.
				m_DragUIData[iObjIndex].FindChild("Role/Hero").gameObject.SetActive(false);
			}
			t_Obj.m_RoleSize = 0.8f;

			t_Obj.Init((int)Singleton<Warrior>.Inst.m_MyHeroIDAy[iDataIndex], EModelKind.Hero, m_DragUIData[iObjIndex].FindChild("Role").transform, 5, T_NPC.star);
			t_Obj.m_RolePos = new Vector3(0, -160, -500);
			t_Obj.m_RoleDataInx = iDataIndex;

			int t_Cnt = 5;
			// All five badges are turned off first. Then at most one of icon2, icon4 or icon5 is
			// chosen, and icon1 and icon3 are decided separately.
			for (int z = 0; z < t_Cnt; z++)
			{
				t_Obj.FindChild("Role/icon" + (z + 1)).gameObject.SetActive(false);
			}
			// Badges are considered only when the warrior index is non-zero.
			if (Singleton<Warrior>.Inst.GetWarriorIndex(Singleton<Warrior>.Inst.m_MyHeroIDAy[iDataIndex]) != 0)
			{
				//武將升星 碎片足夠
				if (m_State == EMyRolesState.MyRoles
					&& Function.Query_ShardNum(Singleton<Warrior>.Inst.m_MyHeroIDAy[iDataIndex]) >= Function.Query_NeedShardNum(Singleton<Warrior>.Inst.m_MyHeroIDAy[iDataIndex])
					&& T_NPC.star != 5)
				{
					t_Obj.FindChild("Role/icon2").gameObject.SetActive(true);
				}
				//獲得新技能
				else if (m_State == EMyRolesState.MyRoles
					&& Singleton<RedDotMessage>.Inst.IsSetRedDot(null, ERedDotInfo.WarriorSkill, false, Singleton<Warrior>.Inst.m_MyHeroIDAy[iDataIndex]))
				{
					t_Obj.FindChild("Role/icon4").gameObject.SetActive(true);
				}
				else if (m_State == EMyRolesState.MyRoles)
				{
					t_Obj.FindChild("Role/icon5").gameObject.SetActive(true);

					int Shard_Num = Function.Query_ShardNum(T_NPC.npcId);

					int Need_Num = Function.Query_NeedShardNum(T_NPC.npcId);

					t_Obj.GetComponent<UILabel>("Role/icon5/Btn_1/Animation/Label").text = Shard_Num + "/" + Need_Num;

					// For example, 3 of 10 shards shows "3/10" and a bar value of 0.3.
					t_Obj.GetComponent<UISlider>("Role/icon5/Btn_1/Animation/ProgressBar/Progress_Bar").value = (float)Shard_Num / (float)Need_Num;//碎片比例
				}
				t_Cnt = 3;
				// icon1 marks a hero that sits in one of the first three slots of team 0. The zero
				// check stops empty slots from matching a hero ID of 0.
				for (int i = 0; i < t_Cnt; i++)
				{
					if (Singleton<Warrior>.Inst.m_MyHeroIDAy[iDataIndex] == Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy[i]
						&& Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy[i] != 0)
					{
						t_Obj.FindChild("Role/icon1").gameObject.SetActive(true);
					}
				}

				// 可裝備或強化 的 紅點
				UILabel t_LblEquip = t_Obj.GetComponent<UILabel>("Role/icon3/Btn_1/Animation/Label");
				// icon3 is shared by two modes; its label text depends on the mode.
				if (m_State == EMyRolesState.Blacksmith && Function.FirstEquipment(Singleton<Warrior>.Inst.m_MyHeroIDAy[iDataIndex], 0, false) != 0)
				{
					//裝備或強化
					t_LblEquip.text = Text.Get(700108);
					t_Obj.FindChild("Role/icon3").gameObject.SetActive(true);
				}
				// 可鑲嵌 的 紅點
				if (m_State == EMyRolesState.Gem && Function.IsHaveAboveBuleEquip(Singleton<Warrior>.Inst.m_MyHeroIDAy[iDataIndex]))
				{
					t_LblEquip.text = Text.Get(700127);
					t_Obj.FindChild("Role/icon3").gameObject.SetActive(true);
				}
			}

			t_Cnt = 6;
			for (int i = 0; i < t_Cnt; i++)
			{

				UIItemFrame t_Obj2 = t_Obj.GetComponent<UIItemFrame>("Role/Object/Sprite_" + (i + 1) + "/ItemFrameObj");
				// Fills equipment slots 1 to 6 of this hero into the frames created in
				// OnLoadComplete.
				t_Obj2.SetWarriorEquipInfo(Singleton<Warrior>.Inst.m_MyHeroIDAy[iDataIndex], 0, (i + 1), true, false);
			}

			// Uses NGUI colour markup to tint the level, then clears the tint before the name.
			m_DragUIData[iObjIndex].GetComponent<UILabel>("Role/Label_01").text = "[fbef66]" + T_NPC.level + "[-] " + WarriorUtil.NpcName(T_NPC);

			// The Object collider is enabled only in roster mode.
			m_DragUIData[iObjIndex].FindChild("Role/Object").GetComponent<BoxCollider>().enabled = m_State == EMyRolesState.MyRoles ? true : false;

			if (m_DragUIData[iObjIndex].m_RoleTraf != null)
			{
				Transform trfram = m_DragUIData[iObjIndex].m_RoleTraf;

				// Effects1 and Effects2 are created once per role transform and reused afterwards.
				// Only newly created ones start effect 5140 or 5141, and InitSet destroys them.
				for (int i = 1; i < 3; i++)
				{
					if (trfram.FindChild("Effects" + i) == null)
					{
						GameObject T_Effects = new GameObject();

						T_Effects.transform.parent = trfram;

						T_Effects.transform.localPosition = Vector3.zero;

						T_Effects.transform.eulerAngles = new Vector3(0f, 0f, 0f);

						T_Effects.transform.localScale = Vector3.one;

						T_Effects.name = "Effects" + i;

						m_ConnectionEffects[i - 1] = T_Effects.transform;

						if (i == 1)
						{
							Effect.Play(5140, m_ConnectionEffects[0], new Vector3(0f, -70f, -270f), Vector3.zero, 1f, 2);
						}
						else
						{
							Effect.Play(5141, m_ConnectionEffects[1], new Vector3(0f, -70f, -270f), Vector3.zero, 1f, 2);
						}
					}
					else
					{
						m_ConnectionEffects[i - 1] = trfram.FindChild("Effects" + i);

					}
				}

				m_ConnectionEffects[0].SetActive(false);
				m_ConnectionEffects[1].SetActive(false);
				// A relation count of 1 shows Effects1 and 2 shows Effects2. Any other value
				// leaves both hidden.
				switch (Function.GetHeroRelationActiveNum((Byte)T_NPC.npcId))
				{
					case 1:
						m_ConnectionEffects[0].SetActive(true);
						break;
					case 2:
						m_ConnectionEffects[1].SetActive(true);
						break;
				}
			}

			m_DragUIData[iObjIndex].gameObject.SetActive(true);
		}
		else
		{
			m_DragUIData[iObjIndex].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 更新Table上的資訊。
	/// </summary>
	public void UpdateMyHeroIDAy()
	{
		D.Log("目前已有的武將數: " + Singleton<Warrior>.Inst.warriors.Count);

		// Rebuilds m_MyHeroIDAy for the current mode. m_RoleNumber then takes the total warrior
		// count.
		Singleton<Warrior>.Inst.UpdateMyHeroIDAy(m_State);

		m_RoleNumber = Singleton<Warrior>.Inst.warriors.Count;
	}

	//按下碎片huo得
	public void OnClick_FragmentOverview()
	{
		UIs.OpenUI<UIBag>(false, EBagNextPage.Material);
	}

	public void OnClick_Equipment(Transform iTraf)
	{
		UIs.OpenUI<UIRoleMoreInfo>(false,
								   ERoleMoreInfo.UIEquipmentInfo,
								   iTraf.GetComponent<MNewRoleManager>().m_RoleID,
								   iTraf.GetComponent<MNewRoleManager>().m_RoleDataInx);
	}

	public void OnClick_UpgradeInfo(Transform iTraf)
	{
		UIs.OpenUI<UIRoleMoreInfo>(false,
						   ERoleMoreInfo.UIUpgradeInfo,
						   iTraf.GetComponent<MNewRoleManager>().m_RoleID,
						   iTraf.GetComponent<MNewRoleManager>().m_RoleDataInx);
	}
	/// <summary>
	/// 技能
	/// </summary>
	public void OnClick_SkillInfo(Transform iTraf)
	{
		UIs.OpenUI<UIRoleMoreInfo>(false,
								   ERoleMoreInfo.UISkillInfo,
								   iTraf.GetComponent<MNewRoleManager>().m_RoleID,
								   iTraf.GetComponent<MNewRoleManager>().m_RoleDataInx);
	}

	public void OnClick_QuestionMark()
	{
		// Roster mode has no tutorial. Blacksmith and gem open tutorials 59 and 57.
		switch (m_State)
		{
			case EMyRolesState.MyRoles:
				break;
			case EMyRolesState.Blacksmith:
				UIs.OpenUI<UITutorial>((byte)59);
				break;
			case EMyRolesState.Gem:
				UIs.OpenUI<UITutorial>((byte)57);
				break;
		}
	}

}
