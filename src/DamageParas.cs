/*
 * Holds the inputs for one damage calculation: type and value, hit, crit, extra damage, skill and
 * fluctuation rates, flags, DOT values, vampire rate and a UnitVerify snapshot.
 */
using System;

public struct DamageParas
{
    public EDamageType DamageType;
    public Int32 DamageValue;
    public Int32 HitRate;
    public Int32 CriticalRate;
    public Int32 CriticalMultiple;
    public Int32 ExtraDamage;
    public Int32 SkillRate;
    public Int32 FluctuantRate;
    public BitSingleFlag IgnoreFlag;
    public BitSingleFlag MustCritFlag;
    public BitSingleFlag SpecFlag;
    public Int32 DOTValueOnce;
    public Int32 DOTFluctuantRate;
    public Int32 VampireRate;
    public UnitVerify UnitData;

    /// <summary>
    /// A default instance, with every field zero or null.
    /// </summary>
    public static DamageParas Empty = new DamageParas();

    public override string ToString()
    {
        // Only the first six fields appear in the text.
        return "DamageType: " + DamageType + '\n' +
                "DamageValue: " + DamageValue + '\n' +
                "HitRate: " + HitRate + '\n' +
                "CriticalRate: " + CriticalRate + '\n' +
                "CriticalMultiple: " + CriticalMultiple + '\n' +
                "ExtraDamage: " + ExtraDamage;
    }
}
