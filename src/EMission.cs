using System;

/// <summary>
/// 任务种类
/// </summary>
public enum EMission : byte
{
    /// <summary>
    /// Main is zero, so default(EMission) reads as Main.
    /// </summary>
    Main = 0,
    Daily = 1,
    Guild = 2,
    Activity = 3,
    /// <summary>
    /// 月事件的日常任务
    /// </summary>
    Event = 4,
    /// <summary>
    /// 随机出的三个日常任务
    /// </summary>
    Random = 5
}
