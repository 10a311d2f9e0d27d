/*
 * Computes the outcome of an attack or of one damage-over-time tick: the final HP change that is
 * applied to a target. Random rolls come from a shared lookup table, read through two cursors
 * (Skill and Battle), so every consumer of random numbers must draw in the same order for results
 * to repeat. GetDamageParas snapshots the attacker's skill into DamageParas, and GetDefenceParas
 * snapshots the defender. CalculateRealDamage or CalculateStatusOnceRealDamage combines the two
 * into a signed HitValue: negative is damage, positive is healing. HitValueWithResistAndImmune
 * then scales that value, and a minimum-damage floor is applied. In PVP, the last hit is recorded
 * for numerical verification.
 */
using System;

public static class DamageCalculate
{
    public enum ERandomType
    {
        Skill,
        Battle,
        MAX
    }

    /// <summary>
    /// Selects the battle mode. It changes MinDamage, and it decides whether unit data and last-hit
    /// records are taken from NumericalVerify.
    /// </summary>
    public static EBattleKind m_BattleKind = EBattleKind.PVE;

    /// <summary>
    /// Holds two cursors into Data.m_RandomTable, indexed by ERandomType.Skill and
    /// ERandomType.Battle. Each cursor advances by one on every draw of its type.
    /// </summary>
    private static ushort[] m_RandomIndex = new ushort[2];

    /// <summary>
    /// The floor on damage magnitude that the calculations below enforce: 1 in PVE and 10 in any
    /// other battle kind.
    /// </summary>
    public static int MinDamage
    {
        get
        {
            return m_BattleKind == EBattleKind.PVE ? 1 : 10;
        }
    }

    //SkillRandomIndex, BattleRandomIndex
    public static void SetRandomIndex(ushort iSkillRandomIndex, ushort iBattleRandomIndex)
    {
        // Both cursors are replaced, so any draw made after this call starts from the given
        // positions.
        m_RandomIndex[(int)ERandomType.Skill] = iSkillRandomIndex;
        m_RandomIndex[(int)ERandomType.Battle] = iBattleRandomIndex;

        //Numerical Verity
        NumericalVerify.SetRandomIndex(iSkillRandomIndex, iBattleRandomIndex);
    }

    /// <summary>
    /// Returns the table entry under the cursor, then advances the cursor. From 65535 the cursor
    /// wraps to 1, not 0. For example, cursor 65535 returns table[65535] and the next draw reads
    /// table[1]. Index 0 is read only if it is set explicitly, and the table must cover every index
    /// up to 65535.
    /// </summary>
    public static ushort GetRandomValue(ERandomType iType = ERandomType.Battle)
    {
        ushort tReturn = Singleton<Data>.Inst.m_RandomTable[m_RandomIndex[(int)iType]];
        if (m_RandomIndex[(int)iType] == ushort.MaxValue)
        {
            m_RandomIndex[(int)iType] = 1;
        }
        else
        {
            m_RandomIndex[(int)iType]++;
        }

        return tReturn;
    }

    /// <summary>
    /// Reports the cursor position before it is consumed. The callers store this position in the
    /// hit or status records next to the outcome.
    /// </summary>
    public static ushort GetRandomValue(out ushort iRandomIndex, ERandomType iType = ERandomType.Battle)
    {
        iRandomIndex = m_RandomIndex[(int)iType];
        return GetRandomValue(iType);
    }
    
    /// <summary>
    /// Builds the attacker-side inputs from the current AttackSkill. This always consumes one
    /// Battle draw for FluctuantRate, and a second draw only when the skill carries a damaging
    /// status. Because of this, the number of draws depends on the skill. Every field of the out
    /// struct is assigned before the flag bits are set.
    /// </summary>
    public static void GetDamageParas(this FightUnit iAttacker, out DamageParas iDamageParas)
    {
        if (m_BattleKind == EBattleKind.PVP)
        {
            // Only PVP uses real unit data. Other battle kinds get a default UnitVerify.
            iDamageParas.UnitData = NumericalVerify.GetUnitData(iAttacker);
        }
        else
        {
            iDamageParas.UnitData = new UnitVerify();
        }

        SkillSaveData tSkill = iAttacker.AttackSkill;

        iDamageParas.DamageType = tSkill.skillData.DamageType;
        switch (iDamageParas.DamageType)
        {
            //按比例計算
            case EDamageType.Normal:
                iDamageParas.DamageValue = iAttacker.GetAttribute(EBattleAttribute.NormalAttack);
                break;
            //技能攻擊力
            case EDamageType.External:
                // The weapon rank adds 1% per rank to the skill damage, and then Attack is added.
                // For example, rank 5, skill damage 200 and Attack 50 give floor(1.05*200+50) =
                // 260.
                iDamageParas.DamageValue = (int)Math.Floor((1.0 + (byte)iAttacker.GetWeaponRank() * 0.01) * (double)tSkill.Damage + iAttacker.GetAttribute(EAdvAttribute.Attack));
                break;
            case EDamageType.Internal:
                iDamageParas.DamageValue = (int)Math.Floor((1.0 + (byte)iAttacker.GetWeaponRank() * 0.01) * (double)tSkill.Damage + iAttacker.GetAttribute(EAdvAttribute.MagicAttack));
                break;
            case EDamageType.Heal:
            case EDamageType.NowHpRate:
                // For Heal and NowHpRate, the raw skill value is later read as a rate in
                // ten-thousandths (times 0.0001).
                iDamageParas.DamageValue = tSkill.Damage;
                break;
            //公式直接傷害
            case EDamageType.Direct:
                iDamageParas.DamageValue = Function.GetFormulaResult(tSkill.skillData.DamageFormula, (int)iAttacker.GetAttribute(EAdvAttribute.Attack), (int)iAttacker.GetAttribute(EAdvAttribute.MagicAttack));
                break;
            default:
                iDamageParas.DamageValue = 0;
                break;
        }

        switch(tSkill.skillData.attackKind)
        {
            //普攻有命中
            case ESkillAttackKind.Normal:
                iDamageParas.HitRate = (int)iAttacker.GetAttribute(EAdvAttribute.Hit);
                break;
            //主動攻擊技能有命中
            case ESkillAttackKind.Active:
                // The skill table stores hit rate scaled by 10. For example, 955 becomes 95.
                iDamageParas.HitRate = (int)Math.Floor(tSkill.skillData.HitRate * 0.1);
                break;
            default:
                // Any other attack kind hits at 100, which the later roll (remainder 0..99) can
                // never exceed.
                iDamageParas.HitRate = 100;
                break;
        }

        iDamageParas.CriticalRate = (int)iAttacker.GetAttribute(EAdvAttribute.Critical);
        iDamageParas.CriticalMultiple = (int)iAttacker.GetAttribute(EAdvAttribute.CritAddRate);
        iDamageParas.ExtraDamage = (int)iAttacker.GetAttribute(EAdvAttribute.ExtraDamage);
        iDamageParas.SkillRate = tSkill.skillData.SkillMultiple;
        // Draw % 5 gives 0..4, so the rate is 98..102. This acts as a ±2% multiplier in
        // CalculateRealDamage.
        iDamageParas.FluctuantRate = 98 + (GetRandomValue() % 5); // 98 ~ 102
        // The skill's ignore bits are ORed with the attacker's own flags, so either source can
        // switch a check off.
        iDamageParas.IgnoreFlag = new BitSingleFlag((byte)(tSkill.skillData.IngoreBits | iAttacker.m_IngoreFlag.flag));
        iDamageParas.MustCritFlag = new BitSingleFlag((byte)(tSkill.skillData.MustCriticalBits | iAttacker.m_MustCritFlag.flag));
        iDamageParas.SpecFlag = new BitSingleFlag();
        iDamageParas.DOTValueOnce = GetDOTValueOnce(iAttacker, ref tSkill);
        // The second draw happens only when there is a DOT value, so skills without one leave the
        // Battle cursor one step further back.
        iDamageParas.DOTFluctuantRate = iDamageParas.DOTValueOnce > 0 ? 98 + (GetRandomValue() % 5) : 0;
        if (Function.IsNormalAttack(tSkill.ID))
        {
            iDamageParas.VampireRate = iAttacker.m_VampireRate;
        }
        else
        {
            iDamageParas.VampireRate = tSkill.VampireRate;
        }

        if (tSkill.skillData.IsTrigger)
        {
            // Triggered skills skip the dodge roll.
            iDamageParas.IgnoreFlag[(int)EIgnoreHitFlag.Dodge] = true;
        }

        if (tSkill.skillData.attackKind != ESkillAttackKind.Normal)
        {
            // Only normal attacks can be blocked.
            iDamageParas.IgnoreFlag[(int)EIgnoreHitFlag.Block] = true;
        }

        // A normal attack from a unit with the Extend effect sets AtkForceCrit, but the
        // calculations below never read that bit.
        if (Function.IsNormalAttack(iAttacker.AttackSkill.ID) && iAttacker.GetSpecEffect(EStatusSpecEffect.Extend) != null)
        {
            iDamageParas.SpecFlag[(int)ESpecHitFlag.AtkForceCrit] = true;
        }

        if (tSkill.skillData.kind == ESkillKind.RemoveDebuff)
        {
            iDamageParas.SpecFlag[(int)ESpecHitFlag.RemoveDebuff] = true;
        }
        else if (tSkill.skillData.kind == ESkillKind.RemoveAddAttrBuff)
        {
            iDamageParas.SpecFlag[(int)ESpecHitFlag.RemoveBuff] = true;
        }
        else if (tSkill.skillData.kind == ESkillKind.RemoveDOT)
        {
            iDamageParas.SpecFlag[(int)ESpecHitFlag.RemoveDOT] = true;
        }
    }

    /// <summary>
    /// Finds the first statusAdds entry whose ID is nonzero, exists in m_StatusData and is of kind
    /// Damage. It then returns that status's per-tick value, so later damaging statuses are
    /// ignored. It returns 0 when no entry qualifies.
    /// </summary>
    private static int GetDOTValueOnce(FightUnit iAttacker, ref SkillSaveData iSkill)
    {
        for(int i = 0; i < iSkill.skillData.statusAdds.Length; i++)
        {
            if (iSkill.skillData.statusAdds[i].statusID == 0)
            {
                continue;
            }

            StatusData tStatusData;
            if(!Singleton<Data>.Inst.m_StatusData.TryGetValue(iSkill.skillData.statusAdds[i].statusID, out tStatusData))
            {
                continue;
            }

            if (tStatusData.Kind != EStatusKind.Damage)
            {
                continue;
            }

            // The status is built at the skill's level, and CalculateDamage derives its Damage
            // from the attacker's Attack and MagicAttack.
            Status tDuoStatus = StatusFactory.Get(iSkill.skillData.statusAdds[i].statusID, iSkill.Level);
            tDuoStatus.CalculateDamage((int)iAttacker.GetAttribute(EAdvAttribute.Attack), (int)iAttacker.GetAttribute(EAdvAttribute.MagicAttack));
            switch (tStatusData.hurtKind)
            {
                //按比例計算
                case EDamageType.Normal:
                    // For Normal hurt kind, the attacker's NormalAttack is returned and the
                    // status's computed Damage is not used.
                    return iAttacker.GetAttribute(EBattleAttribute.NormalAttack);
                //技能攻擊力
                case EDamageType.External:
                    return (int)Math.Floor((1.0 + (byte)iAttacker.GetWeaponRank() * 0.01) * tDuoStatus.Damage + iAttacker.GetAttribute(EAdvAttribute.Attack));
                case EDamageType.Internal:
                    return (int)Math.Floor((1.0 + (byte)iAttacker.GetWeaponRank() * 0.01) * tDuoStatus.Damage + iAttacker.GetAttribute(EAdvAttribute.MagicAttack));
                case EDamageType.Heal:
                case EDamageType.Direct:
                case EDamageType.NowHpRate:
                    // Unlike the skill path, Direct here returns the status's computed Damage
                    // rather than evaluating a formula.
                    return tDuoStatus.Damage;
                default:
                    return 0;
            }
        }

        return 0;
    }

    /// <summary>
    /// Snapshots the defender's attributes as integers. StatusFlag is later ANDed with the
    /// attacker's MustCritFlag, and any shared bit forces a critical.
    /// </summary>
    public static void GetDefenceParas(this FightUnit iBeAttacker, out DefenceParas iDefenceParas)
    {
        iDefenceParas.Defence = (int)iBeAttacker.GetAttribute(EAdvAttribute.Defence);
        iDefenceParas.DodgeRate = (int)iBeAttacker.GetAttribute(EAdvAttribute.Dodge);
        iDefenceParas.AntiCriticalRate = (int)iBeAttacker.GetAttribute(EAdvAttribute.CritResistRate);
        iDefenceParas.BlockRate = (int)iBeAttacker.GetAttribute(EAdvAttribute.BlockRate);
        iDefenceParas.DamageReduRate = (int)iBeAttacker.GetAttribute(EAdvAttribute.DamageReduRate);
        iDefenceParas.ExtraDamageRedu = (int)iBeAttacker.GetAttribute(EAdvAttribute.ExtraDamageReduce);
        iDefenceParas.StatusFlag = iBeAttacker.m_MustBeCritFlag;
    }

    /// <summary>
    /// Resolves one skill hit from attacker to defender. The physical types (Normal, External,
    /// Internal) run this order: dodge, critical, defence, block, damage reduction, skill rate with
    /// fluctuation, extra damage, halving. Each roll draws from the Battle cursor only when its
    /// check is not ignored, so flags change which table entries later rolls see.
    /// </summary>
    public static void CalculateRealDamage(FightUnit iAttacker, FightUnit iBeAttacker, ref DamageParas iDamageParas, out BeAttackParas iBeAttackParas)
    {
        iBeAttackParas.AttackerRoleID = iAttacker.m_RoleID;
        iBeAttackParas.SkillID = iAttacker.AttackSkillID;
        iBeAttackParas.StatusID = 0;
        iBeAttackParas.Flag.flag = 0;
        iBeAttackParas.BeAttackOrigin = iAttacker.AttackOrigin;
        iBeAttackParas.SpecFlag = iDamageParas.SpecFlag;
        iBeAttackParas.VampireRate = iDamageParas.VampireRate;
        iBeAttackParas.RealVampire = 0;
        iBeAttackParas.DamageType = iDamageParas.DamageType;
        iBeAttackParas.StatusCounter = 0;

        // The crit and block random indices are cleared so that the record holds only the draws
        // made for this hit.
        iBeAttacker.m_LastBeSkillHit.CritRandom = 0;
        iBeAttacker.m_LastBeSkillHit.BlockRandom = 0;

        DefenceParas tDefence;
        iBeAttacker.GetDefenceParas(out tDefence);

        switch (iDamageParas.DamageType)
        {
            //物理攻擊
            case EDamageType.Normal:
            case EDamageType.External:
            case EDamageType.Internal:
                double tValue = 0;
                bool tIsNormalAtk = iAttacker.AttackSkill.skillData.attackKind == ESkillAttackKind.Normal;

                //添加命中機率(非一定命中技能才判定閃避)
                if (!iDamageParas.IgnoreFlag[(int)EIgnoreHitFlag.Dodge])
                {
                    int tHitRate = iDamageParas.HitRate;

                    // Dodge reduces hit chance only for normal attacks. Active skills roll against
                    // their own HitRate alone.
                    if(tIsNormalAtk)
                        tHitRate -= tDefence.DodgeRate;

                    tHitRate = Math.Max(tHitRate, 0);

                    // With HitRate 90 and Dodge 15, tHitRate is 75. Remainders 0..75 hit and
                    // 76..99 dodge. A dodge leaves HitValue at 0 and skips the rest of the
                    // physical path.
                    if (GetRandomValue() % 100 > tHitRate)
                    {
                        iBeAttackParas.Flag[EHitFlag.Dodge] = true;
                        iBeAttackParas.HitValue = 0;
                        break;
                    }
                }

                //計算傷害結果
                tValue = iDamageParas.DamageValue;

                if (!iDamageParas.IgnoreFlag[(int)EIgnoreHitFlag.Critical])
                {
                    //必然暴擊詞性
                    if ((iDamageParas.MustCritFlag.flag & tDefence.StatusFlag.flag) != 0 ||
                        GetRandomValue(out iBeAttacker.m_LastBeSkillHit.CritRandom) % 100 <= iDamageParas.CriticalRate - tDefence.AntiCriticalRate)
                    {
                        iBeAttackParas.Flag[EHitFlag.Critical] = true;

                        //加成 * 0.01 不需再扣除BASE 1.0
                        tValue *= iDamageParas.CriticalMultiple * 0.01;
                    }
                }

                //減去防禦力
                if (!iDamageParas.IgnoreFlag[(int)EIgnoreHitFlag.Defence])
                {
                    // Defence is subtracted flat and clamped so that the value cannot go negative.
                    tValue = Math.Max(tValue - tDefence.Defence, 0.0f);
                }

                //格檔
                if (!iDamageParas.IgnoreFlag[(int)EIgnoreHitFlag.Block] && GetRandomValue(out iBeAttacker.m_LastBeSkillHit.BlockRandom) % 100 <= tDefence.BlockRate)
                {
                    iBeAttackParas.Flag[EHitFlag.Block] = true;
                    tValue *= 0.5;
                }

                if (!iDamageParas.IgnoreFlag[(int)EIgnoreHitFlag.DamageReduRate])
                {
                    // A DamageReduRate of 30 keeps 70% of the value.
                    tValue *= (100 - tDefence.DamageReduRate) * 0.01;
                }

                //技能係數 * 隨機值[98~102] 0.01 * 0.01
                tValue *= iDamageParas.SkillRate * iDamageParas.FluctuantRate * 0.0001;

                //額外傷害/內傷
                int tDuoEffect = iBeAttacker.GetSpecEffect(EStatusSpecEffect.InterInjury) != null ? iBeAttacker.m_Level * 2 : 0;
                // Internal injury on the target adds twice its level. For example, level 30 adds
                // 60, so ExtraDamage 40 with reduction 20 adds 80. The sum is clamped at 0, so
                // reduction never lowers the base damage.
                tValue += Math.Max(iDamageParas.ExtraDamage + tDuoEffect - tDefence.ExtraDamageRedu, 0);

                if(iDamageParas.SpecFlag[(int)ESpecHitFlag.AtkHalfDamage])
                {
                    tValue *= 0.5;
                }

                // Damage is stored negative, with the magnitude floored.
                iBeAttackParas.HitValue = -((int)Math.Floor(tValue));
                break;
            //治療
            case EDamageType.Heal:
                // Healing is positive and scales with the target's level and Recover. For example,
                // level 20, DamageValue 5000 and Recover 2000 give 200 + floor(5000*0.0001*2000) =
                // 1200.
                iBeAttackParas.HitValue = iBeAttacker.m_Level * 10 + (int)Math.Floor(iDamageParas.DamageValue * 0.0001 * iBeAttacker.GetAttribute(EAdvAttribute.Recover));
                break;
            //直接傷害
            case EDamageType.Direct:
                // Direct damage skips dodge, defence, block and reduction, and only the critical
                // roll applies.
                double tDirValue = iDamageParas.DamageValue;
                //加入暴擊
                if ((iDamageParas.MustCritFlag.flag & tDefence.StatusFlag.flag) != 0 ||
                    GetRandomValue(out iBeAttacker.m_LastBeSkillHit.CritRandom) % 100 <= iDamageParas.CriticalRate - tDefence.AntiCriticalRate)
                {
                    iBeAttackParas.Flag[EHitFlag.Critical] = true;
                    tDirValue *= iDamageParas.CriticalMultiple * 0.01;
                }
                iBeAttackParas.HitValue = -((int)Math.Floor(tDirValue));
                break;
            //直接扣掉當前血量
            case EDamageType.NowHpRate:
                // DamageValue is read as ten-thousandths of the target's current HP. For example,
                // 2500 on 8000 HP gives -2000.
                iBeAttackParas.HitValue = -((int)Math.Floor(iDamageParas.DamageValue * 0.0001 * iBeAttacker.m_CurrectHp));
                break;
            default:
                iBeAttackParas.HitValue = 0;
                break;
        }

        iBeAttackParas.HitValue = HitValueWithResistAndImmune(iAttacker, iBeAttacker, iBeAttackParas.HitValue, iDamageParas.DamageType);

        //最低1傷
        if (!iBeAttackParas.Flag[EHitFlag.Dodge]
            && iDamageParas.DamageType != EDamageType.Heal && iDamageParas.DamageType != EDamageType.Status)
        {
            // Damage is forced to at least MinDamage in magnitude, so a fully absorbed hit still
            // deals 1 in PVE. Heal and Status types, and dodged hits, keep their value.
            iBeAttackParas.HitValue = Math.Min(iBeAttackParas.HitValue, -MinDamage);
        }

        // Only hits that actually deal damage in PVP overwrite the defender's last-hit record,
        // together with the random indices captured above.
        if(m_BattleKind == EBattleKind.PVP && iBeAttackParas.HitValue < 0)
        {
            iBeAttacker.m_LastBeSkillHit.AttackID = (byte)NumericalVerify.GetRecordID(iAttacker.m_RoleID);
            iBeAttacker.m_LastBeSkillHit.Attacker = iDamageParas.UnitData;
            iBeAttacker.m_LastBeSkillHit.HitDataID = iAttacker.AttackSkill.ID;
            iBeAttacker.m_LastBeSkillHit.HitLevel = iAttacker.AttackSkill.Level;
            iBeAttacker.m_LastBeSkillHit.FluctuantRate = (ushort)iDamageParas.FluctuantRate;
            iBeAttacker.m_LastBeSkillHit.HalfDamage = iDamageParas.SpecFlag[(int)ESpecHitFlag.AtkHalfDamage] ? (byte)1 : (byte)0;
            iBeAttacker.m_LastBeSkillHit.RealDamage = (uint)(-iBeAttackParas.HitValue);
        }
    }

    /// <summary>
    /// Resolves one tick of a damage-over-time status. It uses DOTValueOnce and DOTFluctuantRate
    /// from the DamageParas captured when the status was applied. The branch is chosen by the
    /// status's hurtKind, and random indices are stored on the status itself. There is no dodge
    /// roll, and the critical roll cannot be disabled by IgnoreFlag.
    /// </summary>
    public static void CalculateStatusOnceRealDamage(FightUnit iBeAttacker, Status iStatus, ref DamageParas iDamageParas, out BeAttackParas iBeAttackParas)
    {
        iBeAttackParas.AttackerRoleID = iStatus.Attacker.m_RoleID;
        iBeAttackParas.SkillID = 0;
        iBeAttackParas.StatusID = iStatus.ID;
        iBeAttackParas.Flag.flag = 0;
        iBeAttackParas.BeAttackOrigin = EAttackOrigin.Status;
        iBeAttackParas.SpecFlag.flag = 0;
        iBeAttackParas.VampireRate = iStatus.VampireRate;
        iBeAttackParas.RealVampire = 0;
        iBeAttackParas.DamageType = iDamageParas.DamageType;
        iBeAttackParas.StatusCounter = 0;
        // Unit data for both sides and the fluctuation are written onto the status each tick,
        // along with the crit and block indices reset below.
        iStatus.AttackerUnitData = iDamageParas.UnitData;
        iStatus.BeAttackerUnitData = NumericalVerify.GetUnitData(iBeAttacker);
        iStatus.FluctuantRate = (ushort)iDamageParas.DOTFluctuantRate;
        iStatus.CritRandom = 0;
        iStatus.BlockRandom = 0;

        DefenceParas tDefence;
        iBeAttacker.GetDefenceParas(out tDefence);
        
        iBeAttackParas.HitValue = 0;
        switch (iStatus.statusData.hurtKind)
        {
            //物理攻擊
            case EDamageType.Normal:
            case EDamageType.External:
            case EDamageType.Internal:
                double tValue = 0;

                //計算傷害結果
                tValue = iDamageParas.DOTValueOnce;

                //加入暴擊
                if ((iDamageParas.MustCritFlag.flag & tDefence.StatusFlag.flag) != 0 ||
                    GetRandomValue(out iStatus.CritRandom) % 100 <= iDamageParas.CriticalRate - tDefence.AntiCriticalRate)
                {
                    iBeAttackParas.Flag[EHitFlag.Critical] = true;
                    tValue *= iDamageParas.CriticalMultiple * 0.01;
                }

                //減去防禦力 - BUFF的傷害可減免
                if(!iDamageParas.IgnoreFlag[(int)EIgnoreHitFlag.Defence])
                {
                    tValue = Math.Max(tValue - tDefence.Defence, 0.0f);
                }

                //格檔
                if (!iDamageParas.IgnoreFlag[(int)EIgnoreHitFlag.Block] && GetRandomValue(out iStatus.BlockRandom) % 100 <= tDefence.BlockRate)
                {
                    iBeAttackParas.Flag[EHitFlag.Block] = true;
                    tValue *= 0.5;
                }

                //傷害減免率
                if (!iDamageParas.IgnoreFlag[(int)EIgnoreHitFlag.DamageReduRate])
                {
                    tValue *= (100 - tDefence.DamageReduRate) * 0.01;
                }

                //基礎傷害 * 隨機值[98~102] 0.01 * 0.01
                tValue *= iDamageParas.DOTFluctuantRate * 0.01;
                
                //額外傷害
                int tDuoEffect = iBeAttacker.GetSpecEffect(EStatusSpecEffect.InterInjury) != null ? iBeAttacker.m_Level * 2 : 0;
                tValue += Math.Max(iDamageParas.ExtraDamage + tDuoEffect - tDefence.ExtraDamageRedu, 0);
                
                iBeAttackParas.HitValue = -((int)Math.Floor(tValue));
                break;
            //治療
            case EDamageType.Heal:
                iBeAttackParas.HitValue = iBeAttacker.m_Level * 10 + (int)Math.Floor(iDamageParas.DOTValueOnce * 0.0001 * iBeAttacker.GetAttribute(EAdvAttribute.Recover));
                break;
            //直接傷害
            case EDamageType.Direct:
                double tDirValue = iDamageParas.DOTValueOnce;
                //加入暴擊
                if ((iDamageParas.MustCritFlag.flag & tDefence.StatusFlag.flag) != 0 ||
                    GetRandomValue(out iStatus.CritRandom) % 100 <= iDamageParas.CriticalRate - tDefence.AntiCriticalRate)
                {
                    iBeAttackParas.Flag[EHitFlag.Critical] = true;
                    tDirValue *= iDamageParas.CriticalMultiple * 0.01;
                }
                iBeAttackParas.HitValue = -((int)Math.Floor(tDirValue));
                break;
            //直接扣掉當前血量
            case EDamageType.NowHpRate:
                iBeAttackParas.HitValue = -((int)Math.Floor(iDamageParas.DOTValueOnce * 0.0001 * iBeAttacker.m_CurrectHp));
                break;
            default:
                iBeAttackParas.HitValue = 0;
                break;
        }

        iBeAttackParas.HitValue = HitValueWithResistAndImmune(iStatus.Attacker, iBeAttacker, iBeAttackParas.HitValue, iStatus.statusData.hurtKind);

        //最低1傷
        if (iStatus.statusData.hurtKind != EDamageType.Heal && iStatus.statusData.hurtKind != EDamageType.Status)
        {
            // Because a tick cannot be dodged, the minimum-damage floor applies to every tick
            // except Heal and Status.
            iBeAttackParas.HitValue = Math.Min(iBeAttackParas.HitValue, -MinDamage);
        }
    }
    
    /// <summary>
    /// Scales only negative (damage) values, and zero or healing passes through unchanged. The
    /// three branches are exclusive: the NowHpRate immunity check comes first, then percentage
    /// immunity, and resistance only when ImmuneRate is not positive.
    /// </summary>
    public static int HitValueWithResistAndImmune(FightUnit iAttacker, FightUnit iBeAttack, int iHitValue, EDamageType iDamageType)
    {
        if(iHitValue >= 0)
        {
            return iHitValue;
        }

        //已經造成任何物理傷害即代表無效化免疫
        if(iDamageType == EDamageType.NowHpRate && iBeAttack.m_ImmuneFlag[13])
        {
            iHitValue = 0;
        }
        //免疫
        else if (iBeAttack.m_ImmuneRate > 0)
        {
            // Percentage immunity applies only to External and Internal with their matching flag.
            // Normal damage passes unchanged even when ImmuneRate is positive.
            switch (iDamageType)
            {
                //外公或內功需中免疫旗標
                case EDamageType.External:
                    if (iBeAttack.m_ImmuneFlag[(int)EImmuneFlag.External])
                    {
                        // Ceiling on a negative value rounds toward zero. For example, -101 with
                        // 30% immunity becomes ceil(-70.7) = -70.
                        iHitValue = (int)Math.Ceiling(iHitValue * (100 - iBeAttack.m_ImmuneRate) * 0.01);
                    }
                    break;
                case EDamageType.Internal:
                    if (iBeAttack.m_ImmuneFlag[(int)EImmuneFlag.Internal])
                    {
                        iHitValue = (int)Math.Ceiling(iHitValue * (100 - iBeAttack.m_ImmuneRate) * 0.01);
                    }
                    break;
            }
        }
        //抵擋
        else if (iBeAttack.m_ResistRate > 0 && (iAttacker.m_BeResistFlag & iBeAttack.m_ResistFlag))
        {
            iHitValue = (int)Math.Ceiling(iHitValue * (100 - iBeAttack.m_ResistRate) * 0.01);
        }
        return iHitValue;
    }
}
