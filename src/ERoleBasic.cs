/// <summary>
/// Role requests (main kind 2); the platform is 100, answered by Protocol_002_100 (its result).
/// </summary>
public enum ERoleBasic : byte
{
	Platform = 100
}
