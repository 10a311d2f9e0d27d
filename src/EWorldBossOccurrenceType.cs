/// <summary>
/// Byte enum of two world boss occurrence types, 0 and 1.
/// </summary>
public enum EWorldBossOccurrenceType : byte
{
	BossInWeekday,
	BossInWeekend
}
