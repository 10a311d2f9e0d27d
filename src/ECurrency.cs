/// <summary>
/// 货币种类
/// </summary>
public enum ECurrency : byte
{
	//现金
	Cash = 1,
	//金钱
	Money = 2,
	//免费银两
	Free = 3,
	//微变的现金
	VCash = 4
}
