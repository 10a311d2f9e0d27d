public enum ERandomEventType : byte
{
	DailyLimited,
	ChanceTrigger,
	TimeTrigger
}
