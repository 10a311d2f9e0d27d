/// <summary>
/// 无视状态标志
/// </summary>
public enum EIgnoreFlag
{
    /// <summary>
    /// No zero member, so default(EIgnoreFlag) ignores nothing named.
    /// </summary>
    Dodge = 1,      //忽略闪避
    Block = 2,      //忽略格挡
    Defence = 3,    //忽略防御
    DamageRedu = 4, //忽略伤害减免
    NoCrit = 5,     //忽略暴击
    DamageReduRate = DamageRedu,
    Critical = NoCrit
}
