/// <summary>
/// Byte enum: None is 0, then one use kind at 1.
/// </summary>
public enum ESkillUseKind : byte
{
	None,
	SummonerSpell
}
