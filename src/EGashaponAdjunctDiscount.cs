/// <summary>
/// 转蛋附加卡折扣类型
/// </summary>
public enum EGashaponAdjunctDiscount : byte
{
	None = 0,
	OneDollar = 1,
	FifityOff = 2,
	ThirtyOff = 3,
	TenOff = 4,
	Original = 5,
	/// <summary>
	/// Max is 6, one greater than the last discount value, Original.
	/// </summary>
	Max = 6
}
