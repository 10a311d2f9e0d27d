public enum Protocol_Game : byte
{
	Hero_Invite_Begin
}
