/// <summary>
/// Byte enum of four guild challenge results, numbered 0 to 3.
/// </summary>
public enum EGuildChallengeResult : byte
{
	Win,
	Lose,
	Draw,
	Engage
}
