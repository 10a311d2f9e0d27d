public enum EFriendFunc : byte
{
	C2SApply,
	C2SEasyGetRoleData,
	C2SAccept,
	C2SDany,
	C2SRemove,
	C2SRemoveBlack,
	C2SAddBlack,
	C2SGetRoleAllData
}
