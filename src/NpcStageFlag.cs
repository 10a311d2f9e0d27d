/// <summary>
/// Exposes the flag at index 1 of a stage flag byte as KillAll.
/// </summary>
public struct NpcStageFlag
{
    public byte flag;

    public bool KillAll
    {
        get
        {
            return Function.GetFlag(flag, 1);
        }
    }
}
