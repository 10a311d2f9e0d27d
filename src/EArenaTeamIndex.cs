/// <summary>
/// Arena teams: the arena slots are 1 to 3. UIBattle_PVP unboxes it as an int.
/// </summary>
public enum EArenaTeamIndex
{
	Non = 0,
	Arena3 = 1,
	Arena6 = 2,
	Arena9 = 3,
	MainTeam,
	PvpTeam,
	XXXXXX
}
