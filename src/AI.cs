/*
 * Loads AI behavior records from a binary blob into a static table keyed by ID, hands each role an
 * AI object, and picks skill targets and attack positions. RegisterAI puts friendly roles into one
 * shared AIGroup, which keeps its members sorted by move weight; every other role gets a single
 * shared plain AI. GetAlternateTargets fills a candidate set, and GetSkillMainTarget then picks
 * one role from that set and reports whether it is in range. GetAttackPosition searches for a
 * place to stand. It tests each spot with IsPosValidAbsolute for standability and chase leash, and
 * with IsPosValidRelative for overlap, which AIGroup also checks against higher-weight members.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
public static class AIManager
{
    public const int CDGroupNum = 10;
    static Dictionary<ushort, AIData> m_AIDatas = new Dictionary<ushort, AIData>();
    static Dictionary<int, AIGroup> m_AIGroups = new Dictionary<int, AIGroup>();
    public const int NoneAIGroupID = 0;
    public const int FriendlyAIGroupID = 1;
    /// <summary>
    /// Scales the summed radii of two roles to give the spacing used by every overlap test in this
    /// file.
    /// </summary>
    public const float RadiusMultiple = 1.5f;
    /// <summary>
    /// When the ID is not loaded, iAIData comes back as null, as Dictionary.TryGetValue sets it.
    /// </summary>
    public static void TryGetAIData(ushort iID, out AIData iAIData)
    {
        m_AIDatas.TryGetValue(iID, out iAIData);
    }
    /// <summary>
    /// Loads only into an empty table; once any record exists, later calls return at once. Both
    /// paths return null.
    /// </summary>
    public static int[] LoadAIData(byte[] iData)
    {
        if (m_AIDatas.Count != 0) return null;
        using (MemoryStream ms = new MemoryStream(iData))
        {
            using (BinaryReader sr = new BinaryReader(ms))
            {
                LoadAIData(sr);
            }
        }
        return null;
    }
    /// <summary>
    /// Reads records back to back until the stream ends, in little-endian order as BinaryReader
    /// reads. A truncated record throws EndOfStreamException. A repeated ID throws at
    /// Dictionary.Add, and records read before it stay in the table.
    /// </summary>
    static void LoadAIData(BinaryReader iBr)
    {
        uint num = 0;

        while (iBr.BaseStream.Position != iBr.BaseStream.Length)
        {
            // Record layout: uint32 (read and dropped), uint16 ID, uint32 behavior count, then the
            // behaviors.
            AIData Data = new AIData();
            /***/
            iBr.ReadUInt32();
            Data.ID = iBr.ReadUInt16();
            /***/
            num = iBr.ReadUInt32();
            // The count comes from the uint32 just read, so a corrupt count allocates a huge array
            // before any read fails.
            Data.Behaviors = new AIBehavior[num];
            for (int i = 0; i < (long)num; ++i)
            {
                Data.Behaviors[i] = new AIBehavior();

                // Per behavior: byte CD group, uint16 CD time, byte probability, then
                // AI_Cond_Max_Num conditions, each a kind byte and AI_Paras_Num uint16 parameters.
                Data.Behaviors[i].CDGroup = iBr.ReadByte();
                Data.Behaviors[i].CDTime = iBr.ReadUInt16();
                Data.Behaviors[i].Probability = iBr.ReadByte();

                Data.Behaviors[i].Conds = new AICondition[Consts.AI_Cond_Max_Num];
                for (int m = 0; m < Consts.AI_Cond_Max_Num; ++m)
                {
                    Data.Behaviors[i].Conds[m] = new AICondition();
                    Data.Behaviors[i].Conds[m].CondKind = (EAIConditionKind)iBr.ReadByte();

                    Data.Behaviors[i].Conds[m].Paras = new ushort[Consts.AI_Paras_Num];
                    for (int n = 0; n < Consts.AI_Paras_Num; ++n)
                    {
                        Data.Behaviors[i].Conds[m].Paras[n] = iBr.ReadUInt16();
                    }
                }

                // After the conditions come the action kind byte and its AI_Paras_Num uint16
                // parameters.
                Data.Behaviors[i].Action = new AIAction();
                Data.Behaviors[i].Action.ActionKind = (EAIActionKind)iBr.ReadByte();

                Data.Behaviors[i].Action.Paras = new ushort[Consts.AI_Paras_Num];
                for (int j = 0; j < Consts.AI_Paras_Num; ++j)
                {
                    Data.Behaviors[i].Action.Paras[j] = iBr.ReadUInt16();
                }
            }

            AIManager.m_AIDatas.Add(Data.ID, Data);
        }
    }
    /// <summary>
    /// Formation slot around a base point. Slot 0 is the point itself. Slot 1 sits at base angle
    /// +135 and slot 2 at +225, both 3 units away. Slot 3 and up line up straight behind at 3, 5,
    /// 7… units; for example slot 4 is at +180 and 3 + (4-3)*2 = 5.
    /// </summary>
    public static Vector3 GetPosition(Vector3 iBasePos, float iBaseAngle, int iIndex)
    {
        switch (iIndex)
        {
            case 0: return iBasePos;
            case 1:
            case 2: return GetRolePosition(iBasePos, iBaseAngle + 45 + 90 * iIndex, 3);
            default: return GetRolePosition(iBasePos, iBaseAngle + 180, 3 + (iIndex - 3) * 2);
        }
    }
    /// <summary>
    /// Angle 0 points along +Z and 90 along +X, since sin feeds X and cos feeds Z. Y is left
    /// unchanged.
    /// </summary>
    static Vector3 GetRolePosition(Vector3 iBasePos, float angle, float distance)
    {
        return iBasePos + new Vector3(Mathf.Sin(angle * Mathf.Deg2Rad), 0, Mathf.Cos(angle * Mathf.Deg2Rad)) * distance;
    }

    #region 主角佣兵AI相关
    /// <summary>
    /// One instance shared by every role that is not in the friendly group.
    /// </summary>
    static AI m_SimpleAI = new AI();
    /// <summary>
    /// Scratch reference reset at the start of each GetAlternateTargets call.
    /// </summary>
    static HashSet<uint> m_ForceRoles;
    /// <summary>
    /// Empties each group's member list but keeps the group objects in the table.
    /// </summary>
    static public void ClearAllAIGroupMembers()
    {
        foreach (KeyValuePair<int, AIGroup> i in m_AIGroups) i.Value.Clear();
    }
    /// <summary>
    /// Only FriendlyAIGroupID gets a group, created on first use. A role already in the group gets
    /// the shared simple AI back instead of the group.
    /// </summary>
    public static AI RegisterAI(RoleController iMember, int iGroupID)
    {
        if (iGroupID != FriendlyAIGroupID) return m_SimpleAI;
        if (!m_AIGroups.ContainsKey(iGroupID)) m_AIGroups.Add(iGroupID, new AIGroup());
        if (m_AIGroups[iGroupID].AddMember(iMember)) return m_AIGroups[iGroupID];
        return m_SimpleAI;
    }
    /// <summary>
    /// Does nothing for a group ID that was never created.
    /// </summary>
    static public void UnregisterAI(RoleController iMember, int iGroupID)
    {
        if (!m_AIGroups.ContainsKey(iGroupID)) return;
        m_AIGroups[iGroupID].DeleteMember(iMember);
    }
    /// <summary>
    /// Higher weight wins in overlap checks. In PVP all weights are 0. Force-1 roles get 259
    /// (player-controlled), 258, 257 (friend role ID) or 256, so they outrank NPCs unless an NPC is
    /// a general (1000) or its rank value is larger.
    /// </summary>
    static public int GetMoveWeight(RoleController iRole)
    {
        if (Stage.Inst.m_isPVP) return 0;

        if(iRole.appearance.force == 1)
        {
            if (iRole.isPlayerControl) return 259;
            if (iRole.fightingCanControl) return 258;
            if (iRole.roleId == BattleManager.FriendRoleID) return 257;

            return 256;
        }

        if(iRole.m_IsGeneral) return 1000;

        return (int)iRole.m_NpcRank;
    }
    public const ushort SimpleAIID = 101;
    #endregion
    #region 获取可选目标
    /// <summary>
    /// iTargets is cleared first. Self adds the attacker with no filtering and returns, because
    /// m_ForceRoles stays null. Friend and Enemy pull the role IDs for the attacker's force,
    /// passing false or true. Any other kind leaves the set empty.
    /// </summary>
    static public void GetAlternateTargets(RoleController iAttacker, ESkillTarget iTargetRoleKind, ref HashSet<uint> iTargets,bool fromAI=true)
    {
        m_ForceRoles = null;
        iTargets.Clear();

        switch (iTargetRoleKind)
        {
            case ESkillTarget.Self:
                iTargets.Add(iAttacker.roleId);
                break;
            case ESkillTarget.Friend:
                m_ForceRoles = Stage.Inst.GetRoleIdByForceId(iAttacker.force, false);
                break;
            case ESkillTarget.Enemy:
                m_ForceRoles = Stage.Inst.GetRoleIdByForceId(iAttacker.force, true);
                break;
        }
        if (m_ForceRoles == null) return;

        RoleController temp;
        foreach (uint i in m_ForceRoles)
        {
            // Skips IDs no longer present, roles that cannot be attacked or are invalid, chests
            // when the caller is AI, and rushing roles when picking enemies.
            if(!Stage.Inst.roles.TryGetValue(i,out temp)) continue;

            if (!temp.roleState.CanBeAttack()) continue;
            if (temp.invalid) continue;
            if (fromAI && temp.m_NpcRank == ENpcRank.Chest) continue;
            if (iTargetRoleKind == ESkillTarget.Enemy && temp.roleState == ERoleState.Rush) continue;

            iTargets.Add(i);
        }
    }
    #endregion
    #region 获取距离
    /// <summary>
    /// Picks one role from iTargets by the skill's target condition and returns whether it lies in
    /// the skill's range. Distances are stored in hundredths and compared as squares. Any in-range
    /// role beats every out-of-range one. iTargetPosition is the picked role's position, possibly
    /// clamped.
    /// </summary>
    static public EDistanceTip GetSkillMainTarget(
        RoleController iAttacker,
        SkillSaveData iSkillSave,
        HashSet<uint> iTargets,
        out RoleController iTargetRole,
        out Vector3 iTargetPosition,
        bool fromAI=true)
    {
        iTargetRole = null;
        iTargetPosition = Vector3.zero;

        if (iTargets.Count == 0) return EDistanceTip.NoTarget;

        float dis_min = 0.01f * iSkillSave.minDistance;
        float dis_max = 0.01f * iSkillSave.maxDistance;

        float min = 0;
        float max = 0;

        if (iSkillSave.skillData.targetIsRole)
        {
            min = Mathf.Pow(dis_min, 2);
            max = Mathf.Pow(dis_max, 2);
        }
        else
        {
            float eff_dis = 0.01f * iSkillSave.effectScope2;

            min = Mathf.Pow(Mathf.Max(dis_min - eff_dis, 0), 2);
            max = Mathf.Pow(Mathf.Max(dis_max + eff_dis, 0), 2);
        }

        float distance = 0;
        bool inRange = false;
        switch (iSkillSave.skillData.targetCondition)
        {
            #region 最近
            case ESkillTargetCondition.Near:
                distance = float.MaxValue;
                inRange = false;

                foreach (uint i in iTargets)
                {
                    if (!Stage.Inst.roles.ContainsKey(i)) continue;

                    float newDistance = (Stage.Inst.roles[i].position - iAttacker.position).sqrMagnitude;
                    bool newInRange = newDistance >= min && newDistance <= max;

                    // Among in-range roles the nearest wins, and a tie goes to the later one. The
                    // first role seen is always taken.
                    if (newInRange && inRange)
                    {
                        if (newDistance > distance) continue;
                    }
                    else if (!newInRange && !inRange)
                    {
                        // While nothing is in range, a too-close role replaces the pick only if it
                        // is not closer than it, and a too-far role only if it is not farther.
                        if (distance != float.MaxValue && newDistance < min && newDistance < distance) continue;
                        if (distance != float.MaxValue && newDistance > max && newDistance > distance) continue;
                    }
                    else if (!newInRange && inRange)
                    {
                        continue;
                    }

                    distance = newDistance;
                    inRange = newInRange;
                    iTargetRole = Stage.Inst.roles[i];
                }
                break;
            #endregion
            #region 最远
            case ESkillTargetCondition.Far:
                distance = float.MinValue;
                inRange = false;

                foreach (uint i in iTargets)
                {
                    if (!Stage.Inst.roles.ContainsKey(i)) continue;

                    float newDistance = (Stage.Inst.roles[i].position - iAttacker.position).sqrMagnitude;
                    bool newInRange = newDistance >= min && newDistance <= max;

                    // Mirror of the Near case: among in-range roles the farthest wins.
                    // float.MinValue marks that nothing has been picked yet.
                    if (newInRange && inRange)
                    {
                        if (newDistance < distance) continue;
                    }
                    else if (!newInRange && !inRange)
                    {
                        if (distance != float.MinValue && newDistance < min && newDistance < distance) continue;
                        if (distance != float.MinValue && newDistance > max && newDistance > distance) continue;
                    }
                    else if (!newInRange && inRange)
                    {
                        continue;
                    }

                    distance = newDistance;
                    inRange = newInRange;
                    iTargetRole = Stage.Inst.roles[i];
                }
                break;
            #endregion
            #region 血量最低
            case ESkillTargetCondition.LowHP:
                distance = float.MaxValue;
                inRange = false;

                foreach (uint i in iTargets)
                {
                    if (!Stage.Inst.roles.ContainsKey(i)) continue;

                    float newHpRate = Stage.Inst.roles[i].hpRate;
                    float newDistance = (Stage.Inst.roles[i].position - iAttacker.position).sqrMagnitude;
                    bool newInRange = newDistance >= min && newDistance <= max;

                    // Here distance holds the hpRate of the current pick, so among in-range roles
                    // the lowest hpRate wins.
                    if (newInRange && inRange)
                    {
                        if (newHpRate > distance) continue;
                    }
                    else if (!newInRange && !inRange)
                    {
                        if (distance != float.MaxValue && newDistance < min && newDistance < distance) continue;
                        if (distance != float.MaxValue && newDistance > max && newDistance > distance) continue;
                    }
                    else if (!newInRange && inRange)
                    {
                        continue;
                    }

                    distance = newHpRate;
                    inRange = newInRange;
                    iTargetRole = Stage.Inst.roles[i];
                }
                break;
            #endregion
            #region 无
            // Every in-range role is collected, and one is chosen uniformly at random after the
            // loop.
            case ESkillTargetCondition.None:
            case ESkillTargetCondition.Random:
                List<uint> ids = new List<uint>();
                uint index = 0;

                distance = float.MaxValue;

                foreach (uint i in iTargets)
                {
                    if (!Stage.Inst.roles.ContainsKey(i)) continue;

                    float newDistance = (Stage.Inst.roles[i].position - iAttacker.position).sqrMagnitude;
                    bool newInRange = newDistance >= min && newDistance <= max;

                    if (newInRange)
                    {
                        ids.Add(i);
                    }
                    else if (!inRange)
                    {
                        if (distance != float.MaxValue && newDistance < min && newDistance < distance) continue;
                        if (distance != float.MaxValue && newDistance > max && newDistance > distance) continue;

                        distance = newDistance;
                        index = i;
                    }

                    // inRange only tracks the last role examined here; it is set from the final
                    // pick after the loop.
                    inRange = newInRange;
                }

                if (ids.Count > 0)
                {
                    iTargetRole = Stage.Inst.roles[ids[UnityEngine.Random.Range(0, ids.Count)]];
                    inRange = true;
                }
                else if (Stage.Inst.roles.ContainsKey(index))
                {
                    iTargetRole = Stage.Inst.roles[index];
                }

                break;
            #endregion
        }

        if (iTargetRole == null) return EDistanceTip.NoTarget;

        iTargetPosition = iTargetRole.position;
        distance = (iTargetPosition - iAttacker.position).sqrMagnitude;

        // When an AI caller's pick is out of range, the position is left on the role. Otherwise a
        // ground-targeted skill's point is pulled onto [dis_min, dis_max] along the line from the
        // attacker.
        if (fromAI && !inRange)
        {
        }
        else if (!iSkillSave.skillData.targetIsRole)
        {
            if (distance < Mathf.Pow(dis_min, 2))
            {
                // A target exactly on the attacker normalizes to zero, so the point becomes the
                // attacker's own position.
                iTargetPosition = iAttacker.position + (iTargetPosition - iAttacker.position).normalized * dis_min;
            }
            if (distance > Mathf.Pow(dis_max, 2))
            {
                iTargetPosition = iAttacker.position + (iTargetPosition - iAttacker.position).normalized * dis_max;
            }
        }

        distance = (iTargetPosition - iAttacker.position).sqrMagnitude;

        // Compared against the widened band. A ground point clamped to dis_max 5 gives 25 ≤ 49,
        // which reports InRange.
        if (distance > max) return EDistanceTip.TooFar;
        if (distance < min) return EDistanceTip.TooClose;

        return EDistanceTip.InRange;
    }
    #endregion
}
/// <summary>
/// Positioning logic shared by every role. The plain version only checks overlap with the attack
/// target.
/// </summary>
public class AI
{
    #region 参数
    /// <summary>
    /// Rotation angles tried in order: straight, then alternating sides at 45, 90 and 135 degrees,
    /// then directly opposite.
    /// </summary>
    protected static float[] _Degrees = {
		0,
		45f,
		-45f,
		90f,
		-90f,
		135f,
		-135f,
		180f
	};
    #endregion
    /// <summary>
    /// 绝对意义上位置是否合格（会判定是否站得下、是否在最大距离内）
    /// </summary>
    /// <returns>是否合格.</returns>
    /// <param name="iRole">移动者.</param>
    /// <param name="iTarget">移动目标.</param>
    public bool IsPosValidAbsolute(RoleController iRole, Vector3 iTarget)
    {
        // The spot must be standable for the role's radius, and it must lie within
        // maxChaseDistance of the owner, or of the role itself when it has no owner.
        if (!Stage.Inst.CheckPosOnesCanStand(iRole.position, iRole.radius, iTarget)) return false;
        if ((iTarget - (iRole.AI.owner != null ? iRole.AI.owner.position : iRole.position)).sqrMagnitude > System.Math.Pow(iRole.AI.maxChaseDistance, 2)) return false;
        return true;
    }
    /// <summary>
    /// 相对意义上位置是否合格（会判定和指定目标是否重叠）
    /// </summary>
    /// <returns>是否合格.</returns>
    /// <param name="iRole">移动者.</param>
    /// <param name="iTarget">移动目标.</param>
    /// <param name="iTargetRole">指定目标.</param>
    public virtual bool IsPosValidRelative(RoleController iRole, Vector3 iTarget, RoleController iTargetRole)
    {
        // A mover with higher weight ignores overlap with the target. Otherwise the spot must keep
        // the scaled radius sum away from it.
        if (iRole.AI.MoveWeight > iTargetRole.AI.MoveWeight) return true;
        if (iTarget.IsOverlap(iTargetRole.position, (iRole.radius + iTargetRole.radius) * AIManager.RadiusMultiple)) return false;
        return true;
    }
    /// <summary>
    /// 获取自身攻击目标指定距离内的位置
    /// </summary>
    /// <returns>合适的位置.</returns>
    /// <param name="iAttacker">攻击方.</param>
    /// <param name="iTarget">指定目标.</param>
    /// <param name="iMinDis">最小距离.</param>
    /// <param name="iMaxDis">最大距离.</param>
    /// <param name="bInRange">保持不动.</param>
    public Vector3 GetAttackPosition(RoleController iAttacker, RoleController iTarget, float iMinDis, float iMaxDis, bool bInRange)
    {
        // move is an offset from the target toward the attacker. Too close sets it to 1.2×min
        // capped at max, and too far to 0.8×max floored at min; for example min 2 and max 5 give
        // 2.4 and 4. In range, it stays zero.
        Vector3 move = Vector3.zero;
        float distance = (iAttacker.position - iTarget.position).sqrMagnitude;

        if (distance < System.Math.Pow(iMinDis,2))
        {
            move = (iAttacker.position - iTarget.position).normalized * Mathf.Min(iMinDis * 1.2f, iMaxDis);
        }
        else if (distance > System.Math.Pow(iMaxDis, 2))
        {
            move = (iAttacker.position - iTarget.position).normalized * Mathf.Max(iMaxDis * 0.8f, iMinDis);
        }

        //如果只需要获取DesireTargetPosition
        if (!bInRange) return iTarget.position + move;

        #region 如果位置可以直接走到 或者 攻击距离与体型之和大于最大距离
        // With bInRange, the role stays put if its current spot already passes both checks, or if
        // the max distance does not exceed the radius sum.
        if (IsPosValidAbsolute(iAttacker, iAttacker.position) && IsPosValidRelative(iAttacker, iAttacker.position, iTarget)) return iAttacker.position;
        if (iMaxDis <= iAttacker.radius + iTarget.radius) return iAttacker.position;
        #endregion

        #region 直接向后走自己与目标的体型和，如果位置可以，直接走那个位置
        // If the role is nearer than the spacing (at least min, or 1.5×radius sum), it first tries
        // backing straight out to that spacing, capped at max.
        float modified_distance = System.Math.Max(iMinDis, (iAttacker.radius + iTarget.radius) * AIManager.RadiusMultiple);
        move = iAttacker.position - iTarget.position;

        if (distance < System.Math.Pow(modified_distance,2))
        {
            move = move.normalized * Mathf.Min(modified_distance, iMaxDis);
            Vector3 newPos = iTarget.position + move;

            if (IsPosValidAbsolute(iAttacker, newPos) && IsPosValidRelative(iAttacker, newPos, iTarget)) return newPos;
        }
        #endregion

        #region 目标的体型和不够，则向左右两边行走一定角度，直到合格为止
        // Each candidate rotates move about the target around the vertical axis. If the back-off
        // step did not run, move is the raw offset, so angle 0 retests the current spot.
        for (int i = 0; i < _Degrees.Length; ++i)
        {
            Vector3 newPos = iTarget.position + Quaternion.AngleAxis(_Degrees[i], Vector3.up) * move;

            if (IsPosValidAbsolute(iAttacker, newPos) && IsPosValidRelative(iAttacker, newPos, iTarget)) return newPos;
        }
        #endregion

        // When no candidate passes, the role stays where it is.
        return iAttacker.position;
    }

}
/// <summary>
/// 角色群组AI
/// 注意，只有一个主角方的群组
/// </summary>
public class AIGroup : AI
{
    /// <summary>
    /// Kept in descending MoveWeight order, sorted only when a member is added; removals keep the
    /// order.
    /// </summary>
    List<RoleController> m_Members = new List<RoleController>();

    #region 维护成员列表
    public bool AddMember(RoleController iMember)
    {
        if (m_Members.Contains(iMember)) return false;
        m_Members.Add(iMember);
        Sort();
        return true;
    }
    public void DeleteMember(RoleController iMember)
    {
        m_Members.Remove(iMember);
    }
    public static int CompareMember(RoleController a, RoleController b)
    {
        // Arguments are swapped so that List.Sort yields the highest weight first.
        return b.AI.MoveWeight.CompareTo(a.AI.MoveWeight);
    }
    void Sort()
    {
        if (m_Members.Count <= 0) return;
        m_Members.Sort(CompareMember);
    }
    public void Clear()
    {
        m_Members.Clear();
    }
    #endregion
    #region 维护成员不重叠判定
    /// <summary>
    /// 组内成员以及与最近的怪物不能重叠（除非在怪物上面）
    /// </summary>
    /// <returns><c>true</c>, if position relative valid was ised, <c>false</c> otherwise.</returns>
    /// <param name="iRole">Role.</param>
    /// <param name="iTarget">移动到的目标点.</param>
    /// <param name="iTargetRole">最近怪物指针.</param>
    public override bool IsPosValidRelative(RoleController iRole, Vector3 iTarget, RoleController iTargetRole)
    {
        // After the base target check, the role must also stay clear of members listed before it.
        // The scan stops at the role itself or at the first member it outweighs, so lower-weight
        // roles yield to higher or equal ones.
        if (!base.IsPosValidRelative(iRole, iTarget, iTargetRole)) return false;

        for (int i = 0; i < m_Members.Count; ++i)
        {
            if (iRole == m_Members[i]) break;
            if (iRole.AI.MoveWeight > m_Members[i].AI.MoveWeight) break;
            if (iTarget.IsOverlap(m_Members[i].position, (iRole.radius + m_Members[i].radius) * AIManager.RadiusMultiple)) return false;
        }
        return true;
    }

    #endregion
}
