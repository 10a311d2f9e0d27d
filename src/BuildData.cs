/// <summary>
/// Guild building row (Organizebuilding_C).
/// </summary>
public struct BuildData
{
	/// <summary>
	/// A struct, so assigning a row copies all fields rather than sharing a reference.
	/// </summary>
	public ushort Id;
	public byte ChuldTab;
	public byte Kind;
	public byte LimitLv;
	public byte BuildLv;
	public uint NeedExp;
	public ushort AttributesId;
	public ushort BuildValue;
	public uint BuildPicId;
	public uint MainAttribStr;
	public uint SecAttribStr;
	public uint BuildStr;
}
