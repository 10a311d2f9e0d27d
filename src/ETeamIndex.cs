/// <summary>
/// Byte enum of three team slots 0–2, the numbers of EStageInfoType's first three.
/// </summary>
public enum ETeamIndex : byte
{
	Stage,
	AtkCity,
	BattleWL
}
