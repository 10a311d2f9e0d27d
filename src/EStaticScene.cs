public enum EStaticScene
{
	Lobby,
	City,
	World,
	Login,
	GuildChallenge01,
	GuildChallenge02
}
