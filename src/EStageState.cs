public enum EStageState
{
	None,
	Movie,
	General,
	End,
	StartShow,
	EndShow,
	Ready,
	Loading,
	ChangeScene,
	Normal
}
