/// <summary>
/// One step of a growth fund: the gold it needs, the lucky bag it gives and how many.
/// </summary>
public struct GrowingData
{
	public ushort Gold;
	public ushort LuckybagID;
	public ushort Num;
}
