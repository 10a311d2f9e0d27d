using System;

/// <summary>
/// The Obsolete attribute covers this whole enum, so any use warns.
/// </summary>
[Obsolete]
/// <summary>
/// Npc类型
/// </summary>
public enum ENpcKind : byte
{
    /// <summary>
    /// Npc类型(主要用于做任务类型之一)
    /// </summary>
    Npc = 0,
    /// <summary>
    /// 武将类型(包括AI驱动的侠侣)
    /// </summary>
    Warrior = 1,
    /// <summary>
    /// 侍女类型(城市中的妖女，用什么解释比较好)
    /// </summary>
    Beauty = 2
}
