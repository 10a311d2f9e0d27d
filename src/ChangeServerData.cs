/// <summary>
/// Value struct holding two uint fields, pra1 and qty, plus a ushort convertCount.
/// </summary>
public struct ChangeServerData
{
    public uint pra1;
    public uint qty;
    public ushort convertCount;
}
