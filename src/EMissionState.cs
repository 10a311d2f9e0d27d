/// <summary>
/// 任务状态
/// </summary>
public enum EMissionState : byte
{
    /// <summary>
    /// None is zero; Doing and Done follow as 1 and 2.
    /// </summary>
    None = 0,
    Doing,
    Done
}
