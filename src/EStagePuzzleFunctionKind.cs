public enum EStagePuzzleFunctionKind : byte
{
	OtherSegment,
	SmallStage
}
