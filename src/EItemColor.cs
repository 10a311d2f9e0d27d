/// <summary>
/// 道具几阶
/// </summary>
public enum EItemColor : byte
{
    White = 1,
    Green,
    Blue,
    Purple,
    Gold,
    GoldOne,
    /// <summary>
    /// MAX is 7, one past GoldOne; SR shares Purple's value of 4.
    /// </summary>
    MAX,
    SR = Purple
}
