/// <summary>
/// Bits of DamageParas.SpecFlag; FightUnit.BeAttack reads 3 as remove debuffs, 4 as remove DOTs and 5 as remove buffs.
/// </summary>
public enum ESpecHitFlag : byte
{
	AtkForceCrit = 1,
	AtkHalfDamage,
	RemoveDebuff = 3,
	RemoveDOT = 4,
	RemoveBuff = 5,
	NormalHitEnemy,
	Whirlwind
}
