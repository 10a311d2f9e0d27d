/// <summary>
/// 商店种类
/// </summary>
public enum EMallType
{
    /// <summary>
    /// None is zero; the shops start at 1.
    /// </summary>
    None = 0,
    Cash = 1,           //钻石
    Gold = 2,           //金币
    Secret = 3,         //限时入库商店
    Society = 4,       //微变商店
    PVP=5               //擂台币商店
}
