public enum ESkillStatusSpec
{
	NormalHitEnemy,
	Whirlwind
}
