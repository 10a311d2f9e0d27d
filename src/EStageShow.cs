public enum EStageShow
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
