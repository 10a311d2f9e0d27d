/// <summary>
/// One enchanting level: its four effect values and the experience it needs.
/// </summary>
public class EnchantingGroupsData
{
	public byte LV;
	public ushort[] Effect;
	public ushort Exp;
}
