/// <summary>
/// Treasure hunt requests (main kind 6); searching is 57, answered by Protocol_006_057 (find type 1).
/// </summary>
public enum EPlx : byte
{
	Execute = 57
}
