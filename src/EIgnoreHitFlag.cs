/// <summary>
/// Bits of DamageParas.IgnoreFlag; the same numbers as EIgnoreFlag.
/// </summary>
public enum EIgnoreHitFlag : byte
{
	Dodge = 1,
	Block = 2,
	Defence = 3,
	DamageReduRate = 4,
	Critical = 5
}
