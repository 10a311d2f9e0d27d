/// <summary>
/// Byte enum of the two results of a game mode, 0 and 1.
/// </summary>
public enum EGameModeResult : byte
{
	ToLobby,
	ToGame
}
