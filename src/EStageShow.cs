/// <summary>
/// Byte enum of eleven stage show steps, numbered 0 to 10.
/// </summary>
public enum EStageShow : byte
{
	Finished,
	StageStartShow,
	Sequeencer,
	GeneralRoleAppear,
	GeneralDisappear,
	CreateRole,
	StageEnd,
	ActivityEnd,
	StageEndShow,
	CompositeFightEnd,
	NewHandStageStart
}
