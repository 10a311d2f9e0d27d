/// <summary>
/// Hero requests (main kind 8); recruiting is 23, answered by Protocol_008_023.
/// </summary>
public enum Protocol_Game : byte
{
	Hero_Invite_Begin = 23
}
