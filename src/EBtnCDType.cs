/// <summary>
/// Byte states from Ready at zero to StopPartical at four, in declared order.
/// </summary>
public enum EBtnCDType : byte
{
	Ready,
	FriendExsit,
	Start,
	Running,
	StopPartical
}
