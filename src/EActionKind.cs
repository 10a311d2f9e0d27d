/// <summary>
/// Kinds of role action, from Move at zero to Else at three.
/// </summary>
public enum EActionKind : byte
{
	Move,
	Attack,
	Summoner,
	Else
}
