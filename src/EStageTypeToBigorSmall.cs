/// <summary>
/// Values of StageData.m_StageTypeToBigorSmall; 2 is a puzzle (normal) stage.
/// </summary>
public enum EStageTypeToBigorSmall : byte
{
	Puzzle = 2
}
