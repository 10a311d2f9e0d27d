/// <summary>
/// Byte enum: None is 0, then nine placed object kinds 1–9.
/// </summary>
public enum EPlantObject : byte
{
	None,
	StartPoint,
	Trigger,
	Npc,
	StaticModel,
	Teleport,
	Goal,
	NpcLock,
	Guide,
	EnemyPoint
}
