/// <summary>
/// Byte enum: None is 0, then four replace rules 1 to 4.
/// </summary>
public enum EStatusReplaceRule : byte
{
	None,
	CastTime,
	Duration,
	Damage,
	AttributeEffect
}
