public enum BattleKind
{
	BK_Player,
	BK_NPC
}
