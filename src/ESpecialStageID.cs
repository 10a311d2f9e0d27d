/// <summary>
/// Special stage ids, in the range 201 to 299.
/// </summary>
public enum ESpecialStageID : ushort
{
	BraveAndWise = 201,
	FifteenGift,
	GameZone,
	SurpriseGift,
	DailyMission,
	VIPBag,
	LegendBag,
	FirstDeposit,
	EntertainCode,
	Achievement,
	SnatchScrap
}
