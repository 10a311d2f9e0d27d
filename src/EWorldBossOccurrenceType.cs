public enum EWorldBossOccurrenceType
{
	BossInWeekday,
	BossInWeekend
}
