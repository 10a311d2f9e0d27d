public enum EActionKind
{
	Move,
	Attack,
	Summoner,
	Else
}
