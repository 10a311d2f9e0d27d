/// <summary>
/// 必定暴击产生标识
/// </summary>
public enum EMustCritFlag
{
    /// <summary>
    /// None is zero; others name the status that forces a crit.
    /// </summary>
    None,           //没有
    WhenDizzy,      //当眩晕时
    WhenWeak,       //当虚弱时
    WhenCrazy,      //当疯狂时
    WhenImprison,   //当禁锢时
    WhenInterInjury //当内伤时
}
