/// <summary>
/// Six equipment codes, Weapon 0 through Ring 5, each assigned explicitly.
/// </summary>
public enum EEquipType
{
	Weapon = 0,
	HandJa = 1,
	Necklace = 2,
	Jewelry = 3,
	Clothes = 4,
	Ring = 5,
}
