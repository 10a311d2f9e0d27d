/*
 * Combines a skill's configuration record with a level and turns its level-dependent formulas into
 * concrete numbers for cooldown, duration, costs, damage, ranges and rates. The constructor and
 * the ID setter look the skill up in Data.Inst.m_SkillData, and while no record is held every
 * numeric getter returns zero. Each getter re-evaluates its formula through
 * Function.GetFormulaResult with the current Level on every read; only the description text is
 * cached. Description is built on first read by SetDescription, which fills up to four parameters
 * through GetDescriptionPara and formats the localized text; changing ID or Level clears that
 * cache so the next read rebuilds it.
 */
using UnityEngine;


/// <summary>
/// 技能存档数据类.
/// 技能存档数据类.该类具有属性:技能ID,技能等级skillLevel等.
/// </summary>
public struct SkillSaveData
{
    /// <summary>
    /// Level defaults to 1, and the description starts empty so the first read of Description
    /// builds it from the looked-up record.
    /// </summary>
    public SkillSaveData( ushort iSkillID, ushort iSkillLevel = 1 )
    {
        Data.Inst.m_SkillData.TryGetValue( iSkillID, out this.m_SkillData );
        this.m_Description = string.Empty;
        this.m_SkillLevel = iSkillLevel;
    }
    /// <summary>
	/// 技能数据
	/// </summary>
    private SkillData m_SkillData;
    private string m_Description;
    /// <summary>
    /// Static scratch buffer shared by every instance; SetDescription overwrites the leading slots
    /// and formats only the first paraCount of them, so leftovers from an earlier skill are never
    /// read.
    /// </summary>
    private static object[] DescriptionPara = new object[4];
    public ushort ID
    {
        get
        {
            return null == this.m_SkillData ? (ushort)0 : this.m_SkillData.Id;
        }
        set
        {
            // Assigning the ID that is already loaded returns early, so the cached description is
            // kept.
            if( null != this.m_SkillData && value == this.m_SkillData.Id )
            {
                return;
            }
            Data.Inst.m_SkillData.TryGetValue( value, out this.m_SkillData );
            this.m_Description = string.Empty;
        }
    }
    /// <summary>
	/// 技能等级
	/// </summary>
    private ushort m_SkillLevel;
    public ushort Level 
    { 
        get
        {
            return this.m_SkillLevel;
        }
        set
        {
            this.m_SkillLevel = value;
            // The description embeds level-dependent numbers, so any level change must force a
            // rebuild.
            this.m_Description = string.Empty;
        }
    }
    
    public SkillData skillData
    {
        get
        {
            return this.m_SkillData;
        }
    }

    /// <summary>
	/// 冷却时间
	/// </summary>
	public int CoolDownSecs
    {
        get
        {
            if (null == this.m_SkillData)
            {
                return 0;
            }
            return Function.GetFormulaResult(this.m_SkillData.CoolDownFormula, (int)this.Level);
        }
    }
    /// <summary>
	/// 持续时间
	/// </summary>
	public float DurationSecs
    {
        get
        {
            if (null == this.m_SkillData)
            {
                return 0.0f;
            }
            // 策划配置时以0.1秒为单位，以便精确配置。
            return 0.1f * Function.GetFormulaResult(this.m_SkillData.DurationFormula, (int)this.Level);
        }
    }
    /// <summary>
	/// 升级消耗用材料数量
	/// </summary>
	public int UpgradeCostItemNum
    {
        get
        {
            if (null == this.m_SkillData)
            {
                return 0;
            }
            return Function.GetFormulaResult(this.m_SkillData.UpgradeCond.CostItemNumFormula, (int)this.Level);
        }
    }
    /// <summary>
	/// 升级消耗货币数量
	/// </summary>
	public int UpgradeCostMoney
    {
        get
        {
            if (null == this.m_SkillData)
            {
                return 0;
            }
            return Function.GetFormulaResult(this.m_SkillData.UpgradeCond.CostMoneyFormula, (int)this.Level);
        }
    }

    /// <summary>
	/// 消耗气血
	/// </summary>
	public int CostHP
    {
        get
        {
            if (null == this.m_SkillData)
            {
                return 0;
            }
            return Function.GetFormulaResult(this.m_SkillData.CostHPFormula, (int)this.Level);
        }
    }
    /// <summary>
	/// 直接伤害
	/// </summary>
	public int Damage
    {
        get
        {
            if (null == this.m_SkillData)
            {
                return 0;
            }
            return Function.GetFormulaResult(this.m_SkillData.DamageFormula, (int)this.Level);
        }
    }
    /// <summary>
	/// 范围参数1
	/// </summary>
	public ushort effectScope1
    {
        get
        {
            if (null == this.m_SkillData)
            {
                return 0;
            }
            // The formula result is cast to ushort, so it is cut to 16 bits.
            return (ushort)Function.GetFormulaResult(this.m_SkillData.ScopePara1Formula, (int)this.Level);
        }
    }
    /// <summary>
	/// 范围参数2
	/// </summary>
	public ushort effectScope2
    {
        get
        {
            if (null == this.m_SkillData)
            {
                return 0;
            }
            return (ushort)Function.GetFormulaResult(this.m_SkillData.ScopePara2Formula, (int)this.Level);
        }
    }
    /// <summary>
	/// 最小距离
	/// </summary>
	public ushort minDistance
    {
        get
        {
            if (null == this.m_SkillData)
            {
                return 0;
            }
            return this.m_SkillData.minDistance;
        }
    }
    /// <summary>
	/// 最大距离
	/// </summary>
	public ushort maxDistance
    {
        get
        {
            if (null == this.m_SkillData)
            {
                return (ushort)0;
            }
            return (ushort)Function.GetFormulaResult(this.m_SkillData.MaxDistanceFormula, (int)this.Level);
        }
    }
    /// <summary>
	/// 施放距离
	/// </summary>
	public float maxRange
    {
        get
        {
            // The scope radius is added to the reach, and the 0.01 factor rescales the sum:
            // maxDistance 500 and effectScope2 200 give 7.0.
            return 0.01f * (this.maxDistance + this.effectScope2);
        }
    }
    /// <summary>
	/// 最小施放距离
	/// </summary>
	public float minRange
    {
        get
        {
            if (0 == this.minDistance)
            {
                return 0.0f;
            }
            // The ushort operands are promoted to int before subtraction, so the result can go
            // negative, and Mathf.Max then clamps it: minDistance 300 with effectScope2 500 gives
            // -2.0, returned as 0.
            if (null != this.skillData && ESkillScopeKind.Circle == this.skillData.ScopeKind)
            {
                return Mathf.Max(0.01f * (this.minDistance - this.effectScope2), 0.0f);
            }
            else
            {
                return 0.01f * this.minDistance;
            }
        }
    }
    /// <summary>
	/// 触发率
	/// </summary>
	public int TriggerRate
    {
        get
        {
            if (null == this.m_SkillData)
            {
                return 0;
            }
            // The ushort cast keeps the value within 0 to 65535 before it widens back to int.
            return (ushort)Function.GetFormulaResult(this.m_SkillData.TriggerRateFormula, (int)this.Level);
        }
    }
    /// <summary>
    /// 吸血概率
    /// </summary>
    public int VampireRate
    {
        get
        {
            if( null == this.m_SkillData )
            {
                return 0;
            }
            return ( ushort )Function.GetFormulaResult(
                                        this.m_SkillData.VampireRateFormula,
                                        ( int )this.Level );
        }
    }

    /// <summary>
    /// Only indices 0 to 2 are read; a missing record or any other index returns a default
    /// AttributeEffect. At Level 0 the kind is still copied, but value stays at its default.
    /// </summary>
    public AttributeEffect GetAttrEffect( int iAttrEffectIndex )
    {
        AttributeEffect result;
        result = new AttributeEffect();
        if( null == this.m_SkillData
            || 0 > iAttrEffectIndex
            || 3 <= iAttrEffectIndex )
        {
            return result;
        }
        result.kind = this.m_SkillData.attributeAdd[iAttrEffectIndex].kind;
        if( 0 != this.Level )
        {
            result.value
                = ( ushort )Function.GetFormulaResult(
                                this.m_SkillData.attributeAdd[iAttrEffectIndex].value,
                                ( int )this.Level );
        }
        return result;
    }

    /// <summary>
	/// 说明
	/// </summary>
	public string Description
    {
        get
        {
            // An empty string marks the text as not built, so a description that formats to empty
            // is rebuilt on every read.
            if (string.IsNullOrEmpty(this.m_Description))
            {
                this.SetDescription();
            }
            return this.m_Description;
        }
    }

    private void SetDescription()
    {
        this.m_Description = string.Empty;
        if (null == this.m_SkillData)
        {
            return;
        }
        int paraCount = 0;
        // Parameter codes are read in order and the loop stops at the first non-positive one, so a
        // zero in slot 1 leaves slots 2 and 3 unused even if they are set.
        for (int i = 0; i < 4; i++)
        {
            if (0 < this.m_SkillData.DescriptionParas[i])
            {
                DescriptionPara[i] = this.GetDescriptionPara(this.m_SkillData.DescriptionParas[i]);
                paraCount = paraCount + 1;
            }
            else
            {
                break;
            }
        }
        this.m_Description = Text.Get(this.m_SkillData.description);
        // With paraCount 0 the localized text is returned unformatted; otherwise the text must use
        // no placeholder above paraCount - 1, or string.Format throws FormatException.
        switch (paraCount)
        {
            case 1:
                this.m_Description = string.Format(this.m_Description, DescriptionPara[0]);
                break;
            case 2:
                this.m_Description = string.Format(this.m_Description, DescriptionPara[0], DescriptionPara[1]);
                break;
            case 3:
                this.m_Description = string.Format(this.m_Description, DescriptionPara[0], DescriptionPara[1], DescriptionPara[2]);
                break;
            case 4:
                this.m_Description = string.Format(this.m_Description, DescriptionPara[0], DescriptionPara[1], DescriptionPara[2], DescriptionPara[3]);
                break;
        }
    }

    /// <summary>
    /// Codes 1 to 21 map to this skill's own values; any other code is split so that the tens digit
    /// minus 3 selects a statusAdds entry (0 to 3) and the units digit is passed to that status.
    /// For example, 42 gives entry 1 with parameter 2, while 25 gives index -1 and yields an empty
    /// string.
    /// </summary>
    private object GetDescriptionPara(int iPara)
    {
        switch (iPara)
        {
            case 1:
                {
                    switch (this.m_SkillData.ScopeKind)
                    {
                        case ESkillScopeKind.Circle:
                            // A circle reports only effectScope2, wrapped in the same colour tag
                            // used by the other numeric parameters.
                            return string.Format("[6CFF00]{0}[-]", this.effectScope2);
                        case ESkillScopeKind.Rectangle:
                            // A rectangle puts both scope parameters, each coloured, into
                            // localized template 21044.
                            return string.Format(Text.Get(21044), string.Format("[6CFF00]{0}[-]", this.effectScope1), string.Format("[6CFF00]{0}[-]", this.effectScope2));
                        default:
                            return string.Empty;
                    }
                }
            case 2:
                return string.Format("[6CFF00]{0}[-]", this.effectScope2);
            case 11:
                // Unlike its neighbours, minDistance is returned as a boxed number with no colour
                // tag.
                return this.minDistance;
            case 12:
                return string.Format("[6CFF00]{0}[-]", this.maxDistance);
            case 13:
                // Integer division runs before ToTimeString, so a GuideIntervalTime of 25 becomes
                // 2.
                return ((int)this.m_SkillData.GuideIntervalTime / 10).ToTimeString();
            case 14:
                return string.Format("[6CFF00]{0}[-]", this.DurationSecs);
            case 15:
                return string.Format("[6CFF00]{0}[-][EBE6D7]{1}[-]", this.CoolDownSecs, Text.Get(20893));
            case 16:
                return string.Format("[6CFF00]{0}[-]", this.CostHP);
            case 17:
                return string.Format("[6CFF00]{0}%[-]", 0.01f * this.TriggerRate);
            case 18:
            case 19:
            case 20:
                // Codes 18, 19 and 20 select attribute effect slots 0, 1 and 2.
                return this.GetAttrEffect(iPara - 18).GetAttributeText("[EBE6D7]");
            case 21:
                if (EDamageType.Heal == this.m_SkillData.DamageType)
                {
                    // Heal amounts are shown as a percentage: a Damage of 1500 displays as 15%.
                    return string.Format("[6CFF00]{0}%[-]", 0.01f * this.Damage);
                }
                else
                {
                    return string.Format("[6CFF00]{0}[-]", this.Damage);
                }
        }
        int statusIndex = iPara / 10 - 3;
        int statusPara = iPara % 10;
        if (0 <= statusIndex && 3 >= statusIndex)
        {
            // The status is built for this skill's current level, so its parameters follow level
            // changes after the description is rebuilt.
            Status status = StatusFactory.Get(this.m_SkillData.statusAdds[statusIndex].statusID, this.Level, true);
            return status.GetDescriptionPara(statusPara);
        }
        return string.Empty;
    }
}
