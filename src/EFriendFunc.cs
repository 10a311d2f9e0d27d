/// <summary>
/// Friend requests (main kind 15); each shares its number with its Protocol_015_* reply.
/// </summary>
public enum EFriendFunc : byte
{
	C2SApply = 2,
	C2SAccept = 3,
	C2SRemove = 4,
	C2SEasyGetRoleData = 7,
	C2SDany = 11,
	C2SAddBlack = 16,
	C2SRemoveBlack = 17,
	C2SGetRoleAllData = 33
}
