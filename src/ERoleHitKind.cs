public enum ERoleHitKind
{
	Heal,
	BuckleBlood,
	BeSkillAttack,
	Status,
	StrikeBack
}
