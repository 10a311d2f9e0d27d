/// 装备打造折扣。
public enum EGearCostDown
{
    /// <summary>
    /// Non-zero members hold fixed ids from 31052 to 31061, and Pants is 31055; these ids do not
    /// follow declaration order.
    /// </summary>
    None = 0,
    /// <summary>
    /// 头盔
    /// </summary>
    Helm = 31053,
    /// <summary>
    /// 战袍
    /// </summary>
    Clothes = 31054,
    /// <summary>
    /// 腰带
    /// </summary>
    Belt = 31057,
    Pants = 31055,
    /// <summary>
    /// 战靴
    /// </summary>
    Boots = 31060,
    /// <summary>
    /// 兵器
    /// </summary>
    Weapon = 31052,
    /// <summary>
    /// 护腕
    /// </summary>
    Wrist = 31058,
    /// <summary>
    /// 项链
    /// </summary>
    Necklace = 31059,
    /// <summary>
    /// 戒指
    /// </summary>
    Ring = 31056,
    /// <summary>
    /// 饰品
    /// </summary>
    Amulet = 31061
}
