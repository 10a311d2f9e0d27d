/// <summary>
/// Treasure hunt page row (IndianaPageData_C).
/// </summary>
public struct IndianaPageData
{
	public byte ID;
	public byte Open;
	public byte MainKind;
	public byte SubKind;
	public uint TextIndex;
}
