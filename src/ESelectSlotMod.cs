/// <summary>
/// Byte enum of two slot selection modes, numbered 0 and 1.
/// </summary>
public enum ESelectSlotMod : byte
{
	Resident,
	AutoSelect
}
