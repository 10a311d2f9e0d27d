public partial class Command
{
	// Main kinds of protocol for mail and for friends (the same kind as ECmd.Friend).
	public const byte MailMain = 1;
	public const byte FriendMain = (byte)ECmd.Friend;
}
