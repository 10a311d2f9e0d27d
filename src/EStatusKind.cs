/// <summary>
/// Kinds of status, from 1; the kind indexes FightUnit.m_StatusSets (5 sets).
/// </summary>
public enum EStatusKind : byte
{
	Attribute = 1,
	RoleStatus,
	Special,
	Damage
}
