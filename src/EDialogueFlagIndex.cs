/// <summary>
/// Byte enum of two dialogue flag indexes, numbered 0 and 1.
/// </summary>
public enum EDialogueFlagIndex : byte
{
	AutkCity,
	BattleWL
}
