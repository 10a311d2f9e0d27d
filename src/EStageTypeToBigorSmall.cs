public enum EStageTypeToBigorSmall : byte
{
	Puzzle
}
