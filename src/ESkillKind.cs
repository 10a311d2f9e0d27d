/// <summary>
/// Byte enum: None is 0, then six skill kinds 1 to 6.
/// </summary>
public enum ESkillKind : byte
{
	None,
	RemoveDebuff,
	Charge,
	Whirlwind,
	FlashHit,
	RemoveAddAttrBuff,
	RemoveDOT
}
