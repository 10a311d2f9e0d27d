/// <summary>
/// 可见对象种类
/// </summary>
public enum EObject : byte
{
	None = 0,
	Player = 1,
	Npc = 2,
	Actor = 3,
	Teleport = 4,
	/// <summary>
	/// Hero, NPC and NPC_SPECIAL alias Player, Npc and Teleport respectively.
	/// </summary>
	Hero = Player,
	NPC = Npc,
	NPC_SPECIAL = Teleport
}
