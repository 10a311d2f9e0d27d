/// <summary>
/// Byte enum whose only member, OK, is 0, the default value.
/// </summary>
public enum EResult : byte
{
	OK
}
