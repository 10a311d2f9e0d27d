public enum EStageType : byte
{
	Puzzle
}
