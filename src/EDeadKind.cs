/// <summary>
/// 死亡动作类型
/// </summary>
public enum EDeadKind : byte
{
	/// <summary>
	/// 一般类型
	/// </summary>
	Normal = 0,
	/// <summary>
	/// 在地上滚，在vip挑战使用
	/// </summary>
	Roll = 1,
}
