/// <summary>
/// 距离提示的类型
/// </summary>
public enum EDistanceTip
{
	/// <summary>
	/// InRange is zero, so an unset tip reads as InRange.
	/// </summary>
	InRange,
	TooFar,
	TooClose,
	NoTarget,
	Effective = InRange
}
