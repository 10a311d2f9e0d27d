/// <summary>
/// Byte enum with no members, so only its default 0 exists.
/// </summary>
public enum ERanking : byte
{
}
