/// <summary>
/// Value struct pairing a ushort kind code with a ushort value.
/// </summary>
public struct CollectEffect
{
    public ushort kind;
    public ushort value;
}
