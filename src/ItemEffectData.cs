/// <summary>
/// One effect slot of an item row: kind, value and the refining id.
/// </summary>
public struct ItemEffectData
{
	public ushort kind;
	public ushort value;
	public ushort refinedID;
}
