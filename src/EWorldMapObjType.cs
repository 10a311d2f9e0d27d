/// <summary>
/// Ushort enum of six map object kinds, 1 to 6; ERandomEventType continues at 7.
/// </summary>
public enum EWorldMapObjType : ushort
{
	Stage = 1,
	RandomEvent,
	WorldBoss,
	Default,
	WorldBossWeekday,
	WorldBossWeekend
}
