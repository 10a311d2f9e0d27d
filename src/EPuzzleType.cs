/// <summary>
/// Size of a puzzle piece, as StageData.m_StageTypeToBigorSmall: 1 small, 2 big.
/// </summary>
public enum EPuzzleType : byte
{
	Small = 1,
	Big = 2
}
