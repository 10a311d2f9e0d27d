/// <summary>
/// Enum with Non 0, OutBorder 1 and TimeUp 2, each set explicitly.
/// </summary>
public enum EOverType
{
    Non=0,
    OutBorder=1,
    TimeUp=2,
}
