/// <summary>
/// Byte enum whose only member, NONE, is 0, the default value.
/// </summary>
public enum EMallOpenType : byte
{
	NONE
}
