/// <summary>
/// Lesson ids (RookieGuideMgr.CheckTriggerLesson) of the puzzle screen's guide: general lessons, so above
/// ESpecailLessonID.Max (RookieGuideMgr.IsSpecialLesson), where the first battle's special lessons don't answer them.
/// </summary>
public static class ERookieID
{
	public const ushort puzzle_UIIllustration_2 = 601;
	public const ushort puzzle_UIIllustration_3 = 602;
	public const ushort puzzle_UIIllustration_4 = 603;
	public const ushort puzzle_UIIllustration_5 = 604;
	public const ushort puzzle_OpenTiredUI = 605;
	public const ushort puzzle_UIIllustration_6 = 606;
	public const ushort puzzle_UIIllustration_7 = 607;
	public const ushort puzzle_UIIllustration_8 = 608;
	public const ushort puzzle_UIIllustration_9 = 609;
	public const ushort puzzle_UIIllustration_10 = 610;
	public const ushort puzzle_UIIllustration_11 = 611;
}
