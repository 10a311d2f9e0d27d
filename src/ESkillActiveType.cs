/// <summary>
/// Byte enum: None is 0 and Active is 1.
/// </summary>
public enum ESkillActiveType : byte
{
	None,
	Active
}
