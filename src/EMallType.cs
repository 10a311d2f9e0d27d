/// <summary>
/// 商店种类
/// </summary>
public enum EMallType
{
    /// <summary>
    /// Values start at 1, so zero is not a named shop.
    /// </summary>
    Cash = 1,           //钻石
    Gold = 2,           //金币
    Secret = 3,         //限时入库商店
    Society = 4,       //微变商店
    PVP=5               //擂台币商店
}
