/// <summary>
/// 打开Tip的类型
/// </summary>
public enum EHintFrom : byte
{
    /// <summary>
    /// None is zero, so a tip with no source reads None.
    /// </summary>
    None = 0,
	/// <summary>
	/// 背包打开Tip
	/// </summary>
	Bag = 1,
	/// <summary>
	/// 装备栏打开Tip
	/// </summary>
	Gear = 2,
	/// <summary>
	/// 宝石打开Tip
	/// </summary>
	Gem = 3,
	/// <summary>
	/// 查看别人
	/// </summary>
	OtherPlayer = 4,
	/// <summary>
	/// 拍卖打开
	/// </summary>
	Auction = 5,
	/// <summary>
	/// 衣柜打开
	/// </summary>
	Wardrobe = 6
}
