/// <summary>
/// Three bytes: a main number, a sub number and a distribution value.
/// </summary>
public class SubTagInfo
{
    public byte mainNo;
    public byte subNo;
    public byte distribution;
}
