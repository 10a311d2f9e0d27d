/// <summary>
/// Enchanting table (EnchantingData_C): ten level groups under one id.
/// </summary>
public class EnchantingData
{
	public byte Id;
	public EnchantingGroupsData[] Groups;
}
