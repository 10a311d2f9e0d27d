/// <summary>
/// 任务类型
/// </summary>
public enum EMissionType : byte
{
    /// <summary>
    /// None is zero and means no type, while the other types are fixed from 1 to 17.
    /// </summary>
    None = 0,
    /// <summary>
    /// 副本
    /// </summary>
    Stage = 1,
    /// <summary>
    /// 修炼
    /// </summary>
    ArmorUpgrade = 2,
    /// <summary>
    /// 打造
    /// </summary>
    Armorforging = 3,
    /// <summary>
    /// 侠侣等级
    /// </summary>
    WarriorLevel = 4,
    /// <summary>
    /// 玩家经验
    /// </summary>
    Experience = 5,
    /// <summary>
    /// 活动
    /// </summary>
    Activity = 6,
    /// <summary>
    /// 活动预约
    /// </summary>
    ActivityAppoint = 7,
    /// <summary>
    /// 修为
    /// </summary>
    Faction = 8,
    /// <summary>
    /// 联系师傅
    /// </summary>
    FriendContact = 9,
    /// <summary>
    /// 消费
    /// </summary>
    Spend = 10,
    /// <summary>
    /// 消耗
    /// </summary>
    Consume = 11,
    /// <summary>
    /// Values 12 to 16 carry no summaries but must keep their numbers.
    /// </summary>
    Fraction = 12,
	SpecialMission = 13,
    Voice = 14,
    Equipment = 15,
    Skill = 16,
    /// <summary>
    /// 商品消耗
    /// </summary>
    SToreConslumption = 17
}

/// <summary>
/// 任务消耗子类型
/// </summary>
public enum EMissionType_Consume : byte
{
    /// <summary>
    /// 消耗道具
    /// </summary>
    Obj  =3
}

/// <summary>
//任务消费子类型
/// </summary>
public enum EMissionType_Spend : byte
{
    /// <summary>
    /// 探宝一次
    /// </summary>
    Explore = 3,
    /// <summary>
    /// 在ui上兑换or购买 X物品，N次 
    /// </summary>
    UISpend = 1
}

/// <summary>
/// 活动预约子类型
/// </summary>
public enum EMissionType_ActivityAppoint : byte
{
    /// <summary>
    /// 炼钢
    /// </summary>
    Steel=6
}
