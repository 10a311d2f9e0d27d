/// <summary>
/// 道具类型
/// </summary>
public enum EItem : byte
{
    /// <summary>
    /// 初始值
    /// </summary>
    None = 0,

    #region 装备
    /// <summary>
    /// 重兵器
    /// </summary>
    HeavyWeapon = 10,
    /// <summary>
    /// 剑
    /// </summary>
    Sword = 11,
    /// <summary>
    /// 枪棍
    /// </summary>
    PoleWeapon = 12,
    /// <summary>
    /// 拳套
    /// </summary>
    Fist = 13,
    /// <summary>
    /// 特殊武器
    /// </summary>
    SpecialWeapon = 14,
    LegacyWeapon = SpecialWeapon,
    /// <summary>
    /// 战袍
    /// </summary>
    Clothes = 20,
    /// <summary>
    /// 挂坠
    /// </summary>
    Necklace = 22,
    /// <summary>
    /// 戒指
    /// </summary>
    Ring = 23,
    /// <summary>
    /// Equipment values lie from 10 to 24, other items from 40 to 63.
    /// </summary>
    Accessory = 24,
    #endregion

    #region 其它
    /// <summary>
    /// 技能书
    /// </summary>
    SkillBook = 40,
    /// <summary>
    /// 铜钱袋(出售可以得到钱币)
    /// </summary>
    SellMoney = 42,
    /// <summary>
    /// 可合成物品
    /// </summary>
    ComposeMaterial = 43,
    /// <summary>
    /// 宝石道具
    /// </summary>
    Stone = 44,
    /// <summary>
    /// 指定主角、侠侣
    /// </summary>
    HeroOrder = 45,
    /// <summary>
    /// 指定侠侣
    /// </summary>
    Hero = 46,
    /// <summary>
    /// 所有人配合一个技能可以使用的药
    /// </summary>
    Normal = 50,
    /// <summary>
    /// 药
    /// </summary>
    Tonic = 51,
    /// <summary>
    /// 被动学习的技能书
    /// </summary>
    Passive = 52,
    /// <summary>
    /// 侠侣学习的被动学习的技能书
    /// </summary>
    PassiveHero = 53,
    /// <summary>
    /// 武将位道具
    /// </summary>
    Expand = 54,
    /// <summary>
    /// 红包道具
    /// </summary>
    LuckyBag = 55,
    /// <summary>
    /// 宝物或武宝的钥匙类型
    /// </summary>
    Key = 56,
    /// <summary>
    /// 武将
    /// </summary>
    WarriorTonic = 57,
    /// <summary>
    /// 所有职业都能用
    /// </summary>
    AllCanUseTonic = 58,
    /// <summary>
    /// 武将状态转换石
    /// </summary>
    WarriorStatusConvert = 59,
    /// <summary>
    /// 装备宝石
    /// </summary>
    Gem = 60,
    /// <summary>
    /// 不是武将碎片
    /// </summary>
    NotCaptureScrap = 61,
    /// <summary>
    /// 武将碎片
    /// </summary>
    CaptureScrap = 62,
    //配合HeroOrder使用
    HeroOrderScrap = 63,
    /// <summary>
    /// 普通物品，用于下拉选择器
    /// </summary>
    ForValueUse = 255
    //或者用于普通道具（剧情可能会用到这个type）
    #endregion
}
