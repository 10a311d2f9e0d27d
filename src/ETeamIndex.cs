public enum ETeamIndex
{
	Stage,
	AtkCity,
	BattleWL
}
