/// <summary>
/// The three kinds an AIAction's ActionKind holds, numbered zero to two.
/// </summary>
public enum EAIActionKind : byte
{
	CastRoleSkill,
	FallBack,
	FocusEnemy
}
