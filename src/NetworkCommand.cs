/// <summary>
/// Main kinds of protocol; teams are 8 (Protocol_008_*).
/// </summary>
public enum NetworkCommand : byte
{
	HeroSetTeam = 8
}
