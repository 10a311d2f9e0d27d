public enum ERandomEventType
{
	DailyLimited,
	ChanceTrigger,
	TimeTrigger
}
