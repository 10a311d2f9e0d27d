public enum ESpecHitFlag : byte
{
	AtkForceCrit,
	RemoveDebuff,
	RemoveBuff,
	RemoveDOT,
	AtkHalfDamage
}
