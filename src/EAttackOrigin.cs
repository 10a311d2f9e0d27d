/// <summary>
/// Where a hit in BeAttackParas.BeAttackOrigin comes from; Active is zero.
/// </summary>
public enum EAttackOrigin : byte
{
	Active,
	Status,
	Trigger,
	CounterDamage,
	Self
}
