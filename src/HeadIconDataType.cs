/// <summary>
/// Head icon row (HeadData_C).
/// </summary>
public struct HeadIconDataType
{
	public byte ID;
	public byte Type;
	public byte Option;
	public uint Limit;
	public ushort IconNo;
	public uint Function;
}
