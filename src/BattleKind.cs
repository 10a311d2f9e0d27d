public enum BattleKind : byte
{
	// As EBattleKind, which the battle's kind is cast to: a player enemy is PVP, NPCs are PVE.
	BK_NPC,
	BK_Player
}
