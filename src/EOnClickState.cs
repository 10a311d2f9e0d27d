/// 点击状态类型枚举，需要配合UIImageOnClick脚本使用
public enum EOnClickState
{
	/// <summary>
	/// 无
	/// </summary>
	Zero = 0,
	/// <summary>
	/// 点击加
	/// </summary>
	Addition = 1,
	/// <summary>
	/// 点击减
	/// </summary>
	Subtraction = 2
}
