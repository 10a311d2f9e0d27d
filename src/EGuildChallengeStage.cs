/// <summary>
/// Byte enum of three guild challenge stages, numbered 0 to 2.
/// </summary>
public enum EGuildChallengeStage : byte
{
	EnterBattleScene,
	NotPairing,
	Invisible
}
