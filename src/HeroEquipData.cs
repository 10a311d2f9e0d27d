/// <summary>
/// Hero equipment row (Heroequ_C): the 18 items a hero rank needs.
/// </summary>
public struct HeroEquipData
{
	public ushort ID;
	public byte heroID;
	public byte heroRare;
	public ushort[] useItemID;
}
