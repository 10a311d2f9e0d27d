/// <summary>
/// Success is 1 and Fail is 2; Failed aliases Fail, so 0 matches no member.
/// </summary>
public enum EFightResult
{
    Success=1,
    Fail=2,
    Failed=Fail,
}
