/// <summary>
/// Byte enum: None is 0, then two scope shapes, 1 and 2.
/// </summary>
public enum ESkillScopeKind : byte
{
	None,
	Circle,
	Rectangle
}
