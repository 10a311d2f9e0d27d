public partial class Command
{
	// Main kinds of protocol for mail (30, as Letter's Protocol_030_*) and for friends (the same kind as ECmd.Friend).
	public const byte MailMain = 30;
	public const byte FriendMain = (byte)ECmd.Friend;
}
