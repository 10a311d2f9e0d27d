public enum EWorldMapObjType : ushort
{
	Stage,
	RandomEvent,
	WorldBoss,
	Default,
	WorldBossWeekday,
	WorldBossWeekend
}
