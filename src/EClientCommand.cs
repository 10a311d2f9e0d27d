/// <summary>
/// A byte enum with one value, C2GS_PlayerExData, equal to zero.
/// </summary>
public enum EClientCommand : byte
{
	C2GS_PlayerExData
}
