public enum BattleKind : byte
{
	BK_Player,
	BK_NPC
}
