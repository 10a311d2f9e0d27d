public enum EBattleKind
{
	PVE,
	PVP
}
