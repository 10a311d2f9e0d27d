/// <summary>
/// 人物状态标志
/// </summary>
public enum EMyRolesState
{
	/// <summary>
	/// 原始状态
	/// </summary>
	Zero = 0,
	/// <summary>
	/// 查看我的装备 MyRoles道具详情
	/// </summary>
	MyRoles = 1,
	#region 下拉界面
	/// <summary>
	/// 铁匠铺
	/// </summary>
	Blacksmith = 2,
	/// <summary>
	/// 宝石作坊界面下的道具压缩mesh
	/// </summary>
	Gem = 3
	#endregion	
}
