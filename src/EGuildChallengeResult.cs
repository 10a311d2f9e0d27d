public enum EGuildChallengeResult
{
	Win,
	Lose,
	Draw,
	Engage
}
