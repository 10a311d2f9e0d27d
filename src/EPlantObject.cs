public enum EPlantObject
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
