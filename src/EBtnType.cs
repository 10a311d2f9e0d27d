/// <summary>
/// Ten button kinds, from Voice at zero to ApplyGuild at nine.
/// </summary>
public enum EBtnType : byte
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
