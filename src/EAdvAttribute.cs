/// <summary>
/// Advanced attributes, the 14 slots of BattleAttribute.AdvAttrs in the order of FightFormula's switch (hit at 4 and
/// critical multiple at 7, where GetAdvAttribute takes their bases off); NumericalVerify.ServerAdvAttrIdx maps the
/// server's order onto them. The other names stand for the same slots.
/// </summary>
public enum EAdvAttribute : byte
{
	Health,
	ExternalAttack,
	InternalAttack,
	Defense,
	HitRate,
	DodgeRate,
	CriticalRate,
	CriticalMultiple,
	AntiCriticalRate,
	DamageReductionRate,
	BlockRate,
	NormalAttackSpeed,
	ExtraDamage,
	ExtraDamageReduction,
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
