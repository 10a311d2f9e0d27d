/// <summary>
/// 帮会奖励条件种类
/// </summary>
public enum EGuildRewardConditionKind : byte
{
    None = 0,
    /// <summary>
    /// Level is 1; zero, None, means no condition.
    /// </summary>
    Level = 1, //等级
    SelfLocation = 2, //自身位置
    UiSell = 3, //销售界面
}
