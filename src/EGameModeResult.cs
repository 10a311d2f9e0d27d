public enum EGameModeResult
{
	ToLobby,
	ToGame
}
