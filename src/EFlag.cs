/// <summary>
/// Ushort enum of three flags with the consecutive values 0 to 2.
/// </summary>
public enum EFlag : ushort
{
	Highest_Stage_Clear,
	Rookie_SaveRecord,
	Highest_Puzzle_Clear
}
