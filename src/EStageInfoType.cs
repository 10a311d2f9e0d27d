/// <summary>
/// What UIStageInfo shows; Puzzle and the two activities are also the team slots (ETeamIndex) 0 to 2. UIStageAward unboxes it as an int.
/// </summary>
public enum EStageInfoType
{
	Puzzle,
	Activity_AtkCity,
	Activity_BattleWL,
	AreaInfo,
	MergeInfo,
	Arena_Lose
}
