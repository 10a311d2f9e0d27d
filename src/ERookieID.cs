/// <summary>
/// Lesson ids (RookieGuideMgr.CheckTriggerLesson) of the puzzle screen's guide.
/// </summary>
public static class ERookieID
{
	public const ushort puzzle_UIIllustration_2 = 1;
	public const ushort puzzle_UIIllustration_3 = 2;
	public const ushort puzzle_UIIllustration_4 = 3;
	public const ushort puzzle_UIIllustration_5 = 4;
	public const ushort puzzle_OpenTiredUI = 5;
	public const ushort puzzle_UIIllustration_6 = 6;
	public const ushort puzzle_UIIllustration_7 = 7;
	public const ushort puzzle_UIIllustration_8 = 8;
	public const ushort puzzle_UIIllustration_9 = 9;
	public const ushort puzzle_UIIllustration_10 = 10;
	public const ushort puzzle_UIIllustration_11 = 11;
}
