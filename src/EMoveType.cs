/// <summary>
/// 移动类型
/// </summary>
public enum EMoveType
{
	/// <summary>
	/// Walk is zero and is the default move type.
	/// </summary>
	Walk,
	Teleport,
	Attack,
	BeAttack,
    Force,
    Rush,
}
