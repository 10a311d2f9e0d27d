/// <summary>
/// 宝石类型，配合Type语言文件使用
/// </summary>
public enum EGem : byte
{
    /// <summary>
    /// Gems use codes 11 to 16, not 1 to 6; None stays 0.
    /// </summary>
    None = 0,
    Gem1 = 11,
    Gem2 = 12,
    Gem3 = 13,
    Gem4 = 14,
    Gem5 = 15,
    Gem6 = 16
}
