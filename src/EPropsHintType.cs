/// <summary>
/// Byte enum: None is 0, then three hint kinds, 1 to 3.
/// </summary>
public enum EPropsHintType : byte
{
	None,
	LuckyBag,
	Equip,
	Item
}
