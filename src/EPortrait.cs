/// <summary>
/// Byte enum: None is 0, then two portrait kinds, 1 and 2.
/// </summary>
public enum EPortrait : byte
{
	None,
	Player,
	Designation
}
