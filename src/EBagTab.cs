/// <summary>
/// Bag tabs from All at zero to Hero at four; Max, five, follows them.
/// </summary>
public enum EBagTab : byte
{
	All,
	LuckyBag,
	Enhance,
	Equip,
	Hero,
	Max
}
