/// <summary>
/// Byte enum: None is 0, then seven trigger conditions 1–7.
/// </summary>
public enum ETriggerCond : byte
{
	None,
	Kill,
	HpRate,
	Hurt,
	Block,
	Dodge,
	BeCrit,
	Normal
}
