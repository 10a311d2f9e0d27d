/*
 * Runs the battle logic for one combatant: a timed action-state machine, movement requests, skill
 * casting with cooldowns, damage intake, and the statuses held on the unit (buffs, debuffs, damage
 * over time). FightSimulator owns the units and calls Update once per frame. An attack stores
 * absolute Time.time stamps, and Update compares them with the clock to fire Hit, delayed lunges
 * and state changes; Hit hands the unit back to the simulator for damage calculation, which
 * reaches targets through BeAttack. Statuses live in one dictionary keyed by group plus per-kind
 * sets, and each add or remove recomputes derived data such as attributes, flags, absorb rates and
 * vampire rate. TimeDelay shifts every stored timestamp so that a pause does not expire timers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Visuals and animation go through the RoleController that Role looks up on the Stage by role ID,
/// and several paths skip their work when that controller is missing.
/// </summary>
public class FightUnit {
    /// <summary>
    /// Seconds between the periodic forced-behaviour check (ForceDo) and the HP-rate trigger check
    /// in Update.
    /// </summary>
    private const float SpecUpdateInterval = 0.5f;
    private FightSimulator m_FightMgr = null;
    //Role Data
    private RoleBattleData m_RoleData = null;
    /// <summary>
    /// Absolute Time.time at which each skill slot's cooldown ends, indexed by position in
    /// m_Skills; 0 or a past time means ready.
    /// </summary>
    private float[] m_SkillCDTimes = new float[6];
    /// <summary>
    /// Highest absorb rate per hurt kind, on a 10000 scale, rebuilt by UpdateAbsorbRates; slot 0 is
    /// added to every damage type in GetAbsorbRate.
    /// </summary>
    private int[] m_AbsorbRates = new int[8];

    /// <summary>
    /// Current state of the action state machine; Dead is terminal because SetRoleState refuses
    /// every change once it is reached.
    /// </summary>
    private ERoleState m_ActionState;
    /// <summary>
    /// State to enter when ActionStateEndTime passes, applied by ToNextRoleState.
    /// </summary>
    private ERoleState m_NextActionState;
    //动作表演剩余时间
    private float ActionStateEndTime = 0f;
    /// <summary>
    /// Backing field for m_bMoving; write it only through the property so that stopping also clears
    /// the move target and restores speed.
    /// </summary>
    private bool bMoving = false;

    /// <summary>
    /// Time.time of the last periodic check, compared against SpecUpdateInterval.
    /// </summary>
    private float LastSpecUpdateTime = 0f;

    //Move
    private MoveParas m_MoveParas;
    /// <summary>
    /// Scratch move request that is filled in and then either sent at once or held until
    /// m_AttackTime.MoveBegin; it is reset to a new MoveParas after each use so stale targets are
    /// not replayed.
    /// </summary>
    private MoveParas m_SaveMoveParas;
    /// <summary>
    /// Walk speed in world units; appearance moveSpeed is stored 100 times larger, e.g. 350 becomes
    /// 3.5, and the Role receives the value multiplied back by 100.
    /// </summary>
    public readonly float m_WalkMoveSpeed;

    //Attack
    private AttackParas m_ActiveAttackParas = new AttackParas();
    /// <summary>
    /// Skill record used by active attacks; for normal attacks it is a freshly built level-1
    /// record, not an entry of m_Skills.
    /// </summary>
    private SkillSaveData m_AttackSkill;
    /// <summary>
    /// Attack parameters used only while m_AttackOrigin is Trigger, so a triggered skill does not
    /// overwrite the active attack's target.
    /// </summary>
    private AttackParas m_TriggerAttackParas = new AttackParas();
    /// <summary>
    /// Selects which parameters and skill m_AttackParas and AttackSkill expose; TriggerSkill flips
    /// it to Trigger only for the duration of its hit calculation.
    /// </summary>
    private EAttackOrigin m_AttackOrigin = EAttackOrigin.Active;
    /// <summary>
    /// Absolute times of the pending hit, the end of the action and the delayed lunge start; 0
    /// means not pending.
    /// </summary>
    private AttackTime m_AttackTime = new AttackTime();
    /// <summary>
    /// End of the combo window: a normal attack started before this time continues the combo chain,
    /// one started later restarts it.
    /// </summary>
    private float m_LastNormalAttackTime = 0f; //上一次普通攻击入Action的时间
    /// <summary>
    /// Skill ID of the previous combo step, 0 when no combo is active.
    /// </summary>
    private ushort m_LastNormalAttackID = 0;
    /// <summary>
    /// Absolute end of the global cooldown that blocks non-normal active skills.
    /// </summary>
    private float m_GCDTime = 0f;

    //Skill
    private int m_TriggerSkillIndex = -1;

    /// <summary>
    /// True while a RoleStatus (suction, dizzy, knockback by status) is applied; cleared in
    /// DeleteRoleStatus.
    /// </summary>
    private bool m_IsInRoleStatus = false;

    //Charge
    private float m_UpdateChargeTargetPosTime = 0f;//上次更新冲锋目标点的时间
    /// <summary>
    /// Action length in milliseconds of the charge skill, kept for the strike played by RushFinish.
    /// </summary>
    private ushort ChargeActionTime = 0;
    /// <summary>
    /// Number of path updates in the current charge; UpdateRushPath stops the role after 10.
    /// </summary>
    private int m_UpdateChargeTimes = 0;

    //Loop
    private float m_LoopAttackHitTime = 0f;
    /// <summary>
    /// Absolute end of the loop-attack hit schedule; the hit time is cleared once it would pass
    /// this.
    /// </summary>
    private float m_LoopAttackEndTime = 0f;

    //StaticFlag
    private BitSingleFlag m_LimitActionStatusFlag;
    /// <summary>
    /// Strongest Vampire special-status value, kept in sync by AddSpecialStatus and
    /// DeleteSpecialStatus.
    /// </summary>
    public ushort m_VampireRate = 0;
    /// <summary>
    /// Bits set from the mapped effect kind of each special status added; cleared when a status of
    /// that kind is removed.
    /// </summary>
    public BitSingleFlag m_MustBeCritFlag = new BitSingleFlag();
    /// <summary>
    /// Low byte of every MustCrit special status's value OR-ed together by UpdateFlag.
    /// </summary>
    public BitSingleFlag m_MustCritFlag = new BitSingleFlag();
    /// <summary>
    /// Low byte of every Ignore special status's value OR-ed together by UpdateFlag.
    /// </summary>
    public BitSingleFlag m_IngoreFlag = new BitSingleFlag();
    /// <summary>
    /// Loaded from character data in InitStaticFlag, or empty with 16 bits when there is none.
    /// </summary>
    public BitMultiFlag m_BeResistFlag;
    public BitMultiFlag m_ResistFlag;
    /// <summary>
    /// Set only for NPC character data; otherwise it stays 0.
    /// </summary>
    public byte m_ResistRate = 0;
    /// <summary>
    /// Bits indexed by immunity kind; CanAddStatus, BeAttack (bit 11) and CounterDamage (bit 12)
    /// read it.
    /// </summary>
    public BitMultiFlag m_ImmuneFlag;
    public byte m_ImmuneRate = 0;

    /// <summary>
    /// Not assigned anywhere in this class; other code writes and reads it.
    /// </summary>
    public HitVerify m_LastBeSkillHit;

    //Statuses
    private Dictionary<ushort, Status> m_Statuses = new Dictionary<ushort, Status>();
    /// <summary>
    /// Statuses grouped by EStatusKind, indexed by its integer value, so per-kind scans avoid the
    /// full dictionary; it always holds the same objects as m_Statuses.
    /// </summary>
    private HashSet<Status>[] m_StatusSets = new HashSet<Status>[5];
    /// <summary>
    /// Deferred deletions: statuses found while iterating m_Statuses are collected here and removed
    /// afterwards by DeleteStatuses, since removing from a Dictionary inside its foreach throws.
    /// </summary>
    private List<Status> m_WaitingDeleteStatuses = new List<Status>();

    //Special Status
    private FightUnit m_ForceTargetRole = null;

    /// <summary>
    /// Flags and skills are set up here, and passive skills may add statuses during SetSkill, so
    /// m_StatusSets must already hold its HashSets before SetSkill runs.
    /// </summary>
    public FightUnit(RoleBattleData iRole, FightSimulator iFightMgr) {
        m_RoleData = iRole;
        m_FightMgr = iFightMgr;
        // Appearance speed is stored scaled by 100; e.g. 500 gives 5 units per second.
        m_WalkMoveSpeed = m_RoleData.m_Appearance.moveSpeed * 0.01f;
        for (int i = 0; i < m_StatusSets.Length; i++) {
            m_StatusSets[i] = new HashSet<Status>();
        }
        InitStaticFlag();
        SetSkill();
        // Role ID 0 has no RoleController, so no approach state is started for it.
        if (m_RoleID != 0) {
            SetRoleState(ERoleState.Approach, 0.5f);
        }
        if (UIDebug.battleLog) {
            D.Log("Role[" + m_RoleID + "] Attribute: " + '\n' + m_RoleData.m_Attr.ToString());
        }
    }

    public ERoleState ActionState {
        get { return this.m_ActionState; }
    }

    /// <summary>
    /// Reading this refreshes arrival detection first, so it can report false once the unit is
    /// within 0.4 units of its target. Setting it to false stops the move and puts the Role's speed
    /// back to the walk or loop speed, scaled by 100.
    /// </summary>
    public bool m_bMoving {
        get { UpdatePosition(); return bMoving; }
        private set {
            if (bMoving == value) { return; }
            bMoving = value;
            if (false == bMoving) {
                StopMove();
                if (Role != null && !Role.moveSpeed.Equals(m_OriMoveSpeed)) {
                    Role.moveSpeed = m_OriMoveSpeed * 100f;
                }
            }
        }
    }

    /// <summary>
    /// Loop attacks (whirlwind) move at a fixed 8 units per second; every other state uses the walk
    /// speed.
    /// </summary>
    public float m_OriMoveSpeed {
        get {
            if (m_ActionState == ERoleState.LoopAttack) {
                return 8f;
            }
            return m_WalkMoveSpeed;
        }
    }

    /// <summary>
    /// The damage calculator reads this, so during TriggerSkill it yields the trigger parameters
    /// instead of the active ones.
    /// </summary>
    public AttackParas m_AttackParas {
        get { return m_AttackOrigin == EAttackOrigin.Active ? m_ActiveAttackParas : m_TriggerAttackParas; }
    }

    /// <summary>
    /// Follows m_AttackOrigin like m_AttackParas; with a Trigger origin it returns m_TriggerSkill.
    /// </summary>
    public SkillSaveData AttackSkill {
        get { return m_AttackOrigin == EAttackOrigin.Active ? m_AttackSkill : m_TriggerSkill; }
    }

    public ushort AttackSkillID {
        get { return AttackSkill.ID; }
    }

    public EAttackOrigin AttackOrigin {
        get { return m_AttackOrigin; }
    }

    private List<SkillSaveData> m_Skills {
        get { return m_RoleData.m_Skills; }
    }
    /// <summary>
    /// Out-of-range slots report 0, meaning no cooldown, instead of throwing.
    /// </summary>
    public float GetSkillCDTime(int iSkillIndex) { return (iSkillIndex >= 0 && iSkillIndex < m_SkillCDTimes.Length) ? m_SkillCDTimes[iSkillIndex] : 0; }

    /// <summary>
    /// With no trigger skill this returns a new empty record each time; callers detect that case by
    /// checking ID == 0.
    /// </summary>
    public SkillSaveData m_TriggerSkill {
        get { return m_TriggerSkillIndex == -1 ? new SkillSaveData() : m_Skills[m_TriggerSkillIndex]; }
    }

    public bool IsInRoleStatus {
        get { return m_IsInRoleStatus; }
    }

    /// <summary>
    /// Removes every queued status and then empties the queue; each removal recomputes what its
    /// kind affects.
    /// </summary>
    private void DeleteStatuses() {
        for (int i = 0; i < m_WaitingDeleteStatuses.Count; i++) {
            DeleteStatus(m_WaitingDeleteStatuses[i]);
        }
        m_WaitingDeleteStatuses.Clear();
    }

    /**************************     Public                  ***************************/
    /********Static********/
    public uint m_RoleID {
        get {
            return m_RoleData.ID;
        }
    }

    /// <summary>
    /// Unit 0 has no Role and always reports the origin.
    /// </summary>
    public Vector3 m_Pos {
        get {
            UpdatePosition();
            return (m_RoleID > 0) ? Role.position : Vector3.zero;
        }
    }

    public float m_RoleRadius {
        get { return m_RoleData.m_Appearance.radius; }
    }

    public bool m_IsDead {
        get { return m_ActionState == ERoleState.Dead; }
    }

    public uint m_CurrectHp {
        get { return m_RoleData.m_Appearance.currentHp; }
    }

    public uint m_MaxHp {
        get { return m_RoleData.m_Appearance.maxHp; }
    }

    public byte m_Force {
        get { return m_RoleData.m_Appearance.force; }
    }

    public ENpcRank m_NpcRank {
        get { return m_RoleData.m_Appearance.NpcRank; }
    }

    public ushort m_NpcStageID {
        get { return m_RoleData.m_Appearance.npcStageId; }
    }

    public EModelKind m_ModelKind {
        get { return m_RoleData.m_Appearance.m_ModelKind; }
    }

    public ushort m_Level {
        get { return m_RoleData.m_Appearance.level; }
    }

    /// <summary>
    /// Unit 0 maps to no controller; any other ID is looked up in the Stage's role dictionary on
    /// every call.
    /// </summary>
    public RoleController Role {
        get {
            return (m_RoleID > 0) ? Singleton<Stage>.Inst.roles[m_RoleID] : null;
        }
    }

    /********Motify********/
    public void Update() {
        // Dead or scene-changing units do nothing, including status ticks.
        if (m_ActionState == ERoleState.ChangeScene || m_ActionState == ERoleState.Dead) {
            return;
        }
        //冲锋中Update
        if (m_ActionState == ERoleState.Rush) {
            // While charging, the path to the target is refreshed whenever the stored retarget
            // time passes.
            if (m_UpdateChargeTargetPosTime > 0f && m_UpdateChargeTargetPosTime <= Time.time) {
                UpdateRushPath();
            }
        } else if (m_ActionState == ERoleState.StartAction) {
            // The hit fires on the first frame at or after its time, then Hit clears the stamp so
            // it fires once.
            if (m_AttackTime.Hit > 0f && m_AttackTime.Hit <= Time.time) {
                Hit();
            }
            // A lunge scheduled by SetAttackMove starts here; the saved request is consumed and
            // cleared.
            if (m_AttackTime.MoveBegin > 0f && m_AttackTime.MoveBegin <= Time.time) {
                MoveTo(m_SaveMoveParas);
                m_SaveMoveParas = new MoveParas();
                m_AttackTime.MoveBegin = 0f;
            }
        } else if (m_ActionState == ERoleState.LoopAttack) {
            UpdateLoopAttack();
        }
        // State timeout: ToNextRoleState moves to m_NextActionState when ActionStateEndTime
        // passes.
        if (ActionStateEndTime > 0f && ActionStateEndTime <= Time.time) {
            ToNextRoleState();
        }
        // Each status gets a chance to tick. A damage-over-time tick is applied through BeAttack
        // with the status passed in, after which the attacker is healed by any vampire amount, and
        // a kill may fire the attacker's Kill trigger skill.
        foreach (Status status in m_Statuses.Values) {
            if (Role != null && status.CheckEffect()) {
                BeAttackParas paras = status.GetBeAttackParas();
                BeAttack(ref paras, status);
                FightUnit m_AttackUnit = m_FightMgr.GetFightUnit(status.Attacker);
                if (m_AttackUnit != null && !m_AttackUnit.m_IsDead) {
                    if (paras.RealVampire > 0) {
                        m_AttackUnit.Role.Hit(new RoleHitParas(ERoleHitKind.Heal, new HitFlag(), paras.RealVampire, m_AttackUnit.GetNewHP(paras.RealVampire)));
                    }
                    // The trigger roll takes a random value modulo 10000 and passes when it does
                    // not exceed TriggerRate, so TriggerRate is read as a chance out of 10000.
                    if (m_IsDead && m_AttackUnit.CanTriggerSkill(ETriggerCond.Kill)) {
                        int rand = DamageCalculate.GetRandomValue(DamageCalculate.ERandomType.Battle) % 10000;
                        if (rand <= m_AttackUnit.m_TriggerSkill.TriggerRate) {
                            m_AttackUnit.TriggerSkill();
                        }
                    }
                }
            }
            // Expired statuses are queued rather than removed because m_Statuses is being
            // enumerated.
            if (status.bEnding) {
                m_WaitingDeleteStatuses.Add(status);
            }
        }
        // Removal happens after the loop ends.
        DeleteStatuses();
        // Forced behaviour and the HP-rate trigger run at most once per 0.5 s rather than every
        // frame.
        if (Time.time - LastSpecUpdateTime >= SpecUpdateInterval) {
            ForceDo();
            if (CanTriggerSkill(ETriggerCond.HpRate)) {
                TriggerSkill();
            }
            LastSpecUpdateTime = Time.time;
        }
    }

    /// <summary>
    /// Removes the unit from both the stage and the simulator without any death handling.
    /// </summary>
    public void Disappear() {
        Singleton<Stage>.Inst.RoleDisappear(m_RoleID);
        m_FightMgr.DeleteFightUnit(m_RoleID);
    }

    /// <summary>
    /// Resist and immune flags come from the character data; without it the three multi-flags are
    /// created empty with 16 bits.
    /// </summary>
    private void InitStaticFlag() {
        CharacterData iCharacterData = m_RoleData.m_Appearance.characterData;
        if (iCharacterData == null) {
            m_BeResistFlag = new BitMultiFlag(16);
            m_ResistFlag = new BitMultiFlag(16);
            m_ImmuneFlag = new BitMultiFlag(16);
            return;
        }
        m_BeResistFlag = iCharacterData.GetBeResistFlag();
        m_ResistFlag = iCharacterData.GetResistFlag();
        m_ImmuneFlag = iCharacterData.GetImmuneFlag();
        // Resist and immune rates are kept only for NPC data; other character data leaves them at
        // 0.
        NpcData iNpcData = iCharacterData as NpcData;
        if (iNpcData != null) {
            m_ResistRate = iNpcData.ResistRate;
            m_ImmuneRate = iNpcData.ImmuneRate;
        }
    }

    /// <summary>
    /// Debuffs go first, then the state is forced to None with no timeout, bypassing the check that
    /// a timed state is still running.
    /// </summary>
    public void ClearState() {
        RemoveDebuff();
        SetRoleState(ERoleState.None, 0, ERoleState.None, true);
    }

    /**
     * 对 Status 超时
     * **/
    public void TimeDelay(float iDeltaTime) {
        // Every timer below stores an absolute Time.time, so a pause of iDeltaTime is absorbed by
        // pushing each active one forward; e.g. a cooldown ending at 20.0 with a 3 s pause now
        // ends at 23.0. Timers at 0 mean inactive and are left untouched.
        if (ActionStateEndTime > 0f) {
            ActionStateEndTime += iDeltaTime;
        }
        if (m_MoveParas.LastUpdateTick > 0) {
            m_MoveParas.LastUpdateTick += iDeltaTime;
        }
        //Attack Timer
        if (m_AttackTime.Hit > 0f) {
            m_AttackTime.Hit += iDeltaTime;
        }
        if (m_AttackTime.End > 0f) {
            m_AttackTime.End += iDeltaTime;
        }
        if (m_AttackTime.MoveBegin > 0f) {
            m_AttackTime.MoveBegin += iDeltaTime;
        }
        //普通攻击
        if (m_LastNormalAttackTime > 0f) {
            m_LastNormalAttackTime += iDeltaTime;
        }

        //技能CD
        for (int i = 0; i < m_SkillCDTimes.Length; i++) {
            // Only slots with a stamp are shifted, including ones already in the past, which stays
            // harmless because a past time still counts as ready.
            if (m_SkillCDTimes[i] > 0) {
                m_SkillCDTimes[i] += iDeltaTime;
            }
        }
        //GCD
        if (m_GCDTime > 0) {
            m_GCDTime += iDeltaTime;
        }
        //Loop / Rush
        if (m_LoopAttackHitTime > 0f) {
            m_LoopAttackHitTime += iDeltaTime;
        }
        if (m_LoopAttackEndTime > 0f) {
            m_LoopAttackEndTime += iDeltaTime;
        }
        if (m_UpdateChargeTargetPosTime > 0f) {
            m_UpdateChargeTargetPosTime += iDeltaTime;
        }
        //状态
        foreach (Status iStatus in m_Statuses.Values) {
            // Statuses keep their own timers and are shifted the same way.
            iStatus.Delay(iDeltaTime);
        }
        //更改CD时间
        UpdateRoleAICD();
    }
    /**
     *更新AI的CD时间
     **/
    public void UpdateRoleAICD() {
        // Pushes the stored cooldown end times into the display or AI cooldown objects, so they
        // match the values shifted by TimeDelay or set by Attack.
        CastDelay iCastDelay = null;
        // Without a controller, the battle UI's scroll skill cooldown slots are updated by the
        // same slot index as m_SkillCDTimes.
        if (Role == null) {
            //更改CD时间
            for (int i = 0; i < m_SkillCDTimes.Length; i++) {
                if (m_SkillCDTimes[i] > Time.time) {
                    iCastDelay = UIBattle.m_ScrollSkillCD[i];
                    if (iCastDelay != null) {
                        iCastDelay.completeTime = m_SkillCDTimes[i];
                    }
                }
            }
            return;
        }
        // Only cooldowns still running are pushed; expired ones are left to the AI objects.
        if (m_GCDTime > Time.time) {   //GCD
            iCastDelay = Role.AI.GetGCD();
            if (iCastDelay != null) {
                iCastDelay.completeTime = m_GCDTime;
            }
        }
        // AI cooldown objects are looked up by skill ID, so slot i must match m_Skills[i].
        for (int i = 0; i < m_SkillCDTimes.Length; i++) {
            if (m_SkillCDTimes[i] > Time.time) {
                iCastDelay = Role.AI.GetSkillCD(m_Skills[i].ID);
                if (iCastDelay != null) {
                    iCastDelay.completeTime = m_SkillCDTimes[i];
                }
            }
        }
    }
    /// <summary>
    /// Replaces the skill list that slot indexes, m_SkillCDTimes and m_TriggerSkillIndex refer to,
    /// without re-running SetSkill.
    /// </summary>
    public void SetSkills(List<SkillSaveData> iSkills) {
        m_RoleData.m_Skills = iSkills;
    }

    /// <summary>
    /// Zeroes the global and every skill cooldown here and on the AI, if it has one.
    /// </summary>
    public void ClearCD() {
        m_GCDTime = 0;
        for (int i = 0; i < m_SkillCDTimes.Length; i++) {
            m_SkillCDTimes[i] = 0;
        }
        if (Role && Role.AI) {
            Role.AI.ClearAllCD();
        }

    }

    /**********************    Action          ************************/
    public void SetRoleState(ERoleState iNewState, float iDuration = 0, ERoleState iNextState = ERoleState.None, bool bForce = false) {
        // A timed state blocks any new state until it ends unless bForce is set; untimed states
        // (end time 0) can always be replaced.
        if (!bForce && ActionStateEndTime > 0f && ActionStateEndTime > Time.time) {  //still in state
            return;
        }
        // Dead is final; no state change, forced or not, leaves it.
        if (m_ActionState == ERoleState.Dead) {
            return;
        }
        ERoleState oldState = m_ActionState;
        // The Role is only told when the state actually changes, but the next state and timeout
        // are reset in every case.
        if (iNewState != m_ActionState) {
            m_ActionState = iNewState;
            if (Role != null) {
                Role.SetState(m_ActionState);
            }
        }
        // Duration 0 clears the timeout, so the new state lasts until something else changes it.
        m_NextActionState = iNextState;
        // e.g. iDuration 0.5 at Time.time 10 sets the end to 10.5.
        if (iDuration > 0) {
            ActionStateEndTime = Time.time + iDuration;
        } else {
            ActionStateEndTime = 0;
        }
        // Death restores speed, removes the role from the stage with a death notice and removes
        // this unit from the simulator.
        if (m_ActionState == ERoleState.Dead) {
            Role.moveSpeed = m_OriMoveSpeed * 100f;
            Singleton<Stage>.Inst.RoleDisappear(m_RoleID, EObjectDisappear.Dead);
            m_FightMgr.DeleteFightUnit(m_RoleID);
        } else if (m_ActionState == ERoleState.None) {
            // Returning to None refreshes arrival detection and resets the Role to walk speed.
            UpdatePosition();
            if (Role) {
                Role.moveSpeed = m_OriMoveSpeed * 100f;
            }
        }
        // Leaving KnockBack halts the pushback movement on the Role.
        if (oldState == ERoleState.KnockBack && iNewState != ERoleState.KnockBack) {
            Role.StopMove();
        }
        // The speed is re-applied whenever LoopAttack is entered or left, because m_OriMoveSpeed
        // depends on the state.
        if (oldState == ERoleState.LoopAttack || iNewState == ERoleState.LoopAttack) {
            Role.moveSpeed = m_OriMoveSpeed * 100f;
        }
        // Leaving Rush in any way clears the charge target, retarget timer and saved action time.
        if (oldState == ERoleState.Rush) {
            ClearCharge();
        }
    }
    /// <summary>
    /// Chooses the duration and follow-up for the queued state: EndAction lasts 0.1 s and clears
    /// the attack end; ActionCanCut lasts until m_AttackTime.End and then goes to EndAction; any
    /// other queued state is entered with no timeout and no follow-up.
    /// </summary>
    private void ToNextRoleState() {
        //上一动作时间到了Next
        float iDurationSecs = 0f;
        ERoleState iNextState = ERoleState.None;

        // For a normal attack the chain is StartAction, then ActionCanCut, then EndAction, then
        // None.
        switch (m_NextActionState) {
            case ERoleState.EndAction:
                iDurationSecs = 0.1f;
                m_AttackTime.End = 0f;
                break;
            //动作表演到不可取消时可转入一段时间至动作结束
            case ERoleState.ActionCanCut:
                // e.g. End at 12.9 and Time.time 12.5 gives 0.4 s; a negative result is treated as
                // no timeout by SetRoleState.
                iDurationSecs = m_AttackTime.End - Time.time;
                iNextState = ERoleState.EndAction;
                break;
        }
        // Not forced, but the previous timeout has just passed, so the running-state guard does
        // not block it.
        SetRoleState(m_NextActionState, iDurationSecs, iNextState);
    }
    /**
     * 设置角色的移动
     * **/
    public void MoveTo(MoveParas iMoveParas) {
        // Moves need a controller; without one the request is dropped and the movement state is
        // unchanged.
        if (Role == null) {
            return;
        }
        // Refreshed before the target check so that m_Pos is current.
        UpdatePosition();
        CheckAndModifyTarget(ref iMoveParas);
        // A request to the current position is ignored, leaving any earlier move active.
        if (iMoveParas.TargetPos.Equals(m_Pos)) {
            return;
        }
        m_MoveParas = iMoveParas;
        m_bMoving = true;
        if (!Role.moveSpeed.Equals(m_MoveParas.Speed)) {
            Role.moveSpeed = m_MoveParas.Speed * 100f;
        }
        // The player's own walk requests are not forwarded, so a player walk only updates the
        // tracked target here; every other unit and every non-walk move for the player is sent to
        // the Role.
        if (m_RoleID != Singleton<Stage>.Inst.player.roleId || m_MoveParas.Type != EMoveType.Walk) {
            Role.MoveToPosition(m_MoveParas.TargetPos, m_MoveParas.Type == EMoveType.Walk || m_MoveParas.Type == EMoveType.Rush, EMoveSender.Server, null);
        }
        if (UIDebug.battleLog) {
            D.Log("FightUnit Ask Role[" + m_RoleID + "] Move TargetPos: " + iMoveParas.TargetPos + ", Time: " + Time.time);
        }
        // Stamping the current time makes UpdatePosition skip the rest of this frame.
        m_MoveParas.LastUpdateTick = Time.time;
    }
    /**
     * 更新位置
     * **/
    private void UpdatePosition() {
        // A zero target means no move is tracked; the tick check limits arrival tests to once per
        // frame.
        if (m_MoveParas.TargetPos.Equals(Vector3.zero) || m_MoveParas.LastUpdateTick == Time.time) {
            return;
        }
        m_MoveParas.LastUpdateTick = Time.time;
        // Arrival is declared within 0.4 units of the target, compared squared (0.16) to avoid a
        // square root.
        if ((m_MoveParas.TargetPos - m_Pos).sqrMagnitude < 0.4f * 0.4f) {
            m_bMoving = false;
        }
    }
    /// <summary>
    /// Clears the tracked target; the Role's own movement is stopped by the caller where needed.
    /// </summary>
    private void StopMove() {
        UpdatePosition();
        m_MoveParas.TargetPos = Vector3.zero;
        if (UIDebug.battleLog) {
            D.Log("Role[" + m_RoleID + "] FightUnit Stop Move Pos: " + m_Pos + ", Time: " + Time.time);
        }
    }
    /// <summary>
    /// Schedules an attack lunge of 1.5 units toward the target, only when the simulator says the
    /// action moves the attacker. The request is saved, and Update starts it when MoveBegin passes.
    /// </summary>
    private void SetAttackMove(SkillData iSkillData, ActionData iActionData, double iAccelerateRate) {
        if (Role == null) {
            return;
        }
        m_AttackTime.MoveBegin = 0f;
        // MoveBegin was cleared first, so a skill without a lunge leaves no earlier lunge pending.
        if (!m_FightMgr.IsSkillSpecialKnockBack(iActionData, m_RoleID, m_ActiveAttackParas.TargetRoleID, true)) {
            return;
        }
        // Action times are in milliseconds scaled by the speed rate; e.g. m_MoveStart 200 at rate
        // 0.75 gives 150 ms after now.
        m_AttackTime.MoveBegin = Time.time + (float)Math.Ceiling(iActionData.m_MoveStart * iAccelerateRate) / 1000;
        m_SaveMoveParas.Type = EMoveType.Attack;
        // Speed equals distance over the scaled move window; e.g. start 200, end 500, rate 1 gives
        // 1.5 / 0.3 = 5 units per second.
        m_SaveMoveParas.Speed = (float)(1.5 / ((iActionData.m_MoveEnd - iActionData.m_MoveStart) / 1000f * iAccelerateRate));
        // Direction is taken on the horizontal plane only, so height differences do not shorten
        // the lunge.
        Vector3 direction = Singleton<Stage>.Inst.roles[m_ActiveAttackParas.TargetRoleID].localPosition - Role.localPosition;
        direction.y = 0f;
        m_SaveMoveParas.TargetPos = m_Pos + direction.normalized * 1.5f;
        return;
    }
    /// <summary>
    /// Pushes the defender 1.5 units straight away from the attacker at 10 units per second when
    /// the attacker's action is a special knockback.
    /// </summary>
    private void SetBeAttackMove(ref BeAttackParas iBeAttackParas) {
        ActionData iActionData;
        // Skills whose action data is missing cause no pushback.
        if (!Singleton<Data>.Inst.m_ActionData.TryGetValue(Singleton<Data>.Inst.m_SkillData[iBeAttackParas.SkillID].ActionDataID, out iActionData)) {
            return;
        }
        if (!m_FightMgr.IsSkillSpecialKnockBack(iActionData, iBeAttackParas.AttackerRoleID, m_RoleID, false)) {
            return;
        }
        m_SaveMoveParas.Type = EMoveType.BeAttack;
        m_SaveMoveParas.Speed = 10;
        Vector3 direction = m_Pos - m_FightMgr.GetRolePosition(iBeAttackParas.AttackerRoleID);
        direction.y = 0;
        m_SaveMoveParas.TargetPos = m_Pos + direction.normalized * 1.5f;
        // A dodged hit still moves the unit but does not put it in the KnockBack state.
        if (!iBeAttackParas.Flag.m_Dodge) {
            SetRoleState(ERoleState.KnockBack, 0.5f, ERoleState.None, true);
        }
        // Force-setting KnockBack first means the move runs under a timed 0.5 s state that blocks
        // other non-forced state changes.
        MoveTo(m_SaveMoveParas);
        m_SaveMoveParas = new MoveParas();
    }
    /// <summary>
    /// Measured between the units' positions, ignoring their radii.
    /// </summary>
    public float GetDistance(FightUnit iOther) {
        return (m_Pos - iOther.m_Pos).magnitude;
    }
    public float GetDistance(Vector3 iPosition) {
        return (m_Pos - iPosition).magnitude;
    }
    /// <summary>
    /// Adjusts non-walk, non-rush move targets to where the unit can stand; walk and rush targets
    /// are passed through unchanged.
    /// </summary>
    private void CheckAndModifyTarget(ref MoveParas iMoveParas) {
        if (iMoveParas.Type == EMoveType.Walk || iMoveParas.Type == EMoveType.Rush) {
            return;
        }
        // The stage returns a standable point between the current position and the target, given
        // this unit's radius.
        Vector3 pos = Singleton<Stage>.Inst.GetPosOfOnesCanStand(m_Pos, m_RoleData.m_Appearance.radius, iMoveParas.TargetPos);
        if (iMoveParas.TargetPos.Equals(pos)) {
            return;
        }
        // A blocked lunge at a target cancels the move by aiming at the current position, which
        // MoveTo then ignores; other blocked moves stop at the standable point.
        if (iMoveParas.Type == EMoveType.Attack && m_ActiveAttackParas.TargetRoleID != 0) {
            iMoveParas.TargetPos = m_Pos;
        } else {
            iMoveParas.TargetPos = pos;
        }
    }

    /// <summary>
    /// Stops tracked movement, stores the new position in the role data and, if asked and a
    /// controller exists, moves the visible role.
    /// </summary>
    public void Teleport(Vector3 iTargetPos, bool bNotify = true) {
        m_bMoving = false;
        m_RoleData.m_Position = iTargetPos;
        if (bNotify && Role != null) {
            Role.TeleportToPosition(iTargetPos);
        }
    }
    /**********************************    Skill  **************************************/
    //主要用于将技能分类， 被动效果添加， 技能朝向
    private void SetSkill() {
        // Skills without data or at level 0 are skipped entirely.
        for (int i = 0; i < m_Skills.Count; i++) {
            if (m_Skills[i].skillData == null || m_Skills[i].Level == 0) {
                continue;
            }
            //分类
            if (m_Skills[i].skillData.IsTrigger) {
                // Only one trigger skill is kept; if several qualify, the last one in the list
                // wins.
                m_TriggerSkillIndex = i;
            } else if (!m_Skills[i].skillData.isActive) {
                //被动效果
                if (m_Skills[i].skillData.DamageType == EDamageType.Status) {
                    // A passive status skill applies each of its up to three status entries that
                    // has a positive ID, at the skill's level, with this unit as source.
                    for (int j = 0; j < 3; j++) {
                        if (m_Skills[i].skillData.statusAdds[j].statusID <= 0) {
                            continue;
                        }
                        TryToAddStatus(StatusFactory.Get(m_Skills[i].skillData.statusAdds[j].statusID, m_Skills[i].Level), this, ref DamageParas.Empty);
                    }
                }
            }
        }
    }
    /**
     * 普通攻击连接
     * **/
    private bool SetNormalSkillID() {
        // Links consecutive normal attacks into a three-step chain. Inside the combo window the
        // requested ID is replaced by the next step: 4 goes to 5, 5 to 6, and 6 (divisible by 3)
        // back to 4. Outside the window the requested ID starts a new chain.
        if (Function.IsNormalAttack(m_ActiveAttackParas.SkillID)) {
            // m_LastNormalAttackTime is set in Attack to the action end plus 0.75 s.
            if (m_LastNormalAttackID == 0 || Time.time > m_LastNormalAttackTime) {
                m_LastNormalAttackID = m_ActiveAttackParas.SkillID;
            } else {
                if (m_LastNormalAttackID % 3 == 0) {
                    m_LastNormalAttackID -= 2;
                } else {
                    m_LastNormalAttackID += 1;
                }
                m_ActiveAttackParas.SkillID = m_LastNormalAttackID;
            }
            return true;
        }
        // Any non-normal skill breaks the combo.
        m_LastNormalAttackTime = 0;
        m_LastNormalAttackID = 0;
        return false;
    }

    /**
     * 普通攻击连接的动作加速值
     * **/
    private double GetNormalSkillAccelerate() {
        // Returns the multiplier applied to normal-attack action times; smaller means faster.
        int baseSpeed;
        baseSpeed = (m_RoleData.m_Attr.WeaponType == EWeapon.Sword || m_RoleData.m_Attr.WeaponType == EWeapon.PoleWeapon) ? 1000 : 1333;
        // e.g. AttackSpeed 60 with a sword gives 60000 / 60 / 1000 = 1.0; with a base of 1333 it
        // gives about 0.75. Higher attack speed lowers the multiplier.
        return 60000d / m_RoleData.m_Attr.AdvAttrs[(int)EAdvAttribute.AttackSpeed] / baseSpeed;
    }
    /// <summary>
    /// Linear search returning the first slot with the ID, or -1.
    /// </summary>
    public int GetSkillIndex(ushort iSkillID) {
        for (int i = 0; i < m_Skills.Count; i++) {
            if (m_Skills[i].ID == iSkillID) {
                return i;
            }
        }
        return -1;
    }
    /**
     * 设置攻击技能
     * **/
    private int SetAttackSkill() {
        // Normal attacks build a level-1 record and report slot 0; others use their own slot or -1
        // when the unit lacks the skill.
        if (SetNormalSkillID()) {
            m_AttackSkill = new SkillSaveData(m_ActiveAttackParas.SkillID, 1);
            return 0;
        }
        // When the skill is not found, m_AttackSkill keeps its previous value and the caller
        // aborts.
        int index = GetSkillIndex(m_ActiveAttackParas.SkillID);
        if (index != -1) {
            m_AttackSkill = m_Skills[index];
        }
        return index;
    }
    /// <summary>
    /// Starts an active skill: picks the skill, sets hit and end times scaled by the speed rate,
    /// enters the matching state and plays the action, then applies cooldown and HP cost. Any
    /// failed lookup returns before any timer is set.
    /// </summary>
    public void Attack(AttackParas iAttackParas) {
        if (Role == null) {
            return;
        }
        m_ActiveAttackParas = iAttackParas;
        //设置攻击技能
        int skillPos = SetAttackSkill();
        // m_ActiveAttackParas has already been replaced even when this aborts.
        if (skillPos == -1) {
            return;
        }
        SkillData iSkillData = AttackSkill.skillData;
        if (iSkillData == null) {
            return;
        }
        ActionData iActionData;
        if (!Singleton<Data>.Inst.m_ActionData.TryGetValue(iSkillData.ActionDataID, out iActionData)) {
            return;
        }
        // Casting stops any current walk.
        if (m_bMoving) {
            m_bMoving = false;
        }
        if (iSkillData.kind == ESkillKind.RemoveDebuff) {
            RemoveDebuff();
        }

        //动画加速
        bool isNormalAttack = Function.IsNormalAttack(iAttackParas.SkillID);
        // Non-normal skills store the rate in thousandths, so 1000 is normal speed and 800 is 20 %
        // faster.
        double accelerateRate = iSkillData.animationAccelerate * 0.001;
        if (isNormalAttack) {
            accelerateRate = GetNormalSkillAccelerate();
        }
        // Times are in ms, rounded up; e.g. 1200 ms total at rate 0.75 gives 900 ms.
        float iActionTotalTime = (float)Math.Ceiling(iActionData.m_TotalTime * accelerateRate);
        float firstHitTime = (float)Math.Ceiling(iActionData.m_Hits[0] * accelerateRate);
        // The first entry of m_Hits is the first hit; e.g. 400 ms at 0.75 lands 0.3 s from now.
        m_AttackTime.Hit = (float)(Time.time + firstHitTime / 1000);
        m_AttackTime.End = (float)(Time.time + iActionTotalTime / 1000);
        // Runs before the state change so a lunge is scheduled from the same start time.
        SetAttackMove(iSkillData, iActionData, accelerateRate);
        // Normal attacks stay uncancellable until the later of the first hit and the lunge end
        // plus 250 ms, scaled; e.g. max(400, 500) + 250 = 750 at 0.75 gives 563 ms, after which
        // the rest of the action can be cut.
        if (isNormalAttack) {
            //state
            float iDuration = (float)Math.Ceiling((Mathf.Max(iActionData.m_Hits[0], iActionData.m_MoveEnd) + 250) * accelerateRate);
            // The role receives no target position when the target ID is a known role, otherwise
            // the aimed ground point.
            SetRoleState(ERoleState.StartAction, iDuration / 1000, ERoleState.ActionCanCut, true);
            Role.SkillStart(AttackSkillID, (ushort)iActionTotalTime, m_ActiveAttackParas.TargetRoleID,
                            Singleton<Stage>.Inst.roles.ContainsKey(m_ActiveAttackParas.TargetRoleID) ? Vector3.zero : m_ActiveAttackParas.TargetPos);
            // The combo window stays open 0.75 s past the end of this action.
            m_LastNormalAttackTime = Time.time + iActionTotalTime / 1000 + 0.75f;
        } else {
            // Every non-normal active skill starts a 1.5 s global cooldown here and on the AI.
            m_GCDTime = Time.time + 1.5f;
            Role.AI.SetGCD(1.5f);
            // A charge has no timeout: it ends through RushFinish or another state change, and the
            // action time is kept for the final strike.
            if (AttackSkill.skillData.kind == ESkillKind.Charge) {
                SetRoleState(ERoleState.Rush, 0, ERoleState.None, true);
                UpdateRushPath(iActionTime: (ushort)iActionTotalTime);
            } else if (AttackSkill.skillData.kind == ESkillKind.Whirlwind) {
                // A whirlwind lasts the skill's duration and hits on its own schedule through
                // UpdateLoopAttack, without a regular skill action.
                SetRoleState(ERoleState.LoopAttack, m_AttackSkill.DurationSecs, ERoleState.EndAction, true);
                UpdateLoopAttack(true);
                if (Role) {
                    Role.SkillStartNoAction(AttackSkill.ID);
                }
            } else {
                // A flash hit teleports beside the target before the action starts.
                if (AttackSkill.skillData.kind == ESkillKind.FlashHit) {
                    FlashTo(iAttackParas.TargetRoleID, AttackSkill.skillData.ChargePosition);
                }
                SetRoleState(ERoleState.StartAction, iActionTotalTime / 1000f, ERoleState.EndAction, true);
                Role.SkillStart(AttackSkillID, (ushort)iActionTotalTime, m_ActiveAttackParas.TargetRoleID,
                                Singleton<Stage>.Inst.roles.ContainsKey(m_ActiveAttackParas.TargetRoleID) ? Vector3.zero : m_ActiveAttackParas.TargetPos);
            }
        }
        //冷却减少
        if (AttackSkill.CoolDownSecs > 0) {
            // ShortenCD values are tenths of a second, and the strongest one counts; e.g. 50
            // removes 5 s.
            float iSaveSecs = GetSpecEffectValue(EStatusSpecEffect.ShortenCD, true) * 0.1f;
            // Any positive cooldown is clamped to at least 10 s; e.g. 30 s with 5 s off gives 25,
            // while 12 s with 5 s off gives 10.
            float CD = Math.Max(AttackSkill.CoolDownSecs - iSaveSecs, 10);
            m_SkillCDTimes[skillPos] = Time.time + CD;
            Role.AI.SetSkillCD(AttackSkill.ID, (uint)(CD * 1000));
        }
        // HP cost is shown and applied as a negative hit, clamped at 0 by GetNewHP.
        if (AttackSkill.CostHP > 0) {
            Role.Hit(new RoleHitParas(ERoleHitKind.BuckleBlood, new HitFlag(), -AttackSkill.CostHP, GetNewHP(-AttackSkill.CostHP)));
        }
    }

    /// <summary>
    /// Passes this unit to the simulator for damage calculation, then clears the pending hit so
    /// Update does not fire it again.
    /// </summary>
    public void Hit() {
        m_FightMgr.FightUnitHitCalculate(this);
        m_AttackTime.Hit = 0;
    }

    /// <summary>
    /// Returns the HP after applying a signed change, clamped to [0, m_MaxHp]; it does not modify
    /// anything.
    /// </summary>
    public uint GetNewHP(int iHitValue) {
        if (iHitValue < 0) {
            // e.g. 100 HP and a change of -150 gives 0.
            if (m_CurrectHp < -iHitValue) {
                return 0;
            } else {
                return (uint)(m_CurrectHp + iHitValue);
            }
        } else if (iHitValue > 0) {
            // e.g. 90 of 100 HP with +20 gives 100.
            if (m_CurrectHp + iHitValue > m_MaxHp || m_CurrectHp + iHitValue > uint.MaxValue) {
                return m_MaxHp;
            } else {
                return (uint)(m_CurrectHp + iHitValue);
            }
        }
        return m_CurrectHp;
    }

    /**public方法 显示**/
    public void BeAttack(ref BeAttackParas iBeAttackParas, Status iDOT = null) {
        // Applies one incoming hit: cleansing, knockback, vampire and absorb amounts, trigger
        // rolls, display, then death or follow-ups. Damage is negative HitValue, a miss is 0, and
        // the statusless path (iDOT null) comes from direct hits.
        if (Role == null) {
            return;
        }
        bool bCounterDamage = false;
        // Cleansing flags apply only to direct hits, not to status ticks.
        if (iDOT == null) {
            if (iBeAttackParas.SpecFlag[3]) {
                RemoveDebuff();
            }
            if (iBeAttackParas.SpecFlag[4]) {
                RemoveDOT();
            }
        }
        //真实生命值的修改和表演
        uint oldHp = m_CurrectHp;
        // Computed before the hit is shown; the stored HP changes only through Role.Hit.
        uint hp = GetNewHP(iBeAttackParas.HitValue);
        // SkillID 0 (status ticks, counter damage) never causes pushback.
        if (iBeAttackParas.SkillID > 0) {
            SetBeAttackMove(ref iBeAttackParas);
        }
        // The attacker's heal is a share of the HP actually lost, on a 10000 scale, taken before
        // absorb; e.g. 200 lost at 1500 gives 30. The caller gives it to the attacker.
        if (iBeAttackParas.VampireRate > 0 && !m_ImmuneFlag[11]) {   //攻击者吸血
            iBeAttackParas.RealVampire = (int)Math.Floor((m_CurrectHp - hp) * iBeAttackParas.VampireRate * 0.0001);
        }
        //吸收量增加
        int addHp = 0;
        // Absorb applies to direct and status damage, not to triggered or counter damage.
        if (iBeAttackParas.BeAttackOrigin == EAttackOrigin.Active || iBeAttackParas.BeAttackOrigin == EAttackOrigin.Status) {
            // e.g. HitValue -1000 with a 2000 absorb rate gives 200.
            addHp = (int)Math.Floor(-iBeAttackParas.HitValue * GetAbsorbRate(iBeAttackParas.DamageType) * 0.0001);
            if (addHp > 0) {
                // The HP is recomputed from HitValue + 2 × addHp; e.g. -1000 + 400 gives a loss of
                // 600.
                hp = GetNewHP(iBeAttackParas.HitValue + 2 * addHp);
            }
        }
        //触发
        if (iBeAttackParas.BeAttackOrigin == EAttackOrigin.Active) {
            // Hurt and Block triggers are rolled only when the unit survives the hit; success
            // marks the hit with the Destiny flag, which fires the trigger skill further down.
            if (iBeAttackParas.HitValue < 0 && hp != 0) {
                if (CanTriggerSkill(ETriggerCond.Hurt) || (iBeAttackParas.Flag[EHitFlag.Block] && CanTriggerSkill(ETriggerCond.Block))) {
                    int rand = DamageCalculate.GetRandomValue(DamageCalculate.ERandomType.Battle) % (10000);
                    if (rand <= m_TriggerSkill.TriggerRate) {
                        iBeAttackParas.Flag[EHitFlag.Destiny] = true;
                    }
                }
                // Counter damage is only noted here; it runs after the hit is shown and only if
                // the unit survives.
                if (null != GetSpecEffect(EStatusSpecEffect.CounterDamage)) {
                    bCounterDamage = true;
                }
            } else if (iBeAttackParas.HitValue == 0) {
                if (iBeAttackParas.Flag[EHitFlag.Dodge] && CanTriggerSkill(ETriggerCond.Dodge)) {
                    int rand = DamageCalculate.GetRandomValue(DamageCalculate.ERandomType.Battle) % 10000;
                    if (rand <= m_TriggerSkill.TriggerRate) {
                        iBeAttackParas.Flag[EHitFlag.Destiny] = true;
                    }
                }
            }
        }
        // Crit reactions are handled before display so a Destiny flag they set is shown with the
        // hit.
        CheckBeCritTrigger(ref iBeAttackParas);
        ERoleHitKind iHitKind = ERoleHitKind.BeSkillAttack;
        ushort showNum = 0;
        // Picks the hit kind and the ID shown with it: the skill for direct or triggered hits, the
        // status for ticks, nothing for counter damage or other origins.
        switch (iBeAttackParas.BeAttackOrigin) {
            case EAttackOrigin.Active:
            case EAttackOrigin.Trigger:
                iHitKind = ERoleHitKind.BeSkillAttack;
                showNum = iBeAttackParas.SkillID;
                break;
            case EAttackOrigin.Status:
                iHitKind = ERoleHitKind.Status;
                showNum = iBeAttackParas.StatusID;
                break;
            case EAttackOrigin.CounterDamage:
            default:
                iHitKind = ERoleHitKind.StrikeBack;
                showNum = 0;
                break;
        }
        // The absorb heal is shown as a separate heal with the same final HP.
        Role.Hit(new RoleHitParas(iHitKind, iBeAttackParas.Flag, iBeAttackParas.HitValue, hp, iBeAttackParas.AttackerRoleID, showNum));
        if (addHp > 0) {
            Role.Hit(new RoleHitParas(ERoleHitKind.Heal, new HitFlag(), addHp, hp));
        }
        // Death is detected from m_CurrectHp after the Role.Hit calls, so those calls must have
        // stored the new HP.
        if (m_CurrectHp == 0) {
            if (DamageCalculate.m_BattleKind == EBattleKind.PVP) {
                if (iHitKind == ERoleHitKind.BeSkillAttack) {
                    NumericalVerify.RecordSkillHit(this, oldHp);
                } else if (iHitKind == ERoleHitKind.Status) {
                    NumericalVerify.RecordStatusHit(this, oldHp, iDOT);
                }
            }
            // Dying returns before trigger, counter and phase handling.
            SetRoleState(ERoleState.Dead, 0, ERoleState.None, true);
            return;
        }
        // This flag strips positive attribute buffs from a surviving defender.
        if (iBeAttackParas.SpecFlag[5]) {
            RemoveAddAttrBuff();
        }
        // The trigger skill is aimed at the attacker.
        if (iBeAttackParas.Flag[EHitFlag.Destiny]) {
            TriggerSkill(iBeAttackParas.AttackerRoleID);
        }
        if (bCounterDamage) {
            CounterDamage(ref iBeAttackParas);
        }
        // A hit on a general lets the battle manager check whether the phase is finished.
        if (Role.m_IsGeneral) {
            BattleManager.Inst.CheckAndDoPhaseFinish();
        }
    }

    /// <summary>
    /// Reacts to critical hits from direct attacks or from the first tick of a status.
    /// </summary>
    private void CheckBeCritTrigger(ref BeAttackParas iBeAttackParas) {
        if (iBeAttackParas.BeAttackOrigin == EAttackOrigin.Active || (iBeAttackParas.BeAttackOrigin == EAttackOrigin.Status && iBeAttackParas.StatusCounter == 1)) {
            if (iBeAttackParas.Flag[EHitFlag.Critical]) {
                // A BeCritTrigger status takes priority: it puts the status named in its first
                // attribute value on the attacker, at its own level, and the BeCrit trigger skill
                // is not rolled.
                Status iSpecEffect = GetSpecEffect(EStatusSpecEffect.BeCritTrigger);
                if (iSpecEffect != null) {
                    FightUnit m_attacker = m_FightMgr.GetFightUnit(iBeAttackParas.AttackerRoleID);
                    if (m_attacker == null) {
                        return;
                    }
                    Status statusForAttacker = StatusFactory.Get(iSpecEffect.statusData.attributeAdd[0].value, iSpecEffect.Level, false);
                    m_attacker.TryToAddStatus(statusForAttacker, this, ref DamageParas.Empty);
                } else {
                    if (CanTriggerSkill(ETriggerCond.BeCrit)) {
                        int rand = DamageCalculate.GetRandomValue(DamageCalculate.ERandomType.Battle) % 10000;
                        if (rand <= m_TriggerSkill.TriggerRate) {
                            iBeAttackParas.Flag[EHitFlag.Destiny] = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// True when the unit has a trigger skill for this condition that is off cooldown and, for
    /// HpRate, when HP is below the rate.
    /// </summary>
    public bool CanTriggerSkill(ETriggerCond iCond) {
        if (m_TriggerSkill.ID == 0) {
            return false;
        }
        if (m_TriggerSkill.skillData.TriggerCond != iCond) {
            return false;
        }
        // Uses the trigger skill's own slot, shared with the cooldown set by TriggerSkill.
        if (m_SkillCDTimes[m_TriggerSkillIndex] > Time.time) {
            return false;
        }
        if (iCond == ETriggerCond.HpRate) {
            // TriggerRate is a fraction of max HP on a 10000 scale; e.g. 3000 allows triggering at
            // 250/1000 HP but not at 300/1000.
            if (m_TriggerSkill.TriggerRate * 0.0001 <= (double)m_CurrectHp / (double)m_MaxHp) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Fires the trigger skill immediately through the simulator without an action state.
    /// </summary>
    public void TriggerSkill(uint iAttackerID = 0) {
        if (m_TriggerSkill.ID == 0) {
            return;
        }
        m_TriggerAttackParas.SkillID = m_TriggerSkill.ID;
        // Enemy-target skills aim at the attacker, or search for a target when none is given.
        if (m_TriggerSkill.skillData.TargetRoleKind == ESkillTarget.Enemy) {
            m_TriggerAttackParas.TargetRoleID = iAttackerID;
            // With no target found, role-targeted skills abort and area skills fire at ID 0's
            // position.
            if (m_TriggerAttackParas.TargetRoleID == 0) {
                m_TriggerAttackParas.TargetRoleID = FindTriggerTarget();
                //如果找不到目标，那么不触发
                if (m_TriggerSkill.skillData.TargetKind == ETargetKind.Role && m_TriggerAttackParas.TargetRoleID == 0) {
                    return;
                }
            }
            m_TriggerAttackParas.TargetRolePos = m_FightMgr.GetRolePosition(m_TriggerAttackParas.TargetRoleID);
        } else {
            // Self or ally-kind skills are centred on this unit.
            m_TriggerAttackParas.TargetRoleID = m_RoleID;
            m_TriggerAttackParas.TargetRolePos = m_Pos;
        }
        //目标没改变， 因为触发技能都是范围的
        m_TriggerAttackParas.TargetPos = m_TriggerAttackParas.TargetRolePos;
        // Switching the origin makes m_AttackParas and AttackSkill return the trigger values
        // during the calculation, and it is restored right after.
        m_AttackOrigin = EAttackOrigin.Trigger;
        m_FightMgr.FightUnitHitCalculate(this);
        // The cooldown stamp is written after the hit calculation.
        if (m_TriggerSkill.CoolDownSecs > 0) {
            m_SkillCDTimes[m_TriggerSkillIndex] = Time.time + m_TriggerSkill.CoolDownSecs;
        }
        m_AttackOrigin = EAttackOrigin.Active;
        // Only Normal and Kill triggers play the Destiny effect here.
        if (m_TriggerSkill.skillData.TriggerCond == ETriggerCond.Normal || m_TriggerSkill.skillData.TriggerCond == ETriggerCond.Kill) {
            ShowDestiny();
        }
    }

    /// <summary>
    /// Plays the Destiny effect on the role; it needs a controller.
    /// </summary>
    private void ShowDestiny() {
        HitFlag flag = new HitFlag();
        flag[EHitFlag.Destiny] = true;
        Role.Destiny(flag);
    }

    /// <summary>
    /// Checks in order: alive, owned, active type, global cooldown (normal attacks exempt), own
    /// cooldown, HP cost below current HP, then state and status limits by skill kind.
    /// </summary>
    public bool CheckCanUseActiveSkill(ushort iSKillID) {
        if (m_ActionState == ERoleState.Dead) {
            return false;
        }
        int index = GetSkillIndex(iSKillID);
        if (index == -1) {
            return false;
        }
        if (m_Skills[index].skillData.ActiveType != ESkillActiveType.Active) {
            return false;
        }
        // Normal attacks bypass the global cooldown.
        if ((!Function.IsNormalAttack(iSKillID) && m_GCDTime > Time.time)) {
            return false;
        }
        if (m_SkillCDTimes[index] > Time.time) {
            return false;
        }
        // The cost must be strictly less than current HP; e.g. cost 100 at 100 HP is refused.
        if (m_Skills[index].CostHP >= m_CurrectHp) {
            return false;
        }
        // Cleansing skills have their own state and status checks.
        if (m_Skills[index].skillData.kind == ESkillKind.RemoveDebuff) {
            if (!m_LimitActionStatusFlag.CanUseRemoveSkill()) {
                return false;
            }
            if (!m_ActionState.CanUseRemoveSkill()) {
                return false;
            }
        } else if (Function.IsNormalAttack(iSKillID)) {
            // Normal attacks use their own status limit check.
            if (!m_ActionState.CanUseAllSkill()) {
                return false;
            }
            if (!m_LimitActionStatusFlag.CanUseNormalAttack()) {
                return false;
            }
        } else {
            if (!m_ActionState.CanUseAllSkill()) {
                return false;
            }
            if (!m_LimitActionStatusFlag.CanUseAllSkill()) {
                return false;
            }
        }
        return true;
    }

    /**
     * 反弹伤害
     * **/
    private void CounterDamage(ref BeAttackParas iBeAttackParas) {
        // Uses the strongest CounterDamage status.
        Status iSpecEffect = GetSpecEffect(EStatusSpecEffect.CounterDamage, true);
        if (iSpecEffect == null) {
            return;
        }
        FightUnit m_AttackUnit = m_FightMgr.GetFightUnit(iBeAttackParas.AttackerRoleID);
        // An attacker with immunity bit 12 set is not hit back.
        if (m_AttackUnit == null || m_AttackUnit.m_ImmuneFlag[12]) {
            return;
        }
        BeAttackParas paras;
        paras = new BeAttackParas();
        paras.AttackerRoleID = m_RoleID;
        // Reflected damage is a share of the incoming damage on a 10000 scale; e.g. -2000 at 1500
        // gives -300.
        paras.HitValue = (int)Math.Floor(iBeAttackParas.HitValue * iSpecEffect.GetAttrEffect(0).value * 0.0001);
        // Math.Min keeps the result at least MinDamage in size, since both values are negative.
        paras.HitValue = Math.Min(paras.HitValue, -DamageCalculate.MinDamage);
        paras.BeAttackOrigin = EAttackOrigin.CounterDamage;
        m_AttackUnit.BeAttack(ref paras, null);
        // Reflection can kill the attacker, which may fire this unit's Kill trigger.
        if (m_AttackUnit.m_IsDead) {
            if (DamageCalculate.m_BattleKind == EBattleKind.PVP) {
                NumericalVerify.RecordCounterDamager(m_AttackUnit, this, iBeAttackParas.HitValue, paras.HitValue);
            }
            // The trigger roll passes when the random value modulo 10000 does not exceed
            // TriggerRate.
            if (CanTriggerSkill(ETriggerCond.Kill)) {
                int rand = DamageCalculate.GetRandomValue(DamageCalculate.ERandomType.Battle) % 10000;
                if (rand <= m_TriggerSkill.TriggerRate) {
                    TriggerSkill();
                }
            }
        }
    }

    /// <summary>
    /// Casts a summoner skill instantly: no action or state, a direct hit calculation, then a 1.5 s
    /// global cooldown and the simulator's summoner cooldown.
    /// </summary>
    public void SummonerSkill(AttackParas iAttackParas) {
        m_ActiveAttackParas = iAttackParas;
        //设置攻击技能
        int skillPos = SetAttackSkill();
        if (skillPos == -1) {
            return;
        }

        // A slot is required, so the skill must be in m_Skills unless it is a normal attack.
        m_FightMgr.FightUnitHitCalculate(this);
        Singleton<Stage>.Inst.player.SummonerEffect(m_AttackSkill.ID);
        //GCD，CD
        m_GCDTime = Time.time + 1.5f;
        // The slot cooldown comes from the simulator rather than the skill record, and the scroll
        // UI shows the same length.
        m_SkillCDTimes[skillPos] = Time.time + m_FightMgr.SummerSkillCDSecs;
        UIBattle battleUI = UIs.GetUI<UIBattle>();
        if (battleUI) {
            battleUI.MysteryScroll_Show(m_Skills[skillPos].ID, m_FightMgr.SummerSkillCDSecs);
        }
    }
    /// <summary>
    /// Casts a skill the unit need not own, at level 1, with no cooldown, state or action.
    /// </summary>
    public void FriendSkill(AttackParas iAttackParas) {
        m_ActiveAttackParas = iAttackParas;
        m_AttackSkill = new SkillSaveData(iAttackParas.SkillID, 1);
        // Unknown skill IDs are dropped before any calculation.
        if (m_AttackSkill.skillData == null) {
            return;
        }
        m_FightMgr.FightUnitHitCalculate(this);
    }

    /// <summary>
    /// One static set shared by every unit and refilled on each search, which avoids allocating a
    /// new set per call.
    /// </summary>
    private static HashSet<uint> targets = new HashSet<uint>();
    /// <summary>
    /// Returns the trigger skill's main target if the AI finds it within effective distance,
    /// otherwise 0.
    /// </summary>
    private uint FindTriggerTarget() {
        AIManager.GetAlternateTargets(Role, m_TriggerSkill.skillData.TargetRoleKind, ref targets, true);
        RoleController target;
        Vector3 targetPos;
        EDistanceTip tip = AIManager.GetSkillMainTarget(Role, m_TriggerSkill, targets, out target, out targetPos, true);
        return (target == null || tip != EDistanceTip.Effective) ? 0 : target.roleId;
    }

    /**
     * 设置冲锋路线
     * 冲锋技能， 朝向玩家的冲锋，碰到就停下
     * **/
    private void UpdateRushPath(ushort iActionTime = 0) {
        // A nonzero iActionTime marks the start of a charge: the counter is reset, the action time
        // is saved and the AI is told the charge target.
        if (iActionTime != 0) {
            m_UpdateChargeTimes = 0;
            ChargeActionTime = iActionTime;
            Role.AI.ChargeTargetRoleID = m_AttackParas.TargetRoleID;
        }
        // At most 10 path updates are allowed per charge; on the 11th the role is stopped.
        m_UpdateChargeTimes++;
        if (m_UpdateChargeTimes > 10) {
            Role.StopMove();
            return;
        }
        FightUnit m_RushTarget = m_FightMgr.GetFightUnit(m_AttackParas.TargetRoleID);
        // Updates are skipped for a missing or dead target, or when already touching it. In that
        // case the retarget time is not renewed, so Update keeps calling this each frame and the
        // counter reaches its limit.
        if (m_RushTarget == null || m_RushTarget.m_IsDead || (iActionTime == 0 && (m_Pos - m_RushTarget.m_Pos).sqrMagnitude < Math.Pow(m_RoleRadius + m_RushTarget.m_RoleRadius, 2))) {
            return;
        }
        m_SaveMoveParas.TargetPos = m_RushTarget.m_Pos;
        m_SaveMoveParas.Type = EMoveType.Rush;
        // Charges run at a fixed 48 units per second.
        m_SaveMoveParas.Speed = 48f;
        MoveTo(m_SaveMoveParas);
        m_SaveMoveParas = new MoveParas();
        // The next retarget is 0.1 s later.
        m_UpdateChargeTargetPosTime = Time.time + 0.1f;
    }

    /// <summary>
    /// Called when the charge movement ends; strikes if the target is still alive, otherwise closes
    /// the action in 0.1 s.
    /// </summary>
    public void RushFinish() {
        if (m_ActionState != ERoleState.Rush) {
            return;
        }
        m_bMoving = false;
        FightUnit m_RushTarget = m_FightMgr.GetFightUnit(m_AttackParas.TargetRoleID);
        // The strike plays the saved charge action, and its hit lands at once instead of at an
        // action offset.
        if (m_RushTarget != null && !m_RushTarget.m_IsDead) {
            Role.SkillStart(AttackSkillID, ChargeActionTime, 0, Vector3.zero);
            SetRoleState(ERoleState.StartAction, ChargeActionTime / 1000f, ERoleState.EndAction, true);
            Hit();
        } else {
            SetRoleState(ERoleState.EndAction, 0.1f, ERoleState.None, true);
        }
    }

    /// <summary>
    /// Also called from SetRoleState when Rush ends; it needs a Role with an AI.
    /// </summary>
    private void ClearCharge() {
        Role.AI.ChargeTargetRoleID = 0;
        m_UpdateChargeTargetPosTime = 0f;
        ChargeActionTime = 0;
    }

    /// <summary>
    /// bBegin sets the first hit one interval ahead and the end after the skill duration; later
    /// calls hit whenever the hit time passes and then advance it by one interval.
    /// </summary>
    private void UpdateLoopAttack(bool bBegin = false) {
        if (bBegin) {
            // GuideIntervalTime is in tenths of a second; e.g. 5 gives 0.5 s.
            m_LoopAttackHitTime = Time.time + m_AttackSkill.skillData.GuideIntervalTime * 0.1f;
            m_LoopAttackEndTime = Time.time + m_AttackSkill.DurationSecs;
        } else {
            // e.g. interval 0.5 s over 3 s gives hits at 0.5, 1.0 … 3.0 s, up to six hits.
            if (m_LoopAttackHitTime > 0f && m_LoopAttackHitTime <= Time.time) {
                Hit();
                m_LoopAttackHitTime += m_AttackSkill.skillData.GuideIntervalTime * 0.1f;
                // Once the next hit would fall past the end, both stamps are cleared so no more
                // hits fire.
                if (m_LoopAttackHitTime > m_LoopAttackEndTime) {
                    m_LoopAttackHitTime = 0f;
                    m_LoopAttackEndTime = 0f;
                }
            }
        }
    }

    /// <summary>
    /// Teleports next to the target at a distance equal to the sum of both radii, behind it by
    /// default or on the near side otherwise.
    /// </summary>
    private void FlashTo(uint iRoleID, EChargePosition iDir = EChargePosition.Back) {
        FightUnit m_Lock = m_FightMgr.GetFightUnit(iRoleID);
        if (m_Lock == null) {
            return;
        }
        // Points from this unit to the target, scaled to the combined radii.
        Vector3 dirToLock = (m_Lock.m_Pos - m_Pos).normalized * (m_Lock.m_RoleRadius + m_RoleRadius);
        // Back adds the offset past the target; the other choice subtracts it, landing between the
        // two units.
        Vector3 originalTargetPos = m_Lock.m_Pos + (iDir == EChargePosition.Back ? dirToLock : dirToLock * -1f);
        // The point is clamped to where this unit can stand, measured from the target's position.
        Vector3 pos = Singleton<Stage>.Inst.GetPosOfOnesCanStand(m_Lock.m_Pos, m_RoleRadius, originalTargetPos);
        D.Log("Flash Pos Check From: {0} To: {1} Result: {2}", m_Lock.m_Pos, originalTargetPos, pos);
        Role.TeleportToPosition(pos, EObjectTeleport.Skill);
    }

    /// <summary>
    /// Reads the weapon rank from the role's attributes.
    /// </summary>
    public EItemColor GetWeaponRank() {
        return m_RoleData.m_Attr.WeaponRank;
    }

    /// <summary>
    /// Attributes flagged as shown by rate are stored 100 times larger; e.g. 2550 reads as 25
    /// unless iCheckRate is false.
    /// </summary>
    public uint GetAttribute(EAdvAttribute iAdvAttr, bool iCheckRate = true) {
        if (iCheckRate && iAdvAttr.IsShowRate()) {
            return (uint)Math.Floor(m_RoleData.m_Attr.AdvAttrs[(int)iAdvAttr] * 0.01);
        }
        return m_RoleData.m_Attr.AdvAttrs[(int)iAdvAttr];
    }

    /// <summary>
    /// Returns the raw battle attribute by enum index.
    /// </summary>
    public int GetAttribute(EBattleAttribute iBattleAttr) {
        return m_RoleData.m_Attr.BattleAttrs[(int)iBattleAttr];
    }

    /// <summary>
    /// Rebuilds the status-driven attribute effects from scratch: clears them, sums every attribute
    /// status, flags weakness, then recomputes the battle values.
    /// </summary>
    public void CalcStatusAttribute() {
        // Clearing first means removed statuses drop out without having to be subtracted.
        Array.Clear(m_RoleData.m_Attr.UnfixedAttrEffects, 0, m_RoleData.m_Attr.UnfixedAttrEffects.Length);
        foreach (Status iStatus in m_StatusSets[(int)EStatusKind.Attribute]) {
            for (int i = 0; i < iStatus.statusData.attributeAdd.Length; i++) {
                FightFormula.AddOneAttributeEffect(m_RoleData.m_Attr.UnfixedAttrEffects, iStatus.GetAttrEffect(i));
            }
        }
        // Bit 1 of this flag tells the formula that a Weak status is present.
        BitSingleFlag iFlag = new BitSingleFlag();
        if (GetSpecEffect(EStatusSpecEffect.Weak) != null) {
            iFlag[1] = true;
        }
        //更改战斗值属性
        FightFormula.GetAttribute(ref m_RoleData.m_Attr, iFlag, m_RoleData.m_Appearance.m_ModelKind);
        //如果氪金增加属性然后吃药或者装备， 会混乱
        if (m_RoleData.m_Attr.AdvAttrs[(int)EAdvAttribute.MaxHp] < m_CurrectHp) {   //避免血量溢出
            // A lowered max HP pulls current HP down to it.
            m_RoleData.m_Appearance.currentHp = m_RoleData.m_Attr.AdvAttrs[(int)EAdvAttribute.MaxHp];
        }
        // The attribute dump is only written when battle logging is on.
        if (!UIDebug.battleLog) { return; }
        D.Log("Role[" + m_RoleID + "] Attribute: " + '\n' + m_RoleData.m_Attr.ToString());
    }

    /// <summary>
    /// Adds a status if allowed, replacing any status of the same group, then applies its
    /// kind-specific effect and tells the Role.
    /// </summary>
    public void TryToAddStatus(Status iNewStatus, FightUnit iAttacker, ref DamageParas iDamageParas) {
        if (!CanAddStatus(iNewStatus)) {
            return;
        }
        // Only one status per group: the old one is fully removed, undoing its effects, before the
        // new one is stored.
        if (m_Statuses.ContainsKey(iNewStatus.statusData.GroupID)) {
            DeleteStatus(m_Statuses[iNewStatus.statusData.GroupID]);
        }
        // The dictionary and the per-kind set must be updated together; DeleteStatus removes from
        // both.
        m_Statuses.Add(iNewStatus.statusData.GroupID, iNewStatus);
        m_StatusSets[(int)iNewStatus.statusData.Kind].Add(iNewStatus);
        // Attribute statuses recompute stats, role statuses start forced states or moves, special
        // statuses update flags, and damage statuses apply their first hit at once.
        switch (iNewStatus.statusData.Kind) {
            case EStatusKind.Attribute:
                CalcStatusAttribute();
                break;
            case EStatusKind.RoleStatus:
                AddRoleStatus(iNewStatus, iAttacker);
                break;
            case EStatusKind.Special:
                AddSpecialStatus(iNewStatus, iAttacker);
                break;
            case EStatusKind.Damage:
                CalculateStatusDamage(iNewStatus, iAttacker, ref iDamageParas);
                break;
        }
        // Role presence is tested through the Unity object's bool conversion, as elsewhere in this
        // class.
        if (Role) {
            Role.AddStatus(iNewStatus.ID);
        }
    }

    /// <summary>
    /// Rejects status ID 0, forced role statuses while already being forced or during a loop
    /// attack, immune kinds, and replacements the existing status refuses.
    /// </summary>
    private bool CanAddStatus(Status iStatus) {
        if (iStatus.ID == 0) {
            return false;
        }
        // The 40-status limit is checked only when the status's group is already present.
        if (m_Statuses.ContainsKey(iStatus.statusData.GroupID) && m_Statuses.Count >= 40) {
            return false;
        }
        //强制移动中不加强制移动
        if (iStatus.statusData.Kind == EStatusKind.RoleStatus) {
            // Reading m_bMoving refreshes arrival first, so a forced move that just ended no
            // longer blocks.
            if (m_ActionState.IsForceMoveStatus() && m_bMoving) {
                return false;
            }
            if (m_ActionState == ERoleState.LoopAttack) {
                return false;
            }
        }
        // An Immune status with value 1 blocks damage-over-time statuses and value 2 blocks
        // debuffs; other values block neither.
        Status m_Immune = GetSpecEffect(EStatusSpecEffect.Immune);
        if (m_Immune != null) {
            if (m_Immune.statusData.attributeAdd[0].value == 1 && iStatus.statusData.isDOT) {
                return false;
            } else if (m_Immune.statusData.attributeAdd[0].value == 2 && iStatus.statusData.isDebuff) {
                return false;
            }
        }
        // The status's first effect kind maps to an immunity bit.
        if (m_ImmuneFlag[(int)((EStatusSpecEffect)iStatus.statusData.attributeAdd[0].kind).ToImmuneFlag()]) {
            return false;
        }
        //是否可以覆盖
        if (m_Statuses.ContainsKey(iStatus.statusData.GroupID)) {
            // For a group already present, the new status decides through CanCover whether it may
            // replace the old one.
            return iStatus.CanCover(m_Statuses[iStatus.statusData.GroupID]);
        }
        return true;
    }
    /// <summary>
    /// Removes from both collections, undoes the kind-specific effect and tells the Role; a null
    /// status is ignored.
    /// </summary>
    private void DeleteStatus(Status iDelStatus) {
        if (iDelStatus == null) {
            return;
        }
        // Removal uses the status's own group ID, so it must be the instance stored for that
        // group.
        m_StatusSets[(int)iDelStatus.statusData.Kind].Remove(iDelStatus);
        m_Statuses.Remove(iDelStatus.statusData.GroupID);
        switch (iDelStatus.statusData.Kind) {
            case EStatusKind.Attribute:
                CalcStatusAttribute();
                break;
            case EStatusKind.RoleStatus:
                DeleteRoleStatus(iDelStatus);
                break;
            case EStatusKind.Special:
                DeleteSpecialStatus(iDelStatus);
                break;
            default:
                break;
        }
        if (Role) {
            Role.RemoveStatus(iDelStatus.ID);
        }
    }

    /// <summary>
    /// Queues every debuff and removes them after the scan, so m_Statuses is not changed while it
    /// is enumerated.
    /// </summary>
    public void RemoveDebuff() {
        foreach (Status i in m_Statuses.Values) {
            if (i.statusData.isDebuff) {
                // Reuses the shared queue, which may also hold statuses queued by the caller.
                m_WaitingDeleteStatuses.Add(i);
            }
        }
        // Empties the shared queue.
        DeleteStatuses();
    }

    /// <summary>
    /// Strips positive attribute buffs, using the same queue-then-delete pattern.
    /// </summary>
    private void RemoveAddAttrBuff() {
        foreach (Status i in m_Statuses.Values) {
            if (i.statusData.Kind == EStatusKind.Attribute && i.statusData.IsGood) {
                m_WaitingDeleteStatuses.Add(i);
            }
        }
        DeleteStatuses();
    }

    /// <summary>
    /// Strips damage-over-time statuses, using the same queue-then-delete pattern.
    /// </summary>
    private void RemoveDOT() {
        foreach (Status i in m_Statuses.Values) {
            if (i.statusData.isDOT) {
                m_WaitingDeleteStatuses.Add(i);
            }
        }
        DeleteStatuses();
    }

    /// <summary>
    /// Starts a forced state for the status's duration and, for suction or knockback, a forced move
    /// that covers its distance in 0.3 s.
    /// </summary>
    private void AddRoleStatus(Status iStatus, FightUnit iAttacker) {
        // Any tracked move is dropped before the forced one.
        StopMove();
        m_IsInRoleStatus = true;
        EStatusSpecEffect iSpecEffect = (EStatusSpecEffect)iStatus.statusData.attributeAdd[0].kind;
        switch (iSpecEffect) {
            case EStatusSpecEffect.Suction:
                // Suction pulls the unit toward the attacker until their edges touch; it does
                // nothing when they already overlap.
                SetRoleState(ERoleState.Suction, iStatus.DurationSecs, ERoleState.None, true);
                //当处于碰边缘时，就不吸取了
                if ((iAttacker.m_Pos - m_Pos).sqrMagnitude < Math.Pow(m_RoleRadius + iAttacker.m_RoleRadius, 2)) {
                    return;
                }
                // The pull stays on the horizontal plane.
                Vector3 dir = iAttacker.m_Pos - m_Pos;
                dir.y = 0;
                //不能超过自己的半径
                Vector3 moveStep = dir.normalized * (Vector3.Distance(iAttacker.m_Pos, m_Pos) - (m_RoleRadius + iAttacker.m_RoleRadius));
                // e.g. 3 units apart with radii 0.5 and 0.5 gives a 2-unit pull.
                m_SaveMoveParas.TargetPos = m_Pos + moveStep;
                break;
            case EStatusSpecEffect.Dizzy:
                // Dizzy only locks the state and does not move the unit.
                SetRoleState(ERoleState.Dizzy, iStatus.DurationSecs, ERoleState.None, true);
                return;
            case EStatusSpecEffect.KnockBack:
                SetRoleState(ERoleState.KnockBackByStatus, iStatus.DurationSecs, ERoleState.None, true);
                Vector3 dirKnockBack = m_Pos - iAttacker.m_Pos;
                dirKnockBack.y = 0;
                // The distance is the status value in hundredths; e.g. 300 pushes 3 units away
                // from the attacker.
                Vector3 moveKnockBack = dirKnockBack.normalized * (iStatus.GetAttrEffect(0).value * 0.01f);
                m_SaveMoveParas.TargetPos = m_Pos + moveKnockBack;
                break;
        }
        // The scratch request is used as a forced move.
        m_SaveMoveParas.Type = EMoveType.Force;
        // Speed is chosen so that the move takes 0.3 s; e.g. 2 units gives about 6.67 per second.
        m_SaveMoveParas.Speed = (Vector3.Distance(m_SaveMoveParas.TargetPos, m_Pos) / 0.3f);
        MoveTo(m_SaveMoveParas);
        m_SaveMoveParas = new MoveParas();
    }

    /// <summary>
    /// Clears the role-status mark and, when the status was removed early, ends its forced state.
    /// </summary>
    private void DeleteRoleStatus(Status iStatus) {
        // A status ending on its own leaves the state to the timeout set in AddRoleStatus.
        if (!iStatus.bEnding) {
            SetRoleState(ERoleState.None, 0, ERoleState.None, true);
        }
        m_IsInRoleStatus = false;
    }

    /// <summary>
    /// Finds a special status whose first effect kind matches. Without bGetPowerful the first match
    /// is returned; with it, the highest EffectValue wins, but the scan stops early at a match
    /// whose value is 0.
    /// </summary>
    public Status GetSpecEffect(EStatusSpecEffect iEffect, bool bGetPowerful = false) {
        Status iBest = null;
        foreach (Status i in m_StatusSets[(int)EStatusKind.Special]) {
            if ((byte)i.statusData.attributeAdd[0].kind == (byte)iEffect) {
                // Ties keep the earlier status.
                if (iBest == null || i.EffectValue > iBest.EffectValue) {
                    iBest = i;
                }
                // Set iteration order is unspecified, so the first match is not fixed.
                if (!bGetPowerful || i.EffectValue == 0) {
                    break;
                }
            }
        }
        return iBest;
    }

    /// <summary>
    /// Returns 0 when no matching status exists.
    /// </summary>
    public int GetSpecEffectValue(EStatusSpecEffect iEffect, bool bGetPowerful) {
        Status iStatus = GetSpecEffect(iEffect, bGetPowerful);
        return iStatus == null ? 0 : iStatus.EffectValue;
    }

    /// <summary>
    /// Applies a special status's side effect, then sets its mapped limit-action and must-be-crit
    /// bits.
    /// </summary>
    private void AddSpecialStatus(Status iNewStatus, FightUnit iAttacker) {
        EStatusSpecEffect iSpecEffect = (EStatusSpecEffect)iNewStatus.statusData.attributeAdd[0].kind;
        switch (iSpecEffect) {
            case EStatusSpecEffect.Taunt:
                // Taunt locks the forced target onto the status's source; ForceDo then drives the
                // unit toward it.
                m_ForceTargetRole = iAttacker;
                break;
            case EStatusSpecEffect.Ignore:
                UpdateFlag(ref m_IngoreFlag, (byte)EStatusSpecEffect.Ignore);
                break;
            case EStatusSpecEffect.Weak:
                CalcStatusAttribute();
                break;
            case EStatusSpecEffect.Vampire:
                // The new status is already in the sets, so the strongest lookup always finds one.
                m_VampireRate = (ushort)GetSpecEffect(EStatusSpecEffect.Vampire, true).EffectValue;
                break;
            case EStatusSpecEffect.MustCrit:
                UpdateFlag(ref m_MustCritFlag, (byte)EStatusSpecEffect.MustCrit);
                break;
            case EStatusSpecEffect.Absorb:
                UpdateAbsorbRates();
                break;
            default:
                break;
        }
        // The limit-action bits feed CheckCanUseActiveSkill and ForceDo.
        m_LimitActionStatusFlag[(int)((EStatusSpecEffect)iNewStatus.statusData.attributeAdd[0].kind).ToStatusLimitAction()] = true;
        m_MustBeCritFlag[(int)((EStatusSpecEffect)iNewStatus.statusData.attributeAdd[0].kind).ToMustCritFlag()] = true;
    }
    /// <summary>
    /// Undoes a special status's effect, recomputing from the statuses that remain, since the
    /// removed one is already out of the sets.
    /// </summary>
    private void DeleteSpecialStatus(Status iStatus) {
        EStatusSpecEffect iSpecEffect = (EStatusSpecEffect)iStatus.statusData.attributeAdd[0].kind;
        switch (iSpecEffect) {
            case EStatusSpecEffect.Taunt:
                m_ForceTargetRole = null;
                break;
            case EStatusSpecEffect.Ignore:
                UpdateFlag(ref m_IngoreFlag, (byte)EStatusSpecEffect.Ignore);
                break;
            case EStatusSpecEffect.Weak:
                CalcStatusAttribute();
                break;
            case EStatusSpecEffect.Vampire:
                // Falls back to 0 when no Vampire status remains.
                Status vampirStatus = GetSpecEffect(EStatusSpecEffect.Vampire, true);
                m_VampireRate = vampirStatus == null ? (ushort)0 : (ushort)(vampirStatus.EffectValue);
                break;
            case EStatusSpecEffect.MustCrit:
                UpdateFlag(ref m_MustCritFlag, (byte)EStatusSpecEffect.MustCrit);
                break;
            case EStatusSpecEffect.Absorb:
                UpdateAbsorbRates();
                break;
            default:
                break;
        }
        // These bits are cleared outright rather than recomputed from the remaining statuses.
        m_LimitActionStatusFlag[(int)((EStatusSpecEffect)iStatus.statusData.attributeAdd[0].kind).ToStatusLimitAction()] = false;
        m_MustBeCritFlag[(int)((EStatusSpecEffect)iStatus.statusData.attributeAdd[0].kind).ToMustCritFlag()] = false;
    }

    /// <summary>
    /// Rebuilds a flag by OR-ing the low byte of the value of each special status of the kind; e.g.
    /// values 1 and 4 give 5.
    /// </summary>
    private void UpdateFlag(ref BitSingleFlag iFlag, byte iStatusEffectKind) {
        iFlag.flag = 0;
        foreach (Status i in m_StatusSets[(int)EStatusKind.Special]) {
            if ((byte)(i.statusData.attributeAdd[0].kind) == iStatusEffectKind) {
                // Only the low 8 bits of each value are used.
                iFlag.flag |= (byte)((uint)i.statusData.attributeAdd[0].value & 0xff);
            }
        }
    }

    /// <summary>
    /// Keeps, for each hurt kind, the highest absorb value among current special statuses.
    /// </summary>
    private void UpdateAbsorbRates() {
        Array.Clear(m_AbsorbRates, 0, m_AbsorbRates.Length);
        foreach (Status i in m_StatusSets[(int)EStatusKind.Special]) {
            if ((EStatusSpecEffect)i.statusData.attributeAdd[0].kind != EStatusSpecEffect.Absorb) {
                continue;
            }
            // Higher rates for the same kind replace lower ones instead of stacking.
            if (m_AbsorbRates[(int)i.statusData.hurtKind] < i.EffectValue) {
                m_AbsorbRates[(int)i.statusData.hurtKind] = i.EffectValue;
            }
        }
    }

    /// <summary>
    /// Normal, External and Internal damage add their own rate to slot 0's, capped at 10000; every
    /// other type absorbs nothing.
    /// </summary>
    private int GetAbsorbRate(EDamageType iDamageType) {
        switch (iDamageType) {
            case EDamageType.Normal:
            case EDamageType.External:
            case EDamageType.Internal:
                // e.g. slot 0 at 1000 and the type at 2500 gives 3500.
                return Math.Min(m_AbsorbRates[(int)iDamageType] + m_AbsorbRates[0], 10000);
            default:
                return 0;
        }
    }

    /// <summary>
    /// Stores the source on the status, computes its damage and applies the first tick immediately
    /// through BeAttack.
    /// </summary>
    private void CalculateStatusDamage(Status iStatus, FightUnit iAttacker, ref DamageParas iDamageParas) {
        // Update later reads Attacker to heal or reward the source for later ticks.
        iStatus.Attacker = iAttacker;
        BeAttackParas paras;
        DamageCalculate.CalculateStatusOnceRealDamage(this, iStatus, ref iDamageParas, out paras);
        bool[] counterDamage = null;
        // When the trigger skill reacts to being hurt, one trigger roll per future tick is made
        // now and stored with the status.
        if (m_TriggerSkill.ID > 0) {
            if (m_TriggerSkill.skillData.TriggerCond == ETriggerCond.Hurt) {
                if (paras.HitValue < 0 && iStatus.EffectTimes > 0) {
                    counterDamage = new bool[iStatus.EffectTimes];
                    for (int i = 0; i < counterDamage.Length; i++) {
                        // Each roll passes when the random value modulo 10000 does not exceed
                        // TriggerRate.
                        counterDamage[i] = DamageCalculate.GetRandomValue(DamageCalculate.ERandomType.Battle) % 10000 <= m_TriggerSkill.TriggerRate;
                    }
                }
            }
        }
        // The stored parameters are read back so the first tick uses the same values as later
        // ones.
        iStatus.SetBeAttackParas(paras, counterDamage);
        paras = iStatus.GetBeAttackParas();
        BeAttack(ref paras, iStatus);
    }

    /// <summary>
    /// Copies each status's ID and level into the verify record, in dictionary order, after zeroing
    /// it.
    /// </summary>
    public void GetStatuses(ref UnitVerify iUnit) {
        Array.Clear(iUnit.Statuses, 0, iUnit.Statuses.Length);
        int i = 0;
        // The record needs one entry per held status.
        foreach (Status j in m_Statuses.Values) {
            iUnit.Statuses[i].ID = j.ID;
            iUnit.Statuses[i].Level = j.Level;
            i++;
        }
    }

    /// <summary>
    /// Runs every 0.5 s. Limit bit 1 makes the unit attack or walk toward its forced target; limit
    /// bit 2 makes it wander.
    /// </summary>
    private void ForceDo() {
        if (m_LimitActionStatusFlag[1]) {
            // If the forced target is gone or dead, the Taunt status is dropped and nothing else
            // is done this round.
            FightUnit m_TauntTarget = m_FightMgr.GetFightUnit(m_ForceTargetRole);
            if (m_TauntTarget == null || m_TauntTarget.m_IsDead) {
                Status iTaunt = GetSpecEffect(EStatusSpecEffect.Taunt);
                if (iTaunt != null) {
                    DeleteStatus(iTaunt);
                }
                return;
            }
            // A unit busy in a state that blocks skills waits for the next check.
            if (!m_ActionState.CanUseAllSkill()) {
                return;
            }
            // Slot 0 is used as the attack for this behaviour.
            SkillSaveData skillData = m_Skills[0];
            float distance = GetDistance(m_ForceTargetRole);
            // Attacks only when the distance lies within the slot-0 skill's range.
            if (distance <= skillData.maxRange && distance >= skillData.minRange) {
                AttackParas attackParas = new AttackParas(skillData.ID, m_ForceTargetRole.m_Pos, m_ForceTargetRole.m_RoleID);
                Attack(attackParas);
            } else if (!m_bMoving) {
                if (m_ActionState != ERoleState.None) {
                    return;
                }
                // Walks to just inside the maximum range; e.g. 10 units away with maxRange 3 walks
                // 8, ending 2 away.
                Vector3 pos = m_Pos + (m_ForceTargetRole.m_Pos - m_Pos).normalized * Math.Max(distance - skillData.maxRange + 1f, 0f);
                MoveTo(new MoveParas(pos, m_OriMoveSpeed, EMoveType.Walk));
            }
            return;
        }
        // Wandering happens only when idle and not already walking.
        if (m_LimitActionStatusFlag[2]) {
            if (m_ActionState != ERoleState.None) {
                return;
            }
            // Movement is re-requested only after the previous walk ends.
            if (!m_bMoving) {
                MoveTo(new MoveParas(GetRandomMovePos(), m_OriMoveSpeed, EMoveType.Walk));
            }
            return;
        }
    }
    /// <summary>
    /// Picks a random point near the unit and clamps it to where the unit can stand.
    /// </summary>
    private Vector3 GetRandomMovePos() {
        // Random.Range with int bounds excludes the maximum, so each offset lies from -7.00 to
        // 6.99 units.
        Vector3 randomPos = m_Pos + new Vector3(UnityEngine.Random.Range(-700, 700) * 0.01f, 0, UnityEngine.Random.Range(-700, 700) * 0.01f);
        // The result may be shorter than the chosen offset when blocked.
        return Singleton<Stage>.Inst.GetPosOfOnesCanStand(m_Pos, m_RoleRadius, randomPos);
    }

    /// <summary>
    /// Logs the horizontal gap between m_Pos and the controller's position.
    /// </summary>
    private void ShowPositionDiff(float iAllowDis = -1.0f) {
        Vector3 diff = m_Pos - Role.position;
        diff.y = 0;
        // A negative allowance logs every time; otherwise only gaps larger than it are logged.
        if (iAllowDis < 0 || diff.magnitude > iAllowDis) {
            D.Log("Role[" + m_RoleID + "] Diff Pos: " + diff);
        }
    }
}
