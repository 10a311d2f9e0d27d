/*
 * Runs a battle: it keeps the list of fight units and a live count per camp, and moves through the
 * Await, Ready and Running states. While Running, Update ticks each unit and sends the called
 * friend away when its time is up. Player and AI actions come in through InputRoleAction, which
 * checks the stage, then the action, and then starts a move, attack, summoner skill or friend
 * call. FightUnitHitCalculate picks the targets of an attack by range and scope shape, then
 * applies damage, statuses, lifesteal and trigger skills. Pausing records the time, and unpausing
 * shifts every unit's timers and the friend timers forward by the paused span.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FightSimulator
{
    /// <summary>
    /// Lifecycle: ToReady moves from Await or Running to Ready, ReadyToGo moves from Ready to
    /// Running, and End returns to Await.
    /// </summary>
    public enum EState : int
    {
        Await,
        Ready,
        Running
    }

    public const float ActionKnockBackDistance = 1.5f;
    public const float RoleMoveSpeed = 1600f;
    public const float RushMoveSpeed = 48f;
    public const float WhirlwindMoveSpeed = 8f;

    public const float ActionKnockBackMoveDuration = 0.15f;
    public const float ActionKnockBackStateDuration = 0.5f;
    public const float StatusForceMoveDuration = 0.3f;
    public const float DistanceTolerance = 1f;

    public const float NormalSkillCutDelay = 250f;
    public const float NormalSkillContinue = 0.75f;
    public const int PerWeaponNormalSkillCount = 3;

    public const float PlayerSlowScale = 0f;
    public const float PlayerSlowScaleDuration = 0.1f;

    public const float GlobalCooldownSecs = 1.5f;

    public const ushort RoleStatusGroupID = 7;

    public const int SummonerSkillOriginCDSecs = 60;

    public const float MaxFriendHelpDuration = 8f;
    public const float FriendHelpCDSecs = 9.5f;
    public const float MinCoolDownSecs = 10f;

    /// <summary>
    /// Time.time when Pause was called; 0 means not paused, and Pause and UnPause both rely on
    /// that.
    /// </summary>
    float m_PauseTime = 0;
    public FightUnit Summoner;
    int m_SummerSkillCDSecs = 0;
    public int SummerSkillCDSecs
    {
        get { return m_SummerSkillCDSecs; }
        set { m_SummerSkillCDSecs = value; }
    }

    EState m_State = EState.Await;
    public EState State { get { return m_State; } }

    List<FightUnit> m_FightUnits = new List<FightUnit>();
    /// <summary>
    /// Live unit count per camp, indexed by force value; only forces below ERoleCamp.Max are
    /// counted, in AddFightUnit and DeleteFightUnit.
    /// </summary>
    byte[] m_RoleLiveNums = new byte[(int)ERoleCamp.Max];

    /// <summary>
    /// Why units are being deleted. DeleteFightUnit runs the stage-clear kill and the phase-finish
    /// check only while this is Dead; the camp-wide kill and disappear paths switch it for their
    /// duration.
    /// </summary>
    EDeleteCause m_Cause = EDeleteCause.Dead;

    /// <summary>
    /// Scratch set that CampRolesDo reuses to collect IDs before acting on them.
    /// </summary>
    HashSet<uint> m_RoleIDsNote = new HashSet<uint>();

    /// <summary>
    /// Two separate target buffers, so working out targets for a triggered attack does not
    /// overwrite the list used by a self-originated attack.
    /// </summary>
    List<FightUnit> HitTargets = new List<FightUnit>();
    List<FightUnit> TriggerTargets = new List<FightUnit>();

    public uint FriendRoleID = 0;
    public byte FriendHelpTimes = 0;
    /// <summary>
    /// Absolute Time.time values; 0 means unset, and UnPause only shifts them when they are
    /// non-zero.
    /// </summary>
    float FriendDisappearTime = 0;
    float FriendHelpCDTime = 0;

    public FightSimulator()
    {
    }

    /// <summary>
    /// Freezes the battle for a scene change: it pauses the clock and puts every unit, plus the
    /// summoner if there is one, into the ChangeScene state.
    /// </summary>
    public void ToReady()
    {
        if (m_State != EState.Await && m_State != EState.Running)
            return;

        m_State = EState.Ready;
        Pause();

        for (int i = 0; i < m_FightUnits.Count; i++)
        {
            m_FightUnits[i].SetRoleState(ERoleState.ChangeScene, 0, ERoleState.None, false);
        }

        if (Summoner != null)
            Summoner.SetRoleState(ERoleState.ChangeScene, 0, ERoleState.None, true);
    }

    /// <summary>
    /// Resumes from Ready. With bClearState each unit's state is fully cleared; otherwise each unit
    /// is only set back to None.
    /// </summary>
    public void ReadyToGo(bool bClearState)
    {
        if (m_State != EState.Ready)
            return;

        m_State = EState.Running;
        UnPause();

        for (int i = 0; i < m_FightUnits.Count; i++)
        {
            if (bClearState)
                m_FightUnits[i].ClearState();
            else
                m_FightUnits[i].SetRoleState(ERoleState.None, 0, ERoleState.None, false);
        }

        Summoner.SetRoleState(ERoleState.None, 0, ERoleState.None, true);
    }

    public void UnitsBeforeChangeSceneDo()
    {
        for (int i = 0; i < m_FightUnits.Count; i++)
        {
            m_FightUnits[i].ClearState();
            m_FightUnits[i].SetRoleState(ERoleState.ChangeScene, 0, ERoleState.None, false);
        }
    }

    /// <summary>
    /// Only the first Pause is recorded, so nested pauses keep the earliest start time.
    /// </summary>
    public void Pause()
    {
        if (m_PauseTime != 0)
            return;

        m_PauseTime = Time.time;
    }
    public void UnPause()
    {
        if (m_PauseTime == 0)
            return;

        // Example: paused at 100 and resumed at 103 gives a delay of 3, so a friend disappear time
        // of 108 becomes 111.
        float delay = Time.time - m_PauseTime;
        for (int i = 0; i < m_FightUnits.Count; i++)
        {
            m_FightUnits[i].TimeDelay(delay);
        }
        Summoner.TimeDelay(delay);

        if (FriendDisappearTime > 0)
            FriendDisappearTime += delay;
        if (FriendHelpCDTime > 0)
            FriendHelpCDTime += delay;

        m_PauseTime = 0;
    }

    /// <summary>
    /// Resets to Await and drops every unit, the camp counts and all friend state; Summoner is left
    /// as it is.
    /// </summary>
    public void End()
    {
        m_FightUnits.Clear();

        for (int i = 0; i < m_RoleLiveNums.Length; i++)
        {
            m_RoleLiveNums[i] = 0;
        }

        ClearFriendData();

        m_PauseTime = 0;
        m_State = EState.Await;
    }

    public void Update()
    {
        if (m_State != EState.Running)
            return;

        for (int i = 0; i < m_FightUnits.Count; ++i)
        {
            m_FightUnits[i].Update();
        }

        // Once FriendDisappearTime has passed, the current friend, if any is alive, is told to
        // disappear.
        if (FriendDisappearTime <= Time.time)
        {
            FightUnit friendUnit = GetFightUnit(FriendRoleID);
            if (friendUnit != null && !friendUnit.m_IsDead)
            {
                friendUnit.Disappear();
            }
        }
    }

    /// <summary>
    /// The local player goes exactly to iTargetPos. Every other unit takes the next formation slot
    /// from AIManager.GetPosition, numbered 1, 2, 3 and so on in list order, and each spot is also
    /// stored as the role's start position.
    /// </summary>
    public void SetPlayerToStartPoint(Vector3 iTargetPos, float iDirectionAngle)
    {
        int iNextOrderNumber = 1;
        Vector3 InitialPos;
        for (int i = 0; i < m_FightUnits.Count; ++i)
        {
            if (m_FightUnits[i].m_RoleID == Singleton<Stage>.Inst.player.roleId)
            {
                InitialPos = iTargetPos;
            }
            else
            {
                InitialPos = AIManager.GetPosition(iTargetPos, iDirectionAngle, iNextOrderNumber);
                iNextOrderNumber++;
            }

            m_FightUnits[i].Teleport(InitialPos, false);
            m_FightUnits[i].Role.m_StartPosition = InitialPos;
        }
    }

    /// <summary>
    /// Duplicate IDs are ignored, so both the list and the camp count stay unchanged.
    /// </summary>
    public void AddFightUnit(RoleBattleData iRole)
    {
        if (GetFightUnitIndex(iRole.ID) != -1)
            return;

        m_FightUnits.Add(new FightUnit(iRole, this));
        if (iRole.m_Appearance.force < (byte)ERoleCamp.Max)
            m_RoleLiveNums[iRole.m_Appearance.force]++;
    }

    public void DeleteFightUnit(uint iID)
    {
        int index = GetFightUnitIndex(iID);
        if (index != -1)
        {
            FightUnit unit = GetFightUnit(iID);
            if (unit.m_Force < (byte)ERoleCamp.Max)
                m_RoleLiveNums[unit.m_Force]--;
            m_FightUnits.RemoveAt(index);

            NpcStageData stageData;
            // When a killed enemy's stage data says its clearance is Kill, every remaining enemy
            // is killed. The cause is NPCStageFlag while that runs, so any deletions it reaches do
            // not repeat this block or the phase check.
            if (m_Cause == EDeleteCause.Dead
                && unit.m_Force == (byte)ERoleCamp.Enemy
                && Singleton<Data>.Inst.npcStageData.TryGetValue(unit.m_NpcStageID, out stageData)
                && stageData.Clearance == EKILLALL.Kill)
            {
                m_Cause = EDeleteCause.NPCStageFlag;
                CampRolesDo(ECampRolesDo.Die, ERoleCamp.Enemy);
                m_Cause = EDeleteCause.Dead;
            }

            // Losing the friend unit clears the friend slot and passes the help cooldown end time
            // to the battle UI.
            if (unit.m_RoleID == FriendRoleID)
            {
                FriendRoleID = 0;
                FriendDisappearTime = 0;
                UIs.GetUI<UIBattle>().FriendExit(FriendHelpCDTime);
            }

            if (BattleManager.InArena)
                BattleManager.Inst.CreateArenaRole(unit.m_Force);
        }
        
        // This check runs even when the ID was not found, as long as the cause is Dead.
        if (m_Cause == EDeleteCause.Dead)
            BattleManager.Inst.CheckAndDoPhaseFinish();
    }

    public FightUnit GetFightUnit(uint iID)
    {
        int index = GetFightUnitIndex(iID);
        if (index == -1)
            return null;

        return m_FightUnits[index];
    }

    public FightUnit GetFightUnit(FightUnit iUnit)
    {
        for (int i = 0; i < m_FightUnits.Count; ++i)
        {
            if (iUnit == m_FightUnits[i])
                return iUnit;
        }

        return null;
    }

    /// <summary>
    /// Linear search by role ID; returns -1 when the ID is absent.
    /// </summary>
    int GetFightUnitIndex(uint iID)
    {
        for (int i = 0; i < m_FightUnits.Count; ++i)
        {
            if (iID == m_FightUnits[i].m_RoleID)
                return i;
        }

        return -1;
    }

    public byte GetCampLiveRoleNum(ERoleCamp iCamp)
    {
        return m_RoleLiveNums[(int)iCamp];
    }

    /// <summary>
    /// An unknown ID yields Vector3.zero rather than null.
    /// </summary>
    public Vector3 GetRolePosition(uint iID)
    {
        FightUnit unit = GetFightUnit(iID);

        if (unit == null)
        {
            return Vector3.zero;
        }

        return unit.m_Pos;
    }

    public void CampRolesDo(ECampRolesDo iDo, ERoleCamp iCamp = ERoleCamp.Enemy)
    {
        // IDs are collected before acting, because killing or removing a unit can reach
        // DeleteFightUnit and change m_FightUnits mid-loop.
        m_RoleIDsNote.Clear();
        for (int i = 0; i < m_FightUnits.Count; ++i)
        {
            if (m_FightUnits[i].m_Force != (byte)iCamp)
                continue;

            m_RoleIDsNote.Add(m_FightUnits[i].m_RoleID);
        }

        foreach (var item in m_RoleIDsNote)
        {
            switch (iDo)
            {
                case ECampRolesDo.Die:
                    GetFightUnit(item).SetRoleState(ERoleState.Dead, 0, ERoleState.None, true);
                    break;
                case ECampRolesDo.Disappear:
                    // Disappear is used as the delete cause during the call, so the removal skips
                    // the stage-clear and phase-finish logic in DeleteFightUnit.
                    m_Cause = EDeleteCause.Disappear;
                    GetFightUnit(item).Disappear();
                    m_Cause = EDeleteCause.Dead;
                    break;
                default:
                    break;
            }
        }
    }

    public void KillRole(uint iRoleID)
    {
        FightUnit unit = GetFightUnit(iRoleID);
        if (unit != null)
            unit.SetRoleState(ERoleState.Dead, 0, ERoleState.None, true);
    }

    /// <summary>
    /// Counts living player-camp units with the Normal model kind and leaves out the called friend.
    /// </summary>
    public int GetPlayerControlLifeNum()
    {
        int lifeNum = 0;
        for (int i = 0; i < m_FightUnits.Count; ++i)
        {
            if (m_FightUnits[i].m_Force == (byte)ERoleCamp.Player && m_FightUnits[i].m_ModelKind == EModelKind.Normal
                && !m_FightUnits[i].m_IsDead && m_FightUnits[i].m_RoleID != FriendRoleID)
            {
                ++lifeNum;
            }
        }

        return lifeNum;
    }

    /// <summary>
    /// True if any unit is in an action state other than None, Dead or Static.
    /// </summary>
    public bool UnitsInFight()
    {
        for (int i = 0; i < m_FightUnits.Count; i++)
        {
            if (m_FightUnits[i].ActionState != ERoleState.None && m_FightUnits[i].ActionState != ERoleState.Dead && m_FightUnits[i].ActionState != ERoleState.Static)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Actions are ignored unless the battle is Running; each then has to pass the stage check and
    /// the per-kind check before it starts.
    /// </summary>
    public void InputRoleAction(RoleAction iAction)
    {
        if (m_State != EState.Running)
            return;

        if (!RoleAskToDoAction(iAction))
            return;

        if (!CheckActionVaild(iAction))
            return;

            StartAction(iAction);

    }

    void StartAction(RoleAction iAction)
    {
        switch (iAction.GetActionKind())
        {
            case EActionKind.Move:
                FightUnit unit = GetFightUnit(iAction.m_Actor.roleId);
                if (unit == null)
                    return;

                // A player move always walks at the unit's original speed, whatever speed it
                // currently has.
                unit.MoveTo(new MoveParas(iAction.m_Paras.TargetPos, unit.m_OriMoveSpeed, EMoveType.Walk));
                break;
            case EActionKind.Attack:
                FightUnit unit1 = GetFightUnit(iAction.m_Actor.roleId);
                if (unit1 == null)
                    return;

                // CheckAttackVaild has already required a living TargetRole, and this AttackParas
                // constructor reads that target's ID and position.
                unit1.Attack(new AttackParas(iAction.m_Paras ));
                break;
            case EActionKind.Summoner:
                Summoner.SummonerSkill(new AttackParas(iAction.m_Paras.SkillID));
                break;
            case EActionKind.Else:
                if (iAction is RoleAction_CallFriend)
                {
                    CallFriend();
                }
                else if (iAction is RoleAction_RushFinish)
                {
                    FightUnit unit2 = GetFightUnit(iAction.m_Actor.roleId);
                    if (unit2 == null)
                        return;
                    unit2.RushFinish();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Resolves one attack: it finds the targets, rolls the normal-attack trigger, damages each
    /// target, and then applies self and ally statuses, lifesteal, the kill trigger and the player
    /// hit slowdown.
    /// </summary>
    public void FightUnitHitCalculate(FightUnit iAttacker)
    {
        List<FightUnit> targets;
        if (iAttacker.AttackOrigin == EAttackOrigin.Self)
            targets = HitTargets;
        else
            targets = TriggerTargets;

        DamageParas damageParas;
        DamageCalculate.GetDamageParas(iAttacker, out damageParas);
        GetSkillTargets(iAttacker, ref damageParas, targets);

        // The trigger roll takes the random value modulo 10000 and passes when it is at most
        // TriggerRate. With a rate of 2500, residues 0 through 2500 pass.
        if (targets.Count > 0 && Function.IsNormalAttack(iAttacker.AttackSkillID) 
            && iAttacker.CanTriggerSkill(ETriggerCond.Normal)
            && (DamageCalculate.GetRandomValue(DamageCalculate.ERandomType.Battle) % 10000) <= iAttacker.m_TriggerSkill.TriggerRate)
        {
            iAttacker.TriggerSkill(targets[0].m_RoleID);
        }

        BeAttackParas beAttackParas;
        beAttackParas = new BeAttackParas();

        bool killed = false;
        bool hitFlag = false;
        int vampireTotal = 0;
        for (int i = 0; i < targets.Count; ++i)
        {
            FightUnit unit = targets[i];
            if (unit == null || unit.m_IsDead)
                continue;

            DamageCalculate.CalculateRealDamage(iAttacker, unit, ref damageParas, out beAttackParas);
            unit.BeAttack(ref beAttackParas);
            if (unit.m_CurrectHp > 0)
            {
                // Only targets that survive the hit get the skill's enemy-targeted statuses, read
                // from its three statusAdds slots.
                for (int j = 0; j < 3; ++j)
                {
                    StatusAdd statusAdd = iAttacker.AttackSkill.skillData.statusAdds[j];
                    if (statusAdd.targetRoleKind == ESkillTarget.Enemy && statusAdd.statusID > 0)
                        unit.TryToAddStatus(StatusFactory.Get(statusAdd.statusID, iAttacker.AttackSkill.Level, false), iAttacker, ref damageParas);
                }
            }

            hitFlag = true;
            vampireTotal += beAttackParas.RealVampire;

            if (unit.m_IsDead)
                killed = true;

            // If the attacker dies mid-loop, for example from a reflected hit, every later step is
            // skipped: the remaining targets, ally statuses, heal and slowdown.
            if (iAttacker.m_IsDead)
                return;

            // After the first target, a NormalHitEnemy flag turns on the Whirlwind flag for the
            // rest of this calculation.
            if (i == 0 && damageParas.SpecFlag[(int)ESkillStatusSpec.NormalHitEnemy])
                damageParas.SpecFlag[(int)ESkillStatusSpec.Whirlwind] = true;
        }

        if (!iAttacker.m_IsDead)
        {
            AddRemainStatus(iAttacker, ref damageParas);

            // Lifesteal from all targets is added up and healed in one hit.
            if (vampireTotal > 0)
                iAttacker.Role.Hit(new RoleHitParas(ERoleHitKind.Heal, new HitFlag(), vampireTotal, iAttacker.GetNewHP(vampireTotal)));

            if (killed && iAttacker.CanTriggerSkill(ETriggerCond.Kill)
                && (DamageCalculate.GetRandomValue(DamageCalculate.ERandomType.Battle) % 10000) <= iAttacker.m_TriggerSkill.TriggerRate)
            {
                // The kill trigger is given target ID 0, unlike the normal trigger, which aims at
                // the first target.
                iAttacker.TriggerSkill(0);
            }
        }
        else
        {
            return;
        }

        // A hit by a player-controlled attacker sets the time scale to PlayerSlowScale for
        // PlayerSlowScaleDuration.
        if (hitFlag && iAttacker.m_RoleID > 0 && iAttacker.Role.isPlayerControl)
        {
            Main.SetTimeScale(PlayerSlowScale, PlayerSlowScaleDuration);
        }
    }

    /// <summary>
    /// Range check with DistanceTolerance added on both ends. Example: minRange 2 and maxRange 5
    /// accept distances from 1 to 6.
    /// </summary>
    bool InAttackRange(FightUnit iAttacker, FightUnit iBeAttacker)
    {
        float distance = iAttacker.GetDistance(iBeAttacker);
        if (distance > iAttacker.AttackSkill.maxRange + DistanceTolerance || distance < iAttacker.AttackSkill.minRange - DistanceTolerance)
            return false;

        return true;
    }
    /// <summary>
    /// The centre of an area skill. Role-targeted skills use the main target's position, skills
    /// with a maxDistance of 0 use the caster's position, and other skills aim toward TargetPos
    /// with the offset clamped to minDistance and maxDistance times 0.01. Example: minDistance 200,
    /// maxDistance 800 and a target 10 away gives a centre 8 from the caster.
    /// </summary>
    Vector3 GetSkillBasePos(FightUnit iAttacker, FightUnit iMainTarget)
    {
        Vector3 pos = Vector3.zero;
        if (iAttacker.AttackSkill.skillData.TargetKind == ETargetKind.Role && iMainTarget != null)
        {
            pos = iMainTarget.m_Pos;
        }
        else
        {
            if (iAttacker.AttackSkill.maxDistance == 0)
            {
                pos = iAttacker.m_Pos;
            }
            else
            {
                Vector3 directDistance = iAttacker.m_AttackParas.TargetPos - iAttacker.m_Pos;
                if (directDistance.sqrMagnitude < Math.Pow(iAttacker.AttackSkill.minDistance * 0.01, 2))
                    directDistance = directDistance.normalized * iAttacker.AttackSkill.minDistance * 0.01f;

                if (directDistance.sqrMagnitude > Math.Pow(iAttacker.AttackSkill.maxDistance * 0.01, 2))
                    directDistance = directDistance.normalized * iAttacker.AttackSkill.maxDistance * 0.01f;

                pos = directDistance + iAttacker.m_Pos;
            }
        }

        // Height is dropped, so scope tests are made on the ground plane.
        pos.y = 0;

        return pos;
    }
    bool InSkillScope(FightUnit iAttacker, FightUnit iBeAttacker, Vector3 _BasePos)
    {
        switch (iAttacker.AttackSkill.skillData.ScopeKind)
        {
            case ESkillScopeKind.Circle:
                Vector3 distance = iBeAttacker.m_Pos - _BasePos;
                float squareDistance = distance.sqrMagnitude;
                // effectScope2 is a radius in hundredths. Example: 300 gives 3, plus 1 tolerance,
                // so squared distances up to 16 pass.
                if (squareDistance > Math.Pow((iAttacker.AttackSkill.effectScope2 * 0.01) + DistanceTolerance, 2))
                    return false;
                break;
            case ESkillScopeKind.Rectangle:
                AttackParas attackParas = iAttacker.m_AttackParas;
                Vector3 attackDirection = attackParas.TargetRolePos - iAttacker.m_Pos;
                attackDirection.y = 0;
                Vector3 projection = iBeAttacker.m_Pos - _BasePos;
                projection.y = 0;
                // The rectangle runs along the caster-to-target-role direction. Since only squared
                // lengths are compared, a unit the same distance behind the centre also passes the
                // length test.
                Vector3 directProjection = Vector3.Project(projection, attackDirection);
                float squareDirectProjection = directProjection.sqrMagnitude;
                if (squareDirectProjection > Math.Pow(iAttacker.AttackSkill.effectScope2 * 0.01 + DistanceTolerance, 2))
                    return false;
                
                Vector3 verticalProjection = projection - directProjection;
                float squareVerticalProjection = verticalProjection.sqrMagnitude;
                // effectScope1 is the full width, so half of it plus the tolerance is allowed
                // sideways. Example: 200 gives (2+1)/2 = 1.5.
                if (squareVerticalProjection > Math.Pow((iAttacker.AttackSkill.effectScope1 * 0.01 + DistanceTolerance) / 2, 2))
                    return false;
                break;
                
            default:
                //通过状态触发的范围伤害的扩大
                if (Function.IsNormalAttack(iAttacker.AttackSkill.ID))
                {
                    Status status = iAttacker.GetSpecEffect(EStatusSpecEffect.Extend, true);
                    if (status != null)
                    {
                        // The first attribute value of the Extend status acts as a circle radius
                        // in hundredths. Any other skill with an unknown scope hits nothing beyond
                        // the main target.
                        int v = status.GetAttrEffect(0).value;
                        if ((iBeAttacker.m_Pos - _BasePos).sqrMagnitude > Math.Pow(v * 0.01 + DistanceTolerance, 2))
                            return false;
                        return true;
                    }
                }
                return false;
        }

        return true;
    }

    /// <summary>
    /// The main target is added first, whatever its camp, if it can be attacked and the skill
    /// either targets a role or is in range; for single-target skills nothing else is added. The
    /// scope centre is only computed for enemy-targeting skills, since the Friend branch adds every
    /// ally without a scope test.
    /// </summary>
    void GetSkillTargets(FightUnit iAttacker, ref DamageParas iDamageParas, List<FightUnit> iTargets )
    {
        iTargets.Clear();

        FightUnit mainTarget = GetFightUnit(iAttacker.m_AttackParas.TargetRoleID);
        if (mainTarget != null && mainTarget.ActionState.CanBeAttack())
        {
            if (iAttacker.AttackSkill.skillData.targetIsRole || InAttackRange(iAttacker, mainTarget))
                iTargets.Add(mainTarget);
        }

        if (!CanAttackMultipleTarget(iAttacker, ref iDamageParas))
            return;

        Vector3 skillBasePos = Vector3.zero;
        if (iAttacker.AttackSkill.skillData.TargetRoleKind == ESkillTarget.Enemy)
        {
            skillBasePos = GetSkillBasePos(iAttacker, mainTarget);
        }

        for (int i = 0; i < m_FightUnits.Count; ++i)
        {
            if (m_FightUnits[i] == iAttacker || m_FightUnits[i] == mainTarget || !m_FightUnits[i].ActionState.CanBeAttack())
                continue;

            switch (iAttacker.AttackSkill.skillData.TargetRoleKind)
            {
                case ESkillTarget.Friend:
                    if (m_FightUnits[i].m_Force == iAttacker.m_Force)
                        iTargets.Add(m_FightUnits[i]);
                    break;
                case ESkillTarget.Enemy:
                    if (m_FightUnits[i].m_Force == iAttacker.m_Force)
                        break;

                    if (InSkillScope(iAttacker, m_FightUnits[i], skillBasePos))
                    {
                        iTargets.Add(m_FightUnits[i]);
                        // A targetLimit below 10 caps the count, main target included. Example: a
                        // limit of 3 stops after the main target plus two more. A limit of 10 or
                        // more means no cap.
                        if (iAttacker.AttackSkill.skillData.targetLimit < 10
                            && iTargets.Count >= iAttacker.AttackSkill.skillData.targetLimit)   //目标上限
                        {
                            return;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// A skill hits several targets if its data says so, or if this attack's damage parameters
    /// carry NormalHitEnemy.
    /// </summary>
    bool CanAttackMultipleTarget(FightUnit iAttacker, ref DamageParas iDamageParas)
    {
        if (iAttacker.AttackSkill.skillData.isMultipleTarget)
            return true;

        if (iDamageParas.SpecFlag[(int)ESkillStatusSpec.NormalHitEnemy]) 
            return true;

        return false;
    }

    /// <summary>
    /// Only player-camp attackers whose action has a move window, with m_MoveStart before
    /// m_MoveEnd, qualify. From the attacker's side, a missing or out-of-range target always
    /// qualifies; otherwise only a Soldier-rank target that is not in a role status does.
    /// </summary>
    public bool IsSkillSpecialKnockBack(ActionData iActionData, uint iAttacker, uint iBeAttacker, bool iIsAttacker = true)
    {
        FightUnit attacker = GetFightUnit(iAttacker);
        FightUnit BeAttacker = GetFightUnit(iBeAttacker);

        if (attacker == null || iActionData == null)
            return false;

        if (attacker.m_Force != (byte)ERoleCamp.Player)
            return false;

        if (iActionData.m_MoveStart >= iActionData.m_MoveEnd)
            return false;

        if (iIsAttacker)
        {
            if (BeAttacker == null || !InAttackRange(attacker, BeAttacker))
                return true;
        }

        if (BeAttacker == null || BeAttacker.m_NpcRank != ENpcRank.Soldier)
            return false;
        
        if (BeAttacker.IsInRoleStatus)
            return false;

        return true;
    }

    /// <summary>
    /// Applies the skill's non-enemy statuses once per attack. Friend statuses go to every unit of
    /// the attacker's camp, the attacker included.
    /// </summary>
    void AddRemainStatus(FightUnit iAttacker, ref DamageParas iDamageParas)
    {
        for (int j = 0; j < 3; ++j)
        {
            StatusAdd statusAdd = iAttacker.AttackSkill.skillData.statusAdds[j];
            if (statusAdd.targetRoleKind == ESkillTarget.Enemy || statusAdd.statusID == 0)
                continue;

            switch (statusAdd.targetRoleKind)
            {
                case ESkillTarget.Self:
                    iAttacker.TryToAddStatus(StatusFactory.Get(statusAdd.statusID, iAttacker.AttackSkill.Level, false), iAttacker, ref iDamageParas);
                    break;
                case ESkillTarget.Friend:
                    for (int i = 0; i < m_FightUnits.Count; ++i)
                    {
                        if (m_FightUnits[i].m_Force == iAttacker.m_Force)
                        {
                            m_FightUnits[i].TryToAddStatus(StatusFactory.Get(statusAdd.statusID, iAttacker.AttackSkill.Level, false), iAttacker, ref iDamageParas);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

    }

    /// <summary>
    /// Actions sent through the protocol need the Normal stage state, and fight actions also need a
    /// fight scene. Local actions, with ProtocolIndex.None, only need a fight scene.
    /// </summary>
    public bool RoleAskToDoAction(RoleAction iAction)
    {
        if (iAction.m_ProtocolIndex != ProtocolIndex.None)
        {
            if (Singleton<Stage>.Inst.state != EStageState.Normal)
                return false;

            if (iAction.IsFightAction() && !Singleton<Stage>.Inst.IsFightScene())
                return false;
        }
        else
        {
            if (!Singleton<Stage>.Inst.IsFightScene())
                return false;
        }

        return true;
    }

    public bool CheckActionVaild(RoleAction iAction)
    {
        switch (iAction.GetActionKind())
        {
            case EActionKind.Move:
                return CheckMoveVaild(iAction);
            case EActionKind.Attack:
                return CheckAttackVaild(iAction);
            case EActionKind.Summoner:
                return CheckSummonerVaild(iAction);
            default:
                break;
        }

        // Kinds not listed here, such as the friend call and rush finish, pass without a check.
        return true;
    }

    public bool CheckMoveVaild(RoleAction iAction)
    {
        if (!iAction.m_Actor.canMove)
            return false;

        return true;
    }

    public bool CheckAttackVaild(RoleAction iAction)
    {
        FightUnit unit = GetFightUnit(iAction.m_Actor.roleId);
        if (unit == null)
            return false;

        if (!unit.CheckCanUseActiveSkill(iAction.m_Paras.SkillID))
            return false;
        
        if (iAction.m_Paras.TargetRole == null || iAction.m_Paras.TargetRole.isDead)
            return false;

        return true;
    }

    public bool CheckSummonerVaild(RoleAction iAction)
    {
        // Summoner skills are refused in PVP battles.
        if (DamageCalculate.m_BattleKind == EBattleKind.PVP)
            return false;

        if (!Summoner.CheckCanUseActiveSkill(iAction.m_Paras.SkillID))
            return false;

        return true;
    }

    /// <summary>
    /// Only one friend can be present at a time, it needs remaining help uses, and the cooldown
    /// must have expired. Example: a call at t=20 disappears at 28 and allows the next call at
    /// 29.5.
    /// </summary>
    void CallFriend()
    {
        if (FriendRoleID != 0)
            return;
        if (FriendHelpTimes == 0)
            return;
        if (FriendHelpCDTime > Time.time)
            return;

        BattleManager.Inst.CreateFriend();
        FriendDisappearTime = Time.time + MaxFriendHelpDuration;
        FriendHelpCDTime = Time.time + FriendHelpCDSecs;
        FriendHelpTimes--;

        // The friend skill is cast only if a unit with FriendRoleID exists after CreateFriend.
        FightUnit FriendUnit = GetFightUnit(FriendRoleID);
        if (FriendUnit != null)
        {
            AttackParas paras = new AttackParas(389, FriendUnit.m_Pos);
            FriendUnit.FriendSkill(paras);
        }
    }

    void ClearFriendData()
    {
        FriendRoleID = 0;
        FriendHelpTimes = 0;
        FriendDisappearTime = 0;
        FriendHelpCDTime = 0;
    }
}

/// <summary>
/// Movement request; LastUpdateTick starts at 0.
/// </summary>
public struct MoveParas
{
    public Vector3 TargetPos;
    public float Speed;
    public EMoveType Type;
    public float LastUpdateTick;
    public MoveParas(Vector3 iTargetPos, float iSpeed, EMoveType iType = EMoveType.Walk)
    {
        TargetPos = iTargetPos;
        Speed = iSpeed;
        Type = iType;
        LastUpdateTick = 0;
    }
}



public struct AttackParas
{
    public ushort SkillID;
    public Vector3 TargetPos;
    public uint TargetRoleID;
    public Vector3 TargetRolePos;
    public AttackParas(ActionParas iActionParas)
    {
        SkillID = iActionParas.SkillID;
        TargetPos = iActionParas.TargetPos;
        TargetRoleID = iActionParas.TargetRole.roleId;
        TargetRolePos = iActionParas.TargetRole.position;
    }
    /// <summary>
    /// With this constructor TargetRolePos equals TargetPos, and TargetRoleID defaults to 0, which
    /// matches no unit in GetSkillTargets.
    /// </summary>
    public AttackParas(ushort iSkillID, Vector3 iTargetPos = new Vector3(), uint iTargetRoleID = 0)
    {
        SkillID = iSkillID;
        TargetPos = iTargetPos;
        TargetRoleID = iTargetRoleID;
        TargetRolePos = iTargetPos;
    }
}
