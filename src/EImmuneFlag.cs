//技能状态 从1-16个分别对应EHitFlag后的状态
//Dodge、Critical、Block、Resist、DestinyArmor、 DESTEND_IMMUNED_1，PHYSICAL_DAMAGE，MAGICAL_DAMAGE，PROTECT_1，PROTECT_2
//WEAK_IMMUNED, CRAZY_IMMUNED, IMPRISON_IMMUNED, VAMPIRE_IMMUNED, COUNTER_DAMAGE_IMMUNED, MAX_NOW_HP_DAMAGE_RATE_IMMUNED

//保证以下几个int是相同的 免疫对应的效果
public enum EImmuneFlag
{
	/// <summary>
	/// The declared values run only to 13, while MAX is set to 16.
	/// </summary>
	None = 0,
	ExternalAttack = 1,
	InternalAttack = 2,
	Dizzy = 3,
	KnockBack = 4,
	Suction = 5,
	Taunt = 6,
    InterInjury = 7,
    Weak = 8,
    Crazy = 9,
    Imprison = 10,
    Vampire = 11,
    CounterDamage = 12,
    HpRateDamage = 13,
	/// <summary>
	/// MAX stays at 16 even though 14 and 15 are unused.
	/// </summary>
	MAX = 16,
	External = ExternalAttack,
	Internal = InternalAttack
}
