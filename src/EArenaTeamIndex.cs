public enum EArenaTeamIndex : byte
{
	Non,
	XXXXXX,
	Arena3,
	Arena6,
	Arena9,
	MainTeam,
	PvpTeam
}
