public enum ESpecHitFlag
{
	AtkForceCrit,
	RemoveDebuff,
	RemoveBuff,
	RemoveDOT,
	AtkHalfDamage
}
