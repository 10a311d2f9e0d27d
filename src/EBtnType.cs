public enum EBtnType
{
	Voice,
	Search,
	Black,
	Best,
	Friend,
	KickOut,
	Appoint,
	GiveWayTo,
	Demote,
	ApplyGuild
}
