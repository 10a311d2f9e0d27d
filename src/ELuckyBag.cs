/// <summary>
/// 红包道具
/// </summary>
public enum ELuckyBag : byte
{
    /// <summary>
    /// 抽一
    /// </summary>
    DrawOne = 0,
    /// <summary>
    /// 领取所有
    /// </summary>
    GetAll = 1,
    /// <summary>
    /// 武侠小关卡通过红包道具要求
    /// </summary>
    Stage = 2
}
