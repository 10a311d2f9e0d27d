/// <summary>
/// Byte enum of ten stage states, numbered 0 to 9.
/// </summary>
public enum EStageState : byte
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
