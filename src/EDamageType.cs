/// <summary>
///伤害类型
/// </summary>
public enum EDamageType : byte
{
    /// <summary>
    /// 未知
    /// </summary>
    None,
    /// <summary>
    /// 一般
    /// </summary>
    Normal,
    /// <summary>
    /// 外功
    /// </summary>
    External,
    /// <summary>
    /// 内功
    /// </summary>
    Internal,
    /// <summary>
    /// 异常状态
    /// </summary>
    Status,
    /// <summary>
    /// 回复
    /// </summary>
    Heal,
    /// <summary>
    /// 直接伤害
    /// </summary>
    Direct,
    /// <summary>
    /// 百分比当前生命值伤害
    /// </summary>
    NowHpRate,
    /// <summary>
    /// 最大值
    /// </summary>
    MAX
}
