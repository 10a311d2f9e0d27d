// 三种职业特性
public enum EFeature : byte
{
    None = 0,
    Defend,  //防御
    Attack,  //攻击
    Support,  //辅助
    /// <summary>
    /// MAX counts the three features plus None, giving 4.
    /// </summary>
    MAX       //最大值
}
