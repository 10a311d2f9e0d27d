public enum Command_Friend : byte
{
	SendFriendInvite
}
