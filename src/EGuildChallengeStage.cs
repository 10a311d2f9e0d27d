public enum EGuildChallengeStage
{
	EnterBattleScene,
	NotPairing,
	Invisible
}
