/// <summary>
/// Game progress enum running from Non at 0 to GameOver at 4, with every value explicit.
/// </summary>
public enum EGameProcess
{
    Non = 0,
    WaitStart = 1,
    InGame = 2,
    Pause = 3,
    GameOver = 4
}
