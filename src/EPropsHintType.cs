public enum EPropsHintType
{
	None,
	LuckyBag,
	Equip,
	Item
}
