/// <summary>
/// Steel game requests (main kind 22), as Protocol_022_031.
/// </summary>
public enum Steel : byte
{
	Switch = 31
}
