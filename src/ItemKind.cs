public enum ItemKind
{
	LegacyWeapon
}
