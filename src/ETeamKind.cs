/// <summary>
/// Team asked for in a role's details; leaderboard ids 12 to 14 map to 2 to 4 (id - 10).
/// </summary>
public enum ETeamKind : byte
{
	Non = 0,
	Stage = 1,
	PVPpThree = 2,
	PVPSix = 3,
	PVPNine = 4
}
