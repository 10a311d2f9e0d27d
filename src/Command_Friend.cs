/// <summary>
/// Friend requests (main kind 15); an invitation is the apply request, 2.
/// </summary>
public enum Command_Friend : byte
{
	SendFriendInvite = 2
}
