/*
 * Runs a role's automatic combat: Update calls UpdateAI at most once per updateAIInterval, and
 * only when the stage is in normal play and AI data is loaded. Each tick tries the steps in a
 * fixed priority: a pending manual command, whirlwind chasing, walking home or to the owner, a
 * multi-tick behavior still in NowAICommand, then the AIData behavior list in order, and finally
 * plain movement. Skill use flows through CanUseSkill, FindSkillTarget and either a move into
 * range or a use-skill action. The static targets set is shared scratch space that every target
 * query overwrites. UpdateUnfixedData must run after the role's appearance is set.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary> NPC AI </summary>
public class AIController : MonoBehaviourEx {
	#region combat
	/// <summary>
	/// Result of CanUseSkill; the numeric values index m_CheckMsg, so members and array entries
	/// must stay in the same order.
	/// </summary>
	private enum EUseSkillCheckResult {
		Pass = 0,
		Data,
		CD,
		RoleState,
		CostHP,
		Status,
		MAX,
	}
	
	/// <summary>
	/// Text ids passed to Text.Get for center-screen messages.
	/// </summary>
	private const uint TooFar = 20962u;
	private const uint TooClose = 21048u;
	private const uint HPNotEnough = 20964u;
	private const uint InCD = 20965u;
	/// <summary>
	/// Indexed by (int)EUseSkillCheckResult. A zero entry means no message: for Data nothing
	/// happens, while RoleState and Status queue the skill as a manual command to retry.
	/// </summary>
	private static uint[] m_CheckMsg = new uint[]{
		0u,0u,InCD,0u,HPNotEnough,0u
	};
	
	//ref, for self owner
	public RoleController self;
	/// <summary>
	/// Resolved by UpdateOwner; MoveToOwner and the distance limit in TryToMoveForAttack measure
	/// from it.
	/// </summary>
	public RoleController owner;
	//skill & buff
	private Dictionary<ushort, CastDelay> skillCD;
	/// <summary>
	/// Global cooldown checked for every skill except normal attacks; per-skill cooldowns live in
	/// skillCD.
	/// </summary>
	private CastDelay GCD;
	public bool isTransformed;
	/// <summary>
	/// Hotkey slots; hotkey index n reads element n-1.
	/// </summary>
	public ushort[] settingSkills;
	//AI
	private bool m_ExtraCtrl_Auto = true;
	private EBattle_Auto m_AutoBattle = EBattle_Auto.AtkAndSkill;
	/// <summary>
	/// Pending manual command, consumed by ExecuteManualCommand on the next AI tick.
	/// </summary>
	private ECommandType m_CommandType = ECommandType.None;
	private UnityEngine.Vector3 m_MoveTarget = UnityEngine.Vector3.zero;
	private ushort m_SkillID = 0;
	#endregion
	
	public float updateAITime = 0f;
	/// <summary>
	/// Seconds a started behavior may keep running; added to Time.time to form
	/// NowAICommand.m_StopExecuteTime.
	/// </summary>
	public float TryExecuteDuration = 0f;
	/// <summary>
	/// Overwritten by UpdateUnfixedData; limits chasing, leashing and target searches.
	/// </summary>
	public float maxChaseDistance = 18f;
	private readonly float updateAIInterval = 0.3f;
	/// <summary>
	/// Static, so every controller shares it; AIManager queries and FindSkillTarget overwrite it,
	/// and its contents only hold until the next query.
	/// </summary>
	private static HashSet<uint> targets = new HashSet<uint> ();
	
	///<summary> public api </summary>
	public bool auto {
		get{
			return m_ExtraCtrl_Auto && AutoBattle != EBattle_Auto.None;
		}
		// Turning auto off also drops any behavior still in progress.
		set {
			m_ExtraCtrl_Auto = value;
			if (!m_ExtraCtrl_Auto)
				NowAICommand.Clear();
		}
	}
	
	public EBattle_Auto AutoBattle {
		get { return m_AutoBattle; }
		// Changing the mode re-derives the AI id, which reloads AI data and resets per-AI state.
		set {
			if (m_AutoBattle == value)
				return;
			m_AutoBattle = value;
			UpdateAIID();
		}
	}
	
	/// <summary>
	/// Passing ECommandType.None clears the pending command.
	/// </summary>
	public void InputManualCommand(ECommandType iType, UnityEngine.Vector3 iTargetPos = default(UnityEngine.Vector3), ushort iSkillID = 0) {
		m_CommandType = iType;
		m_MoveTarget = iTargetPos;
		m_SkillID = iSkillID;
	}
	
	/// <summary> hot key index start from 1 </summary>
	public bool UseHotKey(byte hotKeyIndex, bool fromAI = false) {
		// Index 0 uses the role's first skill, 1..settingSkills.Length map to
		// settingSkills[index-1] (index 3 reads settingSkills[2]), and anything larger returns
		// false.
		if (Singleton<RookieGuideMgr>.Inst.IsLockBattleControl)
			return false;
		
		if (settingSkills==null || hotKeyIndex > settingSkills.Length)
			return false;
		
		ushort skillID = hotKeyIndex > 0 ? settingSkills[hotKeyIndex - 1] : self.skills[0].ID;
		return UseSkill(skillID, fromAI);
	}
	
	#region auto battle
	/// <summary>
	/// Reads 0 when no data is loaded. Setting a different id resets per-AI state before loading;
	/// UpdateAI does nothing while m_AIData is null.
	/// </summary>
	public ushort m_AIID {
		get { return m_AIData == null ? (ushort)0 : m_AIData.ID; }
		set {
			if (value == m_AIID)
				return;
			ResetAIData();
			AIManager.TryGetAIData(value, out m_AIData);
		}
	}
	
	private AIData m_AIData = null;
	/// <summary>
	/// Expiry times per behavior CD group; group n is stored at index n-1.
	/// </summary>
	private float[] AICDTimes = null;
	/// <summary>
	/// Taken from appearance.BattleSkills; CastRoleSkill actions use Paras[0] as an index into it.
	/// </summary>
	private ushort[] ActiveSkillIDs = null;
	private bool bEverDoAIBehavior = false;
	private bool bBackToBornPos = false;
	/// <summary>
	/// Zero means no home position, which is the case for roles owned by a player; otherwise a role
	/// more than 50 units away walks back here.
	/// </summary>
	private Vector3 BornPos;
	/// <summary>
	/// Set by the FocusEnemy action; CheckAttackTarget prefers this role for enemy-target skills
	/// while it lives.
	/// </summary>
	private uint FocusEnemyRoleID = 0;

	private int m_MoveWeight;
	public int MoveWeight{
		get{
			// A role that cannot move reports its weight plus 10.
			return self.canMove ? m_MoveWeight : m_MoveWeight + 10;
		}
	}

	private int m_AIGroupID = -1;
	public int AIGroupID{
		get {return m_AIGroupID;}
		// Moves the role from its old AIManager group to the new one; m_AI supplies attack
		// positions and position checks.
		set {
			if (m_AIGroupID == value)
				return;
			
			AIManager.UnregisterAI(self, m_AIGroupID);
			m_AIGroupID = value;
			m_AI = AIManager.RegisterAI(self, m_AIGroupID);
		}
	}
	private AI m_AI;

	/// <summary>
	/// Whirlwind state: current target, steps taken toward it (a new target is picked after 3), and
	/// the next time an update may run.
	/// </summary>
	private uint WhirlwindTargetRoleID = 0;
	private int WhirlwindTargetTimes = 0;
	private float WhirlwindLastUpdateTime = 0;

	/// <summary>
	/// Behavior spanning several ticks. A non-zero m_TargetRoleID means a move toward or away from
	/// that role is still underway, and m_StopExecuteTime is its deadline.
	/// </summary>
	private AICommand NowAICommand = new AICommand();
	private class AICommand {
		public AIBehavior m_AIBehavior = null;
		public uint m_TargetRoleID = 0;
		public float m_StopExecuteTime = 0;
		public bool bExecuting {
			get { return m_AIBehavior != null; }
		}
		public void Clear() {
			m_AIBehavior = null;
			m_TargetRoleID = 0;
			m_StopExecuteTime = 0;
		}
	}
	
	private void Update(){
		// F11 forces an immediate move back to the owner.
		if (Input.GetKeyUp(KeyCode.F11)){
			MoveToOwner();
		}
		UpdateAI();
	}
	
	private void UpdateAI(){
		if (SquencerMgr.IsPlaying)
			return;
		if (Singleton<Stage>.Inst.finished)
			return;
		if (Singleton<Stage>.Inst.state != EStageState.Normal)
			return;
		if (!auto || m_AIData==null)
			return;
		// With the 0.3 second interval, the rest of this method runs at most about three times per
		// second.
		if (Time.time < updateAITime)
			return;
		updateAITime = Time.time + updateAIInterval;
		
		// Nothing can be done when the role can neither move nor use skills, unless its state
		// still allows remove-debuff skills.
		if (!self.canMove && !self.m_CanUseSkill && !self.roleState.CanUseRemoveSkill())
			return;
		
		//manual command
		if (ExecuteManualCommand())
			return;
		
		// Loop-attack state hands movement to whirlwind chasing and skips all behaviors.
		if (self.roleState == ERoleState.LoopAttack){
			UpdateWhirlwind();
			return;
		} else if (bBackToBornPos){
			// While returning home, the AI stays idle until within 1 unit (squared distance below
			// 1).
			if ((this.localPosition - BornPos).sqrMagnitude < 1f)
				bBackToBornPos = false;
			return;
		} else if (BornPos != Vector3.zero){
			if ((this.localPosition - BornPos).sqrMagnitude > Mathf.Pow(50f,2f)){
				BackToBornPos();
				return;
			}
		}

		//2 monster, if target is out of distance, move back
		if (!self.isPlayerControl && self.ownerIsPlayer){
			if ((this.localPosition - owner.localPosition).sqrMagnitude > Mathf.Pow(maxChaseDistance, 2)){
				MoveToOwner();
				return;
			}
		}

		//excute back up task
		if (NowAICommand.bExecuting && TryToDoNowAIBehavior())
			return;
		
		//ai condition
		for (int i=0; i<m_AIData.Behaviors.Length; ++i){
			if (CheckAICondition(m_AIData.Behaviors[i])	&& TryToDoAIBehavior(m_AIData.Behaviors[i]))
				return;
		}
		
		//others
		if (self.isPlayerControl)
			MoveToPhaseGoal();
		else if (self.ownerIsPlayer)
			MoveToOwner();
	}
	
	/// <summary>
	/// Applies only to player-controlled roles. Returning true blocks the AI for this tick, which
	/// happens while a command waits (a move until the role can move, a skill until CanUseSkill
	/// passes), while the player is moving the role, or while the joystick is dragged.
	/// </summary>
	private bool ExecuteManualCommand() {
		if (self.isPlayerControl) {
			if (m_CommandType == ECommandType.Move) {
				if (self.canMove) {
					self.MoveToPosition(m_MoveTarget, true, EMoveSender.Player, null);
					InputManualCommand(ECommandType.None);
				}
				return true;
			} else if (m_CommandType == ECommandType.Skill) {
				//delay using skill until stop to move
				if (CanUseSkill(m_SkillID) == EUseSkillCheckResult.Pass) {
					UseSkill(m_SkillID);
					InputManualCommand(ECommandType.None);
				}
				return true;
			} else if (self.moveSender == EMoveSender.Player) {
				return true;
			} else if (UIJoystick.dragStart) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Checks run in a fixed order, so the first failure decides the reason: data, per-skill CD,
	/// GCD (skipped for normal attacks), HP cost, death, then state and status flags by skill kind.
	/// A cost equal to current HP fails: cost 100 with 100 HP returns CostHP.
	/// </summary>
	private EUseSkillCheckResult CanUseSkill(ushort iSkillID){
		SkillSaveData skillSave;
		if (!self.GetSkillSave(iSkillID, out skillSave) || skillSave.skillData==null || !skillSave.skillData.isActive)
			return EUseSkillCheckResult.Data;
		if (!Singleton<Data>.Inst.m_ActionData.ContainsKey(skillSave.skillData.ActionDataID))
			return EUseSkillCheckResult.Data;
		
		CastDelay skillReadyTime = GetSkillCD (iSkillID);
		if (skillReadyTime != null && !skillReadyTime.complete)
			return EUseSkillCheckResult.CD;
		
		//gcd
		if (!Function.IsNormalAttack(iSkillID)) {
			if (GCD!=null && !GCD.complete)
				return EUseSkillCheckResult.CD;
		}
		
		//cost HP
		if (skillSave.CostHP >= (long)self.appearance.currentHp)
			return EUseSkillCheckResult.CostHP;
		//dead
		if (self.isDead)
			return EUseSkillCheckResult.RoleState;
		
		if (skillSave.skillData.kind == ESkillKind.RemoveDebuff) {
			if (!self.LimitActionStatusFlag.CanUseRemoveSkill())
				return EUseSkillCheckResult.Status;
			if (!self.roleState.CanUseRemoveSkill())
				return EUseSkillCheckResult.RoleState;
		} else if (Function.IsNormalAttack(iSkillID)) {
			if (!self.roleState.CanUseAllSkill())
				return EUseSkillCheckResult.RoleState;
			if (!self.LimitActionStatusFlag.CanUseNormalAttack())
				return EUseSkillCheckResult.Status;
		} else {
			if (!self.roleState.CanUseAllSkill())
				return EUseSkillCheckResult.RoleState;
			if (!self.LimitActionStatusFlag.CanUseAllSkill())
				return EUseSkillCheckResult.Status;
		}
		
		return EUseSkillCheckResult.Pass;
	}
	
	/// <summary>
	/// A call that does not come from the AI cancels any running AI behavior first.
	/// </summary>
	private bool UseSkill(ushort iSkillID, bool fromAI = false) {
		if (!fromAI)
			NowAICommand.Clear();

		EUseSkillCheckResult ret = CanUseSkill(iSkillID);
		if (ret != EUseSkillCheckResult.Pass) {
			if (!fromAI) {
				if (m_CheckMsg[(int)ret] != 0u)
					UIs.AddCenterMessage(Text.Get(m_CheckMsg[(int)ret]), false);
				else if (ret == EUseSkillCheckResult.Data)
					;	//do nothing
				else
					InputManualCommand(ECommandType.Skill, Vector3.zero, iSkillID);
			}
			return false;
		}
		
		SkillSaveData skillSave;
		if (!self.GetSkillSave(iSkillID, out skillSave))
			return false;
		
		RoleController targetRole;
		Vector3 targetPosition;
		if (FindSkillTarget(fromAI, skillSave, out targetRole, out targetPosition)) {
			// When the current spot is invalid relative to the target and a move is started, this
			// reports success without casting; a later tick retries the cast.
			if (!m_AI.IsPosValidRelative(self, self.position, targetRole) && TryToMoveForAttack(targetRole, skillSave.minRange, skillSave.maxRange, true))
				return true;

			self.CheckAndStopMove();
			
			if (UIDebug.battleLog) {
				D.LogWarning("Send Use Skill Role["+this.self.roleId+"] SkillID["+iSkillID+"] "+(skillSave.skillData.targetIsRole ? "Target Role["+targetRole.roleId+"]" : "Target Position["+targetPosition.x.ToString("#0.00") + ", " +
					targetPosition.y.ToString("#0.00") + ", " +
					targetPosition.z.ToString("#0.00")+"]"));
			}
			
			ActionParas actionParas = new ActionParas(targetPosition, iSkillID, targetRole);
			RoleAction_UseSkill.Inst.AskToDo(self, ref actionParas, ProtocolIndex.UseSkill);
				
			// Zeroing the target id tells TryToDoAIBehavior and TryToDoNowAIBehavior that the cast
			// was sent and the behavior is complete.
			if (NowAICommand.bExecuting)
				NowAICommand.m_TargetRoleID = 0;
			return true;
		} else if (fromAI && targetRole != null) {
			return TryToMoveForAttack(targetRole, skillSave.minRange, skillSave.maxRange, false);
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Returns true when a move was issued or, during the guide's battle-only phase, when a special
	/// lesson continues for a non-normal-rank role without moving. A true result with a recorded
	/// target keeps the AI command alive.
	/// </summary>
	private bool TryToMoveForAttack(RoleController iTarget, float iMinDis, float iMaxDis, bool bInRange) {
		if (Singleton<RookieGuideMgr>.Inst.IsOnlyJustInBattle) {
			if (Singleton<RookieGuideMgr>.Inst.IsCompleteLesson(35))
				Singleton<RookieGuideMgr>.Inst.IsOnlyJustInBattle = false;
			else if (self.m_NpcRank != ENpcRank.Normal && Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.BattleMystery_01_Illustration)) {
				Singleton<RookieGuideMgr>.Inst.IsOnlyJustInBattle = false;
				return true;
			}
		}
		
		Vector3 targetPos = m_AI.GetAttackPosition(self, iTarget, iMinDis, iMaxDis, bInRange);
		if (bInRange) {
			//target position is too close, do nothing
			if (( targetPos - this.position).sqrMagnitude < 0.2f)
				return false;
		}
		if (targetPos != self.position) {
			// The destination must lie within maxChaseDistance of the owner, or of the role itself
			// when there is no owner.
			if ((targetPos - (this.owner != null ? this.owner.position : this.self.position)).sqrMagnitude <= Mathf.Pow(maxChaseDistance, 2)) {
				self.MoveToPosition(targetPos, true, EMoveSender.AI);
				if (NowAICommand.bExecuting)
					NowAICommand.m_TargetRoleID = iTarget.roleId;
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Candidates are either the running command's locked target or a fresh alternate-target query.
	/// For the AI, only an in-range result succeeds. For manual use, role-target skills need range,
	/// and only the local player sees the distance message. Position-target skills succeed whenever
	/// a role was found.
	/// </summary>
	private bool FindSkillTarget(bool fromAI, SkillSaveData iSkillSave, out RoleController targetRole, out Vector3 targetPosition) {
		targetRole = null;
		targetPosition = Vector3.zero;
		if (NowAICommand.bExecuting && NowAICommand.m_TargetRoleID != 0) {
			targets.Clear();
			targets.Add(NowAICommand.m_TargetRoleID);
		} else {
			TryGetSkillTarget(ref targets, iSkillSave.skillData.TargetRoleKind, fromAI);
		}
		EDistanceTip distanceTip = AIManager.GetSkillMainTarget(self, iSkillSave, targets, out targetRole, out targetPosition, fromAI);
		if (targetRole == null) {
			return false;
		} else if (fromAI) {
			return distanceTip == EDistanceTip.InRange;
		} else if (iSkillSave.skillData.targetIsRole) {
			if (distanceTip == EDistanceTip.InRange)
				return true;
			else {
				if (self == Singleton<Stage>.Inst.player) {
					if (distanceTip == EDistanceTip.TooFar)
						UIs.AddCenterMessage(Text.Get(TooFar), false);
					else if (distanceTip == EDistanceTip.TooClose)
						UIs.AddCenterMessage(Text.Get(TooClose), false);
				}
				return false;
			}
		} else
			return true;
	}
	
	private void TryGetSkillTarget(ref HashSet<uint> targets, ESkillTarget iTargetRoleKind, bool fromAI) {
		AIManager.GetAlternateTargets(self, iTargetRoleKind, ref targets, fromAI);
	}
	
	/// <summary>
	/// The role's slot is the number of team members enumerated before it. Slots 0 and 1 stand 3
	/// units out at 150 and 210 degrees; later slots stand behind the owner, slot 2 at 3 units and
	/// slot 3 at 5. No new move is issued when the current destination is already within 0.2 units.
	/// </summary>
	private void MoveToOwner() {
		if (owner == null)
			return;
		
		HashSet<uint> teamList = Singleton<Stage>.Inst.GetRoleIdByOwnerId(self.ownerId);
		int index = 0;
		if (teamList != null) {
			foreach (uint iter in teamList) {
				if (iter != self.roleId)
					index++;
				else
					break;
			}
		}
		
		Vector3 NewTargetPosition;
		if (index < 2)
			NewTargetPosition = GetRolePosition(owner, 150 + 60 * index, 3f);
		else
			NewTargetPosition = GetRolePosition(owner, 180, 3 + (index - 2) * 2);
		
		if ((self.currentTargetPosition - NewTargetPosition).sqrMagnitude < 0.2f * 0.2f)
			return;
		
		self.MoveToPosition(NewTargetPosition, true, EMoveSender.AI);
	}

	private void MoveToPhaseGoal() {
		// Player-controlled roles with nothing else to do walk to the goal object of the current
		// phase.
		PlantObjectController goal = Singleton<Stage>.Inst.GetPlantObject(Singleton<Stage>.Inst.phase, EPlantObject.Goal);
		if (goal == null)
			return;
		
		self.MoveToPosition(goal.transform.position, true, EMoveSender.AI);
	}
	
	/// <summary>
	/// The angle is relative to the target's facing. Facing y = 0 with angle 180 gives 90 degrees
	/// and an offset of (0, 0, -1) times distance, which is behind the target along -z.
	/// </summary>
	private Vector3 GetRolePosition(RoleController targetRole, float angle, float distance) {
		Vector3 pos = targetRole.position;
		angle = (targetRole.angle.y - 90) + angle;
		return pos + new Vector3(Mathf.Cos (angle * Mathf.Deg2Rad), 0, -Mathf.Sin (angle * Mathf.Deg2Rad)) * distance;
	}
	
	/// <summary>
	/// cdTime is scaled by 0.001, so 1500 becomes a 1.5 delay; any existing entry is replaced.
	/// </summary>
	public void SetSkillCD(ushort skillId, uint cdTime) {
		if (skillCD == null)
			skillCD = new Dictionary<ushort, CastDelay>();
		if (!skillCD.ContainsKey(skillId))
			skillCD.Add(skillId, new CastDelay(0.001f * cdTime));
		else
			skillCD[skillId] = new CastDelay(0.001f * cdTime);
	}
	
	public CastDelay GetSkillCD(ushort skillId) {
		if (skillCD != null && skillCD.ContainsKey(skillId))
			return skillCD[skillId];
		return null;
	}
	
	public void ClearAllCD() {
	}
	
	public void SetGCD(float cdTime) {
		GCD = new CastDelay(cdTime);
	}
	
	public CastDelay GetGCD() {
		return GCD;
	}
	
	/// <summary>
	/// Setting m_AIID runs ResetAIData only when the id changes, and that sets m_ExtraCtrl_Auto
	/// back to true. m_AIGroupID is written to the field directly, so no AIManager unregister or
	/// register happens.
	/// </summary>
	public void Clear() {
		auto = false;
		InputManualCommand(ECommandType.None);
		ClearAllCD();
		
		//ai data
		m_AIID = 0;
		m_AIGroupID = 0;
	}
	
	/// <summary>
	/// Clears per-AI state for newly loaded AI data. BornPos is recorded only for roles not owned
	/// by a player.
	/// </summary>
	private void ResetAIData() {
		m_ExtraCtrl_Auto = true;
		NowAICommand.Clear();
		if (AICDTimes == null)
			AICDTimes = new float[10];
		else
			System.Array.Clear(AICDTimes, 0, AICDTimes.Length);
		
		if (self != null && self.appearance != null)
			ActiveSkillIDs = self.appearance.BattleSkills;
		else
			ActiveSkillIDs = null;
		
		bEverDoAIBehavior = false;
		bBackToBornPos = false;
		BornPos = self.ownerIsPlayer ? Vector3.zero : self.transform.localPosition;
		FocusEnemyRoleID = 0;
	}
	
	/// <summary>
	/// Each group query refills the shared targets set. ManyEnemy needs at least Paras[1] enemies
	/// within Paras[0] units. HP rates use percent: HPRate_Self with 30 and 60 passes for HP ratios
	/// from 0.3 to 0.6 inclusive, and HPRate_Friend passes if any friend is at or below Paras[0]
	/// percent. Unknown kinds fail.
	/// </summary>
	private bool CheckAICondition(AICondition iCondition){
		int temp;
		double d;
		HeroData heroData;
		UnityEngine.Vector3 distance;
		switch (iCondition.CondKind){
		case EAIConditionKind.None:
			return true;
		case EAIConditionKind.FirstAction:
			return !bEverDoAIBehavior;
		case EAIConditionKind.ManyEnemy:
			AIManager.GetAlternateTargets(self, ESkillTarget.Enemy, ref targets, true);
			if (targets.Count < iCondition.Paras[1])
				return false;
			temp = 0;
			foreach(var item in targets){
				distance = Singleton<Stage>.Inst.roles[item].position - self.position;
				if (distance.sqrMagnitude <= System.Math.Pow(iCondition.Paras[0], 2))
					temp++;
			}
			return temp >= iCondition.Paras[1];
		case EAIConditionKind.HPRate_Self:
			d = (double)self.CurrentHP / self.maxHp;
			return iCondition.Paras[0] * 0.01 <= d && d <= iCondition.Paras[1] * 0.01;
		case EAIConditionKind.HPRate_Friend:
			AIManager.GetAlternateTargets(self, ESkillTarget.Friend, ref targets, true);
			foreach(var item in targets){
				if ((double)Singleton<Stage>.Inst.roles[item].CurrentHP / Singleton<Stage>.Inst.roles[item].maxHp <= iCondition.Paras[0] * 0.01)
					return true;
			}
			return false;
		case EAIConditionKind.Status_Self:
			return self.status.Contains(iCondition.Paras[0]);
		case EAIConditionKind.Statis_Friend:
			AIManager.GetAlternateTargets(self, ESkillTarget.Friend, ref targets, true);
			foreach(var item in targets){
				if (Singleton<Stage>.Inst.roles[item].status.Contains(iCondition.Paras[0]))
					return true;
			}
			return false;
		case EAIConditionKind.HasFeatureHero:
			AIManager.GetAlternateTargets(self, ESkillTarget.Friend, ref targets, true);
			foreach(var item in targets){
				heroData = Singleton<Stage>.Inst.roles[item].appearance.characterData as HeroData;
				if (heroData != null && heroData.Feature == (EFeature)iCondition.Paras[0])
					return true;
			}
			return false;
		default:
			return false;
		}
	}
	
	/// <summary>
	/// A behavior is blocked while its CD group has not expired. A Probability p below 100 passes
	/// when a roll from 1 to 100 is at most p, so 30 gives a 30% chance. Every condition slot must
	/// pass, and None slots pass.
	/// </summary>
	private bool CheckAICondition(AIBehavior iBehavior) {
		if (iBehavior.CDGroup != 0 && iBehavior.CDGroup < AICDTimes.Length && AICDTimes[iBehavior.CDGroup - 1] >= Time.time)
				return false;
		
		if (iBehavior.Probability < 100 && iBehavior.Probability < Random.Range(1, 101))
			return false;
		
		for(int i = 0; i < Consts.AI_Cond_Max_Num; ++i) {
			if (!CheckAICondition(iBehavior.Conds[i]))
				return false;
		}
		return true;
	}
	
	private bool TryToDoAIBehavior(AIBehavior iBehavior) {
		switch(iBehavior.Action.ActionKind) {
		case EAIActionKind.CastRoleSkill:
			// Paras[0] selects the skill from ActiveSkillIDs; the skill must be usable and have a
			// target near enough.
			if (iBehavior.Action.Paras[0] >= ActiveSkillIDs.Length || CanUseSkill(ActiveSkillIDs[iBehavior.Action.Paras[0]]) != EUseSkillCheckResult.Pass)
				return false;
			if (CheckAttackTarget(ActiveSkillIDs[iBehavior.Action.Paras[0]])) {
				// Stored before UseSkill so that UseSkill and TryToMoveForAttack can record the
				// target on it.
				NowAICommand.m_AIBehavior = iBehavior;
				if (!UseSkill(ActiveSkillIDs[iBehavior.Action.Paras[0]], true)) {
					NowAICommand.Clear();
					return false;
				}
				// A remaining target id means UseSkill only moved toward the target, so the
				// behavior stays active until the deadline; otherwise the cast was sent and the
				// behavior completes below.
				if (NowAICommand.m_TargetRoleID != 0) {
					NowAICommand.m_StopExecuteTime = Time.time + TryExecuteDuration;
					return true;
				}
			} else
				return false;
			break;
		case EAIActionKind.FallBack:
			AIManager.GetAlternateTargets(self, ESkillTarget.Enemy, ref targets, true);
			RoleController targetRole = null;
			float distance = float.MaxValue;
			float temp;
			foreach(var item in targets) {
				temp = (self.position - Singleton<Stage>.Inst.roles[item].position).sqrMagnitude;
				if (temp < distance) {
					targetRole = Singleton<Stage>.Inst.roles[item];
					distance = temp;
				}
			}
			// Falls back only from the nearest enemy, and only if it is within maxChaseDistance.
			if (targetRole == null || distance > Mathf.Pow(maxChaseDistance, 2))
				return false;
			
			// Moves Paras[0] units directly away from that enemy, adjusted to a standable point.
			Vector3 position = self.position + (self.position - targetRole.position).normalized * iBehavior.Action.Paras[0];
			position = Singleton<Stage>.Inst.GetPosOfOnesCanStand(self.position, self.radius, position);
			self.MoveToPosition(position, true, EMoveSender.AI);
			NowAICommand.m_AIBehavior = iBehavior;
			NowAICommand.m_TargetRoleID = targetRole.roleId;
			NowAICommand.m_StopExecuteTime = Time.time + TryExecuteDuration;
			return true;
		case EAIActionKind.FocusEnemy:
			// An existing focus that is alive and has the requested npc id is kept; returning
			// false lets later behaviors run.
			if (Singleton<Stage>.Inst.roles.ContainsKey(FocusEnemyRoleID) && !Singleton<Stage>.Inst.roles[FocusEnemyRoleID].isDead && Singleton<Stage>.Inst.roles[FocusEnemyRoleID].npcId == iBehavior.Action.Paras[0])
				return false;
				
			FocusEnemyRoleID = 0;
			if (Singleton<Stage>.Inst.rolesNpcId.ContainsKey(iBehavior.Action.Paras[0])) {
				// Focuses on the first living role with that npc id.
				foreach(var item in Singleton<Stage>.Inst.rolesNpcId[iBehavior.Action.Paras[0]]) {
					if (Singleton<Stage>.Inst.roles[item].isDead)
						continue;
					else {
						FocusEnemyRoleID = item;
						break;
					}
				}
			}
			if (FocusEnemyRoleID == 0)
				return false;
			break;
		default:
			return false;
		}
		
		AfterDoAIBehavior(iBehavior);
		return true;
	}
	
	private bool TryToDoNowAIBehavior() {
		// Past the deadline, the behavior is dropped and normal selection resumes.
		if (NowAICommand.m_StopExecuteTime < Time.time) {
			NowAICommand.Clear();
			return false;
		}
		
		switch (NowAICommand.m_AIBehavior.Action.ActionKind) {
		case EAIActionKind.CastRoleSkill:
			// Returns false without clearing, so the command survives while skills are blocked.
			if (!self.m_CanUseSkill)
				return false;
			if (!Singleton<Stage>.Inst.roles.ContainsKey(NowAICommand.m_TargetRoleID) || Singleton<Stage>.Inst.roles[NowAICommand.m_TargetRoleID].isDead) {
				NowAICommand.Clear();
				return false;
			}
			// Retries the stored skill; UseSkill zeroes the target id once the cast is sent.
			UseSkill(ActiveSkillIDs[NowAICommand.m_AIBehavior.Action.Paras[0]], true);
			if (NowAICommand.m_TargetRoleID != 0)
				return true;
			break;
		case EAIActionKind.FallBack:
			// Fallback stays active until the deadline or until StopMoveCommand ends it.
			if (NowAICommand.m_TargetRoleID != 0)
				return true;
			return false;
		default:
			return false;
		}
		
		AfterDoAIBehavior(NowAICommand.m_AIBehavior);
		return true;
	}
	
	/// <summary>
	/// Marks that a behavior has run (for FirstAction) and starts its CD group: CDTime is in tenths
	/// of a second, so 50 gives 5 seconds.
	/// </summary>
	private void AfterDoAIBehavior(AIBehavior iBehavior) {
		if (UIDebug.battleLog)
			D.Log(this.NowAICommand.m_AIBehavior);
		bEverDoAIBehavior = true;
		if (iBehavior.CDGroup != 0 && iBehavior.CDGroup < AICDTimes.Length)
			AICDTimes[iBehavior.CDGroup - 1] = Time.time + iBehavior.CDTime * 0.1f;
		NowAICommand.Clear();
	}
	
	/// <summary>
	/// A live focus enemy becomes the locked target for enemy-target skills. Otherwise the check
	/// passes if any attackable role in the force query lies within maxChaseDistance, without
	/// locking a target.
	/// </summary>
	private bool CheckAttackTarget(ushort iSkillID) {
		if (NowAICommand.m_TargetRoleID != 0)
			D.LogWarning("WHY CHECK ATTACK TARGET, BUT TARGET ROLE ID NOT 0 ???");
		
		SkillSaveData skillData;
		if (FocusEnemyRoleID != 0 && Singleton<Stage>.Inst.roles.ContainsKey(FocusEnemyRoleID) && !Singleton<Stage>.Inst.roles[FocusEnemyRoleID].isDead && (self.GetSkillSave(iSkillID, out skillData) && skillData.skillData.TargetRoleKind == ESkillTarget.Enemy)) {
			NowAICommand.m_TargetRoleID = FocusEnemyRoleID;
			return true;
		} else if (NowAICommand.m_TargetRoleID == 0) {
			HashSet<uint> roleList = Singleton<Stage>.Inst.GetRoleIdByForceId(self.force, true);
			if (roleList == null)
				return false;
			foreach(uint roleId in roleList) {
				if (!Singleton<Stage>.Inst.roles[roleId].roleState.CanBeAttack())
					continue;

				float distance;
				Vector3 delta = Singleton<Stage>.Inst.roles[roleId].position - (self.position);
				distance = delta.sqrMagnitude;
				if (distance <= Mathf.Pow(maxChaseDistance, 2))
					return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Does nothing when BornPos is zero.
	/// </summary>
	private void BackToBornPos() {
		if (BornPos != Vector3.zero) {
			bBackToBornPos = true;
			self.MoveToPosition(BornPos, true, EMoveSender.AI);
			NowAICommand.Clear();
		}
	}
	
	/// <summary>
	/// Ends a running FallBack behavior and starts its CD.
	/// </summary>
	public void StopMoveCommand() {
		if (NowAICommand.bExecuting && NowAICommand.m_AIBehavior.Action.ActionKind == EAIActionKind.FallBack) {
			AfterDoAIBehavior(NowAICommand.m_AIBehavior);
		}
	}
	
	///<summary> if iType change need call this </summary>
	public void UpdateOwner() {
		// Ownership by the local player's role id maps to the stage player; an unknown owner id
		// leaves owner null.
		if (self.ownerId == Singleton<Role>.Inst.roleId)
	        owner = Singleton<Stage>.Inst.player;
		else
	        owner = Singleton<Stage>.Inst.roles.ContainsKey(self.ownerId) ? Singleton<Stage>.Inst.roles[self.ownerId] : null;
	}
	
	///<summary> these initialization method must be run after appearance setting </summary>
	public void UpdateUnfixedData() {
		InputManualCommand(ECommandType.None);
		UpdateOwner();

		if(this.self.appearance.m_ModelKind == ERoleModelKind.Player)
			maxChaseDistance = Singleton<Data>.Inst.stageData[Singleton<Stage>.Inst.stageId].m_MaxDistantOfClose * (self.isPlayerControl || self.force != 1 ? 1 : 0.6f);
		else if (Singleton<Data>.Inst.npcData.ContainsKey(self.npcId))
			maxChaseDistance = Singleton<Data>.Inst.npcData[self.npcId].chaseDistance;
		
		m_MoveWeight = AIManager.GetMoveWeight(self);
	}

	public void UpdateAIID(){
		// AtkAndSkill uses the appearance's AI id and falls back to the same fixed id as Atk_Only
		// when no appearance is available.
		switch (AutoBattle){
			case EBattle_Auto.None:
				m_AIID = 0;
				break;
			case EBattle_Auto.Atk_Only:
				m_AIID = 101;
				break;
			case EBattle_Auto.AtkAndSkill:
				if (self != null && self.appearance != null)
					m_AIID = self.appearance.AIID;
				else
					m_AIID = 101;
				break;
		}
	}

	public uint ChargeTargetRoleID {
		get;
		set;
	}
	/// <summary>
	/// Ends a charge at contact distance. If the last segment is shorter than the two radii
	/// combined, its endpoint is dropped. Otherwise the endpoint is pulled back by that sum: a
	/// 10-unit segment with radii 0.5 and 1 becomes 8.5 units, then adjusted to a standable point.
	/// </summary>
	public void UpdateRushTargetPos(ref List<UnityEngine.Vector3> iPaths){
		if (iPaths == null || iPaths.Count == 0) {
			self.StopMove();
			return;
		}

		RoleController target = null;
		if (!Singleton<Stage>.Inst.roles.TryGetValue(ChargeTargetRoleID, out target))
			return;
		UnityEngine.Vector3 rushVector = iPaths[iPaths.Count - 1];
		UnityEngine.Vector3 virtualTarget = (iPaths.Count > 1 ?  iPaths[iPaths.Count - 2] : this.self.position);
		if ((rushVector - virtualTarget).sqrMagnitude < System.Math.Pow(this.self.radius + target.radius, 2)){
			iPaths.RemoveAt(iPaths.Count - 1);
			if (iPaths.Count == 0)
				this.self.StopMove();
			return;
		}
		float distance = (float)((rushVector - virtualTarget).magnitude - (this.self.radius + target.radius));
		iPaths[iPaths.Count - 1] = Singleton<Stage>.Inst.GetPosOfOnesCanStand(virtualTarget, self.radius, virtualTarget + (rushVector - virtualTarget).normalized * distance);
	}
	
	/// <summary>
	/// Runs at most every 0.5 seconds. A new target is picked after 3 steps or when the current one
	/// is gone or dead. Each step moves to where the two roles' radii would touch.
	/// </summary>
	private void UpdateWhirlwind() {
		if (Time.time <= WhirlwindLastUpdateTime)
			return;
		
		WhirlwindLastUpdateTime = Time.time + 0.5f;
		if (WhirlwindTargetTimes >= 3 || WhirlwindTargetRoleID == 0 || !Singleton<Stage>.Inst.roles.ContainsKey(WhirlwindTargetRoleID) || Singleton<Stage>.Inst.roles[WhirlwindTargetRoleID].isDead) {
			WhirlwindTargetTimes = 0;
			if (!SetWhirlwindTarget())
				return;
		}

		WhirlwindTargetTimes ++;
		Vector3 targetPos = self.position + (Singleton<Stage>.Inst.roles[WhirlwindTargetRoleID].position - self.position).normalized * ((self.position - Singleton<Stage>.Inst.roles[WhirlwindTargetRoleID].position).magnitude - (self.radius + Singleton<Stage>.Inst.roles[WhirlwindTargetRoleID].radius));
		self.MoveToPosition(targetPos, true, EMoveSender.AI);
	}
	
	/// <summary>
	/// Picks the nearest enemy, or returns false when there is none.
	/// </summary>
	private bool SetWhirlwindTarget() {
		WhirlwindTargetRoleID = 0;
		AIManager.GetAlternateTargets(self, ESkillTarget.Enemy, ref targets, true);
		if (targets.Count == 0)
			return false;
		
		float targetDistance = float.MaxValue;
		float distance;
		foreach(var item in targets) {
			distance = (this.position - Singleton<Stage>.Inst.roles[item].position).sqrMagnitude;
			if (distance < targetDistance) {
				WhirlwindTargetRoleID = item;
				targetDistance = distance;
			}
		}
		return true;
	}
	#endregion
}
