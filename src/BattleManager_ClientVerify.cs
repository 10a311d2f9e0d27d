/*
 * Runs one stage battle on the client. It loads stage data, waits for the scene, spawns heroes,
 * the summoner, enemies and stage NPCs into m_FightSimulator, then steps through stage phases
 * until a win or loss sends the result to the server. EnterStageDo waits on loading and
 * LoadStageFinish, and ToStagePhase then spawns roles and plays the phase change.
 * PlayAnimationFinish, ReadyToGo and CheckAndDoPhaseFinish move m_PhaseState through
 * PlayAnimation, Ready, Running and DelayEnd. CreateRole builds a role from a CreateRoleParas
 * value, and captain effects pass between roles through two static arrays that Stop clears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleManager_ClientVerify : BattleManager
{
	/// <summary>
	/// Holds the stage id, the current stage and phase data, the stage NPC list and the start and
	/// enemy points. Stop sets StageID back to 0.
	/// </summary>
	protected StageDataLoader m_StageDataLoader = new StageDataLoader();
	/// <summary>
	/// Owns the live fight units. It is ticked by Update only while the phase is Running.
	/// </summary>
	protected FightSimulator m_FightSimulator = new FightSimulator();

	/// <summary>
	/// Set by CreateNpcs to the last General-rank NPC it creates, or left null. Condition kind 11
	/// treats null as already satisfied.
	/// </summary>
	private FightUnit m_General = null;
	/// <summary>
	/// Set only by LoadStageFinish during Loading. EnterStageDo polls it, and Stop resets it for
	/// the next stage.
	/// </summary>
	private bool m_ClientStageLoadFinish = false;
	/// <summary>
	/// True from EnterStageDo until the first PlayAnimationFinish. This makes the first phase stop
	/// in Ready rather than start running at once.
	/// </summary>
	private bool m_bFirstPhase = false;
    /// <summary>
    /// Fallback attributes that CalculateAttribute assigns when a role's attributes cannot be
    /// computed.
    /// </summary>
    private BattleAttribute DefaultAttribute;
    /// <summary>
    /// Counts the arena heroes created so far for the player's side. It stays below
    /// ArenaSelfRoleNum and is reset in Stop.
    /// </summary>
    private byte NowSelfRoleNum = 0;
    /// <summary>
    /// Counts the arena enemies created so far. It stays below ArenaEnemyRoleNum and is reset in
    /// Stop.
    /// </summary>
    private byte NowEnemyRoleNum = 0;

    /// <summary>
    /// Picks the source data and the branch taken by every per-role switch below, from ID and
    /// appearance through to skills and position.
    /// </summary>
    private enum ECreateRoleKind
    {
        Warrior_Self = 0,
        Warrior_Enemy = 1,
        Warrior_Friend = 2,
        NPC_Stage = 3,
        NPC_Enemy = 4,
        Warrior_Self_Arena = 5,
        Warrior_Enemy_Arena = 6,
        NPC_Enemy_Arena = 7,
    }

    /// <summary>
    /// Describes one role to create. Para1 is the slot index into the chosen source. Para2 carries
    /// the stage type for Warrior_Self and a level bonus for NPC_Stage.
    /// </summary>
    private struct CreateRoleParas
    {
        public ECreateRoleKind Kind;
        public ushort Para1;
        public ushort Para2;

        /// <summary>
        /// Filled by SetWarriorData for hero kinds. NPC kinds leave it at its default.
        /// </summary>
        public WarriorSaveData WarriorSave;

        public CreateRoleParas(ECreateRoleKind iKind, ushort iPara1 = 0, ushort iPara2 = 0)
        {
            Kind = iKind;
            Para1 = iPara1;
            Para2 = iPara2;
            WarriorSave = default(WarriorSaveData);
        }

        #region 数据验证与初始化
        /// <summary>
        /// Checks slot bounds and table lookups before anything indexes the source arrays, so a bad
        /// slot or missing data rejects the role instead of throwing. NPC_Stage always passes here,
        /// and an unlisted kind fails.
        /// </summary>
        private bool IsValid()
        {
            #region Warrior_Self
            if (Kind == ECreateRoleKind.Warrior_Self)
            {
                // 英雄位置 <0~2>
                if (Para1 >= 3) return false;
                // Para2 selects which deploy team to read: 4 maps to AtkCity, 14 to BattleWL, and
                // any other value to Stage. SetWarriorData repeats this mapping and must stay in
                // step with it.
                ETeamIndex warriorSetKind = ETeamIndex.Stage;
                switch (Para2)
                {
                    case 4: warriorSetKind = ETeamIndex.AtkCity; break;
                    case 14: warriorSetKind = ETeamIndex.BattleWL; break;
                }
                // The hero id is narrowed to a byte, which matches the byte keys of m_HeroData.
                byte heroDataId = (byte)Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[(int)warriorSetKind].HeroIDAy[Para1];
                // 玩家选择英雄无效
                if (!Data.Inst.m_HeroData.ContainsKey(heroDataId))
                    return false;
            }
            #endregion
            #region Warrior_Enemy
            else if (Kind == ECreateRoleKind.Warrior_Enemy)
            {
                // 英雄位置 <0~2>
                if (Para1 >= 3) return false;
                // 敌方英雄无效
                if (!Data.Inst.m_HeroData.ContainsKey((byte)m_EnemyWarriors[Para1].npcId))
                    return false;
            }
            #endregion
            #region Warrior_Friend
            else if (Kind == ECreateRoleKind.Warrior_Friend)
            {
                // 召唤英雄无效
                if (!Data.Inst.m_HeroData.ContainsKey((byte)m_FriendWarrior.npcId))
                    return false;
            }
            #endregion
            #region NPC_Stage
            else if (Kind == ECreateRoleKind.NPC_Stage)
            {
            }
            #endregion
            #region NPC_Enemy
            else if (Kind == ECreateRoleKind.NPC_Enemy)
            {
                // Enemy NPCs use the same three slots as enemy heroes.
                if (Para1 >= 3) return false;
                NpcData _NpcData;
                if (!Data.Inst.npcData.TryGetValue(m_EnemyNPCs[Para1].DataID, out _NpcData))
                    return false;
                // The grow table needs an entry for this NPC's level. CalculateAttribute later
                // reads that same entry.
                if (!Data.Inst.npcGrowData.ContainsKey(_NpcData.grow) || !Data.Inst.npcGrowData[_NpcData.grow].ContainsKey(m_EnemyNPCs[Para1].Level))
                    return false;
            }
            #endregion
            #region Warrior_Self_Arena
            else if (Kind == ECreateRoleKind.Warrior_Self_Arena)
            {
                // 英雄位置 <0~?>
                if (Para1 >= ArenaSelfRoleNum) return false;
                // Arena heroes come from a plain id list, not from a deploy team.
                byte heroDataId = m_ArenaSelfWarriorIDs[Para1];
                // 玩家选择英雄无效
                if (!Data.Inst.m_HeroData.ContainsKey(heroDataId))
                    return false;
            }
            #endregion
            #region Warrior_Enemy_Arena
            else if (Kind == ECreateRoleKind.Warrior_Enemy_Arena)
            {
                // 英雄位置 <0~?>
                if (Para1 >= ArenaEnemyRoleNum) return false;
                // 敌方英雄无效
                if (!Data.Inst.m_HeroData.ContainsKey((byte)m_ArenaEnemyWarriors[Para1].Self.npcId))
                    return false;
            }
            #endregion
            #region NPC_Enemy_Arena
            else if (Kind == ECreateRoleKind.NPC_Enemy_Arena)
            {
                // 英雄位置 <0~?>
                if(Para1 >= ArenaEnemyRoleNum) return false;
                // Logs the NPC id and level before lookup, so a rejected arena NPC can be traced.
                D.Log("Create NPC_Enemy_Arena DataID: {0}, Level: {1}", m_ArenaEnemyNPCs[Para1].DataID, m_ArenaEnemyNPCs[Para1].Level);
                NpcData _NpcData;
                if (!Data.Inst.npcData.TryGetValue(m_ArenaEnemyNPCs[Para1].DataID, out _NpcData))
                    return false;
                if (!Data.Inst.npcGrowData.ContainsKey(_NpcData.grow) || !Data.Inst.npcGrowData[_NpcData.grow].ContainsKey(m_ArenaEnemyNPCs[Para1].Level))
                    return false;
            }
            #endregion
            else
            {
                // An unlisted kind is rejected.
                return false;
            }
            return true;
        }
        /// <summary>
        /// Validation must pass first, because SetWarriorData indexes the same arrays without
        /// bounds checks.
        /// </summary>
        public bool Initial()
        {
            if (!IsValid()) return false;
            SetWarriorData();
            return true;
        }
        /// <summary>
        /// Copies the hero save data for hero kinds. For the player's own kinds, it resolves the
        /// save through GetWarriorIndex from the hero id.
        /// </summary>
        private void SetWarriorData()
        {
            #region Warrior_Self
            if (Kind == ECreateRoleKind.Warrior_Self)
            {
                byte heroDataId;
                ETeamIndex warriorSetKind = ETeamIndex.Stage;
                switch (Para2)
                {
                    case 4: warriorSetKind = ETeamIndex.AtkCity; break;
                    case 14: warriorSetKind = ETeamIndex.BattleWL; break;
                }
                heroDataId = (byte)Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[(int)warriorSetKind].HeroIDAy[Para1];

                WarriorSave = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex(heroDataId));
            }
            #endregion
            #region Warrior_Enemy
            else if (Kind == ECreateRoleKind.Warrior_Enemy)
            {
                WarriorSave = m_EnemyWarriors[Para1];
            }
            #endregion
            #region Warrior_Friend
            else if (Kind == ECreateRoleKind.Warrior_Friend)
            {
                WarriorSave = m_FriendWarrior;
            }
            #endregion
            #region Warrior_Self_Arena
            else if (Kind == ECreateRoleKind.Warrior_Self_Arena)
            {
                byte heroDataId = m_ArenaSelfWarriorIDs[Para1];

                WarriorSave = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex(heroDataId));
            }
            #endregion
            #region Warrior_Enemy_Arena
            else if (Kind == ECreateRoleKind.Warrior_Enemy_Arena)
            {
                WarriorSave = m_ArenaEnemyWarriors[Para1].Self;
            }
            #endregion
        }
        /// <summary>
        /// Only slot 0 of the player's or the enemy's hero team is captain. Friends and every NPC
        /// kind return false.
        /// </summary>
        public bool IsCaption()
        {
            return (Kind == ECreateRoleKind.Warrior_Self || Kind == ECreateRoleKind.Warrior_Self_Arena || Kind == ECreateRoleKind.Warrior_Enemy || Kind == ECreateRoleKind.Warrior_Enemy_Arena) && Para1 == 0;
        }
        /// <summary>
        /// Writes the slot-0 hero's captain effect into the shared static array for its side.
        /// CreatePlayer, CreateEnemy and the arena creators all create slot 0 first, so later slots
        /// of that side read the filled effect when their attributes are calculated.
        /// </summary>
        public void SetCaptionEffect()
        {
            if (!IsCaption()) return;
            if (Kind == ECreateRoleKind.Warrior_Self || Kind == ECreateRoleKind.Warrior_Self_Arena)
            {
                Data.Inst.m_HeroData[(byte)WarriorSave.npcId].GetCaptainEffect(ref SelfCaptainEffect, WarriorSave.star);
            }
            else if (Kind == ECreateRoleKind.Warrior_Enemy || Kind == ECreateRoleKind.Warrior_Enemy_Arena)
            {
                Data.Inst.m_HeroData[(byte)WarriorSave.npcId].GetCaptainEffect(ref EnemyCaptainEffect, WarriorSave.star);
            }
        }
        #endregion
    }

    /// <summary>
    /// Two effect entries per side. They are shared across all roles created until
    /// ClearCaptionEffects resets them.
    /// </summary>
    static private AttributeEffect[] SelfCaptainEffect = new AttributeEffect[2];
    static private AttributeEffect[] EnemyCaptainEffect = new AttributeEffect[2];

	/// <summary>
	/// Prepares the fallback attribute set once, for use by CalculateAttribute.
	/// </summary>
	public BattleManager_ClientVerify()
	{
        DefaultAttribute.Initial();
	}

	/// <summary>
	/// Coroutine that enters a stage. It waits for the first data phase and the battle scene, then
	/// hands off to ToStagePhase.
	/// </summary>
	public override IEnumerator EnterStageDo(ushort iStageID)
	{
		m_PhaseState = EPhaseState.Loading;

		m_bFirstPhase = true;
		// Setting the id gives the loader its stage. The loop below waits as long as the loader
		// reports LoadingFirstPhase.
		m_StageDataLoader.StageID = iStageID;
		while (m_StageDataLoader.LoadState == StageDataLoader.ELoadState.LoadingFirstPhase)
		{
			yield return null;
		}

		// 需要等待战斗场景加载完
		while(!m_ClientStageLoadFinish)
		{
			yield return null;
		}

		// Keeps CheckAndDoPhaseFinish idle until PlayAnimationFinish has set up the phase.
		m_bPhaseInit = false;

		m_FightSimulator.ToReady();

        // Analytics start event. It pairs with CompleteStage in SendLeaveStage.
        TalkingData.BeginStage(((EStage)m_StageDataLoader.m_NowStageData.m_StageType).ToString(), Text.Get(m_StageDataLoader.m_NowStageData.m_Name), m_StageDataLoader.m_NowStageData.m_HardLevel.ToString());
        // Runs as its own coroutine, so EnterStageDo ends here.
        CoroutineMgr.StartCoroutineEx(ToStagePhase(EStagePhase.Now));
	}

	/// <summary>
	/// Moves to a stage phase. Now spawns the starting roles for the current phase. Next_Success
	/// and Next_Fail either end the stage or load the branch's phase, then delay, place the player
	/// and play the phase change.
	/// </summary>
	private IEnumerator ToStagePhase(EStagePhase iPhase)
	{
		// 获取下一个战斗阶段数据
		if (GUtil.In(iPhase, EStagePhase.Next_Success, EStagePhase.Next_Fail))
		{
			// 如果是失败或胜利跳转，并且下一个阶段为0，通关
			if ((iPhase == EStagePhase.Next_Success && m_StageDataLoader.m_NowStageLogicData.SuccessBranch == 0) ||
				(iPhase == EStagePhase.Next_Fail && m_StageDataLoader.m_NowStageLogicData.FailBranch == 0))
			{
				// A branch of 0 ends the stage as won, whichever branch was taken. Next_Fail only
				// means a branch condition was unmet, not that the player lost.
				LeaveStage(true);
				yield break;
			}
			// 获取新战斗阶段
			yield return CoroutineMgr.StartCoroutineEx(m_StageDataLoader.ToStagePhase(iPhase)).coroutine;
		}
		else if(iPhase == EStagePhase.Now)
		{
			// Heroes, the summoner and opposing players or NPCs come first. Stage NPCs are created
			// later by CreateNpcs in PlayAnimationFinish.
			CreatePlayer();
			CreateSummoner();
			CreateEnemy();

            // A battle with an enemy team counts as player-versus-player for damage; otherwise it
            // counts as versus NPC.
            BattleKind _battleKind = BattleManager.bHaveEnemy ? BattleKind.BK_Player : BattleKind.BK_NPC;
            DamageCalculate.m_BattleKind = (EBattleKind)_battleKind;
			// Resets how many times friend help can be used in this stage.
			m_FightSimulator.FriendHelpTimes = BattleManager.GetFriendHelpMaxTimes();
		}

		// A phase that needs a loading step or has an animation gets a 2-second pause with skills
		// locked.
		if (m_StageDataLoader.bClientNeedLoadingPhase || m_StageDataLoader.m_NowStageLogicData.Animation != 0)
		{
			// DelayEnd makes Update, ReadyToGo and PlayAnimationFinish all ignore calls during the
			// pause.
			m_PhaseState = EPhaseState.DelayEnd;
			UIBattle uibattle = UIs.GetUI<UIBattle>();
			if (uibattle)
				uibattle.m_Skillcdlock = true;
			yield return new WaitForSeconds(2f);
		}


		// Must be set before ChangePhase, because PlayAnimationFinish is ignored in any other
		// state.
		m_PhaseState = EPhaseState.PlayAnimation;
		// 设置战场玩家起始位置
		if(m_StageDataLoader.bClientNeedLoadingPhase)
		{
			// Moves the player to the new phase's start point and prepares the units for the scene
			// change.
			m_FightSimulator.SetPlayerToStartPoint(m_StageDataLoader.m_StartPointPos.vector3, m_StageDataLoader.m_StartPointDir.eulerAngles.y);
			m_FightSimulator.UnitsBeforeChangeSceneDo();
		}

		// Waits for Stage to finish switching to this phase's logic data.
		yield return CoroutineMgr.StartCoroutineEx(Singleton<Stage>.Inst.ChangePhase(m_StageDataLoader.m_NowStageLogicData)).coroutine;

		// With no animation to end, this call takes the place of the animation-finished callback.
		if (m_StageDataLoader.m_NowStageLogicData.Animation == 0)
		{
			PlayAnimationFinish();
		}
	}

	#region BattleManager interface
	/// <summary>
	/// Called when the battle scene has loaded. It is ignored outside Loading, so a late call
	/// cannot release a later stage's wait.
	/// </summary>
	public override void LoadStageFinish()
	{
		if (m_PhaseState != EPhaseState.Loading)
			return;
		m_ClientStageLoadFinish = true;
	}

	/// <summary>
	/// Works in two passes. The first call after a phase change sets up the phase. A later call,
	/// once m_bPhaseInit is true, starts the fight with ReadyToGo(true).
	/// </summary>
	public override void PlayAnimationFinish()
	{
		if (m_PhaseState != EPhaseState.PlayAnimation)
			return;

		// 动画播放结束，切换到指定场景
		if (!m_bPhaseInit)
		{
			// 如果要求需要加载场景，则需点击
			if (m_StageDataLoader.bClientNeedLoadingPhase || m_bFirstPhase)
			{
				// Stays in Ready until outside code calls ReadyToGo.
				m_PhaseState = EPhaseState.Ready;
				m_bFirstPhase = false;
			}
			else
			{
				// Starts at once, clearing state only when an animation was played.
				ReadyToGo(m_StageDataLoader.m_NowStageLogicData.Animation != 0);
			}

            // When this phase's animation id equals SquencerMgr.LastSeqIDSave, the enemy camp is
            // told to disappear.
            if (m_StageDataLoader.m_NowStageLogicData.Animation != 0 && m_StageDataLoader.m_NowStageLogicData.Animation == SquencerMgr.LastSeqIDSave)
            {
                m_FightSimulator.CampRolesDo(ECampRolesDo.Disappear, ERoleCamp.Enemy);
            }

			// CreateNpcs returns true when a General was spawned. If ReadyToGo already set
			// Running, the simulator goes back to ready and the state returns to PlayAnimation, so
			// the next PlayAnimationFinish starts the fight.
			if(CreateNpcs())
			{
				// 需要等待Thread里的资源
				if (m_PhaseState == EPhaseState.Running)
					m_FightSimulator.ToReady();
				m_PhaseState = EPhaseState.PlayAnimation;
			}

			// Marking the phase as set up and then checking at once lets an already-met condition
			// end the phase, for example a clear-field phase with no living enemies.
			m_bPhaseInit = true;
			CheckAndDoPhaseFinish();
		}
		else
		{
			ReadyToGo(true);
		}
	}

	/// <summary>
	/// Only Ready or PlayAnimation can start the fight, so repeated calls while Running are
	/// ignored.
	/// </summary>
	public override void ReadyToGo(bool bClearState = true)
	{
		if ((m_PhaseState != EPhaseState.Ready) && (m_PhaseState != EPhaseState.PlayAnimation))
			return;

		m_PhaseState = EPhaseState.Running;
		m_FightSimulator.ReadyToGo(bClearState);
	}

	/// <summary>
	/// Checks in a fixed order: all player-controlled units dead means a loss, then the success
	/// condition, then the fail condition, then the continue condition. A success or fail
	/// requirement of 0 disables that check, but a continue requirement of 0 always passes.
	/// </summary>
	public override void CheckAndDoPhaseFinish()
	{
		if (!m_bPhaseInit)
			return;

		// 先检查玩家是否都阵亡了
		if (m_FightSimulator.GetPlayerControlLifeNum() == 0)
		{
			LeaveStage(false);
			return;
		}

		// 检查阶段胜利
		if (m_StageDataLoader.m_NowStageLogicData.SucceussRequirement > 0 && CheckConditionSatisfied(m_StageDataLoader.m_NowStageLogicData.SucceussRequirement, m_StageDataLoader.m_NowStageLogicData.SuccessParameter))
		{
			LeaveStage(true);
			return;
		}
		// 检查阶段失败
		if (m_StageDataLoader.m_NowStageLogicData.FailRequirement > 0 && CheckConditionSatisfied(m_StageDataLoader.m_NowStageLogicData.FailRequirement, m_StageDataLoader.m_NowStageLogicData.FailParameter))
		{
			LeaveStage(false);
			return;
		}
		// 检查进入下一阶段
		if (!CheckConditionSatisfied(m_StageDataLoader.m_NowStageLogicData.ContinueRequirement, m_StageDataLoader.m_NowStageLogicData.ContinueParameter))
		{
			return;
		}
		// Cleared before the next phase starts, so calls during the transition return early.
		m_bPhaseInit = false;
		m_FightSimulator.ToReady();

		// 如果有分支条件且该条件未达成，成功跳转至下一阶段
		if (m_StageDataLoader.m_NowStageLogicData.BranchRequirement > 0 && !CheckConditionSatisfied(m_StageDataLoader.m_NowStageLogicData.BranchRequirement, m_StageDataLoader.m_NowStageLogicData.BranceParameter))
		{
			// An unmet branch condition takes the fail branch.
			CoroutineMgr.StartCoroutineEx(ToStagePhase(EStagePhase.Next_Fail));
		}
		else
		{
			// No branch condition, or a met one, takes the success branch.
			CoroutineMgr.StartCoroutineEx(ToStagePhase(EStagePhase.Next_Success));
		}
	}

	/// <summary>
	/// Kind 0 always passes. Kind 1 needs no living enemies. Kind 11 passes when the General is
	/// gone, dead or below _Parameter percent of its max HP. For example, _Parameter 30 with 250 of
	/// 1000 HP gives 0.25 &lt; 0.30, which passes. Any other kind fails.
	/// </summary>
	public override bool CheckConditionSatisfied(byte _Kind, ushort _Parameter)
	{
		switch (_Kind)
		{
			case 0:	// 0(无条件)
				return true;
			case 1:	// 1(清场)
				if (m_FightSimulator.GetCampLiveRoleNum(ERoleCamp.Enemy) == 0)
					return true;
				break;
			case 11:	// 11(主将血量)
				// 没有主将或者主将死了，条件满足
				if (m_General == null || m_General.m_IsDead)
					return true;
				// 检查是否小于
				if ((double)(m_General.m_CurrectHp) / m_General.m_MaxHp < (_Parameter * 0.01))
					return true;
				break;
		}
		return false;
	}

	/// <summary>
	/// Ends the stage once. NotReady returns early, and DelayEnd stops Update and input. The result
	/// is sent, or the first-login fake stage is left, and then Stop tears the battle down.
	/// </summary>
	public override void LeaveStage(bool bSuccess)
	{
        if (m_PhaseState == EPhaseState.NotReady)
			return;

        m_PhaseState = EPhaseState.DelayEnd;

		// 第一次登陆游戏
        if (BattleManager.m_IsInFakeStage)
        {
            CoroutineMgr.StartCoroutineEx(BattleManager.FakeLeaveStage());
        }
		else
		{
			// 发送结束点
            CoroutineMgr.StartCoroutineEx(SendLeaveStage(bSuccess, m_FightSimulator.UnitsInFight()));
		}

		Stop();
	}

	/// <summary>
	/// Resets the loader, the simulator, the counters, the General and the captain effects before
	/// the base cleanup. The NotReady check makes a repeated call do nothing.
	/// </summary>
	public override void Stop()
	{
		if (m_PhaseState == EPhaseState.NotReady)
			return;

		m_StageDataLoader.StageID = 0;
		m_FightSimulator.End();
		m_ClientStageLoadFinish = false;
        NowSelfRoleNum = 0;
        NowEnemyRoleNum = 0;
        m_General = null;

        ClearCaptionEffects();
        base.Stop();
	}

	/// <summary>
	/// Builds the leave packet by stage type and sends it. The same protocol and bytes are also
	/// kept in LeaveStageCommand. A win with units still fighting waits 1 second first.
	/// </summary>
	public IEnumerator SendLeaveStage(bool bSuccess, bool bWaiting)
	{
        BattleManager.LeaveStageCommand.Clear();
		if (bSuccess && bWaiting)
		{
			yield return new WaitForSeconds(1f);
		}
        Packet temp = Packet.GetTemp();
        switch (m_StageDataLoader.m_NowStageData.m_StageType)
        {
            case (byte)EStage.ELite:
                {
                    // Elite stages encode a win as 1 and a loss as 2, and send the same value for
                    // numerical verification.
                    byte _Result = bSuccess ? (byte)1 : (byte)2;
                    temp.Add(_Result);
                    NumericalVerify.SendFightVerifyData(_Result, m_StageDataLoader.m_NowStageData.m_ID);
                }
                                
                break;
            case (byte)EStage.EWorldRandomEvent:
                {
                    ushort _EvendID = UIWorldRandomEventInfo.m_LatestSelectEvent;
                    byte _IsWin = bSuccess ? (byte)1 : (byte)2;
                    temp.Add(_EvendID);
                    temp.Add(_IsWin);
                }

                break;
            case (byte)EStage.Arena:
                {
                    // The arena packet carries the arena index, then 1 for a win or 0 for a loss.
                    // Verification is sent as kind 1 for a win and kind 2 for a loss.
                    temp.Add(BattleManager.m_ArenaIndex);

                    byte _Result = bSuccess ? (byte)1 : (byte)0;
                    temp.Add(_Result);
                    // 竞技场，1表示你赢了，请求挑战结果；0表示对方赢了，客户端需要清空排名信息。
                    byte _VerifyKind = _Result == 1 ? (byte)1 : (byte)2;
                    NumericalVerify.SendFightVerifyData(_VerifyKind, m_StageDataLoader.m_NowStageData.m_ID, BattleManager.m_ArenaIndex);
                }
                break;
            default:
                {
                    // Stage 102 is always reported as a win.
                    if (m_StageDataLoader.m_NowStageData.m_ID == 102)
                        bSuccess = true;
                    byte _Result = bSuccess ? (byte)1 : (byte)2;
                    temp.Add(m_StageDataLoader.m_NowStageData.m_ID);
                    temp.Add(_Result);

                    // Other stages also report the battle lesson flag to the server.
                    Singleton<RookieGuideMgr>.Inst.SendBattleLessonFlagToServer();
                }
                break;
        }
        TalkingData.CompleteStage(((EStage)m_StageDataLoader.m_NowStageData.m_StageType).ToString(), Text.Get(m_StageDataLoader.m_NowStageData.m_Name), m_StageDataLoader.m_NowStageData.m_HardLevel.ToString());

        // LeaveStageCommand was cleared at the start. It now holds the protocol and a copy of the
        // packet bytes being sent.
        BattleManager.LeaveStageCommand.mainKind = m_LeaveProtocol.Main;
        BattleManager.LeaveStageCommand.subKind = m_LeaveProtocol.Sub;
		BattleManager.LeaveStageCommand.packet.Add(temp.GetData(), 0, temp.Length);

        ClientSocket.Send(m_LeaveProtocol.Main, m_LeaveProtocol.Sub, temp, true);
		yield return true;
	}
	#endregion

    #region 创建戦場的英雄角色
    /// <summary>
    /// The player's heroes get ids 1 to 3, the friend gets 4, and arena heroes start at 1001.
    /// Enemies start at 1010, for example enemy slot 2 gives 2 + 1000 + 9 + 1 = 1012. NPC_Stage and
    /// unlisted kinds take a free id from Stage.
    /// </summary>
    private uint GetRoleID(CreateRoleParas iParas)
    {
        switch (iParas.Kind)
        {
            case ECreateRoleKind.Warrior_Self:
                return iParas.Para1 + 1u;
            case ECreateRoleKind.Warrior_Friend:
                return 4u;
            case ECreateRoleKind.Warrior_Enemy:
            case ECreateRoleKind.NPC_Enemy:
                return iParas.Para1 + 1000u + 9u + 1u;
            case ECreateRoleKind.Warrior_Self_Arena:
                return iParas.Para1 + 1000u + 1u;
            case ECreateRoleKind.Warrior_Enemy_Arena:
            case ECreateRoleKind.NPC_Enemy_Arena:
                return iParas.Para1 + 1000u + 9u + 1u;
        }
        
        return Singleton<Stage>.Inst.GetFreeRoleId();
    }

    /// <summary>
    /// Builds the visible role. Force 1 marks the player's side and force 2 the enemy. Heroes take
    /// star and level from their save. A stage NPC is created from its stage parameter, and its
    /// level is raised by Para2, the stage level.
    /// </summary>
    private Appearance GetAppearance(CreateRoleParas iParas)
    {
        Appearance appear;
        switch (iParas.Kind)
        {
            case ECreateRoleKind.Warrior_Self:
            case ECreateRoleKind.Warrior_Self_Arena:
                appear = new Appearance(GetRoleID(iParas), EModelKind.Hero, iParas.WarriorSave.npcId);
                appear.star = iParas.WarriorSave.star;
                appear.level = iParas.WarriorSave.level;
                appear.force = 1;
                break;
            case ECreateRoleKind.Warrior_Enemy:
            case ECreateRoleKind.Warrior_Enemy_Arena:
                appear = new Appearance(GetRoleID(iParas), EModelKind.Hero, iParas.WarriorSave.npcId);
                appear.star = iParas.WarriorSave.star;
                appear.level = iParas.WarriorSave.level;
                appear.force = 2;
                break;
            case ECreateRoleKind.Warrior_Friend:
                // The friend's npcId is narrowed to its low byte, matching the byte key checked in
                // IsValid.
                appear = new Appearance(GetRoleID(iParas), EModelKind.Hero, (ushort)(byte)iParas.WarriorSave.npcId);
                appear.name = Singleton<F_TEAMData>.Inst.m_SelectPlayerName;
                appear.star = iParas.WarriorSave.star;
                appear.level = iParas.WarriorSave.level;
                appear.force = 1;
                appear.TitleStrIndex = 31153;
                break;
            case ECreateRoleKind.NPC_Stage:
                appear = new Appearance(GetRoleID(iParas), (ushort)m_StageDataLoader.m_Npcs[iParas.Para1].parameter);
                appear.level += iParas.Para2;
                break;
            case ECreateRoleKind.NPC_Enemy:
                appear = new Appearance(GetRoleID(iParas), EModelKind.Npc, m_EnemyNPCs[iParas.Para1].DataID);
                appear.level = m_EnemyNPCs[iParas.Para1].Level;
                appear.force = 2;
                break;
            case ECreateRoleKind.NPC_Enemy_Arena:
                appear = new Appearance(GetRoleID(iParas), EModelKind.Npc, m_ArenaEnemyNPCs[iParas.Para1].DataID);
                appear.level = m_ArenaEnemyNPCs[iParas.Para1].Level;
                appear.force = 2;
                break;

            default:
                appear = new Appearance();
                break;
        }

        return appear;
    }

    /// <summary>
    /// Heroes combine their save with captain effects and stage data. Enemy and friend heroes also
    /// use their equipment, relations and guild builds. NPCs read the grow table by GrowID and
    /// level. A null appearance or a missing grow entry falls through to DefaultAttribute, which is
    /// where NPC_Stage data gets its only check.
    /// </summary>
    private void CalculateAttribute(RoleBattleData iRole, CreateRoleParas iParas)
    {
        switch (iParas.Kind)
        {
            case ECreateRoleKind.Warrior_Self:
            case ECreateRoleKind.Warrior_Self_Arena:
                iRole.m_Attr.CalcBattleAttribute(ref iParas.WarriorSave, SelfCaptainEffect, m_StageDataLoader.m_NowStageData);
                return;
            case ECreateRoleKind.Warrior_Enemy:
                iRole.m_Attr.CalcBattleAttribute(ref iParas.WarriorSave, ref m_EnemyWarriorsBag[iParas.Para1], m_EnemyWarriorsRelation[iParas.Para1], EnemyCaptainEffect, m_StageDataLoader.m_NowStageData, m_EnemyGuildBuilds);
                return;
            case ECreateRoleKind.Warrior_Enemy_Arena:
                iRole.m_Attr.CalcBattleAttribute(ref iParas.WarriorSave, ref m_ArenaEnemyWarriors[iParas.Para1].Equips, m_ArenaEnemyWarriors[iParas.Para1].Relation, EnemyCaptainEffect, m_StageDataLoader.m_NowStageData, m_EnemyGuildBuilds);
                return;
            case ECreateRoleKind.Warrior_Friend:
                iRole.m_Attr.CalcBattleAttribute(ref iParas.WarriorSave, ref m_FriendWarriorBag, 0, SelfCaptainEffect, m_StageDataLoader.m_NowStageData, m_FriendGuildBuilds);
                return;
            case ECreateRoleKind.NPC_Stage:
            case ECreateRoleKind.NPC_Enemy:
            case ECreateRoleKind.NPC_Enemy_Arena:
                if (iRole.m_Appearance == null) break;
                if (!Data.Inst.npcGrowData.ContainsKey(iRole.m_Appearance.GrowID) || !Data.Inst.npcGrowData[iRole.m_Appearance.GrowID].ContainsKey(iRole.m_Appearance.level)) break;
                NpcGrowData _NpcGrowData = Data.Inst.npcGrowData[iRole.m_Appearance.GrowID][iRole.m_Appearance.level];
                iRole.m_Attr.CalcBattleAttribute(_NpcGrowData);
                return;
        }
        // 计算属性错误
        iRole.m_Attr = DefaultAttribute;
    }

    /// <summary>
    /// Hero kinds get skills from their save. The last argument is true only for Warrior_Self, not
    /// for arena heroes. NPCs get skills from their appearance, and unlisted kinds get an empty
    /// list.
    /// </summary>
    private void SetSkills(RoleBattleData iRole, CreateRoleParas iParas)
    {
        switch(iParas.Kind)
        {
            case ECreateRoleKind.Warrior_Self:
            case ECreateRoleKind.Warrior_Enemy:
            case ECreateRoleKind.Warrior_Friend:
            case ECreateRoleKind.Warrior_Self_Arena:
            case ECreateRoleKind.Warrior_Enemy_Arena:
                iRole.m_Skills = Extension.GetBattleSkills(iRole.m_Appearance, iParas.WarriorSave, iParas.Kind == ECreateRoleKind.Warrior_Self);
                break;
            case ECreateRoleKind.NPC_Stage:
            case ECreateRoleKind.NPC_Enemy:
            case ECreateRoleKind.NPC_Enemy_Arena:
                iRole.m_Skills = Extension.GetBattleSkills(iRole.m_Appearance);
                break;
            default:
                iRole.m_Skills = new List<SkillSaveData>();
                break;
        }
    }

    /// <summary>
    /// Heroes and enemy NPCs take a formation slot (Para1) around the start point or the enemy
    /// point. Arena slots of 3 and above reuse slot 0's position. The friend is placed by Stage
    /// near the player, using its radius and a point five units ahead. Stage NPCs use their own
    /// stored pose.
    /// </summary>
    private void SetPosAndRot(RoleBattleData iRole, CreateRoleParas iParas)
    {
        switch (iParas.Kind)
        {
            case ECreateRoleKind.Warrior_Self:
                iRole.m_Position = AIManager.GetPosition(m_StageDataLoader.m_StartPointPos.vector3, m_StageDataLoader.m_StartPointDir.eulerAngles.y, iParas.Para1);
                iRole.m_Rotation = m_StageDataLoader.m_StartPointDir;
                break;
            case ECreateRoleKind.Warrior_Enemy:
            case ECreateRoleKind.NPC_Enemy:
                iRole.m_Position = AIManager.GetPosition(m_StageDataLoader.m_EnemyPointPos.vector3, m_StageDataLoader.m_EnemyPointDir.eulerAngles.y, iParas.Para1);
                iRole.m_Rotation = m_StageDataLoader.m_EnemyPointDir;
                break;
            case ECreateRoleKind.Warrior_Friend:
                Vector3 playerPos = Singleton<Stage>.Inst.player.localPosition;
                iRole.m_Position = Singleton<Stage>.Inst.GetPosOfOnesCanStand(playerPos, iRole.m_Appearance.radius, playerPos + Vector3.forward * 5);
                iRole.m_Rotation = m_StageDataLoader.m_StartPointDir;
                break;
            case ECreateRoleKind.NPC_Stage:
                iRole.m_Position = m_StageDataLoader.m_Npcs[iParas.Para1].position.vector3;
                iRole.m_Rotation = m_StageDataLoader.m_Npcs[iParas.Para1].rotation;
                break;
            case ECreateRoleKind.Warrior_Self_Arena:
                iRole.m_Position = AIManager.GetPosition(m_StageDataLoader.m_StartPointPos.vector3, m_StageDataLoader.m_StartPointDir.eulerAngles.y, iParas.Para1 < 3 ? iParas.Para1 : 0);
                iRole.m_Rotation = m_StageDataLoader.m_StartPointDir;
                break;
            case ECreateRoleKind.Warrior_Enemy_Arena:
            case ECreateRoleKind.NPC_Enemy_Arena:
                iRole.m_Position = AIManager.GetPosition(m_StageDataLoader.m_EnemyPointPos.vector3, m_StageDataLoader.m_EnemyPointDir.eulerAngles.y, iParas.Para1 < 3 ? iParas.Para1 : 0);
                iRole.m_Rotation = m_StageDataLoader.m_EnemyPointDir;
                break;
        }
    }

    /// <summary>
    /// Rejected parameters return an empty role that is never added to Stage or the simulator.
    /// Initial fills WarriorSave on this local copy, and the later calls read that copy. The
    /// captain effect is set before attributes are calculated, so slot 0 applies it to itself.
    /// </summary>
    private RoleBattleData CreateRole(CreateRoleParas iCreateRoleParas)
    {
        if (!iCreateRoleParas.Initial()) return new RoleBattleData();

        RoleBattleData role = new RoleBattleData();

        if (iCreateRoleParas.IsCaption())
            iCreateRoleParas.SetCaptionEffect();

        // 获取形象
        role.m_Appearance = GetAppearance(iCreateRoleParas);
        // 计算属性
        CalculateAttribute(role, iCreateRoleParas);

        
        // 给定位置朝向
        SetPosAndRot(role, iCreateRoleParas);

        // 设置技能
        SetSkills(role, iCreateRoleParas);

        // 荣誉战场设置友方阵营自身阵营
        if (iCreateRoleParas.Kind != ECreateRoleKind.Warrior_Self_Arena)
        {
            if (role.m_Appearance.force == 1)
            {
                // 将自己的所有者设置为自已
                // 解决无双武神场对手是怪物的状况下，切换目标会跳过武神。
                role.m_Appearance.ownerId = Singleton<Role>.Inst.roleId;
            }
        }

        // Every role starts at full health, taken from its calculated MaxHp attribute.
        role.m_Appearance.maxHp = role.m_Attr.AdvAttrs[(byte)EAttribute.MaxHp];
        role.m_Appearance.currentHp = role.m_Appearance.maxHp;

        // The role is registered both with Stage for display and with the simulator for combat.
        Singleton<Stage>.Inst.RoleAppear(role);


        m_FightSimulator.AddFightUnit(role);
        return role;
    }
    #endregion


    #region 创建战斗实体
    /// <summary>
    /// Resets both sides' captain effects, so the next stage starts without the last one's
    /// captains.
    /// </summary>
    private void ClearCaptionEffects()
    {
        for (int i = 0; i < SelfCaptainEffect.Length; i++)
        {
            SelfCaptainEffect[i] = default(AttributeEffect);
        }
        for (int i = 0; i < EnemyCaptainEffect.Length; i++)
        {
            EnemyCaptainEffect[i] = default(AttributeEffect);
        }
    }

    /// <summary>
    /// Outside the arena, this creates one hero per team slot. In the arena, each pass creates the
    /// next arena hero up to ArenaSelfRoleNum. For example, with 3 team slots and 5 arena heroes,
    /// slots 0 to 2 appear now and 3 to 4 come later through CreateArenaRole.
    /// </summary>
    private void CreatePlayer()
    {
        for (int i = 0; i < m_MaxTeamMemberNum; i++)
        {
            if (InArena)
                CreateArenaPlayer();
            else
                CreateRole(new CreateRoleParas(ECreateRoleKind.Warrior_Self, (ushort)i, m_StageDataLoader.m_NowStageData.m_StageType));
        }
    }

    /// <summary>
    /// Creates the next arena hero in order and advances the counter.
    /// </summary>
    private void CreateArenaPlayer()
    {
        if (NowSelfRoleNum >= ArenaSelfRoleNum)
            return ;
        CreateRole(new CreateRoleParas(ECreateRoleKind.Warrior_Self_Arena, NowSelfRoleNum, 0));
        NowSelfRoleNum++;
    }

    /// <summary>
    /// Spawns the phase's stage NPCs and records the General. It also picks the enemy with the
    /// highest NpcRank above a starting threshold, keeping the first one on ties. That threshold is
    /// None in the last fight phase and MAX otherwise. The chosen role shows the treasure count. If
    /// none is chosen, the id stays 0 and the ContainsKey check skips it.
    /// </summary>
    private bool CreateNpcs()
    {
        ushort StageLevel = m_StageDataLoader.m_NowStageData.m_StageLevel;
        m_General = null;

        RoleBattleData _CreatedRole;

        ENpcRank leftSprite = m_StageDataLoader.IsNowLastFightPhase() ? ENpcRank.None : ENpcRank.MAX;
        uint leftSpriteId = 0;
        for (int i = 0; i < m_StageDataLoader.m_Npcs.Count; ++i)
        {
            _CreatedRole = CreateRole(new CreateRoleParas(ECreateRoleKind.NPC_Stage, (ushort)i, StageLevel));
            if (_CreatedRole.m_Appearance.NpcRank == ENpcRank.General)
            {
                m_General = m_FightSimulator.GetFightUnit(_CreatedRole.ID);
            }
            // 寻找左脸的怪
            if ((byte)_CreatedRole.m_Appearance.NpcRank > (byte)leftSprite && _CreatedRole.m_Appearance.force == 2/*敌方*/)
            {
                leftSpriteId = _CreatedRole.ID;
                leftSprite = _CreatedRole.m_Appearance.NpcRank;
            }
        }
        // 开的宝箱数 图标给最左边的怪物
        if (Singleton<Stage>.Inst.roles.ContainsKey(leftSpriteId))
        {
            Singleton<Stage>.Inst.roles[leftSpriteId].TreasuresNum = m_TreasureNum;
        }
        return m_General != null;
    }

    /// <summary>
    /// Creates three enemy slots when the stage has an enemy team. Outside the arena, an EnemyKind
    /// other than OtherPlayer or NPC creates nothing.
    /// </summary>
    private void CreateEnemy()
    {
        if (!bHaveEnemy) return;

        for (int i = 0; i < 3; i++)
        {
            if (InArena)
                CreateArenaEnemy();
            else
                switch (EnemyKind)
                {
                    case EEnemyKind.OtherPlayer:
                        CreateRole(new CreateRoleParas(ECreateRoleKind.Warrior_Enemy, (ushort)i));
                        break;
                    case EEnemyKind.NPC:
                        CreateRole(new CreateRoleParas(ECreateRoleKind.NPC_Enemy, (ushort)i));
                        break;
                }
        }
    }

    /// <summary>
    /// Creates the next arena enemy. The counter advances even when EnemyKind matches neither arena
    /// kind.
    /// </summary>
    private void CreateArenaEnemy()
    {
        if (NowEnemyRoleNum >= ArenaEnemyRoleNum)
            return ;
        switch (EnemyKind)
        {
            case EEnemyKind.Arena_OtherPlayer:
                CreateRole(new CreateRoleParas(ECreateRoleKind.Warrior_Enemy_Arena, NowEnemyRoleNum));
                break;
            case EEnemyKind.Arena_NPC:
                CreateRole(new CreateRoleParas(ECreateRoleKind.NPC_Enemy_Arena, NowEnemyRoleNum));
                break;
        }
        NowEnemyRoleNum++;
    }

    /// <summary>
    /// Lets outside code add one arena role at a time for the camp given by iForce, once
    /// CreatePlayer and CreateEnemy have used their slots.
    /// </summary>
    public override void CreateArenaRole(byte iForce)
    {
        if (!InArena) return;
        switch((ERoleCamp)iForce)
        {
            case ERoleCamp.Friend:
                CreateArenaPlayer();
                break;
            case ERoleCamp.Enemy:
                CreateArenaEnemy();
                break;
        }
    }

    /// <summary>
    /// Spawns the friend helper and gives its id to the simulator. An invalid friend returns an
    /// empty role whose default ID is passed on.
    /// </summary>
    public override void CreateFriend()
    {
        if (!bHaveFriend) return;
        RoleBattleData _CreatedRole = CreateRole(new CreateRoleParas(ECreateRoleKind.Warrior_Friend, 0, 0));
        m_FightSimulator.FriendRoleID = _CreatedRole.ID;
    }

	/// <summary>
	/// The first phase builds the summoner as a force-1 unit with 1 HP and no appearance data.
	/// Later phases reuse it, refreshing its skills, clearing cooldowns and setting the
	/// scene-change state. The cooldown is recalculated every time.
	/// </summary>
	private void CreateSummoner()
	{
		if (m_FightSimulator.Summoner == null)
		{
			RoleBattleData iSummonerInfo = new RoleBattleData();
			iSummonerInfo.m_Appearance = new Appearance();
			iSummonerInfo.m_Appearance.force = 1;
		    iSummonerInfo.m_Appearance.maxHp = 1;
            iSummonerInfo.m_Appearance.currentHp = iSummonerInfo.m_Appearance.maxHp;
			iSummonerInfo.m_Skills = GetSummonerSkills();
            iSummonerInfo.m_Attr.Initial();
            m_FightSimulator.Summoner = new FightUnit(iSummonerInfo, m_FightSimulator);
		}
		else
		{
			m_FightSimulator.Summoner.SetSkills(GetSummonerSkills());
			m_FightSimulator.Summoner.ClearCD();
		    m_FightSimulator.Summoner.SetRoleState(ERoleState.ChangeScene, 0);
		}
		m_FightSimulator.SummerSkillCDSecs = GetSummerSkillCDSecs();
	}
    #endregion
    /// <summary>
    /// Actions are accepted only while the fight runs and the phase is set up.
    /// </summary>
    public override void InputRoleAction(RoleAction iAction)
    {
        if (m_PhaseState != EPhaseState.Running || !m_bPhaseInit)
            return;
        m_FightSimulator.InputRoleAction(iAction);
    }

    /// <summary>
    /// Pausing is only possible while Running. It sets the global pause state and pauses the
    /// simulator.
    /// </summary>
    public override void Pause()
	{
		if (m_PhaseState != EPhaseState.Running)
			return;
		Main.SetGamePauseState(true);
		m_FightSimulator.Pause();
	}

	/// <summary>
	/// Mirrors Pause, and is also limited to Running.
	/// </summary>
	public override void UnPause()
	{
		if (m_PhaseState != EPhaseState.Running)
			return;
		Main.SetGamePauseState(false);
		m_FightSimulator.UnPause();
	}

	/// <summary>
	/// Each of the three active slots holds a 1-based scroll index, where 0 means empty. The skill
	/// id counts back from the series' final id by 4 minus the scroll level. For example, level 2
	/// gives the final id minus 2, and level 4 gives the final id.
	/// </summary>
	private List<SkillSaveData> GetSummonerSkills()
	{
		List<SkillSaveData> iSkill = new List<SkillSaveData>();

		for (int i = 0; i < 3; i++)
		{
			int iScrollIndex = Singleton<Role>.Inst.m_MysteryScrollActive[i];
			if (iScrollIndex > 0 && Singleton<Role>.Inst.m_MysteryScrollLevel[iScrollIndex-1] > 0)
			{
				int iSkillID = Consts.MysteryScroll_Series_Final[iScrollIndex - 1] - (4 - Singleton<Role>.Inst.m_MysteryScrollLevel[iScrollIndex-1]);
				iSkill.Add(new SkillSaveData((ushort)iSkillID, 1));
			}
		}
		return iSkill;
	}

	/// <summary>
	/// Starts at 60 seconds and takes off 5 for each collection goal met in order, stopping at the
	/// first goal not met. For example, goals {10, 20, 30} with 25 warriors give 50.
	/// </summary>
	private int GetSummerSkillCDSecs()
	{
		int iCD = 60;
		for (int i = 0; i < Consts.MysteryScroll_CollectGoal.Length; i++)
		{
			if (Singleton<Warrior>.Inst.warriors.Count >= Consts.MysteryScroll_CollectGoal[i])
			{
				iCD -= 5;
			}
			else
			{
				break;
			}
		}
		return iCD;
	}

	/// <summary>
	/// Advances the simulation only while the fight is Running.
	/// </summary>
	public override void Update()
	{
		if (m_PhaseState != EPhaseState.Running)
			return;
		m_FightSimulator.Update();
	}
}
