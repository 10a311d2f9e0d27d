/// <summary>
/// Byte enum: None is 0, then four target conditions 1–4.
/// </summary>
public enum ESkillTargetCondition : byte
{
	None,
	Near,
	Far,
	LowHP,
	Random
}
