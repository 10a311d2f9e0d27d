public enum ESkillStatusSpec : byte
{
	NormalHitEnemy,
	Whirlwind
}
