/// <summary>
/// Byte enum whose only member, None, is 0.
/// </summary>
public enum ESkillEffectKind : byte
{
	None
}
