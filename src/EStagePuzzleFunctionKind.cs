/// <summary>
/// Values of StageData.m_StageTypeToBigorSmall: 1 a small stage, 2 a normal one.
/// </summary>
public enum EStagePuzzleFunctionKind : byte
{
	SmallStage = 1,
	OtherSegment = 2
}
