/// <summary>
/// 通知类型
/// </summary>
public enum ENotifications : byte
{
    /// <summary>
    /// Max equals seven, one past VipBox, and must stay last.
    /// </summary>
    GetPhysical=0,  //获取体力
    Physical=1,     //网页体力更新
    Energy=2,       //网页真气更新
    BattleRank=3,   //擂台排名
    Shake=4,         //摇钱树
    HeroBox = 5,    //武将盒子刷新
    VipBox = 6,     //VIP盒子刷新
    Max=7
}
