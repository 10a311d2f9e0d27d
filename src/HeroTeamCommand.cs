public enum HeroTeamCommand : byte
{
	DepolySaveTeam
}
