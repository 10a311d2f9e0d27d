/// <summary>
/// Byte enum of fifteen effects, 0–14; Extension maps some to limit, must-crit and immune flags.
/// </summary>
public enum EStatusSpecEffect : byte
{
	ShortenCD,
	CounterDamage,
	BeCritTrigger,
	Weak,
	Immune,
	Suction,
	Dizzy,
	KnockBack,
	Taunt,
	Ignore,
	Vampire,
	MustCrit,
	Absorb,
	Extend,
	InterInjury
}
