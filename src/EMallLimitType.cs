/// <summary>
/// Values of MallData.limitedType; the same numbers as EMallLimitedType.
/// </summary>
public static class EMallLimitType
{
	public const byte NONE = (byte)EMallLimitedType.NONE;
	public const byte EVERYDAY = (byte)EMallLimitedType.DAY_LIMITED;
	public const byte HAVE_ONE = (byte)EMallLimitedType.VALUE_LIMITED;
	public const byte BLACK_SHOP = (byte)EMallLimitedType.BLACK;
	public const byte VIP = (byte)EMallLimitedType.DAY_VIP_LIMITED;
	public const byte WEEK_PVP = (byte)EMallLimitedType.PVP;
}
