/// <summary>
/// Byte enum with one role type, its value 0.
/// </summary>
public enum ERoleType : byte
{
	Child
}
