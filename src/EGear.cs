/// <summary>
/// 儿童节演出需求，临时添加的物品类型 /2012-3-22
/// </summary>
public enum EGear : byte
{
    /// <summary>
    /// None is 0, and the six gear kinds run from 1 to 6.
    /// </summary>
    None = 0, //
    Clothes = 1,
    Boots = 2,
    Weapon = 3,
    Necklace = 4,
    Ring = 5,
    Accessory = 6
}
