/// <summary>
/// Byte enum of five role hit kinds, numbered 0 to 4.
/// </summary>
public enum ERoleHitKind : byte
{
	Heal,
	BuckleBlood,
	BeSkillAttack,
	Status,
	StrikeBack
}
