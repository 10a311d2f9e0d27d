/// <summary>
/// System requests (main kind 1); login is 1, as Protocol_001_001.
/// </summary>
public enum EAppAuth : byte
{
	Login = 1
}
