/// <summary>
/// Byte enum: Non 0, Once 1, All 2, all set explicitly.
/// </summary>
public enum EGetSetPowerType : byte
{
	Non = 0,
	Once = 1,
	All = 2
}
