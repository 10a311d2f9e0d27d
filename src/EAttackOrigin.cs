public enum EAttackOrigin
{
	Active,
	Status,
	Trigger,
	CounterDamage,
	Self
}
