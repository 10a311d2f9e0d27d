/// <summary>
/// Five states numbered 0 to 4; Main aliases Main_Engage, so it is also 0.
/// </summary>
public enum EGuildChallengePlayerListState
{
    Main_Engage = 0,
    Main_Resurrection,
    Main_Dead,
    Battle_Engage,
    Battle_Resurrection,
    Main = Main_Engage
}
