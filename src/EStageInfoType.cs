public enum EStageInfoType : byte
{
	Puzzle,
	AreaInfo,
	MergeInfo,
	Activity_AtkCity,
	Activity_BattleWL,
	Arena_Lose
}
