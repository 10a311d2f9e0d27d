/// <summary>
/// Advanced attributes, the 14 slots of BattleAttribute.AdvAttrs in NumericalVerify.ServerAdvAttrIdx order; the other names stand for the same slots.
/// </summary>
public enum EAdvAttribute : byte
{
	Health,
	ExternalAttack,
	InternalAttack,
	HitRate,
	DodgeRate,
	Defense,
	CriticalRate,
	CriticalMultiple,
	AntiCriticalRate,
	DamageReductionRate,
	NormalAttackSpeed,
	ExtraDamage,
	ExtraDamageReduction,
	BlockRate,
	MaxHP = Health,
	MaxHp = Health,
	Attack = ExternalAttack,
	PAtk = ExternalAttack,
	MagicAttack = InternalAttack,
	MAtk = InternalAttack,
	Hit = HitRate,
	Dodge = DodgeRate,
	Defence = Defense,
	Critical = CriticalRate,
	CritAddRate = CriticalMultiple,
	CritResistRate = AntiCriticalRate,
	DamageReduRate = DamageReductionRate,
	AttackSpeed = NormalAttackSpeed,
	ExtraDamageReduce = ExtraDamageReduction,
	Recover = ExtraDamage,
	ReliveHPPer = HitRate,
	ReliveSTPPer = DodgeRate
}
