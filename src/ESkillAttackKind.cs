/// <summary>
/// Byte enum: None is 0, then four attack kinds 1 to 4.
/// </summary>
public enum ESkillAttackKind : byte
{
	None,
	Trigger,
	TriggerState,
	Normal,
	Active
}
