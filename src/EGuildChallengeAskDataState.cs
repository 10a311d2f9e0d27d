/// <summary>
/// Six states numbered 0 to 5 in order, with MainUI first and Purchase last.
/// </summary>
public enum EGuildChallengeAskDataState
{
    MainUI = 0,
    PlayerListUI,
    EnterScene,
    BattleScene,
    Lobby,
    Purchase
}
