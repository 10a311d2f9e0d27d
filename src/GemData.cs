/// <summary>
/// Gem upgrade row (GemData_C).
/// </summary>
public struct GemData
{
	public ushort index;
	public ushort id;
	/// <summary>
	/// Effects come in pairs of an id and a value, two pairs per row.
	/// </summary>
	public ushort effectId1;
	public ushort value1;
	public ushort effectId2;
	public ushort value2;
	public ushort nextId;
	public uint needMoney;
	/// <summary>
	/// Each requirement below likewise pairs an id with a value, besides the money.
	/// </summary>
	public ushort needGemId;
	public ushort needGemValue;
	public ushort needSpecialId;
	public ushort needSpecialValue;
	public ushort lvPicture;
}
