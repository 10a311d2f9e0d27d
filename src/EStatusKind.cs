public enum EStatusKind : byte
{
	Attribute,
	RoleStatus,
	Special,
	Damage
}
