/// <summary>
/// What UIStageInfo shows; Puzzle and the two activities are also the team slots (ETeamIndex) 0 to 2. UIStageAward unboxes it as an int. AreaInfo is the
/// puzzle's stage info under UIStageAward's name for it (the stage map's stages: guild and month card bonuses, the
/// return to the map).
/// </summary>
public enum EStageInfoType
{
	Puzzle,
	Activity_AtkCity,
	Activity_BattleWL,
	AreaInfo = Puzzle,
	MergeInfo = 4,
	Arena_Lose
}
