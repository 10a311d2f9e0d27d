/// <summary>
/// Byte enum with a single member whose value is 0.
/// </summary>
public enum ERankAdd : byte
{
	BoosDeadShow
}
