/// <summary>
/// Treasure hunt merge row (IndianaMergeData_C): the item and the six materials it takes.
/// </summary>
public struct IndianaMergeData
{
	public ushort ID;
	public byte MainKind;
	public byte SubKind;
	public ushort ItemID;
	public MaterialData[] materialData;
	public uint ItemDescribe;
}
