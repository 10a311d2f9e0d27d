/// <summary>
/// Byte enum of six welfare types, numbered 0 to 5.
/// </summary>
public enum EWelfareType : byte
{
	Discount,
	Daily,
	Mission,
	FightUp,
	Levelup,
	Consume
}
