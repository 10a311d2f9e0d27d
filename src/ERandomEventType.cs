/// <summary>
/// A random event's kind, as its WorldData row's Type holds it (UIWorldRandomEventHUD, UIWorldRandomEventInfo): the column
/// that also holds the map's other kinds (EWorldMapObjType: the chapters 1, the bosses 5 and 6), so these follow them.
/// </summary>
public enum ERandomEventType : byte
{
	DailyLimited = 7,
	ChanceTrigger,
	TimeTrigger
}
