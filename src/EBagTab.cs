public enum EBagTab
{
	All,
	LuckyBag,
	Enhance,
	Equip,
	Hero,
	Max
}
