/// <summary>
/// Byte enum: None is 0, then one status animation at 1.
/// </summary>
public enum EStatusAnimation : byte
{
	None,
	Dizzy
}
