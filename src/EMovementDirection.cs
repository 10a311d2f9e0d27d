/// <summary>
/// 移动方向
/// </summary>
public enum EMovementDirection
{
	/// <summary>
	/// Horizontal is zero, so default(EMovementDirection) is Horizontal.
	/// </summary>
	Horizontal,
	Vertical,
}
