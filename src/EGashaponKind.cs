/// <summary>
/// 转蛋卡种类
/// </summary>
public enum EGashaponKind : byte
{
	/// <summary>
	/// Max equals four and must stay after the last box kind.
	/// </summary>
	None = 0,
	VipBox = 1,
	HeroBox = 2,
	TaelBox = 3,
	Max = 4
}
