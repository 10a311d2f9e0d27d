/// <summary>
/// Byte enum of three states: No 0, Maybe 1, Yes 2.
/// </summary>
public enum EDropCup : byte
{
    No = 0,
    Maybe,
    Yes,
}
