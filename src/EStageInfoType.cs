public enum EStageInfoType
{
	Puzzle,
	AreaInfo,
	MergeInfo,
	Activity_AtkCity,
	Activity_BattleWL,
	Arena_Lose
}
