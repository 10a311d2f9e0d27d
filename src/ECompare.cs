/// <summary>
/// Byte enum: None, Upgrade and Degrade are 0 to 2, and the codes from 3 upward are errors.
/// </summary>
public enum ECompare : byte
{
	None = 0,
	Upgrade = 1,
	Degrade = 2,
	ERR_Weapon = 3,         //对比的装备名称不同
	ERR_Level = 4,          //对比的装备等级不同
    CanNotUse = 5,          //对比装备不可用
}
