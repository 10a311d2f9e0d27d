/// <summary>
/// 带功能链接的UI种类
/// </summary>
public enum ELinkUIName : byte
{
	/// <summary>
	/// None is zero, meaning no link.
	/// </summary>
	None = 0,
	UIPuzzle = 1
}
