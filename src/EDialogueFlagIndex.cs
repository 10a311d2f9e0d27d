public enum EDialogueFlagIndex
{
	AutkCity,
	BattleWL
}
