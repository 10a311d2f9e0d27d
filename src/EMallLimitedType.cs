/// <summary>
/// Values of MallData.limitedType.
/// </summary>
public enum EMallLimitedType : byte
{
	NONE,
	DAY_LIMITED,
	VALUE_LIMITED,
	BLACK,
	DAY_VIP_LIMITED,
	PVP
}
