public enum NetworkCommand : byte
{
	HeroSetTeam
}
