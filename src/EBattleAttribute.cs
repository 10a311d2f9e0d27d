public enum EBattleAttribute
{
	NormalAttack
}
