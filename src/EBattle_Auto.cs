public enum EBattle_Auto
{
	None,
	AtkAndSkill,
	Atk_Only
}
