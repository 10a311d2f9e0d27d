/// <summary>
/// Puzzle difficulty, also the index into Role.m_HighestStageID (0 to 2); Simple is the easiest, Normal.
/// </summary>
public enum EPuzzleLevel : byte
{
	Normal = 0,
	Simple = 0,
	Hard = 1,
	Hero = 2,
	Max = 3
}
