/*
 * Builds timed status effects from StatusData table rows looked up by ID, and evaluates
 * level-based formulas for duration, attribute effects and damage. Durations are in tenths of a
 * second and are measured against Time.time. StatusFactory picks the subclass. A zero
 * DurationFormula gives a Status_Forever that never ends and cannot be covered. Damage kinds get a
 * Status_Damage that ticks at an interval. All others get a Status_Clock. The virtual members form
 * the combat engine's interface, and the base class returns neutral defaults for them.
 */
using UnityEngine;
using System.Collections.Generic;


public class Status {
	/// <summary>
	/// Set by the ID setter. It stays null when the ID is not in the table, and then ID reads 0 and
	/// bEnding is true.
	/// </summary>
	private StatusData m_Data;
	
	private ushort m_Level;
	
	protected float m_EndTime;

    public UnitVerify AttackerUnitData;
    public UnitVerify BeAttackerUnitData;
    public ushort FluctuantRate;
    public ushort CritRandom;
    public ushort BlockRandom;

	public int m_Damage;

	/// <summary>
	/// The base class never sets EndTime, so a plain Status counts as ended as soon as it exists.
	/// </summary>
	public Status(ushort iID, ushort iLevel)  {
		ID = iID;
		Level = iLevel;
	}
	
	public ushort ID {
		get {
			if (m_Data == null)
				return 0;
			return m_Data.Id;
		}
		// Setting the same ID does nothing. A new ID reloads the data, and a failed lookup leaves
		// m_Data null. Damage is cleared, so CalculateDamage must run again.
		set {
			if (ID == value)
				return;
			Data.Inst.m_StatusData.TryGetValue(value, out m_Data);
            Damage = 0;
		}
	}
	
	public ushort Level {
		get {
			return m_Level;
		}
		set {
			m_Level = value;
		}
	}
	
	protected virtual float EndTime {
		get {
			return m_EndTime;
		}
		set {
			m_EndTime = value;
		}
	}
	
	public StatusData statusData {
		get {
			return m_Data;
		}
	}
	
	/// <summary>
	/// The formula yields tenths of a second. For example, 35 gives 3.5 seconds.
	/// </summary>
	public float DurationSecs {
		get {
			return Function.GetFormulaResult(m_Data.DurationFormula, m_Level) * 0.1f;
		}
	}
	
	public float SurplusSecs {
		get {
			return bEnding ? 0.0f : EndTime - Time.time;
		}
	}
	
	/// <summary>
	/// A status with no data, where ID is 0, always counts as ended.
	/// </summary>
	public bool bEnding {
		get {
			return ID > 0 ? EndTime <= Time.time : true;
		}
	}

    /// <summary>
    /// Only indices 0 to 2 are valid. Any other index, or missing data, gives a default effect. At
    /// level 0 the kind is filled in but the value stays default. The value is cut to ushort.
    /// </summary>
    public AttributeEffect GetAttrEffect(int iAttrEffectIndex)
    {
        AttributeEffect kAttrEffect = new AttributeEffect();
		if (m_Data == null || iAttrEffectIndex < 0 || iAttrEffectIndex >= 3)
            return kAttrEffect;
        kAttrEffect.kind = m_Data.attributeAdd[iAttrEffectIndex].kind;
		if (m_Level != 0)
            kAttrEffect.value = (ushort)Function.GetFormulaResult(m_Data.attributeAdd[iAttrEffectIndex].value, m_Level);
        return kAttrEffect;
    }

    public int EffectValue
    {
        get
        {
            return GetAttrEffect(0).value;
        }
    }

    public int VampireRate
    {
        get
        {
            return (ushort)Function.GetFormulaResult(statusData.VampireRateFormula, Level);
        }
    }

    /// <summary>
    /// Decides whether this new status may replace iOriStatus, using this status's own ReplaceRule.
    /// None never replaces and CastTime always does. Duration, Damage and AttributeEffect replace
    /// only when this status is strictly greater on that measure. A permanent original is never
    /// replaced.
    /// </summary>
    public bool CanCover(Status iOriStatus)
    {
        if (iOriStatus == null)
            return true;

        if (iOriStatus is Status_Forever)
            return false;

        switch (statusData.ReplaceRule)
        {
            case EStatusReplaceRule.None:
                return false;
            case EStatusReplaceRule.CastTime:
                return true;
            case EStatusReplaceRule.Duration:
                return EndTime > iOriStatus.EndTime;
            case EStatusReplaceRule.Damage:
                return Damage > iOriStatus.Damage;
            case EStatusReplaceRule.AttributeEffect:
                return GetAttrEffect(0).value > iOriStatus.GetAttrEffect(0).value;
        }

        return false;
    }

	/// <summary>
	/// Fills description placeholders. 1 is the duration. 2 is the first effect, scaled by kind:
	/// for example, Vampire with EffectValue 1500 shows 15%. 3 is the damage, as a percentage for
	/// heals. 4 to 6 map to attribute effects 0 to 2.
	/// </summary>
	public object GetDescriptionPara(int iPara) {
		switch (iPara)
		{
			case 1: return string.Format("[6CFF00]{0}[-][EBE6D7]{1}[-]", DurationSecs, Text.Get(20893));
			case 2:	
				if (m_Data.Kind == EStatusKind.Special) {
					switch ((EStatusSpecEffect)m_Data.attributeAdd[0].kind) {
						case EStatusSpecEffect.Absorb:
						case EStatusSpecEffect.Vampire:
						case EStatusSpecEffect.CounterDamage:
							return string.Format("[6CFF00]{0}%[-]", EffectValue * 0.01f);
						case EStatusSpecEffect.ShortenCD:
							return string.Format("[6CFF00]{0}[-][EBE6D7]{1}[-]", EffectValue * 0.1f, Text.Get(20893));
						default:
							return string.Format("[6CFF00]{0}[-]", EffectValue);
					}
				} else {
					return string.Format("[6CFF00]{0}[-]", GetAttrEffect(0).value);
				}
			case 3: 	
				if (m_Data.hurtKind == EDamageType.Heal)
					return string.Format("[6CFF00]{0}%[-]", Damage * 0.01f);
				else 
					return string.Format("[6CFF00]{0}[-]", Damage); 
			case 4: 
			case 5: 
			case 6: 
				return Extension.GetAttributeText(GetAttrEffect(iPara - 4), "[EBE6D7]");
			default: 
				return string.Empty;
		}
	}
	
	public int Damage {
		get {
			return m_Damage;
		}
		set {
			m_Damage = value;
		}
	}
	
	/// <summary>
	/// Direct damage uses the attacker's external and internal attack. Every other kind uses the
	/// level only.
	/// </summary>
	public void CalculateDamage(int iExternalAttack = 0, int iInternalAttack = 0) {
        switch (statusData.hurtKind)
        {
            case EDamageType.Direct:
                Damage = Function.GetFormulaResult(statusData.hurtValueFormula, iExternalAttack, iInternalAttack);
                break;
            default:
                Damage = Function.GetFormulaResult(statusData.hurtValueFormula, m_Level);
                break;
        }
	}
	#region 统一战斗引擎接口
	public virtual void Delay(float iDelayTime) {}
	
	public virtual FightUnit Attacker {
		get {
			return null;
		}
		set {}
	}
	
	public virtual int Interval {
		get {
			return 1;
		}
		set {}
	}
	
	public virtual int EffectTimes {
		get {
			return 0;
		}
	}
	
	public virtual void SetBeAttackParas(BeAttackParas iBeAttackParas, bool[] ibTriggerSkills) {} 
	
	public virtual BeAttackParas GetBeAttackParas() {
		return new BeAttackParas();
	}
	
	public virtual bool CheckEffect() {
		return false;
	}
	
	public virtual int RealDamage {
		get {
			return 0;
		}
	}

	#endregion
}

/// <summary>
/// The end time is fixed at construction from the current Time.time. Delay pushes it later.
/// </summary>
public class Status_Clock : Status {
	public Status_Clock(ushort iID, ushort iLevel)
		: base(iID, iLevel) {
		EndTime = Time.time + DurationSecs;
	}
	
	public override void Delay(float iDelayTime) {
		EndTime += iDelayTime;
	}
}

public class Status_Damage : Status_Clock {
	FightUnit m_Attacker;
	BeAttackParas m_BeAttackParas;
	
	int m_AlreadyEffectTimes = 0;
	int m_EffectTimes;
	int m_Interval;
	
	bool[] bTriggerSkills;
	
	/// <summary>
	/// Uses the raw duration in tenths. Interval is at least 1 so the division cannot fail. For
	/// example, 50 and 10 give 50/10+1 = 6 ticks, one of them at the start.
	/// </summary>
	public Status_Damage(ushort iID, ushort iLevel)
		: base(iID, iLevel) {
		int iDuration = Function.GetFormulaResult(statusData.DurationFormula, Level);
		Interval = Mathf.Max( Function.GetFormulaResult(statusData.IntervalFormula, Level), 1 );
		m_EffectTimes = iDuration / Interval + 1;
	}
	
	#region 统一战斗引擎接口
	public override FightUnit Attacker {
		get {
			return m_Attacker;
		}
		set {
			m_Attacker = value;
		}
	}
	
	public override int EffectTimes {
		get {
			return m_EffectTimes;
		}
	}
	
	public override int Interval {
		get {
			return m_Interval;
		}
		set {
			m_Interval = value;
		}
	}
	
	public override void SetBeAttackParas(BeAttackParas iBeAttackParas, bool[] ibTriggerSkills) {
		m_BeAttackParas = iBeAttackParas;
		bTriggerSkills = ibTriggerSkills;
	}
	
	/// <summary>
	/// Consumes one tick. SetBeAttackParas must be called first. The Destiny flag for this tick
	/// comes from the trigger array, and is false beyond its end. The counter is then raised and
	/// written into the parameters.
	/// </summary>
	public override BeAttackParas GetBeAttackParas() {
		if (bTriggerSkills != null && m_AlreadyEffectTimes < bTriggerSkills.Length && bTriggerSkills[m_AlreadyEffectTimes])
			m_BeAttackParas.Flag[EHitFlag.Destiny] = true;
		else m_BeAttackParas.Flag[EHitFlag.Destiny] = false;
		m_AlreadyEffectTimes++;
		m_BeAttackParas.StatusCounter = m_AlreadyEffectTimes;
		return m_BeAttackParas;;
	}
	
	/// <summary>
	/// The start is EndTime minus the duration, so a Delay shifts it too. For example, 2.5 s
	/// elapsed with Interval 10 gives 25/10+1 = 3 ticks due. It returns true while fewer than that
	/// have been consumed.
	/// </summary>
	public override bool CheckEffect() {
		float iPassTime = Time.time - (EndTime - DurationSecs);
		if ((int)Mathf.Floor(iPassTime * 10) / Interval + 1 > m_AlreadyEffectTimes) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Reads the hit value the combat engine stored on the shared parameters.
	/// </summary>
	public override int RealDamage {
		get {
			return m_BeAttackParas.HitValue;
		}
	}
	
	#endregion
}

/// <summary>
/// EndTime is pinned at float.MaxValue and its setter ignores writes, so the status never ends.
/// </summary>
public class Status_Forever : Status {	
	public Status_Forever(ushort iID, ushort iLevel)
		: base(iID, iLevel) {
		m_EndTime = float.MaxValue;
	}
	
	
	protected override float EndTime {
		get {
			return m_EndTime;
		}
		set {}
	}
}

/// <summary>
/// With isDataUsed set, one shared plain Status is reassigned and returned each time. A later call
/// overwrites it, so it must not be kept. Otherwise an unknown ID throws KeyNotFoundException, and
/// a known ID gets a new instance of the matching subclass.
/// </summary>
public static class StatusFactory {
	public static Status DataUsed;
	public static Status Get(ushort iID, ushort iLevel, bool isDataUsed = false) {
		if (DataUsed == null)
			DataUsed = new Status(iID, iLevel);
	
		if (isDataUsed) {
			DataUsed.ID = iID;
			DataUsed.Level = iLevel;
			// No attack values are passed, so a Direct status here is evaluated with 0 and 0.
			DataUsed.CalculateDamage();
			return DataUsed;
		}

		StatusData iStatusData;
		if (!Data.Inst.m_StatusData.TryGetValue(iID, out iStatusData))
			throw new System.Collections.Generic.KeyNotFoundException("Ask To Create Not Exist Status, ID = " + iID);
		if (iStatusData.DurationFormula == 0)
			return new Status_Forever(iID, iLevel);
		else if (iStatusData.Kind == EStatusKind.Damage)
			return new Status_Damage(iID, iLevel);
		else
			return new Status_Clock(iID, iLevel);
	}
}
