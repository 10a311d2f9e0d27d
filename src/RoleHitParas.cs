/*
 * Describes one hit on a role and decides how its number is shown. DataID is a skill id or a
 * status id depending on HitKind, and SkillDataID and StatusDataID return 0 for the other kinds.
 * DamageType looks the id up in the skill or status table and treats a strike-back as Direct.
 */
using UnityEngine;

public struct RoleHitParas
{
	public ERoleHitKind HitKind;				//攻击种类
	public uint AttackerID;
	public ushort DataID;						//技能/狀態ID
	public HitFlag HitFlag;						//击中标志
	public int HitValue;						//击中值
	public uint CurrentHP;						//目前血量
    private static readonly Color Color_Red = new Color32(212, 84, 82, 255);
    private static readonly Color Color_White = new Color32(255, 255, 255, 255);
    private static readonly Color Color_Green = new Color32(179, 224, 187, 255);
    private static readonly Color Color_Purple = new Color32(232, 123, 249, 255);
    /// <summary>
    /// Checks run in order. A positive value is green, then direct damage is purple, then damage on
    /// a friend or from a status is red, and the rest is white. For example, −50 from a normal
    /// skill on a non-friend shows white.
    /// </summary>
    public Color GetHUDColor(bool iIsFriend)
    {
		if(HitValue > 0)
			return Color_Green;
		
        if(DamageType == EDamageType.Direct)
            return Color_Purple;

        if (iIsFriend || HitKind == ERoleHitKind.Status)
            return Color_Red;

        return Color_White;
    }
    /// <summary>
    /// True only for negative values from a skill attack.
    /// </summary>
    public bool ShowMotion
    {
        get
        {
            return HitValue < 0 && HitKind == ERoleHitKind.BeSkillAttack;
        }
    }

    EDamageType DamageType
    {
        get
        {
            switch (HitKind)
            {
                case ERoleHitKind.BeSkillAttack:
                    return Singleton<Data>.Inst.m_SkillData[SkillDataID].DamageType;
                case ERoleHitKind.Status:
                    return Singleton<Data>.Inst.m_StatusData[StatusDataID].hurtKind;
                case ERoleHitKind.StrikeBack:
                    return EDamageType.Direct;
            }
            return EDamageType.Normal;
        }
    }

    public ushort SkillDataID
    {
        get
        {
            return HitKind == ERoleHitKind.BeSkillAttack ? DataID : (ushort)0;
        }
    }

    public ushort StatusDataID
    {
        get
        {
            return HitKind == ERoleHitKind.Status ? DataID : (ushort)0;
        }
    }

    public RoleHitParas(ERoleHitKind iHitKind, HitFlag iHitFlag, int iHitValue, uint iNewHP, uint iAttackerID = 0, ushort iDataID = 0)
    {
        HitKind = iHitKind;
        HitFlag = iHitFlag;
        HitValue = iHitValue;
        CurrentHP = iNewHP;
        AttackerID = iAttackerID;
        DataID = iDataID;
    }
}
