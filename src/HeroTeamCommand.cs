/// <summary>
/// Team requests (main kind 8); saving a team is 10, as Send_8_10_SetTeam and Protocol_008_010.
/// </summary>
public enum HeroTeamCommand : byte
{
	DepolySaveTeam = 10
}
