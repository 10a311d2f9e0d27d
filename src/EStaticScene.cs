/// <summary>
/// Ushort enum of six static scenes, numbered 0 to 5.
/// </summary>
public enum EStaticScene : ushort
{
	Lobby,
	City,
	World,
	Login,
	GuildChallenge01,
	GuildChallenge02
}
